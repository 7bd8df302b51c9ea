// Replacement of the JSONObject library: the members the game reads, over System.Text.Json. A string prints quoted, as JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	private readonly JsonElement element;

	public JSONObject(string json) => element = JsonDocument.Parse(json).RootElement;

	private JSONObject(JsonElement element) => this.element = element;

	public Type type => element.ValueKind switch
	{
		JsonValueKind.Object => Type.OBJECT,
		JsonValueKind.Array => Type.ARRAY,
		JsonValueKind.String => Type.STRING,
		JsonValueKind.Number => Type.NUMBER,
		JsonValueKind.True or JsonValueKind.False => Type.BOOL,
		_ => Type.NULL,
	};

	public List<string> keys => type == Type.OBJECT ? element.EnumerateObject().Select(p => p.Name).ToList() : new List<string>();

	public List<JSONObject> list => (type == Type.OBJECT ? element.EnumerateObject().Select(p => p.Value)
		: type == Type.ARRAY ? element.EnumerateArray() : Enumerable.Empty<JsonElement>()).Select(e => new JSONObject(e)).ToList();

	public string str => element.GetString();
	public float n => element.GetSingle();
	public bool b => element.GetBoolean();
	public int Count => list.Count;

	public JSONObject this[int index] => list[index];

	public JSONObject GetField(string name) => type == Type.OBJECT && element.TryGetProperty(name, out JsonElement value) ? new JSONObject(value) : null;

	public override string ToString() => element.GetRawText();
}
