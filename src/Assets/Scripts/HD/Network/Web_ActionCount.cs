/*
 * Reports the player's action count to the server. Request writes the unique ID and the count as a
 * JSON object for the profiles/actioncount path under commonURL, and Receive calls the optional
 * callback with whether the reply's result equals NET_ERROR.OK.
 */
global using Web_ActionCount = LanviRex.Web_ActionCount;
using System.Text;
using LitJson;

namespace LanviRex
{
    public class Web_ActionCount : NetworkBase
    {
        private NetworkCallBack callback;

        public Web_ActionCount(NetworkCallBack del = null)
        {
            this.callback = del;
        }

        public override string GetURL()
        {
            return CommonHeader.commonURL + "profiles/actioncount";
        }

        public override string Request()
        {
            StringBuilder requestString = new StringBuilder();
            JsonWriter writer = new JsonWriter(requestString);

            writer.WriteObjectStart();
            writer.WritePropertyName("uuid");
            writer.Write(DataManager.instance.UniqueID);
            writer.WritePropertyName("action_count");
            writer.Write(DataManager.instance.sActionCount.Value);
            writer.WriteObjectEnd();

            return requestString.ToString();
        }

        public override void Receive(int nResultCode, string strResult, string strError)
        {
            // A -1 result code, or a reply without a result key, returns without calling the
            // callback, so the caller hears only of replies that carry a result.
            if (-1 == nResultCode)
            {
                return;
            }

            JsonData root = JsonMapper.ToObject(strResult);
            if (!root.Keys.Contains("result"))
            {
                return;
            }

            if (callback != null)
                callback(int.Parse(root["result"].ToString()) == (int)DefineEnum.NET_ERROR.OK);
        }
    }
}
