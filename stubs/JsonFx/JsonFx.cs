// Stand-in for the JsonFx library: the replies name only its namespace; its reader hands on to
// System.Text.Json.
namespace JsonFx.Json
{
    public class JsonReader
    {
        public T Read<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json); }
    }
}
