// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in playerprefs.xml in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File_ { get { Engine.EnsureDataDir(); return Path.Combine(Engine.dataDir, "playerprefs.xml"); } }

		internal static void Load()
		{
			values.Clear();
			string file = Path.Combine(Engine.dataDir, "playerprefs.xml");
			if (!File.Exists(file)) return;
			try {
				foreach (XElement e in XDocument.Load(file).Root.Elements("pref")) {
					string key = (string)e.Attribute("key"), type = (string)e.Attribute("type"), v = e.Value;
					if (type == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (type == "float") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else values[key] = v;
				}
			} catch (Exception ex) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + ex.Message); }
		}

		public static void Save()
		{
			var root = new XElement("playerprefs");
			foreach (var kv in values) {
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				root.Add(new XElement("pref", new XAttribute("key", kv.Key), new XAttribute("type", type), v));
			}
			string file = File_, tmp = file + ".tmp";
			new XDocument(root).Save(tmp);
			File.Move(tmp, file, true);
		}

		static T Get<T>(string key, T defaultValue) { Engine.EnsureDataDir(); object v; return key != null && values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
		/// <summary>
		/// Every set or delete writes the whole file at once in this stub. Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Engine.EnsureDataDir(); values[key] = value; Save(); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { Engine.EnsureDataDir(); return key != null && values.ContainsKey(key); }
		public static void DeleteKey(string key) { Engine.EnsureDataDir(); if (key != null && values.Remove(key)) Save(); }
		public static void DeleteAll() { Engine.EnsureDataDir(); values.Clear(); Save(); }
	}
}
