// Stand-in for the camera spline scripts (SplineController, SplineInterpolator and their enums): moves a transform along nodes over time.
using System.Collections.Generic;
using UnityEngine;

public enum eOrientationMode { NODE = 0, TANGENT }
public enum eWrapMode { ONCE, LOOP }
public delegate void OnEndCallback();

public class SplineInterpolator : MonoBehaviour
{
	struct Node { public Vector3 Point; public Quaternion Rot; public float Time; }
	readonly List<Node> mNodes = new List<Node>();
	string mState = "";
	bool mRotations;
	eWrapMode mWrap;
	float mTime;
	OnEndCallback mOnEnd;

	public bool IsRunning => mState == "Once" || mState == "Loop";

	public void Reset() { mNodes.Clear(); mState = "Reset"; mTime = 0; mRotations = false; mOnEnd = null; }

	/// <summary>
	/// The easeInOut argument is dropped, so timing between nodes is never eased here, unlike the
	/// SplineInterpolator these scripts copy, which keeps it per node and eases with it.
	/// </summary>
	public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
	{
		mNodes.Add(new Node { Point = pos, Rot = quat, Time = timeInSeconds });
	}

	public void StartInterpolation(OnEndCallback endFunc, bool bRotations, eWrapMode mode)
	{
		mOnEnd = endFunc; mRotations = bRotations; mWrap = mode; mTime = 0;
		mState = mode == eWrapMode.ONCE ? "Once" : "Loop";
		if (mNodes.Count > 0) Apply(0, 0);
	}

	void Update()
	{
		if (!IsRunning || mNodes.Count < 2) return;
		mTime += Time.deltaTime;
		float total = mNodes[mNodes.Count - 1].Time;
		if (mTime >= total)
		{
			if (mWrap == eWrapMode.LOOP && total > 0) mTime %= total;
			else
			{
				Apply(mNodes.Count - 2, 1);
				mState = "Stopped";
				if (mOnEnd != null) mOnEnd();
				return;
			}
		}
		int i = 0;
		while (i < mNodes.Count - 2 && mTime >= mNodes[i + 1].Time) i++;
		float span = mNodes[i + 1].Time - mNodes[i].Time;
		Apply(i, span > 0 ? (mTime - mNodes[i].Time) / span : 1);
	}

	void Apply(int i, float u)
	{
		int n = mNodes.Count;
		if (n == 1) { transform.position = mNodes[0].Point; return; }
		Vector3 a = mNodes[Mathf.Max(i - 1, 0)].Point, b = mNodes[i].Point, c = mNodes[i + 1].Point, d = mNodes[Mathf.Min(i + 2, n - 1)].Point;
		Vector3 pos = iTween.CatmullRom(a, b, c, d, u);
		transform.position = pos;
		if (mRotations) transform.rotation = Quaternion.Slerp(mNodes[i].Rot, mNodes[i + 1].Rot, u);
		else if (c != b) transform.rotation = Quaternion.LookRotation(c - b);
	}
}

public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public float Duration = 10;
	public eOrientationMode OrientationMode = eOrientationMode.NODE;
	public eWrapMode WrapMode = eWrapMode.ONCE;
	public bool AutoStart = true;
	public bool AutoClose = true;
	public bool HideOnExecute = true;

	SplineInterpolator mSplineInterp;
	Transform[] mTransforms;

	void Start()
	{
		Init();
		if (HideOnExecute && SplineRoot != null) SplineRoot.SetActive(false);
		if (AutoStart) FollowSpline();
	}

	void Init()
	{
		if (mSplineInterp == null)
		{
			mSplineInterp = GetComponent<SplineInterpolator>();
			if (mSplineInterp == null) mSplineInterp = gameObject.AddComponent<SplineInterpolator>();
		}
		if (mTransforms == null)
		{
			// the nodes are SplineRoot's children, in name order
			var list = new List<Transform>();
			if (SplineRoot != null)
				for (int i = 0; i < SplineRoot.transform.childCount; i++) list.Add(SplineRoot.transform.GetChild(i));
			list.Sort((x, y) => string.CompareOrdinal(x.name, y.name));
			mTransforms = list.ToArray();
		}
	}

	public void FollowSpline()
	{
		Init();
		int n = mTransforms.Length;
		if (n == 0) return;
		mSplineInterp.Reset();
		float step = AutoClose ? Duration / n : Duration / Mathf.Max(n - 1, 1);
		for (int i = 0; i < n; i++) mSplineInterp.AddPoint(mTransforms[i].position, mTransforms[i].rotation, step * i, new Vector2(0, 1));
		if (AutoClose) mSplineInterp.AddPoint(mTransforms[0].position, mTransforms[0].rotation, step * n, new Vector2(0, 1));
		mSplineInterp.StartInterpolation(null, OrientationMode == eOrientationMode.NODE, WrapMode);
	}
}
