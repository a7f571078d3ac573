// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (identity, null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Gives every engine object an id, a destroyed flag and Unity-style null tests, so a destroyed
	/// object equals null and is false as a bool. Instantiate clones a GameObject tree in two
	/// passes: it first creates the objects and maps each original to its copy, then copies
	/// component fields through that map, so references inside the tree point at the copies.
	/// EngineAdded runs while Engine.deferDepth is raised, and Engine.Refresh runs on the root
	/// afterward. Destroy queues the object with a due time, while DestroyImmediate and the Find
	/// methods go to Engine.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		// Reference identity (so lists and dictionaries of objects behave); equal to null once destroyed.
		public override bool Equals(object other) { return other == null ? !Alive(this) : ReferenceEquals(this, other); }
		public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return !la && !lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Clone(original, null, null, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, position, rotation, parent, true); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, null, null, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, null, null, parent, instantiateInWorldSpace); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null, false); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null, false); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, position, rotation, parent, true); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object { return (T)Clone(original, null, null, parent, worldSpace); }

		static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldSpace)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				// Copies fields shallowly, so reference-typed fields stay shared with the
				// original, unlike Unity, which copies serialized data into the clone.
				Object copy = (Object)original.MemberwiseClone();
				copy.ResetIdentity();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Engine.deferDepth++;
			try {
				root = CloneTree(srcGo, map, pairs);
				root.name = srcGo.name + "(Clone)";
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				Transform t = root.transform;
				if (parent != null) {
					if (worldSpace) t.SetParent(parent, true); else t.SetParent(parent, false);
				}
				if (pos.HasValue) t.position = pos.Value;
				if (rot.HasValue) t.rotation = rot.Value;
				foreach (var p in pairs) p.Value.EngineAdded();
			} finally { Engine.deferDepth--; }
			Engine.Refresh(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name);
			dst.tagName = src.tagName; dst.layerValue = src.layerValue; dst.selfActive = src.selfActive;
			map[src] = dst; map[src.transform] = dst.transform;
			Transform s = src.transform, d = dst.transform;
			d.localPos = s.localPos; d.localRot = s.localRot; d.localScl = s.localScl;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in s.children) {
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.parentT = d; d.children.Add(cc.transform);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object v;
				if (CloneValue(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
			}
		}

		// How a field value travels into the copy: engine objects are remapped into the copy, arrays and lists
		// (and dictionaries) are new containers with their items treated the same way, [Serializable] and engine-internal
		// plain classes are copied member by member; delegates, running enumerators and other System objects keep the
		// copy's own freshly constructed value (Unity does not serialize them); any other object is shared.
		static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object uo) { Object m; if (map.TryGetValue(uo, out m)) result = m; return true; }
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Type) return true;
			if (v is Delegate || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) return false;
			if (depth > 8) return true;
			if (v is Array arr) {
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) { object e; CloneValue(arr.GetValue(i), map, depth + 1, out e); na.SetValue(e, i); }
				result = na; return true;
			}
			string ns = t.Namespace ?? "";
			if (ns.StartsWith("System")) {
				if (t.GetConstructor(Type.EmptyTypes) == null) return false;
				if (v is IList list) {
					var nl = (IList)Activator.CreateInstance(t);
					foreach (object e in list) { object ne; CloneValue(e, map, depth + 1, out ne); nl.Add(ne); }
					result = nl; return true;
				}
				if (v is IDictionary dict) {
					var nd = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in dict) { object k, nv; CloneValue(e.Key, map, depth + 1, out k); CloneValue(e.Value, map, depth + 1, out nv); nd[k] = nv; }
					result = nd; return true;
				}
				return false;
			}
			if (t.IsSerializable || ns == "UnityEngine") {
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, copy, map, depth + 1);
				result = copy;
			}
			return true;
		}

		internal void ResetIdentity() { destroyed = false; instanceId = ++nextId; }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj)) Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindActive(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>(Engine.FindActive(type));
			var arr = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, list.Count) : new Object[list.Count];
			list.CopyTo(arr);
			return arr;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindActive(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}
}
