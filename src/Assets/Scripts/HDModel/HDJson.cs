using System.Text.Json.Nodes;

namespace HDModel
{
	//JSON 객체 하나 (결제 검증 서버의 응답을 읽는 데 쓴다)
	public class HDJson
	{
		private JsonObject mObject;

		private HDJson(JsonObject obj)
		{
			mObject = obj;
		}

		public static HDJson ParseJson(string text)
		{
			return new HDJson(JsonNode.Parse(text).AsObject());
		}

		public bool HasKey(string key)
		{
			return mObject.ContainsKey(key);
		}

		public string GetString(string key)
		{
			return mObject[key]?.ToString();
		}

		public int GetInt32(string key)
		{
			return int.Parse(mObject[key].ToString());
		}

		//배열: 객체는 HDJson, 나머지는 문자열로
		public BetterList<object> GetList(string key)
		{
			BetterList<object> list = new BetterList<object>();
			foreach (JsonNode node in mObject[key].AsArray())
				list.Add(node is JsonObject obj ? new HDJson(obj) : node?.ToString());
			return list;
		}
	}
}
