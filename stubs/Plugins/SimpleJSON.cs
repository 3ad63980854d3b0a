// Stands in for the SimpleJSON library's JSONNode: a parsed JSON value read by key or index; a missing one reads empty.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonNode m_node;

		JSONNode(JsonNode node) { m_node = node; }

		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonNode.Parse(aJSON));
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonObject obj = m_node as JsonObject;
				JsonNode child;
				return new JSONNode(obj != null && obj.TryGetPropertyValue(aKey, out child) ? child : null);
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				JsonArray array = m_node as JsonArray;
				return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
			}
		}

		public string Value
		{
			get
			{
				JsonValue value = m_node as JsonValue;
				if (value == null)
					return "";
				return value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
			}
		}

		public int AsInt
		{
			get
			{
				double number;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
			}
		}

		public bool AsBool
		{
			get
			{
				bool flag;
				double number;
				if (bool.TryParse(Value, out flag))
					return flag;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
			}
		}
	}
}
