/*
 * Holds the main game scene's handlers for app lifecycle, UI buttons, hero revival, and timed
 * visual effects. OnApplicationPause and OnApplicationQuit save state and pause play when the app
 * leaves the foreground. On return they restore play, grant time rewards, or start a time check.
 * The three revival paths share one restore sequence: refresh hero stats, set the PLAY state,
 * reset monster colliders, and respawn unlocked conqueror companions. Several coroutines drive
 * short animations from accumulated frame time. Some scale that time by DM.GameSpeed and some use
 * unscaled real time. Per-frame helpers such as CoinBoxAnimation and ConquerorSkillProcess keep
 * their own timers in fields and must be called every frame to advance.
 */
using UnityEngine;
using System.Collections;
using HDModel;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DormeBex;
using System;
using HDTextLanguage;
using System.Runtime.CompilerServices;
using LitJson;
using HD.Patten;
using DefineEnum;
using Spine.Unity;
using Assets.SimpleAndroidNotifications;
using Spine;

public partial class GameMain : SceneBase
{
    void OnApplicationPause(bool pause)
    {
        // Nothing runs until loading has finished, so a pause during loading neither saves the
        // background time nor schedules a notification.
        if (LoadingCompleteFlag == false) return;

        HDSound instance = Singleton<HDSound>.Instance;
        instance.PlayPauseBGM(pause);
        Singleton<HDSound>.Instance.PlayPauseSound(pause);

        // HDTime's init flag is cleared on every pause and resume unless a purchase is in
        // progress. A purchase sends the app to the background without counting as leaving the
        // game.
        if(DataManager.instance.misPurchasing==false)
            HDTime.mInitFlag = false;

        // Leaving the game: the background time is recorded for the time reward on return. The
        // game is paused only when battery-save mode is off.
        if (pause)//게임 나갔을 때
        {
            ComebackFlag = true;
            DM.mBackgroundModeTime = HDTime.Time;

            if (DM.mBatterySaveModeFlag == false)
            {
                DataManager.instance.GamePause(true);
            }

            // Schedules a local notification 86400 seconds (24 hours) ahead. Any pending
            // notifications are cancelled when the player comes back through the normal resume
            // path below.
            NotificationManager.Send(TimeSpan.FromSeconds(86400), HDTextLanguage.TextManager.instance.GetText("LocalPushTitleText"), HDTextLanguage.TextManager.instance.GetText("LocalPushText1"), new Color(1, 0.3f, 0.15f), NotificationIcon.Bell);
        }
        else //게임 돌아왔을 때
        {
            // The Continue button is the player's way out of the pause set above.
            // ContinueEndProcess hides it and unpauses.
            if (DM.mBatterySaveModeFlag == false)
                ContinueButton.SetActive(true);

            if (QuasaLio.StoreManager.instance.m_bNowBuyFlag == true) 
                Indicator.instance.SetIndicator(false);

            if (DataManager.instance.m_bMarketGoFlag)
            {
                DataManager.instance.m_bMarketGoFlag = false;
                DormeBex.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Review_q4"), false, DefineEnum.PopupAddType.Overlap);
            }

            if (ComebackFlag == true)
            {
                // If HDTime is not loaded on return (outside a purchase), verification moves from
                // NONE to SignTry and DM.mBackgroundCheck is raised. The early return skips the
                // time reward, the save, the notification cancel and the ComebackFlag reset, so
                // ComebackFlag stays true until a later resume passes this check.
                if (HDTime.IsLoaded() == false && DataManager.instance.misPurchasing == false) // 디바이스 시간이 변경된 상태다
                {
                    if (mVerificationState == VerificationState.NONE)
                    {
                        mVerificationState = VerificationState.SignTry;
                    }
                    DM.mBackgroundCheck = true;
                    return;
                }
                // The time reward is granted before saving, so the reward is stored in the save
                // file written right after.
                CommonTimeReward();
                DM.SaveDataFile();
            }

            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
            ComebackFlag = false;
        }
    }

    void OnApplicationQuit()
    {
        // Saves on quit as well as relying on the pause path, since quitting is handled by this
        // separate callback.
        DM.SaveDataFile();
    }

    public void GameInitButton()
    {
        // The flag is set before SaveData.Data is deleted. The game then restarts from the Logo
        // scene.
        DM.NotSaveFlag = true;
        Util.instance.FileDelete("SaveData.Data");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
    }

