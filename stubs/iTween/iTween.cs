// Stand-in for iTween (the tweening plug-in): EaseType and PointOnPath, the parts the scripts use.
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBack, easeOutBack, easeInOutBack, elastic, punch
	}

	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		Vector3[] pts = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) pts[i] = path[i].position;
		return PointOnPath(pts, percent);
	}

	// The point at fraction percent of the Catmull-Rom curve through the points, ends padded by mirroring.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return Interp(ControlPoints(path), percent);
	}

	internal static Vector3[] ControlPoints(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] v = new Vector3[n + 2];
		System.Array.Copy(path, 0, v, 1, n);
		v[0] = v[1] + (v[1] - v[2]);
		v[n + 1] = v[n] + (v[n] - v[n - 1]);
		if (v[1] == v[n])
		{
			// closed loop: wrap the padding round
			v[0] = v[n - 1];
			v[n + 1] = v[2];
		}
		return v;
	}

	internal static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - cur;
		return CatmullRom(pts[cur], pts[cur + 1], pts[cur + 2], pts[cur + 3], u);
	}

	internal static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float u)
	{
		return ((d - a + (b - c) * 3f) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (c - a) * u + b * 2f) * 0.5f;
	}
}
