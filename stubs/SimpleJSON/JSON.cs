// Stand-in for the SimpleJSON library: the parse is handed on to System.Text.Json; a node is read
// by index or key and converted to a string.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Null when the node is not an array or the index is past its end.
        /// </summary>
        public JSONNode this[int aIndex]
        {
            get { return element.ValueKind == JsonValueKind.Array && aIndex < element.GetArrayLength() ? new JSONNode(element[aIndex]) : null; }
        }

        /// <summary>
        /// Null when the node is not an object or has no such key.
        /// </summary>
        public JSONNode this[string aKey]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var value) ? new JSONNode(value) : null; }
        }

        public static implicit operator string(JSONNode d)
        {
            if (d is null)
            {
                return null;
            }
            return d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.GetRawText();
        }
    }
}
