/*
 * Handles presentation and economy helpers for the running game. It covers touch blocking and
 * battery-save toggles, rolling the black market stock and prices, spawning flying coins, black
 * gold, items, equipment and tickets, and changing ticket counts. Most spawners take pooled
 * objects from the storages, parent them under CoinParent and give each a share of the gold. Item
 * drops are instead instantiated and tracked in m_vItemObjectList, so ItemAllDelete and
 * ItemFastGetAll can reach them later. FixBlackMarket rolls the whole stock and then calls
 * FixBlackMarketProductCost for the eight price slots itself. Ticket changes keep
 * GoldTicketChargeFlag and GoldTicketTime in step with sGoldTicket, and UseTicket recomputes the
 * special dungeon notification after each spend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// 터치 관련 함수
    /// 터치를 블로킹할 필요가 없으면 파라미터를 false,
    /// 블로킹할 필요가 있으면 true
    /// 인디케이터가 필요한 경우에는 true
    /// 인디케이터 필요없으면  false 
    /// </summary>
    public void TouchBlock(bool flag, bool IndecatorFlag = false)
    {
        // Stores the blocking state and shows or hides the full-screen blocker object to match it.
        mTouchBlockFlag = flag;
        HDSceneManager.instance.TouchBlockingObject.SetActive(flag);
        // The indicator is shown only when blocking is on and it was requested. A call with flag
        // true and IndecatorFlag false leaves the indicator in whatever state it already had.
        if (IndecatorFlag && flag)
        {
            HDSceneManager.instance.IndicatorBackground.SetActive(true);
        }

        // Turning blocking off also hides the indicator, so one TouchBlock(false) clears both
        // layers.
        if (!flag)
        {
            HDSceneManager.instance.IndicatorBackground.SetActive(false);
        }
    }

    /// <summary>
    /// 절전 모드: 켜지면 시계 화면만 보이고 전투 연출(몬스터 그림, 이펙트, 골드 표시)을 끈다.
    /// </summary>
    public void SetBatterySaveMode(bool flag)
    {
        mBatterySaveModeFlag = flag;
        // The wait timer is zeroed on every toggle, whether save mode is turned on or off.
        BatterySaveModeStartWaitTime = 0;
        GM.BatterySavingModeObject.SetActive(flag);
        // The wave label is rewritten on both toggles. The format adds thousands separators, so
        // wave 12345 shows as "12,345 Wave".
        GM.BSMWaveLabel.ForceText(string.Format("{0:#,##0} Wave", m_nNowWave));

        // SaveModeOnOff is called on each monster after mBatterySaveModeFlag has been set, so the
        // flag must be assigned before this loop.
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            MonsterManager[i].SaveModeOnOff();
        }

        // Only leaving save mode requests a refresh of all common UI; entering it does not.
        if (!flag)
        {
            GM.CommonUIRefresh(DefineEnum.UIRefreshType.All);
        }
    }

    //블랙마켓 상품 하나의 최고 원가를 셋팅하는 함수
    private void FixBlackMarketProductCost(int index)
    {
        // Random.Range with int arguments excludes the upper bound, so this casts 0 or 1 to
        // BlackMarketBuyType. The switch below handles the BlackGold and MagicStone cases.
        vBlackMarketCostInfo[index].eBuyType = (DefineEnum.BlackMarketBuyType)UnityEngine.Random.Range(0, 2);
        switch (vBlackMarketCostInfo[index].eBuyType)
        {
            case DefineEnum.BlackMarketBuyType.BlackGold:
                
                vBlackMarketCostInfo[index].sCost.Value = CommonHeader.BMBlackGoldBasicCost[index];
                // Integer division drops the remainder of the best wave. For example, base 100,
                // best wave 57 and multiplier 20 give 100 + 5 * 20 = 200.
                vBlackMarketCostInfo[index].sCost.Value += ((int)sBestWave.Value / 10)*CommonHeader.BMBlackGoldCost[index];//기본 비용에 +최고 웨이브 / 10 * 해당 아이템별 배수만큼 
                // Adds a random -5..15 percent of the progress-scaled price, rounded up. A roll of
                // 10 on 200 adds roughly 20.
                vBlackMarketCostInfo[index].sCost.Value += Mathf.CeilToInt(UnityEngine.Random.Range(-5, 16) * 0.01f * vBlackMarketCostInfo[index].sCost.Value);
                
                break;
            case DefineEnum.BlackMarketBuyType.MagicStone:
               
                vBlackMarketCostInfo[index].sCost.Value = CommonHeader.BMMagicStoneCost[index];
                // The magic stone price ignores progress: it is the base cost plus a rounded-up
                // -5..4 percent of that same base.
                vBlackMarketCostInfo[index].sCost.Value += Mathf.CeilToInt(UnityEngine.Random.Range(-5, 5) * 0.01f * CommonHeader.BMMagicStoneCost[index]);
                break;
        }
    }
    
    /// <summary>
    /// 블랙마켓 새로고침 함수, 하루지났는지도 이곳에서 체크됨
    /// </summary>
    public void FixBlackMarket()
    {
        // Sets the next refresh moment a fixed number of seconds after the current HDTime.
        BlackMarketRefreshRemainTime = HDTime.Time.AddSeconds(CommonHeader.BMRefreshPossibleTime);
        // Clears every purchased flag so each slot can be bought again after a refresh.
        for (int index = 0; index < vBlackMarketBuyFlag.Count; index++)
        {
            vBlackMarketBuyFlag[index] = false;
        }

        //중급장비
        BlackMarketNormalEquip.Type = (DefineEnum.EquipType)UnityEngine.Random.Range(0, 5);
        // Grade is best wave / 10 minus 0..2. Best wave 57 gives 5 minus 0..2, that is 3..5, and
        // any result below 1 is raised to 1 on the next line.
        BlackMarketNormalEquip.Grade = (int)sBestWave.Value / 10 - UnityEngine.Random.Range(0, 3);//-2 ~ 랜덤
        if (BlackMarketNormalEquip.Grade < 1) BlackMarketNormalEquip.Grade = 1;
        // The tier is drawn using the normal-equipment tier weights. The returned record supplies
        // the base and per-grade ability ranges used below.
        DefineStruct.EquipmentData pNorEquip = mEquipData.GetData(BlackMarketNormalEquip.Type, GetTier(CommonHeader.BMNormalEquipDropTierPer));
        BlackMarketNormalEquip.Tier = pNorEquip.nTier;
        BlackMarketNormalEquip.sLevel.Value = 0;
        // The ability range grows linearly with grade. The low bound is basic min + (grade - 1) *
        // acc min, and the high bound is built the same way from the max values, so grade 1 uses
        // only the basic range.
        BlackMarketNormalEquip.sAbility.Value = (int)UnityEngine.Random.Range(pNorEquip.sBasicAbility.Min.Value + ((int)BlackMarketNormalEquip.Grade - 1) * pNorEquip.sAccAbility.Min.Value, pNorEquip.sBasicAbility.Max.Value + ((int)BlackMarketNormalEquip.Grade - 1) * pNorEquip.sAccAbility.Max.Value);
        BlackMarketNormalEquip.sSpecialAbility.Value = UnityEngine.Random.Range(pNorEquip.sBasicSpecialAbility.Min.Value + (BlackMarketNormalEquip.Grade - 1) * pNorEquip.sAccSpecialAbility.Min.Value, pNorEquip.sBasicSpecialAbility.Max.Value + (BlackMarketNormalEquip.Grade - 1) * pNorEquip.sAccSpecialAbility.Min.Value);
        // Recomputes the derived stats from the rolled grade, tier and ability values.
        EquipStatRefresh(BlackMarketNormalEquip);

        //고급장비
        BlackMarketBestEquip.Type = (DefineEnum.EquipType)UnityEngine.Random.Range(0, 5);
        // Uses the same grade rule as the normal item, but the tier is drawn with the
        // best-equipment weights.
        BlackMarketBestEquip.Grade = (int)sBestWave.Value / 10 - UnityEngine.Random.Range(0, 3);//-2 ~ 랜덤
        if (BlackMarketBestEquip.Grade < 1) BlackMarketBestEquip.Grade = 1;
        DefineStruct.EquipmentData pBestEquip = mEquipData.GetData(BlackMarketBestEquip.Type, GetTier(CommonHeader.BMBestEquipDropTierPer));
        BlackMarketBestEquip.Tier = pBestEquip.nTier;
        BlackMarketBestEquip.sLevel.Value = 0;
        BlackMarketBestEquip.sAbility.Value = (int)UnityEngine.Random.Range(pBestEquip.sBasicAbility.Min.Value + ((int)BlackMarketBestEquip.Grade - 1) * pBestEquip.sAccAbility.Min.Value, pBestEquip.sBasicAbility.Max.Value + ((int)BlackMarketBestEquip.Grade - 1) * pBestEquip.sAccAbility.Max.Value);
        BlackMarketBestEquip.sSpecialAbility.Value = UnityEngine.Random.Range(pBestEquip.sBasicSpecialAbility.Min.Value + (BlackMarketBestEquip.Grade - 1) * pBestEquip.sAccSpecialAbility.Min.Value , pBestEquip.sBasicSpecialAbility.Max.Value + (BlackMarketBestEquip.Grade - 1) * pBestEquip.sAccSpecialAbility.Min.Value);
        EquipStatRefresh(BlackMarketBestEquip);

        //펫 
        int PetFullIndex = UnityEngine.Random.Range(0, 10);
        // PetFullIndex is 0..9. Its parity picks the pet type, and the same index picks the sprite
        // (index + 1, so 1..10) and the local data row.
        BlackMarketPet.ePetType = (DefineEnum.PetType)(PetFullIndex % 2);
        // Grade is best wave divided by RebornWavePerPetGrade minus 0..2, with a floor of 10 on
        // the next line.
        BlackMarketPet.Grade = (int)sBestWave.Value / CommonHeader.RebornWavePerPetGrade - UnityEngine.Random.Range(0, 3);
        if (BlackMarketPet.Grade < 10) BlackMarketPet.Grade = 10;
        BlackMarketPet.nSpriteIndex = PetFullIndex + 1;
        DefineStruct.PetLocalData pPetData = mPetData.GetData(BlackMarketPet.ePetType, PetFullIndex);
        // Draws the skill from the first ten SkillType values.
        BlackMarketPet.SkillType = (DefineEnum.SkillType)UnityEngine.Random.Range(0, 10);
        // Attacker pets get one of three attack abilities. Every other pet type gets Hp or Def
        // with equal odds.
        if (BlackMarketPet.ePetType == DefineEnum.PetType.Attacker)
        {
            int rndIndex = UnityEngine.Random.Range(0, 3);

            if (rndIndex == 0)
                BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.Att;
            else if (rndIndex == 1)
                BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.KnifeAtt;
            else
                BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.BigKnifeAtt;
        }
        else
        {
            int rndIndex = UnityEngine.Random.Range(0, 2);
            if (rndIndex == 0)
                BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.Hp;
            else if (rndIndex == 1)
                BlackMarketPet.eAbilityType = DefineEnum.PetAbilityType.Def;
        }
        BlackMarketPet.sLevel.Value = 0;
        // Unlike equipment, the full grade multiplies the accumulated values. With grade 10 and
        // acc min 2, the low bound gains 20. The upper bound has 1 added to it.
        BlackMarketPet.sSpecialAbility.Value = UnityEngine.Random.Range(pPetData.sAbilityValue.Min.Value + pPetData.sAbilityAccValue.Min.Value * BlackMarketPet.Grade, 1 + pPetData.sAbilityValue.Max.Value + pPetData.sAbilityAccValue.Max.Value * BlackMarketPet.Grade);
        BlackMarketPet.sSkillLevel.Value = UnityEngine.Random.Range(pPetData.sSkillAbilityValue.Min.Value, pPetData.sSkillAbilityValue.Max.Value + 1);
        // Any skill level roll below 1 is stored as 0.
        if (BlackMarketPet.sSkillLevel.Value < 1)
            BlackMarketPet.sSkillLevel.Value = 0;
        PetStatRefresh(BlackMarketPet);

        BlackMarketSkillStoneType = (DefineEnum.SkillType)UnityEngine.Random.Range(0, 10);
        // The skill stone amount comes from the world boss record indexed by the last entry of
        // vWorldBossStageData, so that list must not be empty.
        DefineStruct.WorldBossMonsterInfo pWorldData = mWorldBossData.GetData(vWorldBossStageData.Count - 1);
        // The int range excludes the max and the result is multiplied by 5. Min 4 and max 8 yield
        // 4..7, that is 20..35 stones.
        BlackMarketSkillStone.Value = UnityEngine.Random.Range((int)pWorldData.sSkillStone.Min.Value, (int)pWorldData.sSkillStone.Max.Value) * 5;

        long minGold = 0;
        long maxGold = 0;
        for (int i = 0; i < mGoldWaveData.Count; i++)
        {
            // Each gold-wave monster's level is raised by GoldAccWaveToLevel for every gold stage
            // entry beyond the first. With three entries and an acc of 2, a level 3 monster counts
            // as level 7.
            int level = mGoldWaveData.GetData(i).nMonLevel + (vGoldStageData.Count - 1) * CommonHeader.GoldAccWaveToLevel;
            minGold += mMonsterUpgradeData.GetGoldMin(level);
            maxGold += mMonsterUpgradeData.GetGoldMax(level);
        }
        // The summed bounds are cast to int before the multiplication by 50, and the int Range
        // excludes the max.
        BlackMarketGold.Value = UnityEngine.Random.Range((int)minGold * 50, (int)maxGold * 50);
        // Rebirth points offered equal the conqueror points computed for the best wave.
        BlackMarketRebirthPoint.Value = ConquerorPointCal(sBestWave.Value);

        // Range(0, 3) + 1 yields 1..3 cast to GameMode. The default branch uses the boss ticket
        // range if the value matches none of the three cases.
        BlackMarketTicketType = (DefineEnum.GameMode)(UnityEngine.Random.Range(0, 3) + 1);
        switch (BlackMarketTicketType)
        {
            case DefineEnum.GameMode.Boss:
                BlackMarketTicket.Value = UnityEngine.Random.Range(CommonHeader.BMTicketRef_BOSS[0], CommonHeader.BMTicketRef_BOSS[1]);
                break;
            case DefineEnum.GameMode.Infinite:
                BlackMarketTicket.Value = UnityEngine.Random.Range(CommonHeader.BMTicketRef_Infinite[0], CommonHeader.BMTicketRef_Infinite[1]);
                break;
            case DefineEnum.GameMode.Gold:
                BlackMarketTicket.Value = UnityEngine.Random.Range(CommonHeader.BMTicketRef_Gold[0], CommonHeader.BMTicketRef_Gold[1]);
                break;
            default:
                BlackMarketTicket.Value = UnityEngine.Random.Range(CommonHeader.BMTicketRef_BOSS[0], CommonHeader.BMTicketRef_BOSS[1]);
                break;
        }
        
        // Picks one of the first 34 ArtifactType values (0..33).
        BlackMarketArtifactType = (DefineEnum.ArtifactType)UnityEngine.Random.Range(0, 34);

        // Prices for slots 0..7 are rolled after the stock, so the black gold price sees the
        // current sBestWave. vBlackMarketCostInfo and the CommonHeader cost tables need at least
        // eight entries.
        for(int i = 0; i < 8 ; i++)
        {
            FixBlackMarketProductCost(i);
        }
        
    }

    
    /// <summary>
    /// 위치와 몬스터 레벨로 세팅
    /// 아이템이 날라감
    /// </summary>
    /// <param name="StartPosition">시작위치</param>
    /// <param name="Monsterindex">몬스터 인덱스</param>
    /// <param name="GroundIndex">땅 인덱스</param>
    /// <param name="ItemIndex">아이템 인덱스</param>
    public void CreateItem(Vector3 StartPosition,
        int Monsterindex,
        int ItemIndex,
        int GroundIndex,
    bool boss = false)
    {
        GameObject newObject = null;
        // Each item kind has its own cooldown. A drop happens only outside boss fights and when
        // LocalTime has advanced at least the configured interval since that kind's last drop;
        // otherwise the method returns without spawning.
        switch (ItemIndex)
        {
            case 0:
                if (!boss && LocalTime - CreateWeapon1EquipTime >= CommonHeader.EquipWeapon1CreateTime)
                {
                    newObject = Instantiate(
                        ResourceManager.GetInstance().GameItem1Object,
                        new Vector3(0, 0, 0),
                        this.transform.rotation) as GameObject;
                    // Stamping the drop time here is what makes the next call wait out the
                    // interval.
                    CreateWeapon1EquipTime = LocalTime;
                }
                else return;
                break;
            case 1:
                if (!boss && LocalTime - CreateArmorEquipTime >= CommonHeader.EquipArmorCreateTime)
                {
                    newObject = Instantiate(
                        ResourceManager.GetInstance().GameItem2Object,
                        new Vector3(0, 0, 0),
                        this.transform.rotation) as GameObject;
                    CreateArmorEquipTime = LocalTime;
                }
                else return;
                break;
            case 2:
                if (!boss && LocalTime - CreateWeapon2EquipTime >= CommonHeader.EquipWeapon2CreateTime)
                {
                    newObject = Instantiate(
                        ResourceManager.GetInstance().GameItem3Object,
                        new Vector3(0, 0, 0),
                        this.transform.rotation) as GameObject;
                    CreateWeapon2EquipTime = LocalTime;
                }
                else return;
                break;
            case 3:
                if (!boss && LocalTime - CreateHelmetEquipTime >= CommonHeader.EquipHelmetCreateTime)
                {
                    newObject = Instantiate(
                        ResourceManager.GetInstance().GameItem4Object,
                        new Vector3(0, 0, 0),
                        this.transform.rotation) as GameObject;
                    CreateHelmetEquipTime = LocalTime;

                }
                else return;
                break;
        }

        // The object's ItemObject gets the item index, the monster index and the boss flag.
        ItemObject pFlyObject = newObject.GetComponent<ItemObject>();
        pFlyObject.Init(ItemIndex, Monsterindex, boss);
        
        // The object is parented first, so the scale and position set next are relative to
        // CoinParent. The z of StartPosition is dropped.
        newObject.transform.parent = CoinParent;
        newObject.transform.localScale = new Vector3(0.13f, 0.13f);
        newObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        // Registering the item lets ItemAllDelete destroy it and ItemFastGetAll pull it in.
        m_vItemObjectList.Add(pFlyObject);
    }

    /// <summary>
    /// 전체보기 한후 돌아올때 사용하는 트루 인지 펄스 인지 를 인자에 넣어야함.
    /// </summary>
    /// <param name="isBackup"></param>
    public void BackupSkillInfo(bool isBackup)
    {
        // True copies each skill's state and current cooldown into vBackupSkillInfo, then
        // reinitialises and refreshes the skill UI. False copies the snapshot back and only
        // refreshes, so a restore gets whatever the last true call saved.
        if (isBackup)
        {
            // The loop index is cast to SkillType, so both dictionaries must hold the keys
            // 0..Count-1 of vSkillInfo.
            for (int i = 0; i < vSkillInfo.Count; i++)
            {
                vBackupSkillInfo[(DefineEnum.SkillType)i].eState = vSkillInfo[(DefineEnum.SkillType)i].eState;
                vBackupSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime;
            }
            GM.SkillInit();
            GM.SkillRefresh();
        }
        else
        {
            for (int i = 0; i < vSkillInfo.Count; i++)
            {
                vSkillInfo[(DefineEnum.SkillType)i].eState = vBackupSkillInfo[(DefineEnum.SkillType)i].eState;
                vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = vBackupSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime;
            }
            GM.SkillRefresh();
        }
    }

    public void CreateTicket(Vector3 StartPosition, int Count, int GroundIndex, bool boss = false)
    {
       
	}
    public void CreateOpenTicket(GameObject parentObject)
    {
        // Nothing is created until mHighRevivalWave reaches 21.
        if (mHighRevivalWave < 21)
            return;

        GameObject newObject = null;
        newObject = Instantiate(
            ResourceManager.GetInstance().NGUITicketObject,
            new Vector3(0, 0, 0),
            this.transform.rotation) as GameObject;

        NGUITicketObject pFlyObject = newObject.GetComponent<NGUITicketObject>();
        pFlyObject.Init();
        // Parenting to parentObject with a zero localPosition puts the ticket at that object's
        // position. Reparenting to NGUICoinParent keeps that world position, because the
        // Transform.parent setter preserves it.
        newObject.transform.parent = parentObject.transform;
        newObject.transform.localPosition = new Vector3(0, 0, 0);
        newObject.transform.parent = GM.NGUICoinParent;
        newObject.transform.localScale = new Vector3(1.5f, 1.5f);
    }

    public void TreasureCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
    {
        
    }
    
    /// <summary>
    /// Looks up the display size for an equipment type and index in the offset table;
    /// GetEquipmentOffset reads the offset from the same entry.
    /// </summary>
    public float GetEquipmentSize(DefineEnum.EquipType eType, int index)
    {
        return mEquipmentOffsetData.GetData(eType, index).fSize;
    }
    public Vector2 GetEquipmentOffset(DefineEnum.EquipType eType, int index)
    {
        return mEquipmentOffsetData.GetData(eType, index).Offset;
    }
    /// <summary>
    /// 보스의 코인을 만든다.
    /// </summary>
    /// <param name="StartPosition">시작 위치</param>
    /// <param name="Gold">골드 양</param>
    /// <param name="GroundIndex">배경과 관련</param>
    public void BossCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex)
    {
        // Runs the drop as a coroutine on this component, so the coins appear in bursts over
        // several frames.
        StartCoroutine(BossCreateCoinCo(StartPosition, Gold, GroundIndex));
    }
    private IEnumerator BossCreateCoinCo(Vector3 StartPosition, int Gold, int GroundIndex)
    {
        float CreateDelayTime = 0;
        int count = 0;
        while (true)
        {
            // Time.fixedDeltaTime is added once per rendered frame, so the burst rate follows the
            // frame rate. With 0.02 per frame, the total passes 0.05 on every third frame.
            CreateDelayTime += Time.fixedDeltaTime;
            if (CreateDelayTime > 0.05f)
            {
                int createCount = 0;
                // Gold / 50 is integer division. Gold of 150 or more gives 2 coins, 101..149 gives
                // 3 (ceil of Gold / 50.0), 60 gives 2, and 0 gives none.
                if (Gold / 50 > 2)
                {
                    createCount = 2;
                }
                else
                {
                    createCount = Mathf.CeilToInt(Gold / 50.0f);
                }

                for (int i = 0; i < createCount; i++)
                {
                    CoinObject newObject = null;
                    newObject = vCoinStorage.GetStorageObject();
                    newObject.gameObject.SetActive(true);
                    newObject.Init(DefineEnum.CoinGetType.None, true);
                    // Each coin carries an equal share, so 149 gold split into 3 coins gives about
                    // 49.67 per coin. Every burst splits the full Gold again.
                    newObject.m_fGold = (float)Gold / (float)createCount;
                    newObject.transform.parent = CoinParent;
                    newObject.transform.localScale = new Vector3(1, 1);
                    newObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
                }
                count++;
                CreateDelayTime = 0;
            }
            // count rises once per burst, so the loop ends after the 21st burst.
            if (count > 20)
                {
                    yield break;
                }
                yield return null;
        }
    }

    public void PlayCoinBoxAnimation()
    {
        // Skipped in battery save mode. Otherwise it restarts the fade-in of the coin box for the
        // current mode by zeroing its timer; other modes change nothing.
        if (mBatterySaveModeFlag)
            return;

        switch (eGameMode)
        {
            case DefineEnum.GameMode.Single:
                GM.mCoinBoxState = DefineEnum.CoinBoxState.FadeIn;
                GM.CoinAniTime = 0;
                break;
            case DefineEnum.GameMode.Gold:
                GM.mGoldStageCoinBoxState = DefineEnum.CoinBoxState.FadeIn;
                GM.GoldStageCoinAniTime = 0;
                break;
            case DefineEnum.GameMode.Infinite:
                GM.mBlackCoinBoxState = DefineEnum.CoinBoxState.FadeIn;
                GM.BlackCoinAniTime = 0;
                break;
        }
    }

    public void CreateCoin(Vector3 startPos, int Gold)
    {
        int createCount = 0;

        // Uses the same count rule as the boss coins: 150 gold or more makes 2 coins, smaller
        // amounts make ceil(Gold / 50.0) coins.
        if (Gold / 50 > 2)
        {
            createCount = 2;
        }
        else
        {
            createCount = Mathf.CeilToInt(Gold / 50.0f);
        }

        for (int i = 0; i < createCount; i++)
        {
            CoinObject newObject = null;
            newObject = vCoinStorage.GetStorageObject();
            newObject.gameObject.SetActive(true);
            // Unlike the boss path, the gold share and world position are set before Init, and
            // Init gets no second argument.
            newObject.m_fGold = (float)Gold / (float)createCount;
            newObject.transform.parent = CoinParent;
            Util.instance.setScale(newObject.gameObject, new Vector3(1, 1, 1));
            newObject.transform.position = new Vector3(startPos.x, startPos.y, 0);
            newObject.Init(DefineEnum.CoinGetType.None);
        }
    }

    public void CreateBonusCoin(Vector3 startPos, int Gold)
    {
        int createCount = 0;

        // Same split rule and order as CreateCoin, but the coins come from the bonus pool.
        if (Gold / 50 > 2)
        {
            createCount = 2;
        }
        else
        {
            createCount = Mathf.CeilToInt(Gold / 50.0f);
        }

        for (int i = 0; i < createCount; i++)
        {
            CoinObject newObject = null;
            newObject = vBonusCoinStorage.GetStorageObject();
            newObject.gameObject.SetActive(true);
            newObject.m_fGold = (float)Gold / (float)createCount;
            newObject.transform.parent = CoinParent;
            Util.instance.setScale(newObject.gameObject, new Vector3(1, 1, 1));
            newObject.transform.position = new Vector3(startPos.x, startPos.y, 0);
            newObject.Init(DefineEnum.CoinGetType.None);
        }
    }

    public void CreateEqiup(Vector3 startPos, bool isBoss = false)
    {
        // A pooled object is placed at the world start position. It receives BossGetEquipment for
        // boss drops and NormalGetEquipment otherwise.
        EquipObject newObject = vEquipFlyStorage.GetStorageObject();
        newObject.gameObject.SetActive(true);
        newObject.transform.parent = CoinParent;
        Util.instance.setScale(newObject.gameObject, new Vector3(1, 1, 1));

        newObject.transform.position = new Vector3(startPos.x, startPos.y, 0);
        if (isBoss)
            newObject.Init(BossGetEquipment());
        else
            newObject.Init(NormalGetEquipment());
    }

    public void CreateBlackCoin(Vector3 startPos, int Gold)
    {
        int createCount = 0;

        // Black gold uses a divisor of 30. 90 or more makes 2 pieces, 61..89 makes 3, and 45 makes
        // 2 of 22.5 each.
        if (Gold / 30 > 2)
        {
            createCount = 2;
        }
        else
        {
            createCount = Mathf.CeilToInt(Gold / 30.0f);
        }

        for (int i = 0; i < createCount; i++)
        {
            BlackGoldObject newObject = null;
            newObject = vBlackGoldStorage.GetStorageObject();
            newObject.gameObject.SetActive(true);
            newObject.m_fGold = (float)Gold / (float)createCount;
            newObject.transform.parent = CoinParent;
            Util.instance.setScale(newObject.gameObject, new Vector3(1, 1, 1));
            newObject.transform.position = new Vector3(startPos.x, startPos.y, 0);
            newObject.Init(DefineEnum.CoinGetType.None);
        }
    }

    public void CreateTicket(Vector3 startPos, int value, DefineEnum.GameMode eType)
    {
        // The pooled ticket is placed at the world start position and initialised with its game
        // mode.
        TicketObject newObject = vTicketStorage.GetStorageObject();
        newObject.gameObject.SetActive(true);
        newObject.transform.parent = CoinParent;
        Util.instance.setScale(newObject.gameObject, new Vector3(1, 1, 1));
        newObject.transform.position = new Vector3(startPos.x, startPos.y, 0);
        newObject.Init(eType);
    }

    public bool AllCoinGotFlag()
    {


        // Returns false as soon as any coin or bonus coin is active. Both pools are walked with
        // the coin pool's length, so the bonus pool must be at least that long.
        for (int i = 0; i < vCoinStorage.Storage.Length; i++)
        {
            if (vCoinStorage.Storage[i].gameObject.activeSelf)
            {
                return false;
            }
            if (vBonusCoinStorage.Storage[i].gameObject.activeSelf)
                return false;
        }
        return true;
    }


    public void CoinAllDelete()
    {
        // Deactivates every coin in both pools under the same length rule as AllCoinGotFlag.
        for (int i = 0; i < vCoinStorage.Storage.Length; i++)
        {
            vCoinStorage.Storage[i].gameObject.SetActive(false);
            vBonusCoinStorage.Storage[i].gameObject.SetActive(false);
        }
    }

    public void CoinFastGetAll(float time = 2.0f)
    {
        StartCoroutine(CoinFastGetAllCo(time));
    }
    private IEnumerator CoinFastGetAllCo(float time)
    {
        // WaitForSeconds uses scaled time. After it, every coin still active in either pool is
        // told to fly in at once.
        yield return new WaitForSeconds(time);

        // 일정 시간이 지나면 플레이어쪽으로 막 코인이 날라감
        for (int i = 0; i < vCoinStorage.Storage.Length; i++)
        {
            if (vCoinStorage.Storage[i].gameObject.activeSelf)
            {
                vCoinStorage.Storage[i].FastGetCoin();
            }

            if (vBonusCoinStorage.Storage[i].gameObject.activeSelf)
            {
                vBonusCoinStorage.Storage[i].FastGetCoin();
            }
        }
    }

    public void ItemAllDelete()
    {
        // Destroys the tracked items and tickets, then clears both lists so later passes do not
        // reach destroyed objects.
        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            Destroy(m_vItemObjectList[i].gameObject);
        }

        for (int i = 0; i < m_vTicketObjectList.Count; i++)
        {
            Destroy(m_vTicketObjectList[i].gameObject);
        }

        m_vItemObjectList.Clear();
        m_vTicketObjectList.Clear();
    }

    public void ItemFastGetAll(float time = 2.0f)
    {
        StartCoroutine(ItemFastGetAllCo(time));
    }
    private IEnumerator ItemFastGetAllCo(float time)
    {
        // The list is read after the delay, so items spawned during the wait are pulled in too.
        yield return new WaitForSeconds(time);

        // 일정 시간이 지나면 플레이어쪽으로 막 아이템이 날라감
        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            m_vItemObjectList[i].FastGetItem();
        }
    }

    /// <summary>
    /// 어비스 컨텐츠시 사용하는 함수로 DataManager사용가능한 영역에서 수행해주어야 함.
    /// </summary>
    /// <param name="count"></param>
    /// <param name="GameMode"></param>
    public void AddTicket(int count, DefineEnum.GameMode gameType)
    {
        switch (gameType)
        {
            case DefineEnum.GameMode.Boss:
                // Adds to the balance and the lifetime Get total, then clamps the balance at that
                // mode's maximum; Get keeps the unclamped amount. With a max of 10, a balance of 8
                // and count 5, the balance becomes 10 and Get grows by 5.
                sBossTicket.Value += count;
                sBossTicket.Get += count;
                if (CommonHeader.BossTicketMax < sBossTicket.Value)
                    sBossTicket.Value = CommonHeader.BossTicketMax;

                break;
            case DefineEnum.GameMode.Infinite:
                sInfiniteTicket.Value += count;
                sInfiniteTicket.Get += count;
                if (CommonHeader.InfiniteTicketMax < sInfiniteTicket.Value)
                    sInfiniteTicket.Value = CommonHeader.InfiniteTicketMax;

                break;
            case DefineEnum.GameMode.Gold:
                sGoldTicket.Value += count;
                sGoldTicket.Get += count;
                if (CommonHeader.GoldTicketMax < sGoldTicket.Value)
                    sGoldTicket.Value = CommonHeader.GoldTicketMax;

                // Gold regeneration keeps running only below the max. At the max, the countdown is
                // reset to the full create time.
                GoldTicketChargeFlag = sGoldTicket.Value < CommonHeader.GoldTicketMax;
                if (!GoldTicketChargeFlag)
                    GoldTicketTime = CommonHeader.GoldTicketCreateTime;

                break;
        }
    }
    /// <summary>
    /// 어비스 컨텐츠시 사용하는 함수로 DataManager사용가능한 영역에서 수행해주어야 함.
    /// </summary>
    /// <param name="count"></param>
    /// <param name="GameMode"></param>
    public void BuyTicket(int count, DefineEnum.GameMode gameType)
    {
        // Unlike AddTicket, no clamp is applied, so bought tickets can push a balance past its
        // maximum. For gold, charging stops once the balance is at or above the max.
        switch (gameType)
        {
            case DefineEnum.GameMode.Boss:
                sBossTicket.Value += count;
                sBossTicket.Get += count;

                break;
            case DefineEnum.GameMode.Infinite:
                sInfiniteTicket.Value += count;
                sInfiniteTicket.Get += count;
                break;
            case DefineEnum.GameMode.Gold:
                sGoldTicket.Value += count;
                sGoldTicket.Get += count;

                GoldTicketChargeFlag = sGoldTicket.Value < CommonHeader.GoldTicketMax;
                if (!GoldTicketChargeFlag)
                    GoldTicketTime = CommonHeader.GoldTicketCreateTime;
                break;
        }
    }

    /// <summary>
    /// 어비스 컨텐츠시 사용하는 함수로 DataManager사용가능한 영역에서 수행해주어야 함.
    /// </summary>
    /// <param name="count"></param>
    /// <param name="GameMode"></param>
    public void CheatAttTicket(int count, DefineEnum.GameMode gameType)
    {
        // Adds tickets with no clamp and without touching the gold charge flag or timer.
        switch (gameType)
        {
            case DefineEnum.GameMode.Boss:
                sBossTicket.Value += count;
                sBossTicket.Get += count;
                break;
            case DefineEnum.GameMode.Infinite:
                sInfiniteTicket.Value += count;
                sInfiniteTicket.Get += count;
                break;
            case DefineEnum.GameMode.Gold:
                sGoldTicket.Value += count;
                sGoldTicket.Get += count;
                break;
        }
    }
    public void MinusTicketTime(float time)
    {
        // Splits elapsed time into whole tickets and a leftover. A create time of 600 and time
        // 1500 give 2 tickets with 300 left over.
        int ticketIncreaseCnt = (int)(time / CommonHeader.GoldTicketCreateTime);
        float remainTime = time % CommonHeader.GoldTicketCreateTime;

        // Zero or negative time changes nothing.
        if (time > 0)
        {
            //소수점땜에 이렇게 하자
            if (sGoldTicket.Value >= CommonHeader.GoldTicketMax)
            {
                // Already at or above the max, so charging stops and the countdown is left as it
                // is.
                GoldTicketChargeFlag = false;
            }
            //티켓 최대 이상 후보 예상시점
            else if (sGoldTicket.Value + ticketIncreaseCnt >= CommonHeader.GoldTicketMax)
            {
                GoldTicketChargeFlag = false;
                // The whole tickets would reach the max, so the balance is set to the max and the
                // countdown is reset.
                sGoldTicket.Value = CommonHeader.GoldTicketMax;
                GoldTicketTime = CommonHeader.GoldTicketCreateTime;
            }
            else
            {
                // GoldTicketTime holds the time left until the next ticket. The leftover is taken
                // off it after the whole tickets are added.
                AddTicket(ticketIncreaseCnt, DefineEnum.GameMode.Gold);
                if (GoldTicketTime > remainTime)
                {
                    GoldTicketTime = GoldTicketTime - remainTime;
                }
                else
                {
                    // If the leftover covers the countdown, one more ticket is granted and the
                    // excess is carried into a fresh countdown. A countdown of 200 with 300 left
                    // over gives an extra ticket and a new countdown of 600 - 100 = 500, or the
                    // full time if now at the max.
                    remainTime = remainTime - GoldTicketTime;
                    AddTicket(1, DefineEnum.GameMode.Gold);
                    GoldTicketTime = sGoldTicket.Value < CommonHeader.GoldTicketMax ? CommonHeader.GoldTicketCreateTime - remainTime : CommonHeader.GoldTicketCreateTime;
                }
            }
        }
    }

    public void UseTicket(int count, DefineEnum.GameMode gameType)
    {
        switch (gameType)
        {
            case DefineEnum.GameMode.Boss:
                // The balance is reduced with no check against it. The boss and infinite branches
                // each record one play achievement per call, whatever the count.
                sBossTicket.Value -= count;
                sBossTicket.Used += count;
                AddAchievementCount(DefineEnum.AchievementType.BossDungeonPlayCount, 1);
                break;
            case DefineEnum.GameMode.Infinite:
                sInfiniteTicket.Value -= count;
                sInfiniteTicket.Used += count;
                AddAchievementCount(DefineEnum.AchievementType.InfiniteDungeonPlayCount, 1);
                break;
            case DefineEnum.GameMode.Gold:
                sGoldTicket.Value -= count;
                sGoldTicket.Used += count;
                // Spending gold tickets below the max restarts regeneration.
                if (sGoldTicket.Value < CommonHeader.GoldTicketMax)
                {
                    GoldTicketChargeFlag = true;
                }
                break;
        }
        // The notification is hidden first and shown again only if something is playable.
        // Something is playable when best wave passes the general gate and either a mode has
        // enough tickets and its own wave gate is passed, or an exploration has finished.
        GM.SpecialDungeonNotiSprite.SetActive(false);
        if (sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
        {
            if (sBossTicket.Value >= CommonHeader.WorldBossUseTicket && sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
            {
                GM.SpecialDungeonNotiSprite.SetActive(true);
            }
            if (sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket && sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
            {
                GM.SpecialDungeonNotiSprite.SetActive(true);
            }
            if (sGoldTicket.Value >= CommonHeader.GoldStageUseTicket && sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
            {
                GM.SpecialDungeonNotiSprite.SetActive(true);
            }

            if (sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
            {
                for (int i = 0; i < vExploreInfo.Count; i++)
                {
                    // An exploration counts as finished when it is running and its remaining time
                    // has reached zero or less.
                    if (vExploreInfo[i].bIsExplore && vExploreInfo[i].nRemainTime <= 0)
                    {
                        GM.SpecialDungeonNotiSprite.SetActive(true);
                        break;
                    }
                }
            }
        }
        else GM.SpecialDungeonNotiSprite.SetActive(false);
    }

    public IEnumerator CameraShake(float EndTime, float Shake = 0.03f)
    {
        float ShakeTime = 0;
        // Each frame moves the camera to the saved base position plus a random offset within
        // radius Shake, with z forced to 0. Time advances by deltaTime * GameSpeed, so a faster
        // game speed shortens the shake.
        while (EndTime > ShakeTime)
        {
            Vector3 backupPos = GM.camTransform.localPosition;
            Vector3 newPos = GM.TopParentBackupPos + UnityEngine.Random.insideUnitSphere * Shake;
            backupPos.x = newPos.x;
            backupPos.y = newPos.y;
            backupPos.z = 0;
            GM.camTransform.localPosition = backupPos;
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }
        // Ends at the saved base position itself, including that position's own z.
        GM.camTransform.localPosition = GM.TopParentBackupPos;
    }
    public IEnumerator ObjectShake(Transform trans, float EndTime, float Shake = 0.01f)
    {
        float ShakeTime = 0;
        // Waits 0.03 scaled seconds before sampling the base position. That wait counts toward
        // EndTime.
        while (ShakeTime < 0.03f)
        {
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }

        Vector3 BackupPosition = trans.localPosition;
        while (EndTime > ShakeTime)
        {
            trans.localPosition = BackupPosition + UnityEngine.Random.insideUnitSphere * Shake;
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }
        // Puts the object back at the position sampled after the initial wait.
        trans.localPosition = BackupPosition;
    }

    /// <summary>
    /// 요정 변경 시 아이템을 착용한 요정도 같이 장착해주는 함수.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    public void FairyChange(DefineEnum.FairyType type, int index)
    {
        List<DefineStruct.FairyInfo> targetList = null;

        switch (type)
        {
            case DefineEnum.FairyType.Attaker:
                targetList = vAttackerFairyInfo;
                break;
            case DefineEnum.FairyType.Healer:
                targetList = vHealerFairyInfo;
                break;
        }

        // The chosen index is set to Use and any other entry in Use becomes Open, so only one
        // fairy of the list stays in use. Entries in other states keep them.
        for (int i = 0; i < targetList.Count; i++)
        {
            if (index == i)
            {
                targetList[i].ePurchaseState = DefineEnum.FairyState.Use;
                // The branch follows the entry's own nFairyType, not the type argument. The Spine
                // asset path is built from index + 1, so index 0 loads "AttackerPet1" or
                // "HealerPet1".
                if (targetList[i].nFairyType == DefineEnum.FairyType.Attaker)
                {
                    GM.AttackerFairy.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = (Spine.Unity.SkeletonDataAsset)Resources.Load("Spine/Fairy/AttackerPet" + (index + 1));
                    GM.AttackerFairy.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
                    //요정 착용 이펙트 표시
                    if (index == 5)
                    {
                        // The background effect is on only for index 5 and off for every other
                        // index.
                        GM.AttackerBackgroundEffect.SetActive(true);
                    }
                    else
                    {
                        GM.AttackerBackgroundEffect.SetActive(false);
                    }
                }
                else
                {
                    GM.HealerFairy.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = (Spine.Unity.SkeletonDataAsset)Resources.Load("Spine/Fairy/HealerPet" + (index + 1));
                    GM.HealerFairy.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
                    //요정 착용 이펙트 표시
                    if (index == 5)
                    {
                        GM.HealerBackgroundEffect.SetActive(true);
                    }
                    else
                    {
                        GM.HealerBackgroundEffect.SetActive(false);
                    }
                }
            }
            else if (targetList[i].ePurchaseState == DefineEnum.FairyState.Use)
            {
                targetList[i].ePurchaseState = DefineEnum.FairyState.Open;
            }
        }

        // The new fairy states are written to the save file right after the change.
        SaveDataFile();
    }

    public float GetFairyAbility(DefineEnum.FairyType eFairyType, DefineEnum.FairyAbilityType eFairyAbilityType)
    {
        // Hands off to the calculator for the fairy type. A type that matches neither case returns
        // 0.
        switch (eFairyType)
        {
            case DefineEnum.FairyType.Attaker:
                return FairyAttacker(eFairyAbilityType);

            case DefineEnum.FairyType.Healer:
                return FairyHealer(eFairyAbilityType);

        }
        return 0;
    }
}
