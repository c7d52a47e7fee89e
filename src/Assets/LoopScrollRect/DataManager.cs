using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Advertisements;
using System;
using UnityEngine.Purchasing;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using HDModel;

using System.Collections.Generic;
using LitJson;
using DormeBex;

using System.Security.Cryptography;
using UnityEngine.SceneManagement;

#if UNITY_ANDROID && !UNITY_EDITOR
    using HDDebug;

    using Firebase;
    using Firebase.Analytics;
    using Firebase.Invites;
    using Firebase.Invites.Testing;
#endif

public partial class DataManager : MonoBehaviour
{
    public void DataAllReset()
    {
        mHeroData = null;                   //영웅스텟 리셋
        mMonsterAttributeData = null;       //몬스터 리셋
        mMonsterUpgradeData = null;         //몬스터 리셋
        mWaveData = null;                   //웨이브 리셋
        mInfiniteWaveData = null;           //무한모드 리셋
        mGoldWaveData = null;               //골드모드 리셋
        mHeroUpgradeData = null;            //영웅업그레이드 리셋
        mHeroUpgradeData2 = null;           //영웅업그레이드2 리셋
        mEquipData = null;                  //장비 리셋
        mCostumeData = null;                //외형 리셋
        mGoogleAchievData = null;           //구글 업적 리셋

        mAchievementData = null;            //업적 리셋
        mSkillData = null;                  //스킬데이터 리셋
        mSkillUpdateData = null;            //스킬업그레이드 리셋
        mPlayRewardData = null;             //플레이 reward리셋
        mEquipmentOffsetData = null;        //장비 옵셋 리셋
        mCostumeOffsetLocalData = null;     //외형 옵셋 리셋
        mWorldBossData = null;              //보스 리셋
        mConquerorData = null;              //정복자 리셋
        mArtifactData = null;               //유물 리셋
        mStorePackageData = null;           //스토어 패키지 리셋
        mGPAchievementData = null;          //구글 업적 리셋
        mPetData = null;              //펫
        mStoreMagicStoneData = null;        //스토어 마법석
        mStoreItemData = null;              //스토어 아이템
        mDailyRewardData = null;            //스토어 데일리

        ArtifactSaleTime = 0.0f;

        ArtifactSaleFlag = false;

        NotSaveFlag = false;

        m_nMonsterCreatedIndex = 0;         //생성된 몹
        m_nWaveInMaxMonsterCount = 0;       //생성될 몹 갯수
        NowUpStageCount = 0;                //웨이브중 스테이지 올라간 횟수
        m_nWaveinDieMonsterCount = 0;       //해당웨이브 생성된 몬스터 갯수

        m_eGameState = DefineEnum.GameState.NONE;   //게임 상태 리셋
        m_nTotalLevel = 1;                          //레벨 리셋
        m_eGameResultType = DefineEnum.GameResultType.NONE;  //종료 리셋

        LocalTime = 0.0f;       //플레이 타임 리셋

        TotalPlayLongTime = 0;  //한계 AP 충전 리셋

        m_nNowWave = 1;
        sBestWave.Value = 1;
        sAccWave.Value = 0;
        m_nMonsterKillScore = 0;

        sInfiniteMonKillScore.Value = 0;
        sInfiniteMonKillBestScore.Value = 0;
        sInfiniteMonKillCount.Value = 0;
        sInfiniteMonKillBestCount.Value = 0;

        m_nWaveInMaxMonsterCount = 0;       //생성될 몹 갯수
        m_nWaveinDieMonsterCount = 0;       //해당웨이브 생성된 몬스터 갯수

        m_nWaveInMaxGoldCount = 0;
        m_nWaveInMinGoldCount = 0;

        m_fWaveStartTime = 0.0f;

        m_nInfiniteModeStep = 0;

        //요정 초기화
        vHealerFairyInfo.Clear();
        vAttackerFairyInfo.Clear();

        vFairyLevelData.Clear();
        vFairyLevelInfo.Clear();

        m_vItemObjectList.Clear();
        m_vTicketObjectList.Clear();

        m_vConquerorDataList.Clear();

        for (int i = 0; i < (int)DefineEnum.ConquerorType.MAX; i++)
        {
            //for all (정복자 타입)
            DefineStruct.ConquerorData InitData = new DefineStruct.ConquerorData();
            InitData.eConquerorType = (DefineEnum.ConquerorType)i;
            InitData.bConquerorUnlockFlag = false;
            InitData.fConquerorAbility = 0.0f;
            InitData.nConquerorCoolTime = 0.0f;
            InitData.nConquerorNowLevel = (int)DefineEnum.ConquerorLevelType.None;
            InitData.nConquerorEvolutionLevel = 0;

            m_vConquerorDataList.Add(InitData.eConquerorType, InitData);
        }


        mArtifactDataList.Clear();

        for (int i = 0; i < (int)DefineEnum.ArtifactType.MAX; i++)
        {
            //for all (유물 타입)
            DefineStruct.ArtifactInfo InitData = new DefineStruct.ArtifactInfo();
            InitData.nLevel = 0;
            InitData.fAbilityValue = 0.0f;

            mArtifactDataList.Add((DefineEnum.ArtifactType)i, InitData);
        }

        vWorldBossStageData.Clear();        //보스스테이지 리셋
        vGoldStageData.Clear();

        //장비 리셋
        vEquipStorage.Clear();

        for (int j = 0; j < (int)DefineEnum.EquipType.MAX; j++)
        {
            List<DefineStruct.EquipmentInfo> InitEquipmentInfoList = new List<DefineStruct.EquipmentInfo>();
            vEquipStorage.Add((DefineEnum.EquipType)j, InitEquipmentInfoList);
        }

        vEquipUseStorage.Clear();

        for (int j = 0; j < (int)DefineEnum.EquipType.MAX; j++)
        {
            DefineStruct.EquipmentInfo InitEquipmentInfo = new DefineStruct.EquipmentInfo();
            InitEquipmentInfo.Type = (DefineEnum.EquipType)j;
            InitEquipmentInfo.UniqueIndex = -1;
            InitEquipmentInfo.Tier = 0;
            InitEquipmentInfo.Grade = 0;
            InitEquipmentInfo.sLevel.Value = 0;
            InitEquipmentInfo.sAbility.Value = 0;
            InitEquipmentInfo.sSpecialAbility.Value = 0.0f;
            InitEquipmentInfo.Lock = false;

            vEquipUseStorage.Add((DefineEnum.EquipType)j, InitEquipmentInfo);
        }

        vEquipStorageSize.Clear();
        for (int j = 0; j < (int)DefineEnum.EquipType.MAX; j++)
        {
            vEquipStorageSize.Add((DefineEnum.EquipType)j, CommonHeader.mEquipStorageDefaultSize);
        }

        //펫
        vPetStorage.Clear();
        for (int j = 0; j < (int)DefineEnum.PetType.MAX; j++)
        {
            List<DefineStruct.PetInfo> InitPetInfoList = new List<DefineStruct.PetInfo>();
            vPetStorage.Add((DefineEnum.PetType)j, InitPetInfoList);
        }

        vPetUseStorage.Clear();

        for (int j = 0; j < (int)DefineEnum.PetType.MAX; j++)
        {
            DefineStruct.PetInfo InitPetInfo = new DefineStruct.PetInfo();
            InitPetInfo.ePetType = (DefineEnum.PetType)j;
            InitPetInfo.UniqueIndex = -1;
            InitPetInfo.Grade = 0;
            InitPetInfo.sLevel.Value = 0;
            InitPetInfo.sSkillLevel.Value = 0;
            InitPetInfo.sSpecialAbility.Value = 0.0f;
            InitPetInfo.Lock = false;

            vPetUseStorage.Add((DefineEnum.PetType)j, InitPetInfo);
        }

        vPetStorageSize.Clear();
        for (int j = 0; j < (int)DefineEnum.PetType.MAX; j++)
        {
            vPetStorageSize.Add((DefineEnum.PetType)j, CommonHeader.mPetStorageDefaultSize);
        }

        //히어로 백업 패치
        vPackageHeroBuyBackupList.Clear();

        sGold.Reset();
        sMagicStone.Reset();
        sRebirthPoint.Reset();

        sBuyTotalMagicStone.Value = 0;

        sBlackGold.Reset();
        m_nAccMagicStone = 0;
        m_nBuyAccMagicStone = 0;
        m_nFreeRevivalCount = 0;

        m_nTotalLevel = 1;

        MonsterAttackNumber = 0;

        vMonsterColliderList.Clear();

        NormalStageScore = 0;

        vAchievementList.Clear();       //업적 
        m_vMonsterDeathCountData.Clear();

        m_vHeroSkillData.Clear();

        vSkillInfo.Clear();             //스킬

        vBackupSkillInfo.Clear();   //백업

        DormeBex.PopupManager.instance.PopupReset(); //팝업 리셋

        m_nAchievementCompleteCount = 0;    //업적완료 갯수
        m_bStoryShowFlag = false;   //스토리 확인

        misPurchasing = false;

        m_nAccGold = 0;             //획득한 Gold = 업적에 사용
        m_nBuyEquipCost = 10000;    //장비 구입에 지불한 Gold

        m_nDeathAfterLiveCount = 0; //다시부활한 횟수
        m_nTouchHealCount = 0;      //터치 체력회복 횟수(퇴마라면 퇴마의 축복횟수)

        m_nDeathCount = 0;          //죽은 횟수(퇴마라면 퇴마의 불꽃 횟수)

        m_nSkillUseCount = 0;           //스킬 사용횟수
        m_nCharacterUpgradeCount = 0;   //영웅 강화회수
        m_nSkillUpgradeCount = 0;       //스킬 강화횟수

        m_nMonsterKillCount = 0;        //몬스터 킬횟수
        m_nGetItemCount = 0;            //아이템 획득횟수
        m_nTreasureBoxGetCount = 0;     //보물상자 획득횟수

        m_nWatchAdCount = 0;            //광고시청

        m_nEquipmentUpgradeCount = 0;   //장비강화 횟수

        GameLoseTreasureBoxFlag = false;        //패배시 보물상자 열기
        PlayRewardAllCompleteFlag = false;      //플레이 리워드 전부 완료됨?

        bReviewPopupCompleteFlag = false;   //리뷰 팝업 완료되었음
        nReviewPopupActiveCount = 0;

        //스토어 버프 발동
        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; i++)
        {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }

