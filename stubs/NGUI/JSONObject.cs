// Stand-in for the JSONObject library: a read-only JSON tree parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

// Objects and arrays keep their values in `list` (objects also keep their keys); strings give `str`,
// numbers `n`, booleans `b`. Text that is not JSON gives an empty object of no kind.
public class JSONObject
{
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public float n;
	public bool b;

	List<string> mKeys = new List<string>();

	public JSONObject(string text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text ?? "", new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
		}
	}

	JSONObject(JsonElement element)
	{
		Read(element);
	}

	void Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				foreach (JsonProperty property in element.EnumerateObject())
				{
					mKeys.Add(property.Name);
					list.Add(new JSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String: str = element.GetString(); break;
			case JsonValueKind.Number: n = (float)element.GetDouble(); break;
			case JsonValueKind.True: b = true; break;
		}
	}

	public int Count { get { return list.Count; } }

	public JSONObject this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }

	public JSONObject this[string key] { get { return GetField(key); } }

	public bool HasField(string key) { return mKeys.Contains(key); }

	public JSONObject GetField(string key)
	{
		int index = mKeys.IndexOf(key);
		return index < 0 ? null : list[index];
	}
}
