// Stand-in for the MiniJSON plug-in: jsonEncode and jsonDecode handed on to System.Text.Json,
// with objects as Hashtable, arrays as ArrayList and numbers as double.
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    public static string jsonEncode(object json)
    {
        return JsonSerializer.Serialize(ToPlain(json), Options);
    }

    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return FromElement(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object ToPlain(object value)
    {
        IDictionary dictionary = value as IDictionary;
        if (dictionary != null)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in dictionary)
            {
                result[entry.Key.ToString()] = ToPlain(entry.Value);
            }
            return result;
        }
        IList list = value as IList;
        if (list != null)
        {
            List<object> result = new List<object>();
            foreach (object item in list)
            {
                result.Add(ToPlain(item));
            }
            return result;
        }
        return value;
    }

    private static object FromElement(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = FromElement(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList array = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    array.Add(FromElement(item));
                }
                return array;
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
}
