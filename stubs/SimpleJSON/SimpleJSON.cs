// Stand-in for the SimpleJSON library: JSON nodes (objects, arrays, values) over
// System.Text.Json, with the members the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonNode node;

        internal JSONNode(JsonNode node) { this.node = node; }

        public virtual JSONNode this[string key]
        {
            get
            {
                JsonObject o = node as JsonObject;
                // A missing key gives null in this stub, unlike SimpleJSON, which gives a
                // placeholder node that only compares equal to null.
                return o != null && o[key] != null ? new JSONNode(o[key]) : null;
            }
            set { ((JsonObject)node)[key] = value == null ? null : value.node.DeepClone(); }
        }

        public virtual JSONNode this[int index]
        {
            get
            {
                JsonArray a = node as JsonArray;
                return a != null && index >= 0 && index < a.Count ? new JSONNode(a[index]) : null;
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonArray) return ((JsonArray)node).Count;
                if (node is JsonObject) return ((JsonObject)node).Count;
                return 0;
            }
        }

        public string Value
        {
            get
            {
                JsonValue v = node as JsonValue;
                if (v == null) return node.ToJsonString();
                return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            }
        }

        /// <summary>
        /// A value that is not an integer throws here, whereas SimpleJSON's AsInt gives 0.
        /// </summary>
        public int AsInt { get { return int.Parse(Value, System.Globalization.CultureInfo.InvariantCulture); } }

        public void Add(string key, JSONNode value) { this[key] = value; }

        public override string ToString() { return node.ToJsonString(); }

        public static implicit operator JSONNode(string s) { return new JSONNode(JsonValue.Create(s)); }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JsonObject()) { }
    }

    public class JSONArray : JSONNode
    {
        public JSONArray() : base(new JsonArray()) { }

        public void Add(JSONNode item) { ((JsonArray)node).Add(item == null ? null : item.node.DeepClone()); }
    }

    /// <summary>A value; a number stays a number in the document.</summary>
    public class JSONData : JSONNode
    {
        public JSONData(int value) : base(JsonValue.Create(value)) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
    }
}
