// Replacement for the JSONObject library, with the members the game calls; parsing is handed on to
// System.Text.Json. Text that is not JSON gives a NULL object.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject(string text)
	{
		try {
			using (JsonDocument document = JsonDocument.Parse(text)) Read(document.RootElement);
		}
		catch (JsonException) { }
	}

	JSONObject(JsonElement element) { Read(element); }

	void Read(JsonElement element)
	{
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach (JsonProperty property in element.EnumerateObject()) {
				keys.Add(property.Name);
				list.Add(new JSONObject(property.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach (JsonElement item in element.EnumerateArray()) list.Add(new JSONObject(item));
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			n = (float)element.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = element.GetBoolean();
			break;
		}
	}

	public JSONObject GetField(string name)
	{
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}
}
