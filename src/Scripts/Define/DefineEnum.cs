/*
 * Declares the game's shared enumerations plus a few constant holders, all plain values with no
 * behaviour. Many enums start at 0 and end with a Max or MAX sentinel whose value equals the
 * member count, and Count or MAX aliases repeat that number so either spelling can size arrays or
 * bound loops. Many members are aliases that share another member's number. Such members compare
 * equal, cannot both label cases of one switch, and Enum.ToString may print either name. Several
 * enums near the end take their values from casts of other enums, so reordering those sources
 * shifts them too.
 */
using UnityEngine;

using HDModel;
using SAFE_PREFS;

namespace DefineEnum
{
	/// <summary>
	/// Gold is 0 and MagicStone is 1, so MAX is 2, the number of reward kinds.
	/// </summary>
	public enum AchievementRewardType
	{
		Gold = 0,
		MagicStone = 1,

		MAX
	}

	/// <summary>
	/// Twenty counters numbered 0 to 19 in declared order, so Max and its alias Count are both 20.
	/// Inserting a member renumbers everything after it and raises the count.
	/// </summary>
	public enum AchievementType
	{			
		MonsterKill,								//몬스터 마리수 (누적) 100,1000,2000,10000,20000,100000,마리
		CharacterUpgrade,					//업그레이드 횟수 (누적)) 100,1000,2000,10000,20000,100000,회
		WaveClear,									//웨이브 성공 횟수 (누적) 100,1000,2000,10000,20000,100000,회
		SkillUse,										//(1레벨짜리) 스킬 사용횟수 (누적) 100,1000,2000,10000,20000,100000,회
		SkillUpgrade,								//스킬 업그레이드 횟수 (누적) 100,1000,2000,10000,20000,100000,회
		LikeTreasure,								//보물칸을 클릭한 횟수 (누적) 100,1000,2000,10000,20000,100000,회
		TotalPlayTime,							//누적 플레이 시간 10,100,1000,10000,회
		GetTotalGold,								//자신의 업적 획득 업적 달성도 합산(업적플레이에서 사용) 100,1000,2000,10000,20000,100000,회
		GetItem,										//장비획득 (누적) (골드가 획득을 뺏… ) 100,1000,2000,10000,20000,100000,회
		EquipUpgrade,								//장비강화 (장비 강화 성공 횟수,사제는 별도) 100,1000,2000,10000,20000,100000,회
		EquipDisassamble,						//장비분해 (메인PRG에서 쓰는 것.) 100,1000,2000,10000,20000,100000,회
		PetUpgrade,									//펫 등급업(펫 segment상황당 1번해서 다 1로) 100,1000,2000,10000,20000,100000,회
		PetDisassamble,							//펫 분해, 100,1000,2000,10000,20000,100000,회
		BossDungeonPlayCount,				//보스던전 플레이 회수 100,1000,2000,10000,20000,100000,회
		RebirthCount,								//리버스 100,1000,2000,10000,20000,100000,회
		InfiniteDungeonPlayCount,		//인피니트 던전 플레이 회수 100,1000,2000,10000,20000,100000,회
		BuyArtifact,								//아티팩트 뽑기 100,1000,2000,10000,20000,100000,회																
		BuyMagicStone,							//마법석 구매 100,1000,2000,10000,20000,100000,회																
		WatchAD,										//광고 시청 100,1000,2000,10000,20000,100000,회																
		UseBlackMarket,							//암시장 이용 100,1000,2000,10000,20000,100000,회											
		Max,
		Count = Max,
	};

	/// <summary>
	/// There is no sentinel here. CharacterTabObjectOpen is another name for Character, both 0, and
	/// TabType.CHARACTER further down is cast from the same member.
	/// </summary>
	public enum ActiveTabType
	{
		Character = 0,
		Skill,
		Equipment,
		Store,
		Reborn,
		Pet,
		CharacterTabObjectOpen = Character,
	}

	/// <summary>
	/// Values are written out from 0 to 8 and Max is fixed at 9, so a new state needs Max raised by
	/// hand.
	/// </summary>
	public enum AdsResultType
	{
		None = 0,
		Success = 1,
		Failed = 2,
		Loading = 3,
		LoadAfterPlay = 4,
		Ready = 5,
		LoadingFailed = 6,
		Play = 7,
		Playing = 8,
		Max = 9,
	}

	/// <summary>
	/// None takes slot 0, so Max is 3 and counts None along with the two real ad types.
	/// </summary>
	public enum AdsType
	{
		None = 0,
		Admob = 1,
		UnityAds = 2,

		Max
	}

	public enum ArtifactGambleType
	{
		MagicStone = 0,
		BlackGold = 1,

		Max
	}

	/// <summary>
	/// C is 0 and SS is 4, so a higher grade always has a larger value, and Max is 5.
	/// </summary>
	public enum ArtifactGradeType
	{
		C = 0,
		B = 1,
		A = 2,
		S = 3,
		SS = 4,

		Max
	}

	/// <summary>
	/// Attack is declared after Max but equals Map (0), so it does not move Max, which stays 2.
	/// </summary>
	public enum ArtifactPurposeType
	{
		Map = 0,
		Attribute = 1,

		Max,
		Attack = Map,
	}

