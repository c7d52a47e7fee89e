/*
 * Fetches this device's place in the infinite dungeon ranking and stores it in
 * DataManager.mInfiniteNowRanking. Request posts the ranking type, DataManager.UniqueID and the
 * country code to CommonHeader.rURL. Receive silently returns on transport failure or a reply
 * without "result". It invokes the callback with true only when a "ranking" value is present.
 */
using System.Text;
using LanviRex;
using LitJson;

public class Web_RegistIDRanking : NetworkBase
{
    private NetworkCallBack callback;
    public int nScore;
    public string mNickName;

    public Web_RegistIDRanking(NetworkCallBack del)
    {
        this.callback = del;
    }

    public override string GetURL()
    {
        return CommonHeader.rURL;
    }

    public override string Request()
    {
        StringBuilder requestString = new StringBuilder();
        JsonWriter writer = new JsonWriter(requestString);

        //{
        writer.WriteObjectStart();

        writer.WritePropertyName("type");
        writer.Write("InfiniteDungeon");
        writer.WritePropertyName("uuid");
        writer.Write(DataManager.instance.UniqueID);
        writer.WritePropertyName("locale");
        writer.Write(DataManager.instance.mCountryCode);
        writer.WriteObjectEnd();
        //}

        return requestString.ToString();
    }

    public override void Receive(int nResultCode, string strResult, string strError)
    {
        if (-1 == nResultCode)
        {
            // On transport failure it returns without a popup and without calling the callback.
            return;
        }

        JsonData root = JsonMapper.ToObject(strResult);
        if(!root.Keys.Contains("result"))
        {

            return;
        }
        int nResult = int.Parse(root["result"].ToString());

        // The ranking is taken from the "ranking" key alone, with no check on the parsed result
        // value.
        if (root.Keys.Contains("ranking"))
        {
            DataManager.instance.mInfiniteNowRanking = int.Parse(root["ranking"].ToString());
            // The callback is reached only here and only with true. Callers never receive false
            // from this request.
            if(callback != null)
                callback(true);
        }

        return;
    }
}
