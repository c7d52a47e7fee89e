/*
 * Wraps a LitJson object for reads by key; values are read through their string form, so GetInt32
 * parses the text.
 */
using LitJson;

namespace HDModel {
	// A parsed JSON object read by key (the purchase validation answers).
	public class HDJson {
		private JsonData m_data;

		private HDJson(JsonData data) { m_data = data; }

		public static HDJson ParseJson(string text) { return new HDJson(JsonMapper.ToObject(text)); }

		public bool HasKey(string key) { return m_data.Keys.Contains(key); }
		public string GetString(string key) { return m_data[key].ToString(); }
		public int GetInt32(string key) { return int.Parse(m_data[key].ToString()); }

		/// <summary>
		/// Each element becomes an HDJson stored as object, so callers cast items back to HDJson.
		/// </summary>
		public BetterList<object> GetList(string key) {
			JsonData items = m_data[key];
			BetterList<object> list = new BetterList<object>();
			for (int i = 0; i < items.Count; ++i) {
				list.Add(new HDJson(items[i]));
			}
			return list;
		}
	}
}
