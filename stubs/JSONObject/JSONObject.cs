// Stand-in for the JSONObject library: a JSON object over System.Text.Json whose fields are read
// and written by name; `str` is a string value's text.
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    JsonNode node;

    /// <summary>The text of a string value (null for other kinds).</summary>
    public string str;

    public JSONObject() { node = new JsonObject(); }

    public JSONObject(string json) { Set(string.IsNullOrEmpty(json) ? new JsonObject() : JsonNode.Parse(json)); }

    JSONObject(JsonNode node) { Set(node); }

    void Set(JsonNode n)
    {
        node = n;
        JsonValue v = n as JsonValue;
        str = v != null && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : null;
    }

    public JSONObject GetField(string name)
    {
        JsonObject o = node as JsonObject;
        return o != null && o[name] != null ? new JSONObject(o[name]) : null;
    }

    public void AddField(string name, string val) { ((JsonObject)node)[name] = val; }

    public void RemoveField(string name) { ((JsonObject)node).Remove(name); }

    public static implicit operator bool(JSONObject o) { return o != null; }

    public override string ToString() { return node.ToJsonString(); }
}