	/// <summary>
	/// None is -1, so the first real artifact is 0 and Max equals the 34 real members. The
	/// attribute entries follow AttributeType order in Normal/Boss pairs, so attribute a has Normal
	/// at 2a and Boss at 2a+1 (Fire = 1 gives 2 and 3). The map entries continue at 12 + 2n for map
	/// n (Map1Normal = 14, Map10Boss = 33). These relations hold only while both orders are kept.
	/// </summary>
	public enum ArtifactType
	{
		None = -1,

		NeutralNormalMonAttack,				//광역몬스터 피해 15% 감소
		NeutralBossMonAttack,					//보스몬스터 피해 15% 감소

		FireNormalMonAttack,					//광역 몬스터 피해 15% 감소
		FireBossMonAttack,						//보스 몬스터 피해 15% 감소

		WaterNormalMonAttack,					//광역 몬스터 피해 15% 감소
		WaterBossMonAttack,					//보스 몬스터 피해 15% 감소

		GrassNormalMonAttack,					//광역 몬스터 피해 15% 감소
		GrassBossMonAttack,					//보스 몬스터 피해 15% 감소

		ElectricNormalMonAttack,				//광역 몬스터 피해 15% 감소
		ElectricBossMonAttack,				//보스 몬스터 피해 15% 감소

		DarkNormalMonAttack,					//광역 몬스터 피해 15% 감소
		DarkBossMonAttack,						//보스 몬스터 피해 15% 감소

		LightNormalMonAttack,					//광역 몬스터 피해 15% 감소
		LightBossMonAttack,					//보스 몬스터 피해 15% 감소

		Map1NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map1BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map2NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map2BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map3NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map3BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map4NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map4BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map5NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map5BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map6NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map6BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map7NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map7BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map8NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map8BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map9NormalMonAttack,					//광역 몬스터 피해 15% 감소
		Map9BossMonAttack,					//보스 몬스터 피해 15% 감소

		Map10NormalMonAttack,				//광역 몬스터 피해 15% 감소
		Map10BossMonAttack,					//보스 몬스터 피해 15% 감소

		/// <summary>
		/// ARTIFACTTYPE_NUM and MAX are aliases of Max, so all three are 34.
		/// </summary>
		Max,
		ARTIFACTTYPE_NUM = Max,
		MAX = Max,
	}

	/// <summary>
	/// Seven values from 0 to 6 with no sentinel. The order matches the attribute pairs at the
	/// start of ArtifactType.
	/// </summary>
	public enum AttributeType
	{
		Neutral = 0,
		Fire = 1,
		Water = 2,
		Grass = 3,
		Electric = 4,
		Dark = 5,
		Light = 6
	}

	/// <summary>
	/// Values are positions 0 to 3, and the digit in a name is not its value (BSM_5Time is 3).
	/// </summary>
	public enum BSMTimeType
	{
		BSM_1Time = 0,
		BSM_2Time = 1,
		BSM_3Time = 2,
		BSM_5Time = 3,

		Max
	}

	public enum BackgroundType
	{
		Background1A = 0,
		Background1B = 1,

		Max
	}

	/// <summary>
	/// Implicit values run from Hero 0 to BrickBreaker 7, so Max is 8.
	/// </summary>
	public enum BannerType
	{
		Hero = 0,
		TapTown,
		Assassin,
		Zombie,
		SwordKnight,
		Farming,
		EvolutionHero,
		BrickBreaker,

		Max
	}

	public enum BlackMarketBuyType {
		BlackGold = 0,
		MagicStone = 1,

		Max,
	}

	public enum BuffBuyType {
		Ad = 0,
		Cash = 1,

		Max,
	}

	/// <summary>
	/// UpMax is an ordinary fifth option with value 4, not a count sentinel.
	/// </summary>
	public enum CharStatUpType
	{
		Up1 = 0,
		Up10 = 1,
		Up50 = 2,
		Up100 = 3,
		UpMax = 4
	}

	/// <summary>
	/// Implicit values run from NONE 0 to POISON 17, so MAX is 18. The upper-case and mixed-case
	/// names share this one numbering.
	/// </summary>
	public enum CharacterState
	{
		NONE,
		Run,			
		FlyReady,
		Flying,
		ATTACK,
		ATTACKING,
		SWORDATTACK,
		MOVE,
		STOP,
		POSSIBLE,
		IMPOSSIBLE,
		DYING,
		StopAndAttack,
		DIE,
		SHOWCEREMONY,
		SHOWCEREMONING,
		STUN,
		POISON,

		MAX,
	}

	public enum CoinAnimationState
	{
		None = 0,
		Normal = 1,
		GetAnimating = 2,
		Max = 3,
	}

	public enum CoinBoxState
	{
		None = 0,
		FadeIn = 1,
		FadeOut = 2,
	}

	public enum CoinGetType
	{
		None = 0,
		Achievement = 1,
		MagicStone = 2,
		Store = 3,
		TreasureBox = 4,
	}

	/// <summary>
	/// VoodooPriests is 0 and Warrior is 10, so Max and MAX are both 11.
	/// </summary>
	public enum ConquerorType
	{
	    VoodooPriests,
		Summoner,
		Merchant,
		ElfArcher,
		Necromancer,
		Knights,
		Rogue,
		Gunner,
		Magician,
		Angel,
		Warrior,
		Max,
		/// <summary>
		/// ALL is fixed at 4, the same number as Necromancer, so the two compare equal and ToString
		/// may print either name.
		/// </summary>
		ALL = 4,	// the cool-time slots the mode inits clear (GameMain.ConquerorSKillCoolTime)
		MAX = Max,
	}

