// Small working replacement for the Parse cloud SDK (namespace Parse): objects are kept as JSON files in
// <Application.persistentDataPath>/parse/<class>/<objectId>.json; every Task it returns is already completed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) { ClassName = className; }

		public string ClassName { get; private set; }
		public string ObjectId { get; private set; }

		public object this[string key]
		{
			get
			{
				object v;
				if (!fields.TryGetValue(key, out v))
					throw new KeyNotFoundException("Key " + key + " not found in " + ClassName);
				return v;
			}
			set { fields[key] = value; }
		}

		public bool ContainsKey(string key) { return fields.ContainsKey(key); }

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }

		public Task SaveAsync()
		{
			try
			{
				if (ObjectId == null)
					ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
				Directory.CreateDirectory(ClassFolder(ClassName));
				File.WriteAllText(FilePath(), JsonSerializer.Serialize(fields));
				return Task.CompletedTask;
			}
			catch (Exception e) { return Task.FromException(e); }
		}

		public Task DeleteAsync()
		{
			if (ObjectId != null && File.Exists(FilePath()))
				File.Delete(FilePath());
			return Task.CompletedTask;
		}

		string FilePath() { return Path.Combine(ClassFolder(ClassName), ObjectId + ".json"); }

		internal static string ClassFolder(string className)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "parse", className);
		}

		internal static ParseObject Load(string className, string file)
		{
			ParseObject o = new ParseObject(className);
			o.ObjectId = Path.GetFileNameWithoutExtension(file);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					o.fields[p.Name] = FromJson(p.Value);
			return o;
		}

		static object FromJson(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.Null: return null;
				// Nested JSON objects and arrays come back as their raw JSON text here, whereas
				// the Parse SDK gives dictionaries and lists for them.
				default: return e.GetRawText();
			}
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<KeyValuePair<string, object>> conditions = new List<KeyValuePair<string, object>>();

		public ParseQuery(string className) { this.className = className; }

		// Chained calls return a new query, as Parse queries are immutable.
		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			ParseQuery<T> q = new ParseQuery<T>(className);
			q.conditions.AddRange(conditions);
			q.conditions.Add(new KeyValuePair<string, object>(key, value));
			return q;
		}

		// Faulted when nothing matches, as the Parse SDK does.
		public Task<T> FirstAsync()
		{
			T first = Find().FirstOrDefault();
			if (first == null)
				return Task.FromException<T>(new InvalidOperationException("No results matched the query."));
			return Task.FromResult(first);
		}

		IEnumerable<T> Find()
		{
			string folder = ParseObject.ClassFolder(className);
			if (!Directory.Exists(folder))
				yield break;
			foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => File.GetLastWriteTimeUtc(f)))
			{
				ParseObject o = ParseObject.Load(className, file);
				if (conditions.All(c => Same(o.ContainsKey(c.Key) ? o[c.Key] : null, c.Value)))
					yield return (T)o;
			}
		}

		static bool Same(object a, object b)
		{
			if (a == null || b == null) return a == null && b == null;
			if (IsNumber(a) && IsNumber(b))
				return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
			return Equals(a, b);
		}

		static bool IsNumber(object o) { return o is int || o is long || o is double || o is float || o is short || o is decimal; }
	}
}
