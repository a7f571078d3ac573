// Stand-in for NGUI's layout and dragging (UIGrid, UIScrollView, UIDragScrollView, UIDragDropItem, SpringPanel).
using System.Collections.Generic;
using UnityEngine;

// Places its children in cells of cellWidth x cellHeight, maxPerLine to a line (0 = one line), by name if sorted.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool sorted, hideInactive = true, repositionNow;

	void Start() => Reposition();
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		repositionNow = false;
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, cellHeight * -y, z) : new Vector3(cellWidth * y, cellHeight * -x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Remembers where it started; ResetPosition scrolls back there.
public class UIScrollView : MonoBehaviour
{
	bool mInit;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Awake() => Init();
	void Init()
	{
		if (mInit) return;
		mInit = true;
		mStartPos = transform.localPosition;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) mStartClip = p.clipRange;
	}

	public void ResetPosition()
	{
		Init();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipRange = mStartClip;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// A draggable widget. Stand-in only: DragTo(surface) does the whole drag at once.
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mParent;

	// Moves the item onto surface (its world position) and releases it there, as a finished drag does.
	// As in NGUI, a disabled item, or one whose collider is off, can't be picked up (false).
	public bool DragTo(GameObject surface)
	{
		Collider c = GetComponent<Collider>();
		if (!enabled || !gameObject.activeInHierarchy || (c != null && !c.enabled)) return false;
		OnDragDropStart();
		if (surface != null) transform.position = surface.transform.position;
		OnDragDropRelease(surface);
		return true;
	}

	protected virtual void OnDragDropStart()
	{
		mParent = transform.parent;
		UIDragScrollView ds = GetComponent<UIDragScrollView>();
		if (ds != null) ds.enabled = false;
	}

	// NGUI's plain release: back under the parent it came from, whose grid lays it out again.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (transform.parent != mParent) transform.parent = mParent;
		UIDragScrollView ds = GetComponent<UIDragScrollView>();
		if (ds != null) ds.enabled = true;
		UIGrid grid = mParent != null ? NGUITools.FindInParents<UIGrid>(mParent.gameObject) : null;
		if (grid != null) grid.repositionNow = true;
	}
}

// Eases a panel's local position to a target (strength per second, NGUI's spring), moving its clip range the other way.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		float f = 1f - Mathf.Pow(1f - Mathf.Min(0.001f * strength, 1f), UnityEngine.Engine.Step * 1000f);
		Vector3 after = Vector3.Lerp(before, target, f);
		bool done = (target - after).magnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) { Vector4 cr = p.clipRange; cr.x -= after.x - before.x; cr.y -= after.y - before.y; p.clipRange = cr; }
		if (done) { enabled = false; if (onFinished != null) onFinished(); }
	}
}