    public void GameMoneyResetButton()
    {
        // Spends exactly the current gold balance, which brings gold to zero.
        DM.UseGold(DM.sGold.Value);
    }

    public void GameMoney1000Button()
    {
        // Adds 50,000,000 gold regardless of the button's name.
        DM.AddGold(50000000);
    }

    public void GameSpeedResetButton()
    {
        // Cycles the speed upward by 1 and wraps back to 1.2 once it passes 10. Starting at 1.2:
        // 2.2, 3.2, … 9.2, then 10.2 is above 10 and becomes 1.2.
        DM.GameSpeed = DM.GameSpeed + 1;
        if (DM.GameSpeed > 10f)
            DM.GameSpeed = 1.2f;
    }

    public void AccSpeedBuff(bool flag)
    {
        // The backup is written together with the speed so that anything restoring speed from
        // GameSpeedBackup restores the buffed or normal value: 2 with the buff, 1.2 without.
        if (flag == true)
        {
            DM.GameSpeed = 2f;
            DM.GameSpeedBackup = 2f;
        }
        else
        {
            DM.GameSpeed = 1.2f;
            DM.GameSpeedBackup = 1.2f;
        }
    }

    public void GameWaveResetButton()
    {
        // Grants 1000 magic stones, despite the wave name.
        DM.AddMagicStone(1000, true);
    }

    void MapInitialize()
    {
    }

    private void CreateTreasureBox()
    {
        // Loads the Treasure prefab from Resources at the origin with this object's rotation.
        // Sprite depth 11 sets its draw order among the UI sprites. The instance is kept in
        // TreasureBackupObject for later use.
        GameObject TreasureObject = (GameObject)Instantiate(Resources.Load("Prefab/Object/Treasure"), Vector3.zero, this.transform.rotation);
        TreasureObject.transform.localScale = new Vector3(1f, 1f, 1f);
        TreasureObject.GetComponent<UISprite>().depth = 11;
        TreasureBackupObject = TreasureObject;
    }

    public void PreferencesOpen()
    {
        // Auto-play is turned off before the popup opens so the next-wave countdown does not run
        // behind it.
        AutoPlayOnOff(false);
        PreferencePopup Popup = DormeBex.PopupManager.instance.CreatePopup<PreferencePopup>(DefineEnum.PopupType.PreferencePopup);
        Popup.Setting();
    }

    public void RevivalToAdWatchButtonClick()
    {
        // The flag marks a revival in progress. OnAdsShowResultCallBack clears it only when the ad
        // finishes.
        RevivalButtonClickFlag = true;
        AdsManager.Instance.ShowAd(OnAdsShowResultCallBack);

        DataManager.instance.AdPlayFlag = true;
    }

