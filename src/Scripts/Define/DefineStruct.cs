/*
 * Plain data records for table rows and runtime info. Each struct only groups public fields and
 * has no methods or checks. As value types they are copied on assignment, but array, Dictionary
 * and Unity object fields inside a copy still point to the same instances. A default-initialized
 * record has zero numbers, null strings and references, and each enum field at value 0, for
 * example MonsterType.Normal rather than SmallDevils.
 */
using UnityEngine;
using System.Collections.Generic;

using HDModel;
using SAFE_PREFS;

namespace DefineStruct
{
	//업적 보상 정보
	public struct AchievementLocalData
	{
		/// <summary>
		/// This defaults to Gold, the 0 member of AchievementRewardType.
		/// </summary>
		public DefineEnum.AchievementRewardType eRewardType;
		public int nAchievementOrder;
		public int nRewardValue;
		public string strTitle;
		public string strComment;
		public int nRewardCondition;
	}

	//업적 보상 정보
	public struct AchievementTitleInfo
	{
		public int nIndex;
		public int nNeedAchievementCount;
		public string strText;
	}

	public struct ArtifactData {
		public string Name;
		public string Comment;
		public string PlusComment;
		public string SpriteName;
		public SecValueFloat sStartValue;
		public SecValueFloat sAccValue;
		public int nMaxLevel;
	}

	//캐릭터 스테이터스 강화비용
	public struct CharacterUpgradeGold
	{
		public int nLevelMax;
		/// <summary>
		/// This array reference is null until assigned, and a copied CharacterUpgradeGold shares
		/// the same array, so writes through either copy show in both.
		/// </summary>
		public SecValueInt64[] sHeroStatCost;
	}

	public struct ConquerorInfo
{
		public string strConquerorName;
		public string strConquerorAbilityText;
		public int nAbility;
		public int nAtt;
		public int nCriticalDmg;
		public float fCoolTime;
		public int nCriticalPer;
		public int nAttCount;
		public float fLevelToAbility;
		public float fLevelToAtt;
		public int nLevelToCost;
		public int nConquerorUnlockIndex;
		public int nConquerorUnlockLevel;
		public int nConquerorUnlockPoint;
		/// <summary>
		/// Both arrays are references shared by copies of ConquerorInfo, and a default instance
		/// leaves them null.
		/// </summary>
		public int[] nEvolutionPossibleLevel;
		public int[] nEvolutionCost;
	}
	public struct ConquerorUpgradeInfo {
		public DefineEnum.ConquerorType eConquerorType;
		public int nConquerorLevel;
		public int nNeedConquerorPoint;
		/// <summary>
		/// This is a float despite the n prefix, as is nConquerorCoolTime below, so fractional
		/// values are kept.
		/// </summary>
		public float nConquerorAbility;
		public float nConquerorCoolTime;
	}
	
	public struct CostumeLocalData
	{ 
		//String titleData(이름), texture2d(sprite값), att(HudleRewardInfo 값), 스페셜 속성(스킬 Unlock), 재화,가격
		public string strTitle;
		public string strSpriteName;
		public int nAtt;
		public int nHp;
		public int nDef;
		public int nCri;
		/// <summary>
		/// This defaults to CostumeSpecialType.Gold, and eCostumeBuyType below to
		/// CostumeBuyType.Magicstone, both 0 members.
		/// </summary>
		public DefineEnum.CostumeSpecialType eSpecialType;
		public int nSpecialValue;
		public DefineEnum.CostumeBuyType eCostumeBuyType;
		public int nCost;
	}	



	public struct EffectInfo
	{
		/// <summary>
		/// GameObject and Animator are Unity object references, so copies of EffectInfo point at
		/// the same scene objects.
		/// </summary>
		public GameObject EffectObject;
		public Animator EffectAnimator;
	}


	public struct EquipNameData
	{
		public DefineEnum.EquipType eType;
		public string strSpriteName;
		public string strName;
	}

	public struct EquipmentData
	{
		/// <summary>
		/// A default EquipmentData reads as EquipType.WeaponL (0).
		/// </summary>
		public DefineEnum.EquipType eType;
		public int nTier;
		public fMiniMax sBasicAbility;
		public fMiniMax sAccAbility;
		public fMiniMax sBasicSpecialAbility;
		public fMiniMax sAccSpecialAbility;
		public int nBasicDissValue;
		public int nAccDissValue;
		public int nBasicGradeUpPoint;
		public int nAccGradeUpPoint;
		public int nMaxLevel;
		public int nAccLevelUpPoint;
		public int nLevelAccAbility;//레벨 당 증가
	}

	public struct EquipmentDeactivateData
	{
		public int nIndex;
		public int nType;
		public int nOrder;
		public int nPlusValue;
	}

