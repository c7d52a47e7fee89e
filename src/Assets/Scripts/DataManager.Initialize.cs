/*
 * Startup and reset code for the DataManager component. Awake first calls SecValueInitialize to
 * create the SecValue and HDGoods wrappers with their starting values. It then builds every list,
 * dictionary and array the rest of the class reads, filling most keyed containers with one entry
 * per enum value. GameResetDataInit is called between runs: for the current eGameMode it zeroes
 * per-wave counters, deletes pooled knives and live monsters, and recomputes m_nTotalLevel from
 * the wave number. The two Spine getters load SkeletonDataAsset resources on first request and
 * cache them by name in vSpineData, building each resource path in the shared skeletonDataString.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using System;

using LitJson;

using DefineEnum;
using DefineStruct;
using Spine;
using System.Linq;
using Spine.Unity;
using Random = UnityEngine.Random;
using System.Security.Cryptography.X509Certificates;

using HDModel;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once when the component loads, before Start, so everything created here
    /// exists before any other method of this class runs. Keyed containers are filled with a loop
    /// from 0 up to the enum's Count member, giving one entry per real enum value. A lookup by any
    /// such value therefore finds a key, and enum values added before Count get entries
    /// automatically.
    /// </summary>
    private void Awake()
    {
        // Runs before the rest of Awake. Some counters it sets (m_nMonsterCreatedIndex,
        // m_nMonsterAddCreatedCount, m_nTotalLevel, m_nAchievementCompleteCount) are assigned
        // again below, so the values set later in Awake are the ones that remain.
        SecValueInitialize();

        CH = CommonHeader.GetInstance();
        MonsterManager = new List<MonsterObject>();

        m_vMonsterDeathCountData = new Dictionary<int, int>();
        m_vHeroSkillData = new List<HeroSkillData>();
        m_vHeroItemData = new List<DropItemInfo>();
        vSpineData = new Dictionary<string, Spine.Unity.SkeletonDataAsset>();
        m_vItemObjectList = new List<ItemObject>();
        m_vTicketObjectList = new List<TicketObject>();

        vSkillUsedInfo = new Dictionary<int, SkillUsedInfo>();
        vInfiniteSkillUsedInfo = new Dictionary<int, SkillUsedInfo>();

        m_vConquerorDataList = new Dictionary<ConquerorType, ConquerorData>();

        /* v1.9 add */
        mArtifactDataList = new Dictionary<ArtifactType, ArtifactInfo>();

        vCostumeInfo = new List<CostumeInfo>();

        vExploreInfo = new List<ExploreInfo>();
            
        LocalTime = 0f;

		//샘 몬스터 limit count
		m_nMonsterCreatedIndex = 0;
		m_nMonsterAddCreatedCount = 0;

        // HeroCurrentPosition is not allocated here, so it must already have at least four slots
        // when Awake runs. Slot 0 starts at (200, 915) and slots 1 to 3 share (150, 900).
        HeroCurrentPosition[0] = new Vector2(200f, 915f);
        HeroCurrentPosition[1] = new Vector2(150f, 900f);
        HeroCurrentPosition[2] = new Vector2(150f, 900f);
        HeroCurrentPosition[3] = new Vector2(150f, 900f);

        vHealerFairyInfo  = new List<FairyInfo>();
        vAttackerFairyInfo = new List<FairyInfo>();

        vFairyLevelData = new List<FairyLevelData>();

        vFairyLevelInfo = new List<FairyLevelInfo>();

        vWorldBossStageData = new Dictionary<int, int>();
        vGoldStageData = new Dictionary<int, int>();

        /* ===== ===== ===== ===== ===== */
        // EquipStorage Getting //
        /* ===== ===== ===== ===== ===== */
        vEquipStorage = new Dictionary<EquipType, List<EquipmentInfo>>();

        // Each EquipType gets its own empty list, so code can add an item to vEquipStorage[type]
        // without first checking that the key exists.
        for(int countNum = 0; countNum < (int)DefineEnum.EquipType.Count; countNum++)
        {
            List<EquipmentInfo> tmpList = new List<EquipmentInfo>();
            vEquipStorage.Add((DefineEnum.EquipType)countNum, tmpList);
        }

        /* ===== ===== ===== ===== ===== */
        // EquipUseStorage Getting //
        /* ===== ===== ===== ===== ===== */
        vEquipUseStorage = new Dictionary<EquipType, EquipmentInfo>();

        for(int countNum = 0; countNum < (int)DefineEnum.EquipType.Count; countNum++)
        {
            // Each equip slot holds a zeroed placeholder with UniqueIndex -1 instead of having no
            // key, so vEquipUseStorage[type] always returns an object.
            EquipmentInfo tmpInfo = new EquipmentInfo();

            tmpInfo.Type = (DefineEnum.EquipType)countNum;
            tmpInfo.UniqueIndex = -1;
            tmpInfo.Tier = 0;
            tmpInfo.Grade = 0;
            tmpInfo.sLevel.Value = 0;
            tmpInfo.sAbility.Value = 0;
            tmpInfo.sSpecialAbility.Value = 0f;
            tmpInfo.Lock = false;

            vEquipUseStorage.Add((DefineEnum.EquipType)countNum, tmpInfo);
        }

        /* ===== ===== ===== ===== ===== */
        // EquipStorageSize Getting //
        /* ===== ===== ===== ===== ===== */
        vEquipStorageSize = new Dictionary<EquipType, int>();

        // Every equipment type starts with the same capacity,
        // CommonHeader.mEquipStorageDefaultSize. Later changes to one type's size don't affect the
        // others.
        for(int countNum = 0; countNum < (int)DefineEnum.EquipType.Count; countNum++)
        {
            vEquipStorageSize.Add((DefineEnum.EquipType)countNum, CommonHeader.mEquipStorageDefaultSize);
        }

        /* ===== ===== ===== ===== ===== */
        // PetStorage Getting //
        /* ===== ===== ===== ===== ===== */
        vPetStorage = new Dictionary<PetType, List<PetInfo>>();

        // Pet storage mirrors the equipment storage above: one empty list per PetType.
        for(int countNum = 0; countNum < (int)DefineEnum.PetType.Count; countNum++)
        {
            List<PetInfo> tmpList = new List<PetInfo>();
            vPetStorage.Add((DefineEnum.PetType)countNum, tmpList);
        }

        /* ===== ===== ===== ===== ===== */
        // PetUseStorage Getting //
        /* ===== ===== ===== ===== ===== */
        vPetUseStorage = new Dictionary<PetType, PetInfo>();

        for(int countNum = 0; countNum < (int)DefineEnum.PetType.Count; countNum++)
        {
            // Like the equip placeholders, each pet slot starts with UniqueIndex -1 and zero
            // grade, level, skill level and special ability.
            PetInfo tmpPetInfo = new PetInfo();

            tmpPetInfo.ePetType = (DefineEnum.PetType)(countNum);
            tmpPetInfo.UniqueIndex = -1;
            tmpPetInfo.Grade = 0;
            tmpPetInfo.sLevel.Value = 0;
            tmpPetInfo.sSkillLevel.Value = 0;
            tmpPetInfo.sSpecialAbility.Value = 0f;
            tmpPetInfo.Lock = false;

            vPetUseStorage.Add((DefineEnum.PetType)(countNum), tmpPetInfo);
        }

        /* ===== ===== ===== ===== ===== */
        // PetStorageSize Getting //
        /* ===== ===== ===== ===== ===== */
        vPetStorageSize = new Dictionary<PetType, int>();

        for(int countNum = 0; countNum < (int)DefineEnum.PetType.Count; countNum++)
        {
            // Every pet type starts with CommonHeader.mPetStorageDefaultSize slots.
            vPetStorageSize.Add((DefineEnum.PetType)countNum, CommonHeader.mPetStorageDefaultSize);
        }

        // mHeroFixedStat and mHeroAccStat are two separate HeroFixedStat instances. Writing to one
        // leaves the other unchanged.
        mHeroFixedStat = new HeroFixedStat();
        mHeroAccStat = new HeroFixedStat();

        m_eGameState = GameState.NONE;

        
        m_nTotalLevel = 1;
        m_eGameResultType = GameResultType.NONE;
        m_nAchievementCompleteCount = 0;

        m_bStoryShowFlag = false;

        // The array has one slot per StoreBuffType, indexed by (int)type, and each slot gets its
        // own new StoreBuffData.
        m_vStoreBuffData = new StoreBuffData[(int)StoreBuffType.Count];

        for(int countNum = 0; countNum < m_vStoreBuffData.Length; countNum++)
        {
            m_vStoreBuffData[countNum] = new StoreBuffData();
        }

        // The loop bound is m_vStoreBuffActiveFlag.Length, yet it writes the same index into
        // m_vStoreBuffAddData. That array, which is also not allocated here, must be at least as
        // long.
        for(int countNum = 0; countNum < m_vStoreBuffActiveFlag.Length; countNum++)
        {
            m_vStoreBuffAddData[countNum] = 0;
            m_vStoreBuffActiveFlag[countNum] = false;
        }

        // vSkillUsedInfo is keyed by int, so callers pass (int)SkillType. Every skill starts as
        // NotUse with zero wait time.
        for (int countNum = 0; countNum < (int)DefineEnum.SkillType.Count; countNum++)
        {
            SkillUsedInfo tmpInfo = new SkillUsedInfo();
            tmpInfo.eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
            tmpInfo.nWaitTime = 0;

            vSkillUsedInfo.Add(countNum, tmpInfo);
        }

        // vInfiniteSkillUsedInfo gets its own entries built the same way, so the normal and
        // Infinite tracking start equal but are separate.
        for (int countNum = 0; countNum < (int)DefineEnum.SkillType.Count; countNum++)
        {
            SkillUsedInfo tmpInfo = new SkillUsedInfo();
            tmpInfo.eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
            tmpInfo.nWaitTime = 0;

            vInfiniteSkillUsedInfo.Add(countNum, tmpInfo);
        }

        /* v1.2 add */
        if (m_eCountryCode == DefineEnum.CountryCode.Korea)
        {
            // The ad buff lasts 180 seconds when m_eCountryCode is Korea and 120 seconds
            // otherwise. Because m_eCountryCode is not assigned in this method, it decides the
            // branch with whatever value it holds when Awake runs.
            CommonHeader.GetInstance().AdBuffTime = 180; // 3분
        }
        else
        {
            CommonHeader.GetInstance().AdBuffTime = 120; // 2분
        }

        HDModel.NTPClient.LoadRealTime();
        /* ------ */

        /* v1.3 add */
        PurchaseFlag = false;
        /* ------ */

        /* v1.4 add */
        vMonsterColliderList = new BetterList<MonsterObject>();

        // vSkillInfo and vBackupSkillInfo are filled by two identical loops that create separate
        // SkillInfo objects. Each skill starts in state None at level 1 with no cooldown.
        vSkillInfo = new Dictionary<SkillType, SkillInfo>();
        vBackupSkillInfo = new Dictionary<SkillType, SkillInfo>();

        for (int countNum = 0; countNum < (int)DefineEnum.SkillType.Count; countNum++)
        {
            SkillInfo tmpInfo = new SkillInfo();
            tmpInfo.eState = SkillState.None;
            // sNowLevel is replaced with a new SecValueInt32 before its Value is set to 1, so each
            // entry has its own level object.
            tmpInfo.sNowLevel = new HDModel.SecValueInt32(5f);
            tmpInfo.sNowLevel.Value = 1;
            tmpInfo.fNowCoolTime = 0f;

            vSkillInfo.Add((DefineEnum.SkillType)countNum, tmpInfo);
        }

        for (int countNum = 0; countNum < (int)DefineEnum.SkillType.Count; countNum++)
        {
            // The backup entries are new objects, not copies of the vSkillInfo entries, so
            // changing a level in one dictionary leaves the other as it is.
            SkillInfo tmpInfo = new SkillInfo();
            tmpInfo.eState = SkillState.None;
            tmpInfo.sNowLevel = new HDModel.SecValueInt32(5f);
            tmpInfo.sNowLevel.Value = 1;
            tmpInfo.fNowCoolTime = 0f;

            vBackupSkillInfo.Add((DefineEnum.SkillType)countNum, tmpInfo);
        }

        /* 암시장 관련 */
        BlackMarketNormalEquip = new DefineStruct.EquipmentInfo();
        // The normal and best black-market equipment start with zero ability, special ability,
        // tier and grade.
        BlackMarketNormalEquip.sAbility.Value = 0;
        BlackMarketNormalEquip.sSpecialAbility.Value = 0f;
        BlackMarketNormalEquip.Tier = 0;
        BlackMarketNormalEquip.Grade = 0;

        BlackMarketBestEquip = new DefineStruct.EquipmentInfo();
        BlackMarketBestEquip.sAbility.Value = 0;
        BlackMarketBestEquip.sSpecialAbility.Value = 0f;
        BlackMarketBestEquip.Tier = 0;
        BlackMarketBestEquip.Grade = 0;

        BlackMarketPet = new DefineStruct.PetInfo();
        // The black-market pet starts with sprite 0, skill WeakPointAttack, ability type Att and
        // zero special ability and grade.
        BlackMarketPet.nSpriteIndex = 0;
        BlackMarketPet.SkillType = DefineEnum.SkillType.WeakPointAttack;
        BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.Att;
        BlackMarketPet.sSpecialAbility.Value = 0f;
        BlackMarketPet.Grade = 0;

        vBlackMarketCostInfo = new Dictionary<int, BlackMarketPayInfo>();
        vBlackMarketBuyFlag = new Dictionary<int, bool>();

        // Eight black-market slots, keyed 0 to 7, share their keys between the cost dictionary and
        // the bought-flag dictionary. Each slot starts with an empty BlackMarketPayInfo and as not
        // bought.
        for (int countNum = 0; countNum < 8; countNum++)
        {
            vBlackMarketCostInfo.Add(countNum, new BlackMarketPayInfo());
            vBlackMarketBuyFlag.Add(countNum, false);
        }
        /* ------ */
        vAchievementList = new Dictionary<AchievementType, AchievementInfo>();

        vBuffData = new Dictionary<StoreBuffType, BuffData>();
        vBuffData.Clear();

        /* v1.6 add */
        for (int countNum = 0; countNum < (int)StoreBuffType.Count; countNum++)
        {
            // Each StoreBuffType gets a BuffData that is off, with both its float and long timers
            // at zero.
            BuffData tmpData = new BuffData();

            tmpData.bUseFlag = false;
            tmpData.fTime = 0f;
            tmpData.longTime = 0L;

            vBuffData.Add((StoreBuffType)countNum, tmpData);
        }

        /* ---------- 뽑기 상점 관련 --------- */
        mGambleArtifactPackageList = new Dictionary<int, ArtifactType>();

        // Ten gamble package slots, keyed 0 to 9, start as ArtifactType.None.
        for( int countNum = 0; countNum < 10 ; countNum++)
        {
            mGambleArtifactPackageList.Add( countNum, ArtifactType.None );
        }

        vMagicStoneStoreBuyCountList = new List<int>();

        // Ten purchase counters at zero, indexed 0 to 9 in the list.
        for( int countNum = 0; countNum < 10; countNum++ )
        {
            vMagicStoneStoreBuyCountList.Add( 0 );
        }

        vGambleAllEquipInfo = new Dictionary<EquipType, EquipmentInfo>();

        for( int countNum = 0; countNum < (int)EquipType.Count; countNum++ )
        {
            // The keys exist but their values are null, so code reading vGambleAllEquipInfo[type]
            // must handle null until a result is stored.
            vGambleAllEquipInfo.Add((EquipType)countNum, null);
        }

        vGambleAllPetInfo = new Dictionary<PetType, PetInfo>();

        for( int countNum = 0; countNum < (int)PetType.Count; countNum++ )
        {
            // As with equipment, every PetType key starts with a null value.
            vGambleAllPetInfo.Add((PetType)countNum, null);
        }

        /* ---------- 뽑기 상점 관련 끝 --------- */

        /* ---------- 랭킹 관련 --------- */
        vRankingRefreshLimitTime = new Dictionary<int, long>();

        for(int countNum = 0; countNum < (int)RankingType.Count; countNum++)
        {
            // This dictionary is keyed by int, so callers use (int)RankingType. A limit time of 0
            // starts each ranking type with no stored limit.
            vRankingRefreshLimitTime.Add(countNum, 0L);
        }

        mMyRankingInfo = new RankingSendData();
        mMyRankingInfo.nPrevRanking = 0;
        // The player's current rank starts at -1 while the previous rank starts at 0.
        mMyRankingInfo.nNowRanking = -1;

        for(int countNum = 0; countNum < (int)RankingType.Count; countNum++)
        {
            // Each RankingType gets score 0 and ranks 0 in all three per-type dictionaries. These
            // dictionaries belong to the new RankingSendData, so they must already exist when it
            // is constructed.
            mMyRankingInfo.vScoreList.Add((RankingType)countNum, 0L);
            mMyRankingInfo.vPrevRankingList.Add((RankingType)countNum, 0);
            mMyRankingInfo.vNowRankingList.Add((RankingType)countNum, 0);
        }

        for(int countNum = 0; countNum < (int)EquipType.Count; countNum++)
        {
            // The ranking snapshot's equip and pet slots start null for every type, so readers
            // must check each entry for null.
            mMyRankingInfo.vEquipList.Add((EquipType)countNum, null);
        }

        for(int countNum = 0; countNum < (int)PetType.Count; countNum++)
        {
            mMyRankingInfo.vPetList.Add((PetType)countNum, null);
        }


        vRankingTotalUserList = new Dictionary<RankingType, int>();

        for(int countNum = 0; countNum < (int)RankingType.Count; countNum++)
        {
            vRankingTotalUserList.Add((RankingType)countNum, 0);
        }

        /* ------- 어뷰징 관련 --------- */
        IsAbusingUser = false;

        vRankPool = new List<RankerPool>();
        vConquerorOrderList = new List<int>();

        vMailList = new List<MailObject>();

        /* ---------- 임시 ---------- */
        LockOpenStageFlag = new bool[(int)DefineEnum.LockContents.Count];
        // Both lock arrays are indexed by (int)LockContents and have the same length. The loop
        // below relies on that when it writes both arrays using LockOpenStageFlag's length.
        LockContentsBuyStoreFlag = new bool[(int)DefineEnum.LockContents.Count];

        for (int countNum = 0; countNum < LockOpenStageFlag.Length; countNum++)
        {
            LockOpenStageFlag[countNum] = false;
            LockContentsBuyStoreFlag[countNum] = false;
        }

        // Unlike most dictionaries here, vCharUpGold is created empty. Reading a HeroStatType with
        // the indexer throws KeyNotFoundException until an entry is added.
        vCharUpGold = new Dictionary<DefineEnum.HeroStatType, CharUpGold>();

        vPackageHeroBuyBackupList = new List<PackageHeroBuytInfo>();
    }

    /// <summary>
    /// Creates each secured value and currency wrapper, then gives it a starting value, either
    /// through its Value property or through an assignment to a member of the class. Most counters
    /// start at 0. The exceptions are set explicitly below: total play time 1, wave 1, game speed
    /// 1.2, potion cost 3, gamble count 1, full tickets and hero levels 1.
    /// </summary>
    private void SecValueInitialize()
    {
        fLocalTime = new SecValueFloat();
        fPlayRewardTime = new SecValueFloat();
        PlayRewardTime = 0f;

        nTotalPlayLongTime = new SecValueInt64(5f);
        // Total play time starts at 1, not 0.
        TotalPlayLongTime = 1L;

        nNowWave = new SecValueInt32(5f);
        // The wave starts at 1. GameResetDataInit later divides the wave by 1000 to get the total
        // level, so wave 1 gives level 1.
        m_nNowWave = 1;

        sBestWave = new SecValueInt32(5f);

        sAccWave = new SecValueInt64(5f);

        // The four currency wrappers are created here without being given a value.
        sBlackGold = new HDGoods();
        sGold = new HDGoods();
        sMagicStone = new HDGoods();
        sRebirthPoint = new HDGoods();

        nMonsterKillScore = new SecValueInt32(5f);
        m_nMonsterKillScore = 0;

        sInfiniteMonKillScore = new SecValueInt64(5f);
        sInfiniteMonKillScore.Value = 0;

        sInfiniteMonKillBestScore = new SecValueInt64(5f);
        sInfiniteMonKillBestScore.Value = 0;

        sInfiniteMonKillCount = new SecValueInt64(5f);
        sInfiniteMonKillCount.Value = 0;

        sInfiniteMonKillBestCount = new SecValueInt64(5f);
        sInfiniteMonKillBestCount.Value = 0;

        sMailUniqueIndex = new SecValueInt32(5f);
        sMailUniqueIndex.Value = 0;

        //샘 몬스터 limit count
        nMonsterCreatedIndex = new SecValueInt32(5f);
        m_nMonsterCreatedIndex = 0;

        nMonsterAddCreatedCount = new SecValueInt32(5f);
        m_nMonsterAddCreatedCount = 0;

        nWaveInMaxMonsterCount = new SecValueInt32(5f);
        m_nWaveInMaxMonsterCount = 0;

        nWaveinDieMonsterCount = new SecValueInt32(5f);
        m_nWaveinDieMonsterCount = 0;

        nWaveInMaxGoldCount = new SecValueInt32(5f);
        m_nWaveInMaxGoldCount = 0;

        nWaveInMinGoldCount = new SecValueInt32(5f);
        m_nWaveInMinGoldCount = 0;

        nDeathAfterLiveCount = new SecValueInt32(5f);
        m_nDeathAfterLiveCount = 0;

        nTouchHealCount = new SecValueInt32(5f);
        m_nTouchHealCount = 0;

        nDeathCount = new SecValueInt32(5f);
        m_nDeathCount = 0;

        nSkillUseCount = new SecValueInt32(5f);
        m_nSkillUseCount = 0;

        nCharacterUpgradeCount = new SecValueInt32(5f);
        m_nCharacterUpgradeCount = 0;

        nSkillUpgradeCount = new SecValueInt32(5f);
        m_nSkillUpgradeCount = 0;

        nArtifactBuyFreeCount = new SecValueInt32(5f);
        ArtifactBuyFreeCount = 0;

        nArtifactBestBuyFreeCount = new SecValueInt32(5f);
        ArtifactBestBuyFreeCount = 0;

        nMonsterKillCount = new SecValueInt32(5f);
        m_nMonsterKillCount = 0;

        nGetItemCount = new SecValueInt32(5f);
        m_nGetItemCount = 0;

        nTreasureBoxGetCount = new SecValueInt32(5f);
        m_nTreasureBoxGetCount = 0;

        nWatchAdCount = new SecValueInt32(5f);
        m_nWatchAdCount = 0;

        nEquipmentUpgradeCount = new SecValueInt32(5f);
        m_nEquipmentUpgradeCount = 0;

        nAchievementCompleteCount = new SecValueInt32(5f);
        m_nAchievementCompleteCount = 0;

        fStoryGoldBonus = new SecValueFloat();
        m_fStoryGoldBonus = 0f;

        fGameSpeed = new HDModel.SecValueFloat();
        // The game speed and its backup both start at 1.2.
        GameSpeed = 1.2f;

        fGameSpeedBackup = new HDModel.SecValueFloat();
        GameSpeedBackup = 1.2f;

        nPosionUseMagicGold = new SecValueInt32(5f);
        // Starts at 3, the same value GameResetDataInit sets at every reset.
        PosionUseMagicGold = 3;

        // 보스스테이지 DPS업적을 위한 추가
        nBossStageStep = new HDModel.SecValueInt32(5f);
        BossStageStep = 0;

        nBossStageScore = new HDModel.SecValueInt64(5f);
        BossStageScore = 0;

        nNormalStageScore = new HDModel.SecValueInt64(5f);
        NormalStageScore = 0;

        sBuyTotalMagicStone = new SecValueInt64(5f);
        sBuyTotalMagicStone.Value = 0;

        sActionCount = new SecValueInt32(5f);
        sActionCount.Value = 0;

        sAbusingCount = new SecValueInt32(5f);
        sAbusingCount.Value = 0;

        nTotalLevel = new SecValueInt32(5f);
        // The total level starts at 1. Awake sets it to 1 again after this method returns.
        m_nTotalLevel = 1;

        nAccGold = new SecValueInt64(5f);
        m_nAccGold = 0;

        nAccMagicStone = new SecValueInt32(5f);
        m_nAccMagicStone = 0;

        nBuyAccMagicStone = new SecValueInt32(5f);
        m_nBuyAccMagicStone = 0;

        nFreeRevivalCount = new SecValueInt32(5f);
        m_nFreeRevivalCount = 0;

        nCreateWeapon1EquipTime = new SecValueFloat();
        CreateWeapon1EquipTime = 0f;

        nCreateWeapon2EquipTime = new SecValueFloat();
        CreateWeapon2EquipTime = 0f;

        nCreateArmorEquipTime = new SecValueFloat();
        CreateArmorEquipTime = 0f;

        nCreateHelmetEquipTime = new SecValueFloat();
        CreateHelmetEquipTime = 0f;

        nCreateTreasureTime = new SecValueFloat();
        CreateTreasureTime = 0f;

        sAccConquerorPoint = new SecValueInt64(5f);
        sAccConquerorPoint.Value = 0;

        nGambleCount = new SecValueInt32(5f);
        // The gamble count starts at 1, not 0.
        GambleCount = 1;

        sBossTicket = new HDGoods();
        // Boss, Infinite and Gold tickets start full, at their CommonHeader maximums.
        sBossTicket.Value = CommonHeader.BossTicketMax;

        sInfiniteTicket = new HDGoods();
        sInfiniteTicket.Value = CommonHeader.InfiniteTicketMax;

        sGoldTicket = new HDGoods();
        sGoldTicket.Value = CommonHeader.GoldTicketMax;

        sGoldStageGold = new SecValueInt64(5f);
        sGoldStageGold.Value = 0;

        // fFairyAttacker and fFairyHeal are not allocated here, so each must already have at least
        // four slots. Each slot gets its own SecValueFloat set to 0.
        for (int countNum = 0; countNum < 4; countNum++)
        {
            fFairyAttacker[countNum] = new SecValueFloat();
            fFairyAttacker[countNum].Value = 0f;
        }


        for (int countNum = 0; countNum < 4; countNum++)
        {
            fFairyHeal[countNum] = new SecValueFloat();
            fFairyHeal[countNum].Value = 0f;
        }

        vHeroLevel = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt32>();

        // Every HeroStatType starts at level 1, each with its own SecValueInt32.
        for (int statNum = 0; statNum < (int)DefineEnum.HeroStatType.Count; statNum++)
        {
            HDModel.SecValueInt32 tmpLevel = new HDModel.SecValueInt32(5f);
            tmpLevel.Value = 1;
            vHeroLevel.Add((DefineEnum.HeroStatType)statNum, tmpLevel);
        }

        sSkillStone = new Dictionary<DefineEnum.SkillType, HDModel.SecValueInt64>();

        // Skill, equipment and pet stones are created as one zeroed wrapper per enum value, so
        // stone lookups by any type find a key.
        for (int countNum = 0; countNum < (int)DefineEnum.SkillType.Count; ++countNum)
        {
            HDModel.SecValueInt64 tmpStone = new HDModel.SecValueInt64(5f);
            tmpStone.Value = 0;

            sSkillStone.Add((DefineEnum.SkillType)countNum, tmpStone);
        }

        sEquipStone = new Dictionary<DefineEnum.EquipType, HDGoods>();

        for (int countNum = 0; countNum < (int)DefineEnum.EquipType.Count; ++countNum)
        {
            HDModel.HDGoods tmpStone = new HDModel.HDGoods();
            tmpStone.Value = 0;

            sEquipStone.Add((DefineEnum.EquipType)countNum, tmpStone);
        }

        sPetStone = new Dictionary<DefineEnum.PetType, HDGoods>();

        for (int countNum = 0; countNum < (int)DefineEnum.PetType.Count; ++countNum)
        {
            HDModel.HDGoods tmpStone = new HDModel.HDGoods();
            tmpStone.Value = 0;

            sPetStone.Add((DefineEnum.PetType)countNum, tmpStone);
        }

        vCostumeStat = new Dictionary<CostumeStatType, SecValueFloat>();

        // Each costume stat starts at 0.
        for (int countNum = 0; countNum < (int)DefineEnum.CostumeStatType.Count; ++countNum)
        {
            HDModel.SecValueFloat tmpStat = new HDModel.SecValueFloat();
            tmpStat.Value = 0;

            vCostumeStat.Add((DefineEnum.CostumeStatType)countNum, tmpStat);
        }

        // The black-market reward values are created here without being given a value.
        BlackMarketSkillStone = new SecValueInt32(5f);
        BlackMarketGold = new SecValueInt32(5f);
        BlackMarketRebirthPoint = new SecValueInt64(5f);
        BlackMarketTicket = new SecValueInt32(5f);
    }


    

    // Use this for initialization
    void Start ()
    {
	}

    /// <summary>
    /// Resets per-run state for the current eGameMode. Boss and Gold share one branch, while
    /// Infinite and Single each have their own. All three branches zero the wave monster and gold
    /// counters, set the potion cost back to 3, delete pooled knives and super knives, set the hero
    /// to run and MOVE, remove every monster and recompute m_nTotalLevel. Any other eGameMode value
    /// matches no case and changes nothing.
    /// </summary>
    public void GameResetDataInit()
    {
        switch (eGameMode)
        {
            case GameMode.Boss:
            case GameMode.Gold:
                {
                    NotSaveFlag = false;

                    m_nMonsterCreatedIndex = 0;
                    m_nWaveInMaxMonsterCount = 0;
                    m_nWaveinDieMonsterCount = 0;
                    m_nWaveInMaxGoldCount = 0;
                    m_nWaveInMinGoldCount = 0;
                    PosionUseMagicGold = 3;
                    // Only the Boss/Gold branch zeroes BossStageScore.
                    BossStageScore = 0;

                    m_fWaveStartTime = 0f;

                    if (vKnifeStorage.size > 0)
                    {
                        // Calls Delete on each pooled knife, from index 0 up to the storage's
                        // size.
                        for (int countNum = 0; countNum < vKnifeStorage.size; countNum++)
                        {
                            vKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }

                    /* v2.0 add */
                    if (vSuperKnifeStorage.size > 0)
                    {
                        for (int countNum = 0; countNum < vSuperKnifeStorage.size; countNum++)
                        {
                            vSuperKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }   
             
                    // CommonSpeedSetting runs before the hero is set to running and MOVE.
                    CommonSpeedSetting();

                    mHeroObject.AnimationPlayRun();
                    mHeroObject.Stat.CharacterState = CharacterState.MOVE;

                    // The collider list is emptied first. Each monster then has DeleteObject
                    // called, and the manager list is cleared afterwards, so neither list keeps
                    // references to deleted monsters.
                    vMonsterColliderList.Clear();

                    for (int countNum = 0; countNum < MonsterManager.Count; countNum++)
                    {
                        MonsterManager[countNum].DeleteObject();
                    }

                    MonsterManager.Clear();

                    // The wave is divided by 1000 as a float and rounded up. Wave 1 gives 1 (0.001
                    // rounds up), wave 1000 gives 1, wave 1001 gives 2 and wave 2500 gives 3. A
                    // wave of 0 would give 0.
                    m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000f);
                    
                }
                break;

            case GameMode.Infinite:
                {
                    NotSaveFlag = false;

                    m_nMonsterCreatedIndex = 0;
                    m_nWaveInMaxMonsterCount = 0;
                    m_nWaveinDieMonsterCount = 0;
                    m_nWaveInMaxGoldCount = 0;
                    m_nWaveInMinGoldCount = 0;
                    PosionUseMagicGold = 3;

                    m_fWaveStartTime = 0f;

                    if (vKnifeStorage.size > 0)
                    {
                        for (int countNum = 0; countNum < vKnifeStorage.size; countNum++)
                        {
                            vKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }

                    /* v2.0 add */
                    if (vSuperKnifeStorage.size > 0)
                    {
                        for (int countNum = 0; countNum < vSuperKnifeStorage.size; countNum++)
                        {
                            vSuperKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }
                    
                    CommonSpeedSetting();

                    mHeroObject.AnimationPlayRun();
                    mHeroObject.Stat.CharacterState = CharacterState.MOVE;

                    vMonsterColliderList.Clear();

                    for(int countNum = 0; countNum < MonsterManager.Count; countNum++)
                    {
                        MonsterManager[countNum].DeleteObject();
                    }

                    MonsterManager.Clear();

                    bool upgradeflag = isUpgradePossible();

                    // Infinite and Single reset the five monster depth values from -0.2 up to 0.5,
                    // so MonsterZlayer needs at least five slots. The Boss/Gold branch leaves
                    // these values unchanged.
                    MonsterZlayer[0] = -0.2f;
                    MonsterZlayer[1] = -0.1f;
                    MonsterZlayer[2] = 0.3f;
                    MonsterZlayer[3] = 0.4f;
                    MonsterZlayer[4] = 0.5f;

                    m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000f);
                    
                }
                break;

            case GameMode.Single:
                {
                    NotSaveFlag = false;

                    m_nMonsterCreatedIndex = 0;
                    m_nWaveInMaxMonsterCount = 0;
                    m_nWaveinDieMonsterCount = 0;
                    m_nWaveInMaxGoldCount = 0;
                    m_nWaveInMinGoldCount = 0;
                    PosionUseMagicGold = 3;

                    // Single does the same work as the other branches in a different order: speed
                    // setup comes before the wave start time, and monsters are cleared before the
                    // knives are deleted.
                    CommonSpeedSetting();
                    m_fWaveStartTime = 0f;

                    mHeroObject.AnimationPlayRun();
                    mHeroObject.Stat.CharacterState = CharacterState.MOVE;

                    vMonsterColliderList.Clear();

                    for(int countNum = 0; countNum < MonsterManager.Count; countNum++)
                    {
                        MonsterManager[countNum].DeleteObject();
                    }

                    MonsterManager.Clear();

                    if (vKnifeStorage.size > 0)
                    {
                        for (int countNum = 0; countNum < vKnifeStorage.size; countNum++)
                        {
                            vKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }

                    /* v2.0 add */
                    if (vSuperKnifeStorage.size > 0)
                    {
                        for (int countNum = 0; countNum < vSuperKnifeStorage.size; countNum++)
                        {
                            vSuperKnifeStorage.GetStorageObject(countNum).Delete();
                        }
                    }
                    

                    bool upgradeflag = isUpgradePossible();

                    MonsterZlayer[0] = -0.2f;
                    MonsterZlayer[1] = -0.1f;
                    MonsterZlayer[2] = 0.3f;
                    MonsterZlayer[3] = 0.4f;
                    MonsterZlayer[4] = 0.5f;

                    m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000f);
                }
                break;

        }
    }

    /// <summary>
    /// Returns the cached monster skeleton asset for dataName, loading it on the first request. For
    /// example, "Slime" is loaded from "Spine/Monster2/Slime/Slime_SkeletonData". If Resources.Load
    /// finds nothing, null is cached under that name and returned on every later call without
    /// trying again.
    /// </summary>
    public Spine.Unity.SkeletonDataAsset GetSkeletonDataAsset(string dataName)
    {

        if (vSpineData.ContainsKey(dataName))
        {
            return vSpineData[dataName];

        }
        else
        {
            // skeletonDataString is shared by both getters, so it is emptied before each new path
            // is built.
            skeletonDataString.Remove(0, skeletonDataString.Length);
            skeletonDataString.Append("Spine/Monster2/");
            skeletonDataString.Append(dataName);
            skeletonDataString.Append("/");
            skeletonDataString.Append(dataName);
            skeletonDataString.Append("_SkeletonData");
            vSpineData.Add(dataName, (Spine.Unity.SkeletonDataAsset)Resources.Load(skeletonDataString.ToString()));

            return vSpineData[dataName];
        }
    }   

    /// <summary>
    /// Loads pet skeleton assets from "Spine/Fairy/&lt;name&gt;", with no subfolder or suffix. It
    /// shares vSpineData with the monster getter, and the cache is keyed only by name. If a pet and
    /// a monster use the same name, whichever asset was loaded first is returned for both.
    /// </summary>
    public Spine.Unity.SkeletonDataAsset GetPetSkeletonDataAsset(string dataName)
    {
        if(vSpineData.ContainsKey(dataName))
        {
            return vSpineData[dataName];
        }
        else
        {
            skeletonDataString.Remove(0, skeletonDataString.Length);
            skeletonDataString.Append("Spine/Fairy/");
            skeletonDataString.Append(dataName);

            vSpineData.Add(dataName, (Spine.Unity.SkeletonDataAsset)Resources.Load(skeletonDataString.ToString()));
            return vSpineData[dataName];
        }
    }
}
