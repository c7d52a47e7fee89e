/*
 * Holds the game's costs, times, weights and display patterns in one place: instance fields are
 * read through the one shared object GetInstance returns, the rest statically by type. Static
 * fields initialize in the order declared, so commonURL is set before rURL appends to it. The
 * readonly arrays fix only the reference, so any code can still change an element for every
 * reader.
 */
using System;

//게임 전체에서 쓰는 상수 (비용, 시간, 확률, 제한, 출력 형식) 와 서버 주소
public class CommonHeader
{
	private static readonly CommonHeader mInstance = new CommonHeader();
	public static CommonHeader GetInstance() { return mInstance; }

	public string GameVersion = "1.0.0";
	public int AdBuffTime = 180;
	public float FairyAttackAccGoldPercent = 10f;
	public int RevivalMagicStoneCost = 30;

	//서버 주소: 환경 변수 GAMESERVER_URL (기본 http://127.0.0.1:8642/), 랭킹은 그 아래 rank
	public static readonly string commonURL = ServerURL();
	public static readonly string rURL = commonURL + "rank";
	public const string DeviceOS = "android";
	public const int RankNetworkVersion = 1;

	/// <summary>
	/// Runs once, when the class first initializes, so a later change to GAMESERVER_URL goes
	/// unseen. A value lacking a trailing slash gains one, so paths added after it, such as rank,
	/// join after a slash.
	/// </summary>
	static string ServerURL()
	{
		string url = Environment.GetEnvironmentVariable("GAMESERVER_URL");
		if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8642/";
		return url.EndsWith("/") ? url : url + "/";
	}

	//출력 형식
	public const string numberFormat = "{0:#,##0}";
	/// <summary>
	/// Same pattern as numberFormat: thousands are grouped and no decimals are kept, so 1234567.8
	/// prints as 1,234,568 where the culture's separator is a comma.
	/// </summary>
	public const string GoldFormat = "{0:#,##0}";
	public const string CharNumberFormat = "+{0:#,##0}";
	/// <summary>
	/// Keeps up to two decimals and drops trailing zeros: 1.5 prints as +1.5, 2 as +2, and 1.234 as
	/// +1.23.
	/// </summary>
	public const string CharFloatFormat = "+{0:0.##}";
	/// <summary>
	/// Both DPS patterns format argument {1}, so the value shown is the caller's second argument.
	/// The bracketed hex codes and [-] are NGUI color tags for green and red text.
	/// </summary>
	public const string DPSUpFormat = "[00FF00](▲{1:#,##0})[-]";
	public const string DPSDownFormat = "[FF0000](▼{1:#,##0})[-]";
	/// <summary>
	/// Each field pads to two digits, so 5 and 7 give 05:07. HourTimeFormat puts hours first, so 1,
	/// 2 and 3 give 01:02:03.
	/// </summary>
	public const string TimeFormat = "{0:00}:{1:00}";
	public const string HourTimeFormat = "{0:00}:{1:00}:{2:00}";

	//마법석 비용 (GambleCost, GambleSaleCost 는 DefineEnum.GambleType 순서)
	public static readonly int[] GambleCost = { 500, 100, 500, 100, 300 };
	/// <summary>
	/// Each sale price is 80% of the GambleCost entry at the same index: 500 to 400, 100 to 80, and
	/// 300 to 240. The paired constants below keep the same ratio.
	/// </summary>
	public static readonly int[] GambleSaleCost = { 400, 80, 400, 80, 240 };
	public const int GambleAllEquipCost = 500;
	public const int GambleAllEquipSaleCost = 400;
	public const int GambleAllPetCost = 500;
	public const int GambleAllPetSaleCost = 400;
	public const int ArtifactBuyCost = 300;
	public const int ArtifactBuySaleCost = 240;
	/// <summary>
	/// Ten artifacts at the single sale price: 10 × 240 = 2400.
	/// </summary>
	public const int ArtifactX10SaleCost = 2400;
	public const int ArtifactBuyBlackgoldCost = 100;
	public const int EquipChangeAbilityCost = 100;
	public const int EquipDisassambleCost = 20;
	public const int PetDisassambleCost = 20;
	public const int ConquerorSuperRewardCost = 200;
	public const int BMRefreshCost = 50;
	public const int PackageMagicstone1 = 1000;
	public const int PackageMagicstone2 = 3000;