        m_bGamePause = false;//배속 관련 플래그 초기화

        //버프
        for (int i = 0; i < m_vStoreBuffData.Length; i++)
        {
            m_vStoreBuffData[i].bUseFlag = false;
            m_vStoreBuffData[i].fTime = 0.0f;
        }

        //버프포인트 초기화
        for (int i = 0; i < m_vStoreBuffAddData.Length; i++)
        {
            m_vStoreBuffAddData[i] = 0;
        }

        //버프포인트 초기화
        for(int i = 0; i < m_vStoreBuffActiveFlag.Length; i++)
        {
            m_vStoreBuffActiveFlag[i] = false;
        }

        //요정
        m_fFiaryTipOpenTime = 0;
        m_nFairyTipOrderIndex = 0;

        for(int i = 0; i < FairyTipTime.Length; i++)
        {
            FairyTipTime[i] = 0;
        }

        PosionUseMagicGold = 0;

        PackagePopupActiveTimeCycle = 0;
        BuffPopupDepth = 7;

        LoadDataFileCompleteFlag = false;   //로드완료 되었음

        GM = null;

        vFireBallMissileStorage = null;
        vArcherArrowStorage = null;
        vSuperKnifeStorage = null;
        vFlyBloodStorage = null;
        vCoinStorage = null;
        vBonusCoinStorage = null;
        vEquipFlyStorage = null;

