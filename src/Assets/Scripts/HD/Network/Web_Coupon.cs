/*
 * Redeems one coupon code with the server and turns the rewards it grants into mail entries or
 * direct changes to game state. The caller sets couponText, and Request posts it to the
 * sign/coupon path under NetworkManager's default URL. The body also carries the app and os
 * values, the client version and the device id. On result 1, Receive mails each nonzero currency,
 * ticket, buff and item count, moves the wave counters for WarpN, and unlocks or evolves sub
 * heroes for SubHero_1 to SubHero_11. It then refreshes the mail badge and saves. On result -2 it
 * shows a toast, and both the network-failure path and the normal end clear the touch block.
 */
using System.Text;
using LanviRex;
using LitJson;

/// <summary>
/// One coupon redemption round trip. Web_GetAutoReward creates one of these for each code the
/// server reports, passing a null callback.
/// </summary>
public class Web_Coupon : NetworkBase
{
    private NetworkCallBack callback;
    public int nScore;
    /// <summary>
    /// Coupon code written as CouponCode in the request body. Request reads it directly, so it must
    /// be assigned before the request is built.
    /// </summary>
    public string couponText;
    public bool mTodayRewardFlag;

    /// <summary>
    /// Cached DataManager.instance. It is assigned only at the start of Receive, and all later
    /// reward handling uses it together with direct DataManager.instance calls, which reach the
    /// same object.
    /// </summary>
    DataManager DM;

    public Web_Coupon(NetworkCallBack del = null)
    {
        this.callback = del;
    }

    /// <summary>
    /// Endpoint is the shared default URL with sign/coupon appended. If DefaultURL has no trailing
    /// separator, the path is glued onto it as is.
    /// </summary>
    public override string GetURL()
    {
        return NetworkManager.instance.DefaultURL + "sign/coupon";
    }

    /// <summary>
    /// Builds one flat JSON object in property order app, os, AppVersion, uuid, CouponCode. An
    /// example shape is {"app":...,"os":...,"AppVersion":...,"uuid":...,"CouponCode":"ABC123"}.
    /// </summary>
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
        // Client version comes from the CommonHeader singleton, so the server sees the same
        // version string that other sign requests send.
        writer.Write(CommonHeader.GetInstance().GameVersion);

        writer.WritePropertyName("uuid");
        // The device id here comes from Util.instance.GetUniqueID, not from DataManager.UniqueID,
        // which Web_RegistIDRanking sends instead.
        writer.Write(Util.instance.GetUniqueID());

        writer.WritePropertyName("CouponCode");
        writer.Write(couponText);

        writer.WriteObjectEnd();
        //}

