// Stand-in for the Unity engine (UnityEngine): Input, fed by the host (mouse, keys, axes); KeyCode, Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Equals = 61, Question = 63, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector3 mouse;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		static string typed = "";
		// ---- feeding (host and tests) ----
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		// A press sets the down edge for one frame and holds the button; a release sets the up edge for one frame.
		public static void SetMouseButton(int button, bool isDown) { SetKey(KeyCode.Mouse0 + button, isDown); }
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown) { if (held.Add(key)) down.Add(key); }
			else if (held.Remove(key)) up.Add(key);
		}
		// Down for one frame: GetKeyDown and GetKey during the next frame, GetKeyUp the frame after.
		public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); once.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		// Text typed on the keyboard, seen in inputString during the next frame.
		public static void TypeText(string text) { typed += text; }

		internal static void EndFrame()
		{
			down.Clear(); up.Clear(); typed = "";
			foreach (KeyCode k in once) { held.Remove(k); up.Add(k); }
			once.Clear();
		}
		internal static void Reset() { typed = ""; mouse = Vector3.zero; held.Clear(); down.Clear(); up.Clear(); once.Clear(); axes.Clear(); }

		// ---- Unity API ----
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(KeyOf(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyOf(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(KeyOf(name)); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static string inputString { get { return typed; } }

		// Key names as Unity spells them: "a", "1", "space", "left shift", "up", "mouse 0", "[1]".
		static KeyCode KeyOf(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n) {
				case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return; case "ctrl": return KeyCode.LeftControl;
			}
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]> {
			{ "Fire1", new[] { KeyCode.Mouse0, KeyCode.LeftControl } }, { "Fire2", new[] { KeyCode.Mouse1, KeyCode.LeftAlt } },
			{ "Fire3", new[] { KeyCode.Mouse2, KeyCode.LeftShift } }, { "Jump", new[] { KeyCode.Space } },
			{ "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter } }, { "Cancel", new[] { KeyCode.Escape } },
		};
		static bool Button(string name, HashSet<KeyCode> set)
		{
			KeyCode[] keys;
			if (!buttons.TryGetValue(name, out keys)) {
				if (axes.ContainsKey(name)) return set == held && axes[name] != 0f;
				throw new ArgumentException("Input Button " + name + " is not setup.");
			}
			foreach (KeyCode k in keys) if (set.Contains(k)) return true;
			return false;
		}
		public static bool GetButton(string buttonName) { return Button(buttonName, held); }
		public static bool GetButtonDown(string buttonName) { return Button(buttonName, down); }
		public static bool GetButtonUp(string buttonName) { return Button(buttonName, up); }

		// An axis set by the host wins; otherwise Horizontal/Vertical follow the arrow keys and WASD.
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v)) return v;
			// The host value or the key sum is returned at once, so holding D gives 1 in the very
			// first frame, while Unity's GetAxis ramps toward such values by the axis sensitivity
			// and gravity.
			if (axisName == "Horizontal") return (held.Contains(KeyCode.RightArrow) || held.Contains(KeyCode.D) ? 1f : 0f) - (held.Contains(KeyCode.LeftArrow) || held.Contains(KeyCode.A) ? 1f : 0f);
			if (axisName == "Vertical") return (held.Contains(KeyCode.UpArrow) || held.Contains(KeyCode.W) ? 1f : 0f) - (held.Contains(KeyCode.DownArrow) || held.Contains(KeyCode.S) ? 1f : 0f);
			// An unknown axis name gives 0 here, whereas Unity throws an ArgumentException saying
			// the axis is not set up.
			return 0f;
		}
		/// <summary>
		/// This is the same value as GetAxis here, while in Unity only GetAxisRaw skips the
		/// smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		/// <summary>
		/// No touch is ever reported, whatever the device: the count is always 0 and the array is
		/// empty.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool touchSupported { get { return false; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}
}
