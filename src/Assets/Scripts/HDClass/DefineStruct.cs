using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DefineStruct
{
    /// <summary>
    /// Plain int range with no bound checks, so nothing keeps Min at or below Max.
    /// </summary>
    public class MiniMax
    {
        public int Min;
        public int Max;
    }

    /// <summary>
    /// Int32 range stored in SecValueInt32. Both bounds are built with the same constructor
    /// argument, so a new instance never has null bounds.
    /// </summary>
    public class sMiniMax
    {
        public HDModel.SecValueInt32 Min;
        public HDModel.SecValueInt32 Max;
        public sMiniMax()
        {
            Min = new HDModel.SecValueInt32(5);
            Max = new HDModel.SecValueInt32(5);
        }
    }
    /// <summary>
    /// Int64 counterpart of sMiniMax. Both bounds are created in the constructor, so they are never
    /// null on a new instance.
    /// </summary>
    public class lMiniMax
    {
        public HDModel.SecValueInt64 Min;
        public HDModel.SecValueInt64 Max;
        public lMiniMax()
        {
            Min = new HDModel.SecValueInt64(5);
            Max = new HDModel.SecValueInt64(5);
        }
    }
    /// <summary>
    /// Float counterpart. Its bounds use the parameterless SecValueFloat constructor, unlike the
    /// int versions, which pass an argument.
    /// </summary>
    public class fMiniMax
    {
        public HDModel.SecValueFloat Min;
        public HDModel.SecValueFloat Max;
        public fMiniMax()
        {
            Min = new HDModel.SecValueFloat();
            Max = new HDModel.SecValueFloat();
        }
    }
    /// <summary>
    /// Fills both dictionaries with one entry per HeroStatType below Count. Indexing any such stat
    /// never throws KeyNotFoundException, but Count itself has no entry.
    /// </summary>
    public class HeroFixedStat
    {
        public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64> vStatInt;
        public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat> vStatFloat;
        public HeroFixedStat()
        {
            vStatInt = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64>();
            vStatFloat = new Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat>();

            // Casting i to the enum assumes the members run without gaps from 0 up to Count. For
            // example, a Count of 3 gives keys 0, 1 and 2 in each dictionary. Any member valued
            // above Count would be missing.
            for (int i = 0; i < (int)DefineEnum.HeroStatType.Count; i++)
            {
                // Every key gets its own instance, so changing one stat never touches another.
                HDModel.SecValueInt64 ValueInt64 = new HDModel.SecValueInt64(5);
                vStatInt.Add((DefineEnum.HeroStatType)i, ValueInt64);

                HDModel.SecValueFloat ValueFloat = new HDModel.SecValueFloat();
                vStatFloat.Add((DefineEnum.HeroStatType)i, ValueFloat);
            }
        }
    }

    /// <summary>
    /// Unlike HeroFixedStat, vStatInt is not created here and stays null until something assigns
    /// it.
    /// </summary>
    public class HeroUpgradeGoldData
    {
        public int nLevelMax;
        public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64> vStatInt;
    }


    /// <summary>
    /// [System.Serializable] lets Unity's serializer read and write these public fields.
    /// </summary>
    [System.Serializable]
    public class MonsterStat
    {
        public int nIndex;                                      //인덱스
        public DefineEnum.MonsterType eType;                    //몬스터 종류
        public DefineEnum.AttributeType eAttributeType;         //몬스터 속성
        public long nAtt;                                       //몬스터 공격력
        public float fAttSpeed;                                 //몬스터 공격 속도
        public float fCoolTime;
        public long nHp;                                        //몬스터 체력
        public int nDef;                                        //몬스터 방어력
        public int nCtp;                                        //치명타 확률 (치명타 로딩 한칸의 퍼센트)
        public int nCt;                                         //치명타 피해 (공격력의 몇 % 인지)
        public int nDex;                                        //회피율
        public float nMove;                                     //몬스터 이동 속도
        public float nMoveAniSpeed;                             //이동 애니메이션 속도(안쓸듯?)
        public int nDropItemIndex;                              //드랍 아이템 인덱스(안쓸듯?)
        public int nDropItemCount;                              //드랍 아이템 갯수(안쓸듯?)
        public int nDropItemPercent;                            //드랍 아이템 확률(안쓸듯?)
        public int nGoldMin;                                    //드랍 금액 최소치(100% 일반, 보스는 740%) 골드링 영웅 보유시 x프로 가산
        public int nGoldMax;                                    //드랍 금액 최대치(100% 일반, 보스는 740%) 골드링 영웅 보유시 x프로 가산
        public int nShowMin;
        public int nShowMax;

        public float fMonsterScale;                             //몬스터 크기
        public string strMonsterName;                           //몬스터 이름(엑셀상)
        public string strPrefabName;                            //몬스터 프리팹 명칭
        public string strPrefabSkinName;                        //몬스터 스킨 명칭
        public string strMissilePrefabName;                     //몬스터 미사일 명칭
        public string strComment;                               //?주석? 설명?
        public string strMonsterMent;                           //몬스터 자체 대사
        public string strHeroMent;                              //영웅 대사
        public float AttRevisionValue;                          //공격력 관리용 수치(웨이브 기준으로 10 단위로 증가하는 수치)
        public float HpRevisionValue;                           //체력 관리용 수치(에너미 최대 에너지의 100% 기준으로 +- 몇%인지)
        public float GoldRevisionValue;                         //드랍되는 골드량 관리용 수치(웨이브 기준으로 10 단위로 증가하는 수치 50% 적용됨, 보스의 경우 이동속도가 30) 
    }

    //몬스터 진화시 필요한 스탯 수치
    public class MonUpgradeData
    {
        public int nLevel;
        public DefineEnum.MonsterType eMonType;
        /// <summary>
        /// vStatInt, vStatFloat and sGold are not created by this class, so they stay null until
        /// assigned.
        /// </summary>
        public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueInt64> vStatInt;
        public Dictionary<DefineEnum.HeroStatType, HDModel.SecValueFloat> vStatFloat;
        public fMiniMax sGold;
        public float AttRevision;
        public float HpRevision;
    }

    //몬스터 속성 데이터
    public class MonAttributeData
    {
        public float fMonSize;                                  //몬스터 크기
        public DefineEnum.AttributeType eAttributeType;         //몬스터 속성
        public string strMonName;                               //몬스터 명칭(엑셀 상)
        public string strMonPrefab;                             //몬스터 프리팹 명칭(엑셀 상)
        public string strMonSkin;                               //몬스터 스킨 명칭(엑셀 상)
        public string strMissile;                               //몬스터 미사일 스킨 명칭(엑셀 상)
        public int nWorld;                                      //몬스터 등장 월드
        public int nWave;                                       //몬스터 등장 웨이브
    }

    //업적 상세 정보 리스트 클래스
    public class AchievementInfo
    {
        public int nOrder;                                      //인덱스
        public long nNowCompleteCount;                          //현재 해금 수치(특정 횟수/재화량/퍼센테이지 등 데이터 형식에 따라 다름)
        public bool bCompletePop;                               //완료 팝업 호출 했는지 확인하는 변수
    }

    //업적 종류 리스트 클래스
    [System.Serializable]
    public class GPAchievementInfo
    {
        public int nIndex;                                      //인덱스
        public DefineEnum.AchievementType eType;                //업적 종류
        public string strCode;                                  //구글 플레이 코드
        public string striOSCode;                               //iOS 코드
        public int nRewardCondition;                            //업적 해금 조건 (특정 횟수/재화량/퍼센테이지 등 데이터 형식에 따라 다름)
        public bool bCompleteFlag;                              //해금 정보
    }

    [System.Serializable]
    //스토리 리스트 클래스
    public class StoryInfo
    {
        public int nIndex;                                      //인덱스
        public int[] nWantedIndex;                              //특정 몬스터 인덱스
        public int nWantedMaxCount;                             //특정 몬스터 처치 횟수 목표 달성량
        public int nWantedNowCount;                             //특정 몬스터 처치 횟수 현재 달성량
        public int nBonusGold;                                  //보상 금액
        public int nScenarioIndex;                              //시나리오 파일 순서
        public int nWorldIndex;                                 //진행되는 월드 인덱스
        public string strTitleText;                             //제목
        public string strText;                                  //시나리오
        public string strQuestText;                             //퀘스트 내용
        public string strProgression;                           //퀘스트 진행사항
        public bool bCompleteFlag;                              //퀘스트 완료 유무
        public bool bStoryScenePlayFlag;                        //스킵했는지 스토리 연출까지 보고 진행한지 확인
        public int nPortrait;                                   //영웅 초상화 유무
    }

    //몬스터 사망 카운트 정보 클래스
    public class MonsterDeathCountInfo
    {
        public int nMonsterIndex;                               //몬스터 인덱스
        public int nDeathCount;                                 //몬스터 처치 횟수
    }

    //스킬 정보 클래스
    public class SkillInfo
    {
        public DefineEnum.SkillState eState;                    //스킬의 상태 정보
        public HDModel.SecValueInt32 sNowLevel;                 //스킬의 레벨
        public float fNowCoolTime;                              //스킬의 쿨타임 수치
    }

    public class HeroSkillData
    {
        public int nIndex;
        public int nSkillLevel;                                 //스킬 레벨
        public int nSkillUpCost;                                //업그레이드 비용
        public float fSkillAbility;                             //스킬 능력(스킬별 상이)
        public int nSkillCoolTime;                              //스킬 쿨타임
        public bool bSkillUnlockStateFlag;                      //스킬 해금 여부
        public int nSkillUnlockType;                            //해금 조건 타입
        public int nUnlockCount;                                //해금 조건 횟수
    }

    //드랍아이템 정보 클래스
    public class DropItemInfo
    {
        public int nIndex;                                      //아이템 인덱스
        public string strItemName;                              //아이템 이름
        public string strItemText;                              //아이템 설명
        public int nItemCount;                                  //아이템 갯수
    }

    // Store의 Buff에 Time과 Buff UseFlag을 통합하기 위해 새로 생성
    public class StoreBuffData
    {
        /// <summary>
        /// Pairs the remaining time with the in-use flag. A new instance starts unused.
        /// </summary>
        public float fTime;
        public bool bUseFlag = false;
    }
    //소모 버프 정보 클래스
    public class BuffData
    {
        public long longTime;                                   //버프 만료기간
        public float fTime;                                           //버프 남은 시간
        public bool bUseFlag;                                   //버프 사용여부
    }

    // 요정 정보
    public class FairyInfo
    {
        public int nIndex;                                      //인덱스
        public DefineEnum.FairyType nFairyType;                 //요정 종류
        public int nFairyIndex;                                 //요정 인덱스
        public int nFairySkillType;                             //요정 스킬 타입
        public string strName;                                  //요정 이름
        public string strSkillComment;                          //요정 스킬 설명
        public int nFairyPrice;                                 //요정 구매 가격
        public DefineEnum.FairyState ePurchaseState = DefineEnum.FairyState.Purchase;  //요정 구매, 진화 상태 (USE,PAUSE,PURCHASE,EVOLUTION,FINISH - 언락,정지,잠금,진화,완료)
    }

    ///요정 레벨 정보
    public class FairyLevelInfo
    {
        public DefineEnum.FairyType nFiaryType;                 //요정 종류
        public int nFiarySkillType;                             //요정 스킬 타입
        public int nFairyNowLevel;                              //요정 현재 레벨
    }

    //일일 소모성 재화 보상 정보 리스트 클래스
    public class PlayRewardData
    {
        public int nIndex;                                      //보상 인덱스
        public int nPlayTime;                                   //보상 지급 시간 기준(분 단위)
        public DefineEnum.PlayRewardType eRewardType;           //보상 종류
        public int nRewardCount;                                //보상 수량
        public bool bRewardCompleteFlag = false;                //보상 수령 완료 유무
    }

    //쿠폰 정보 클래스
    public class couponObject
    {
        public string strCouponText;                            //쿠폰 이름
        public System.DateTime dateTimeLimit;                   //유효기간
        public DefineEnum.CouponProductType ProductType;        //상품종류
        public int ProductCount;                                //상품수량
    }

    ///스킬별 사용 정보
    public class SkillUsedInfo
    {
        public bool bSkillUseFlag = false;                              //스킬 사용 유무
        public DefineEnum.SkillUseDataSaveState eNowUsedState;          //스킬 사용 상태
        public int nWaitTime;                                           // 스킬 대기 시간
    }

    //웨이브 클리어 보상 데이터
    public class HudleRewardData
    {
        public int nWaveIndex;                                  //웨이브 인덱스
        public bool bCompleteFlag = false;                      //해당 웨이브 보상 확인 유무
        /// <summary>
        /// The list is not created here, so it stays null until assigned.
        /// </summary>
        public List<HudleRewardInfo> RewardInfo;                //보상 정보
    }

    public class PackageProductData
    {
        public int nPackageIndex;                               //패키지 인덱스
        public string strPackageTitle;                          //패키지 타이틀
        public string strPackageLittleTitle;                    //패키지 설명글
        public bool bPackageBuyFlag = false;                    //패키지 구매 유무
        /// <summary>
        /// The list is not created here, so it stays null until assigned.
        /// </summary>
        public List<PackageProductInfo> PackageProductInfo;     //상품 정보
    }

    //Rune 정보 클래스
    public class RuneInfo
    {
        public int nRuneLevel;                  //Rune 레벨
        public int nRuneValue;                  //Rune 능력
    }

    // 스페셜 미션 정보
    public class SpecialMissionData
    {
        public int nNowMissionIndex;
        public int nNowMissionCompleteValue;   
    }
    //몬스터 풀링 정보 구조체
    public class MonsterPoolObject
    {
        /// <summary>
        /// A new pool entry starts with bUseFlag false.
        /// </summary>
        public bool bUseFlag = false;
        public MonsterObject mObject;
    }

    /// <summary>
    /// This is a struct, so it is copied on assignment and when read from a List or Dictionary.
    /// Changing first or second on such a copy leaves the stored value as it was.
    /// </summary>
    public struct HDTuple<T1, T2>
    {
        public T1 first;
        public T2 second;

        public HDTuple(T1 First, T2 Second) { first = First; second = Second; }
    }

    [System.Serializable]
    public class ConquerorUpgradeChild
    {
        public Dictionary<int, ConquerorUpgradeInfo> vData;
    }
}
