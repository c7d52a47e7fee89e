/*
 * Gameplay rules for one part of the DataManager singleton: previews of equipment disassembly
 * yields, achievement progress and claims, damage between the hero and monsters, per-mode clear
 * checks and mode switching, stat-upgrade pricing and auto-upgrade, costume stat totals, storage
 * limits, item counts, boss lookups and buffs. Most methods read or change shared fields such as
 * vEquipStorage under mNowViewEquipment, vAchievementList, mHeroObject.Stat, sGold and the
 * game-state fields, and they use table objects like mEquipData and mAchievementData for the
 * numbers. Some results depend on call order: disassembly previews read costume totals that
 * CostumeStatRefresh rebuilds. The Go* entry methods set eGameMode and m_eGameState before
 * GM.LoadingPageStart runs the scene change.
 */
using UnityEngine;
using System;
using LitJson;
using DormeBex;
using HDConsoleSystem;
using MarketData;
using HDUDPSocket;
using HDTextLanguage;
using TorsaZa;
using HDFirebase;

public partial class DataManager : MonoBehaviour
{
    #region //분해 공통 부분
    //분해 예상 재화 리턴
    public long GetDisassambleValue(int Tier, bool isAll, int UniqueIndex = -1)
    {
        long dissTotalValue = 0;
        // Bonus percent from the costume powder stat plus the VoodooPriests conqueror ability, as
        // a fraction. For example, 15 + 5 gives 0.2.
        float powderRate = (GetCostumeStat(DefineEnum.CostumeStatType.SpecialEquipPowder) + m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].fConquerorAbility) * 0.01f;

