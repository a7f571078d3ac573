// Stand-in for the Unity engine (UnityEngine): coroutine yield instructions, AsyncOperation, and WWW (file:// paths, and
// http(s) addresses answered from files in the data folder; no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Until, Nested }
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal Func<bool> until;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;
		internal int sceneIndex = -1;
		public bool isDone { get { return done; } }
		public float progress { get { return progressValue; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>
		/// Adds only a text placeholder giving the byte count, unlike Unity, where the bytes
		/// themselves are sent in a multipart form.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { AddField(fieldName, "<" + (contents?.Length ?? 0) + " bytes>"); }
		/// <summary>
		/// Always gives the url-encoded content type here, unlike Unity, where a form with binary
		/// data is sent as multipart.
		/// </summary>
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	// Reads file:// addresses at once. An http(s) address is answered from the data folder's file web/<host>/<path> (the
	// query left out; a path ending in "/", or naming a folder, reads that folder's "index"); with no such file, or any
	// other address, it fails with an error, as with no network.
	public class WWW : IDisposable
	{
		readonly byte[] content;
		readonly string err;
		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				string path = url.Substring(7);
				try { path = Uri.UnescapeDataString(path); } catch (Exception) { }
				if (File.Exists(path)) content = File.ReadAllBytes(path);
				else err = "Couldn't open file " + path;
			} else if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https")
				&& WebFile(uri) is string file && File.Exists(file)) {
				content = File.ReadAllBytes(file);
			} else err = "Cannot connect to destination host (no network in this stand-in): " + url;
		}

		static string WebFile(Uri uri)
		{
			string path = Uri.UnescapeDataString(uri.AbsolutePath);
			string file = Path.Combine(Application.persistentDataPath, "web", uri.Host, path.TrimStart('/'));
			return path.EndsWith("/") || Directory.Exists(file) ? Path.Combine(file, "index") : file;
		}

		/// <summary>
		/// The request is already finished when the constructor returns, so a coroutine yielding it
		/// resumes the next frame, unlike Unity, where the download runs over time.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public string error { get { return err; } }
		public byte[] bytes { get { return content ?? new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return content == null ? "" : Encoding.UTF8.GetString(content); } }
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get { var t = new Texture2D(2, 2); if (content != null) t.LoadImage(content); return t; }
		}
		public void LoadImageIntoTexture(Texture2D tex) { if (content != null && tex != null) tex.LoadImage(content); }
		/// <summary>
		/// Always null in this stub, unlike Unity, where it loads the downloaded asset bundle.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }

		/// <summary>
		/// The version and crc are ignored and nothing is cached, unlike Unity, which keeps bundles
		/// in its cache.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlDecode(s); }
	}
}
