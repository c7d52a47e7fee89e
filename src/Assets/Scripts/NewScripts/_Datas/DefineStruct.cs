/*
 * Plain data classes for heroes, equipment, pets, rankings, shop costs and rewards. Classes with
 * SecValue fields create every wrapper in their constructor, so those fields are not null on a new
 * instance. Classes without a constructor leave references null and numbers at zero.
 */
using UnityEngine;
using System.Collections.Generic;

using HD.Patten;
using HDModel;

namespace DefineStruct
{
    /// <summary>
    /// No constructor, so a new instance has every number at zero, the unlock flag false and the
    /// enum at its zero value.
    /// </summary>
    public class ConquerorData
    {
        public DefineEnum.ConquerorType eConquerorType;

        public int nConquerorNowLevel;
        public int nConquerorEvolutionLevel;

        public float fConquerorAbility;
        public long nFixedAttack;

        public float nConquerorCoolTime;

        public bool bConquerorUnlockFlag;
    }

    public class ArtifactInfo
    {
        public int nLevel;
        public float fAbilityValue;
    }

    public class ArtifactAbilityData
    {
        public float mAbilityValue;
        public float mConditionValue;
    }

    public class DynamicFontData
    {
        public string text;
        public int size;
        public FontStyle style;
    }

    /// <summary>
    /// Holds a current and a fixed copy of both ability values.
    /// </summary>
    public class EquipmentInfo
    {
        public DefineEnum.EquipType Type;
        public int UniqueIndex;
        public int Tier;
        public int Grade;
        public bool Lock;

        public SecValueInt32 sLevel;
        public SecValueInt64 sAbility;
        public SecValueFloat sSpecialAbility;
        public SecValueInt64 sFixedAbility;
        public SecValueFloat sFixedSpecialAbility;


        /// <summary>
        /// Creates all five wrappers and sets each to zero; Type, Tier and Grade keep their default
        /// zero values.
        /// </summary>
        public EquipmentInfo()
        {
            sLevel = new SecValueInt32();
            sLevel.Value = 0;
            sAbility = new SecValueInt64();
            sAbility.Value = 0;
            sSpecialAbility = new SecValueFloat();
            sSpecialAbility.Value = 0;

            sFixedAbility = new SecValueInt64();
            sFixedAbility.Value = 0;
            sFixedSpecialAbility = new SecValueFloat();
            sFixedSpecialAbility.Value = 0;
        }
    }

    /// <summary>
    /// Both flags start false, the same as their defaults.
    /// </summary>
    public class CostumeInfo
    {
        public bool  bBuyFlag;
        public bool  bUseFlag;

        public CostumeInfo()
        {
            bBuyFlag = false;
            bUseFlag = false;
        }
    }

    public class ExploreInfo
    {
        public float nRemainTime;
        public bool bIsExplore;

        public SecValueInt32 sEquipGrade;
        public DefineEnum.ExploreType    eExploreType;

        /// <summary>
        /// Starts idle: no remaining time, not exploring and type None. sEquipGrade is created but
        /// given no explicit value.
        /// </summary>
        public ExploreInfo()
        {
            nRemainTime = 0;
            bIsExplore = false;
            eExploreType = DefineEnum.ExploreType.None;
            sEquipGrade = new SecValueInt32();
        }
    }

    public class PetInfo
    {
        public DefineEnum.PetType ePetType;
        public int UniqueIndex;
        public int nSpriteIndex;
        public int Grade;
        public bool Lock;

        public DefineEnum.SkillType SkillType;
        public DefineEnum.PetAbilityType eAbilityType;
        public SecValueInt32 sLevel;
        public SecValueInt64 sSkillLevel;
        public SecValueFloat sSpecialAbility;
        public SecValueInt64 sFixedsSkillLevel;
        public SecValueFloat sFixedSpecialAbility;