	public enum CostumeBuyType
	{
		Magicstone = 0,
		Cash = 1,
		BlackGold = 2,

		Max
	}

	public enum CostumeSpecialType
	{
		Gold = 0,
		SkillStone = 1,
		EquipPowder = 2,
		PetPoint = 3,
		RebirthPoint = 4,
		BlackGold = 5,

		Max
	}

	/// <summary>
	/// Att to Cri take 0 to 3. The Special entries 4 to 9 follow CostumeSpecialType in the same
	/// order, each offset by 4 (SpecialGold = 0 + 4, SpecialBlackGold = 5 + 4 = 9).
	/// </summary>
	public enum CostumeStatType
	{
		Att = 0,
		Hp = 1,
		Def = 2,
		Cri = 3,
		SpecialGold = 4,
		SpecialSkillStone = 5,
		SpecialEquipPowder = 6,
		SpecialPetPoint = 7,
		SpecialRebirthPoint = 8,
		SpecialBlackGold = 9,

		Max,
		Count = Max,
	}

	/// <summary>
	/// MagicStone 0 through HelmetMaterial 10 give Max 11.
	/// </summary>
	public enum CouponProductType
	{
		MagicStone = 0,
		Gold = 1,
		AutoSkill = 2,
		AutoSwordAttack = 3,
		AutoHeal = 4,
		GameSpeed = 5,
		GoldAcc = 6,
		SwordMaterial = 7,
		ArmorMaterial = 8,
		ShieldMaterial = 9,
		HelmetMaterial = 10,
		
		Max,
	}

	public enum DPSAnimationType
	{
		None = 0,
		Ready = 1,
		ActiveDown = 2,
		Active = 3,
		Numbering = 4,
		DeActive = 5,
	}

	public enum EffectState
	{
		None = 0,
		Play = 1,
		Max = 2,
	}

	/// <summary>
	/// Values are written out from 0 to 64 and Max is spelled as 65, so adding an effect means
	/// bumping Max by hand.
	/// </summary>
	public enum EffectType
	{
		None = 0,
		DamageText = 1,
		MonsterFairyDamageText = 2,
		HeroDamageText = 3,
		HeroCriticalEffect = 4,
		HeroDoubleAttackEffect = 5,
		HeroDashEffect = 6,
		HeroCrashEffect = 7,
		ItemGetEffect = 8,
		HeroMissEffect = 9,
		MonsterMissEffect = 10,
		MonsterCriticalEffect = 11,
		MonsterFairyCriticalEffect = 12,
		HealText = 13,
		CriticalText = 14,
		RunDust = 15,
		TreeMissileEffect = 16,
		CactusMissileEffect = 17,
		SuccubusMissileEffect = 18,
		SkillSuperAttack = 19,
		SkillAttackSpeed = 20,
		SkillDefenceUp = 21,
		SkillCriticalUp = 22,
		SkillCriticalPercentUp = 23,
		SkillAreaOfEffectAttack = 24,
		SkillAreaOfEffectFreeze = 25,
		SkillAngryFairy = 26,
		SkillGoldGetUp = 27,
		HeroRevival = 28,
		MonsterSkill_Heal = 29,
		Poison = 30,
		MonsterShield = 31,
		MonsterRevival = 32,
		MonsterSuperAttack = 33,
		MonstesrSuicideBombing = 34,
		CharacterUpgradeEffect = 35,
		SkillUseButtonEffect = 36,
		EquipmentUpgrade = 37,
		PotionHeroEffect = 38,
		PotionButtonEffect = 39,
		SkillUseComment = 40,
		MonsterInvinchibleEffect = 41,
		MonsterSuperInvinchibleEffect = 42,
		CriticalParticle = 43,
		SkillUseStartEffect = 44,
		FreezeEffect = 45,
		KeyPress = 46,
		LevelUpEffect = 47,
		SkillUpEffect = 48,
		GameClearEffect = 49,
		BonusMissileEffect = 50,
		FireballEffect = 51,
		FairySuperEffect = 52,
		StatUpEffect = 53,
		BombEffect = 54,
		IceBombEffect = 55,
		HeroOpenEffect = 56,
		DashEffect = 57,
		CriticalEffect = 58,
		SwordSlash1 = 59,
		SwordSlash2 = 60,
		SwordSlash3 = 61,
		SwordSlash4 = 62,
		HealEffect = 63,
		SkillAttackUp = 64,

		Max = 65,
		/// <summary>
		/// Hit1 is an alias of SwordSlash1, both 59, and it leaves Max unchanged.
		/// </summary>
		Hit1 = SwordSlash1,
	}

	/// <summary>
	/// Each value is the star count minus one (ThreeStar = 2), and Max is 5.
	/// </summary>
	public enum EquipGradeType
	{
		OneStar = 0,
		TwoStar = 1,
		ThreeStar = 2,
		FourStar = 3,
		FiveStar = 4,

		Max
	}