	//보관함
	public const int mEquipStorageDefaultSize = 20;
	public const int mEquipStorageMaxSize = 50;
	public const int mEquipStorageSizeUpCost = 100;
	public const int mPetStorageDefaultSize = 20;
	public const int mPetStorageMaxSize = 50;
	public const int mPetStorageSizeUpCost = 100;

	//입장권 (초)
	public const int BossTicketMax = 5;
	public const int GoldTicketMax = 5;
	public const int InfiniteTicketMax = 5;
	public const int WorldBossUseTicket = 1;
	public const int GoldStageUseTicket = 1;
	public const int InfiniteUseTicket = 1;
	/// <summary>
	/// 600 seconds is ten minutes, and GoldTicketCreateTime holds the same span as a float.
	/// </summary>
	public const int BossTicketCreateTime = 600;
	public const float GoldTicketCreateTime = 600f;
	public const int InfiniteTicketCreateTime = 600;

	//해금 웨이브 (LockOpenStage 는 DefineEnum.LockOpenType 순서, SkillOpenLevel 은 SkillType 순서)
	public static readonly int[] LockOpenStage = { 5, 10, 30, 50, 20, 15 };
	public static readonly int[] SkillOpenLevel = { 1, 5, 10, 15, 20, 30, 40, 50, 60, 70 };
	public const int SpecialModeLimitWave = 20;
	public const int BossDungeonLimitWave = 20;
	public const int GoldDungeonLimitWave = 25;
	public const int InfiniteDungeonLimitWave = 30;
	public const int ExploreModeLimitWave = 40;
	public const int EquipLimitLv = 50;

	//시간 (초, RankingRefreshLimitTime 은 분)
	public static readonly float[] SkillUseRemainTime = { 30f, 60f, 60f, 90f, 90f, 120f, 60f, 60f, 90f, 60f };
	/// <summary>
	/// 1800 seconds is thirty minutes, the same for all three entries.
	/// </summary>
	public static readonly int[] BuffAdsRewardTime = { 1800, 1800, 1800 };
	/// <summary>
	/// Ten, thirty and sixty minutes: three entries, like the three rows of ExploreEquipGetCount.
	/// </summary>
	public static readonly float[] ExploreRemainTime = { 600f, 1800f, 3600f };
	/// <summary>
	/// 300 seconds is five minutes, and BMRefreshPossibleTime's 3600 seconds is one hour.
	/// </summary>
	public const int TreasureWaitTime = 300;
	public const int BMRefreshPossibleTime = 3600;
	public const int RankingRefreshLimitTime = 5;
	public const float InfomationRefreshTime = 60f;
	public const float BossLimitTime = 30f;
	public const float HealTime = 1f;
	public const float AutoKnifeTime = 1f;
	public const float Invincibility = 0.5f;
	public const float mFireBombRemainTime = 3f;
	public const float EquipWeapon1CreateTime = 60f;
	public const float EquipArmorCreateTime = 90f;
	public const float EquipWeapon2CreateTime = 120f;
	public const float EquipHelmetCreateTime = 150f;

	//장비 등급 확률 가중치 (DefineEnum.EquipTierType 순서) 와 드롭 확률 (%)
	public static readonly int[] NormalMonEquipDropTierPer = { 50, 30, 15, 4, 1 };
	/// <summary>
	/// Every tier-weight row in this group sums to 100, so each weight reads as a percentage. This
	/// row gives the last tier 3 of 100, and BMBestEquipDropTierPer gives the first two tiers none.
	/// </summary>
	public static readonly int[] BossMonEquipDropTierPer = { 20, 35, 30, 12, 3 };
	public static readonly int[] GambleEquipTierPer = { 30, 35, 25, 8, 2 };
	public static readonly int[] ExploreEquipTierPer = { 40, 30, 20, 8, 2 };
	public static readonly int[] BMNormalEquipDropTierPer = { 30, 35, 25, 8, 2 };
	public static readonly int[] BMBestEquipDropTierPer = { 0, 0, 40, 40, 20 };
	public const int NormalMonEquipDropPer = 5;
	public const float EquipmentBuffAcc = 2f;
	public const int CrazyMonsterPercent = 5;
	public const int DexUpSkillPer = 30;
	public const int mFreezePercent = 30;
	public const int GoldMagicStonePer = 30;

