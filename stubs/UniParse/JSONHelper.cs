// Stand-in for UniParse's JSON helper (UniParseJSON.JSONHelper): JSON text <-> Hashtable/ArrayList/string/double/bool/null.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UniParseJSON
{
	public static class JSONHelper
	{
		// Objects become Hashtable, arrays ArrayList, numbers double. Malformed text throws.
		public static object JsonDecode(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Decode(doc.RootElement);
		}

		static object Decode(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					h[p.Name] = Decode(p.Value);
				return h;
			case JsonValueKind.Array:
				ArrayList a = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					a.Add(Decode(item));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static string JsonEncode(object value)
		{
			using (MemoryStream ms = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Encode(w, value);
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Encode(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string s) w.WriteStringValue(s);
			else if (v is bool b) w.WriteBooleanValue(b);
			else if (v is Enum) w.WriteStringValue(v.ToString());
			else if (v is double dbl) w.WriteNumberValue(dbl);
			else if (v is float f) w.WriteNumberValue(f);
			else if (v is decimal m) w.WriteNumberValue(m);
			else if (v is IConvertible && v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			else if (v is IDictionary d) {
				w.WriteStartObject();
				foreach (DictionaryEntry kv in d) {
					w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture));
					Encode(w, kv.Value);
				}
				w.WriteEndObject();
			} else if (v is IList list) {
				w.WriteStartArray();
				foreach (object item in list)
					Encode(w, item);
				w.WriteEndArray();
			} else w.WriteStringValue(v.ToString());
		}
	}
}