        if (isAll == true)
        {
            for (int i = vEquipStorage[mNowViewEquipment].Count - 1; i >= 0; --i)
            {
                DefineStruct.EquipmentData data = mEquipData.GetData(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].Tier);

                // Locked items are skipped, so a bulk disassembly never counts them.
                if (vEquipStorage[mNowViewEquipment][i].Lock == false && vEquipStorage[mNowViewEquipment][i].Tier == Tier)
                {
                    dissTotalValue += data.nBasicDissValue;
                    // The bonus is cut to a whole number. With base 100 and rate 0.2 this adds 20.
                    // With base 7 it adds 1, since 1.4 is truncated.
                    dissTotalValue += (long)(data.nBasicDissValue * powderRate);
                    // Each grade above 1 adds one nAccDissValue. Example: base 100, bonus 20, acc
                    // 10 and grade 3 give 100 + 20 + 20 = 140 before the stone refund.
                    dissTotalValue += (data.nAccDissValue * (vEquipStorage[mNowViewEquipment][i].Grade - 1));

                    // Part of the stones spent on levelling the item comes back, scaled by
                    // EquipmentPayback. GetUsedEquipStone takes the list position i, not the
                    // UniqueIndex.
                    dissTotalValue += (long)(GetUsedEquipStone(i) * CommonHeader.EquipmentPayback);
                }
            }
        }
        else
        {
            for (int i = 0; i < vEquipStorage[mNowViewEquipment].Count; ++i)
            {
                if (vEquipStorage[mNowViewEquipment][i].UniqueIndex == UniqueIndex)
                {
                    DefineStruct.EquipmentData data = mEquipData.GetData(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].Tier);
                    
                    dissTotalValue += data.nBasicDissValue;
                    dissTotalValue += (long)(data.nBasicDissValue * powderRate);
                    dissTotalValue += (data.nAccDissValue * (vEquipStorage[mNowViewEquipment][i].Grade - 1));

                    dissTotalValue += (long)(GetUsedEquipStone(i) * CommonHeader.EquipmentPayback);
                    
                    // Unique indexes are treated as distinct, so the search stops at the first
                    // hit.
                    break;
                }
            }
        }

        return dissTotalValue;
    }

    /// <summary>
    /// Counts the items that GetDisassambleValue would include under the same arguments, using the
    /// same lock and tier filter or the same UniqueIndex match. The single-item form therefore
    /// returns 0 or 1.
    /// </summary>
    public long GetDisassambleCount(int Tier, bool isAll, int UniqueIndex = -1)
    {
        long totalCount = 0;
        float powderRate = (GetCostumeStat(DefineEnum.CostumeStatType.SpecialEquipPowder) + m_vConquerorDataList[DefineEnum.ConquerorType.VoodooPriests].fConquerorAbility) * 0.01f;

        if (isAll == true)
        {
            for (int i = vEquipStorage[mNowViewEquipment].Count - 1; i >= 0; --i)
            {
                DefineStruct.EquipmentData data = mEquipData.GetData(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].Tier);

                if (vEquipStorage[mNowViewEquipment][i].Lock == false && vEquipStorage[mNowViewEquipment][i].Tier == Tier)
                {
                    totalCount++;
                }
            }
        }
        else
        {
            for (int i = 0; i < vEquipStorage[mNowViewEquipment].Count; ++i)
            {
                if (vEquipStorage[mNowViewEquipment][i].UniqueIndex == UniqueIndex)
                {
                    DefineStruct.EquipmentData data = mEquipData.GetData(vEquipStorage[mNowViewEquipment][i].Type, vEquipStorage[mNowViewEquipment][i].Tier);

                    totalCount++;

                    break;
                }
            }
        }

        return totalCount;
    }

    /// <summary>
    /// Raises the spendable balance and the lifetime amount gained for one equipment type's stones
    /// together.
    /// </summary>
    public void addEquipStone(DefineEnum.EquipType eType, long value)
    {
        sEquipStone[eType].Value += value;
        sEquipStone[eType].Get += value;
    }

    /// <summary>
    /// Lowers the balance and adds to the lifetime amount used. Value therefore stays equal to Get
    /// minus Used whenever both methods are the only writers.
    /// </summary>
    public void useEquipStone(DefineEnum.EquipType eType, long value)
    {
        sEquipStone[eType].Value -= value;
        sEquipStone[eType].Used += value;
    }

    //분해할 장비의 마력석 수치 얻기
    public long GetUsedEquipStone(int index)
    {
        long retValue = 0;
        DefineStruct.EquipmentData equipData = mEquipData.GetData(vEquipStorage[mNowViewEquipment][index].Type, vEquipStorage[mNowViewEquipment][index].Tier);

        for (int i = 0; i < vEquipStorage[mNowViewEquipment][index].sLevel.Value; ++i)
        {
            long sumValue = 0;
            sumValue = equipData.nBasicGradeUpPoint + (vEquipStorage[mNowViewEquipment][index].Grade - 1) * equipData.nAccGradeUpPoint;
            // The step index i starts at 0, so the first level costs the plain base with no
            // percentage added.
            sumValue += Mathf.CeilToInt(sumValue * 0.01f * (i * equipData.nAccLevelUpPoint));

            retValue += sumValue;
        }

        return retValue;
    }
    #endregion

    #region //업적 공통 부분
    //GP 업적 부분
    private void GPAchievementCheck(int start, int end, int Value)
    {
        for (int i = start; i < end; ++i)
        {
            if (mGoogleAchievData.GetData(i).bCompleteFlag == false)
            {
                if (Value >= mGoogleAchievData.GetData(i).nRewardCondition)
                {
                    // The flag is set even when the player is not logged in, so that entry is not
                    // reported later.
                    mGoogleAchievData.GetData(i).bCompleteFlag = true;

                    if (TorsaZa.SocialManager.instance.m_bLoginFlag)
                        Social.ReportProgress(mGoogleAchievData.GetData(i).strCode, 100.0f, callbackAchievement);
                }
            }
        }
    }

    private void callbackAchievement(bool result)
    {
        Debug.Log("TelviNo Achievement Report : " + result);
    }

    /// <summary>
    /// Sets the progress count to point, but never lowers it, because a smaller point is ignored.
    /// It then marks the current tier's completion popup as shown without displaying it, unlike
    /// AddAchievementCount.
    /// </summary>
    public void AddAchievementCountDirect(DefineEnum.AchievementType type, long point)
    {
        if (vAchievementList[type].nNowCompleteCount <= point)
        {
            vAchievementList[type].nNowCompleteCount = point;
        }

        if (type == DefineEnum.AchievementType.TotalPlayTime)
        {
            // Only checked while tiers remain, meaning nOrder is below the number of tiers defined
            // for this type.
            if (mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
            {
                // Play time is compared against 60 times the listed condition. A condition of 30
                // needs a count of 1800.
                if (vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition * 60)
                {
                    if (vAchievementList[type].bCompletePop == false)
                    {
                        vAchievementList[type].bCompletePop = true;
                    }
                }
            }
        }
        else
        {
            if (mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
            {
                if (vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition)
                {
                    if (vAchievementList[type].bCompletePop == false)
                    {
                        vAchievementList[type].bCompletePop = true;
                    }
                }
            }
        }

        // Refreshes the notification state after the count changes.
        AchievementNotiRefresh();
    }

    //count 달성 횟수 증가 , 마지막 업적 달성체크
    public void AddAchievementCount(DefineEnum.AchievementType type, int point = 1)
    {
        vAchievementList[type].nNowCompleteCount += point;

        if (type == DefineEnum.AchievementType.TotalPlayTime)
        {
            if (mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
            {
                if (vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition * 60)
                {
                    if (vAchievementList[type].bCompletePop == false)
                    {
                        // Popup text is the localized tier title in quotes, followed by the
                        // localized "Common_Complete" text.
                        StartAchievementPop("\"" + TextManager.instance.GetText(mAchievementData.GetData(type, vAchievementList[type].nOrder).strTitle) + "\" " + TextManager.instance.GetText("Common_Complete"));
                        vAchievementList[type].bCompletePop = true;
                    }
                }
            }
        }
        else
        {
            if (mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
            {
                if (vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition)
                {
                    if (vAchievementList[type].bCompletePop == false)
                    {
                        StartAchievementPop("\"" + TextManager.instance.GetText(mAchievementData.GetData(type, vAchievementList[type].nOrder).strTitle) + "\" " + TextManager.instance.GetText("Common_Complete"));
                        vAchievementList[type].bCompletePop = true;
                    }
                }
            }
        }

        // For these three types only, the new count is also checked against the platform
        // achievement table. The count is cast to int for that lookup.
        switch (type)
        {
            case DefineEnum.AchievementType.MonsterKill:
            case DefineEnum.AchievementType.CharacterUpgrade:
            case DefineEnum.AchievementType.WaveClear:
				string temp = mGPAchievementData.isCompleteAchiev(type, (int)vAchievementList[type].nNowCompleteCount);
				// An empty or null code means no platform achievement is reached at this count.
				if (string.IsNullOrEmpty(temp) == false) 
				{
					SocialManager.instance.SetAchievement(temp, DefineEnum.SocialType.GooglePlay);
				}
                break;
        }

        AchievementNotiRefresh();
    }

    /// <summary>
    /// Sums the progress counts of all types. It relies on vAchievementList being keyed by every
    /// enum value from 0 to Count - 1.
    /// </summary>
    public long AchievementTotalCompleteCount()
    {
        long totalCompleteCount = 0;

        for (int i = 0; i < vAchievementList.Count; ++i)
        {
            totalCompleteCount += vAchievementList[(DefineEnum.AchievementType)i].nNowCompleteCount;
        }

        return totalCompleteCount;
    }

    /// <summary>
    /// Returns true as soon as any achievement type has unclaimed tiers and enough progress for the
    /// current one. Play time uses the same 60 times scaling as elsewhere, and it returns false
    /// otherwise.
    /// </summary>
    public bool GetPossibleAchievReward()
    {
        for(int i = 0; i < (int)DefineEnum.AchievementType.Count; ++ i)
        {
            if(mAchievementData.GetAchievementCount((DefineEnum.AchievementType)i) > vAchievementList[(DefineEnum.AchievementType)i].nOrder)
            {
                if (i != (int)DefineEnum.AchievementType.TotalPlayTime)
                {
                    if (vAchievementList[(DefineEnum.AchievementType)i].nNowCompleteCount >= mAchievementData.GetData((DefineEnum.AchievementType)i, vAchievementList[(DefineEnum.AchievementType)i].nOrder).nRewardCondition)
                        return true;
                }
                else
                {
                    if (vAchievementList[(DefineEnum.AchievementType)i].nNowCompleteCount >= mAchievementData.GetData((DefineEnum.AchievementType)i, vAchievementList[(DefineEnum.AchievementType)i].nOrder).nRewardCondition * 60)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Pays the reward of the current tier and moves nOrder to the next tier, but only if the
    /// progress meets the condition. Otherwise nothing changes.
    /// </summary>
    public void GetAchievementReward(DefineEnum.AchievementType type)
    {
        DefineStruct.AchievementLocalData achievementReward = mAchievementData.GetData(type, vAchievementList[type].nOrder);

        if (type != DefineEnum.AchievementType.TotalPlayTime)
        {
            if (vAchievementList[type].nNowCompleteCount >= achievementReward.nRewardCondition)
            {
                // Only Gold and MagicStone pay out here. Other reward types still advance nOrder
                // below.
                switch (achievementReward.eRewardType)
                {
                    case DefineEnum.AchievementRewardType.Gold:
                        AddGold(achievementReward.nRewardValue);
                        break;
                    case DefineEnum.AchievementRewardType.MagicStone:
                        AddMagicStone(achievementReward.nRewardValue, false);
                        break;
                }

                // Advancing nOrder is what changes which tier the checks above compare against.
                vAchievementList[type].nOrder++;
            }
        }
        else
        {
            if (vAchievementList[type].nNowCompleteCount >= achievementReward.nRewardCondition * 60)
            {
                switch (achievementReward.eRewardType)
                {
                    case DefineEnum.AchievementRewardType.Gold:
                        AddGold(achievementReward.nRewardValue);
                        break;
                    case DefineEnum.AchievementRewardType.MagicStone:
                        AddMagicStone(achievementReward.nRewardValue, false);
                        break;
                }

                vAchievementList[type].nOrder++;
            }
        }
    }
    #endregion

    #region //캐릭터 공격 관련 공통 부분
    //나이프 마킹
    public void AttackMonster(MonsterObject mObject, bool SkillUsed, float SkillPer)
    {
        long TotalDamage = GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt, mObject);

        // Random.Range with ints excludes the upper bound and yields 0 to 99, so a crit percent of
        // 30 hits 30 times in 100.
        if (UnityEngine.Random.Range(0, 100) < GetStatLongValue(DefineEnum.HeroStatType.BigKnifeCriPer))
        {
            TotalDamage = (long)(TotalDamage * GetStatFloatValue(DefineEnum.HeroStatType.BigKnifeCriDmg));
        }

        if (SkillUsed == true)
        {
            // The skill adds SkillPer percent. For example, 1000 with SkillPer 50 becomes 1500.
            TotalDamage = (long)(TotalDamage + (TotalDamage * SkillPer * 0.01f));
        }

        AttackOneMonsters(TotalDamage, mObject);
        // The flag is set only after the damage call.
        mObject.mSuperKnifeDamaged = true;
    }

    //용병 몬스터 어택
    public void ConquerorAttackMonster(MonsterObject mObject, DefineEnum.ConquerorType type)
    {
        long TotalDamage = m_vConquerorDataList[type].nFixedAttack;

        if (UnityEngine.Random.Range(0, 100) < mConquerorData.GetData((int)type).nCriticalPer)
        {
            TotalDamage = (long)((float)TotalDamage * (float)mConquerorData.GetData((int)type).nCriticalDmg * 0.01f);
        }

        AttackOneMonsters(TotalDamage, mObject);
    }

    //보너스얼티밋 키 미사일
    public void AttackBonusMissileMonster(MonsterObject mObject)
    {
        long TotalDamage = GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt, mObject);
        bool isCritical = false;

        if (UnityEngine.Random.Range(0, 100) < GetStatLongValue(DefineEnum.HeroStatType.KnifeCriPer))
        {
            TotalDamage = (long)(TotalDamage * GetStatFloatValue(DefineEnum.HeroStatType.KnifeCriDmg));
            isCritical = true;
        }

        AttackOneMonsters(TotalDamage, mObject, isCritical, true);
    }

    /// <summary>
    /// Applies damage to every collider entry whose UnitCreateNumber matches the target, not just
    /// the first one. A null target is ignored.
    /// </summary>
    public void AttackOneMonsters(long attackDamage, MonsterObject mObject, bool isCritical = false, bool BonusMissile = false)
    {
        if (mObject == null)
        {
            return;
        }

        for (int i = 0; i < vMonsterColliderList.size; ++i)
        {
            if (vMonsterColliderList[i] != null && vMonsterColliderList[i].UnitCreateNumber == mObject.UnitCreateNumber)
            {
                vMonsterColliderList[i].MissileDamageMonster(attackDamage, isCritical, BonusMissile);
            }
        }
    }

    float addMonsterDamage = 0;
    //몬스터 어택
    public void AttackHeroToMonster(float attackDamage, MonsterObject MObject, bool CriticalFlag = false, bool MissFlag = false)
    {
        float HeroDex = GetStatLongValue(DefineEnum.HeroStatType.Dex);

        // Random.Range(0, 101) yields 0 to 100, so the hero evades when the roll is below the
        // current Dex value. Dex 100 evades 100 times in 101.
        if (UnityEngine.Random.Range(0, 100 + 1) < mHeroObject.Stat.sDex.Value)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, mHeroObject.transform, 0);
            return;
        }

        if (MissFlag == true)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, mHeroObject.transform, 0);
            return;
        }

        // While DexUp is active, a chance roll can cancel the hit entirely, but only if the hit is
        // weaker than the skill's ability at its current level. The table row is level minus 1.
        if (vSkillInfo[DefineEnum.SkillType.DexUp].eState == DefineEnum.SkillState.Remaining)
        {
            if (UnityEngine.Random.Range(0, 100 + 1) < CommonHeader.DexUpSkillPer)
            {
                if (attackDamage < mSkillUpdateData.GetData(DefineEnum.SkillType.DexUp, vSkillInfo[DefineEnum.SkillType.DexUp].sNowLevel.Value - 1).nSkillAbility)
                    return;
            }
        }

        float minDamage = 0;
        
        long HeroDef = GetStatLongValue(DefineEnum.HeroStatType.Def);

        int damageMin = 10;

        // Damage is attack minus defence, floored at 10. Attack 500 with defence 480 gives 20.
        // With defence 495 it gives 10.
        if (attackDamage - HeroDef > damageMin)
        {
            minDamage = attackDamage - HeroDef;
        }
        else
        {
            minDamage = damageMin;
        }

        // HpDecreasing receives the HP from before the hit, so it must run before the subtraction
        // on the next line.
        mHeroObject.HpDecreasing(mHeroObject.Stat.sHp.Value, (long)minDamage);
        
        mHeroObject.Stat.sHp.Value -= (long)minDamage;
        
        // A perfect clear is lost once HP drops below PerfectClearHP, and this flag is never set
        // back here.
        if ( PerfectClearFlag == true )
        {
            if ( mHeroObject.Stat.sHp.Value < PerfectClearHP )
            {
                PerfectClearFlag = false;
            }
        }
        if (CriticalFlag == false)
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, this.mHeroObject.transform, (int)minDamage);
        else
            EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterCriticalEffect, this.mHeroObject.transform, (int)minDamage);

        // The hero enters DYING only once. If it is already DYING or DIE, the state is kept, and
        // CommonSpeed is zeroed only on that first change.
        if (mHeroObject.Stat.sHp.Value < 1)
        {
            if (mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                if ( mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING )
                {
                    mHeroObject.Stat.CharacterState = DefineEnum.CharacterState.DYING;
                    CommonSpeed = 0f;
                }
            }
        }
        mHeroObject.HpRefresh();
    }

    /// <summary>
    /// Missile version of the hero damage path. It has the same Dex and forced-miss checks but no
    /// DexUp shield and no critical text. Unlike AttackHeroToMonster, it does not zero CommonSpeed
    /// or call HpRefresh.
    /// </summary>
    public void AttackHeroToMonsterMissile(float attackDamage, bool MissFlag = false)
    {
        if (UnityEngine.Random.Range(0, 100 + 1) < mHeroObject.Stat.sDex.Value)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, mHeroObject.transform, 0);
            return;
        }

        if (MissFlag == true)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, mHeroObject.transform, 0);
            return;
        }

        float minDamage = 0;

        long HeroDef = GetStatLongValue(DefineEnum.HeroStatType.Def);

        // The damage floor grows in whole hundreds of waves through integer division. Wave 250
        // gives 200, and any wave below 100 gives 0.
        int Step = 100 * (m_nNowWave / 100);

        if (attackDamage - HeroDef > Step)
        {
            minDamage = attackDamage - HeroDef;
        }
        else
        {
            minDamage = Step;
        }

        mHeroObject.HpDecreasing(mHeroObject.Stat.sHp.Value, (long)minDamage);

        mHeroObject.Stat.sHp.Value -= (long)minDamage;

        if ( PerfectClearFlag == true )
        {
            if ( mHeroObject.Stat.sHp.Value < PerfectClearHP )
            {
                PerfectClearFlag = false;
            }
        }

        EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, this.mHeroObject.transform, (int)minDamage);

        if (mHeroObject.Stat.sHp.Value < 1)
        {
            if (mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                if ( mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING )
                {
                    mHeroObject.Stat.CharacterState = DefineEnum.CharacterState.DYING;
                }
            }
        }
    }

    /// <summary>
    /// True only when the number of monsters killed this wave equals the number of entries in the
    /// wave data exactly.
    /// </summary>
    public bool GetGameClearFlag()
    {
        if (m_nWaveinDieMonsterCount == mWaveData.Count)
            return true;

        return false;
    }
    #endregion

    #region //게임모드 공통 부분
    /// <summary>
    /// Called for each monster death. It increments the wave kill counter first, then applies the
    /// win rule of the current mode.
    /// </summary>
    public void GameClearCheck()
    {
        m_nWaveinDieMonsterCount++;

        switch (eGameMode)
        {
            case DefineEnum.GameMode.Single:
                if (GetGameClearFlag())
                {
                    SetGameResult(DefineEnum.GameResultType.WIN);
                    m_eGameState = DefineEnum.GameState.WINCEREMONY;
                }
                break;
            // In boss mode, the first death counted wins the stage.
            case DefineEnum.GameMode.Boss:
                SetGameResult(DefineEnum.GameResultType.WIN);
                m_eGameState = DefineEnum.GameState.WINCEREMONY;
                break;
            case DefineEnum.GameMode.Infinite:
                sInfiniteMonKillCount.Value++;

                if (sInfiniteMonKillBestCount.Value < sInfiniteMonKillCount.Value)
                {
                    sInfiniteMonKillBestCount.Value = sInfiniteMonKillCount.Value;
                }

                // Each time the kills reach a multiple of the infinite wave size, one step is
                // finished. Example: with 20 monsters per wave, kills 20, 40 and so on end a step.
                if (m_nWaveinDieMonsterCount % mInfiniteWaveData.Count == 0)
                {
                    m_nInfiniteModeStep++;

                    // Auto-continue spends tickets and resets the wave counters so the next step
                    // starts fresh. Without enough tickets, or with auto off, a continue popup is
                    // shown.
                    if (mInfiniteAutoCheckFlag == true && sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket)
                    {
                        UseTicket(CommonHeader.InfiniteUseTicket, DefineEnum.GameMode.Infinite);
                        m_nWaveinDieMonsterCount = 0;
                        m_nMonsterCreatedIndex = 0;
                        m_fWaveStartTime = 0;
                    }
                    else
                    {
                        InfiniteContinuePopup InfinitePopup1 = PopupManager.instance.CreatePopup<InfiniteContinuePopup>(DefineEnum.PopupType.InfiniteContinuePopup);
                        InfinitePopup1.Setting();
                    }
                }
                break;

            case DefineEnum.GameMode.Gold:
                // Gold mode compares the separate nWaveinDieMonsterCount value, not the field
                // incremented at the top of this method. It then sets the HUD label to "n/n" and
                // the slider to full before declaring the win.
                if (nWaveinDieMonsterCount.Value == mGoldWaveData.Count)
                {
                    GM.mSPGameTimeLabel.ForceText(string.Format("{0}/{1}", nWaveinDieMonsterCount.Value, mGoldWaveData.Count));
                    GM.mSPTimeSlider.value = (float)nWaveinDieMonsterCount.Value / (float)mGoldWaveData.Count;
                    SetGameResult(DefineEnum.GameResultType.WIN);
                    m_eGameState = DefineEnum.GameState.WINCEREMONY;
                }
                break;
        }
    }

    /// <summary>
    /// Sends a stop to every entry of the monster collider list.
    /// </summary>
    public void MonsterAllStop()
    {
        for (int i = 0; i < vMonsterColliderList.size; ++i)
        {
            vMonsterColliderList[i].MonsterStop();
        }
    }
    #endregion

    /// <summary>
    /// Adds to the infinite-mode score. The best score is updated on ties as well as on gains.
    /// </summary>
    public void AddIDScore(long score)
    {
        sInfiniteMonKillScore.Value += score;

        if (sInfiniteMonKillBestScore.Value <= sInfiniteMonKillScore.Value)
        {
            sInfiniteMonKillBestScore.Value = sInfiniteMonKillScore.Value;
        }
    }

    #region //게임 결과
    /// <summary>
    /// Stores the outcome that other parts of the class read, for example GoGameWave checks for
    /// TELEPORT.
    /// </summary>
    public void SetGameResult(DefineEnum.GameResultType type)
    {
        m_eGameResultType = type;
    }
    #endregion

    #region //영웅 스탯 레벨
    /// <summary>
    /// Always returns 0.
    /// </summary>
    public float GetHeroAttTimeToLevel(DefineEnum.HeroStatType type)
    {
        return 0f;
    }

    /// <summary>
    /// Only single mode uses the player's upgrade levels. level is an offset for previews, so level
    /// 10 with offset 1 reads row 11. Every other mode uses the row for level 1, so upgrades have
    /// no effect there.
    /// </summary>
    public float GetHeroStatToLevelFloat(DefineEnum.HeroStatType type, int level = 0)
    {
        if (eGameMode == DefineEnum.GameMode.Single)
        {
            return mHeroData.GetDataFloat(type, vHeroLevel[type].Value + level);
        }
        else
        {
            return mHeroData.GetDataFloat(type, 1);
        }
    }

    /// <summary>
    /// Integer version of the lookup above, with the same mode rule.
    /// </summary>
    public long GetHeroStatToLevel(DefineEnum.HeroStatType type, int level = 0)
    {
        if (eGameMode == DefineEnum.GameMode.Single)
        {
            return mHeroData.GetDataInt(type, vHeroLevel[type].Value + level);
        }
        else
        {
            return mHeroData.GetDataInt(type, 1);
        }
    }
    #endregion

    #region //코스튬 스탯 공통 부분
    /// <summary>
    /// Rebuilds every costume stat from scratch: first all totals are zeroed, then the stats of
    /// each bought costume are summed. Zeroing first makes repeated calls give the same result.
    /// </summary>
    public void CostumeStatRefresh()
    {
        for ( int i = 0; i < (int)DefineEnum.CostumeStatType.Count; ++i )
        {
            vCostumeStat[(DefineEnum.CostumeStatType)i].Value = 0;
        }

        // The loop starts at 1, so costume entry 0 never adds to the totals.
        for (int i = 1; i < vCostumeInfo.Count; ++i)
        {
            if (vCostumeInfo[i].bBuyFlag == true)
            {
                vCostumeStat[DefineEnum.CostumeStatType.Att].Value += mCostumeData.GetData(i).nAtt;
                vCostumeStat[DefineEnum.CostumeStatType.Hp].Value += mCostumeData.GetData(i).nHp;
                vCostumeStat[DefineEnum.CostumeStatType.Def].Value += mCostumeData.GetData(i).nDef;
                vCostumeStat[DefineEnum.CostumeStatType.Cri].Value += mCostumeData.GetData(i).nCri;

                // Each costume adds its special value to at most one special stat, chosen by its
                // special type.
                switch ( mCostumeData.GetData(i).eSpecialType )
                {
                    case DefineEnum.CostumeSpecialType.Gold:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialGold].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                    case DefineEnum.CostumeSpecialType.SkillStone:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialSkillStone].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                    case DefineEnum.CostumeSpecialType.EquipPowder:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialEquipPowder].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                    case DefineEnum.CostumeSpecialType.PetPoint:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialPetPoint].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                    case DefineEnum.CostumeSpecialType.RebirthPoint:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialRebirthPoint].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                    case DefineEnum.CostumeSpecialType.BlackGold:
                        vCostumeStat[DefineEnum.CostumeStatType.SpecialBlackGold].Value += mCostumeData.GetData(i).nSpecialValue;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the total from the last CostumeStatRefresh.
    /// </summary>
    public float GetCostumeStat(DefineEnum.CostumeStatType type)
    {
        return vCostumeStat[type].Value;
    }
    #endregion

    #region //스탯업그레이드
    /// <summary>
    /// Always returns 0.
    /// </summary>
    public float GetHeroStatToUpgradeData(DefineEnum.HeroStatType type)
    {
        return 0f;
    }

    //업그레이드 될 스텟의 가격 리턴하기
    public long GetHeroStatUpgradeCost(DefineEnum.HeroStatType type, int levelplus = 0)
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Dex:
            case DefineEnum.HeroStatType.CriPer:
            case DefineEnum.HeroStatType.DoubleAtt:
            case DefineEnum.HeroStatType.KnifeCriPer:
            case DefineEnum.HeroStatType.BigKnifeCriPer:
                return mHeroUpgradeData2.GetPrice(type, instance.vHeroLevel[type].Value);
            default:
                return mHeroUpgradeData.GetPrice(type, instance.vHeroLevel[type].Value);
        }
    }

    /// <summary>
    /// Only the stats priced by the second table can hit a level limit. All other stats always
    /// report true.
    /// </summary>
    public bool IsHeroStatUpgradePossible(DefineEnum.HeroStatType type)
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Dex:
            case DefineEnum.HeroStatType.CriPer:
            case DefineEnum.HeroStatType.DoubleAtt:
            case DefineEnum.HeroStatType.KnifeCriPer:
            case DefineEnum.HeroStatType.BigKnifeCriPer:
                return mHeroUpgradeData2.IsLevelUpPossible(type, instance.vHeroLevel[type].Value);
            default:
                return true;
        }
    }

    //level 까지 업그레이드 했을때 필요한 비용
    public long GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType type, int Level = 0)
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Dex:
            case DefineEnum.HeroStatType.CriPer:
            case DefineEnum.HeroStatType.DoubleAtt:
            case DefineEnum.HeroStatType.KnifeCriPer:
            case DefineEnum.HeroStatType.BigKnifeCriPer:
                return mHeroUpgradeData2.GetPrice(type, Level);
            default:
                return mHeroUpgradeData.GetPrice(type, Level);
        }
    }

    //레벨 업그레이드 : 몇레벨 올릴지 level 입력
    public void CharacterStatLevelUp(DefineEnum.HeroStatType type, int level = 0)
    {
        vHeroLevel[type].Value += level;
        HeroStatRefresh(false);
    }

    //입력한 골드로 얼마까지 레벨업 적용가능한지 return
    public int GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType type, long gold)
    {
        long tempGoldValue = gold;
        int level = 0;

        while (tempGoldValue > 0)
        {
            tempGoldValue -= GetHeroStatToUpgradeCostData(type, vHeroLevel[type].Value + level);
            level += 1;

            if (tempGoldValue - GetHeroStatToUpgradeCostData(type, vHeroLevel[type].Value + level) < 0)
            {
                return level;
            }
        }

        return level;
    }

    //n단계의 업그레이드에 필요한 비용
    public long GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType type, int level)
    {
        long retValue = 0;
        int start = 0;
        int end = 0;

        start = vHeroLevel[type].Value;
        end = start + level;

        for (; start < end; ++start)
        {
            retValue += GetHeroStatToUpgradeCostData(type, start);
        }

        return retValue;
    }

    /// <summary>
    /// Total gold to raise Att, Hp, Def and Heal each by Level levels.
    /// </summary>
    public long GetPackageStatUpgradeCost(int Level)
    {
        long ret = 0;

        ret += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Att, Level);
        ret += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Hp, Level);
        ret += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Def, Level);
        ret += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Heal, Level);

        return ret;
    }

    /// <summary>
    /// Spends gold on the cheapest of Att, Hp, Def and Heal, one level at a time, until none of the
    /// four is affordable. Returns whether anything was bought.
    /// </summary>
    public bool HeroStatAutoUpgrade()
    {
        bool ret = false;

        while (isUpgradePossible())
        {
            // isUpgradePossible showed that at least one of the four is affordable, and the
            // cheapest is never dearer than that one, so the chosen stat is always affordable.
            DefineEnum.HeroStatType type = GetUpgradePossibleLowCostStat();

            sGold.Value -= GetHeroStatUpgradeCost(type);
            CharacterStatLevelUp(type, 1);
            ret = true;
        }

        // CharacterStatLevelUp already refreshes after each level. This last refresh runs once
        // more when at least one level was bought.
        if (ret)
        {
            HeroStatRefresh(false);            
        }

        return ret;
    }

    /// <summary>
    /// True if the current gold covers the next level of any of Att, Hp, Def or Heal.
    /// </summary>
    public bool isUpgradePossible()
    {
        if(sGold.Value >= GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Att))
        {
            return true;
        }

        if (sGold.Value >= GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Hp))
        {
            return true;
        }

        if (sGold.Value >= GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Def))
        {
            return true;
        }

        if (sGold.Value >= GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Heal))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the stat with the lowest next-level price among Att, Hp, Def and Heal, starting from
    /// Att. The strict comparison keeps the earlier stat on ties.
    /// </summary>
    private DefineEnum.HeroStatType GetUpgradePossibleLowCostStat()
    {
        long minCost = GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Att);
        DefineEnum.HeroStatType retType = DefineEnum.HeroStatType.Att;
        long CompareValue = 0;

        for (int i = 0; i < (int)DefineEnum.HeroStatType.Count; ++i)
        {
            // Only loop indexes 0, 2, 3 and 5 run a comparison, and each one compares its fixed
            // stat. A case runs only if HeroStatType.Count is greater than its index.
            switch (i)
            {
                case 0:
                    CompareValue = GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Att);
                    if (minCost > CompareValue)
                    {
                        retType = DefineEnum.HeroStatType.Att;
                        minCost = CompareValue;
                    }
                    break;
                case 2:
                    CompareValue = GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Hp);
                    if (minCost > CompareValue)
                    {
                        retType = DefineEnum.HeroStatType.Hp;
                        minCost = CompareValue;
                    }
                    break;
                case 3:
                    CompareValue = GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Def);
                    if (minCost > CompareValue)
                    {
                        retType = DefineEnum.HeroStatType.Def;
                        minCost = CompareValue;
                    }
                    break;
                case 5:
                    CompareValue = GetHeroStatUpgradeCost(DefineEnum.HeroStatType.Heal);
                    if (minCost > CompareValue)
                    {
                        retType = DefineEnum.HeroStatType.Heal;
                        minCost = CompareValue;
                    }
                    break;
            }
        }

        return retType;
    }
    #endregion

    /// <summary>
    /// Records a kill for a monster index, except in boss mode. The global index is turned into a
    /// position within the current total level, with 170 entries per level. Example: total level 2
    /// and index 175 give position 5.
    /// </summary>
    public void AddMonsterKill(int index)
    {
        if (eGameMode == DefineEnum.GameMode.Boss)
            return;

        int prevTotalLevel = index - ((m_nTotalLevel - 1) * 170);
        m_vMonsterDeathCountData[prevTotalLevel]++;

        int dropItemIndex = Mathf.FloorToInt((m_nNowWave - 1) / 10.0f);
    }
    
    /// <summary>
    /// Kill count for a position. Positions past the end of the list return 0.
    /// </summary>
    public int GetMonsterKill(int index)
    {
        if (index < m_vMonsterDeathCountData.Count)
        {
            return m_vMonsterDeathCountData[index];
        }

        return 0;
    }

    /// <summary>
    /// Sum of kills over all positions.
    /// </summary>
    public int GetAllMonsterKillCount()
    {
        int retValue = 0;

        for (int i = 0; i < m_vMonsterDeathCountData.Count; ++i)
        {
            retValue += m_vMonsterDeathCountData[i];
        }

        return retValue;
    }

    /// <summary>
    /// Adds nItemCount over the first N item entries, where N is the length of the kill-count list.
    /// </summary>
    public int GetAllItemGetCount()
    {
        int AllItemCnt = 0;
        for (int i = 0; i < m_vMonsterDeathCountData.Count; ++i)
        {
            AllItemCnt += m_vHeroItemData[i].nItemCount;
        }
        return AllItemCnt;
    }

    /// <summary>
    /// Turns the stored fraction into a percent. For example, 0.15 becomes 15.
    /// </summary>
    public float StoryGoldBonus()
    {
        return (m_fStoryGoldBonus * 100.0f);
    }

    /// <summary>
    /// Requests a move to the given wave. Repeat calls are ignored while a move is already marked
    /// as TELEPORT.
    /// </summary>
    public void GoGameWave(int index)
    {
        if (m_eGameResultType == DefineEnum.GameResultType.TELEPORT)
            return;

        // A running game is ended first, but a game in WAIT keeps that state.
        if (m_eGameState != DefineEnum.GameState.WAIT)
        {
            m_eGameState = DefineEnum.GameState.END;
        }

        m_nNowWave = index;
        // Each 1000 waves form one total level. Waves 1 to 1000 give 1, and wave 1001 gives 2.
        m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);

        m_eGameResultType = DefineEnum.GameResultType.TELEPORT;
    }

    /// <summary>
    /// Only Single changes anything here: it sets the mode and starts loading. Boss and every other
    /// mode are left unchanged.
    /// </summary>
    public void StartGameMode(DefineEnum.GameMode eMode)
    {
        switch (eMode)
        {
            case DefineEnum.GameMode.Boss:
                break;
            
            case DefineEnum.GameMode.Single:
                eGameMode = eMode;
                GM.LoadingPageStart();
                
                break;
        }
    }

    /// <summary>
    /// Enters boss mode. It sets the current and previous mode, starts the fade-in state, stores
    /// the 1-based stage index, resets the time limit and starts loading.
    /// </summary>
    public void GoBossWave(int bossWave)
    {
        eGameMode = DefineEnum.GameMode.Boss;
        ePrevGameMode = DefineEnum.GameMode.Boss;
        m_eGameState = DefineEnum.GameState.LoadingFadeIn;
        BossStageIndex = bossWave;
        BossLimitNowTime = CommonHeader.BossLimitTime;
        GM.LoadingPageStart();
    }
    
    /// <summary>
    /// Enters gold mode in the same order, storing the wave as GoldStageIndex.
    /// </summary>
    public void GoGoldWave(int wave)
    {
        eGameMode = DefineEnum.GameMode.Gold;
        ePrevGameMode = DefineEnum.GameMode.Gold;
        m_eGameState = DefineEnum.GameState.LoadingFadeIn;
        GoldStageIndex = wave;
        GM.LoadingPageStart();
    }

    /// <summary>
    /// Enters infinite mode in the same order, with no stage index to store.
    /// </summary>
    public void GoInfiniteDungeonWave()
    {
        eGameMode = DefineEnum.GameMode.Infinite;
        ePrevGameMode = DefineEnum.GameMode.Infinite;
        m_eGameState = DefineEnum.GameState.LoadingFadeIn;
        GM.LoadingPageStart();
    }

    #region //장비, 펫 공통
    /// <summary>
    /// Full only when the count equals the size exactly. A count above the size reports not full.
    /// </summary>
    public bool isEquipStorageFull(DefineEnum.EquipType eType)
    {
        return (vEquipStorageSize[eType] == vEquipStorage[eType].Count);
    }

    /// <summary>
    /// Grows the capacity by count, and the value is not checked here.
    /// </summary>
    public void EquipStorageSizeUp(DefineEnum.EquipType eType, int count)
    {
        vEquipStorageSize[eType] += count;
    }

    /// <summary>
    /// Same exact-equality rule as for equipment storage.
    /// </summary>
    public bool isPetStorageFull(DefineEnum.PetType eType)
    {
        return (vPetStorageSize[eType] == vPetStorage[eType].Count);
    }

    public void PetStorageSizeUp(DefineEnum.PetType eType, int count)
    {
        vPetStorageSize[eType] += count;
    }
    #endregion

    #region //아이템 공통 부분
    /// <summary>
    /// Returns -1 for an index past the end of the item list.
    /// </summary>
    public int GetDroptItemCount(int index)
    {
        if (m_vHeroItemData.Count > index)
            return m_vHeroItemData[index].nItemCount;

        return -1;
    }

    /// <summary>
    /// Adds nCount to the stored count as given, so its sign decides whether the stock rises or
    /// falls. The save file is written right away.
    /// </summary>
    public void UseItem(int nIndex, int nCount)
    {
        m_vHeroItemData[nIndex].nItemCount += nCount;

        SaveDataFile();
    }
    #endregion

    #region //보스
    //보스가 뛰는 스테이지 수치
    public int GetBossStageUpStepTime()
    {
        int BossLocalTime = 0;

        return BossLocalTime;
    }

    /// <summary>
    /// Always returns 0, because the local value is 0 and only scaled.
    /// </summary>
    public float GetBossStageUpStepAttack()
    {
        float BossLocalAttack = 0.0f;
        
        return (BossLocalAttack * 0.01f);
    }

    /// <summary>
    /// Always returns 0, just as the attack step above does.
    /// </summary>
    public float GetBossStageUpStepReward()
    {
        float BossLocalReward = 0.0f;

        return (BossLocalReward * 0.01f);
    }

    /// <summary>
    /// BossStageIndex is 1-based, so stage 1 reads table row 0.
    /// </summary>
    public DefineStruct.WorldBossMonsterInfo GetBossMonsterStat()
    {
        return mWorldBossData.GetData(BossStageIndex - 1);
    }
    #endregion

    #region //버프
    /// <summary>
    /// Bought time is added to any time left, so purchases stack. The buff is then switched on and
    /// the HUD icons are refreshed.
    /// </summary>
    public void BuyBuff(DefineEnum.StoreBuffType eBuffType, long addTime)
    {
        vBuffData[eBuffType].longTime += addTime;
        vBuffData[eBuffType].bUseFlag = true;

        GM.BuffSpriteCheck();
    }

    /// <summary>
    /// Switches on each buff that still has time left and refreshes the icons once for each such
    /// buff. Buffs with no time are left unchanged.
    /// </summary>
    public void BuffInitialize()
    {
        for (int i = 0; i < (int)DefineEnum.StoreBuffType.Count; ++i)
        {
            if(vBuffData[(DefineEnum.StoreBuffType)i].longTime > 0)
            {
                vBuffData[(DefineEnum.StoreBuffType)i].bUseFlag = true;
                GM.BuffSpriteCheck();
            }
        }
    }
    #endregion
}