        vTicketStorage = null;
        vBlackGoldStorage = null;

        vKnifeStorage = null;
        vFireBombStorage = null;
        vIceBombStorage = null;

        vSubMissileStorage = null;

        CoinNowIndex = 0;

        nNowMissionIndex = 0;
        nNowMissionCompleteValue = 0;

        CreateWeapon1EquipTime = 0;
        CreateWeapon2EquipTime = 0;
        CreateArmorEquipTime = 0;
        CreateHelmetEquipTime = 0;
        CreateTreasureTime = 0;

        sAccConquerorPoint.Value = 0;

        GambleCount = 1;

        vCostumeInfo.Clear();       //코스츔 리셋
        m_vHeroItemData.Clear();

        //스킬
        vSkillInfo = new Dictionary<DefineEnum.SkillType, DefineStruct.SkillInfo>();

        for (int i = 0; i < (int)DefineEnum.SkillType.MAX; i++)
        {
            DefineStruct.SkillInfo Info = new DefineStruct.SkillInfo();
            Info.sNowLevel = new SecValueInt32(5.0f);
            Info.sNowLevel.Value = 1;
            vSkillInfo.Add(((DefineEnum.SkillType)i), Info);
        }

        //스킬 백업
        vBackupSkillInfo = new Dictionary<DefineEnum.SkillType, DefineStruct.SkillInfo>();

