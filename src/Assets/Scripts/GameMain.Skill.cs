/*
 * Drives the hero's skill buttons through a state machine kept in DM.vSkillInfo. SkillInit sets
 * each slot to Lock, Waiting or Ready from the best wave reached. SkillProcess ticks every slot
 * each frame, and SkillUse fires a Ready skill. For the handled skill types, a fired skill enters
 * Remaining (a timed buff), enters Active, or, for the two bombs, spawns a pooled bomb and goes
 * straight to Waiting through UsingSkill. One field, fNowCoolTime, is the buff countdown while
 * Remaining and the cooldown countdown while Waiting, and the fill sprites are derived from it.
 * Single mode drives the mSkill* UI arrays while Boss, Infinite and Gold drive the mSPSkill*
 * arrays; the artifact and normal-start buttons live here too.
 */
using System;
using UnityEngine;
using InapptBilling;
using HDTextLanguage;
using HDPacket;
using DormeBex;
using HDG;

public partial class GameMain : SceneBase
{
    //--------일반모드 스킬사용--------

    #region 스킬을 발동시키는 메서드
    /// <summary>
    /// 스킬을 발동시키는 메서드
    /// </summary>
    /// <param name="index">발동시킬 스킬인덱스(버튼인덱스)</param>
    private void SkillUse(int index)
    {
        // The three mode branches run the same activation sequence. They differ in which UI array
        // anchors the StatUpEffect, whether that effect is gated, and the monster minimum for
        // indices 6 and 9. A slot that is not Ready (Lock, Waiting, Remaining or Active) falls
        // through every branch, so taps while a skill is running or cooling down do nothing.
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single://싱글모드
                #region switch(DM.eGameMode)
                // index is the button index and is cast straight to SkillType, so button order
                // must match the enum order for vSkillInfo, the sprite arrays and
                // CommonHeader.SkillUseRemainTime to stay aligned.
                if (DM.vSkillInfo[(DefineEnum.SkillType)index].eState == DefineEnum.SkillState.Ready)
                {
                    //몬스터 수가 부족하면 사용 안함(폭발 1,2)
                    if (index == 6 || index == 9)
                    {
                        // For button indices 6 and 9 the method returns before anything is changed
                        // when fewer than CommonHeader.BombMinMonsterCount colliders are listed.
                        // The slot stays Ready, so with the auto-skill buff SkillProcess retries
                        // it every frame until enough monsters are present.
                        if (DM.vMonsterColliderList.size < CommonHeader.BombMinMonsterCount)
                        {
                            return;
                        }
                    }
                    // The achievement counter is bumped only after the monster check passes, so a
                    // rejected use counts nothing.
                    DM.AddAchievementCount(DefineEnum.AchievementType.SkillUse, 1);
                    if (DM.m_bHideFlag)
                    {
                        // In single mode the StatUpEffect over the button plays only while
                        // DM.m_bHideFlag is true; the other modes play it unconditionally.
                        EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, mSkillCoolTimeSprites[index].transform.position, new Vector3(50, 50, 50), 1.0f);
                    }
                    //스킬 발동
                    DM.vSkillInfo[(DefineEnum.SkillType)index].fNowCoolTime = CommonHeader.SkillUseRemainTime[index];

                    // fNowCoolTime now holds this slot's buff duration; the cases below pick the
                    // next state. Remaining slots count that duration down in SkillProcess, Active
                    // slots are not ticked there, and the bomb cases overwrite it with the
                    // cooldown through UsingSkill.
                    switch ((DefineEnum.SkillType)index)
                    {
                        case DefineEnum.SkillType.WeakPointAttack:
                            #region 약점간파
                            // WeakPointAttack goes to Active rather than Remaining, so
                            // SkillProcess neither counts it down nor returns it to Waiting; its
                            // state stays Active until code outside this file changes it.
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.AttackUp://집중 공격
                            #region 집중 공격
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            // The state is switched to Remaining before HeroStatRefresh is called;
                            // the other modes keep that relative order but play the effect first.
                            DM.HeroStatRefresh();
                            // A one-off effect is spawned 0.07 units above the hero at scale 100,
                            // while the persistent AttackUpEffect child is switched on here and
                            // switched off by SkillProcess when Remaining ends.
                            EffectManager.instance.Play(DefineEnum.EffectType.SkillAttackUp, new Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y + 0.07f, mHeroObject.transform.position.z), new Vector3(100, 100, 100), 1.0f);
                            DM.mHeroObject.AttackUpEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.Vomiting://황소의 분노
                            #region 황소의 분노
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            // BloodEffect stays on for the whole Remaining period and is hidden by
                            // the matching Vomiting case in SkillProcess.
                            DM.mHeroObject.BloodEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfPierce://심장을 노리는 칼
                            #region 심장을 노리는 칼
                            // Like WeakPointAttack, KnifeOfPierce enters Active, which
                            // SkillProcess does not tick.
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfAnger://분노의 칼날
                            #region 분노의 칼날
                            // KnifeOfAnger, CriticalUp and DexUp only change state; no effect
                            // object is toggled when they start or expire.
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.Steal://강탈
                            #region 강탈
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            // GoldGetUPEffect is paired with the Steal case in SkillProcess that
                            // hides it on expiry.
                            DM.mHeroObject.GoldGetUPEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.FireBomb://화염 폭탄
                            #region 화염 폭탄
                            FireBombObject fireBombObject = null;
                            // The bomb comes from the vFireBombStorage pool and is used directly,
                            // so this path relies on the pool returning an instance.
                            fireBombObject = DM.vFireBombStorage.GetStorageObject();
                            fireBombObject.gameObject.SetActive(true);
                            // The bomb is parented under CoinParent and its scale reset to (1,1,0)
                            // through the two-argument Vector3 constructor. It is then placed on
                            // the hero, and Init is called only after the transform is set.
                            fireBombObject.transform.parent = DM.CoinParent.transform;
                            fireBombObject.transform.localScale = new Vector3(1, 1);
                            fireBombObject.transform.position = DM.mHeroObject.transform.position;
                            fireBombObject.Init();
                            // UsingSkill replaces the duration written above with the level-based
                            // cooldown and sets Waiting, so bombs skip the Remaining phase and
                            // their button goes straight into cooldown.
                            UsingSkill(DefineEnum.SkillType.FireBomb);
                            break;
                        #endregion
                        case DefineEnum.SkillType.CriticalUp://치명타 상승
                            #region 치명타 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.DexUp://민첩 상승
                            #region 민첩 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.FreezeBomb://빙결폭탄
                            #region 빙결폭탄
                            // FreezeBomb mirrors FireBomb step for step but draws from
                            // vIceBombStorage.
                            IceBombObject iceBombObject = null;
                            iceBombObject = DM.vIceBombStorage.GetStorageObject();
                            iceBombObject.gameObject.SetActive(true);
                            iceBombObject.transform.parent = DM.CoinParent.transform;
                            iceBombObject.transform.localScale = new Vector3(1, 1);
                            iceBombObject.transform.position = DM.mHeroObject.transform.position;
                            iceBombObject.Init();
                            UsingSkill(DefineEnum.SkillType.FreezeBomb);
                            break;
                            #endregion
                    }
                    //스킬 클릭 시 모두 갱신
                    SkillTabAbilityRefresh(5);
                }
                break;
            #endregion
            // Boss mode runs the same sequence against the mSPSkill* arrays.
            case DefineEnum.GameMode.Boss://보스모드
                #region switch(DM.eGameMode)
                if (DM.vSkillInfo[(DefineEnum.SkillType)index].eState == DefineEnum.SkillState.Ready)
                {
                    if (index == 6 || index == 9)
                    {
                        // Here indices 6 and 9 only need at least one collider in
                        // vMonsterColliderList, not CommonHeader.BombMinMonsterCount.
                        if (DM.vMonsterColliderList.size < 1)
                        {
                            return;
                        }
                    }
                    DM.AddAchievementCount(DefineEnum.AchievementType.SkillUse, 1);
                    // The StatUpEffect plays over the special-mode button with no flag check.
                    EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, mSPSkillCoolTimeSprites[index].transform.position, new Vector3(50, 50, 50), 1.0f);
                    DM.vSkillInfo[(DefineEnum.SkillType)index].fNowCoolTime = CommonHeader.SkillUseRemainTime[index];

                    switch ((DefineEnum.SkillType)index)
                    {
                        case DefineEnum.SkillType.WeakPointAttack:
                            #region 약점간파
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.AttackUp://집중 공격
                            #region 집중 공격
                            // The effect plays before the state change here, the reverse of single
                            // mode; HeroStatRefresh still runs after the state becomes Remaining.
                            EffectManager.instance.Play(DefineEnum.EffectType.SkillAttackUp, new Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y + 0.07f, mHeroObject.transform.position.z), new Vector3(100, 100, 100), 1.0f);
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.AttackUpEffect.SetActive(true);
                            DM.HeroStatRefresh();
                            break;
                        #endregion
                        case DefineEnum.SkillType.Vomiting://황소의 분노
                            #region 황소의 분노
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.BloodEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfPierce://심장을 노리는 칼
                            #region 심장을 노리는 칼
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfAnger://분노의 칼날
                            #region 분노의 칼날
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.Steal://강탈
                            #region 강탈
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.GoldGetUPEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.FireBomb://화염 폭탄
                            #region 화염 폭탄
                            FireBombObject fireBombObject = null;
                            fireBombObject = DM.vFireBombStorage.GetStorageObject();
                            fireBombObject.gameObject.SetActive(true);
                            fireBombObject.transform.parent = DM.CoinParent.transform;
                            fireBombObject.transform.localScale = new Vector3(1, 1);
                            fireBombObject.transform.position = DM.mHeroObject.transform.position;
                            fireBombObject.Init();
                            UsingSkill(DefineEnum.SkillType.FireBomb);
                            break;
                        #endregion
                        case DefineEnum.SkillType.CriticalUp://치명타 상승
                            #region 치명타 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.DexUp://민첩 상승
                            #region 민첩 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.FreezeBomb://빙결폭탄
                            #region 빙결폭탄
                            IceBombObject iceBombObject = null;
                            iceBombObject = DM.vIceBombStorage.GetStorageObject();
                            iceBombObject.gameObject.SetActive(true);
                            iceBombObject.transform.parent = DM.CoinParent.transform;
                            iceBombObject.transform.localScale = new Vector3(1, 1);
                            iceBombObject.transform.position = DM.mHeroObject.transform.position;
                            iceBombObject.Init();
                            UsingSkill(DefineEnum.SkillType.FreezeBomb);
                            break;
                            #endregion
                    }
                    //스킬 클릭 시 모두 갱신
                    SkillTabAbilityRefresh(5);
                }
                break;
            #endregion
            // Infinite and Gold share one branch. It matches Boss except that indices 6 and 9 use
            // CommonHeader.BombMinMonsterCount as single mode does.
            case DefineEnum.GameMode.Infinite://무한,골드모드
            case DefineEnum.GameMode.Gold:
                #region switch(DM.eGameMode)
                if (DM.vSkillInfo[(DefineEnum.SkillType)index].eState == DefineEnum.SkillState.Ready)
                {
                    //몬스터 수가 부족하면 사용 안함(폭발 1,2)
                    if (index == 6 || index == 9)
                    {
                        if (DM.vMonsterColliderList.size < CommonHeader.BombMinMonsterCount)
                        {
                            return;
                        }
                    }
                    DM.AddAchievementCount(DefineEnum.AchievementType.SkillUse, 1);
                    // These modes also anchor the StatUpEffect on mSPSkillCoolTimeSprites.
                    EffectManager.instance.Play(DefineEnum.EffectType.StatUpEffect, mSPSkillCoolTimeSprites[index].transform.position, new Vector3(50, 50, 50), 1.0f);
                    DM.vSkillInfo[(DefineEnum.SkillType)index].fNowCoolTime = CommonHeader.SkillUseRemainTime[index];

                    switch ((DefineEnum.SkillType)index)
                    {
                        case DefineEnum.SkillType.WeakPointAttack:
                            #region 약점간파
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.AttackUp://집중 공격
                            #region 집중 공격
                            EffectManager.instance.Play(DefineEnum.EffectType.SkillAttackUp, new Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y + 0.07f, mHeroObject.transform.position.z), new Vector3(100, 100, 100), 1.0f);
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.AttackUpEffect.SetActive(true);
                            DM.HeroStatRefresh();
                            break;
                        #endregion
                        case DefineEnum.SkillType.Vomiting://황소의 분노
                            #region 황소의 분노
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.BloodEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfPierce://심장을 노리는 칼
                            #region 심장을 노리는 칼
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Active;
                            break;
                        #endregion
                        case DefineEnum.SkillType.KnifeOfAnger://분노의 칼날
                            #region 분노의 칼날
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.Steal://강탈
                            #region 강탈
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            DM.mHeroObject.GoldGetUPEffect.SetActive(true);
                            break;
                        #endregion
                        case DefineEnum.SkillType.FireBomb://화염 폭탄
                            #region 화염 폭탄
                            FireBombObject fireBombObject = null;
                            fireBombObject = DM.vFireBombStorage.GetStorageObject();
                            fireBombObject.gameObject.SetActive(true);
                            fireBombObject.transform.parent = DM.CoinParent.transform;
                            fireBombObject.transform.localScale = new Vector3(1, 1);
                            fireBombObject.transform.position = DM.mHeroObject.transform.position;
                            fireBombObject.Init();
                            UsingSkill(DefineEnum.SkillType.FireBomb);
                            break;
                        #endregion
                        case DefineEnum.SkillType.CriticalUp://치명타 상승
                            #region 치명타 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.DexUp://민첩 상승
                            #region 민첩 상승
                            DM.vSkillInfo[(DefineEnum.SkillType)index].eState = DefineEnum.SkillState.Remaining;
                            break;
                        #endregion
                        case DefineEnum.SkillType.FreezeBomb://빙결폭탄
                            #region 빙결폭탄
                            IceBombObject iceBombObject = null;
                            iceBombObject = DM.vIceBombStorage.GetStorageObject();
                            iceBombObject.gameObject.SetActive(true);
                            iceBombObject.transform.parent = DM.CoinParent.transform;
                            iceBombObject.transform.localScale = new Vector3(1, 1);
                            iceBombObject.transform.position = DM.mHeroObject.transform.position;
                            iceBombObject.Init();
                            UsingSkill(DefineEnum.SkillType.FreezeBomb);
                            break;
                            #endregion
                    }
                    //스킬 클릭 시 모두 갱신
                    SkillTabAbilityRefresh(5);
                }
                break;
                #endregion
        }
    }
    /// <summary>
    /// Puts a slot straight into cooldown. The state becomes Waiting and fNowCoolTime is loaded
    /// with nSkillCoolTime from mSkillUpdateData for the slot's current level. SkillProcess then
    /// counts it down and sets Ready at zero.
    /// </summary>
    public void UsingSkill(DefineEnum.SkillType sType)
    {
        //쿨타임 계산 후 사용
        DM.vSkillInfo[sType].eState = DefineEnum.SkillState.Waiting;
        // For example, a level whose nSkillCoolTime is 30 gives fNowCoolTime 30, and at GameSpeed
        // 1 the skill is Ready again after about 30 seconds.
        DM.vSkillInfo[sType].fNowCoolTime = DM.mSkillUpdateData.GetData(sType, DM.vSkillInfo[sType].sNowLevel.Value).nSkillCoolTime;
    }
    #endregion

    #region 스킬 초기화
    /// <summary>
    /// 스킬 초기화
    /// </summary>
    public void SkillInit()
    {
        // Runs over a fixed 10 slots, so vSkillInfo, CommonHeader.SkillOpenLevel and the UI arrays
        // need at least ten entries. A slot unlocks when its open level is at or below
        // sBestWave.Value; with an open level of 20, a best wave of 20 unlocks it and 19 keeps it
        // locked.
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                for (int i = 0; i < 10; i++)
                {
                    //해금됨
                    if (CommonHeader.SkillOpenLevel[i] <= DM.sBestWave.Value)
                    {
                        mSkillLockObjects[i].SetActive(false);
                        // Single mode starts unlocked skills in Waiting with a full level-based
                        // cooldown, so none can be used until that cooldown elapses.
                        DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Waiting;
                        DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;
                    }
                    //잠김
                    else
                    {
                        DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Lock;
                        mSkillLockObjects[i].SetActive(true);
                        // Locked slots show the lock object and the localized SkillLockText, with
                        // the slot's open level passed as the format argument.
                        mSkillLockLabels[i].ForceText(string.Format(TextManager.instance.GetText("SkillLockText"), CommonHeader.SkillOpenLevel[i]));
                    }
                }
                break;
            // Boss, Infinite and Gold start unlocked skills Ready with zero cooldown and both fill
            // sprites cleared, so each unlocked skill is usable at once.
            case DefineEnum.GameMode.Boss:
            case DefineEnum.GameMode.Infinite:
            case DefineEnum.GameMode.Gold:
                for (int i = 0; i < 10; i++)
                {
                    //해금됨
                    if (CommonHeader.SkillOpenLevel[i] <= DM.sBestWave.Value)
                    {
                        mSPSkillLockObjects[i].SetActive(false);
                        DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Ready;
                        DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = 0;
                        mSPSkillUseRemainSprites[i].fillAmount = 0;
                        mSPSkillCoolTimeSprites[i].fillAmount = 0;
                    }
                    //잠김
                    else
                    {
                        DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Lock;
                        mSPSkillLockObjects[i].SetActive(true);
                        mSPSkillLockLabels[i].ForceText(string.Format(TextManager.instance.GetText("SkillLockText"), CommonHeader.SkillOpenLevel[i]));
                    }
                }
                break;
        }
    }
    #endregion

    //스킬 새로고침
    public void SkillRefresh()
    {
        // Unlocks slots whose open level has since been reached without disturbing running slots:
        // only a slot still in Lock moves to Waiting with a full cooldown. Ready, Waiting,
        // Remaining and Active slots keep their state and timer. Only Single and Boss are handled;
        // in Infinite and Gold the switch matches no case and nothing changes.
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                for (int i = 0; i < 10; i++)
                {
                    //해금됨
                    if (CommonHeader.SkillOpenLevel[i] <= DM.sBestWave.Value)
                    {
                        mSkillLockObjects[i].SetActive(false);
                        // The Lock check keeps a refresh from restarting the timer of a skill that
                        // is already unlocked.
                        if (DM.vSkillInfo[(DefineEnum.SkillType)i].eState == DefineEnum.SkillState.Lock)
                        {
                            DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Waiting;
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;
                        }
                    }
                }
                break;
            case DefineEnum.GameMode.Boss:
                for (int i = 0; i < 10; i++)
                {
                    //해금됨
                    if (CommonHeader.SkillOpenLevel[i] <= DM.sBestWave.Value)
                    {
                        // Boss mode moves newly unlocked slots to Waiting, unlike the Ready start
                        // SkillInit gives that mode.
                        mSPSkillLockObjects[i].SetActive(false);
                        if (DM.vSkillInfo[(DefineEnum.SkillType)i].eState == DefineEnum.SkillState.Lock)
                        {
                            DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Waiting;
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;
                        }
                    }
                }
                break;
        }
    }

    #region 스킬 진행 과정
    /// <summary>
    /// 스킬 진행 과정
    /// </summary>
    private void SkillProcess()
    {
        // Elapsed time is scaled by DM.GameSpeed, so every countdown runs faster at higher speed;
        // a 0.02 s frame at speed 2 removes 0.04 from fNowCoolTime.
        float fTime = Time.deltaTime * DM.GameSpeed;
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single://싱글모드
                #region switch(DM.eGameMode)
                // Loops over vSkillInfo.Count slots and casts i to SkillType, so keys must cover 0
                // to Count-1 and the sprite arrays need at least Count entries. Lock and Active
                // slots match no case and are left alone.
                for (int i = 0; i < DM.vSkillInfo.Count; i++)
                {
                    switch (DM.vSkillInfo[(DefineEnum.SkillType)i].eState)
                    {
                        //스킬 발동 상태
                        case DefineEnum.SkillState.Remaining:
                            // In Remaining, fNowCoolTime is the buff time left and the fill is
                            // that fraction of SkillUseRemainTime[i]; 3 s left of a 10 s buff
                            // gives a fill of 0.3.
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime -= fTime;
                            mSkillUseRemainSprites[i].fillAmount = DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime / CommonHeader.SkillUseRemainTime[i];
                            // On expiry the slot enters Waiting with a full level-based cooldown,
                            // hero stats and the skill tab are refreshed, and the effect object
                            // from SkillUse is hidden for AttackUp, Steal or Vomiting. Any
                            // overshoot below zero is discarded, not carried into the cooldown.
                            if (DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime <= 0)
                            {
                                DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;
                                DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Waiting;
                                DM.HeroStatRefresh();
                                SkillTabAbilityRefresh(5);
                                switch ((DefineEnum.SkillType)i)
                                {
                                    case DefineEnum.SkillType.AttackUp:
                                        DM.mHeroObject.AttackUpEffect.SetActive(false);
                                        break;
                                    case DefineEnum.SkillType.Steal:
                                        DM.mHeroObject.GoldGetUPEffect.SetActive(false);
                                        break;
                                    case DefineEnum.SkillType.Vomiting:
                                        DM.mHeroObject.BloodEffect.SetActive(false);
                                        break;
                                }
                            }
                            break;
                        //쿨타임중인 상태
                        case DefineEnum.SkillState.Waiting:
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime -= fTime;
                            // In Waiting, the fill is the remaining fraction of the current
                            // level's nSkillCoolTime, so it drains from 1 to 0; 15 s left of a 30
                            // s cooldown shows 0.5. The divisor is read every frame, so a level
                            // change during cooldown changes the ratio.
                            mSkillCoolTimeSprites[i].fillAmount = DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime / DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;

                            if (DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime <= 0)
                            {
                                // Reaching zero only marks the slot Ready; fNowCoolTime keeps its
                                // small negative value until the next use overwrites it.
                                DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Ready;
                            }
                            break;
                        //발동가능 상태
                        case DefineEnum.SkillState.Ready:
                            // With the AutoSkill store buff on and the game in PLAY, a Ready slot
                            // fires on the frame it is seen. It goes through the same SkillUse
                            // checks as a tap, including the monster gate for indices 6 and 9.
                            if (DM.vBuffData[DefineEnum.StoreBuffType.AutoSkill].bUseFlag && DM.m_eGameState == DefineEnum.GameState.PLAY)
                            {
                                SkillUse(i);
                            }
                            break;
                    }
                }
                break;
                #endregion
            // Boss, Infinite and Gold share one loop that runs the same state machine against the
            // mSPSkill* fill sprites.
            case DefineEnum.GameMode.Boss://보스모드
            case DefineEnum.GameMode.Infinite://무한모드
            case DefineEnum.GameMode.Gold://골드 대전
                #region switch(DM.eGameMode)
                for (int i = 0; i < DM.vSkillInfo.Count; i++)
                {
                    switch (DM.vSkillInfo[(DefineEnum.SkillType)i].eState)
                    {
                        //스킬 발동 상태
                        case DefineEnum.SkillState.Remaining:
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime -= fTime;
                            // This is the same Remaining countdown as single mode, drawn on
                            // mSPSkillUseRemainSprites.
                            mSPSkillUseRemainSprites[i].fillAmount = DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime / CommonHeader.SkillUseRemainTime[i];
                            if (DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime <= 0)
                            {
                                DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime = DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;
                                DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Waiting;
                                DM.HeroStatRefresh();
                                SkillTabAbilityRefresh(5);
                                switch ((DefineEnum.SkillType)i)
                                {
                                    case DefineEnum.SkillType.AttackUp:
                                        DM.mHeroObject.AttackUpEffect.SetActive(false);
                                        break;
                                    case DefineEnum.SkillType.Steal:
                                        DM.mHeroObject.GoldGetUPEffect.SetActive(false);
                                        break;
                                    case DefineEnum.SkillType.Vomiting:
                                        DM.mHeroObject.BloodEffect.SetActive(false);
                                        break;
                                }
                            }
                            break;
                        //쿨타임중인 상태
                        case DefineEnum.SkillState.Waiting:
                            DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime -= fTime;
                            mSPSkillCoolTimeSprites[i].fillAmount = DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime / DM.mSkillUpdateData.GetData((DefineEnum.SkillType)i, DM.vSkillInfo[(DefineEnum.SkillType)i].sNowLevel.Value).nSkillCoolTime;

                            if (DM.vSkillInfo[(DefineEnum.SkillType)i].fNowCoolTime <= 0)
                            {
                                DM.vSkillInfo[(DefineEnum.SkillType)i].eState = DefineEnum.SkillState.Ready;
                            }
                            break;
                        //발동가능 상태
                        case DefineEnum.SkillState.Ready:
                            if (DM.vBuffData[DefineEnum.StoreBuffType.AutoSkill].bUseFlag && DM.m_eGameState == DefineEnum.GameState.PLAY)
                            {
                                SkillUse(i);
                            }
                            break;
                    }
                }
                break;
                #endregion
        }
    }
    #endregion

    #region 성물
    /// <summary>
    /// 성물
    /// </summary>
    public void ClickArtifact()
    {
        //오토 플레이 오프
        AutoPlayOnOff(false);

        //팝업창 생성
        ArtifactPopup pp = PopupManager.instance.CreatePopup<ArtifactPopup>(DefineEnum.PopupType.ArtifactPopup);
        // Setting is called right after CreatePopup returns, once auto play has already been
        // switched off.
        pp.Setting();
    }
    #endregion

    #region 일반모드 게임 시작 버튼
    /// <summary>
    /// 일반모드 게임 시작 버튼
    /// </summary>
    public void ClickNormalGameStart()
    {
        //튜토리얼 종료
        TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part1, false);
        //정복자 모드 튜토리얼 (5스테이지 클리어시)
        if (!DataManager.instance.m_bTutorialProgress[2] && DataManager.instance.mHighRevivalWave >= 5)
        {
            // Part1 is ended first. Part2_2 starts only when tutorial progress slot 2 is not
            // marked and the highest revival wave is at least 5; these checks read
            // DataManager.instance directly rather than DM.
            TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part2_2);
        }

        //게임 상태를 재시작으로 변경
        if (DM.m_eGameState == DefineEnum.GameState.START)
        {
            // From START the state becomes RESTART and the GameReset coroutine runs; from any
            // other state only the flag changes and no coroutine starts.
            DM.m_eGameState = DefineEnum.GameState.RESTART;
            StartCoroutine(GameReset());
        }
        else
        {
            DM.m_eGameState = DefineEnum.GameState.RESTART;
        }
        // Speed settings are applied after the state change. The background index groups waves by
        // 50 and wraps every 10 groups: waves 1 to 50 give 0, wave 51 gives 1, and wave 501 gives
        // (500/50)%10 = 0 again.
        DM.CommonSpeedSetting();
        //배경 변경
        BM.ChangeBackground(((DM.m_nNowWave - 1) / 50) % 10);

        //패배했으면 해금된 정복자 다시 활성화
        if (DM.m_eGameResultType == DefineEnum.GameResultType.LOSE)
        {
            // After a loss, conqueror slot i is restored only if vConquerorOrderList has an entry
            // at i and the conqueror it names is unlocked. The loop runs to the size of
            // m_vConquerorDataList but skips slots past the end of the order list. The open effect
            // plays 0.05 above the hero with z fixed at 0.
            for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
            {
                if (DM.vConquerorOrderList.Count > i)
                {
                    if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag)
                    {
                        mConquerorHeros[i].gameObject.SetActive(true);
                        mConquerorHeros[i].ChangeSubSkin();
                        //정복자 Open 이펙트
                        EffectManager.instance.Play(DefineEnum.EffectType.HeroOpenEffect, new Vector3(mConquerorHeros[i].transform.position.x, mConquerorHeros[i].transform.position.y + 0.05f, 0), new Vector3(50, 50, 50), 1f);
                    }
                }
            }
        }
        // The pause button is shown at the end on every path, whatever the previous game state
        // was.
        PauseButtonObject.SetActive(true);
    }
    #endregion
}
