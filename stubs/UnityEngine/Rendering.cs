// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, projector, terrain, quality and
// render settings, SystemInfo, immediate-mode GUI and GUITexture. Nothing is drawn; each holds its state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	internal static class Rendering
	{
		internal static void ResetState()
		{
			QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			RenderSettings.fog = false;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		Shader() { }
		// Every shader name is known here; the same name gives the same shader.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (known)
			{
				Shader s;
				if (!known.TryGetValue(name, out s) || !Alive(s)) known[name] = s = new Shader { name = name };
				return s;
			}
		}
		/// <summary>
		/// Every shader claims support and a render queue of 2000 whatever its name; Unity reads
		/// both from the shader itself, so transparent or overlay shaders report other values
		/// there.
		/// </summary>
		public bool isSupported => true;
		public int renderQueue => 2000;
		public int maximumLOD = -1;
		public static int globalMaximumLOD = -1;
	}

	public class Material : Object
	{
		internal Renderer m_Owner;
		Dictionary<string, object> props = new Dictionary<string, object>();
		HashSet<string> keywords = new HashSet<string>();
		public Shader shader;
		int m_Queue = -1;

		internal Material() : this(Shader.Find("Standard")) { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; m_Queue = source.m_Queue;
			props = new Dictionary<string, object>(source.props); keywords = new HashSet<string>(source.keywords);
		}
		[Obsolete] public Material(string contents) : this(Shader.Find("Standard")) { }

		public int renderQueue { get { return m_Queue >= 0 ? m_Queue : (shader != null ? shader.renderQueue : 2000); } set { m_Queue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(keywords).ToArray(); } set { keywords = new HashSet<string>(value ?? new string[0]); } }
		public int passCount => 1;

		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T t ? t : fallback; }
		/// <summary>
		/// A property counts as present once it has been set, plus three fixed names; Unity answers
		/// from the properties the shader declares, so a name that was only set here would give
		/// false there.
		/// </summary>
		public bool HasProperty(string propertyName) => props.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex" || propertyName == "_TintColor";
		// Unset colours give the usual shader defaults: half grey for particle tints, white otherwise.
		public Color GetColor(string n) => Get(n, n == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : Color.white);
		public void SetColor(string n, Color value) { props[n] = value; }
		public float GetFloat(string n) => Get(n, 0f);
		public void SetFloat(string n, float value) { props[n] = value; }
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetInt(string n, int value) { props[n] = (float)value; }
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetVector(string n, Vector4 value) { props[n] = value; }
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTexture(string n, Texture value) { props[n] = value; }
		public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
		public void SetTextureOffset(string n, Vector2 value) { props[n + "_ST_offset"] = value; }
		public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
		public void SetTextureScale(string n, Vector2 value) { props[n + "_ST_scale"] = value; }
		public void EnableKeyword(string k) { keywords.Add(k); }
		public void DisableKeyword(string k) { keywords.Remove(k); }
		public bool IsKeywordEnabled(string k) => keywords.Contains(k);
		public void CopyPropertiesFromMaterial(Material m) { if (m != null) { props = new Dictionary<string, object>(m.props); keywords = new HashSet<string>(m.keywords); } }
		/// <summary>
		/// Only _Color is blended; Unity's Lerp blends every colour and float property the two
		/// materials share.
		/// </summary>
		public void Lerp(Material start, Material end, float t) { SetColor("_Color", Color.Lerp(start.color, end.color, t)); }
		/// <summary>
		/// Nothing is activated here; in Unity this makes the given pass current for immediate GL
		/// drawing.
		/// </summary>
		public bool SetPass(int pass) => true;
	}

	public class Renderer : Component
	{
		internal bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool receiveShadows = true;
		public bool castShadows = true;
		public bool useLightProbes;
		public int lightmapIndex = -1;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// True whenever the renderer is enabled and its object is active; Unity's value is true
		/// only while some camera actually sees the renderer.
		/// </summary>
		public bool isVisible => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
		/// <summary>
		/// A box sized by the transform's absolute world scale and centred on its position,
		/// ignoring the mesh and the rotation; Unity gives the world-space box around the actual
		/// mesh.
		/// </summary>
		public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
		// Reading material(s) gives this renderer its own copies, as in Unity.
		public Material material { get { if (m_Materials.Length == 0) m_Materials = new Material[1]; return Own(0); } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
			set { sharedMaterials = value; }
		}
		Material Own(int i)
		{
			Material m = m_Materials[i];
			if (m == null) m = new Material(Shader.Find("Standard")) { m_Owner = this };
			else if (!ReferenceEquals(m.m_Owner, this)) m = new Material(m) { m_Owner = this, name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)" };
			return m_Materials[i] = m;
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public bool updateWhenOffscreen;
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public int anisoLevel = 1;
		public float mipMapBias;
		public Texture() { }
	}

	// Keeps its size and, after LoadImage, the image file it was given; EncodeToPNG gives that PNG back, or a blank (white) PNG.
	public class Texture2D : Texture
	{
		byte[] m_Image;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public int mipmapCount => 1;
		/// <summary>
		/// Does nothing here; in Unity it uploads changed pixels to the graphics card.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Image = null; return true; }
		/// <summary>
		/// Only the size is read, from the file header (the PNG width and height, or the first JPEG
		/// frame marker); no pixels are decoded, unlike Unity.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			int w, h;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') { w = BE(data, 16); h = BE(data, 20); }
			else if (!JpegSize(data, out w, out h)) { m_Width = m_Height = 8; m_Image = null; return false; }
			m_Width = w; m_Height = h; m_Image = (byte[])data.Clone();
			return true;
		}
		public byte[] EncodeToPNG()
		{
			if (m_Image != null && m_Image[0] == 0x89) return (byte[])m_Image.Clone();
			return BlankPng(Math.Max(1, m_Width), Math.Max(1, m_Height));
		}
		static int BE(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];
		static bool JpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte m = d[i + 1];
				int len = (d[i + 2] << 8) | d[i + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8]; return true; }
				i += 2 + len;
			}
			return false;
		}
		static uint[] crcTable;
		static uint Crc(byte[] buf, int start, int count)
		{
			if (crcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				crcTable = t;
			}
			uint r = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) r = crcTable[(r ^ buf[i]) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFFu;
		}
		static byte[] BlankPng(int w, int h)
		{
			var raw = new byte[(w * 4 + 1) * h];
			for (int y = 0; y < h; y++) for (int x = 0; x < w * 4; x++) raw[y * (w * 4 + 1) + 1 + x] = 255;
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var o = new MemoryStream();
			o.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			void Chunk(string type, byte[] data)
			{
				var c = new byte[data.Length + 4];
				for (int i = 0; i < 4; i++) c[i] = (byte)type[i];
				Array.Copy(data, 0, c, 4, data.Length);
				WriteBE(o, data.Length); o.Write(c, 0, c.Length); WriteBE(o, (int)Crc(c, 0, c.Length));
			}
			var ihdr = new MemoryStream(); WriteBE(ihdr, w); WriteBE(ihdr, h); ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk("IHDR", ihdr.ToArray()); Chunk("IDAT", z.ToArray()); Chunk("IEND", new byte[0]);
			return o.ToArray();
		}
		static void WriteBE(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public LightShadows shadows;
		public float shadowStrength = 1f;
		public int cullingMask = -1;
	}

	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
		public bool orthographic;
		public float orthographicSize = 10f;
		public int ignoreLayers;
		Material m_Material;
		// The projector's material is shared (not copied on access); an unassigned one is a blank material.
		public Material material { get { return m_Material ?? (m_Material = new Material(Shader.Find("Projector/Light"))); } set { m_Material = value; } }
	}

	public class Terrain : Behaviour
	{
		public int heightmapMaximumLOD;
		public float heightmapPixelError = 5f;
		public float basemapDistance = 1000f;
		public float detailObjectDistance = 80f;
		public float detailObjectDensity = 1f;
		public float treeDistance = 5000f;
		public float treeBillboardDistance = 50f;
		public float treeCrossFadeLength = 5f;
		public int treeMaximumFullLODCount = 50;
		public bool castShadows = true;
		public bool drawTreesAndFoliage = true;
		// The first enabled terrain on an active object.
		public static Terrain activeTerrain { get { foreach (Terrain t in Engine.Live<Terrain>()) if (t.isActiveAndEnabled) return t; return null; } }
		public static Terrain[] activeTerrains { get { var l = new List<Terrain>(); foreach (Terrain t in Engine.Live<Terrain>()) if (t.isActiveAndEnabled) l.Add(t); return l.ToArray(); } }
		/// <summary>
		/// Always 0, unlike Unity, which samples the terrain's heightmap at that point.
		/// </summary>
		public float SampleHeight(Vector3 worldPosition) => 0f;
		public void Flush() { }
	}

	// Unity's default six quality levels, with their default light, shadow and anti-aliasing settings.
	public static class QualitySettings
	{
		internal const int DefaultLevel = 3;
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static readonly int[] lights = { 0, 0, 1, 2, 3, 4 }, aa = { 0, 0, 0, 0, 2, 2 };
		static readonly float[] shadows = { 15f, 20f, 20f, 40f, 70f, 150f };
		static int level = DefaultLevel;
		public static string[] names => (string[])levelNames.Clone();
		public static int pixelLightCount { get; set; } = 2;
		public static float shadowDistance { get; set; } = 40f;
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }
		public static float lodBias { get; set; } = 1f;
		public static int maximumLODLevel { get; set; }
		public static bool softVegetation { get; set; }
		public static int particleRaycastBudget { get; set; } = 256;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			// applyExpensiveChanges is ignored, and only the pixel light count, shadow distance
			// and anti-aliasing follow the level; Unity applies every setting stored for that
			// level.
			level = Mathf.Clamp(index, 0, levelNames.Length - 1);
			pixelLightCount = lights[level]; shadowDistance = shadows[level]; antiAliasing = aa[level];
		}
		public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level + 1, applyExpensiveChanges);
		public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level - 1, applyExpensiveChanges);
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Material skybox { get; set; }
	}

	// This machine as the game sees it: the real processor count, and the graphics memory in MB from the setting
	// GAME_GRAPHICS_MEMORY (default 1024).
	public static class SystemInfo
	{
		public static int processorCount => Environment.ProcessorCount;
		public static int graphicsMemorySize => int.TryParse(Environment.GetEnvironmentVariable("GAME_GRAPHICS_MEMORY"), out int mb) ? mb : 1024;
		public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string deviceModel => "PC";
		public static string deviceName => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string deviceUniqueIdentifier
		{
			get { uint h = 2166136261; foreach (char c in Environment.MachineName + "/" + Environment.UserName) h = (h ^ c) * 16777619; return h.ToString("x8") + "0000000000000000000000000000000"; }
		}
		public static string graphicsDeviceName => "Stand-in Graphics";
		public static string graphicsDeviceVendor => "Stand-in";
		public static string graphicsDeviceVersion => "OpenGL 2.0";
		public static int graphicsPixelFillrate => -1;
		public static int graphicsShaderLevel => 30;
		public static bool supportsShadows => true;
		public static bool supportsImageEffects => true;
		public static bool supportsRenderTextures => true;
		public static int maxTextureSize => 4096;
	}

	// Immediate-mode GUI (OnGUI): a button reports the left press inside it; a slider follows a held mouse inside it.
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		/// <summary>
		/// True on the frame the left button goes down inside the rect; Unity's button reports a
		/// click when the mouse button is released over it.
		/// </summary>
		public static bool Button(Rect position, string text) => enabled && Input.GetMouseButtonDown(0) && position.Contains(Mouse);
		public static bool Button(Rect position, Texture image) => enabled && Input.GetMouseButtonDown(0) && position.Contains(Mouse);
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!enabled || !Input.GetMouseButton(0) || !position.Contains(Mouse) || position.width <= 0) return value;
			return Mathf.Lerp(leftValue, rightValue, (Mouse.x - position.x) / position.width);
		}
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			if (!enabled || !Input.GetMouseButton(0) || !position.Contains(Mouse) || position.height <= 0) return value;
			return Mathf.Lerp(topValue, bottomValue, (Mouse.y - position.y) / position.height);
		}
	}

	public class GUIElement : Behaviour
	{
		/// <summary>
		/// Always false, unlike Unity, which tests the point against the element's screen
		/// rectangle.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) => false;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