    public void RevivalToFreeButtonClick()
    {
        // The free revival works only while m_nFreeRevivalCount is 0. The increment makes every
        // later click do nothing until that count is reset.
        if (DM.m_nFreeRevivalCount == 0)
        {
            DM.m_nFreeRevivalCount++;
            // The revival effect is placed 0.1 units above the hero's local position.
            Vector3 vf = new Vector3(mHeroObject.transform.localPosition.x, mHeroObject.transform.localPosition.y + 0.1f, 0f);
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, vf);

            Singleton<HDSound>.Instance.PlaySound(3, 1f);

            // Restores the hero: stats refreshed, speeds reapplied, state set back to PLAY, and
            // the run animation started. Each monster collider then gets RevivalStateReset so
            // monsters resume against the living hero.
            DM.HeroStatRefresh(true);
            DM.CommonSpeedSetting();
            DM.m_eGameState = DefineEnum.GameState.PLAY;
            mHeroObject.AnimationPlayRun();

            for (int i = 0; i < DM.vMonsterColliderList.size; i++)
            {
                DM.vMonsterColliderList[i].RevivalStateReset();
            }

            RevivalButtonClickFlag = false;

            //Conqueror Appear
            for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
            {
                if (DM.vConquerorOrderList.Count <= i) break;

                mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);
                if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag)
                {
                    mConquerorHeros[i].gameObject.SetActive(true);
                    // Each slot walks slightly faster than the one before: slot 0 at the base
                    // speed, slot 2 at base + 0.01.
                    Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + (i * 0.005f));
                    mConquerorHeros[i].ChangeSubSkin();
                }
            }
        }
    }

    public void RevivalToMagicStoneButtonClick()
    {
        RevivalButtonClickFlag = true;
        // The cost is checked before it is spent. When stones are short, a toast is shown and the
        // hero stays dead with the click flag cleared.
        if (DM.sMagicStone.Value >= CommonHeader.GetInstance().RevivalMagicStoneCost)
        {
            DM.UseMagicStone(CommonHeader.GetInstance().RevivalMagicStoneCost);

            Vector3 vf = new Vector3(mHeroObject.transform.localPosition.x, mHeroObject.transform.localPosition.y + 0.1f, 0f);
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, vf);

            Singleton<HDSound>.Instance.PlaySound(3, 1f);

            DM.HeroStatRefresh(true);
            DM.CommonSpeedSetting();
            DM.m_eGameState = DefineEnum.GameState.PLAY;
            mHeroObject.AnimationPlayRun();

            for (int i = 0; i < DM.vMonsterColliderList.size; i++)
            {
                DM.vMonsterColliderList[i].RevivalStateReset();
            }
            // The rest follows the same restore and conqueror respawn sequence as the free
            // revival, but without a per-game limit.
            RevivalButtonClickFlag = false;

            //Conqueror Appear
            for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
            {
                if (DM.vConquerorOrderList.Count <= i) break;

                mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);
                if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag)
                {
                    mConquerorHeros[i].gameObject.SetActive(true);
                    Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + (i * 0.005f));
                    mConquerorHeros[i].ChangeSubSkin();
                }
            }
        }
        else
        {
            RevivalButtonClickFlag = false;
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    void OnAdsShowResultCallBack(bool finished)
    {
        // An unfinished or failed ad shows a popup and leaves the hero dead. The indicator and
        // AdPlayFlag are still cleared at the end in both cases.
        if (finished == false)
        {
            DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"), false, DefineEnum.PopupAddType.Overlap);
        }
        else
        {
            // This path restores the hero without the revival effect or sound that the other two
            // revival paths play. The computed position is left unused.
            Vector3 vf = new Vector3(mHeroObject.transform.localPosition.x, mHeroObject.transform.localPosition.y + 0.1f, 0f);

            DM.HeroStatRefresh(true);
            DM.CommonSpeedSetting();
            DM.m_eGameState = DefineEnum.GameState.PLAY;
            mHeroObject.AnimationPlayRun();

            for (int i = 0; i < DM.vMonsterColliderList.size; i++)
            {
                DM.vMonsterColliderList[i].RevivalStateReset();
            }
            RevivalButtonClickFlag = false;

            //Conqueror Appear
            for (int i = 0; i < DM.m_vConquerorDataList.Count; i++)
            {
                if (DM.vConquerorOrderList.Count <= i) break;

                mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);
                if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag)
                {
                    mConquerorHeros[i].gameObject.SetActive(true);
                    Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + (i * 0.005f));
                    mConquerorHeros[i].ChangeSubSkin();
                }
            }

            //0913업적
            DM.AddAchievementCount(AchievementType.WatchAD, 1);
        }

        Indicator.instance.SetIndicator(false);
        DataManager.instance.AdPlayFlag = false;
    }

    public void ChangeTouchType()
    {
        // Advances the touch type and wraps to Normal when the next integer value would be 3. From
        // value 2 it returns to Normal; from lower values it steps up by one.
        if ((int)DM.m_eGameTouchType + 1 == 3)
            DM.m_eGameTouchType = GameTouchType.Normal;
        else
            DM.m_eGameTouchType++;
    }

    public void AIProcess()
    {
    }

    public void PlayRewardButtonClick()
    {
        // Claiming a reward stops the auto-next countdown.
        AutoNextOff();
    }

    public IEnumerator StartAchievementPop(string comment)
    {
        // AchievementPopFlag stays true for the whole fade-in, hold and fade-out, and is cleared
        // only when the popup is hidden.
        DM.AchievementPopFlag = true;

        float time = 0f;
        float percent = 0f;
        float fadetime = 0.3f;
        AchievementPopLabel.text = comment;
        AchievementPop.SetActive(true);
        UISprite achievementSprite = AchievementPop.GetComponent<UISprite>();
        // All three phases scale frame time by DM.GameSpeed. At speed 2 the 0.3 s fade-in, 2 s
        // hold and 0.2 s fade-out take half as long in real time. Alpha is computed before time
        // advances, so the first frame draws at alpha 0.
        while (time < fadetime)
        {
            percent = time / fadetime;
            time += Time.deltaTime * DM.GameSpeed;
            achievementSprite.alpha = percent;
            yield return null;
        }
        // Alpha is forced to exact end values after each loop because the last frame's percent is
        // below 1.
        achievementSprite.alpha = 1f;

        time = 0f;
        while (time < 2)
        {
            time += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }

        time = 0f;
        fadetime = 0.2f;
        while (time < fadetime)
        {
            percent = time / fadetime;
            time += Time.deltaTime * DM.GameSpeed;
            achievementSprite.alpha = 1 - percent;
            yield return null;
        }
        achievementSprite.alpha = 0f;
        DM.AchievementPopFlag = false;
        AchievementPop.SetActive(false);
    }

    IEnumerator BossSpriteReset()
    {

        //////////////////////////////////////////////////
        //보스꺼 지우고
        float SpeedBackup = DM.GameSpeed;

        
        // Uses realtimeSinceStartup, which is unaffected by any time-scale pause, and divides by
        // GameSpeed. At speed 2 the first wait is 0.25 real seconds.
        float startTime = Time.realtimeSinceStartup;
        while(true)
        {
            if(Time.realtimeSinceStartup - startTime > 0.5f/DM.GameSpeed)
            {
                DM.GamePause(false);
                break;
            }
            yield return null;
        }

        // Paused again right after the unpause above, so the boss sprite slide-out that follows
        // plays while the game is paused.
        DM.GamePause(true);
        //////////////////////////////////////////////////
        //fade out
        m_TweenBossSprite1.from = new Vector3(m_TransformBossSprite1.localPosition.x, m_TransformBossSprite1.localPosition.y, 0f);
        // Each tween mirrors its sprite's x across zero and keeps y. Sprite 2 copies sprite 1's
        // duration so both slide out together.
        m_TweenBossSprite1.to = new Vector3(-m_TransformBossSprite1.localPosition.x, m_TransformBossSprite1.localPosition.y, 0f);
        m_TweenBossSprite1.Play(true);

        m_TweenBossSprite2.from = new Vector3(m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y, 0f);
        m_TweenBossSprite2.to = new Vector3(-m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y, 0f);
        m_TweenBossSprite2.duration = m_TweenBossSprite1.duration;
        m_TweenBossSprite2.Play(true);


        startTime = Time.realtimeSinceStartup;
        while (true)
        {
            // The 1 second wait here and the 0.5 second wait below are not scaled by GameSpeed.
            if (Time.realtimeSinceStartup - startTime > 1f)
            {
                DM.GamePause(false);
                break;
            }
            yield return null;
        }
        //////////////////////////////////////////////////
        //초기화
        startTime = Time.realtimeSinceStartup;
        while (true)
        {
            if (Time.realtimeSinceStartup - startTime > 0.5f)
            {
                // BossReset rewinds both tweens to their starting positions.
                BossReset();
                break;
            }
            yield return null;
        }
    }

    public void BossReset()
    {
        m_TweenBossSprite1.ResetToBeginning();
        m_TweenBossSprite2.ResetToBeginning();
    }

    public void SkillTimeReset()
    {

    }

    public void GotoStore()
    {
        // Switches to the store tab. If the tab area is hidden, ClickHideTab on GM is called so
        // the store becomes visible.
        StoreToggleObject.Set(true, true);
        DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;
        if(DataManager.instance.m_bHideFlag)
        {
            DataManager.instance.GM.ClickHideTab();
        }
    }

    public void NaverCafeClick()
    {
    }

    public void GameClearAfterTutorial()
    {
            // Waves 2–5 map to tutorial progress slots 8–11 (wave 3 → slot 9). Each slot is marked
            // done after its first check, so this runs only once per wave.
            switch (DM.mHighRevivalWave)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    if (DM.m_bTutorialProgress[8 + (DM.mHighRevivalWave - 2)] == false)
                    {
                        // Compares the attack upgrade cost at level 0 with current gold. If the
                        // player can afford it, the Wave1LevelUp tutorial starts now. Otherwise
                        // Wave4LevelUp is stored as the pending character-upgrade tutorial.
                        if (DataManager.instance.GetHeroStatToUpgradeCostData(HeroStatType.Att, 0) <= DataManager.instance.sGold.Value)
                        {
                            TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Wave1LevelUp);
                        }
                        else
                        {
                            TutorialManager.instance.CharacterUpgradeType = DefineEnum.TutorialType.Wave4LevelUp;
                        }

                        DataManager.instance.m_bTutorialProgress[(8 + (DM.mHighRevivalWave - 2))] = true;
                    }
                    break;
                case 10:
                    break;

            }
    }

    public void ContinueEndProcess()
    {
        // Ends the background pause set in OnApplicationPause: hides the Continue button,
        // unpauses, and releases the touch block.
        ContinueButton.SetActive(false);
        DataManager.instance.GamePause(false);
        DM.TouchBlock(false, false);
    }

    public void ClickBossStageButton()
    {
    }

    IEnumerator ForebackgroudProcess()
    {
        // Uses plain Time.deltaTime, so this slide ignores DM.GameSpeed.
        float ingTime = 0f;
        float percent;
        Transform tf = ForegroundBackground.transform;
        while (true)
        {
            ingTime += Time.deltaTime;

            percent = ingTime / 1f;
            if (percent >= 1)
                break;
            // Slides the foreground in from x = 2000 to x = 360 over one second (2000 − 1640 =
            // 360), with y = 640 and z = −1.
            Util.instance.setPosition(ForegroundBackground, new Vector3(2000f - (1640 * percent), 640f, -1f));
            yield return null;

        }

        ingTime = 0f;
        // Snaps to exactly 360 before a 0.5 second hold, since the slide loop stops short of
        // percent 1.
        Util.instance.setPosition(ForegroundBackground, new Vector3(360f, 640f, -1f));
        while (true)
        {
            ingTime += Time.deltaTime;

            percent = ingTime / 0.5f;
            if (percent >= 1)
                break;
            yield return null;

        }

        ingTime = 0f;
        while (true)
        {
            ingTime += Time.deltaTime;

            percent = ingTime / 1f;
            if (percent >= 1)
                break;
            // Slides on out from 360 to −1280 over one second. The final line snaps the foreground
            // to that end position.
            Util.instance.setPosition(ForegroundBackground, new Vector3(360f - (1640 * percent), 640f, -1f));
            yield return null;

        }

        Util.instance.setPosition(ForegroundBackground, new Vector3(-1280f, 640f, -1f));
    }

    IEnumerator FairySuperAttackAnimation()
    {
        // Starts the looping attack2 animation. The fairy's starting x scale is saved so it can
        // grow, hold and return to it.
        Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "attack2", true, DM.CommonSubCharSpeed());

        float intTime = 0f;
        float percent;
        float backupSize = AttackerFairy.transform.localScale.x;
        while (true)
        {
            intTime += Time.deltaTime;

            percent = (intTime / 0.5f);

            if (percent >= 1)
            {
                break;
            }

            // Grows the uniform scale by up to 1 over 0.5 s. A start scale of 1 reaches 2. The new
            // Vector3 sets z to 0.
            float Scale = backupSize + (1f * percent);
            AttackerFairy.transform.localScale = new Vector3(Scale, Scale);

            yield return null;
        }

        AttackerFairy.transform.localScale = new Vector3(backupSize + 1f, backupSize + 1f);
        intTime = 0f;
        percent = 0f;
        while (true)
        {
            intTime += Time.deltaTime;

            // Holds the enlarged size for 0.3 s before the knife is launched.
            percent = (intTime / 0.3f);
            if (percent >= 1)
            {
                break;
            }
            yield return null;
        }

        //검날아가기
        SuperKnifeObject superKnifeObject = DM.vSuperKnifeStorage.GetStorageObject();
        superKnifeObject.gameObject.transform.parent = MissileParent.transform;
        superKnifeObject.gameObject.transform.position = new Vector3(mHeroObjectTrans.position.x - 0.005f, mHeroObjectTrans.position.y + 0.02f, 0);
        Util.instance.setScale(superKnifeObject.gameObject, new UnityEngine.Vector3(DataManager.instance.SuperAttackKnifeSize, DataManager.instance.SuperAttackKnifeSize, 1f));
        superKnifeObject.SuperSetting();
        superKnifeObject.ColliderSetting();
        superKnifeObject.gameObject.SetActive(true);
        // mUseSuperSkill is cleared first so a reused pooled knife does not keep the previous
        // launch's value. It is set only when KnifeOfPierce is active, and that skill is consumed
        // through UsingSkill.
        superKnifeObject.mUseSuperSkill = false;
        if (DM.vSkillInfo[SkillType.KnifeOfPierce].eState == SkillState.Active)
        {
            superKnifeObject.mUseSuperSkill = true;
            UsingSkill(SkillType.KnifeOfPierce);
        }

        // The accumulated super-knife damage is reset for each new launch.
        DM.mSuperKnifeDamage = 0;
        intTime = 0;

        while (true)
        {
            intTime += Time.deltaTime;

            percent = (intTime / 0.2f);

            if (percent >= 1)
            {
                break;
            }

            // Shrinks back from start + 1 to the saved size over 0.2 s. The running animation then
            // resumes.
            float Scale = backupSize + 1f - (1f * percent);
            AttackerFairy.transform.localScale = new Vector3(Scale, Scale);

            yield return null;
        }
        AttackerFairy.transform.localScale = new Vector3(backupSize, backupSize);


        Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, DM.CommonSubCharSpeed());
    }

    IEnumerator NewrecordCo()
    {
        float WaitTime = 0f;
        // The tween starts off-screen to the left, offset by the width of the first
        // LoadingTweenPos sprite plus its own width. It ends one own-width to the right of its
        // current x.
        InfiniteNewRecordNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - InfiniteNewRecordNavigatorTP.gameObject.GetComponent<UISprite>().width, InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.y, 0f);
        InfiniteNewRecordNavigatorTP.to = new Vector3(InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.x + InfiniteNewRecordNavigatorTP.gameObject.GetComponent<UISprite>().width, InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.y, 0f);
        InfiniteNewRecordNavigatorTP.Play(true);

        WaitTime = 0f;
        while(true)
        {
            WaitTime += Time.deltaTime;
            if (WaitTime >= 2f)
                break;
            yield return null;
        }
        // After 2 seconds of unscaled time, the tween plays in reverse and is rewound.
        InfiniteNewRecordNavigatorTP.Play(false);
        InfiniteNewRecordNavigatorTP.ResetToBeginning();
    }

    public void ClickInfiniteButton()
    {
    }
    public void ClickReTryWaveButton()
    {
        // Above wave 20, a won wave is stepped back before the retry unless its number ends in 9
        // or it is wave 1. With best wave 25 and current wave 15, a normal clear retries wave 14;
        // wave 19 stays 19.
        ReTryFlag = true;
        if (DM.m_eGameResultType == GameResultType.WIN)
        {
            if (DataManager.instance.mHighRevivalWave > 20 && (DM.m_nNowWave % 10) != 9 && DM.m_nNowWave != 1 )
            {
                if (DM.PerfectClearFlag == false)
                {
                    DM.m_nNowWave -= 1;
                }
                else
                {
                    // After a perfect clear, the step back is ReTryBackupWave. That value and the
                    // up-stage count are then zeroed so they apply only once.
                    DM.m_nNowWave -= ReTryBackupWave;
                    ReTryBackupWave = 0;
                    DM.NowUpStageCount = 0;
                }
            }
        }

        // From PAUSE the reset coroutine is started here. In any other state only RESTART is set.
        if (DM.m_eGameState == GameState.PAUSE)
        {
            DM.m_eGameState = DefineEnum.GameState.RESTART;
            StartCoroutine(GameReset(true));
        }
        else
        {
            DM.m_eGameState = DefineEnum.GameState.RESTART;
        }
    }

    public void ClickMissionButton()
    {
        AutoNextOff();
    }
    public void ClickRevivalButton()
    {
    }
    
    bool HeroIsAliveFlag()
    {
        // Counts as alive only in the PLAY game state, with HP above zero and the hero neither
        // DYING nor DIE.
        return (DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && mHeroObject.Stat.sHp.Value > 0 && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE);
    }

    void ConquerorSkillProcess()
    {
        if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Warrior) == true)
        {
            // Each unlocked conqueror has its own cooldown timer. The timer keeps growing past the
            // cooldown while the hero is not alive, and is reset to 0 on the first frame the hero
            // is alive again.
            ConquerorSKillCoolTime[0] += Time.deltaTime;
            if (ConquerorSKillCoolTime[0] >= DM.GetConquerorData(DefineEnum.ConquerorType.Warrior).nConquerorCoolTime)
            {
                if (HeroIsAliveFlag())
                {
                    ConquerorSKillCoolTime[0] = 0f;
                }
            }
        }

        if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Magician) == true)
        {
            ConquerorSKillCoolTime[1] += Time.deltaTime;
            if (ConquerorSKillCoolTime[1] >= DM.GetConquerorData(DefineEnum.ConquerorType.Magician).nConquerorCoolTime)
            {
                if (HeroIsAliveFlag())
                {
                    ConquerorSKillCoolTime[1] = 0f;
                }
            }
        }

    }

    public void ClickMailBox()
    {
        AutoPlayOnOff(false);
        MailPopup Popup = DormeBex.PopupManager.instance.CreatePopup<MailPopup>(DefineEnum.PopupType.MailPopup);
        Popup.Setting();
    }

    public void ClickAtifactButton()
    {
        AutoNextOff();
    }

    public void CharacterPositionSetting()
    {
        StartCoroutine(FairyMovement());
    }

    void CoinBoxAnimation()
    {
        switch (DM.eGameMode)
        {
            case GameMode.Single:
                switch (mCoinBoxState)
                {
                    case CoinBoxState.FadeIn:
                        // Each mode pulses its own coin box with its own state and timer. FadeIn
                        // grows the scale from 1 to 1.1 over 0.1 s of game-scaled time.
                        CoinAniTime += Time.deltaTime * DM.GameSpeed;

                        float sizeup = 1f + (0.1f * CoinAniTime / 0.1f);
                        mCoinBoxTrans.localScale = new Vector3(sizeup, sizeup, sizeup);
                        if (CoinAniTime >= 0.1f)
                        {
                            mCoinBoxState = CoinBoxState.FadeOut;
                            mCoinBoxTrans.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                            CoinAniTime = 0f;
                        }
                        break;
                    case CoinBoxState.FadeOut:
                        CoinAniTime += Time.deltaTime * DM.GameSpeed;

                        // FadeOut starts from the 1.1 set on the switch, drops to 1 on its first
                        // frame, shrinks toward 0.9 over 0.1 s, then snaps to 1 and returns to
                        // None. A None state leaves the box untouched.
                        float sizedown = 1f - (0.1f * CoinAniTime / 0.1f);
                        mCoinBoxTrans.localScale = new Vector3(sizedown, sizedown, sizedown);
                        if (CoinAniTime >= 0.1f)
                        {
                            mCoinBoxState = CoinBoxState.None;
                            mCoinBoxTrans.localScale = new Vector3(1f, 1f, 1f);
                            CoinAniTime = 0f;
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Gold mode uses its own state, timer and transform, so a pulse here does not disturb
            // the single-mode box.
            case GameMode.Gold:
                switch(mGoldStageCoinBoxState)
                {
                    case CoinBoxState.FadeIn:
                        GoldStageCoinAniTime += Time.deltaTime * DM.GameSpeed;

                        float sizeup = 1f + (0.1f * GoldStageCoinAniTime / 0.1f);
                        mGoldStageCoinBoxTrans.localScale = new Vector3(sizeup, sizeup, sizeup);
                        if (GoldStageCoinAniTime >= 0.1f)
                        {
                            mGoldStageCoinBoxState = CoinBoxState.FadeOut;
                            mGoldStageCoinBoxTrans.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                            GoldStageCoinAniTime = 0f;
                        }
                        break;
                    case CoinBoxState.FadeOut:
                        GoldStageCoinAniTime += Time.deltaTime * DM.GameSpeed;

                        float sizedown = 1f - (0.1f * GoldStageCoinAniTime / 0.1f);
                        mGoldStageCoinBoxTrans.localScale = new Vector3(sizedown, sizedown, sizedown);
                        if (GoldStageCoinAniTime >= 0.1f)
                        {
                            mGoldStageCoinBoxState = CoinBoxState.None;
                            mGoldStageCoinBoxTrans.localScale = new Vector3(1f, 1f, 1f);
                            GoldStageCoinAniTime = 0f;
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Infinite mode has a third independent box with the same timing.
            case GameMode.Infinite:
                switch (mBlackCoinBoxState)
                {
                    case CoinBoxState.FadeIn:
                        BlackCoinAniTime += Time.deltaTime * DM.GameSpeed;

                        float sizeup = 1f + (0.1f * BlackCoinAniTime / 0.1f);
                        mBlackCoinBoxTrans.localScale = new Vector3(sizeup, sizeup, sizeup);
                        if (BlackCoinAniTime >= 0.1f)
                        {
                            mBlackCoinBoxState = CoinBoxState.FadeOut;
                            mBlackCoinBoxTrans.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                            BlackCoinAniTime = 0f;
                        }
                        break;
                    case CoinBoxState.FadeOut:
                        BlackCoinAniTime += Time.deltaTime * DM.GameSpeed;

                        float sizedown = 1f - (0.1f * BlackCoinAniTime / 0.1f);
                        mBlackCoinBoxTrans.localScale = new Vector3(sizedown, sizedown, sizedown);
                        if (BlackCoinAniTime >= 0.1f)
                        {
                            mBlackCoinBoxState = CoinBoxState.None;
                            mBlackCoinBoxTrans.localScale = new Vector3(1f, 1f, 1f);
                            BlackCoinAniTime = 0f;
                        }
                        break;
                    default:
                        break;
                }

                break;
        }
    }

    public void CommonUIRefresh(DefineEnum.UIRefreshType rType = DefineEnum.UIRefreshType.All)
    {
        switch(rType)
        {
            case DefineEnum.UIRefreshType.All:
                // All updates both gold and magic-stone labels. Gold or MagicStone updates only
                // that label. Any other refresh type changes nothing.
                mGoldLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sGold.Value));
                mMagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sMagicStone.Value));
                break;
            case DefineEnum.UIRefreshType.Gold:
                mGoldLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sGold.Value));
                break;
            case DefineEnum.UIRefreshType.MagicStone:
                mMagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, DM.sMagicStone.Value));
                break;
        }
    }

    public void ClickAutoPlay()
    {
        // Restarting GameWaitTime and clearing WaitTimeBackup makes the next-wave countdown start
        // again from "3" whenever auto-play is switched on.
        GameWaitTime = Time.realtimeSinceStartup;
        AutoNextFlag = (AutoNextFlag) ? false : true;
        WaitTimeBackup = 0;
        if (AutoNextFlag == true)
        {
            NextWaveTimeLabel.text = "3";
            NextWaveTimeLabel.gameObject.SetActive(true);
            AutoTextLabelObject.SetActive(false);
        }
        else
        {
            NextWaveTimeLabel.gameObject.SetActive(false);
            AutoTextLabelObject.SetActive(true);
        }
    }

    public void AutoPlayOnOff(bool flag)
    {
        GameWaitTime = Time.realtimeSinceStartup;
        WaitTimeBackup = 0;
        // Same as ClickAutoPlay, but sets the state directly instead of toggling, so calling it
        // with false twice leaves auto-play off.
        AutoNextFlag = flag;
        if (flag == true)
        {
            NextWaveTimeLabel.text = "3";
            NextWaveTimeLabel.gameObject.SetActive(true);
            AutoTextLabelObject.SetActive(false);
        }
        else
        {
            NextWaveTimeLabel.gameObject.SetActive(false);
            AutoTextLabelObject.SetActive(true);
        }
    }

    #region 스페셜모드
    public void ClickSpecialDungeon()
    {
        AutoPlayOnOff(false);
            // The special dungeon opens only once the best wave reaches SpecialModeLimitWave.
            // Otherwise a toast shows that limit wave.
            if(DM.sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
            {
                SpecialDungeonPopup Popup = DormeBex.PopupManager.instance.CreatePopup<SpecialDungeonPopup>(DefineEnum.PopupType.SpecialDungeonPopup);
                Popup.Setting();
            }
            else
            {
                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("WaveLockMessageText"), CommonHeader.SpecialModeLimitWave), false);
            }
    }
    #endregion

    public void ClickSkillUse1()
    {
        // The button number is one more than the zero-based slot passed to SkillUse, so button 1
        // uses slot 0 and button 10 uses slot 9.
        SkillUse(0);
    }

    public void ClickSkillUse2()
    {
        SkillUse(1);
    }

    public void ClickSkillUse3()
    {
        SkillUse(2);
    }

    public void ClickSkillUse4()
    {
        SkillUse(3);
    }

    public void ClickSkillUse5()
    {
        SkillUse(4);
    }

    public void ClickSkillUse6()
    {
        SkillUse(5);
    }

    public void ClickSkillUse7()
    {
        SkillUse(6);
    }

    public void ClickSkillUse8()
    {
        SkillUse(7);
    }

    public void ClickSkillUse9()
    {
        SkillUse(8);
    }

    public void ClickSkillUse10()
    {
        SkillUse(9);
    }
}
