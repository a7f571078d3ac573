// Stand-in for the Unity engine (UnityEngine): Camera with a fixed top-down screen mapping (10 pixels per world unit, screen centre = camera x/z).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		// The fixed mapping: world x = camera.x + (screen.x - Screen.width/2) / PixelsPerUnit,
		// world z = camera.z + (screen.y - Screen.height/2) / PixelsPerUnit; rays come straight down from camera.y + RayHeight.
		public const float PixelsPerUnit = 10f;
		public const float RayHeight = 1000f;

		internal static readonly List<Camera> all = new List<Camera>();
		static Camera cachedMain;

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public int eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0, 0, 1, 1);
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool useOcclusionCulling = true;
		public bool hdr;
		float m_Aspect = -1f;

		internal override void EngineAdded() { if (!gameObject.isAsset && !all.Contains(this)) all.Add(this); }
		internal override void EngineDestroyed() { all.Remove(this); if (cachedMain == (object)this) cachedMain = null; }

		public float aspect { get { return m_Aspect > 0 ? m_Aspect : (float)pixelWidth / System.Math.Max(1, pixelHeight); } set { m_Aspect = value; } }
		public void ResetAspect() { m_Aspect = -1f; }
		public int pixelWidth => (int)(Screen.width * rect.width);
		public int pixelHeight => (int)(Screen.height * rect.height);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		/// <summary>
		/// Always zero in this stub, unlike Unity, where the camera's world-space speed follows
		/// from how it moved between frames.
		/// </summary>
		public Vector3 velocity => Vector3.zero;
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where it renders the camera's view at once.
		/// </summary>
		public void Render() { }

		bool Usable => Alive(this) && enabledValue && gameObject != null && gameObject.activeInHierarchy;

		// The first enabled camera tagged "MainCamera" on an active object, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera c = cachedMain;
				if (c != null && c.Usable && c.gameObject.CompareTag("MainCamera")) return c;
				Camera first = null;
				foreach (Camera k in all.ToArray())
				{
					if (!k.Usable) continue;
					if (k.gameObject.CompareTag("MainCamera")) { cachedMain = k; return k; }
					if (first == null) first = k;
				}
				return first;
			}
		}
		/// <summary>
		/// Gives the main camera in this stub, unlike Unity, where it is the camera currently
		/// rendering.
		/// </summary>
		public static Camera current => main;
		public static Camera[] allCameras { get { var l = new List<Camera>(); foreach (Camera k in all.ToArray()) if (k.Usable) l.Add(k); return l.ToArray(); } }
		public static int allCamerasCount => allCameras.Length;

		Vector3 Pos => transform.position;
		static float HalfW => Screen.width / 2f;
		static float HalfH => Screen.height / 2f;

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = Pos;
			// fieldOfView, orthographic, orthographicSize and the clip planes play no part here,
			// unlike Unity, where they set the projection behind every conversion.
			return new Ray(new Vector3(c.x + (p.x - HalfW) / PixelsPerUnit, c.y + RayHeight, c.z + (p.y - HalfH) / PixelsPerUnit), Vector3.down);
		}
		public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
		// z is the distance below the camera.
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = Pos;
			return new Vector3((w.x - c.x) * PixelsPerUnit + HalfW, (w.z - c.z) * PixelsPerUnit + HalfH, c.y - w.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = Pos;
			return new Vector3(c.x + (p.x - HalfW) / PixelsPerUnit, c.y - p.z, c.z + (p.y - HalfH) / PixelsPerUnit);
		}
		public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(ViewportToScreenPoint(v));
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
	}
}
