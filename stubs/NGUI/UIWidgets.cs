// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel): they hold their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100, mHeight = 100, mDepth;
	// Counts MarkAsChanged calls: the stand-in's trace of a pending redraw.
	public int changeCount;

	public Color color { get => mColor; set { mColor = value; MarkAsChanged(); } }
	public float alpha { get => mColor.a; set { Color c = mColor; c.a = value; mColor = c; MarkAsChanged(); } }
	public int depth { get => mDepth; set { mDepth = value; MarkAsChanged(); } }
	public int width { get => mWidth; set { mWidth = Mathf.Max(value, 2); MarkAsChanged(); } }
	public int height { get => mHeight; set { mHeight = Mathf.Max(value, 2); MarkAsChanged(); } }
	public Pivot pivot { get => mPivot; set { mPivot = value; MarkAsChanged(); } }
	public bool isVisible => enabled && gameObject.activeInHierarchy && mColor.a > 0.001f;

	public virtual void MarkAsChanged() { changeCount++; }

	// Rounds the position and resets the scale to unit size, as NGUI does.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x < 0 ? -1 : 1, s.y < 0 ? -1 : 1, 1);
		MarkAsChanged();
	}

	// Fits a box collider to the widget's size.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	public Color effectColor = Color.black;
	public bool supportEncoding = true;
	public int lineWidth;

	public string text { get => mText; set { string v = value ?? ""; if (v != mText) { mText = v; MarkAsChanged(); } } }
}

public class UISpriteData
{
	public string name = "";
	public int width, height;
}

// An atlas stand-in: the sprites it lists; with nothing listed (no art here) it answers for any name.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		if (spriteList.Count == 0) return new UISpriteData { name = name };
		foreach (UISpriteData s in spriteList) if (s.name == name) return s;
		return null;
	}

	public List<string> GetListOfSprites()
	{
		var l = new List<string>();
		foreach (UISpriteData s in spriteList) l.Add(s.name);
		return l;
	}

	static UIAtlas sBlank;
	internal static UIAtlas Blank
	{
		get
		{
			if (sBlank == null)
			{
				var go = new GameObject("Blank Atlas");
				DontDestroyOnLoad(go);
				sBlank = go.AddComponent<UIAtlas>();
			}
			return sBlank;
		}
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";
	float mFillAmount = 1f;

	// A sprite always has an atlas; one the host left unset is a blank atlas.
	public UIAtlas atlas { get { if (mAtlas == null) mAtlas = UIAtlas.Blank; return mAtlas; } set { mAtlas = value; MarkAsChanged(); } }
	public string spriteName { get => mSpriteName; set { mSpriteName = value ?? ""; MarkAsChanged(); } }
	public float fillAmount { get => mFillAmount; set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd != null && sd.width > 0 && sd.height > 0) { mWidth = sd.width; mHeight = sd.height; }
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;
	public Texture mainTexture { get => mTexture; set { mTexture = value; MarkAsChanged(); } }
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public Vector4 clipRange;
	public Vector2 clipSoftness = new Vector2(40, 40);
	public int depth;

	public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }

	// Marks every widget below as changed.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
	}
}
