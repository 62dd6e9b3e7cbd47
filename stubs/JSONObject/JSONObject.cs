// Stand-in for the JSONObject library (asset store): the JSON tree that src builds and reads; parsing goes to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

	public Type type = Type.NULL;
	/// <summary>The children of an ARRAY or the values of an OBJECT (with their names in keys, same order).</summary>
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;
	// Integers are kept whole so that ids and counters print exactly.
	long i;
	bool useInt;

	public JSONObject() { }

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT)
			list = new List<JSONObject>();
		if (t == Type.OBJECT)
			keys = new List<string>();
	}

	/// <summary>Parses str. maxDepth, storeExcessLevels and strict are accepted for the signature only; bad JSON gives a NULL object.</summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		if (string.IsNullOrWhiteSpace(str))
			return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	static JSONObject Text(string s) { return new JSONObject(Type.STRING) { str = s }; }
	static JSONObject Number(long value) { return new JSONObject(Type.NUMBER) { i = value, n = value, useInt = true }; }
	static JSONObject Number(float value) { return new JSONObject(Type.NUMBER) { n = value }; }

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			useInt = e.TryGetInt64(out i);
			n = useInt ? i : (float)e.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = new List<JSONObject>();
			foreach (JsonElement child in e.EnumerateArray())
				list.Add(Parse(child));
			break;
		case JsonValueKind.Object:
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach (JsonProperty p in e.EnumerateObject())
			{
				keys.Add(p.Name);
				list.Add(Parse(p.Value));
			}
			break;
		default: type = Type.NULL; break;
		}
	}

	static JSONObject Parse(JsonElement e)
	{
		JSONObject o = new JSONObject();
		o.Read(e);
		return o;
	}

	public bool IsNull { get { return type == Type.NULL; } }

	/// <summary>Number of children, or -1 when this is not an array or object.</summary>
	public int Count { get { return list == null ? -1 : list.Count; } }

	/// <summary>The field named key, or null when there is none.</summary>
	public JSONObject this[string key]
	{
		get
		{
			if (type != Type.OBJECT || keys == null)
				return null;
			int index = keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	public JSONObject this[int index]
	{
		get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
	}

	public void Add(string value) { Add(Text(value)); }

	/// <summary>Appends to an array; a NULL object becomes an empty array first.</summary>
	public void Add(JSONObject value)
	{
		if (value == null)
			return;
		if (type != Type.ARRAY)
		{
			type = Type.ARRAY;
			list = new List<JSONObject>();
			keys = null;
		}
		list.Add(value);
	}

	public void AddField(string name, string value) { AddField(name, Text(value)); }
	public void AddField(string name, int value) { AddField(name, Number((long)value)); }
	public void AddField(string name, float value) { AddField(name, Number(value)); }
	public void AddField(string name, bool value) { AddField(name, new JSONObject(Type.BOOL) { b = value }); }

	/// <summary>Adds a named field; a NULL object becomes an empty object first.</summary>
	public void AddField(string name, JSONObject value)
	{
		if (value == null)
			value = new JSONObject();
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(value);
	}

	/// <summary>Compact JSON.</summary>
	public override string ToString()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
		case Type.STRING: w.WriteStringValue(str ?? ""); break;
		case Type.NUMBER:
			if (useInt) w.WriteNumberValue(i);
			else if (float.IsFinite(n)) w.WriteNumberValue(n);
			else w.WriteNullValue();
			break;
		case Type.BOOL: w.WriteBooleanValue(b); break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject child in list)
				child.Write(w);
			w.WriteEndArray();
			break;
		case Type.OBJECT:
			w.WriteStartObject();
			for (int k = 0; k < list.Count; k++)
			{
				w.WritePropertyName(keys[k]);
				list[k].Write(w);
			}
			w.WriteEndObject();
			break;
		case Type.BAKED: w.WriteRawValue(str ?? "null", true); break;
		default: w.WriteNullValue(); break;
		}
	}
}
