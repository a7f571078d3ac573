// Stand-in for the Unity engine (UnityEngine): Engine, the stand-in-only driver that plays the Unity player's part
// (scene list, frame loop, lifecycle messages, coroutines, Invoke, deferred destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 0.02f;
		public static bool QuitRequested { get; set; }
		// What Application.internetReachability answers (the services are local stand-ins, so "reachable" by default).
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Screenshots = new List<string>();
		// Raised at the end of Reset, for other stand-ins that keep state of their own.
		public static event Action Resetting;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static int deferDepth, prefabDepth;
		internal static string dataDir;
		static readonly List<Action> answers = new List<Action>();

		// An outside service's answer, run at the start of the next frame as a network reply would come.
		internal static void Later(Action answer) { answers.Add(answer); }

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled; }

		// ---------------- public driver ----------------
		public static void Reset(string dataPath = null)
		{
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) { c.destroyed = true; try { c.EngineDestroyed(); } catch (Exception e) { Debug.LogException(e); } }
				go.destroyed = true;
			}
			answers.Clear(); objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
			deferDepth = prefabDepth = 0;
			Application.ResetState();
			Time.Reset(); Input.Reset(); Resources.ResetCache();
			QuitRequested = false; OpenedURLs.Clear(); Screenshots.Clear();
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SetDataDir(dataPath);
			Resetting?.Invoke();
		}

		public static GameObject[] RootObjects
		{
			get { var l = new List<GameObject>(); foreach (GameObject go in LiveObjects()) if (go.transformC.parentT == null) l.Add(go); return l.ToArray(); }
		}

		public static void RunFor(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / Step - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>
		/// No camera rendering, OnGUI or render callbacks run in this frame loop, unlike the Unity
		/// player's frame.
		/// </summary>
		public static void Frame()
		{
			EnsureDataDir();
			Time.Advance();
			Compact();
			Application.ProcessLoads();
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due) { try { answer(); } catch (Exception e) { Debug.LogException(e); } }
			RunStarts();
			// FixedUpdate runs once per frame here, and not at all when timeScale is zero, unlike
			// Unity, where a frame can hold zero or several fixed steps depending on elapsed time.
			if (Time.timeScale > 0f) ForLive(m => m.FixedUpdate);
			try { Physics.EngineStep(); } catch (Exception e) { Debug.LogException(e); }
			RunCos(Coroutine.Wait.Fixed);
			ForLive(m => m.Update);
			RunInvokes();
			RunCos(Coroutine.Wait.Frame);
			Media.Tick(Time.deltaTime); // animations and sounds advance after Update, as in Unity
			ForLive(m => m.LateUpdate);
			RunCos(Coroutine.Wait.EndOfFrame);
			// Pending Destroy calls run here after the end-of-frame coroutines, unlike Unity,
			// which completes them before rendering, that is, before WaitForEndOfFrame coroutines
			// resume.
			RunDestroys();
			Input.EndFrame();
			Compact();
		}

		// Sends a message (with no or one argument) to every behaviour on an active scene object, e.g. OnApplicationPause.
		public static void SendToAll(string message) { SendAll(message, null, false); }
		public static void SendToAll(string message, object arg) { SendAll(message, arg, true); }
		static void SendAll(string message, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy) { object r; Invoke(mb, message, arg, hasArg, out r, true); }
		}

		// ---------------- data folder ----------------
		internal static void SetDataDir(string path)
		{
			if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
			dataDir = Path.GetFullPath(path);
			Directory.CreateDirectory(dataDir);
			PlayerPrefs.Load();
		}
		internal static void EnsureDataDir() { if (dataDir == null) SetDataDir(null); }

		// ---------------- object lists ----------------
		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
		}
		// Live components of type T on scene objects (active or not), in creation order; for the engine-side stand-ins.
		internal static IEnumerable<T> Live<T>() where T : class
		{
			for (int i = 0; i < objects.Count; i++) {
				GameObject g = objects[i];
				if (g.destroyed) continue;
				for (int j = 0; j < g.components.Count; j++) { Component c = g.components[j]; if (!c.destroyed && c is T t) yield return t; }
			}
		}
		internal static IEnumerable<Object> FindActive(Type type)
		{
			var result = new List<Object>();
			foreach (GameObject g in LiveObjects()) {
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) result.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			return result;
		}

		// ---------------- builders (deferred wake-up) ----------------
		internal static T Build<T>(Func<T> build, bool prefab) where T : class
		{
			T result = null;
			deferDepth++; if (prefab) prefabDepth++;
			try { result = build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { deferDepth--; if (prefab) prefabDepth--; }
			if (!prefab && deferDepth == 0) foreach (GameObject root in RootObjects) Refresh(root);
			return result;
		}

		// ---------------- lifecycle ----------------
		internal sealed class Msgs { public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy; }
		static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		internal static Msgs MsgsOf(MonoBehaviour mb)
		{
			Type t = mb.GetType();
			Msgs m;
			if (!msgCache.TryGetValue(t, out m)) {
				m = new Msgs();
				foreach (FieldInfo f in typeof(Msgs).GetFields()) f.SetValue(m, Method0(t, f.Name));
				msgCache[t] = m;
			}
			return m;
		}
		static MethodInfo Method0(Type t, string name)
		{
			foreach (MethodInfo m in MethodsOf(t, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		// Methods of that name declared by the script classes (any access level, most derived first, overridden ones once).
		internal static MethodInfo[] MethodsOf(Type t, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(t, out byName)) methodCache[t] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			var seen = new HashSet<string>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					string sig = string.Join(",", Array.ConvertAll(m.GetParameters(), p => p.ParameterType.FullName));
					if (seen.Add(sig)) list.Add(m);
				}
			return byName[name] = list.ToArray();
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (Exception e) { Debug.LogException(e, mb); }
			return null;
		}
		static void Life(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return;
			if (Call(mb, m, null) is IEnumerator e) StartCo(mb, e, null);
		}

		// Calls a message by name on one behaviour: a one-parameter method gets the argument (converted when it is a number),
		// a parameterless one is called without it. An IEnumerator result is started as a coroutine when asked.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool hasArg, out object result, bool startCoroutine)
		{
			result = null;
			MethodInfo[] ms = MethodsOf(mb.GetType(), name);
			MethodInfo pick = null; object[] args = null;
			if (hasArg) foreach (MethodInfo m in ms) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; args = new[] { arg }; break; }
			}
			if (pick == null) foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null) foreach (MethodInfo m in ms) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != 1) continue;
				Type pt = ps[0].ParameterType;
				object a = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				if (hasArg && arg != null) {
					try { a = Convert.ChangeType(arg, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong argument type " + arg.GetType().Name); return true; }
				}
				pick = m; args = new[] { a }; break;
			}
			if (pick == null) return false;
			result = Call(mb, pick, args);
			if (startCoroutine && result is IEnumerator e) StartCo(mb, e, null);
			return true;
		}

		internal static void SendTo(GameObject go, string name, object value, bool hasArg, SendMessageOptions options, int direction)
		{
			if (!Object.Alive(go) || !go.activeInHierarchy) return;
			var targets = new List<GameObject>();
			if (direction < 0) for (Transform t = go.transformC; t != null; t = t.parentT) targets.Add(t.go);
			else AddTree(go, targets, direction > 0);
			int n = 0;
			foreach (GameObject g in targets)
				foreach (Component c in g.components.ToArray()) {
					object r;
					if (c is MonoBehaviour mb && !mb.destroyed && Invoke(mb, name, value, hasArg, out r, true)) n++;
				}
			if (n == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static void AddTree(GameObject go, List<GameObject> into, bool deep)
		{
			into.Add(go);
			if (deep) foreach (Transform c in go.transformC.children) if (c.go.activeInHierarchy) AddTree(c.go, into, true);
		}

		// Brings the behaviours of an object and its children in line with their activation: Awake once, then OnEnable /
		// OnDisable; coroutines stop on deactivation. Nothing happens while a builder runs or for prefab assets.
		internal static void Refresh(GameObject go)
		{
			if (deferDepth > 0 || go.isAsset || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (go.activeInHierarchy && !go.dying) {
					if (!mb.awoken) { mb.awoken = true; Life(mb, MsgsOf(mb).Awake); }
				} else StopCos(mb, co => true);
				UpdateEnabled(mb);
			}
			foreach (Transform t in go.transformC.children.ToArray()) Refresh(t.go);
		}
		internal static void Wake(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			if (deferDepth > 0 || go.isAsset || !go.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Life(mb, MsgsOf(mb).Awake); }
			UpdateEnabled(mb);
		}
		internal static void UpdateEnabled(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			bool should = deferDepth == 0 && !mb.destroyed && mb.awoken && mb.enabledValue && go != null && !go.isAsset && !go.dying && go.activeInHierarchy;
			if (should == mb.live) return;
			mb.live = should;
			Life(mb, should ? MsgsOf(mb).OnEnable : MsgsOf(mb).OnDisable);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++) {
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray()) {
					if (mb.started || !mb.live || mb.destroyed) continue;
					mb.started = any = true;
					Life(mb, MsgsOf(mb).Start);
				}
				if (!any) break;
			}
		}
		static void ForLive(Func<Msgs, MethodInfo> which)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.live || !mb.started || mb.destroyed) continue;
				MethodInfo m = which(MsgsOf(mb));
				if (m != null) Life(mb, m);
			}
		}

		// ---------------- destroy ----------------
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject go) DestroyObject(go);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}
		static void DestroyObject(GameObject go)
		{
			if (go.dying) return;
			var all = new List<GameObject>();
			AddTree(go, all, false);
			for (int i = 0; i < all.Count; i++) foreach (Transform t in all[i].transformC.children) all.Add(t.go);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.live) { mb.live = false; Life(mb, MsgsOf(mb).OnDisable); }
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Life(mb, MsgsOf(mb).OnDestroy);
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour mb) StopCos(mb, co => true);
					c.destroyed = true;
					try { c.EngineDestroyed(); } catch (Exception e) { Debug.LogException(e); }
				}
				g.destroyed = true;
			}
			Transform tr = go.transformC;
			if (tr.parentT != null) { tr.parentT.children.Remove(tr); tr.parentT = null; }
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb) {
				if (mb.live) { mb.live = false; Life(mb, MsgsOf(mb).OnDisable); }
				if (mb.awoken && !mb.destroyed) Life(mb, MsgsOf(mb).OnDestroy);
				StopCos(mb, co => true);
			}
			c.destroyed = true;
			c.go?.components.Remove(c);
			try { c.EngineDestroyed(); } catch (Exception e) { Debug.LogException(e); }
		}
		static void RunDestroys()
		{
			for (int guard = 0; guard < 16 && pendingDestroys.Count > 0; guard++) {
				var due = pendingDestroys.FindAll(p => p.Value <= Time.timeD + 1e-5);
				if (due.Count == 0) break;
				pendingDestroys.RemoveAll(p => p.Value <= Time.timeD + 1e-5);
				foreach (var p in due) DestroyNow(p.Key);
			}
			pendingDestroys.RemoveAll(p => !Object.Alive(p.Key));
		}

		// ---------------- coroutines and Invoke ----------------
		internal static void CantStart(MonoBehaviour mb)
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.Alive(mb) && mb.go != null ? mb.go.name : "null") + "' is inactive!");
		}
		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!Object.Alive(mb) || mb.go == null || !mb.go.activeInHierarchy) { CantStart(mb); return null; }
			var co = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCos(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.owner == (object)mb && match(co)) Finish(co);
		}
		static bool OwnerOk(Coroutine co) { MonoBehaviour mb = co.owner; return !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.activeInHierarchy; }

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			if (!OwnerOk(co)) { Finish(co); return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e, co.owner); more = false; }
			if (co.done) return;
			if (!more) { Finish(co); return; }
			object y = co.routine.Current;
			co.wait = Coroutine.Wait.Frame; co.resumeFrame = Time.frameCount + 1; co.until = null;
			if (y is WaitForSeconds ws) { co.wait = Coroutine.Wait.Seconds; co.resumeTime = Time.timeD + ws.seconds; }
			else if (y is WaitForFixedUpdate) co.wait = Coroutine.Wait.Fixed;
			else if (y is WaitForEndOfFrame) co.wait = Coroutine.Wait.EndOfFrame;
			else if (y is AsyncOperation op) { co.wait = Coroutine.Wait.Until; co.until = () => op.isDone; }
			else if (y is WWW www) { co.wait = Coroutine.Wait.Until; co.until = () => www.isDone; }
			else if (y is Coroutine || y is IEnumerator) {
				Coroutine child = y as Coroutine ?? StartCo(co.owner, (IEnumerator)y, null);
				if (child != null && !child.done) { co.wait = Coroutine.Wait.Nested; child.waiters.Add(co); }
			}
		}
		static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			foreach (Coroutine w in co.waiters) if (!w.done && w.wait == Coroutine.Wait.Nested) Advance(w);
			co.waiters.Clear();
		}
		static void RunCos(Coroutine.Wait phase)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (!OwnerOk(co)) { Finish(co); continue; }
				bool ready;
				if (phase == Coroutine.Wait.Frame)
					ready = (co.wait == Coroutine.Wait.Frame && Time.frameCount >= co.resumeFrame)
						|| (co.wait == Coroutine.Wait.Seconds && Time.timeD + 1e-5 >= co.resumeTime)
						|| (co.wait == Coroutine.Wait.Until && co.until());
				else ready = co.wait == phase;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.cancelled) continue;
				if (inv.owner.destroyed) { inv.cancelled = true; continue; }
				if (Time.timeD + 1e-5 < inv.due) continue;
				if (inv.rate < 0f) inv.cancelled = true; else inv.due += inv.rate;
				object r;
				if (!Invoke(inv.owner, inv.method, null, false, out r, true))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			invokes.RemoveAll(i => i.cancelled);
		}
	}
}
