// Stand-in for NGUI's helpers (NGUITools, EventDelegate).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
	// A new empty child of parent, on parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	// A copy of prefab under parent at local zero, unit scale, on parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
	public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;

	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		// NGUI uses DestroyImmediate outside play mode; this stub always calls Object.Destroy.
		UnityEngine.Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

// A callback: a delegate, or a method name on a MonoBehaviour.
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool isValid => mCallback != null || (target != null && !string.IsNullOrEmpty(methodName));

	public void Set(Callback call)
	{
		mCallback = call;
		target = call != null ? call.Target as MonoBehaviour : null;
		methodName = call != null ? call.Method.Name : null;
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		// Only parameterless methods are found here; NGUI's EventDelegate can also call methods
		// that take parameters.
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null) return false;
		m.Invoke(target, null);
		return true;
	}

	bool Same(Callback call) => mCallback != null ? mCallback.Equals(call) : (call != null && target == call.Target as MonoBehaviour && methodName == call.Method.Name);

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// Runs a copy of the list, so delegates added during the pass wait for the next call; NGUI
		// walks the live list instead.
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list != null) foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Same(callback)) return d;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { if (list != null && ev != null && !list.Contains(ev)) list.Add(ev); }

	public static void Set(List<EventDelegate> list, Callback callback) { if (list == null) return; list.Clear(); list.Add(new EventDelegate(callback)); }

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		// Removes every match, where NGUI removes only the first one it finds.
		return list.RemoveAll(d => d != null && d.Same(callback)) > 0;
	}
}
