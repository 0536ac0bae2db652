// Stand-in for the SimpleJSON script: parses with System.Text.Json and reads nodes the way the
// scripts do. A missing element gives a node that reads as null or 0.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[int aIndex] => new JSONNode(node is JsonArray array && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
        public JSONNode this[string aKey] => new JSONNode(node is JsonObject obj && obj.TryGetPropertyValue(aKey, out var value) ? value : null);

        public string Value => node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();

        public static implicit operator string(JSONNode d) => d?.Value;
        public static implicit operator int(JSONNode d) => int.TryParse(d?.Value, out var number) ? number : 0;

        public override string ToString() => node?.ToJsonString() ?? "";
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonNode.Parse(aJSON));
    }
}
