// Stands in for JSONObject (the Unity asset's JSON tree), parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public double n;
    public long i;
    public bool b;
    List<JSONObject> list;
    List<string> keys;

    // Text that does not parse gives a NULL object, as the original's lenient parser does.
    public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(text ?? "", options)) Read(doc.RootElement);
        }
        catch (JsonException) { type = Type.NULL; }
    }

    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = e.GetDouble();
                i = e.TryGetInt64(out long whole) ? whole : (long)n;
                break;
            case JsonValueKind.True:
            case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement x in e.EnumerateArray()) list.Add(new JSONObject(x));
                break;
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
        }
    }

    public float f { get { return (float)n; } }

    // -1 for a value that is neither array nor object, as in the original.
    public int Count { get { return list == null ? -1 : list.Count; } }

    public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }

    public JSONObject this[string key]
    {
        get
        {
            int at = keys == null ? -1 : keys.IndexOf(key);
            return at < 0 ? null : list[at];
        }
    }
}
