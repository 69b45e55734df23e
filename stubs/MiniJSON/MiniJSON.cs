// Stand-in for the MiniJSON helper: JSON text to Hashtable/ArrayList values and back, handing on to System.Text.Json.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
    /// <summary>Objects become Hashtable, arrays ArrayList, numbers double; null on bad text.</summary>
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            // JsonDocument.Parse allows 64 levels of nesting by default, so deeper text gives null
            // here, while MiniJSON's own parser has no such limit.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return ToValue(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>Encodes dictionaries, lists, strings, numbers, booleans and null; null for other values.</summary>
    public static string jsonEncode(object json)
    {
        MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
        {
            if (!Write(writer, json))
            {
                return null;
            }
        }
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private static object ToValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = ToValue(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToValue(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    private static bool Write(Utf8JsonWriter writer, object value)
    {
        switch (value)
        {
            case null:
                writer.WriteNullValue();
                return true;
            case string text:
                writer.WriteStringValue(text);
                return true;
            case bool flag:
                writer.WriteBooleanValue(flag);
                return true;
            case IDictionary dictionary:
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    if (!Write(writer, entry.Value))
                    {
                        return false;
                    }
                }
                writer.WriteEndObject();
                return true;
            case IList list:
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    if (!Write(writer, item))
                    {
                        return false;
                    }
                }
                writer.WriteEndArray();
                return true;
            case char c:
                writer.WriteStringValue(c.ToString());
                return true;
            default:
                if (value.GetType().IsPrimitive || value is decimal)
                {
                    writer.WriteRawValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
                    return true;
                }
                return false;
        }
    }
}