	/// <summary>
	/// The slot order is WeaponL, Jacket, WeaponR, Head, Knife (0 to 4), with Max, Count and MAX
	/// all 5. Later enums copy this order at fixed offsets: StatUpdateType at 0, PackageProductType
	/// at 4, ItemStoreProductType at 6, and MailProductType's Point, Gamble and Direct groups at 5,
	/// 14 and 19.
	/// </summary>
	public enum EquipType
	{
		WeaponL = 0,
		Jacket = 1,
		WeaponR = 2,
		Head = 3,
		Knife = 4,
		Max,
		Count = Max,
		MAX = Max,
	}
	/// <summary>
	/// None takes 0, so MAX is 3.
	/// </summary>
	public enum EquipmentBuyPaymentType
	{
		None = 0,
		Gold = 1,
		MagicStone = 2,

		MAX,
	}

	/// <summary>
	/// This is a separate slot list. Head is 4 here but 3 in EquipType, so values cannot be cast
	/// between the two.
	/// </summary>
	public enum EquipmentType
	{
		Weapon = 0,
		Armor = 1,
		Shield = 2,
		Helmet = 3,
		Head = 4,

		MAX
	}

	public enum ExploreType
	{
		None = 0,
		Fast = 1,
		Normal = 2,
		Long = 3,
	}

	/// <summary>
	/// Members share values in pairs (1, 2, 3), so there are three distinct numbers and nothing is
	/// named 0. Max is 4 because it follows AutoAttack = 3, so a loop from 0 to Max visits an
	/// unnamed 0.
	/// </summary>
	public enum FairyAbilityType {
		AddHeal10Percent = 1,
		AddAttack10Percent = 1,
		Revival = 2,
		SwordCritical = 2,
		AutoHeal = 3,
		AutoAttack = 3,

		Max,
	}

	public enum FairyAnimationType
	{
		Attack = 0,
		Running = 1,
		Wait = 2,
		Dead = 3
	}

	public enum FairyState
	{
		Open = 0,
		Use = 1,
		Purchase = 2,

		Max
	}

	public enum FairyTipType
	{
		Equipment = 0,
		Story = 1,
		SkillUse = 2,
		Achievement = 3,
		Die1 = 4,
		Die2 = 5,
		AttackLevelUp = 6,
		DefLevelUp = 7,
		HpLevelUp = 8,
		DexLevelUp = 9,
		FairyAttackerLevelUp = 10,
		FairyHealerLevelUp = 11,
		SkillLevelUp = 12,
		StoreVisit = 13,
		TreasureOpen = 14,

		Max
	}
	public enum FairyType
	{
		Healer = 0,
		Attaker = 1,

		Max
	}

	public enum GambleType {
		EquipmentAll = 0,
		Equipment = 1,
		PetAll = 2,
		Pet = 3,
		Artifact = 4,

		Max,
	}

	/// <summary>
	/// GOLD 0, MAGICSTONE 1 and WAVE 2 give MAX 3, and CountUIType below is cast from the first
	/// two.
	/// </summary>
	public enum GameCountUIType
	{
		GOLD = 0,
		MAGICSTONE,
		WAVE,

		MAX
	}

	/// <summary>
	/// Normal and MainDungeon are aliases of Single (0). With no sentinel, there are four distinct
	/// values, 0 to 3.
	/// </summary>
	public enum GameMode
	{
		Single,
		Boss,
		Infinite,
		Gold,
		Normal = Single,
		MainDungeon = Single,
	}

	public enum GameNewButtonUIType
	{
		CHARACTER,
		SKILL,
		EQUIPMENT,
		Pet,
        ACHIEVEMENT,
		ARTIFACT,

		MAX
	}

	/// <summary>
	/// NONE 0 to TELEPORT 3 give MAX 4.
	/// </summary>
	public enum GameResultType
	{
		NONE,
		WIN,
		LOSE,
		TELEPORT,

		MAX
	}

	/// <summary>
	/// NONE to StartWait are 0 to 12 and MAX is 13. None, START and PAUSE, declared after MAX, all
	/// equal NONE, so a state holding PAUSE cannot be told apart from NONE or START.
	/// </summary>
	public enum GameState
	{
		NONE,
		PLAY,
		INIT,
		END,
		RESTART,
		WINCEREMONY,
		WINCEREMONING,
		LOSECEREMONY,
		WAIT,
		LoadingFadeIn,
		LoadingFadeOut,
		Result,
		StartWait,

		MAX,
		None = NONE,
		START = NONE,
		PAUSE = NONE,
	}

	/// <summary>
	/// Start is an alias of None (0), and Max is 3.
	/// </summary>
	public enum GameTouchState {
		None  = 0,
		Heal = 1,
		Attack = 2,

		Max,
		Start = None,
	}

	public enum GameTouchType {
		Normal = 0,
		Push = 1,
		Limit = 2,

		Max,
	}
	public enum GoogleCloudDataType {
		SaveData = 0,
		CSD = 1,
	}

	/// <summary>
	/// None is -1, so KR starts at 0 and MAX (5) counts the five codes. Korea, Global and end are
	/// aliases of KR, US and MAX.
	/// </summary>
	public enum HDCountryCode
	{
		None = -1,
		KR = 0,
		US = 1,
		JP = 2,
		CN = 3,
		TW = 4,