        /// <summary>
        /// Same pattern as EquipmentInfo: all five wrappers are created and set to zero, including
        /// fixed copies of skill level and special ability.
        /// </summary>
        public PetInfo()
        {
            sLevel = new SecValueInt32();
            sLevel.Value = 0;
            sSkillLevel = new SecValueInt64();
            sSkillLevel.Value = 0;
            sSpecialAbility = new SecValueFloat();
            sSpecialAbility.Value = 0;

            sFixedsSkillLevel = new SecValueInt64();
            sFixedsSkillLevel.Value = 0;
            sFixedSpecialAbility = new SecValueFloat();
            sFixedSpecialAbility.Value = 0;
        }

    }

    public class BlackMarketPayInfo
    {
        public DefineEnum.BlackMarketBuyType eBuyType;
        public SecValueInt32 sCost;

        /// <summary>
        /// Only the cost wrapper is created; eBuyType stays at the enum's zero value.
        /// </summary>
        public BlackMarketPayInfo()
        {
            sCost = new SecValueInt32();
            sCost.Value = 0;
        }
    }

    public class RankingData
    {
        public int nRankingValue;
        public string strNickName;
        public int nScore;
        public string strUUID;
    }

    /// <summary>
    /// mRankingData is not created here and stays null until something assigns it.
    /// </summary>
    public class RankerPool
    {
        public string strUUID;
        public string strNickName;

        public RankingSendData mRankingData;
    }

    public class RankingSendData
    {
        public int nPrevRanking;
        public int nNowRanking;
        public int nCostumeNumber;

        public Dictionary<DefineEnum.RankingType, long> vScoreList;
        public Dictionary<DefineEnum.RankingType, int> vPrevRankingList;
        public Dictionary<DefineEnum.RankingType, int> vNowRankingList;
        public Dictionary<DefineEnum.EquipType, EquipmentInfo> vEquipList;
        public Dictionary<DefineEnum.PetType, PetInfo> vPetList;
        public List<Vector2> vArtifactList;
        public List<ConquerorData> vConquerorList;

        /// <summary>
        /// Every collection is created empty so callers can add entries straight away.
        /// nCostumeNumber starts at -1 rather than 0.
        /// </summary>
        public RankingSendData()
        {
            nCostumeNumber = -1;

            vScoreList = new Dictionary<DefineEnum.RankingType, long>();
            vPrevRankingList = new Dictionary<DefineEnum.RankingType, int>();
            vNowRankingList = new Dictionary<DefineEnum.RankingType, int>();

            vEquipList = new Dictionary<DefineEnum.EquipType, EquipmentInfo>();
            vPetList = new Dictionary<DefineEnum.PetType, PetInfo>();

            vArtifactList = new List<Vector2>();
            vConquerorList = new List<ConquerorData>();
        }
    }

    /// <summary>
    /// Four precomputed upgrade prices, one per fixed upgrade mode, read by
    /// CharacterCellObject.Refresh. The field initializers create the wrappers before the
    /// constructor body sets them to zero.
    /// </summary>
    public class CharUpGold
    {
        public SecValueInt64 Up1 = new SecValueInt64();
        public SecValueInt64 Up5 = new SecValueInt64();
        public SecValueInt64 Up10 = new SecValueInt64();
        public SecValueInt64 Up20 = new SecValueInt64();

        public CharUpGold()
        {
            Up1.Value = 0;
            Up5.Value = 0;
            Up10.Value = 0;
            Up20.Value = 0;
        }
    }

    public class DailyRewardInfo
    {
        public SecValueInt32 ProductType;
        public SecValueInt64 ProductValue;

        /// <summary>
        /// ProductType is stored as a secured int rather than an enum; both values start at zero.
        /// </summary>
        public DailyRewardInfo()
        {
            ProductType = new SecValueInt32();
            ProductValue = new SecValueInt64();
            ProductType.Value = 0;
            ProductValue.Value = 0;
        }
    }

    public class PackageHeroBuytInfo
    {
        public DefineEnum.ConquerorType eBuyHeroType;
        public int nStar;
    }
}
