// Stand-in for the Unity engine (UnityEngine): Resources (prefab and asset registry filled by the host, text files from
// <app folder>/Resources, blank placeholders for art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> built = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

		// A prefab is built once, lazily, as an asset: never awake, not in the scene, not findable; Instantiate copies it.
		public static void RegisterPrefab(string path, Func<GameObject> build) { path = Norm(path); prefabBuilders[path] = build; built.Remove("P:" + path); }
		// Any other asset (a Texture, AudioClip, Material ...), built once, lazily.
		public static void RegisterAsset(string path, Func<Object> build) { path = Norm(path); assetBuilders[path] = build; built.Remove("A:" + path); }
		internal static void ResetCache() { built.Clear(); }
		static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim().Trim('/'); }
		static string LastPart(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			Type type = systemTypeInstance ?? typeof(Object);
			Object o;
			if (prefabBuilders.ContainsKey(path)) {
				GameObject prefab = Prefab(path);
				if (type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type) && prefab != null) { Component c = prefab.GetComponent(type); if (c != null) return c; }
			}
			if (assetBuilders.ContainsKey(path)) {
				o = Asset(path);
				if (type.IsInstanceOfType(o)) return o;
			}
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				TextAsset ta = LoadText(path);
				if (ta != null) return ta;
			}
			// A typed load of art with nothing registered: a blank placeholder, named after the path (a texture is made 2x2).
			if (type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(GameObject)
				&& type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type)) {
				string key = "B:" + type.FullName + ":" + path;
				if (!built.TryGetValue(key, out o) || !o) {
					var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
					if (type.GetConstructor(flags, null, Type.EmptyTypes, null) != null) o = (Object)Activator.CreateInstance(type, true);
					else if (type.GetConstructor(new[] { typeof(int), typeof(int) }) != null) o = (Object)Activator.CreateInstance(type, 2, 2);
					else return null;
					o.name = LastPart(path);
					built[key] = o;
				}
				return o;
			}
			return null;
		}

		static GameObject Prefab(string path)
		{
			Object o;
			if (built.TryGetValue("P:" + path, out o) && o) return (GameObject)o;
			GameObject go = Engine.Build(prefabBuilders[path], true);
			if (go != null) go.name = LastPart(path);
			built["P:" + path] = go;
			return go;
		}
		static Object Asset(string path)
		{
			Object o;
			if (built.TryGetValue("A:" + path, out o) && o) return o;
			o = Engine.Build(assetBuilders[path], true);
			if (o != null && string.IsNullOrEmpty(o.name)) o.name = LastPart(path);
			built["A:" + path] = o;
			return o;
		}

		static TextAsset LoadText(string path)
		{
			string baseDir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in textExtensions) {
				string file = FindFile(baseDir, path + ext);
				if (file != null) return new TextAsset { data = File.ReadAllBytes(file), name = LastPart(path) };
			}
			return null;
		}
		// Exact path first, then a case-insensitive walk (Unity's Resources paths ignore case).
		static string FindFile(string baseDir, string rel)
		{
			string exact = Path.Combine(baseDir, rel);
			if (File.Exists(exact)) return exact;
			string dir = baseDir;
			string[] parts = rel.Split('/');
			for (int i = 0; i < parts.Length; i++) {
				if (!Directory.Exists(dir)) return null;
				string next = null;
				IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
				foreach (string e in entries) if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { next = e; break; }
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			string prefix = path.Length == 0 ? "" : path + "/";
			var result = new List<Object>();
			var names = new List<string>();
			foreach (string k in prefabBuilders.Keys) if (k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || k.Equals(path, StringComparison.OrdinalIgnoreCase)) names.Add(k);
			foreach (string k in assetBuilders.Keys) if ((k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || k.Equals(path, StringComparison.OrdinalIgnoreCase)) && !names.Contains(k)) names.Add(k);
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (Directory.Exists(dir) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)) {
					if (Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
					string rel = Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Resources"), f).Replace('\\', '/');
					rel = rel.Substring(0, rel.Length - Path.GetExtension(f).Length);
					if (!names.Contains(rel)) names.Add(rel);
				}
			foreach (string n in names) { Object o = Load(n, systemTypeInstance); if (o != null && systemTypeInstance.IsInstanceOfType(o)) result.Add(o); }
			Object[] arr = typeof(Object).IsAssignableFrom(systemTypeInstance) ? (Object[])Array.CreateInstance(systemTypeInstance, result.Count) : new Object[result.Count];
			result.CopyTo(arr);
			return arr;
		}

		/// <summary>
		/// Completes at once and frees nothing; in Unity this is a real asynchronous operation that
		/// unloads unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progressValue = 1f }; }
		/// <summary>
		/// Does nothing here; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
