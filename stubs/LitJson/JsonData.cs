// Stands in for LitJson (JsonData, JsonMapper, JsonWriter): parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public class JsonData
	{
		object m_value;                              // string, bool, int, long, double
		List<JsonData> m_list;
		Dictionary<string, JsonData> m_object;

		public JsonData() { }
		public JsonData(object value) { m_value = value; }

		public static implicit operator JsonData(bool v) { return new JsonData(v); }
		public static implicit operator JsonData(int v) { return new JsonData(v); }
		public static implicit operator JsonData(long v) { return new JsonData(v); }
		public static implicit operator JsonData(double v) { return new JsonData(v); }
		public static implicit operator JsonData(string v) { return new JsonData(v); }

		Dictionary<string, JsonData> Object { get { return m_object ?? (m_object = new Dictionary<string, JsonData>()); } }

		/// <summary>
		/// On a scalar or an empty JsonData this gives 0 and turns it into an empty object, so
		/// ToJson then writes {}; LitJson throws InvalidOperationException on an instance that is
		/// not an array or object.
		/// </summary>
		public int Count { get { return m_list != null ? m_list.Count : Object.Count; } }
		public ICollection<string> Keys { get { return Object.Keys; } }

		public JsonData this[string key]
		{
			get { return Object[key]; }
			set { Object[key] = value; }
		}

		public JsonData this[int index]
		{
			get { return m_list != null ? m_list[index] : new List<JsonData>(Object.Values)[index]; }
		}

		public override string ToString()
		{
			if (m_list != null) return "JsonData array";
			if (m_object != null) return "JsonData object";
			if (m_value is double d) return d.ToString(CultureInfo.InvariantCulture);
			return m_value == null ? "" : m_value.ToString();
		}

		public string ToJson()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter writer = new JsonWriter(sb);
			Write(writer);
			return sb.ToString();
		}

		void Write(JsonWriter w)
		{
			if (m_list != null)
			{
				w.WriteArrayStart();
				foreach (JsonData item in m_list) Write(w, item);
				w.WriteArrayEnd();
			}
			else if (m_object != null)
			{
				w.WriteObjectStart();
				foreach (KeyValuePair<string, JsonData> p in m_object) { w.WritePropertyName(p.Key); Write(w, p.Value); }
				w.WriteObjectEnd();
			}
			else w.WriteValue(m_value);
		}

		static void Write(JsonWriter w, JsonData d)
		{
			if (d == null) w.WriteValue(null);
			else d.Write(w);
		}

		internal static JsonData FromToken(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object:
					JsonData o = new JsonData();
					o.m_object = new Dictionary<string, JsonData>();
					foreach (JProperty p in ((JObject)t).Properties()) o.m_object[p.Name] = FromToken(p.Value);
					return o;
				case JTokenType.Array:
					JsonData a = new JsonData();
					a.m_list = new List<JsonData>();
					foreach (JToken item in (JArray)t) a.m_list.Add(FromToken(item));
					return a;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				case JTokenType.Integer:
					long l = t.Value<long>();
					return (l >= int.MinValue && l <= int.MaxValue) ? new JsonData((int)l) : new JsonData(l);
				case JTokenType.Float: return new JsonData(t.Value<double>());
				case JTokenType.Boolean: return new JsonData(t.Value<bool>());
				default: return new JsonData(t.ToString());
			}
		}
	}

	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			using (Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
				reader.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Double;
				return JsonData.FromToken(JToken.ReadFrom(reader));
			}
		}
	}
}