		MAX,
		Korea = KR,
		Global = US,
		end = MAX,
	}

	/// <summary>
	/// Att 0 to Recovery 5 give Max 6.
	/// </summary>
	public enum HeroSkillUnlockType
	{
		Att = 0,
		SwordAtt = 1,
		Hp = 2,
		Def = 3, 
		Critical = 4,
		Recovery = 5,
		Max,
	}

	/// <summary>
	/// The values run from 0 to 13. Base stats take 0 to 7, and the Knife and BigKnife groups
	/// repeat Att, CriDmg, CriPer at 8 to 10 and 11 to 13, so each BigKnife stat is its Knife stat
	/// plus 3. Max, Count and MAX are all 14.
	/// </summary>
	public enum HeroStatType
	{
		Att = 0,
		Hp = 1,
		Def = 2,
		Dex = 3,
		Heal = 4,
		CriDmg = 5,
		CriPer = 6,
		DoubleAtt = 7,
		KnifeAtt = 8,
		KnifeCriDmg = 9,
		KnifeCriPer = 10,
		BigKnifeAtt = 11,
		BigKnifeCriDmg = 12,
		BigKnifeCriPer = 13,

		Max,
		Count = Max,
		MAX = Max,
	}

	public enum HudleRewardType {
		Gold = 0,
		WeaponMaterial = 1,
		ArmorMaterial = 2,
		ShieldMaterial = 3,
		HelmetMaterial = 4,
		MagicStone = 5,

		Max,
	}

	/// <summary>
	/// WeaponL to Knife take 6 to 10, so each equals its EquipType value plus 6.
	/// </summary>
	public enum ItemStoreProductType {
		AutoSkillBuff = 0,
		Gold2XBuff = 1,
		BossTicket = 2,
		InfiniteTicket = 3,
		GoldTicket = 4,
		AllEquip = 5,
		WeaponL = 6,
		Jacket = 7,
		WeaponR = 8,
		Head = 9,
		Knife = 10,
		AllPet = 11,
		GroundPet = 12,
		FlyPet = 13,
		EquipmentBuff = 14,

		Max
	}

	public enum ListViewType
	{
		FairyAttacker = 0,
		FairyHealer = 1,
		CharacterStatTab = 2,
		CharacterStatTabGoldCheck = 3,
		SkillGoldCheck = 4,
		SkillUnlockCheck = 5,
		EquipmentAll = 6,
		EquipmentItemRefresh = 7,
		AchievementRefresh = 8,
		AchievementSolo = 9,
		Rune = 10,
		ConquerorRefresh = 11,
	}

	/// <summary>
	/// Max is written as 5 rather than left implicit.
	/// </summary>
	public enum LoadingState
	{
		None = 0,
		LoadScreenFadeIn = 1,
		Loading = 2,
		LoadScreenFadeOut = 3,
		Complete = 4,
		Max = 5,
	}

	/// <summary>
	/// Equipment 0 to Pet 5 give Max 6, which LockContents.Count copies.
	/// </summary>
	public enum LockOpenType
	{
		Equipment = 0,
		Skill = 1,
		Artifact = 2,
		Rebirth = 3,
		SpecialDungeon = 4,
		Pet = 5,

		Max
	}

	public enum LockType
	{
		CharacterTab = 0,
		SkillTab = 1,
		SkillUse = 2,
		EquipmentTab = 3,
		Posion = 4,
		AutoUpgrad = 5,
		AutoEquipment = 6,
	}
	/// <summary>
	/// None is 0 and PetAll is 44, so Max is 45. The equipment groups follow EquipType order, and
	/// SkillStoneN equals 25 + N (SkillStone1 = 26, SkillStone10 = 35).
	/// </summary>
	public enum MailProductType {
		None = 0, 
		Gold = 1,
		MagicStone = 2,
		BlackGold = 3,
		RebirthPoint = 4,

		EquipWLPoint = 5,
		EquipJPoint = 6,
		EquipWRPoint = 7,
		EquipHPoint = 8,
		EquipKPoint = 9,
		PetGPoint = 10,
		PetFPoint = 11,
		PetGGamble = 12,
		PetFGamble = 13,
		EquipWLGamble = 14,
		EquipJGamble = 15,
		EquipWRGamble = 16,
		EquipHGamble = 17,
		EquipKGamble = 18,

		EquipWLDirect = 19,
		EquipJDirect = 20,
		EquipWRDirect = 21,
		EquipHDirect = 22,
		EquipKDirect = 23,
		PetGDirect = 24,
		PetFDirect = 25,

		SkillStone1 = 26, 
		SkillStone2 = 27,
		SkillStone3 = 28,
		SkillStone4 = 29,
		SkillStone5 = 30,
		SkillStone6 = 31,
		SkillStone7 = 32,
		SkillStone8 = 33,
		SkillStone9 = 34,
		SkillStone10 = 35,

		BossTicket = 36,
		GoldTicket = 37,
		InfiniteTicket = 38,

		AutoSkillBuff = 39,
		GoldBuff = 40,
		EquipmentBuff = 41,

		Artifact = 42,

		EquipAll = 43,
		PetAll = 44,

