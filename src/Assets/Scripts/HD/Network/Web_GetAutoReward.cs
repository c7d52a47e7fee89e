/*
 * Asks the server which coupon codes are owed to this device and redeems each one by queuing its
 * own Web_Coupon request. Request posts the app and os values, the client version and the device
 * id to sign/autoreward. Receive reports transport failure with a popup. Otherwise it starts one
 * coupon redemption for each entry in the "rewards" array, and the rewards themselves are granted
 * later in Web_Coupon.Receive.
 */
using System.Text;
using LanviRex;
using LitJson;

public class Web_GetAutoReward : NetworkBase
{
    private NetworkCallBack callback;
    public int nScore;
    public string couponText;
    private bool resetFlag = false;

    public Web_GetAutoReward(NetworkCallBack del)
    {
        this.callback = del;
    }

    public override string GetURL()
    {
        return NetworkManager.instance.DefaultURL + "sign/autoreward";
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

        writer.WritePropertyName("uuid");
        writer.Write(Util.instance.GetUniqueID());

        writer.WriteObjectEnd();
        //}

        return requestString.ToString();
    }

    public override void Receive(int nResultCode, string strResult, string strError)
    {
        // The indicator is hidden first, so it clears on the failure path as well.
        Indicator.instance.SetIndicator(false);

        if (-1 == nResultCode)
        {
            DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"), false, DefineEnum.PopupAddType.Overlap);
            return;
        }

        JsonData root = JsonMapper.ToObject(strResult);

        // A reply with no "rewards" key or an empty array does nothing, and the user sees no
        // message.
        if (root.Keys.Contains("rewards"))
        {
            JsonData jsonData = root["rewards"];

            int nRewardCount = jsonData.Count;
            if(nRewardCount > 0)
            {
                for(int i=0; i< nRewardCount; i++)
                {
                    // Each array entry is taken as a coupon code through ToString.
                    string strCopuonText = jsonData[i].ToString();

                    // A new Web_Coupon with a null callback is made for each code. Three codes
                    // make three independent requests, and each one ends in its own TouchBlock
                    // release and save.
                    Web_Coupon web_Coupon = new Web_Coupon(null);
                    web_Coupon.couponText = strCopuonText;
                    NetworkManager.instance.Web_Request(web_Coupon, false);
                }
            }

        }



    }
}
