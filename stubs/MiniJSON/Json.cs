// Stand-in for MiniJSON (MiniJSONDecode.Json), handing on to System.Text.Json; gives MiniJSON's shapes:
// Dictionary<string,object>, List<object>, string, long, double, bool, null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSONDecode
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (var ms = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(ms)) Write(w, obj);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNullValue(); break;
				// Utf8JsonWriter's default encoder escapes characters such as <, > and & that
				// MiniJSON writes out as they are.
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case char c: w.WriteStringValue(c.ToString()); break;
				// For float and double, NaN and infinities make Utf8JsonWriter throw, where
				// MiniJSON writes them out as they print.
				case float f: w.WriteNumberValue(f); break;
				case double db: w.WriteNumberValue(db); break;
				case decimal m: w.WriteNumberValue(m); break;
				case int or long or short or byte or sbyte or uint or ushort: w.WriteNumberValue(System.Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
				case ulong ul: w.WriteNumberValue(ul); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry en in dict) { w.WritePropertyName(en.Key.ToString()); Write(w, en.Value); }
					w.WriteEndObject(); break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object x in list) Write(w, x);
					w.WriteEndArray(); break;
				default: w.WriteStringValue(o.ToString()); break;
			}
		}
	}
}
