// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, lookups, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformC;
		internal bool selfActive = true, dontDestroy, isAsset, dying;
		internal string tagName = "Untagged";
		internal int layerValue;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.prefabDepth > 0;
			transformC = new Transform();
			Attach(transformC);
			if (!isAsset) Engine.objects.Add(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb && !isAsset) Engine.behaviours.Add(mb);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformC; } }
		/// <summary>
		/// Any string is stored as the tag here, whereas Unity throws when the tag is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public int layer { get { return layerValue; } set { layerValue = value; } }
		public bool CompareTag(string tag) { return tagName == tag; }
		public bool isStatic { get; set; }

		// ---- activation ----
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = transformC; t != null; t = t.parentT) if (!t.go.selfActive) return false; return true; }
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			selfActive = value;
			Engine.Refresh(this);
		}
		[Obsolete] public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transformC.children.ToArray()) t.go.SetActiveRecursively(state);
			SetActive(state);
		}

		// ---- components ----
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return transformC;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			c.EngineAdded();
			if (c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(type, l, false, false); return l.ToArray(); }
		public T[] GetComponents<T>() { var l = new List<Component>(); Collect(typeof(T), l, false, false); return Cast<T>(l); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>(); Collect(type, l, true, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>(); Collect(type, l, true, includeInactive); return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<Component>(); Collect(typeof(T), l, true, includeInactive); return Cast<T>(l); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformC; t != null; t = t.parentT)
				if (t.go.activeInHierarchy) { Component c = t.go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var l = new List<Component>();
			for (Transform t = transformC; t != null; t = t.parentT)
				if (includeInactive || t.go.activeInHierarchy) t.go.Collect(type, l, false, true);
			return l.ToArray();
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Cast<T>(new List<Component>(GetComponentsInParent(typeof(T), includeInactive))); }

		void Collect(Type type, List<Component> into, bool children, bool includeInactive, bool firstOnly = false)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
			if (!children) return;
			foreach (Transform t in transformC.children) {
				t.go.Collect(type, into, true, includeInactive, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}
		static T[] Cast<T>(List<Component> l) { var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r; }

		// ---- messages ----
		public void SendMessage(string methodName) { Engine.SendTo(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Engine.SendTo(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendTo(this, methodName, value, true, options, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendTo(this, methodName, null, false, options, 0); }
		public void BroadcastMessage(string methodName) { Engine.SendTo(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.SendTo(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.SendTo(this, methodName, parameter, true, options, 1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.SendTo(this, methodName, null, false, options, 1); }
		public void SendMessageUpwards(string methodName) { Engine.SendTo(this, methodName, null, false, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards(string methodName, object value) { Engine.SendTo(this, methodName, value, true, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.SendTo(this, methodName, value, true, options, -1); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.SendTo(this, methodName, null, false, options, -1); }

		// ---- static lookups (active scene objects only) ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0) {
				foreach (GameObject go in Engine.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = name.Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.LiveObjects()) {
				if (go.name != first || (rooted && go.transformC.parentT != null)) continue;
				Transform t = slash < 0 ? go.transformC : go.transformC.Find(path.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.LiveObjects()) if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			// A tag that is not defined gives an empty array here; Unity throws instead.
			foreach (GameObject go in Engine.LiveObjects()) if (go.tagName == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
