// Stands in for simple-json (the copy in GameUp's SDK): SerializeObject over System.Text.Json.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameUp
{
    public static class SimpleJson
    {
        // simple-json writes quotes as \" and letters as they are, not as \u escapes.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // null when the object cannot be written, as simple-json answers.
        public static string SerializeObject(object json)
        {
            try { return JsonSerializer.Serialize(json, json == null ? typeof(object) : json.GetType(), options); }
            catch (NotSupportedException) { return null; }
            catch (JsonException) { return null; }
        }
    }
}