		Max,
		/// <summary>
		/// Each alias after Max reuses the first member of a group, so none of them changes Max.
		/// </summary>
		EquipGrowStoneSword = EquipWLPoint,
		PetGrowStoneGold = PetGPoint,
		EquipGambleSword = EquipWLGamble,
		PetGambleGold = PetGGamble,
		EquipDirectSelectSword = EquipWLDirect,
		PetDirectSelectGold = PetGDirect,
		Skill01Stone = SkillStone1,
	}

	/// <summary>
	/// End is implicit and follows Complete, so it is 5.
	/// </summary>
	public enum MainLoadingState {
		None = 0, 
		Loading1 = 1,
		Loading2 = 2,
		Loading3 = 3,
		Complete = 4,
		End,
	}

	public enum MonsterMissileShapeType {
		LittleDevil = 0,
		Tree = 1,
		Cactus = 2,
		Archer = 3,
		Warrior = 4,
		Centaur = 5,
		LittleDragon = 6,
		DarkElf = 7,
		Succubus = 8,
		
		Max,
	}

	public enum MonsterMissileType {
		Arc = 0,
		Straight = 1,
		StraightYRandom = 2,

		Max,
	}


	public enum MonsterStrongType {
		Normal = 0,
		Good = 1,
		Better = 2,
		Best = 3,
	}

	/// <summary>
	/// SmallDevils is -1 while the similar SmallDevil is 20. MAX is 24, which counts only 0 to 23,
	/// so a 0-to-MAX loop skips -1.
	/// </summary>
	public enum MonsterType
	{
		SmallDevils = -1,
		Normal = 0,
		LongAttackArc = 1,
		LongAttackStraight = 2,
		GroundUp            = 3,
		SkyDown				= 4,
		DieWithFriendHeal   = 5,
		Poison              = 6,
		Stun				= 7,
		SwordMissileAbsorb  = 8,
		LongAttackYRandom   = 9,
		ShowNHide			= 10,
		Revival				= 11,
		Invinchible			= 12,
		Runner				= 13,
		SuperAttack			= 14,
		Escape				= 15,
		AngryMonster		= 16,
		EarthQuake			= 17,
		SuicideBombing		= 18,
		Healer				= 19,
		SmallDevil			= 20,
		EarthQuakeUpgrade	= 21,
		LongAttackSwordLock = 22,
		SwordClear			= 23,
		MAX                 = 24,
	}

	public enum MoveMethod {
		TimeBase = 0,
		PhysicsBase = 1,

		Max,
	}

	/// <summary>
	/// Max is written as 4, one past Error.
	/// </summary>
	public enum NextEnum {
		None = 0,
		GettingPath = 1,
		Complete = 2,
		Error = 3,
		Max = 4
	}

	public enum PackagePopupType {
		Pet = 0,
		Equip = 1,
		
		Max
	}

	/// <summary>
	/// WeaponL to Knife take 4 to 8, so each equals its EquipType value plus 4, and Max is 12.
	/// </summary>
	public enum PackageProductType {
		MagicStone = 0,
		Gold = 1,
		GroundPet = 2,
		FlyPet = 3,
		WeaponL = 4,
		Jacket = 5,
		WeaponR = 6,
		Head = 7,
		Knife = 8,
		AutoSkillBuff = 9,
		Gold2XBuff = 10,
		Artifact = 11,

		Max,
	}

	public enum PerfectSizeType
	{
		Width = 0,
		Height = 1,
		Long = 2,

		Max
	}

	/// <summary>
	/// Atk is an alias of Att (0), so Max stays 5.
	/// </summary>
	public enum PetAbilityType
	{
		Att = 0,
		Hp = 1,
		Def = 2,
		KnifeAtt = 3,
		BigKnifeAtt = 4,

		Max,
		Atk = Att,
	}

	/// <summary>
	/// Attacker is an alias of Grounder (0), and Max, Count and MAX are all 2.
	/// </summary>
	public enum PetType
	{
		Grounder = 0,
		Flyer = 1,

		Max,
		Attacker = Grounder,
		Count = Max,
		MAX = Max,
	}

	public enum PlayRewardType {
		Gold = 0,
		MagicStone = 1,
		BlackGold = 2,
		BuffAutoSkill = 3,
		BuffGold2X = 4,
		RebirthPoint = 5,
		BossTicket = 6,
		InfiniteTicket = 7,
		GoldTicket = 8,

		Max,
	}
	
	public enum PopupAddType
	{
		Overlap = 0,
		Push = 1,
		PrevDelete = 2,

		MAX
	}

	public enum PopupAnimationType
	{
		UpDown = 0,
		Scale1 = 1,
		Scale2 = 2,
		Left = 3,
		Right = 4,
		DownUp = 5,
		Toast = 6,
		BossToast = 7,

		MAX
	}

	public enum PopupStyle
	{
		Ok = 0,
		OKCancle = 1,
	}


