// Stand-in for the JSONObject kit (global JSONObject): a parsed JSON value, read with System.Text.Json.
using System.Text.Json;
using UnityEngine;

public class JSONObject
{
	readonly JsonElement value;
	readonly bool isNull = true;

	/// <summary>An empty (null) value.</summary>
	public JSONObject() { }

	/// <summary>Parses the text; badly formed JSON is logged and gives a null value.</summary>
	public JSONObject(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				value = doc.RootElement.Clone();
			isNull = value.ValueKind == JsonValueKind.Null;
		}
		catch (JsonException)
		{
			Debug.LogError("improper JSON formatting: " + json);
		}
	}

	JSONObject(JsonElement element) { value = element; isNull = element.ValueKind == JsonValueKind.Null; }

	/// <summary>Array length or object member count; -1 for any other value, as the kit does.</summary>
	public int Count
	{
		get
		{
			if (isNull) return -1;
			if (value.ValueKind == JsonValueKind.Array) return value.GetArrayLength();
			if (value.ValueKind != JsonValueKind.Object) return -1;
			int n = 0;
			foreach (JsonProperty p in value.EnumerateObject()) n++;
			return n;
		}
	}

	/// <summary>The index-th element of an array, or the index-th member value of an object.</summary>
	public JSONObject this[int index]
	{
		get
		{
			if (value.ValueKind == JsonValueKind.Array) return new JSONObject(value[index]);
			int i = 0;
			foreach (JsonProperty p in value.EnumerateObject()) if (i++ == index) return new JSONObject(p.Value);
			throw new System.ArgumentOutOfRangeException("index");
		}
	}

	/// <summary>The value as JSON text: a number prints as written (30), a string keeps its quotes.</summary>
	public override string ToString() { return isNull ? "null" : value.GetRawText(); }
}
