using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The program that starts the game, doing the Unity player's part: it registers the scenes and
/// prefabs (built in code, see Scenes/), loads the first scene, runs the frames and takes the typed
/// commands (show, click, tap, drag, key, wait, scene, quit) from standard input or from tests.
/// </summary>
public class GameHost
{
	public const string FirstScene = "First Scene";

	public static void Main(string[] args)
	{
		GameHost host = new GameHost();
		host.Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			Console.WriteLine(host.Execute(line));
		}
	}

	/// <summary>Starts the game afresh with the data folder given (null: the setting GAME_DATA_DIR or ./data).</summary>
	public void Start(string dataPath = null)
	{
		Engine.Reset(dataPath);
		Scenes.RegisterAll();
		Application.LoadLevel(FirstScene);
		Engine.Frame();
	}

	public string Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch (parts[0])
			{
				case "": return "";
				case "show": return Show(arg);
				case "click": return Click(arg);
				case "tap": return Tap(arg);
				case "drag": return Drag(arg);
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
					Engine.Frame();
					return "ok";
				case "type":
					Input.TypeText(arg);
					Engine.Frame();
					return "ok";
				case "wait":
					Engine.RunFor(float.Parse(arg, CultureInfo.InvariantCulture));
					return "ok";
				case "scene":
					Application.LoadLevel(arg);
					Engine.Frame();
					return "ok";
				case "quit":
					return "bye";
				default: return "unknown command: " + parts[0];
			}
		}
		catch (Exception e)
		{
			return "error: " + e.Message;
		}
	}

	/// <summary>
	/// Finds an object by path ("Root/Child/Child", inactive ones too; the path may start at any object)
	/// or, for a plain name, anywhere in the scene (active first). "Name#N" is the N-th of the siblings named Name.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Trim('/').Split('/');
		// A step names only objects whose name starts it, so only those have their siblings looked at.
		List<Transform> roots = SceneRoots();
		IEnumerable<Transform> found = roots.SelectMany(All)
			.Where(t => names[0].StartsWith(t.name, StringComparison.Ordinal) && Named(Siblings(t, roots), names[0]).Contains(t));
		foreach (string name in names.Skip(1))
			found = found.SelectMany(t => Named(Children(t), name));
		List<GameObject> all = found.Select(t => t.gameObject).ToList();
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
	}

	/// <summary>The siblings that a path step names: all named so, or for "Name#N" the N-th named Name.</summary>
	static IEnumerable<Transform> Named(IEnumerable<Transform> siblings, string step)
	{
		int hash = step.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(step.Substring(hash + 1), out n) && !siblings.Any(t => t.name == step))
			return siblings.Where(t => t.name == step.Substring(0, hash)).Skip(n - 1).Take(1);
		return siblings.Where(t => t.name == step);
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		return Enumerable.Range(0, t.childCount).Select(t.GetChild);
	}

	static List<Transform> SceneRoots()
	{
		return Engine.RootObjects.Select(g => g.transform).ToList();
	}

	/// <summary>The object's siblings, the scene's roots (taken once by the caller) for a root.</summary>
	static IEnumerable<Transform> Siblings(Transform t, List<Transform> roots)
	{
		return t.parent == null ? roots : Children(t.parent);
	}

	static IEnumerable<Transform> All(Transform t)
	{
		yield return t;
		for (int i = 0; i < t.childCount; i++)
			foreach (Transform c in All(t.GetChild(i)))
				yield return c;
	}

	/// <summary>The object's path, the second and later of same-named siblings as "Name#N".</summary>
	static string PathOf(Transform t, List<Transform> roots)
	{
		int n = Siblings(t, roots).Where(c => c.name == t.name).ToList().IndexOf(t);
		string name = n > 0 ? t.name + "#" + (n + 1) : t.name;
		return t.parent == null ? name : PathOf(t.parent, roots) + "/" + name;
	}

	GameObject Need(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			throw new ArgumentException("no object " + path);
		return go;
	}

	public string Show(string path)
	{
		StringBuilder sb = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		List<Transform> sceneRoots = SceneRoots();
		IEnumerable<Transform> roots = path == "" ? sceneRoots : new[] { Need(path).transform };
		foreach (Transform t in roots.SelectMany(All))
		{
			if (!t.gameObject.activeInHierarchy)
				continue;
			string p = PathOf(t, sceneRoots);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled)
				sb.Append(p).Append(" label \"").Append(label.text).Append("\"\n");
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled)
				sb.Append(p).Append(" sprite ").Append(sprite.spriteName).Append(sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "").Append("\n");
			UIButton button = t.GetComponent<UIButton>();
			UIImageButton imageButton = t.GetComponent<UIImageButton>();
			if (button != null || imageButton != null)
				sb.Append(p).Append(" button ").Append(IsEnabled(t.gameObject) ? "enabled" : "disabled").Append("\n");
			UISlider slider = t.GetComponent<UISlider>();
			if (slider != null)
				sb.Append(p).Append(" slider ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append("\n");
			UIInput input = t.GetComponent<UIInput>();
			if (input != null)
				sb.Append(p).Append(" input \"").Append(input.value).Append("\"\n");
		}
		return sb.ToString().TrimEnd('\n');
	}

	static bool IsEnabled(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		UIImageButton imageButton = go.GetComponent<UIImageButton>();
		Collider collider = go.GetComponent<Collider>();
		return (button == null || button.isEnabled) && (imageButton == null || imageButton.isEnabled) && (collider == null || collider.enabled);
	}

	/// <summary>Sends NGUI's OnClick to the object, as UICamera does for a touch on an enabled widget that a UI camera draws, then runs a frame.</summary>
	public string Click(string path)
	{
		GameObject go = Need(path);
		if (!go.activeInHierarchy)
			return "inactive: " + path;
		// NGUI sends a touch only to a widget on a layer that a UI camera (one with UICamera) draws now.
		UICamera[] uiCameras = UnityEngine.Object.FindObjectsOfType<UICamera>();
		if (uiCameras.Length > 0 && !uiCameras.Any(c => (c.GetComponent<Camera>().cullingMask & (1 << go.layer)) != 0))
			return "not drawn: " + path;
		if (!UICamera.Click(go))
			return "disabled: " + path;
		Engine.Frame();
		return "ok";
	}

	/// <summary>Taps the world at X Z (or at an object's position): the mouse goes there, is pressed for a frame and released.</summary>
	public string Tap(string arg)
	{
		string[] xz = arg.Split(' ');
		float x, z;
		Vector3 world;
		if (xz.Length == 2 && float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
			world = new Vector3(x, 0, z);
		else
			world = Need(arg).transform.position;
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
		return "ok";
	}

	/// <summary>Drags a UIDragDropItem onto another widget, which calls its OnDragDropRelease.</summary>
	public string Drag(string arg)
	{
		// Names hold spaces, so the split is the first one at which both sides name an object.
		string[] two = null;
		for (int i = arg.IndexOf(' '); i > 0 && two == null; i = arg.IndexOf(' ', i + 1))
			if (Find(arg.Substring(0, i)) != null && Find(arg.Substring(i + 1)) != null)
				two = new[] { arg.Substring(0, i), arg.Substring(i + 1) };
		if (two == null)
			return "usage: drag PATH PATH";
		UIDragDropItem item = Need(two[0]).GetComponent<UIDragDropItem>();
		if (item == null)
			return "not draggable: " + two[0];
		if (!item.DragTo(Need(two[1])))
			return "disabled: " + two[0];
		Engine.Frame();
		return "ok";
	}
}
