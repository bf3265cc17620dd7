// Stand-in for JsonFx (JsonFx.Json.JsonWriter): serialises an object to JSON through Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object value) { return JsonConvert.SerializeObject(value); }
    }
}