	public struct EquipmentOffsetData
	{
		/// <summary>
		/// This is typed EquipType despite the n prefix.
		/// </summary>
		public DefineEnum.EquipType nType;
		public string strEquipIamgeName;
		public Vector2 Offset;
		public float fSize;
	}


	public struct FairyLevelData
	{
		public int nIndex;
		public DefineEnum.FairyType nFairyType;
		public int nFairySkillType;
		public int nFairyLevel;
		public int nFairyPrice;
		public int nFairyAbility;
	}

	public struct FairyTip {
		public int nIndex;
		public string strTextCode;
	}

	/// <summary>
	/// This defaults to 0 by 0.
	/// </summary>
	public struct HDSize {
		public float Width;
		public float Height;
	}

	public struct HeroSkillInfo
	{
		public int nSkillIndex;
		public string strSkillName;
		public string strSkillText;
		public string strSkillNextText;
		public int nSkillType;
		public string strSkillUnlockText;
		public int nSkillUnlockType;
		public int nSkillUnlockCondition;
	}

	public struct HeroStat
	{
		public int nIndex;
		public int nLevelMax;
		/// <summary>
		/// Both dictionaries are null in a default HeroStat and must be created before entries are
		/// added. Copies of the struct share them.
		/// </summary>
		public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64> vStatInt;
		public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat> vStatFloat;
		public string strComment;
	}

	public struct HudleRewardInfo
	{
		public int nIndex;
		public DefineEnum.HudleRewardType eRewardType;
		/// <summary>
		/// This is a plain int amount despite the e prefix, and the kind of reward is given by
		/// eRewardType.
		/// </summary>
		public int eRewardValue;
	}

	public struct ItemStoreInfo {
		public DefineEnum.ItemStoreProductType eProductType;
		public string strTitle;
		public string strComment;
		public int nPaymentType;
		public int nCost;
		public int nRewardValue;
	}

	public struct M2
	{
		public int Min;
		public int Max;
	}


	public struct MagicStoneStoreInfo {
		public string strTitle;
		public string strComment;
		public int nRewardValue;
	}

	public struct PackageProductInfo{
		public int nPackageIndex;
		public DefineEnum.PackageProductType eProductType;
		/// <summary>
		/// This is a plain int amount despite the e prefix, paired with eProductType for the kind.
		/// </summary>
		public int eProductValue;
	}

	public struct PackageStoreInfo {
		public int nOrder;
		public int nPackageNumber;
		public int nInNumber;
		public string strTitle;
		public string strComment;
		public bool isInfinite;
		public DefineEnum.PackageProductType nGiveType;
		public int nLv;
		public int nGiveValue;
	}

	public struct PetLocalData
	{
		public DefineEnum.PetType eType;
		public int nSpriteType;
		public sMiniMax sAbilityValue;
		public sMiniMax sAbilityAccValue;
		public sMiniMax sSkillAbilityValue;
		public int nDisassambleValue;
		public int nDisassambleAccValue;
		public int nBasicGradeUpPoint;
		public int nAccGradeUpPoint;
		public int nMaxLevel;
		public int nAccLevelUpPoint;
		public int nLevelAccAbility;
	}

	public struct SkillUpgradeData
	{
		public int nSkillLevel;
		public int nSkillUpCost;
		/// <summary>
		/// This is a float, unlike the int cost and cool time beside it.
		/// </summary>
		public float nSkillAbility;
		public int nSkillCoolTime;
	}

	public struct StoreBuffInfo {
		public int nIndex;
		/// <summary>
		/// Ad is 0, so a default StoreBuffInfo reads as an Ad purchase.
		/// </summary>
		public DefineEnum.BuffBuyType nType;
		public int nPrice;
		public int nTime;
		public string strBuffName;
		public string strBuffText;
	}

	public struct WaveData
	{
		public int nMonLevel;
		/// <summary>
		/// This defaults to MonsterStrongType.Normal (0).
		/// </summary>
		public DefineEnum.MonsterStrongType eStrongType;
		public float fCreateTime;
	}

	public struct WorldBossMonsterInfo
	{
		public int nIndex;
		/// <summary>
		/// This defaults to MonsterType.Normal (0), not SmallDevils (-1).
		/// </summary>
		public DefineEnum.MonsterType eType;
		public int nLevel;
		public float fAttAcc;
		public float fHpAcc;
		public int nDef;
		public int nCt;
		public int nCtp;
		public int nDex;
		public float fMonsterScale;
		public string strPrefabName;
		public string strPrefabSkinName;
		public string strMissilePrefabName;
		public lMiniMax sGold;
		public lMiniMax sSkillStone;
		public int nMagicStonePer;
		public int nMagicStoneMax;
		public int nWaveLimit;
	}
}
