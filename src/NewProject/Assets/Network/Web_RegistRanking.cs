/// <summary>
/// Builds the JSON for a ranking submission and applies the server's reply to DataManager's ranking
/// data. Request writes the ranking type, uuid, locale, action count, a check code and the stored
/// score for mGameType. While doing so, it copies the current ranking for that type into the
/// previous-ranking list. Receive parses the reply and, only when result equals NET_ERROR.OK,
/// stores the returned ranking and total user count and calls the callback with true. Any other
/// outcome returns without calling it.
/// </summary>
public class Web_RegistRanking : NetworkBase
{
    LanviRex.NetworkCallBack callback;
    public int nScore;
    public string mNickName;

    public DefineEnum.RankingType mGameType;

    DefineStruct.RankingSendData mRankingData;

    public Web_RegistRanking(LanviRex.NetworkCallBack del = null)
    {
        callback = del;
    }

    /// <summary>
    /// The type set here chooses both the score Request writes and the list entries Receive
    /// updates.
    /// </summary>
    public void Setting(DefineEnum.RankingType dType)
    {
        mGameType = dType;
    }

    public override string GetURL()
    {
        return CommonHeader.rURL + "/ranking";
    }

    public override string Request()
    {
        System.Text.StringBuilder r = new System.Text.StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(r);
        writer.WriteObjectStart();

        writer.WritePropertyName("type");
        writer.Write(mGameType.ToString());
        writer.WritePropertyName("uuid");
        writer.Write(DataManager.instance.UniqueID);
        writer.WritePropertyName("locale");
        // An empty country code falls back to KR.
        if(string.IsNullOrEmpty(DataManager.instance.mCountryCode)) writer.Write("KR");
        else writer.Write(DataManager.instance.mCountryCode);

        mRankingData = DataManager.instance.mMyRankingInfo;

        writer.WritePropertyName("action_count");
        writer.Write(DataManager.instance.sActionCount.Value);

        writer.WritePropertyName("code");
        writer.Write(Model.HDAppCheck.GetCode());

        writer.WritePropertyName("score");
        writer.Write(DataManager.instance.mMyRankingInfo.vScoreList[mGameType]);

        // This runs while the body is built, so the previous ranking is overwritten even if the
        // send later fails.
        mRankingData.vPrevRankingList[mGameType] = mRankingData.vNowRankingList[mGameType];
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
            if (receiveData.Keys.Contains("ranking"))
            {
                int ranking = int.Parse(receiveData["ranking"].ToString());
                mRankingData.vNowRankingList[mGameType] = ranking;
            }

            // The total is written only when the key is present; otherwise the old value stays.
            if (receiveData.Keys.Contains("total"))
            {
                DataManager.instance.vRankingTotalUserList[mGameType] = int.Parse(receiveData["total"].ToString());
            }

            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
