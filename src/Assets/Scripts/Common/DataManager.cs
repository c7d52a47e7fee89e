/*
 * Holds the game's shared runtime state in one Unity component, reached through the lazily created
 * static instance property: currencies, wave and score counters, equipment and pet storage,
 * skills, store and black-market data, settings flags and object pools. Almost all of it sits in
 * public fields that other scripts read and write directly. Many counters live in SecValueInt32,
 * SecValueInt64 or SecValueFloat wrappers. Each matching property only forwards get and set to its
 * wrapper's Value, so the property and the field are two views of one value. The fairy accessor
 * methods do the same for two four-slot arrays indexed by FairyAbilityType.
 */
using DefineEnum;
using DefineStruct;
using HDModel;
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference, filled by the instance getter. It is private, so all access goes
    /// through that getter, which can find or create the component.
    /// </summary>
    private static DataManager _instance;
    /// <summary>
    /// Three label slots, fixed by the array size; each entry stays null until something assigns
    /// it.
    /// </summary>
    public HDLabel[] CountUILabel = new HDLabel[3];

    /// <summary>
    /// This field and every List, Dictionary, BetterList and HDStorageObject field below has no
    /// initializer. Each starts null, so code that reads one must run after it has been assigned.
    /// </summary>
    public List<MonsterObject> MonsterManager;
    public List<FairyInfo> vHealerFairyInfo;
    public List<FairyInfo> vAttackerFairyInfo;
    public List<FairyLevelData> vFairyLevelData;
    public List<FairyLevelInfo> vFairyLevelInfo;

    /// <summary>
    /// Spine skeleton assets keyed by string. The Dictionary indexer throws for a missing key, so
    /// an optional name needs TryGetValue or ContainsKey.
    /// </summary>
    public Dictionary<string, SkeletonDataAsset> vSpineData;
    public Dictionary<int, int> m_vMonsterDeathCountData;
    public List<HeroSkillData> m_vHeroSkillData;
    public List<DropItemInfo> m_vHeroItemData;

    public Dictionary<SkillType, SkillInfo> vSkillInfo;
    public Dictionary<SkillType, SkillInfo> vBackupSkillInfo;
    public Dictionary<StoreBuffType, BuffData> vBuffData;

    /// <summary>
    /// Both arrays have three slots, so an index valid for one is valid for the other. The ints
    /// start at 0 and the bools at false.
    /// </summary>
    public int[] m_vStoreBuffAddData = new int[3];
    public bool[] m_vStoreBuffActiveFlag = new bool[3];

    public List<ItemObject> m_vItemObjectList;
    public List<TicketObject> m_vTicketObjectList;

    public Dictionary<int, SkillUsedInfo> vSkillUsedInfo;
    public Dictionary<int, SkillUsedInfo> vInfiniteSkillUsedInfo;

    public Dictionary<ConquerorType, ConquerorData> m_vConquerorDataList;
    public Dictionary<ArtifactType, ArtifactInfo> mArtifactDataList;

    public Dictionary<int, int> vWorldBossStageData;
    public Dictionary<int, int> vGoldStageData;

    /// <summary>
    /// Hero levels per stat type are held in SecValueInt32 wrappers rather than plain ints,
    /// matching the wrapped counters further down.
    /// </summary>
    public Dictionary<HeroStatType, SecValueInt32> vHeroLevel;
    public Dictionary<CostumeStatType, SecValueFloat> vCostumeStat;

    public List<PackageHeroBuytInfo> vPackageHeroBuyBackupList;

    /// <summary>
    /// For each EquipType, the storage list can hold many items, while vEquipUseStorage holds one
    /// item and vEquipStorageSize holds one int. The pet dictionaries below repeat this layout
    /// keyed by PetType.
    /// </summary>
    public Dictionary<EquipType, List<EquipmentInfo>> vEquipStorage;
    public Dictionary<EquipType, EquipmentInfo> vEquipUseStorage;
    public Dictionary<EquipType, HDGoods> sEquipStone;
    public Dictionary<EquipType, int> vEquipStorageSize;
    public Dictionary<PetType, List<PetInfo>> vPetStorage;
    public Dictionary<PetType, PetInfo> vPetUseStorage;
    public Dictionary<PetType, HDGoods> sPetStone;
    public Dictionary<PetType, int> vPetStorageSize;
    /// <summary>
    /// Skill stones are counted per SkillType in SecValueInt64 wrappers, whereas the equipment and
    /// pet stones above use HDGoods.
    /// </summary>
    public Dictionary<SkillType, SecValueInt64> sSkillStone;

    public Dictionary<HeroStatType, CharUpGold> vCharUpGold;

    /// <summary>
    /// Declared without a size, so the array is null until assigned, unlike the fixed-size arrays
    /// above.
    /// </summary>
    public StoreBuffData[] m_vStoreBuffData;
    /// <summary>
    /// The SecValue fields from here on back the forwarding properties further down. For example,
    /// fLocalTime backs LocalTime and nNowWave backs m_nNowWave.
    /// </summary>
    public SecValueFloat fLocalTime;
    public float mTotalPlayTime;
    public SecValueInt64 nTotalPlayLongTime;
    public SecValueFloat fPlayRewardTime;
    public SecValueInt32 nNowWave;
    public SecValueInt64 sAccWave;
    public SecValueInt32 sBestWave;
    public SecValueInt32 nMonsterKillScore;
    public SecValueInt64 sInfiniteMonKillScore;
    public SecValueInt64 sInfiniteMonKillBestScore;
    public SecValueInt64 sInfiniteMonKillCount;
    public SecValueInt64 sInfiniteMonKillBestCount;
    public SecValueInt32 sMailUniqueIndex;

    public SecValueInt32 nMonsterCreatedIndex;
    public SecValueInt32 nMonsterAddCreatedCount;
    public SecValueInt32 nWaveInMaxMonsterCount;
    public SecValueInt32 nWaveinDieMonsterCount;
    public SecValueInt32 nWaveInMaxGoldCount;
    public SecValueInt32 nWaveInMinGoldCount;
    public SecValueInt32 nDeathAfterLiveCount;
    public SecValueInt32 nTouchHealCount;
    public SecValueInt32 nDeathCount;
    public SecValueInt32 nSkillUseCount;
    public SecValueInt32 nCharacterUpgradeCount;
    public SecValueInt32 nSkillUpgradeCount;
    public SecValueInt32 nArtifactBuyFreeCount;
    public SecValueInt32 nArtifactBestBuyFreeCount;
    /// <summary>
    /// Protected, unlike its neighbours, so outside code reaches this counter only through the
    /// public m_nMonsterKillCount property.
    /// </summary>
    protected SecValueInt32 nMonsterKillCount;
    public SecValueInt32 nGetItemCount;
    public SecValueInt32 nTreasureBoxGetCount;
    public SecValueInt32 nWatchAdCount;
    public SecValueInt32 nEquipmentUpgradeCount;
    public SecValueInt32 nAchievementCompleteCount;
    public SecValueFloat fStoryGoldBonus;
    public SecValueFloat fGameSpeed;
    public SecValueFloat fGameSpeedBackup;
    public SecValueInt32 nPosionUseMagicGold;
    public SecValueInt32 nBossStageStep;
    public SecValueInt64 nBossStageScore;
    public SecValueInt64 nNormalStageScore;
    public SecValueInt64 sGoldStageGold;
    public bool GameLoseTreasureBoxFlag;
    public float m_fWaveStartTime = 0;
    public bool PlayRewardAllCompleteFlag;
    public int NowPlayRewardIndex;
    public DateTime ServerRealTime;
    public bool ComebackRewardFlag;
    public bool mBackgroundCheck;
    public bool misPurchasing;

    public Vector2 ScreenSize;
    public Vector2 BottomSize;
    public HeroData mHeroData;
    public MonsterAttributeData mMonsterAttributeData;
    public MonsterUpgradeData mMonsterUpgradeData;
    public WaveLocalData mWaveData;
    public InfiniteWaveData mInfiniteWaveData;
    public GoldWaveData mGoldWaveData;
    public HeroUpgradeData mHeroUpgradeData;
    public HeroUpgradeData2 mHeroUpgradeData2;
    public EquipmentLocalData mEquipData;
    public AchievementData mAchievementData;
    public GoogleAchievData mGoogleAchievData;
    public SkillData mSkillData;
    public SkillUpdateData mSkillUpdateData;
    public CostumeData mCostumeData;
    public PlayRewardLocalData mPlayRewardData;
    public EquipmentOffsetLocalData mEquipmentOffsetData;
    public CostumeOffsetLocalData mCostumeOffsetLocalData;
    public WorldBossData mWorldBossData;
    public ConquerorLocalData mConquerorData;
    public ArtifactLocalData mArtifactData;
    public PetData mPetData;
    public StoreMagicStoneData mStoreMagicStoneData;
    public StoreItemData mStoreItemData;
    public StorePackageData mStorePackageData;
    public GPAchivementData mGPAchievementData;
    public DailyRewardData mDailyRewardData;

    public HeroObject mHeroObject;
    public int mUniqueIndex;
    public int mPetUniqueIndex;
    public long mHeroFixedCriPer;
    public bool mHeroIsCritical;

    public HeroFixedStat mHeroFixedStat;
    public HeroFixedStat mHeroAccStat;
    public long WorldBossMaxHp;
    public long WorldBossHp;
    public bool BlackMarketOpenningFlag;
    public long mSuperKnifeDamage;
    public SecValueInt64 sBuyTotalMagicStone;
    public SecValueInt32 sActionCount;
    public SecValueInt32 sAbusingCount;
    /// <summary>
    /// Currencies and tickets are HDGoods objects, a different type from the SecValue counters
    /// around them.
    /// </summary>
    public HDGoods sBlackGold;
    public HDGoods sGold;
    public HDGoods sMagicStone;
    public HDGoods sRebirthPoint;
    public HDGoods sBossTicket;
    public HDGoods sInfiniteTicket;
    public HDGoods sGoldTicket;
    public SecValueInt32 nTotalLevel;
    public SecValueInt64 nAccGold;
    public SecValueInt32 nAccMagicStone;
    public SecValueInt32 nBuyAccMagicStone;
    public SecValueInt32 nFreeRevivalCount;
    /// <summary>
    /// These timers have an n prefix but are typed SecValueFloat, so they hold floats, as their
    /// CreateWeapon1EquipTime-style properties show.
    /// </summary>
    public SecValueFloat nCreateWeapon1EquipTime;
    public SecValueFloat nCreateWeapon2EquipTime;
    public SecValueFloat nCreateArmorEquipTime;
    public SecValueFloat nCreateHelmetEquipTime;
    public SecValueFloat nCreateTreasureTime;
    public SecValueInt64 sAccConquerorPoint;
    public SecValueInt32 nGambleCount;
    public bool GoldTicketChargeFlag;
    /// <summary>
    /// Starts from CommonHeader.GoldTicketCreateTime, which is accessed through the type name and
    /// so is static or const. It is read once, when the component instance is constructed.
    /// </summary>
    public float GoldTicketTime = CommonHeader.GoldTicketCreateTime;

    public GameResultType m_eGameResultType;
    /// <summary>
    /// The state enums start at explicit values: GameState.None here, and GameTouchState.Start and
    /// GameTouchType.Push below.
    /// </summary>
    public GameState m_eGameState = GameState.None;
    public bool m_bChangeCharacterStatRefreshFlag;
    public bool m_bEquipCharacterStatRefreshFlag;
    public bool m_bEquipStatRefreshFlag;
    public bool m_bStoryShowFlag;
    public bool AutoSkillCheckFlag;
    public bool AutoAchievementFlag;
    public bool AutoCharacterStatUpgradeFlag;

    public bool NotSaveFlag;
    public int MonsterAttackNumber;
    public MonsterObject AttackMonsterTemp;
    public StoreBuffType m_eNowBuffType;

    public CommonHeader CH;
    public Transform CoinParent;
    public GameMain GM;
    public GameTouchState m_eGameTouchState = GameTouchState.Start;
    public GameTouchType m_eGameTouchType = GameTouchType.Push;
    public bool m_bHeroRevivalFlag;

    /// <summary>
    /// Four slots each, read and written only through FairyAttacker, addFairyAttacker, FairyHealer
    /// and addFairyHealer, using FairyAbilityType cast to int. An ability whose int value is 4 or
    /// more, or negative, falls outside these arrays and throws IndexOutOfRangeException.
    /// </summary>
    public SecValueFloat[] fFairyAttacker = new SecValueFloat[4];
    public SecValueFloat[] fFairyHeal = new SecValueFloat[4];
    /// <summary>
    /// Five values rising from 0.1 at index 0 to 0.5 at index 4, in steps of 0.1.
    /// </summary>
    public float[] MonsterZlayer = new float[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
    public int m_nBuyEquipCost = 10000;

    public ActiveTabType m_eActiveTabType;
    public bool AchievementPopFlag;
    public float fStoryNewButtonTime;
    public int WaveTestValue = 1;

    public int nReviewPopupActiveCount = 0;
    public bool bReviewPopupCompleteFlag = false;
    public bool bReviewPopupBackgroundFlag = false;
    public bool m_bGamePause;
    public string m_strToken;
    public bool m_GCMTokenCallbackFlag;
    /// <summary>
    /// Composite format string for one argument, with digit grouping and no decimals.
    /// String.Format(GoldFormat, 1234567) yields 1,234,567 under a culture whose group separator is
    /// a comma, and a value of 12.6 rounds to 13.
    /// </summary>
    private System.String GoldFormat = "{0:#,##0}";

    public int m_nFairyTipOrderIndex;
    public float m_fFiaryTipOpenTime;
    /// <summary>
    /// Fifteen float slots, all starting at 0.
    /// </summary>
    public float[] FairyTipTime = new float[15];

    public float PackagePopupActiveTimeCycle;
    public bool GaugeOnOffFlag;
    public bool m_bAttackButtonFlag;
    public bool m_bHealButtonFlag;
    public string mServerConfirmToken;
    public string mLoadConfirmToken;
    public bool m_bHideFlag;

    /// <summary>
    /// Thirteen flags, one per array slot, all starting false. The settings flags just below start
    /// true instead.
    /// </summary>
    public bool[] m_bTutorialProgress = new bool[13];
    public bool m_bBGMFlag = true;
    public bool m_bSoundFlag = true;
    public bool m_bPushNotificationFlag = true;
    public bool m_bFirstPlayFlag = true;
    public bool bSignFlag = false;

    public int BuffPopupDepth = 7;
    public GameObject[] CharacterCellObjects = new GameObject[6];
    /// <summary>
    /// Five DateTime slots. Each starts at DateTime.MinValue because that is the struct's default
    /// value.
    /// </summary>
    public System.DateTime[] AdLimitTimeDate = new System.DateTime[5];
    public HDCountryCode m_eCountryCode = HDCountryCode.None;
    public string UniqueID = string.Empty;
    public string mCountryCode = string.Empty;
    public string marketURL;
    private int m_nSaveBackupDataIndex;
    public bool m_bNowSavingFlag;

    public bool GoldBuyCompleteFlag;
    public bool PlayRewardGetFlag;
    public bool PerfectClearFlag = true;
    private int SaveBackupDataCount;
    public float ThrowingKnifeSize = 0.7f;
    public float SuperAttackKnifeSize = 1f;
    public int mHighRevivalWave = 1;
    public DefineEnum.SceneType mSceneState = DefineEnum.SceneType.None;
    /// <summary>
    /// Four positions, all starting at (0, 0).
    /// </summary>
    public Vector2[] HeroCurrentPosition = new Vector2[4];
    private bool LoadDataFileCompleteFlag;
    private long SaveDataFileVersion;
    public ArtifactType ChangeChoiceArtifactType = ArtifactType.None;
    public bool AdPlayFlag;
    public bool m_bBackupFileLoadFlag;
    public bool m_bPaidVersionFlag;
    public bool m_bMarketGoFlag;
    public int CoinNowIndex;

    public int nNowMissionIndex;
    public int nNowMissionCompleteValue;
    public bool CompleteMessageFlag;
    public bool CompleteSpecialMission50Flag;
    public long PerfectClearHP;
    public GameMode eGameMode;
    public GameMode ePrevGameMode;
    public int BossStageIndex;
    public int InfiniteWaveIndex;
    public int GoldStageIndex;
    public bool BossClearFlag;
    public float BossLimitNowTime;
    public NextEnum eNextState;
    public bool PurchaseFlag;
    public bool mInstalledStores;
    public MonsterPoolObject[] MonsterPoolArray;
    public int MonsterPoolIndex;
    public int HoldOnMonsterCount;
    public bool MissileDirection;
    public bool savingflag;
    public bool loadingflag;
    public bool DoubleAttackFlag;
    public bool AdmobLoadedFlag;
    public int mBestRanking;
    public int mNowRanking;
    public int mInfiniteBestRanking;
    public int mInfiniteNowRanking;
    public int mRevivalCount;
    public bool SuperAttackDevilFlag;
    public bool StoreCellRefresh;
    public bool mTodayRewardFlag;
    public float mAdPlayTime;
    public bool mCouponPopupTodayRewardUseFlag;
    public int NowUpStageCount;
    public bool ArtifactPopupRefreshFlag;
    public bool ArtifactChangeFlag;
    public ArtifactGradeType ChangeChoiceArtifactGradeType;
    public float CommonSpeed = 1;
    public float ArtifactSaleTime;
    public bool ArtifactSaleFlag;
    public bool PrebookFlag;
    public bool PrebookNetworkFlag;

    private bool isDash;
    public EquipType mNowViewEquipment;
    public PetType mNowViewPet;
    public bool mTouchBlockFlag;
    public float WaitHealTime;
    public CharStatUpType mCharStatUpType;
    public DateTime mLastSaveDateTime;
    public DateTime mLastGetBossTicketTime;
    public DateTime mLastGetInfiniteTicketTime;

    public DateTime mLastTreasureTime;

    public bool mInfiniteAutoCheckFlag;
    public int m_nInfiniteModeStep;
    public bool mAutoSkillFlag;

    public int mSelectExploreIndex;
    /// <summary>
    /// Three speeds, each starting at 300.
    /// </summary>
    public float[] mBackMapSpeed = new float[3] { 300, 300, 300 };
    public int mFairySuperAttack;
    public DateTime mBackgroundModeTime;
    public bool BatterySaveModeActiveFlag = true;
    public int BSMDieWaveBackup = -1;
    public EquipmentInfo BlackMarketNormalEquip;
    public EquipmentInfo BlackMarketBestEquip;
    public PetInfo BlackMarketPet;
    public SkillType BlackMarketSkillStoneType;
    public SecValueInt32 BlackMarketSkillStone;
    public SecValueInt32 BlackMarketGold;
    public SecValueInt64 BlackMarketRebirthPoint;
    public GameMode BlackMarketTicketType;
    public SecValueInt32 BlackMarketTicket;
    public ArtifactType BlackMarketArtifactType;
    public DateTime BlackMarketRefreshRemainTime;

    public EquipmentInfo mGambleEquipInfo;
    public PetInfo mGamblePetInfo;
    public ArtifactType mGambleArtifactInfo;

    public ConquerorType mBuyConquerorType;

    /// <summary>
    /// Created when the component is constructed, so unlike most reference fields here it is not
    /// null unless something reassigns it.
    /// </summary>
    public Model.Slack mSlack = new Model.Slack();

    public string mNickName;
    public RankingSendData mMyRankingInfo;
    public RankingType mNowRankingViewType;

    /// <summary>
    /// Uses BetterList rather than List, so its API follows that type, not
    /// System.Collections.Generic.
    /// </summary>
    public BetterList<MonsterObject> vMonsterColliderList;
    public Dictionary<int, BlackMarketPayInfo> vBlackMarketCostInfo;
    public Dictionary<int, bool> vBlackMarketBuyFlag;

    public bool IsAbusingUser;

    /// <summary>
    /// Both flag arrays are declared without a size and stay null until assigned.
    /// </summary>
    public bool[] LockOpenStageFlag;
    public bool[] LockContentsBuyStoreFlag;

	public bool GiveUpFlag;

    public Dictionary<AchievementType, AchievementInfo> vAchievementList;
    public Dictionary<int, ArtifactType> mGambleArtifactPackageList;

    public List<int> vMagicStoneStoreBuyCountList;

    public Dictionary<EquipType, EquipmentInfo> vGambleAllEquipInfo;
    public Dictionary<PetType, PetInfo> vGambleAllPetInfo;

    public List<int> vPackageStoreBuyCountList;

    public List<MailObject> vMailList;

    public Dictionary<int, long> vRankingRefreshLimitTime;
    public List<RankerPool> vRankPool;
    public List<int> vConquerorOrderList;
    public Dictionary<RankingType, int> vRankingTotalUserList;

    public bool mBatterySaveModeFlag;
    public float BatterySaveModeStartWaitTime;
    public BSMTimeType BatterySaveModeTimeType;

    /// <summary>
    /// One HDStorageObject per reusable object type. vCoinStorage and vBonusCoinStorage share the
    /// CoinObject type but are separate stores.
    /// </summary>
    public HDStorageObject<FireBallMissile> vFireBallMissileStorage;
    public HDStorageObject<ArcherArrowMissile> vArcherArrowStorage;
    public HDStorageObject<SuperKnifeObject> vSuperKnifeStorage;
    public HDStorageObject<CoinObject> vCoinStorage;
    public HDStorageObject<CoinObject> vBonusCoinStorage;
    public HDStorageObject<EquipObject> vEquipFlyStorage;
    public HDStorageObject<BlackGoldObject> vBlackGoldStorage;
    public HDStorageObject<TicketObject> vTicketStorage;
    public HDStorageObject<FlyBloodObject> vFlyBloodStorage;
    public HDStorageObject<KnifeObject> vKnifeStorage;
    public HDStorageObject<FireBombObject> vFireBombStorage;
    public HDStorageObject<IceBombObject> vIceBombStorage;
    public HDStorageObject<SubHeroMissileObject> vSubMissileStorage;

    public List<CostumeInfo> vCostumeInfo;

    public List<ExploreInfo> vExploreInfo;

    public long RebirthTotalCount;
    public long BlackMarketUseCount;
    public long AdsCompleteCount;
    public long AchievementTotalGetCount;
    public int mAttend28RewardGetCount;
    public DateTime mAttend28RewardLastGotDate;
    public bool mReviewFlag;

    public float PushSendTime;
    public bool mReviewGoFlag;
    private int MagicStoneSendLog = 1;


    public int TotalTimeSendLog = 1;
    /// <summary>
    /// Kept on the instance so repeated string building can reuse one buffer. Its contents persist
    /// between uses unless cleared.
    /// </summary>
    StringBuilder skeletonDataString = new StringBuilder();

    /// <summary>
    /// Lazy singleton accessor. It returns the cached component if there is one; otherwise one
    /// found among loaded objects; otherwise a new one on a fresh GameObject.
    /// </summary>
    public static DataManager instance
    {
        get
        {

            // Uses Unity's overloaded null check, so a component that has been destroyed also
            // counts as null and triggers a new search.
            if (_instance == null)
            {
                // FindObjectOfType scans loaded objects, so it only runs when the cache is empty.
                // A component found this way is not passed to DontDestroyOnLoad here.
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (_instance == null)
                {
                    // Fallback when no DataManager exists. The new GameObject is marked to survive
                    // scene loads before the component is added, and the field initializers above
                    // run as AddComponent creates it.
                    GameObject container = new GameObject("DataManager");
                    DontDestroyOnLoad(container);
                    _instance = container.AddComponent(typeof(DataManager)) as DataManager;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Like every wrapper-backed property after it, this forwards get and set straight to one
    /// field's Value, with no validation or clamping. For example, after nNowWave.Value = 5,
    /// reading m_nNowWave gives 5.
    /// </summary>
    public float LocalTime
    {
        get { return fLocalTime.Value; }
        set { fLocalTime.Value = value; }
    }

    public long TotalPlayLongTime
    {
        get { return nTotalPlayLongTime.Value; }
        set { nTotalPlayLongTime.Value = value; }
    }

    public float PlayRewardTime
    {
        get { return fPlayRewardTime.Value; }
        set { fPlayRewardTime.Value = value; }
    }

    public int m_nNowWave
    {
        get { return nNowWave.Value; }
        set { nNowWave.Value = value; }
    }

    public int m_nMonsterKillScore
    {
        get { return nMonsterKillScore.Value; }
        set { nMonsterKillScore.Value = value; }
    }


    public int m_nMonsterCreatedIndex
    {
        get { return nMonsterCreatedIndex.Value; }
        set { nMonsterCreatedIndex.Value = value; }
    }

    public int m_nMonsterAddCreatedCount
    {
        get { return nMonsterAddCreatedCount.Value; }
        set { nMonsterAddCreatedCount.Value = value; }
    }

    public int m_nWaveInMaxMonsterCount
    {
        get { return nWaveInMaxMonsterCount.Value; }
        set { nWaveInMaxMonsterCount.Value = value; }
    }

    public int m_nWaveinDieMonsterCount
    {
        get { return nWaveinDieMonsterCount.Value; }
        set { nWaveinDieMonsterCount.Value = value; }
    }

    public int m_nWaveInMaxGoldCount
    {
        get { return nWaveInMaxGoldCount.Value; }
        set { nWaveInMaxGoldCount.Value = value; }
    }

    public int m_nWaveInMinGoldCount
    {
        get { return nWaveInMinGoldCount.Value; }
        set { nWaveInMinGoldCount.Value = value; }
    }

    public int m_nDeathAfterLiveCount
    {
        get { return nDeathAfterLiveCount.Value; }
        set { nDeathAfterLiveCount.Value = value; }
    }

    public int m_nTouchHealCount
    {
        get { return nTouchHealCount.Value; }
        set { nTouchHealCount.Value = value; }
    }

    public int m_nDeathCount
    {
        get { return nDeathCount.Value; }
        set { nDeathCount.Value = value; }
    }

    public int m_nSkillUseCount
    {
        get { return nSkillUseCount.Value; }
        set { nSkillUseCount.Value = value; }
    }

    public int m_nCharacterUpgradeCount
    {
        get { return nCharacterUpgradeCount.Value; }
        set { nCharacterUpgradeCount.Value = value; }
    }

    public int m_nSkillUpgradeCount
    {
        get { return nSkillUpgradeCount.Value; }
        set { nSkillUpgradeCount.Value = value; }
    }

    public int ArtifactBuyFreeCount
    {
        get { return nArtifactBuyFreeCount.Value; }
        set { nArtifactBuyFreeCount.Value = value; }
    }

    public int ArtifactBestBuyFreeCount
    {
        get { return nArtifactBestBuyFreeCount.Value; }
        set { nArtifactBestBuyFreeCount.Value = value; }
    }

    /// <summary>
    /// Public route to the protected nMonsterKillCount wrapper. Reads and writes go through its
    /// Value just like the other counters.
    /// </summary>
    public int m_nMonsterKillCount
    {
        get { return nMonsterKillCount.Value; }
        set { nMonsterKillCount.Value = value; }
    }

    public int m_nGetItemCount
    {
        get { return nGetItemCount.Value; }
        set { nGetItemCount.Value = value; }
    }

    public int m_nTreasureBoxGetCount
    {
        get { return nTreasureBoxGetCount.Value; }
        set { nTreasureBoxGetCount.Value = value; }
    }

    public int m_nWatchAdCount
    {
        get { return nWatchAdCount.Value; }
        set { nWatchAdCount.Value = value; }
    }

    public int m_nEquipmentUpgradeCount
    {
        get { return nEquipmentUpgradeCount.Value; }
        set { nEquipmentUpgradeCount.Value = value; }
    }

    public int m_nAchievementCompleteCount
    {
        get { return nAchievementCompleteCount.Value; }
        set { nAchievementCompleteCount.Value = value; }
    }

    public float m_fStoryGoldBonus
    {
        get { return fStoryGoldBonus.Value; }
        set { fStoryGoldBonus.Value = value; }
    }

    /// <summary>
    /// GameSpeed and GameSpeedBackup wrap separate fields, so setting one never changes the other;
    /// any copying between them must be done by callers.
    /// </summary>
    public float GameSpeed
    {
        get { return fGameSpeed.Value; }
        set { fGameSpeed.Value = value; }
    }

    public float GameSpeedBackup
    {
        get { return fGameSpeedBackup.Value; }
        set { fGameSpeedBackup.Value = value; }
    }

    public int PosionUseMagicGold
    {
        get { return nPosionUseMagicGold.Value; }
        set { nPosionUseMagicGold.Value = value; }
    }

    public int BossStageStep
    {
        get { return nBossStageStep.Value; }
        set { nBossStageStep.Value = value; }
    }

    public long BossStageScore
    {
        get { return nBossStageScore.Value; }
        set { nBossStageScore.Value = value; }
    }

    public long NormalStageScore
    {
        get { return nNormalStageScore.Value; }
        set { nNormalStageScore.Value = value; }
    }

    public int m_nTotalLevel
    {
        get { return nTotalLevel.Value; }
        set { nTotalLevel.Value = value; }
    }

    public long m_nAccGold
    {
        get { return nAccGold.Value; }
        set { nAccGold.Value = value; }
    }

    public int m_nAccMagicStone
    {
        get { return nAccMagicStone.Value; }
        set { nAccMagicStone.Value = value; }
    }

    public int m_nBuyAccMagicStone
    {
        get { return nBuyAccMagicStone.Value; }
        set { nBuyAccMagicStone.Value = value; }
    }

    public int m_nFreeRevivalCount
    {
        get { return nFreeRevivalCount.Value; }
        set { nFreeRevivalCount.Value = value; }
    }

    public float CreateWeapon1EquipTime
    {
        get { return nCreateWeapon1EquipTime.Value; }
        set { nCreateWeapon1EquipTime.Value = value; }
    }

    public float CreateWeapon2EquipTime
    {
        get { return nCreateWeapon2EquipTime.Value; }
        set { nCreateWeapon2EquipTime.Value = value; }
    }

    public float CreateArmorEquipTime
    {
        get { return nCreateArmorEquipTime.Value; }
        set { nCreateArmorEquipTime.Value = value; }
    }

    public float CreateHelmetEquipTime
    {
        get { return nCreateHelmetEquipTime.Value; }
        set { nCreateHelmetEquipTime.Value = value; }
    }

    public float CreateTreasureTime
    {
        get { return nCreateTreasureTime.Value; }
        set { nCreateTreasureTime.Value = value; }
    }

    public int GambleCount
    {
        get { return nGambleCount.Value; }
        set { nGambleCount.Value = value; }
    }

    /// <summary>
    /// Reads the attacker value for one ability by casting the enum to an array index. With an
    /// ability whose int value is 2, it returns fFairyAttacker[2].Value.
    /// </summary>
    public float FairyAttacker(FairyAbilityType type)
    {
        return fFairyAttacker[(int)type].Value;
    }

    /// <summary>
    /// This overload takes a value and stores it, replacing the slot's current value rather than
    /// adding to it.
    /// </summary>
    public void FairyAttacker(FairyAbilityType type, float fValue)
    {
        fFairyAttacker[(int)type].Value = fValue;
    }

    /// <summary>
    /// Adds to the slot in one read-then-write through Value. A slot at 1.5 with fValue 0.25 ends
    /// at 1.75, and a negative fValue lowers it.
    /// </summary>
    public void addFairyAttacker(FairyAbilityType type, float fValue)
    {
        fFairyAttacker[(int)type].Value += fValue;
    }

    /// <summary>
    /// Mirrors FairyAttacker on the separate fFairyHeal array, under the same index range of 0 to
    /// 3.
    /// </summary>
    public float FairyHealer(FairyAbilityType type)
    {
        return fFairyHeal[(int)type].Value;
    }

    /// <summary>
    /// Replaces the healer slot's value outright, like the attacker setter overload.
    /// </summary>
    public void FairyHealer(FairyAbilityType type, float fValue)
    {
        fFairyHeal[(int)type].Value = fValue;
    }

    /// <summary>
    /// Increments the healer slot the same way addFairyAttacker does: 2.0 plus 0.5 leaves 2.5.
    /// </summary>
    public void addFairyHealer(FairyAbilityType type, float fValue)
    {
        fFairyHeal[(int)type].Value += fValue;
    }
}