        for (int i = 0; i < (int)DefineEnum.SkillType.MAX; i++)
        {
            DefineStruct.SkillInfo Info = new DefineStruct.SkillInfo();
            Info.sNowLevel = new SecValueInt32(5.0f);
            Info.sNowLevel.Value = 1;
            vBackupSkillInfo.Add(((DefineEnum.SkillType)i), Info);
        }


        vSpineData.Clear();

        //버프
        vBuffData.Clear();
        for (int i = 0; i < (int)DefineEnum.StoreBuffType.MAX; i++)
        {
            DefineStruct.BuffData Info = new DefineStruct.BuffData();
            Info.bUseFlag = false;
            Info.fTime = 0.0f;
            Info.longTime = 0;
            vBuffData.Add(((DefineEnum.StoreBuffType)i), Info);
        }

        //랭킹보드 시간제한 초기화
        vRankingRefreshLimitTime.Clear();

        for (int i = 0; i < 6; i++)
        {
            vRankingRefreshLimitTime.Add(i, 0);
        }

        IsAbusingUser = false;

        vRankPool.Clear();

        vConquerorOrderList.Clear();

        vCharUpGold.Clear();
        for (int i = 0; i < (int)DefineEnum.HeroStatType.MAX; i++)
        {
            vCharUpGold.Add((DefineEnum.HeroStatType)i, new DefineStruct.CharUpGold());
        }

        mAttend28RewardLastGotDate = HDTime.Time;
        mAttend28RewardGetCount = 0;

