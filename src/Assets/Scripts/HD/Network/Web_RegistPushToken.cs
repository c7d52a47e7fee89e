/*
 * Registers the device at the sign endpoint along with its push token and applies the server's
 * answer to DataManager. Request always sends app, os, version, token and ranking_locale. It adds
 * uuid only once DataManager holds a UniqueID, and country only when a country code is known.
 * Receive stores the market URL on result 1. On result 0 it adopts the server's uuid, records a
 * purchase, and reports true. It reports false on -1 and on transport failure.
 */
using System.Text;
using LanviRex;
using LitJson;

public class Web_RegistPushToken : NetworkBase
{
    private NetworkCallBack callback;
    public int nScore;

    public Web_RegistPushToken(NetworkCallBack del)
    {
        this.callback = del;
    }

    public override string GetURL()
    {
        return NetworkManager.instance.DefaultURL + "sign/sign";
    }

    public override string Request()
    {
        StringBuilder requestString = new StringBuilder();
        JsonWriter writer = new JsonWriter(requestString);

        //{
        writer.WriteObjectStart();

        writer.WritePropertyName("app");
        writer.Write("heroassassin2");

        writer.WritePropertyName("os");
        writer.Write("and");

        writer.WritePropertyName("AppVersion");
        writer.Write(CommonHeader.GetInstance().GameVersion);

        // Whether uuid is sent depends on DataManager.UniqueID, but the value sent comes from
        // Util.instance.GetUniqueID. On a first sign with no stored id the key is left out, and
        // the server's reply to that request may then supply one.
        if (!string.IsNullOrEmpty(DataManager.instance.UniqueID))
        {
            writer.WritePropertyName("uuid");
            writer.Write(Util.instance.GetUniqueID());
        }

        writer.WritePropertyName("token");
        // An empty string is written instead of leaving the key out, so "token" is always present
        // in the body.
        if (string.IsNullOrEmpty(DataManager.instance.m_strToken))
        {
            writer.Write(string.Empty);
        }
        else
        {
            writer.Write(DataManager.instance.m_strToken);
        }

        if(!string.IsNullOrEmpty(DataManager.instance.mCountryCode))
        {
            writer.WritePropertyName("country");
            writer.Write(DataManager.instance.mCountryCode);
        }

        writer.WritePropertyName("ranking_locale");
        // ranking_locale is always sent, even when the country key was left out.
        writer.Write(DataManager.instance.GetRankingLocale());

        writer.WriteObjectEnd();
        //}

        return requestString.ToString();
    }

    public override void Receive(int nResultCode, string strResult, string strError)
    {
        if (-1 == nResultCode)
        {
            // bSignFlag is set on transport failure, on result 0 and on any result other than 1.
            // Only result 1 leaves it unchanged.
            DataManager.instance.bSignFlag = true;
            if (callback != null) callback(false);
            return;
        }

        JsonData root = JsonMapper.ToObject(strResult);
        int nResult = int.Parse(root["result"].ToString());

        if (nResult == 1)
        {
            // marketURL is read with no Contains check, so a result-1 reply must include it.
            DataManager.instance.marketURL = root["marketURL"].ToString();
        }
        else if (nResult == 0)
        {
            DataManager.instance.bSignFlag = true;

            if (root.Keys.Contains("uuid"))
            {
                // The uuid and the save are written only when the stored id is empty or differs. A
                // repeat sign with the same id changes nothing on disk.
                if (string.IsNullOrEmpty(DataManager.instance.UniqueID) || !DataManager.instance.UniqueID.Equals(root["uuid"].ToString())) {
                    DataManager.instance.UniqueID = root["uuid"].ToString();
                    DataManager.instance.SaveDataFile();
                }
            }

            if (root.Keys.Contains("purchased") )
            {
                // Only a value of 1 sets PurchaseFlag. Any other value leaves it as it was, and
                // this code never clears it.
                if (int.Parse(root["purchased"].ToString()) == 1)
                {
                    DataManager.instance.PurchaseFlag = true;
                }
            }
        }
        else
        {
            DataManager.instance.bSignFlag = true;
        }
        // Result 0 gives callback(true), and result -1 gives callback(false). Result 1 and any
        // other value leave the callback uncalled.
        if (nResult == 0)
        {
            if (callback != null)
                callback(true);
        }
        else if(nResult == -1)
        {
            if (callback != null)
                callback(false);
        }
    }
}
