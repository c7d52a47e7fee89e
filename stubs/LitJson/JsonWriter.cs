// Stands in for LitJson.JsonWriter: writes into the caller's StringBuilder through Newtonsoft.Json.
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace LitJson
{
	public class JsonWriter
	{
		readonly JsonTextWriter m_writer;

		public JsonWriter(StringBuilder sb)
		{
			m_writer = new JsonTextWriter(new StringWriter(sb));
		}

		public void WriteObjectStart() { m_writer.WriteStartObject(); m_writer.Flush(); }
		public void WriteObjectEnd() { m_writer.WriteEndObject(); m_writer.Flush(); }
		public void WriteArrayStart() { m_writer.WriteStartArray(); m_writer.Flush(); }
		public void WriteArrayEnd() { m_writer.WriteEndArray(); m_writer.Flush(); }
		public void WritePropertyName(string name) { m_writer.WritePropertyName(name); m_writer.Flush(); }

		public void Write(bool value) { WriteValue(value); }
		public void Write(int value) { WriteValue(value); }
		public void Write(long value) { WriteValue(value); }
		public void Write(ulong value) { WriteValue(value); }
		public void Write(decimal value) { WriteValue(value); }
		public void Write(double value) { WriteValue(value); }
		public void Write(string value) { WriteValue(value); }

		internal void WriteValue(object value) { m_writer.WriteValue(value); m_writer.Flush(); }
	}
}
