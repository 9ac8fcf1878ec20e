/*
 * Converts a tree of SaveObject, SaveList and plain SaveValue nodes to JSON text with
 * System.Text.Json and back, recursing through objects and arrays.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Framework
{
	/// <summary>
	/// Turns a tree of saved values into JSON text and back.
	/// </summary>
	public class SaveDocument
	{
		public string Write(SaveValue value)
		{
			return ToJson(value).ToJsonString();
		}

		public SaveValue Read(string text)
		{
			return FromJson(JsonNode.Parse(text));
		}

		private static JsonNode ToJson(SaveValue value)
		{
			SaveObject obj = value as SaveObject;
			if (obj != null)
			{
				JsonObject json = new JsonObject();
				foreach (KeyValuePair<string, SaveValue> pair in obj)
					json[pair.Key] = ToJson(pair.Value);
				return json;
			}
			SaveList list = value as SaveList;
			if (list != null)
			{
				JsonArray json = new JsonArray();
				foreach (SaveValue item in list)
					json.Add(ToJson(item));
				return json;
			}
			// A null value becomes JSON null, and any other leaf is written from its Value.
			return value == null ? null : JsonValue.Create(value.Value);
		}

		private static SaveValue FromJson(JsonNode node)
		{
			if (node is JsonObject)
			{
				SaveObject obj = new SaveObject();
				foreach (KeyValuePair<string, JsonNode> pair in (JsonObject)node)
					obj.Add(pair.Key, FromJson(pair.Value));
				return obj;
			}
			if (node is JsonArray)
			{
				SaveList list = new SaveList();
				foreach (JsonNode item in (JsonArray)node)
					list.Add(FromJson(item));
				return list;
			}
			// Only a JSON null reaches this point as a null node.
			if (node == null)
				return null;
			switch (node.GetValueKind())
			{
				case JsonValueKind.String: return node.GetValue<string>();
				// Every number comes back as a double, whatever type it was saved with.
				case JsonValueKind.Number: return new SaveValue(node.GetValue<double>());
				// Any other kind is read as a boolean, the only leaf kind left.
				default: return node.GetValue<bool>();
			}
		}
	}
}
