/// <summary>
/// Sends the player's uuid and DataManager's nickname to the profile nickname endpoint and reports
/// the result. Receive parses the reply and calls the callback with whether result equals
/// NET_ERROR.OK. A -1 result code or a reply without a result key returns without calling it.
/// </summary>
public class Web_SetNickName : NetworkBase
{
    LanviRex.NetworkCallBack callback;
    public int nScore;
    public string mNickName;

    public Web_SetNickName(LanviRex.NetworkCallBack del)
    {
        callback = del;
    }

    public override string GetURL()
    {
        return CommonHeader.commonURL + "/profiles/nick";
    }

    public override string Request()
    {
        System.Text.StringBuilder r = new System.Text.StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(r);
        writer.WriteObjectStart();

        writer.WritePropertyName("uuid");
        writer.Write(DataManager.instance.UniqueID);
        writer.WritePropertyName("nick");
        // The nickname comes from DataManager, not from this object's mNickName field.
        writer.Write(DataManager.instance.mNickName);

        writer.WriteObjectEnd();

        return r.ToString();
    }

    public override void Receive(int nResultCode, string strResult, string strError)
    {
        if (nResultCode == -1)
        {
            return;
        }

        LitJson.JsonData receiveData = LitJson.JsonMapper.ToObject(strResult);

        if (!receiveData.Keys.Contains("result"))
        {
            return;
        }

        int result = int.Parse(receiveData["result"].ToString());

        if (result == (int)DefineEnum.NET_ERROR.OK)
        {

        }

        // Runs for every parsed result, so a server-side rejection reaches the caller as false.
        if (callback != null) callback(result == (int)DefineEnum.NET_ERROR.OK);
    }
}