	/// <summary>
	/// Values are written out from 0 to 40, and Max is implicit after PackagePopup, so it is 41.
	/// </summary>
	public enum PopupType
	{
		EquipInfoPopup						=	0,
		EquipDisassamblePopup				=	1,
		SelectPopup							=	2,
		PetInfoPopup						=	3,
		EvolutionPopup						=	4,
		RebornPopup							=	5,
		ArtifactPopup						=	6,
		ArtifactInfoPopup					=	7,
		WaveMovePopup						=	8,
		SpecialDungeonPopup					=	9,	
		BossStagePopup						=	10,
		BossResultPopup						=	11,
		InfinitePopup						=	12,
		InfiniteContinuePopup				=	13,
		GoldStagePopup						=	14,
		GoldStageResultPopup				=	15,
		ExplorePopup						=	16,
		ExploreSendPopup					=	17,
		AchievementPopup					=	18,
		PlayRewardPopup						=	19,
		GamblePopup							=	20,
		GamblePackagePopup					=	21,
		GambleEquipPopup					=	22,
		GamblePetPopup						=	23,
		ConquerorHeroBuyPopup				=	24,
		RankingPopup						=	25,
		RankingInfoPopup					=	26,
		PreferencePopup						=	27,
		CouponPopup							=	28,
		LanguagePopup						=	29,
		
		VocPopup							=	30,
		NicknameChangePopup					=	31,
		ExitPopup							=	32,
		PetDisassamblePopup					=	33,
		BannerPopup							=	34,
		MailPopup							=	35,
		PausePopup							=	36,
		ExplorePackPopup					=	37,
		EventPopup							=	38,
		ReviewPopup							=	39,
		PackagePopup						=	40,
		Max,
		
	}

	/// <summary>
	/// Single 0 to SingleAcc 5 give Max and Count 6.
	/// </summary>
	public enum RankingType {
		Single = 0,
		Boss = 1,
		Infinite = 2,
		Gold = 3,
		Rebirth = 4,
		SingleAcc = 5,
		
		Max,
		Count = Max,
	}

	public enum RuneType {
		Speed = 0,
		Critical = 1,
		Escape = 2,
		Attack = 3,
		Heal = 4,
		
		Max,
	}

	/// <summary>
	/// None is -1, so Title is 0, Game is 1 and Max is 2.
	/// </summary>
	public enum SceneType
	{
		None = -1,
		Title = 0,
		Game = 1,

		Max
	}

	public enum SkillCollTimeType
	{
		None = 0,
		SkillUsing = 1,
		SkillWaiting = 2,
		SkillAllWays = 3,
		End = 4,
		Max = 5,
	}
	
	public enum SkillState
	{
		None = 0,
		Lock = 1,
		Waiting = 2,
		Ready = 3,
		Active = 4,
		Remaining = 5,
		Max
	}
	
	/// <summary>
	/// WeakPointAttack 0 to FreezeBomb 9 give Max, Count and MAX 10.
	/// </summary>
	public enum SkillType
	{
		WeakPointAttack = 0,
		AttackUp = 1,
		Vomiting = 2,
		KnifeOfPierce = 3,
		KnifeOfAnger = 4,
		Steal = 5,
		FireBomb = 6,
		CriticalUp = 7,
		DexUp = 8,
		FreezeBomb = 9,
		
		Max,
		Count = Max,
		MAX = Max,
	}

	/// <summary>
	/// UseWait is implicit and follows CoolTimeWait, so it is 3.
	/// </summary>
	public enum SkillUseDataSaveState
	{
		NotUse = 0,
		Using = 1,
		CoolTimeWait = 2,
		UseWait,
	}

	public enum SocialType
	{
		GooglePlay = 0,
		GameCenter = 1,
		Facebook = 2,
		Kakao = 3,
	}

	/// <summary>
	/// WeaponL to Knife match the EquipType values 0 to 4, then GroundPet is 5 and FlyPet is 6.
	/// PetAtt and PetWeaponL are both aliases of GroundPet. There is no sentinel.
	/// </summary>
	public enum StatUpdateType {
		WeaponL = 0,
		Jacket = 1,
		WeaponR = 2,
		Head = 3,
		Knife = 4,
		GroundPet = 5,
		FlyPet = 6,
		PetAtt = GroundPet,
		PetWeaponL = GroundPet,
	}

	/// <summary>
	/// AutoSkill 0 to Equipment 2 give Max, Count and MAX 3.
	/// </summary>
	public enum StoreBuffType {
		AutoSkill = 0,
		Gold = 1,
		Equipment = 2,

		Max,
		Count = Max,
		MAX = Max,
	}

	public enum StorePackageType {
		NormalPackage = 0,
		SubHeroPackage = 1,
		BuffPackage = 2,
	}

	public enum StoreType
	{
		Cash = 0,
		Buff = 1,
		Equipment = 2,
		Gold = 3,
		Rune = 4,
		Ticket = 5,
		NewBuff = 6,
		Package = 7,
		Max,
	}

	public enum SubCharSkillState
	{
		None = 0,
		Appear = 1,
		Appeared = 2,
		Attack = 3,
		Attacking = 4,
		Disappear = 5,
		Max = 6,
	}

	/// <summary>
	/// Part2_1 to Part2_3 take 1 to 3, so the later parts sit two above their number (Part3 is 4,
	/// Part6 is 7), and WaveNLevelUp is N + 7 (Wave1LevelUp = 8).
	/// </summary>
	public enum TutorialType
	{
		Part1		= 0,
		Part2_1		= 1,
		Part2_2		= 2,
		Part2_3		= 3,
		Part3		= 4,
		Part4		= 5,
		Part5		= 6,
		Part6		= 7,
		Wave1LevelUp = 8,
		Wave2LevelUp = 9,
		Wave3LevelUp = 10,
		Wave4LevelUp = 11,
		Wave5LevelUp = 12,
		Wave6LevelUp = 13,
		NextStage	= 14,
	}

