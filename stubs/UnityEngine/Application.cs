// Stand-in for the Unity engine (UnityEngine): Application (scene registry and loading, data folder, platform facts),
// UnityEngine.SceneManagement and the small enums that go with them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		internal sealed class SceneEntry { public string name; public Action build; }
		internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
		static int pendingLoad = -1;
		static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static string levelName = "";
		static int levelIndex = -1;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		// ---- scenes ----
		// Registers a scene builder; the order of first registration is the build index.
		public static void RegisterScene(string name, Action build)
		{
			int i = IndexOf(name);
			if (i >= 0) scenes[i].build = build; else scenes.Add(new SceneEntry { name = name, build = build });
		}
		static int IndexOf(string name) { return scenes.FindIndex(s => s.name == name); }

		public static string loadedLevelName { get { return levelName; } }
		public static int loadedLevel { get { return levelIndex; } }
		public static int levelCount { get { return scenes.Count; } }
		public static bool isLoadingLevel { get { return pendingLoad >= 0 || asyncLoads.Count > 0; } }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return IndexOf(levelName) >= 0; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < scenes.Count; }

		public static void LoadLevel(string name) { LoadLevel(Resolve(name)); }
		public static void LoadLevel(int index) { if (Valid(index)) pendingLoad = index; }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Resolve(name)); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { sceneIndex = index };
			if (Valid(index)) asyncLoads.Add(op); else { op.done = true; op.progressValue = 1f; }
			return op;
		}
		static int Resolve(string name)
		{
			int i = IndexOf(name);
			if (i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return i;
		}
		static bool Valid(int index)
		{
			if (index >= 0 && index < scenes.Count) return true;
			if (index >= 0) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// Called at the start of each frame: a pending LoadLevel takes effect; an async load climbs to 0.9 over three frames,
		// then loads once allowSceneActivation is set.
		internal static void ProcessLoads()
		{
			if (pendingLoad >= 0) { int i = pendingLoad; pendingLoad = -1; LoadNow(i); }
			if (asyncLoads.Count > 0) {
				AsyncOperation op = asyncLoads[0];
				if (op.progressValue < 0.9f) op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
				else if (op.allowSceneActivation) {
					asyncLoads.RemoveAt(0);
					LoadNow(op.sceneIndex);
					op.progressValue = 1f; op.done = true;
				}
			}
		}
		static void LoadNow(int index)
		{
			foreach (GameObject root in Engine.RootObjects) if (!root.dontDestroy) Engine.DestroyNow(root);
			levelName = scenes[index].name; levelIndex = index;
			Time.levelStart = Time.timeD;
			Engine.Build<object>(() => { scenes[index].build?.Invoke(); return null; }, false);
			Engine.SendToAll("OnLevelWasLoaded", index);
		}
		internal static void ResetState() { pendingLoad = -1; asyncLoads.Clear(); levelName = ""; levelIndex = -1; }

		// ---- application ----
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// The URL is only recorded and logged, and nothing is opened, unlike Unity, which hands it
		/// to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		// No rendering: writes a 1x1 PNG so that code reading the shot back finds a file.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			try {
				string dir = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
				Engine.Screenshots.Add(path);
			} catch (Exception e) { Debug.LogException(e); }
		}
		public static string persistentDataPath { get { Engine.EnsureDataDir(); return Engine.dataDir; } }
		/// <summary>
		/// dataPath and temporaryCachePath give the very folder of persistentDataPath, and
		/// streamingAssetsPath sits inside it, whereas Unity gives separate locations for each.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
		public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
		/// <summary>
		/// These answer fixed values whatever the machine, while Unity reports the actual editor
		/// state, device, language and build settings.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.3.0f4"; } }
		public static string bundleIdentifier { get { return "com.studio.game"; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int index;
		internal string sceneName;
		public string name { get { return sceneName; } }
		public int buildIndex { get { return index; } }
		public bool isLoaded { get { return index >= 0; } }
		public bool IsValid() { return index >= 0; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings { get { return Application.levelCount; } }
		public static Scene GetActiveScene() { return new Scene { index = Application.loadedLevel, sceneName = Application.loadedLevelName }; }
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
		/// <summary>
		/// The mode is ignored, so Additive also unloads the current scene, unlike Unity, which
		/// keeps it loaded next to the new one.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Application.LoadLevel(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Application.LoadLevelAsync(sceneBuildIndex); }
	}
}