        return requestString.ToString();
    }

    /// <summary>
    /// nResultCode -1 is the only value treated as a transport failure. Any other code goes on to
    /// JSON parsing of strResult.
    /// </summary>
    public override void Receive(int nResultCode, string strResult, string strError)
    {
        DM = DataManager.instance;

        // The early return skips the TouchBlock call at the end of the method, so this branch has
        // to release the touch block itself after showing the overlapping network-error popup.
        if (-1 == nResultCode)
        {
            DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"), false, DefineEnum.PopupAddType.Overlap);
            DataManager.instance.TouchBlock(false, false);
            return;
        }

        // "result" is read with no Contains check, so every reply must carry it, and its text must
        // parse as an int.
        JsonData root = JsonMapper.ToObject(strResult);

        // Only 1 (grant) and -2 (already used) get handling. Any other result value falls straight
        // through to the final TouchBlock release, with no message to the user.
        int nResult = int.Parse(root["result"].ToString());

        if (nResult == 1)
        {
            StringBuilder RewardString = new StringBuilder();

            // Gold alone is parsed into a long, so it accepts amounts above int range. Every other
            // reward field goes through int.Parse and throws on values outside int range.
            long nBonusGold = 0;
            // Each reward key is optional. An absent key leaves the amount at 0, and a 0 amount
            // creates no mail. Only != 0 is tested, so a negative amount would still be mailed as
            // is.
            if (root.Keys.Contains("Gold"))
                nBonusGold = long.Parse(root["Gold"].ToString());
            if(nBonusGold != 0)
                DM.AddMail(DefineEnum.MailProductType.Gold, nBonusGold);

            // Magic stone, black gold and rebirth point follow the same pattern as gold, each
            // mailed under its own MailProductType.
            int nBonusMagicStone = 0;
            if (root.Keys.Contains("MagicStone"))
                nBonusMagicStone = int.Parse(root["MagicStone"].ToString());
            if (nBonusMagicStone != 0)
                DM.AddMail(DefineEnum.MailProductType.MagicStone, nBonusMagicStone);

            int nBonusBGold = 0;
            if (root.Keys.Contains("BlackGold"))
                nBonusBGold = int.Parse(root["BlackGold"].ToString());
            if (nBonusBGold != 0)
                DM.AddMail(DefineEnum.MailProductType.BlackGold, nBonusBGold);

            int nBonusRP = 0;
            if (root.Keys.Contains("RebirthPoint"))
                nBonusRP = int.Parse(root["RebirthPoint"].ToString());
            if (nBonusRP != 0)
                DM.AddMail(DefineEnum.MailProductType.RebirthPoint, nBonusRP);

            //===================================================================================
            //장비사용권
            int[] BonusEquipPoint = new int[5];
            // Suffixes WL, J, WR, H, K fill array slots 0 to 4 in that order. The slot order must
            // match the order of the mail types that start at EquipGrowStoneSword.
            if (root.Keys.Contains("EquipPointWL"))
                BonusEquipPoint[0] = int.Parse(root["EquipPointWL"].ToString());
            if (root.Keys.Contains("EquipPointJ"))
                BonusEquipPoint[1] = int.Parse(root["EquipPointJ"].ToString());
            if (root.Keys.Contains("EquipPointWR"))
                BonusEquipPoint[2] = int.Parse(root["EquipPointWR"].ToString());
            if (root.Keys.Contains("EquipPointH"))
                BonusEquipPoint[3] = int.Parse(root["EquipPointH"].ToString());
            if (root.Keys.Contains("EquipPointK"))
                BonusEquipPoint[4] = int.Parse(root["EquipPointK"].ToString());


            // The mail type is found by adding the slot index to EquipGrowStoneSword, so the five
            // enum members must be consecutive. For example, EquipPointWR=3 lands in slot 2 and
            // becomes mail type EquipGrowStoneSword+2 with amount 3.
            for(int nType = 0; nType < BonusEquipPoint.Length; nType++)
            {
                if (BonusEquipPoint[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.EquipGrowStoneSword + nType), BonusEquipPoint[nType]);
            }

            //===================================================================================
            //펫성장재료
            int[] BonusPetPoint = new int[2];
            // G goes to slot 0 and F to slot 1. These map onto PetGrowStoneGold+0 and
            // PetGrowStoneGold+1 in the loop below.
            if (root.Keys.Contains("PetPointG"))
                BonusPetPoint[0] = int.Parse(root["PetPointG"].ToString());
            if (root.Keys.Contains("PetPointF"))
                BonusPetPoint[1] = int.Parse(root["PetPointF"].ToString());


            for (int nType = 0; nType < BonusPetPoint.Length; nType++)
            {
                if (BonusPetPoint[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.PetGrowStoneGold + nType), BonusPetPoint[nType]);
            }
            //===================================================================================
            //스킬재료
            int[] BonusSkillPoint = new int[10];
            // SkillStoneN is stored at index N-1. For example, SkillStone1 goes to 0 and
            // SkillStone10 goes to 9.
            if (root.Keys.Contains("SkillStone1"))
                BonusSkillPoint[0] = int.Parse(root["SkillStone1"].ToString());
            if (root.Keys.Contains("SkillStone2"))
                BonusSkillPoint[1] = int.Parse(root["SkillStone2"].ToString());
            if (root.Keys.Contains("SkillStone3"))
                BonusSkillPoint[2] = int.Parse(root["SkillStone3"].ToString());
            if (root.Keys.Contains("SkillStone4"))
                BonusSkillPoint[3] = int.Parse(root["SkillStone4"].ToString());
            if (root.Keys.Contains("SkillStone5"))
                BonusSkillPoint[4] = int.Parse(root["SkillStone5"].ToString());
            if (root.Keys.Contains("SkillStone6"))
                BonusSkillPoint[5] = int.Parse(root["SkillStone6"].ToString());
            if (root.Keys.Contains("SkillStone7"))
                BonusSkillPoint[6] = int.Parse(root["SkillStone7"].ToString());
            if (root.Keys.Contains("SkillStone8"))
                BonusSkillPoint[7] = int.Parse(root["SkillStone8"].ToString());
            if (root.Keys.Contains("SkillStone9"))
                BonusSkillPoint[8] = int.Parse(root["SkillStone9"].ToString());
            if (root.Keys.Contains("SkillStone10"))
                BonusSkillPoint[9] = int.Parse(root["SkillStone10"].ToString());


            // SkillStoneN becomes mail type Skill01Stone+(N-1). For example, SkillStone10=5 mails
            // 5 of Skill01Stone+9, so ten consecutive enum members are needed.
            for (int nType = 0; nType < BonusSkillPoint.Length; nType++)
            {
                if (BonusSkillPoint[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.Skill01Stone + nType), BonusSkillPoint[nType]);
            }



            // Boss, gold and infinite tickets are independent single-key rewards, each mailed only
            // when nonzero.
            int nBonusBossTicket = 0;
            if (root.Keys.Contains("BossTicket"))
                nBonusBossTicket = int.Parse(root["BossTicket"].ToString());
            if (nBonusBossTicket != 0)
                DM.AddMail(DefineEnum.MailProductType.BossTicket, nBonusBossTicket);

            int nBonusGoldTicket = 0;
            if (root.Keys.Contains("GoldTicket"))
                nBonusGoldTicket = int.Parse(root["GoldTicket"].ToString());
            if (nBonusGoldTicket != 0)
                DM.AddMail(DefineEnum.MailProductType.GoldTicket, nBonusGoldTicket);

            int nBonusInfinityTicket = 0;
            // The server key is InfiniteTicket, and it is mailed under the InfiniteTicket type
            // even though the local variable is named differently.
            if (root.Keys.Contains("InfiniteTicket"))
                nBonusInfinityTicket = int.Parse(root["InfiniteTicket"].ToString());
            if (nBonusInfinityTicket != 0)
                DM.AddMail(DefineEnum.MailProductType.InfiniteTicket, nBonusInfinityTicket);

            // 자동 스킬 타이머 시간 추가
            int nAutoSkillBuffMinute = 0;
            // The parsed number is passed to AddMail unchanged as the amount. No unit conversion
            // happens here.
            if (root.Keys.Contains("AutoSkillBuff"))
                nAutoSkillBuffMinute = int.Parse(root["AutoSkillBuff"].ToString());
            if (nAutoSkillBuffMinute != 0)
                DM.AddMail(DefineEnum.MailProductType.AutoSkillBuff, nAutoSkillBuffMinute);

            // 골드 버프 타이머 시간 추가
            int nGoldBuffMinute = 0;
            if (root.Keys.Contains("GoldBuff"))
                nGoldBuffMinute = int.Parse(root["GoldBuff"].ToString());
            if (nGoldBuffMinute != 0)
                DM.AddMail(DefineEnum.MailProductType.GoldBuff, nGoldBuffMinute);

            // 장비 버프 타이머 시간 추가
            int nEquipBuffMinute = 0;
            // The server key EquipBuffTime maps to the EquipmentBuff mail type. The key and enum
            // names differ, so renaming one does not rename the other.
            if (root.Keys.Contains("EquipBuffTime"))
                nEquipBuffMinute = int.Parse(root["EquipBuffTime"].ToString());
            if (nEquipBuffMinute != 0)
                DM.AddMail(DefineEnum.MailProductType.EquipmentBuff, nEquipBuffMinute);
            //===================================================================================


            int[] BonusGambleEquip = new int[5];
            // Same five-slot order as the equipment points (WL, J, WR, H, K). The loop below
            // offsets from EquipGambleSword.
            if (root.Keys.Contains("GambleEquipWL"))
                BonusGambleEquip[0] = int.Parse(root["GambleEquipWL"].ToString());
            if (root.Keys.Contains("GambleEquipJ"))
                BonusGambleEquip[1] = int.Parse(root["GambleEquipJ"].ToString());
            if (root.Keys.Contains("GambleEquipWR"))
                BonusGambleEquip[2] = int.Parse(root["GambleEquipWR"].ToString());
            if (root.Keys.Contains("GambleEquipH"))
                BonusGambleEquip[3] = int.Parse(root["GambleEquipH"].ToString());
            if (root.Keys.Contains("GambleEquipK"))
                BonusGambleEquip[4] = int.Parse(root["GambleEquipK"].ToString());

            // For example, GambleEquipK=1 is slot 4 and becomes one mail of EquipGambleSword+4.
            for (int nType = 0; nType < BonusGambleEquip.Length; nType++)
            {
                if (BonusGambleEquip[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.EquipGambleSword + nType), BonusGambleEquip[nType]);
            }

            //===================================================================================
            int[] BonusGamblePet = new int[2];
            // G is slot 0 and F is slot 1, offset from PetGambleGold in the loop below.
            if (root.Keys.Contains("GamblePetG"))
                BonusGamblePet[0] = int.Parse(root["GamblePetG"].ToString());
            if (root.Keys.Contains("GamblePetF"))
                BonusGamblePet[1] = int.Parse(root["GamblePetF"].ToString());


            for (int nType = 0; nType < BonusGamblePet.Length; nType++)
            {
                if (BonusGamblePet[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.PetGambleGold + nType), BonusGamblePet[nType]);
            }
            //===================================================================================
            //장비선택
            int[] BonusDirectEquip = new int[5];
            // Five-slot order again, offset from EquipDirectSelectSword. The enum block must
            // follow the same WL, J, WR, H, K order.
            if (root.Keys.Contains("DirectEquipWL"))
                BonusDirectEquip[0] = int.Parse(root["DirectEquipWL"].ToString());
            if (root.Keys.Contains("DirectEquipJ"))
                BonusDirectEquip[1] = int.Parse(root["DirectEquipJ"].ToString());
            if (root.Keys.Contains("DirectEquipWR"))
                BonusDirectEquip[2] = int.Parse(root["DirectEquipWR"].ToString());
            if (root.Keys.Contains("DirectEquipH"))
                BonusDirectEquip[3] = int.Parse(root["DirectEquipH"].ToString());
            if (root.Keys.Contains("DirectEquipK"))
                BonusDirectEquip[4] = int.Parse(root["DirectEquipK"].ToString());

            for (int nType = 0; nType < BonusDirectEquip.Length; nType++)
            {
                if (BonusDirectEquip[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.EquipDirectSelectSword + nType), BonusDirectEquip[nType]);
            }

            //===================================================================================
            int[] BonusDirectPet = new int[2];
            // G is slot 0 and F is slot 1, offset from PetDirectSelectGold.
            if (root.Keys.Contains("DirectPetG"))
                BonusDirectPet[0] = int.Parse(root["DirectPetG"].ToString());
            if (root.Keys.Contains("DirectPetF"))
                BonusDirectPet[1] = int.Parse(root["DirectPetF"].ToString());



            for (int nType = 0; nType < BonusDirectPet.Length; nType++)
            {
                if (BonusDirectPet[nType] != 0)
                    DM.AddMail((DefineEnum.MailProductType)(DefineEnum.MailProductType.PetDirectSelectGold + nType), BonusDirectPet[nType]);
            }
            //===================================================================================


            int nBonusArtifact = 0;
            // Artifact is the last reward that goes through the mailbox. WarpN and the SubHero
            // keys that follow change game state directly, with no mail.
            if (root.Keys.Contains("Artifact"))
                nBonusArtifact = int.Parse(root["Artifact"].ToString());
            if (nBonusArtifact != 0)
                DM.AddMail(DefineEnum.MailProductType.Artifact, nBonusArtifact);

            // WarpN is applied at once rather than mailed.
            int nBonusWarpN = 0;
            if (root.Keys.Contains("WarpN"))
                nBonusWarpN = int.Parse(root["WarpN"].ToString());

            if(nBonusWarpN != 0)
            {
                // The best wave, the revival high wave and the current wave are all set to the
                // same number, replacing whatever they held. For example, WarpN=500 makes all
                // three 500 even if the best wave was higher. WaveLimitProcess(false) runs only
                // after all three are written.
                DM.sBestWave.Value = nBonusWarpN;
                DM.mHighRevivalWave = nBonusWarpN;
                DM.nNowWave.Value = nBonusWarpN;
                DM.GM.WaveLimitProcess(false);
            }

            int nBonusWarpI = 0;
            if (root.Keys.Contains("WarpI"))
                nBonusWarpI = int.Parse(root["WarpI"].ToString());

            if (nBonusWarpI != 0)
            {
            }

            int nBonusWarpG = 0;
            if (root.Keys.Contains("WarpG"))
                nBonusWarpG = int.Parse(root["WarpG"].ToString());

            if (nBonusWarpG != 0)
            {
            }

            int nBonusWarpB = 0;
            if (root.Keys.Contains("WarpB"))
                nBonusWarpB = int.Parse(root["WarpB"].ToString());

            if (nBonusWarpB != 0)
            {
            }

            // Each SubHero_k key grants or evolves one conqueror type. Key k uses index k-1 for
            // the order list, the hero position and the hero lookup. The value is the evolution
            // stage counted from 1.
            int nBonusSubHero_1 = 0;
            if (root.Keys.Contains("SubHero_1"))
                nBonusSubHero_1 = int.Parse(root["SubHero_1"].ToString());

            if (nBonusSubHero_1 != 0)
            {
                // This check reads the unlock flag before the next statement sets it. Because of
                // that, the index is appended to vConquerorOrderList only on first unlock, and a
                // second coupon for the same hero adds no duplicate.
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(0);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].bConquerorUnlockFlag = true;
                // The evolution level is stored zero-based. For example, SubHero_1=3 sets
                // nConquerorEvolutionLevel to 2, and it overwrites any earlier value, higher or
                // lower.
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].nConquerorEvolutionLevel = nBonusSubHero_1 - 1;

                // A hero below level 1 is placed with HeroPositionSetting using its index and then
                // raised to level 1. An already-levelled hero keeps its position and level.
                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(0);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].nConquerorNowLevel= 1;
                }

                // Stats and store products are rebuilt after the unlock and level change, so both
                // see the new state. This pair runs once per granted hero, not once per coupon.
                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                // The hero object is found by passing index 0 to GetConquerorHeroOrder, not by
                // indexing mConquerorHeros directly.
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(0)].ChangeSubSkin();
            }

            int nBonusSubHero_2 = 0;
            if (root.Keys.Contains("SubHero_2"))
                nBonusSubHero_2 = int.Parse(root["SubHero_2"].ToString());

            // Same steps as SubHero_1, for the Summoner type with index 1.
            if (nBonusSubHero_2 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Summoner].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(1);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Summoner].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Summoner].nConquerorEvolutionLevel = nBonusSubHero_2 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Summoner].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(1);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Summoner].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(1)].ChangeSubSkin();
            }

            int nBonusSubHero_3 = 0;
            if (root.Keys.Contains("SubHero_3"))
                nBonusSubHero_3 = int.Parse(root["SubHero_3"].ToString());

            // Same steps for the Merchant type with index 2.
            if (nBonusSubHero_3 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(2);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].nConquerorEvolutionLevel = nBonusSubHero_3 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(2);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(2)].ChangeSubSkin();
            }

            int nBonusSubHero_4 = 0;
            if (root.Keys.Contains("SubHero_4"))
                nBonusSubHero_4 = int.Parse(root["SubHero_4"].ToString());

            // Same steps for the ElfArcher type with index 3.
            if (nBonusSubHero_4 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.ElfArcher].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(3);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.ElfArcher].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.ElfArcher].nConquerorEvolutionLevel = nBonusSubHero_4 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.ElfArcher].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(3);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.ElfArcher].nConquerorNowLevel  = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(3)].ChangeSubSkin();
            }

            int nBonusSubHero_5 = 0;
            if (root.Keys.Contains("SubHero_5"))
                nBonusSubHero_5 = int.Parse(root["SubHero_5"].ToString());

            // Same steps for the Necromancer type with index 4.
            if (nBonusSubHero_5 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(4);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].nConquerorEvolutionLevel = nBonusSubHero_5 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(4);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(4)].ChangeSubSkin();
            }

            int nBonusSubHero_6 = 0;
            if (root.Keys.Contains("SubHero_6"))
                nBonusSubHero_6 = int.Parse(root["SubHero_6"].ToString());

            // Same steps for the Knights type with index 5.
            if (nBonusSubHero_6 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Knights].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(5);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Knights].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Knights].nConquerorEvolutionLevel = nBonusSubHero_6 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Knights].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(5);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Knights].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(5)].ChangeSubSkin();
            }

            int nBonusSubHero_7 = 0;
            if (root.Keys.Contains("SubHero_7"))
                nBonusSubHero_7 = int.Parse(root["SubHero_7"].ToString());

            // Same steps for the Rogue type with index 6.
            if (nBonusSubHero_7 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(6);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].nConquerorEvolutionLevel = nBonusSubHero_7 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(6);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Rogue].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(6)].ChangeSubSkin();
            }

            int nBonusSubHero_8 = 0;
            if (root.Keys.Contains("SubHero_8"))
                nBonusSubHero_8 = int.Parse(root["SubHero_8"].ToString());

            // Same steps for the Gunner type with index 7.
            if (nBonusSubHero_8 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(7);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].nConquerorEvolutionLevel = nBonusSubHero_8 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(7);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Gunner].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(7)].ChangeSubSkin();
            }

            int nBonusSubHero_9 = 0;
            if (root.Keys.Contains("SubHero_9"))
                nBonusSubHero_9 = int.Parse(root["SubHero_9"].ToString());

            // Same steps for the Magician type with index 8.
            if (nBonusSubHero_9 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Magician].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(8);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Magician].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Magician].nConquerorEvolutionLevel = nBonusSubHero_9 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Magician].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(8);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Magician].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(8)].ChangeSubSkin();
            }

            int nBonusSubHero_10 = 0;
            if (root.Keys.Contains("SubHero_10"))
                nBonusSubHero_10 = int.Parse(root["SubHero_10"].ToString());

            // Same steps for the Angel type with index 9.
            if (nBonusSubHero_10 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Angel].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(9);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Angel].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Angel].nConquerorEvolutionLevel = nBonusSubHero_10 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Angel].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(9);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Angel].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(9)].ChangeSubSkin();
            }

            int nBonusSubHero_11 = 0;
            if (root.Keys.Contains("SubHero_11"))
                nBonusSubHero_11 = int.Parse(root["SubHero_11"].ToString());

            // Same steps for the Warrior type with index 10, the last of the eleven SubHero keys.
            if (nBonusSubHero_11 != 0)
            {
                if (!DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].bConquerorUnlockFlag)
                    DataManager.instance.vConquerorOrderList.Add(10);

                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].bConquerorUnlockFlag = true;
                DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].nConquerorEvolutionLevel = nBonusSubHero_11 - 1;

                if (DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].nConquerorNowLevel < 1)
                {
                    DM.GM.HeroPositionSetting(10);
                    DataManager.instance.m_vConquerorDataList[DefineEnum.ConquerorType.Warrior].nConquerorNowLevel = 1;
                }

                DataManager.instance.ConquerorStatReset();
                DataManager.instance.StoreProductRefresh();
                DM.GM.mConquerorHeros[DM.GetConquerorHeroOrder(10)].ChangeSubSkin();
            }



            //팝업 보이면 토스트를 출력하지 않습니다.
            if (!DataManager.instance.mCouponPopupTodayRewardUseFlag)
            {
                // When the flag is false, the success toast is shown and any open CouponPopup is
                // closed. If no such popup exists, GetPopup's null result is skipped.
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("GetCouponText"), false);
                CouponPopup popup = DormeBex.PopupManager.instance.GetPopup<CouponPopup>(DefineEnum.PopupType.CouponPopup);
                if (popup != null)
                    popup.ClosePopup();
            }
                

            // The flag is cleared after every successful redemption, whatever its value was. Its
            // effect lasts for this one response only, and later codes, such as those queued by
            // Web_GetAutoReward, show the toast again.
            DataManager.instance.mCouponPopupTodayRewardUseFlag = false;

            // The mail badge is updated after all AddMail calls, so it counts the mail just added.
            // It is shown whenever vMailList is non-empty.
            DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count == 0 ? false : true);
            // Everything granted above is saved only on the success path. The -2 and other result
            // paths make no state change to save.
            DataManager.instance.SaveDataFile();


        }//이미 사용된 쿠폰
        else if(nResult == -2)
        {
            // This shows the CouponNotText toast. No data is changed.
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("CouponNotText"), false);
        }

        // Releases the touch block for every parsed result, successful or not. The
        // transport-failure branch returns before reaching this line.
        DataManager.instance.TouchBlock(false, false);
    }
}