	public enum UIRefreshType
	{
		All = 0,
		Gold = 1,
		MagicStone = 2,
		Max = 3,
	}
	
	public enum UniqueSkillType
	{
		FireBall = 0,
		Arrow = 1,
		Max
	}

	public enum VerificationState {
		None = 0,
		UserToken = 1,
		RegistUUID = 2,
		RegistGuidePopupWait = 3,
		SignTry = 4,
		Signing = 5,
		SignGuidePopupWait = 6,
		/// <summary>
		/// NONE is an alias of None, both 0.
		/// </summary>
		NONE = None,
	}
	/// <summary>
	/// TITLE 0 to GOLD 4 give MAX 5. The mixed-case names after MAX are aliases, so each value has
	/// two names.
	/// </summary>
	public enum BGMSoundType
	{
		TITLE = 0,
		NORMAL,
		BOSS,
		INFINITE,
		GOLD,
		MAX,
		Title = TITLE,
		NormalStageInGame = NORMAL,
		BossStageInGame = BOSS,
		InfiniteBGM = INFINITE,
		GoldDungeonBGM = GOLD,
	};
	
	/// <summary>
	/// GameClear 0 to MissileDamage 15 give MAX 16. The aliases after MAX fold several names onto
	/// one value: DENY and MagicStone both equal Impossible (12), and Magic_00 equals ItemGet (5).
	/// </summary>
	public enum SoundType
	{
		GameClear = 0,
		StartCount,
		ButtonClick,
		Revival,
		Die,
		ItemGet,
		MonsterDamage1,
		MonsterDamage2,
		RewardGet,
		Upgrade,
		BackClick,
		PopupOpen,
		Impossible,
		EquipInstall,
		Rebirth,
		MissileDamage,
		MAX,
		CountDown = StartCount,
		OPEN_POPUP = PopupOpen,
		DENY = Impossible,
		EquipUpgradeStart = Upgrade,
		MagicStone = Impossible,
		ScanExplane = ButtonClick,
		Magic_00 = ItemGet,
	};

	/// <summary>
	/// Values are cast from SoundType, so BtnClick2 and BtnClick3 are both 2 (ButtonClick) and
	/// BtnClick4 is 12 (Impossible). Reordering SoundType changes them.
	/// </summary>
	public enum SoundStatus
	{
		BtnClick2 = (int)SoundType.ButtonClick,
		BtnClick3 = (int)SoundType.ButtonClick,
		BtnClick4 = (int)SoundType.Impossible,
	}

	public enum Sound_Kind
	{
		/// <summary>
		/// This is cast from SoundType.RewardGet, so it is 8.
		/// </summary>
		UI_Treasure_Open = (int)SoundType.RewardGet,
	}

	/// <summary>
	/// Holds typed HDCountryCode constants, so CountryCode.Korea fits wherever an HDCountryCode is
	/// expected. Korea and KOR both equal KR (0).
	/// </summary>
	public static class CountryCode
	{
		public const HDCountryCode Korea = HDCountryCode.KR;
		public const HDCountryCode KOR = HDCountryCode.KR;
	}

	public static class OptionMarketType
	{
		/// <summary>
		/// This equals BlackMarketBuyType.BlackGold (0).
		/// </summary>
		public const BlackMarketBuyType Black = BlackMarketBuyType.BlackGold;
	}

	/// <summary>
	/// None is 0 and Normal to Legend take 1 to 4, so a higher tier has a larger value. There is no
	/// sentinel.
	/// </summary>
	public enum EquipTierType
	{
		None = 0,
		Normal = 1,
		Rare = 2,
		Epic = 3,
		Legend = 4,
	}

	public enum NET_ERROR
	{
		OK = 0,
	}

	public enum TabType
	{
		/// <summary>
		/// This is cast from ActiveTabType.Character, so it is 0.
		/// </summary>
		CHARACTER = (int)ActiveTabType.Character,
	}

	public enum LockContents
	{
		/// <summary>
		/// This is cast from LockOpenType.Max, so it is 6 and follows any member added to
		/// LockOpenType.
		/// </summary>
		Count = (int)LockOpenType.Max,
	}

	public enum ConquerorLevelType
	{
		None = 0,
	}

	public enum CountUIType
	{
		/// <summary>
		/// These are cast from GameCountUIType, so Gold is 0 and Stone is 1.
		/// </summary>
		Gold = (int)GameCountUIType.GOLD,
		Stone = (int)GameCountUIType.MAGICSTONE,
	}

	public enum BackMapIndex
	{
		Ground = 2,
	}

	public enum SkillEffectType
	{
		MonsterCoin = 5,
	}
}

/// <summary>
/// This enum sits outside the DefineEnum namespace, so it is reachable without that using
/// directive. Its values are cast from SoundType: Upgrade 9 and Impossible 12.
/// </summary>
public enum SoundDataIndex
{
	SOUND_NAME_UPGRADE = (int)DefineEnum.SoundType.Upgrade,
	SOUND_NAME_NEGATIVE_SOUND = (int)DefineEnum.SoundType.Impossible,
}
