/// <summary>
/// Serializes a snapshot of the player's profile into JSON: uuid, locale, current, used and
/// obtained magic stone counts, a check code, and an unkeyed "info" array.
/// DataManager.SendRankinDataSetting is called before the gem values and the info array are read
/// from DataManager. The info array holds a version, the costume number, five equipment triples,
/// two pet triples, then an artifact count with x/y pairs and a conqueror count with triples.
/// Receive parses the reply and reads its result code.
/// </summary>
public class Web_RegistUserInfo : NetworkBase
{
    LanviRex.NetworkCallBack callback;
    DefineStruct.RankingData mRankingData;

    public Web_RegistUserInfo(LanviRex.NetworkCallBack del)
    {
        callback = del;
    }

    public override string GetURL()
    {
        return CommonHeader.rURL + "/dinfo";
    }

    public override string Request()
    {
        System.Text.StringBuilder r = new System.Text.StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(r);
        DataManager DM = DataManager.instance;

        writer.WriteObjectStart();

        writer.WritePropertyName("uuid");
        writer.Write(DataManager.instance.UniqueID);
        writer.WritePropertyName("locale");
        if (string.IsNullOrEmpty(DataManager.instance.mCountryCode)) writer.Write("KR");
        else writer.Write(DataManager.instance.mCountryCode);

        // Called after uuid and locale and before any of the gem or mMyRankingInfo values below
        // are read.
        DataManager.instance.SendRankinDataSetting();
        // 마석 정보
        writer.WritePropertyName("NowGem");
        writer.Write(DataManager.instance.sMagicStone.Value);
        writer.WritePropertyName("ConsumedGem");
        writer.Write(DataManager.instance.sMagicStone.Used);
        writer.WritePropertyName("GetGem");
        writer.Write(DataManager.instance.sMagicStone.Get);

        writer.WritePropertyName("code");
        writer.Write(Model.HDAppCheck.GetCode());

        // RankingData info 정보
        writer.WritePropertyName("info");
        // The array has no keys, so its meaning rests entirely on the order and number of the
        // writes below.
        writer.WriteArrayStart();
        writer.Write(CommonHeader.RankNetworkVersion);      // package version

        writer.Write(DM.mMyRankingInfo.nCostumeNumber); // Character Costume
        // EquipType values 0 to 4, each giving grade, capped level and tier: 15 values in all.
        for (int i = 0; i < 5; ++i)
        {
            writer.Write(DM.mMyRankingInfo.vEquipList[(DefineEnum.EquipType)i].Grade);
            // Levels above EquipLimitLv are sent as EquipLimitLv. For example, with a limit of
            // 100, level 120 is sent as 100.
            if (DM.mMyRankingInfo.vEquipList[(DefineEnum.EquipType)i].sLevel.Value > CommonHeader.EquipLimitLv) writer.Write(CommonHeader.EquipLimitLv);
            else writer.Write(DM.mMyRankingInfo.vEquipList[(DefineEnum.EquipType)i].sLevel.Value);
            writer.Write(DM.mMyRankingInfo.vEquipList[(DefineEnum.EquipType)i].Tier);   // item Tier
        }

        // PetType values 0 and 1, each giving grade, sprite index and level.
        for (int i = 0; i < 2; ++i)
        {

            writer.Write(DM.mMyRankingInfo.vPetList[(DefineEnum.PetType)i].Grade);
            writer.Write(DM.mMyRankingInfo.vPetList[(DefineEnum.PetType)i].nSpriteIndex);
            writer.Write(DM.mMyRankingInfo.vPetList[(DefineEnum.PetType)i].sLevel.Value);
        }

        // Variable-length lists are preceded by their count. For example, two artifacts write 2,
        // x0, y0, x1, y1.
        writer.Write(DM.mMyRankingInfo.vArtifactList.Count);
        for (int i = 0; i < DM.mMyRankingInfo.vArtifactList.Count; ++i)
        {
            writer.Write((double)DM.mMyRankingInfo.vArtifactList[i].x);
            writer.Write((double)DM.mMyRankingInfo.vArtifactList[i].y);
        }

        writer.Write(DM.mMyRankingInfo.vConquerorList.Count);
        for (int i = 0; i < DM.mMyRankingInfo.vConquerorList.Count; ++i)
        {
            writer.Write((int)DM.mMyRankingInfo.vConquerorList[i].eConquerorType);
            writer.Write(DM.mMyRankingInfo.vConquerorList[i].nConquerorEvolutionLevel);
            writer.Write(DM.mMyRankingInfo.vConquerorList[i].nConquerorNowLevel);
        }

        writer.WriteArrayEnd();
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
    }
}
