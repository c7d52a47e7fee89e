/*
 * Serializes the whole player state into one binary record and back through a single routine,
 * SaveLoadData, that runs in both directions. Each Io helper reads from mSaveReader when it is set
 * and otherwise writes to mSaveWriter, returning the value read or the value given, so every field
 * is written and read by the same line. The call order is the file layout: inserting, removing or
 * reordering a call shifts every later field, so older saves would load into the wrong fields
 * unless the change is gated on SaveDataFileVersion.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using DefineEnum;
using DefineStruct;
using HDModel;

public partial class DataManager : MonoBehaviour
{
    #region SaveData
    //저장 파일 포맷 버전 (버전 다음에 총 플레이 시간이 온다)
    //2: 랭킹 갱신 제한 시간(vRankingRefreshLimitTime)을 저장하지 않는다
    private const long SaveDataFormatVersion = 2;

    /// <summary>
    /// Exactly one of these is set during SaveLoadData: a non-null reader means load, otherwise the
    /// writer is used; both are nulled afterwards.
    /// </summary>
    private BinaryWriter mSaveWriter;
    private BinaryReader mSaveReader;

    //PlayerPrefs "SaveData" 에 base64 로 저장
    public void SaveDataFile()
    {
        // Waiting until ReadDataFile has finished keeps a save from writing the fresh start-up
        // state over the stored one.
        if (NotSaveFlag || !LoadDataFileCompleteFlag)
            return;

        // Set before writing so the record carries the time of this save.
        mLastSaveDateTime = HDTime.Time;

        MemoryStream stream = new MemoryStream();
        using (mSaveWriter = new BinaryWriter(stream))
        {
            SaveLoadData();
        }
        mSaveWriter = null;

        // MemoryStream.ToArray still returns the bytes after the using block has closed the
        // stream.
        PlayerPrefs.SetString("SaveData", Convert.ToBase64String(stream.ToArray()));
        PlayerPrefs.Save();
    }

    //bCloudLoad 이면 클라우드에서 받은 data 를, 아니면 PlayerPrefs 의 저장 데이터를 읽는다
    public void ReadDataFile(bool bCloudLoad = false, byte[] data = null)
    {
        if (!bCloudLoad)
        {
            data = Convert.FromBase64String(PlayerPrefs.GetString("SaveData"));
        }

        //저장 데이터가 없으면 LocalDataInitialize 가 만든 새 게임 상태 그대로 시작
        if (data != null && data.Length > 0)
        {
            using (mSaveReader = new BinaryReader(new MemoryStream(data)))
            {
                SaveLoadData();
            }
            mSaveReader = null;
        }

        // Set after a load and after an empty start alike, which lets SaveDataFile write from then
        // on.
        LoadDataFileCompleteFlag = true;
    }

    //쓰기와 읽기를 한 곳에서 같은 순서로 처리한다
    private void SaveLoadData()
    {
        // On save this writes 2; on load it returns the file's version, which later steps such as
        // the ranking-time skip check. It must stay the first field.
        SaveDataFileVersion = Io(SaveDataFormatVersion);
        IoSec(nTotalPlayLongTime);

        //재화
        IoGoods(sGold); IoGoods(sMagicStone); IoGoods(sBlackGold); IoGoods(sRebirthPoint);
        IoGoods(sBossTicket); IoGoods(sInfiniteTicket); IoGoods(sGoldTicket);
        // Dictionaries are stored by value in their existing key order; see IoEach.
        IoEach(sEquipStone, IoGoods);
        IoEach(sPetStone, IoGoods);
        IoEach(sSkillStone, IoSec);

        //진행, 누적 카운트
        IoSec(nNowWave); IoSec(sBestWave); IoSec(sAccWave); IoSec(nTotalLevel); IoSec(nMonsterKillScore);
        IoSec(sInfiniteMonKillScore); IoSec(sInfiniteMonKillBestScore); IoSec(sInfiniteMonKillCount); IoSec(sInfiniteMonKillBestCount);
        IoSec(sMailUniqueIndex); IoSec(nDeathAfterLiveCount); IoSec(nTouchHealCount); IoSec(nDeathCount);
        IoSec(nSkillUseCount); IoSec(nCharacterUpgradeCount); IoSec(nSkillUpgradeCount);
        IoSec(nArtifactBuyFreeCount); IoSec(nArtifactBestBuyFreeCount); IoSec(nMonsterKillCount); IoSec(nGetItemCount);
        IoSec(nTreasureBoxGetCount); IoSec(nWatchAdCount); IoSec(nEquipmentUpgradeCount); IoSec(nAchievementCompleteCount);
        IoSec(fStoryGoldBonus); IoSec(nBossStageStep); IoSec(nBossStageScore); IoSec(nNormalStageScore);
        IoSec(sBuyTotalMagicStone); IoSec(sActionCount); IoSec(sAbusingCount); IoSec(nAccGold); IoSec(nAccMagicStone);
        IoSec(nBuyAccMagicStone); IoSec(nFreeRevivalCount); IoSec(sAccConquerorPoint); IoSec(nGambleCount);
        IoSec(fPlayRewardTime);
        // Plain fields take the return value of Io: on save it is the same value, on load it is
        // the value read.
        mTotalPlayTime = Io(mTotalPlayTime);
        m_nBuyEquipCost = Io(m_nBuyEquipCost);
        mRevivalCount = Io(mRevivalCount);
        mHighRevivalWave = Io(mHighRevivalWave);
        RebirthTotalCount = Io(RebirthTotalCount);
        BlackMarketUseCount = Io(BlackMarketUseCount);
        AchievementTotalGetCount = Io(AchievementTotalGetCount);
        nNowMissionIndex = Io(nNowMissionIndex);
        nNowMissionCompleteValue = Io(nNowMissionCompleteValue);
        mUniqueIndex = Io(mUniqueIndex);
        mPetUniqueIndex = Io(mPetUniqueIndex);

        //영웅, 스킬, 코스튬
        IoEach(vHeroLevel, IoSec);
        // Only each skill's current level is stored; the rest of the skill info stays as built.
        IoEach(vSkillInfo, info => { IoSec(info.sNowLevel); return info; });
        IoEach(vCostumeStat, IoSec);
        IoList(vCostumeInfo, info =>
        {
            // On load IoList passes null, so each item is created here before it is filled.
            info = info ?? new CostumeInfo();
            info.bBuyFlag = Io(info.bBuyFlag);
            info.bUseFlag = Io(info.bUseFlag);
            return info;
        });

        //장비, 펫
        IoEach(vEquipStorage, list => { IoList(list, IoEquip); return list; });
        IoEach(vEquipUseStorage, IoEquip);
        IoEach(vEquipStorageSize, Io);
        IoEach(vPetStorage, list => { IoList(list, IoPet); return list; });
        IoEach(vPetUseStorage, IoPet);
        IoEach(vPetStorageSize, Io);

        //정복자(서브 영웅), 유물
        IoEach(m_vConquerorDataList, data =>
        {
            data.eConquerorType = (ConquerorType)Io((int)data.eConquerorType);
            data.nConquerorNowLevel = Io(data.nConquerorNowLevel);
            data.nConquerorEvolutionLevel = Io(data.nConquerorEvolutionLevel);
            data.fConquerorAbility = Io(data.fConquerorAbility);
            data.nFixedAttack = Io(data.nFixedAttack);
            data.nConquerorCoolTime = Io(data.nConquerorCoolTime);
            data.bConquerorUnlockFlag = Io(data.bConquerorUnlockFlag);
            return data;
        });
        IoList(vConquerorOrderList, Io);
        IoList(vPackageHeroBuyBackupList, info =>
        {
            info = info ?? new PackageHeroBuytInfo();
            info.eBuyHeroType = (ConquerorType)Io((int)info.eBuyHeroType);
            info.nStar = Io(info.nStar);
            return info;
        });
        IoEach(mArtifactDataList, info =>
        {
            info.nLevel = Io(info.nLevel);
            info.fAbilityValue = Io(info.fAbilityValue);
            return info;
        });
        ArtifactSaleTime = Io(ArtifactSaleTime);
        ArtifactSaleFlag = Io(ArtifactSaleFlag);

        //업적, 보상, 버프
        IoEach(vAchievementList, info =>
        {
            info.nOrder = Io(info.nOrder);
            info.nNowCompleteCount = Io(info.nNowCompleteCount);
            info.bCompletePop = Io(info.bCompletePop);
            return info;
        });
        // The stored count is read back and drives the loop, so the table must have at least that
        // many entries when loading.
        int nCount = Io(mGoogleAchievData.Count);
        for (int i = 0; i < nCount; i++)
        {
            mGoogleAchievData.GetData(i).bCompleteFlag = Io(mGoogleAchievData.GetData(i).bCompleteFlag);
        }
        List<GPAchievementInfo> vGPList = mGPAchievementData.GetData();
        nCount = Io(vGPList.Count);
        for (int i = 0; i < nCount; i++)
        {
            vGPList[i].bCompleteFlag = Io(vGPList[i].bCompleteFlag);
        }
        nCount = Io(mPlayRewardData.Count);
        for (int i = 0; i < nCount; i++)
        {
            mPlayRewardData.GetData(i).bRewardCompleteFlag = Io(mPlayRewardData.GetData(i).bRewardCompleteFlag);
        }
        IoEach(vBuffData, info =>
        {
            info.longTime = Io(info.longTime);
            info.fTime = Io(info.fTime);
            info.bUseFlag = Io(info.bUseFlag);
            return info;
        });
        mAttend28RewardGetCount = Io(mAttend28RewardGetCount);
        mAttend28RewardLastGotDate = Io(mAttend28RewardLastGotDate);
        mCouponPopupTodayRewardUseFlag = Io(mCouponPopupTodayRewardUseFlag);

        //스테이지, 특수던전, 탐험
        IoStageData(vWorldBossStageData);
        IoStageData(vGoldStageData);
        // Arrays store no length; the array's current size decides how many values are written and
        // read.
        IoArray(LockOpenStageFlag, Io);
        IoArray(LockContentsBuyStoreFlag, Io);
        GoldTicketChargeFlag = Io(GoldTicketChargeFlag);
        GoldTicketTime = Io(GoldTicketTime);
        mInfiniteAutoCheckFlag = Io(mInfiniteAutoCheckFlag);
        IoList(vExploreInfo, info =>
        {
            info = info ?? new ExploreInfo();
            info.nRemainTime = Io(info.nRemainTime);
            info.bIsExplore = Io(info.bIsExplore);
            IoSec(info.sEquipGrade);
            info.eExploreType = (ExploreType)Io((int)info.eExploreType);
            return info;
        });

        //상점, 암시장, 우편
        IoList(vMagicStoneStoreBuyCountList, Io);
        IoList(vPackageStoreBuyCountList, Io);
        IoEquip(BlackMarketNormalEquip);
        IoEquip(BlackMarketBestEquip);
        IoPet(BlackMarketPet);
        BlackMarketSkillStoneType = (SkillType)Io((int)BlackMarketSkillStoneType);
        IoSec(BlackMarketSkillStone); IoSec(BlackMarketGold); IoSec(BlackMarketRebirthPoint); IoSec(BlackMarketTicket);
        BlackMarketTicketType = (GameMode)Io((int)BlackMarketTicketType);
        BlackMarketArtifactType = (ArtifactType)Io((int)BlackMarketArtifactType);
        BlackMarketRefreshRemainTime = Io(BlackMarketRefreshRemainTime);
        IoEach(vBlackMarketCostInfo, info =>
        {
            info.eBuyType = (BlackMarketBuyType)Io((int)info.eBuyType);
            IoSec(info.sCost);
            return info;
        });
        IoEach(vBlackMarketBuyFlag, Io);
        IoList(vMailList, mail =>
        {
            mail = mail ?? new MailObject();
            IoSec(mail.mUniqueIndex);
            mail.mProductType = (MailProductType)Io((int)mail.mProductType);
            IoSec(mail.mProductValue);
            mail.mUnique = Io(mail.mUnique);
            mail.mGetDate = Io(mail.mGetDate);
            mail.mExpirationDate = Io(mail.mExpirationDate);
            return mail;
        });

        //시간
        mLastSaveDateTime = Io(mLastSaveDateTime);
        mLastGetBossTicketTime = Io(mLastGetBossTicketTime);
        mLastGetInfiniteTicketTime = Io(mLastGetInfiniteTicketTime);
        mLastTreasureTime = Io(mLastTreasureTime);
        IoArray(AdLimitTimeDate, Io);
        //랭킹 갱신 시간은 저장하지 않는다: 목록은 RankingPopup 에만 있어 시작 후 처음 열 때 받아와야 한다
        //버전 1 저장에 있던 값은 읽고 버린다
        if (mSaveReader != null && SaveDataFileVersion < 2)
            IoEach(new Dictionary<int, long>(vRankingRefreshLimitTime), Io);
        IoEach(mMyRankingInfo.vScoreList, Io);
        IoEach(mMyRankingInfo.vNowRankingList, Io);

        //계정, 설정, 플래그
        UniqueID = Io(UniqueID);
        mServerConfirmToken = Io(mServerConfirmToken);
        mNickName = Io(mNickName);
        m_eCountryCode = (HDCountryCode)Io((int)m_eCountryCode);
        m_bBGMFlag = Io(m_bBGMFlag);
        m_bSoundFlag = Io(m_bSoundFlag);
        m_bPushNotificationFlag = Io(m_bPushNotificationFlag);
        BatterySaveModeActiveFlag = Io(BatterySaveModeActiveFlag);
        BatterySaveModeTimeType = (BSMTimeType)Io((int)BatterySaveModeTimeType);
        GameSpeedBackup = Io(GameSpeedBackup);
        // Only a load applies the stored speed to GameSpeed; saving leaves it alone.
        if (mSaveReader != null)
            GameSpeed = GameSpeedBackup;
        m_bFirstPlayFlag = Io(m_bFirstPlayFlag);
        IoArray(m_bTutorialProgress, Io);
        nReviewPopupActiveCount = Io(nReviewPopupActiveCount);
        bReviewPopupCompleteFlag = Io(bReviewPopupCompleteFlag);
        mReviewFlag = Io(mReviewFlag);
    }

    /// <summary>
    /// Reads or writes one equipment entry; on load a null info is replaced by a new one, so this
    /// also serves IoList.
    /// </summary>
    private EquipmentInfo IoEquip(EquipmentInfo info)
    {
        info = info ?? new EquipmentInfo();
        info.Type = (EquipType)Io((int)info.Type);
        info.UniqueIndex = Io(info.UniqueIndex);
        info.Tier = Io(info.Tier);
        info.Grade = Io(info.Grade);
        info.Lock = Io(info.Lock);
        IoSec(info.sLevel); IoSec(info.sAbility); IoSec(info.sSpecialAbility); IoSec(info.sFixedAbility); IoSec(info.sFixedSpecialAbility);
        return info;
    }

    private PetInfo IoPet(PetInfo info)
    {
        info = info ?? new PetInfo();
        info.ePetType = (PetType)Io((int)info.ePetType);
        info.UniqueIndex = Io(info.UniqueIndex);
        info.nSpriteIndex = Io(info.nSpriteIndex);
        info.Grade = Io(info.Grade);
        info.Lock = Io(info.Lock);
        info.SkillType = (SkillType)Io((int)info.SkillType);
        info.eAbilityType = (PetAbilityType)Io((int)info.eAbilityType);
        IoSec(info.sLevel); IoSec(info.sSkillLevel); IoSec(info.sSpecialAbility); IoSec(info.sFixedsSkillLevel); IoSec(info.sFixedSpecialAbility);
        return info;
    }

    private HDGoods IoGoods(HDGoods goods)
    {
        // All three totals are stored, so Get and Used survive a reload.
        goods.Value = Io(goods.Value);
        goods.Get = Io(goods.Get);
        goods.Used = Io(goods.Used);
        return goods;
    }

    /// <summary>
    /// Writes the decoded number; setting Value back re-keys it without changing it.
    /// </summary>
    private SecValueInt32 IoSec(SecValueInt32 value) { value.Value = Io(value.Value); return value; }
    private SecValueInt64 IoSec(SecValueInt64 value) { value.Value = Io(value.Value); return value; }
    private SecValueFloat IoSec(SecValueFloat value) { value.Value = Io(value.Value); return value; }

    //리스트는 갯수와 항목을 저장, 읽을 때는 새로 채운다
    private void IoList<T>(List<T> list, Func<T, T> io)
    {
        // On save this writes list.Count; on load it returns the stored count.
        int count = Io(list.Count);
        if (mSaveReader == null)
        {
            // Save ignores io's return. Load clears the list and builds count new items from
            // io(default), so io must create an item when given null, as the lambdas with ?? do.
            // Example: a saved list of 3 mails loads as 3 new MailObject instances.
            for (int i = 0; i < count; i++) io(list[i]);
            return;
        }

        list.Clear();
        for (int i = 0; i < count; i++) list.Add(io(default(T)));
    }

    //이미 만들어진 딕셔너리의 값들을 키 순서대로 저장/복원
    private void IoEach<K, V>(Dictionary<K, V> dict, Func<V, V> io)
    {
        // Only values are stored, not keys. Loading relies on the dictionary already holding the
        // same keys in the same order as when it was saved, and the stored count must not exceed
        // them.
        List<K> keys = new List<K>(dict.Keys);
        int count = Io(keys.Count);
        for (int i = 0; i < count; i++) dict[keys[i]] = io(dict[keys[i]]);
    }

    //스테이지 별 기록 (키가 늘어난다)
    private void IoStageData(Dictionary<int, int> dict)
    {
        // Keys are stored with the values, so stages recorded during play load back even though
        // the dictionary starts without them. Example: {1:3, 2:1} is written as 2, 1, 3, 2, 1.
        List<int> keys = new List<int>(dict.Keys);
        int count = Io(keys.Count);
        if (mSaveReader != null) dict.Clear();
        for (int i = 0; i < count; i++)
        {
            // On load the 0 arguments are ignored, and the key and value come from the stream.
            int key = Io(mSaveReader == null ? keys[i] : 0);
            dict[key] = Io(mSaveReader == null ? dict[key] : 0);
        }
    }

    private void IoArray<T>(T[] array, Func<T, T> io)
    {
        for (int i = 0; i < array.Length; i++) array[i] = io(array[i]);
    }

    /// <summary>
    /// Checks the reader first, so the writer need not exist while loading.
    /// </summary>
    private int Io(int value) { if (mSaveReader != null) return mSaveReader.ReadInt32(); mSaveWriter.Write(value); return value; }
    private long Io(long value) { if (mSaveReader != null) return mSaveReader.ReadInt64(); mSaveWriter.Write(value); return value; }
    private float Io(float value) { if (mSaveReader != null) return mSaveReader.ReadSingle(); mSaveWriter.Write(value); return value; }
    private bool Io(bool value) { if (mSaveReader != null) return mSaveReader.ReadBoolean(); mSaveWriter.Write(value); return value; }
    /// <summary>
    /// Null is written as an empty string, so it loads back as empty, not null.
    /// </summary>
    private string Io(string value) { if (mSaveReader != null) return mSaveReader.ReadString(); mSaveWriter.Write(value ?? string.Empty); return value; }
    /// <summary>
    /// Stored as DateTime.ToBinary, which keeps the Kind along with the ticks.
    /// </summary>
    private DateTime Io(DateTime value) { if (mSaveReader != null) return DateTime.FromBinary(mSaveReader.ReadInt64()); mSaveWriter.Write(value.ToBinary()); return value; }
    #endregion
}