        vMailList.Clear();
    }

    //char 업그레이드 기능 주요한 곳 자동으로 리프레쉬 되게끔 하자
    public void CharUpGoldRefresh(DefineEnum.HeroStatType type)
    {
        vCharUpGold[type].Up1.Value = GetHowManyGoldStatUpgrade(type, 1);
        vCharUpGold[type].Up5.Value = GetHowManyGoldStatUpgrade(type, 5);
        vCharUpGold[type].Up10.Value = GetHowManyGoldStatUpgrade(type, 10);
        vCharUpGold[type].Up20.Value = GetHowManyGoldStatUpgrade(type, 20);
    }

    public void LocalDataInitialize()
    {
        mHeroData = new HeroData();
        mMonsterAttributeData = new MonsterAttributeData();
        mMonsterUpgradeData = new MonsterUpgradeData();

        mWaveData = new WaveLocalData();
        
        mInfiniteWaveData = new InfiniteWaveData();
        mGoldWaveData = new GoldWaveData();

        mHeroUpgradeData = new HeroUpgradeData();

        mHeroUpgradeData2 = new HeroUpgradeData2();

        mEquipData = new EquipmentLocalData();
        mCostumeData = new CostumeData();

        mGoogleAchievData = new GoogleAchievData();

        mAchievementData = new AchievementData();
        mSkillData = new SkillData();
        mSkillUpdateData = new SkillUpdateData();
        mPlayRewardData = new PlayRewardLocalData();

        mEquipmentOffsetData = new EquipmentOffsetLocalData();
        mCostumeOffsetLocalData = new CostumeOffsetLocalData();

        mWorldBossData = new WorldBossData();

        mConquerorData = new ConquerorLocalData();
        mArtifactData = new ArtifactLocalData();

        mPetData = new PetData();
        
        mStoreMagicStoneData = new StoreMagicStoneData();
        mStoreItemData = new StoreItemData();

        mStorePackageData = new StorePackageData();

        mGPAchievementData = new GPAchivementData();

        mDailyRewardData = new DailyRewardData();

        vExploreInfo.Clear();

        for (int i = 0; i < vCostumeInfo.Count - 1; i++)
        {
            vExploreInfo.Add(new DefineStruct.ExploreInfo());
        }

        vAchievementList.Clear();
        for (int i = 0; i < mAchievementData.Count; i++)
        {
            DefineStruct.AchievementInfo Info = new DefineStruct.AchievementInfo();
            Info.nOrder = 0;
            Info.nNowCompleteCount = 0;

            vAchievementList.Add((DefineEnum.AchievementType)i, Info);
        }

        if (vPackageStoreBuyCountList == null)
        {
            vPackageStoreBuyCountList = new List<int>();
        }
        else
        {
            vPackageStoreBuyCountList.Clear();
        }

        for (int i = 0; i < mStorePackageData.Count; i++)
        {
            vPackageStoreBuyCountList.Add(0);
        }
    }

    public void FairyAttackSpriteChange()
    {
    }

    public void AddGoldStageGold(int gold)
    {
        //코스츔 스텟에 골드
        gold += (int)(gold * GetCostumeStat(DefineEnum.CostumeStatType.SpecialGold) * 0.01f);

        sGoldStageGold.Value += gold;

        if (mBatterySaveModeFlag)
            return;

        GM.mGoldStageLabel.ForceText(string.Format(GoldFormat, sGold.Value + sGoldStageGold.Value));

        if (m_eActiveTabType == DefineEnum.ActiveTabType.CharacterTabObjectOpen)
        {
            GM.CharacterTabObject.UpgradePossibleRefresh();
        }
    }

    public void AddGold(int gold)
    {
        //도둑 스킬 장착과 동시에 돈 늘려줌(몬스터가 죽고 나서 돈올려줌? 장비장착)
        {
            if (vSkillInfo[DefineEnum.SkillType.Steal].eState == DefineEnum.SkillState.Remaining)
            {
                gold += (int)(gold * mSkillUpdateData.GetData(DefineEnum.SkillType.Steal, vSkillInfo[DefineEnum.SkillType.Steal].sNowLevel.Value - 1).nSkillAbility * 0.01f);
            }
        }

        //코스츔 스텟에 골드
        gold += (int)(gold * GetCostumeStat(DefineEnum.CostumeStatType.SpecialGold) * 0.01f);

        //정복자 골드
        gold += (int)(gold * m_vConquerorDataList[DefineEnum.ConquerorType.Merchant].fConquerorAbility * 0.01f);

        //골드버프
        if (vBuffData[DefineEnum.StoreBuffType.Gold].bUseFlag)
            gold *= 2;

        sGold.Value += gold;

        m_nAccGold += gold;
        AddAchievementCountDirect(DefineEnum.AchievementType.GetTotalGold, m_nAccGold);

        if (mBatterySaveModeFlag)
            return;

        if (CountUILabel[(int)DefineEnum.CountUIType.Gold] != null)
            CountUILabel[(int)DefineEnum.CountUIType.Gold].text = string.Format(GoldFormat, sGold.Value);

        //영웅탭 열려있음
        if (m_eActiveTabType == DefineEnum.ActiveTabType.CharacterTabObjectOpen && mCharStatUpType != DefineEnum.CharStatUpType.UpMax)
        {
            GM.CharacterTabObject.UpgradePossibleRefresh();
        }
    }

    public void StoreAndAchievAddGold(long gold)
    {
        sGold.Value += gold;

        m_nAccGold += gold;

        if (mBatterySaveModeFlag)
            return;

        if (CountUILabel[(int)DefineEnum.CountUIType.Gold] != null)
            CountUILabel[(int)DefineEnum.CountUIType.Gold].text = string.Format(GoldFormat, sGold.Value);

        //영웅탭 열려있음
        if (m_eActiveTabType == DefineEnum.ActiveTabType.CharacterTabObjectOpen && mCharStatUpType != DefineEnum.CharStatUpType.UpMax)
        {
            GM.CharacterTabObject.UpgradePossibleRefresh();
        }
    }

    public void UseGold(long gold)
    {
        sGold.Value -= gold;

        CountUILabel[(int)DefineEnum.CountUIType.Gold].text = string.Format(GoldFormat, sGold.Value);

        //영웅탭 열려있음
        if (m_eActiveTabType == DefineEnum.ActiveTabType.CharacterTabObjectOpen)
        {
            GM.CharacterTabObject.UpgradePossibleRefresh();
        }
    }

    public void AddMagicStone(int stone, bool AchievementFlag = false)
    {
        sMagicStone.Value += stone;
        sMagicStone.Get += stone;

        if (CountUILabel[(int)DefineEnum.CountUIType.Stone] != null) //ui에 표시될 원석
            CountUILabel[(int)DefineEnum.CountUIType.Stone].text = string.Format(GoldFormat, sMagicStone.Value);

        if(AchievementFlag)
        {
            m_nBuyAccMagicStone += stone;
            AddAchievementCount(DefineEnum.AchievementType.BuyMagicStone, stone);   //업적에 추가된 마법석
        }
    }

    public void UseMagicStone(int stone)
    {
        //보유량보다 적은 양이 잡혔을 시
        if (sMagicStone.Value >= stone)
        {
            sMagicStone.Value -= stone;
            sMagicStone.Used += stone;

            //사용량 '만' 단위로 로그 보내기
            if (sMagicStone.Used > MagicStoneSendLog * 10000)
            {
                MagicStoneSendLog++;
                mSlack.LogPush("MagicStone");
            }

            CountUILabel[(int)DefineEnum.CountUIType.Stone].text = string.Format(GoldFormat, sMagicStone.Value);
        }
    }

    public void AddBlackGold(long bg)
    {
        bg += (long)(bg * GetCostumeStat(DefineEnum.CostumeStatType.SpecialRebirthPoint) * 0.01f);

        //정복자 영혼
        bg += (long)(bg * m_vConquerorDataList[DefineEnum.ConquerorType.Necromancer].fConquerorAbility * 0.01f);

        sBlackGold.Value += bg;
        sBlackGold.Get += bg;
        GM.mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, sBlackGold.Value);

        ArtifactNotiRefresh();
    }

    public void UseBlackGold(long bg)
    {
        if(sBlackGold.Value >= bg)
        {
            sBlackGold.Value -= bg;
            sBlackGold.Used += bg;
            GM.mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, sBlackGold.Value);
        }

        ArtifactNotiRefresh();
    }

    public void RebornGetPet()
    {
        DefineStruct.PetInfo _info = new DefineStruct.PetInfo();

        int nCount = UnityEngine.Random.Range(0, 10);

        _info.ePetType = (DefineEnum.PetType)(nCount % 2);
        _info.UniqueIndex = mPetUniqueIndex;
        _info.Grade = nNowWave.Value / CommonHeader.RebornWavePerPetGrade;
        _info.nSpriteIndex = nCount + 1;

        DefineStruct.PetLocalData _readData = mPetData.GetData(_info.ePetType, nCount); //텍스트 포함된 종류 데이터 읽어오기
        _info.SkillType = (DefineEnum.SkillType)UnityEngine.Random.Range(0, (int)DefineEnum.SkillType.MAX); //랜덤 중복가능 스킬 타입

        if (_info.ePetType == DefineEnum.PetType.Grounder)
        {
            int nAbilityType = UnityEngine.Random.Range(0, 3);

            if (nAbilityType == 0)
                _info.eAbilityType = DefineEnum.PetAbilityType.Att;
            else if (nAbilityType == 1)
                _info.eAbilityType = DefineEnum.PetAbilityType.KnifeAtt;
            else
                _info.eAbilityType = DefineEnum.PetAbilityType.BigKnifeAtt;
        }
        else
        {
            int nAbilityType = UnityEngine.Random.Range(0, 2);

            if (nAbilityType == 0)
                _info.eAbilityType = DefineEnum.PetAbilityType.Hp;
            else if (nAbilityType == 1)
                _info.eAbilityType = DefineEnum.PetAbilityType.Def;
        }

        //장비등급만큼 특수능력값 최소~최대 값 증가


        _info.sLevel.Value = 0;

        _info.sSpecialAbility.Value = UnityEngine.Random.Range(_readData.sAbilityValue.Min.Value + (_readData.sAbilityAccValue.Min.Value * _info.Grade), (_readData.sAbilityValue.Max.Value + (_readData.sAbilityAccValue.Max.Value * _info.Grade)) + 1);
        _info.sSkillLevel.Value = UnityEngine.Random.Range(_readData.sSkillAbilityValue.Min.Value, _readData.sSkillAbilityValue.Max.Value + 1);

        if (_info.sSkillLevel.Value < 1)
            _info.sSkillLevel.Value = 0;

        PetStatRefresh(_info);

        vPetStorage[_info.ePetType].Add(_info);

        mPetUniqueIndex++;

        if(m_eActiveTabType == DefineEnum.ActiveTabType.Pet)
        {
            if(_info.ePetType == DefineEnum.PetType.Grounder)
            {
                GM.mPetTabObject.ClickPetType1();
                GM.mPetTabObject.Refresh(DefineEnum.PetType.Grounder, true);
            }
            else
            {
                GM.mPetTabObject.ClickPetType2();
                GM.mPetTabObject.Refresh(DefineEnum.PetType.Flyer, true);
            }
        }

        PetNotiRefresh();
    }

    public void AddBlackMarketPet()
    {
        DefineStruct.PetInfo _info = new DefineStruct.PetInfo();

        _info.ePetType = BlackMarketPet.ePetType;
        _info.UniqueIndex = mPetUniqueIndex;
        _info.Grade = BlackMarketPet.Grade;
        _info.nSpriteIndex = BlackMarketPet.nSpriteIndex;

        DefineStruct.PetLocalData _readData = mPetData.GetData(_info.ePetType, _info.nSpriteIndex - 1); //텍스트 포함된 종류 데이터 읽어오기
        _info.SkillType = BlackMarketPet.SkillType;

        _info.eAbilityType = BlackMarketPet.eAbilityType;

        //장비등급만큼 특수능력값 최소~최대 값 증가

        _info.sLevel.Value = 0;

        _info.sSpecialAbility.Value = UnityEngine.Random.Range(_readData.sAbilityValue.Min.Value + (_readData.sAbilityAccValue.Min.Value * _info.Grade), (_readData.sAbilityValue.Max.Value + (_readData.sAbilityAccValue.Max.Value * _info.Grade)) + 1);
        _info.sSkillLevel.Value = UnityEngine.Random.Range(_readData.sSkillAbilityValue.Min.Value, _readData.sSkillAbilityValue.Max.Value + 1);

        if (_info.sSkillLevel.Value < 1)
            _info.sSkillLevel.Value = 0;

        PetStatRefresh(_info);

        vPetStorage[_info.ePetType].Add(_info);

        mPetUniqueIndex++;

        PetNotiRefresh();
    }

    public void PetStorageSort(DefineEnum.PetType eType)
    {
        {
            vPetStorage[eType].Sort(delegate (DefineStruct.PetInfo u1, DefineStruct.PetInfo u2)
            {
                if (u1.Grade > u2.Grade)
                    return -1;
                else if (u1.Grade < u2.Grade)
                    return 1;

                if (u1.sFixedSpecialAbility.Value > u2.sFixedSpecialAbility.Value)
                    return -1;
                else if (u1.sFixedSpecialAbility.Value < u2.sFixedSpecialAbility.Value)
                    return 1;

                return 0;
            });
        }
    }

    public DefineStruct.PetInfo AddPet(DefineEnum.PetType eType, int grade)
    {
        DefineStruct.PetInfo _info = new DefineStruct.PetInfo();

        int nCount = UnityEngine.Random.Range(0, 10);

        _info.ePetType = eType;
        _info.UniqueIndex = mPetUniqueIndex;
        _info.Grade = grade;
        _info.nSpriteIndex = nCount + 1;

        DefineStruct.PetLocalData _readData = mPetData.GetData(_info.ePetType, nCount); //텍스트 포함된 종류 데이터 읽어오기
        _info.SkillType = (DefineEnum.SkillType)UnityEngine.Random.Range(0, (int)DefineEnum.SkillType.MAX); //랜덤 중복가능 스킬 타입

        if (_info.ePetType == DefineEnum.PetType.Grounder)
        {
            int nAbilityType = UnityEngine.Random.Range(0, 3);

            if (nAbilityType == 0)
                _info.eAbilityType = DefineEnum.PetAbilityType.Att;
            else if (nAbilityType == 1)
                _info.eAbilityType = DefineEnum.PetAbilityType.KnifeAtt;
            else
                _info.eAbilityType = DefineEnum.PetAbilityType.BigKnifeAtt;
        }
        else
        {
            int nAbilityType = UnityEngine.Random.Range(0, 2);

            if (nAbilityType == 0)
                _info.eAbilityType = DefineEnum.PetAbilityType.Hp;
            else if (nAbilityType == 1)
                _info.eAbilityType = DefineEnum.PetAbilityType.Def;
        }

        //장비등급만큼 특수능력값 최소~최대 값 증가

        _info.sLevel.Value = 0;

        _info.sSpecialAbility.Value = UnityEngine.Random.Range(_readData.sAbilityValue.Min.Value + (_readData.sAbilityAccValue.Min.Value * _info.Grade), (_readData.sAbilityValue.Max.Value + (_readData.sAbilityAccValue.Max.Value * _info.Grade)) + 1);
        _info.sSkillLevel.Value = UnityEngine.Random.Range(_readData.sSkillAbilityValue.Min.Value, _readData.sSkillAbilityValue.Max.Value + 1);

        if (_info.sSkillLevel.Value < 1)
            _info.sSkillLevel.Value = 0;

        PetStatRefresh(_info);

        vPetStorage[eType].Add(_info);

        PetNotiRefresh();

        mPetUniqueIndex++;
        return _info;
    }

    public void PetGamble(DefineEnum.PetType eType, int grade)
    {
        mGamblePetInfo = AddPet(eType, grade);
    }

    public int GetPetStorageIndex(DefineEnum.PetType eType, int nUniqueIndex)
    {

        for (int i = 0; i < vPetStorage[eType].Count; i++)
        {
            if (vPetStorage[eType][i].UniqueIndex == nUniqueIndex)
            {
                return i;
            }
        }

        return 0;
    }

    public DefineStruct.PetInfo StartPet(DefineEnum.PetType eType)
    {
        DefineStruct.PetInfo _info = new DefineStruct.PetInfo();

        _info.ePetType = eType;
        _info.UniqueIndex = mPetUniqueIndex;
        _info.Grade = 1;
        _info.nSpriteIndex = 1;

        DefineStruct.PetLocalData _readData = mPetData.GetData(_info.ePetType, _info.nSpriteIndex - 1); //텍스트 포함된 종류 데이터 읽어오기
        _info.SkillType = DefineEnum.SkillType.WeakPointAttack;

        _info.eAbilityType = DefineEnum.PetAbilityType.Att;

        _info.sLevel.Value = 0;
        _info.sSkillLevel.Value = 0;
        _info.sSpecialAbility.Value = _readData.sAbilityValue.Min.Value;

        PetStatRefresh(_info);

        vPetStorage[eType].Add(_info);

        mPetUniqueIndex++;

        return _info;
    }

    public void PetStatRefresh(DefineStruct.PetInfo info)
    {
        DefineStruct.PetLocalData _readData = mPetData.GetData(info.ePetType, info.nSpriteIndex - 1);
        
        info.sFixedsSkillLevel.Value = info.sSkillLevel.Value;
        
        info.sFixedSpecialAbility.Value = info.sSpecialAbility.Value;

        info.sFixedSpecialAbility.Value += (info.sFixedSpecialAbility.Value * info.sLevel.Value * (_readData.nLevelAccAbility) * 0.01f);

        info.sFixedSpecialAbility.Value = (float)System.Math.Round(info.sFixedSpecialAbility.Value, 2);
    }

    public long GetPetAbilityFromLv(DefineStruct.PetInfo info, int lv)
    {
        DefineStruct.PetLocalData _readData = mPetData.GetData(info.ePetType, info.nSpriteIndex - 1);

        long result = (long)info.sSpecialAbility.Value;
        result += (int)(result * ((float)lv * (float)(_readData.nLevelAccAbility) * 0.01f));

        return result;
    }

    public void PetChange(DefineEnum.PetType eType, DefineStruct.PetInfo eInfo)
    {
        switch (eType)
        {
            case DefineEnum.PetType.Grounder:
                GM.AttackerFairyAnimation.skeletonDataAsset = GetPetSkeletonDataAsset(string.Format("petg{0}", eInfo.nSpriteIndex));
                GM.AttackerFairyAnimation.Initialize(true);
                Util.instance.PlaySpineAnimation((GM.AttackerFairyAnimation) ,"running", true, CommonSubCharSpeed());
                break;
            case DefineEnum.PetType.Flyer:
                GM.HealerFairyAnimation.skeletonDataAsset = GetPetSkeletonDataAsset(string.Format("petf{0}", eInfo.nSpriteIndex));
                GM.HealerFairyAnimation.Initialize(true);
                Util.instance.PlaySpineAnimation((GM.HealerFairyAnimation), "attack", true, CommonSubCharSpeed());
                break;
        }
    }
}
