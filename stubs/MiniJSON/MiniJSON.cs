// Stands in for the MiniJSON plug-in: JSON to and from Hashtable / ArrayList / double / string / bool / null,
// with the parsing handed to System.Text.Json. Both spellings the game calls are here (JsonEncode and jsonEncode).
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>The value the JSON text holds, or null when it is not JSON.</summary>
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
		}
		catch (JsonException) { return null; }
	}
	public static object JsonDecode(string json) { return jsonDecode(json); }

	/// <summary>The JSON text of a Hashtable / IDictionary, list, string, number, bool or null; null when it has no JSON form.</summary>
	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				if (!Write(writer, json)) return null;
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}
	public static string JsonEncode(object json) { return jsonEncode(json); }

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = ToObject(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static bool Write(Utf8JsonWriter w, object value)
	{
		switch (value)
		{
			case null: w.WriteNullValue(); return true;
			case string s: w.WriteStringValue(s); return true;
			case bool b: w.WriteBooleanValue(b); return true;
			case char c: w.WriteStringValue(c.ToString()); return true;
			case IDictionary dict:
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					w.WritePropertyName(entry.Key.ToString());
					if (!Write(w, entry.Value)) return false;
				}
				w.WriteEndObject();
				return true;
			case IEnumerable items:
				w.WriteStartArray();
				foreach (object item in items) if (!Write(w, item)) return false;
				w.WriteEndArray();
				return true;
			case System.Enum en: w.WriteNumberValue(System.Convert.ToInt64(en)); return true;
			case System.IConvertible num when num.GetTypeCode() >= System.TypeCode.SByte && num.GetTypeCode() <= System.TypeCode.Decimal:
				w.WriteRawValue(System.Convert.ToDouble(num, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
				return true;
			default: return false;
		}
	}
}
