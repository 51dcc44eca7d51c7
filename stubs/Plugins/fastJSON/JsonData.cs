// Stand-in for fastJSON's JsonData, the JSON model: an object (keys to values) or an array. A value is a
// JsonData, a string, an int (integral numbers), a double, a bool or null. A new one with nothing added
// writes as an empty array (a list that stayed empty). Reading and writing text is handed to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace fastJSON
{
	public class JsonData
	{
		internal Dictionary<string, object> m_DicData;
		public List<object> m_ListData;
		internal bool m_IsObject;	// read as an object, so it writes as one when empty

		public JsonData()
		{
			m_DicData = new Dictionary<string, object>();
		}

		internal JsonData(List<object> list)
		{
			m_ListData = list;
		}

		public List<object> ListData
		{
			get { return m_ListData; }
		}

		public int Count
		{
			get { return m_ListData != null ? m_ListData.Count : m_DicData.Count; }
		}

		public object this[int index]
		{
			get { return m_ListData[index]; }
		}

		// The value under key, or null when it is missing.
		public object this[string key]
		{
			get { return Get(key); }
			set { m_DicData[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return m_DicData != null && m_DicData.ContainsKey(key);
		}

		object Get(string key)
		{
			object value;
			return m_DicData != null && m_DicData.TryGetValue(key, out value) ? value : null;
		}

		// A missing key reads as empty, 0, false or null.
		public string GetString(string key)
		{
			object value = Get(key);
			return value == null ? string.Empty : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public int GetInt(string key)
		{
			object value = Get(key);
			return value == null ? 0 : System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public float GetFloat(string key)
		{
			object value = Get(key);
			return value == null ? 0f : System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public bool GetBool(string key)
		{
			object value = Get(key);
			return value != null && System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		// An object or an array.
		public JsonData GetObject(string key)
		{
			return Get(key) as JsonData;
		}

		// An array, or null when the key is missing or holds something else.
		public JsonData GetArray(string key)
		{
			JsonData value = GetObject(key);
			return value != null && value.m_ListData != null ? value : null;
		}

		public void Add(string key, object value)
		{
			m_DicData[key] = value;
		}

		// Appends to the array; a new JsonData becomes an array on its first Add.
		public void Add(object value)
		{
			if (m_ListData == null)
				m_ListData = new List<object>();
			m_ListData.Add(value);
		}

		// Copies each value whose key names a public field of target.
		public void FillObject(object target)
		{
			Fill(target.GetType(), target, BindingFlags.Instance);
		}

		// Copies each value whose key names a public static field of T.
		public void FillObject<T>()
		{
			Fill(typeof(T), null, BindingFlags.Static);
		}

		void Fill(Type type, object target, BindingFlags kind)
		{
			foreach (KeyValuePair<string, object> pair in m_DicData)
			{
				FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | kind);
				if (field != null)
					field.SetValue(target, Convert(pair.Value, field.FieldType));
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			return JsonSerializer.Deserialize(ToText(value, false), type, JsonDataConverter.Options);
		}

		public string ToNiceString()
		{
			return ToText(this, true);
		}

		public override string ToString()
		{
			return ToText(this, false);
		}

		// The JSON text with its non-ASCII characters as they are, not \u escapes, for reading in logs.
		public string ToDecodeString()
		{
			return ToText(this, false, JavaScriptEncoder.UnsafeRelaxedJsonEscaping);
		}

		static string ToText(object value, bool indented, JavaScriptEncoder encoder = null)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = indented, Encoder = encoder }))
				JsonDataConverter.Write(writer, value);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	// Reads and writes JsonData inside System.Text.Json, so typed fields can hold one.
	class JsonDataConverter : JsonConverter<JsonData>
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			Converters = { new JsonDataConverter(), new JsonStringEnumConverter() },
		};

		public override JsonData Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
				return ToValue(doc.RootElement) as JsonData;
		}

		public override void Write(Utf8JsonWriter writer, JsonData value, JsonSerializerOptions options)
		{
			Write(writer, value);
		}

		internal static object ToValue(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonData obj = new JsonData { m_IsObject = true };
					foreach (JsonProperty p in e.EnumerateObject())
						obj.m_DicData[p.Name] = ToValue(p.Value);
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToValue(item));
					return new JsonData(list);
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					int i;
					return e.TryGetInt32(out i) ? (object)i : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		internal static void Write(Utf8JsonWriter writer, object value)
		{
			JsonData data = value as JsonData;
			if (data == null)
				JsonSerializer.Serialize(writer, value, value == null ? typeof(object) : value.GetType(), Options);
			else if (data.m_ListData != null || data.m_DicData.Count == 0 && !data.m_IsObject)
			{
				writer.WriteStartArray();
				foreach (object item in data.m_ListData ?? new List<object>())
					Write(writer, item);
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, object> pair in data.m_DicData)
				{
					writer.WritePropertyName(pair.Key);
					Write(writer, pair.Value);
				}
				writer.WriteEndObject();
			}
		}
	}
}