	//탐험: 종류별 (빠른, 보통, 긴) 획득 장비 수 최소, 최대
	public static readonly int[,] ExploreEquipGetCount = { { 1, 2 }, { 2, 4 }, { 3, 6 } };

	//암시장 (상품 8칸)
	public static readonly int[] BMBlackGoldBasicCost = { 50, 50, 50, 50, 100, 200, 100, 100 };
	/// <summary>
	/// Each of the eight BMBlackGoldBasicCost entries is ten times the entry here at the same slot,
	/// such as 200 against 20 in the sixth.
	/// </summary>
	public static readonly int[] BMBlackGoldCost = { 5, 5, 5, 5, 10, 20, 10, 10 };
	public static readonly int[] BMMagicStoneCost = { 100, 100, 100, 100, 200, 500, 200, 200 };
	public static readonly int[] BMTicketRef_BOSS = { 1, 3 };
	public static readonly int[] BMTicketRef_Gold = { 1, 3 };
	public static readonly int[] BMTicketRef_Infinite = { 1, 3 };

	//보상
	public const int TreasureMagicStoneValue = 10;
	public const int TreasureGoldAdSuccess = 10;
	public const int TreasureGoldAdFailed = 3;
	public const int GoldMagicStoneValue = 10;
	public const float GoldStageAcc = 1.5f;
	/// <summary>
	/// GoldStageStar equals BossStar and GoldStageStarReward equals BossStarReward, with three
	/// values each, so a change to one pair leaves the other as it was.
	/// </summary>
	public static readonly float[] GoldStageStar = { 0f, 0.5f, 1f };
	public static readonly float[] GoldStageStarReward = { 0.3f, 0.6f, 1f };
	public static readonly float[] BossStar = { 0f, 0.5f, 1f };
	public static readonly float[] BossStarReward = { 0.3f, 0.6f, 1f };
	public const int BossRewardAccValue = 2;
	public static readonly int[] InfiniteBlackGoldMinMax = { 5, 10 };
	public const int InfiniteBlackGoldAcc = 1;
	public const int InfiniteScoreAcc = 5;
	public const float EquipmentPayback = 0.8f;
	public const float PetPayback = 0.8f;

	//정복자 (ConquerorGradeUpValue 는 진화 단계별 능력 배수)
	public static readonly float[] ConquerorGradeUpValue = { 1f, 1.2f, 1.5f, 2f, 3f };
	public const int ConquerorAccWave = 10;
	public const int ConquerorMinPoint = 10;
	public const int ConquerorOddPoint = 1;
	public const int ConquerorEvenPoint = 2;
	public const int RebornWavePerPetGrade = 10;

	//전투
	public const int StagePerWorld = 50;
	public const int MonsterPoolMaxCount = 50;
	public const int GoldAccWaveToLevel = 5;
	public const int InfiniteAccWaveToLevel = 5;
	public const float MonMoveSpeed = 100f;
	public const float MonRunAniSpeed = 1f;
	public const float BossMonScaleAcc = 1.2f;
	public const float NormalDungeonBossAccATT = 1.5f;
	public const float NormalDungeonBossAccDEF = 1.5f;
	public const float NormalDungeonBossAccHP = 3f;
	public const float Normal10DungeonBossAccATT = 2f;
	public const float Normal10DungeonBossAccDEF = 2f;
	public const float Normal10DungeonBossAccHP = 5f;
	public const float DashAttackAcc = 2f;
	public const float ClearAfterSpeed = 2f;
	public const float HpDecreasingSpeed = 1f;
	public const int BombMinMonsterCount = 1;
	public const int FairySuperAttackMaxCount = 10;
	public static readonly float[] BackMapSpeed = { 100f, 200f, 300f };
	/// <summary>
	/// Ten rows of two strings: column 0 names Boss1 to Boss10 in row order, and column 1 holds
	/// default in every row.
	/// </summary>
	public static readonly string[,] BossPrefabName = {
		{ "Boss1", "default" }, { "Boss2", "default" }, { "Boss3", "default" }, { "Boss4", "default" }, { "Boss5", "default" },
		{ "Boss6", "default" }, { "Boss7", "default" }, { "Boss8", "default" }, { "Boss9", "default" }, { "Boss10", "default" } };
}
