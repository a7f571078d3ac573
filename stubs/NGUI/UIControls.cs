// Stand-in for NGUI's controls and input routing (UICamera, UIButton, UIImageButton, UIButtonMessage, UISlider, UIScrollBar, UIInput, UITextList).
using System.Collections.Generic;
using UnityEngine;

// No rendering or raycasting: the host reaches a widget through UICamera.Click/Notify, which send NGUI's messages.
public class UICamera : MonoBehaviour
{
	public static UICamera current;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static GameObject lastClicked;
	static readonly List<GameObject> sHighlighted = new List<GameObject>();

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	public static bool IsHighlighted(GameObject go) => go != null && sHighlighted.Contains(go);

	// Hover on or off, as when the pointer enters or leaves.
	public static void Highlight(GameObject go, bool highlighted)
	{
		if (go == null) return;
		sHighlighted.RemoveAll(g => g == null);
		if (highlighted) { if (!sHighlighted.Contains(go)) sHighlighted.Add(go); hoveredObject = go; }
		else { sHighlighted.Remove(go); if (hoveredObject == go) hoveredObject = null; }
		Notify(go, "OnHover", highlighted);
	}

	// Whether a touch can reach go: active, any collider on it enabled, any button on it enabled.
	public static bool IsClickable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIButton b = go.GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return false;
		UIImageButton ib = go.GetComponent<UIImageButton>();
		if (ib != null && !ib.isEnabled) return false;
		return true;
	}

	// Stand-in only: a tap on go as NGUI delivers it (OnPress true, OnPress false, OnClick). False when go can't be reached.
	public static bool Click(GameObject go)
	{
		if (!IsClickable(go)) return false;
		hoveredObject = go;
		Notify(go, "OnPress", true);
		if (selectedObject != go) { if (selectedObject != null) Notify(selectedObject, "OnSelect", false); selectedObject = go; Notify(go, "OnSelect", true); }
		Notify(go, "OnPress", false);
		lastClicked = go;
		Notify(go, "OnClick", null);
		return true;
	}

	void Awake() { if (current == null) current = this; }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public GameObject tweenTarget;
	public Color defaultColor = Color.white, hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f), pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f), disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true, mInit;

	public bool isEnabled
	{
		// With no collider NGUI reports the button disabled; this stub then falls back to the flag
		// last given to the setter, true by default.
		get { Collider c = GetComponent<Collider>(); return enabled && (c != null ? c.enabled : mEnabled); }
		set { mEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; SetColor(value ? defaultColor : disabledColor); }
	}

	UIWidget Target { get { GameObject t = tweenTarget != null ? tweenTarget : gameObject; return t.GetComponent<UIWidget>() ?? t.GetComponentInChildren<UIWidget>(); } }

	void Init() { if (mInit) return; mInit = true; UIWidget w = Target; if (w != null) defaultColor = w.color; }
	/// <summary>
	/// Colours change at once here; NGUI fades the tween target to them with a TweenColor over its
	/// duration.
	/// </summary>
	void SetColor(Color c) { Init(); UIWidget w = Target; if (w != null) w.color = c; }
	protected virtual void Awake() => Init();
	protected virtual void OnHover(bool isOver) { if (isEnabled) SetColor(isOver ? hover : defaultColor); }
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetColor(isPressed ? pressed : defaultColor); }
	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public bool pixelSnap;
	bool mEnabled = true;

	public bool isEnabled
	{
		// As in UIButton here, a button without a collider counts as enabled unless told
		// otherwise, where NGUI counts it disabled.
		get { Collider c = GetComponent<Collider>(); return enabled && (c != null ? c.enabled : mEnabled); }
		set { mEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; UpdateImage(); }
	}

	// Public here (the scripts call it): shows the normal, hover or disabled sprite for the current state.
	public void UpdateImage()
	{
		if (!isEnabled) SetSprite(disabledSprite);
		else SetSprite(UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite);
	}

	void SetSprite(string sp)
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target == null || string.IsNullOrEmpty(sp)) return;
		target.spriteName = sp;
		if (pixelSnap) target.MakePixelPerfect();
	}

	void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
	void OnEnable() => UpdateImage();
	void OnHover(bool isOver) { if (isEnabled) SetSprite(isOver ? hoverSprite : normalSprite); }
	void OnPress(bool isPressed) { if (isEnabled) SetSprite(isPressed ? pressedSprite : (UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite)); }
}

// Forwards the chosen event to target.SendMessage(functionName, thisGameObject); target defaults to its own object.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnHover(bool isOver) { if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send(); }
	void OnPress(bool isPressed) { if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send(); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public static UISlider current;
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get => mValue;
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (foregroundWidget is UISprite s) s.fillAmount = v;
			// NGUI raises onChange only while the slider is active; this stub raises it on every
			// change of value, active or not.
			current = this; EventDelegate.Execute(onChange); current = null;
		}
	}
	public float sliderValue { get => value; set => this.value = value; }
}

public class UIScrollBar : MonoBehaviour
{
	public static UIScrollBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue, mSize = 1f, mAlpha = 1f;

	public float value { get => mValue; set { float v = Mathf.Clamp01(value); if (v == mValue) return; mValue = v; current = this; EventDelegate.Execute(onChange); current = null; } }
	public float scrollValue { get => value; set => this.value = value; }
	public float barSize { get => mSize; set => mSize = Mathf.Clamp01(value); }
	/// <summary>
	/// Only stored here; NGUI's scroll bar also applies it to its foreground and background
	/// widgets.
	/// </summary>
	public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
}

// Text entry: setting value (or text) updates the label and raises onChange with UIInput.current set; Submit raises onSubmit.
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public string defaultText = "";
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = "";

	public string value
	{
		get => mValue;
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			current = this; EventDelegate.Execute(onChange); current = null;
		}
	}
	public string text { get => value; set => this.value = value; }

	void Awake()
	{
		if (label != null && string.IsNullOrEmpty(defaultText)) defaultText = label.text;
		UpdateLabel();
	}

	// The selected input takes the typed text: backspace deletes, return submits.
	void Update()
	{
		if (UICamera.selectedObject != gameObject) return;
		foreach (char c in Input.inputString)
		{
			if (c == '\b') { if (value.Length > 0) value = value.Substring(0, value.Length - 1); }
			else if (c == '\n' || c == '\r') Submit();
			else value += c;
		}
	}

	void UpdateLabel() { if (label != null) label.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue; }

	public void Submit()
	{
		// NGUI submits only while the input is active; here onSubmit runs whenever Submit is
		// called.
		current = this; EventDelegate.Execute(onSubmit); current = null;
	}
}

// Keeps its lines (up to paragraphHistory) and shows them, one per line, in textLabel.
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	public List<string> lines = new List<string>();

	public void Add(string text)
	{
		lines.Add(text ?? "");
		while (lines.Count > paragraphHistory) lines.RemoveAt(0);
		UpdateVisibleText();
	}

	public void Clear() { lines.Clear(); UpdateVisibleText(); }

	/// <summary>
	/// Every kept line goes into the label; NGUI shows only the lines that fit the label at the
	/// current scroll position.
	/// </summary>
	void UpdateVisibleText() { if (textLabel != null) textLabel.text = string.Join("\n", lines); }
}
