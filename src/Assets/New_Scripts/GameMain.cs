/*
 * Runs the per-frame game flow for the boss and gold stage modes, plus the shared per-frame
 * housekeeping in Process. Each mode update is a switch on DataManager's shared game state.
 * LoadingFadeIn waits out the loading tween; INIT resets run data, sets up conqueror heroes and
 * music, then hands off to LoadingFadeOut, which slides the loading panels away and enters PLAY.
 * PLAY spawns monsters, updates the timer or kill counter, heals the hero on a timer and runs
 * conqueror skills. Win and lose pass through ceremony states to Result, which opens a result
 * popup and parks the state at NONE.
 */
#define LOG
using UnityEngine;
using System;
using HD.UI;
using Spine.Unity;
using HDModel;
using Tutorial;
using HD.Patten;
using HDTextLanguage;

public partial class GameMain : SceneBase
{
    /// <summary>
    /// Advances the boss stage state machine by at most one transition per call; Process calls it
    /// every frame while the game mode is Boss.
    /// </summary>
    public void BossUpdate()
    {
        switch (DataManager.instance.m_eGameState)
        {
            case DefineEnum.GameState.LoadingFadeIn:
                // Waits until the first loading tween's duration plus one second of real time has
                // passed since loadingTime; for example, a 0.5 s tween moves to INIT after 1.5 s.
                // realtimeSinceStartup keeps counting even when the time scale is zero.
                if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                {
                    DataManager.instance.m_eGameState = DefineEnum.GameState.INIT;
                }
                break;
            case DefineEnum.GameState.LoadingFadeOut:
                // The left panel goes from one width to two widths left of center, and the right
                // panel's start is set just past its own width. Play(false) runs each tween
                // backward, from "to" toward "from", so both panels slide outward off the screen.
                LoadingTweenPos[0].from = new Vector3(-(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2), 0, 0);
                LoadingTweenPos[0].to = new Vector3(-(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width), 0, 0);
                LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

                LoadingTweenPos[0].Play(false);
                LoadingTweenPos[1].Play(false);

                // PLAY begins in the same frame the tweens start, so play runs while the panels
                // are still moving. loadingTime is restamped for the next loading check.
                DataManager.instance.m_eGameState = DefineEnum.GameState.PLAY;
                loadingTime = Time.realtimeSinceStartup;

                break;
            case DefineEnum.GameState.INIT:
                // LoadingFadeIn does not restamp loadingTime, so after it this check normally
                // passes on the first INIT frame; it only delays when loadingTime was freshly set.
                if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                {
                    UIButtonSettingForGameMode();

                    DataManager.instance.GameResetDataInit();
                    DataManager.instance.HeroStatRefresh(true);
                    // Boss backgrounds cycle on the last digit of the boss stage index; for
                    // example, stage 23 uses background 3.
                    BM.ChangeBackground(DM.BossStageIndex % 10);
                    DataManager.instance.CoinAllDelete();
                    DataManager.instance.ItemAllDelete();
                    SkillTabAbilityRefresh(5);

                    DataManager.instance.BossClearFlag = false;
                    // The next frame runs LoadingFadeOut, so the reset work below happens once per
                    // entry.
                    DataManager.instance.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
                    loadingTime = Time.realtimeSinceStartup;
                    BossScore = 0;
					bossStagePlayTime = 0;
                    DataManager.instance.BossStageStep = 0;
                    bossPlayBackupTime = 0;

                    bossStageUpStepLimitTime = DM.GetBossStageUpStepTime();
                    if (TreasureBackupObject != null)
                    {
                        Destroy(TreasureBackupObject);
                    }
                    // Slot cnt is filled only while the order list has an entry for it, and it is
                    // activated only if that conqueror is unlocked; locked slots get Setting but
                    // keep their current active state. Each slot's walk speed is raised by 0.005
                    // per index, so slot 2 plays at the common speed plus 0.01.
                    for (int cnt = 0; cnt < DM.m_vConquerorDataList.Count; cnt++)
                    {
                        if (DM.vConquerorOrderList.Count > cnt)
                        {
                            mConquerorHeros[cnt].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[cnt]);

                            if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[cnt]].bConquerorUnlockFlag)
                            {
                                mConquerorHeros[cnt].gameObject.SetActive(true);
                                Util.instance.PlaySpineAnimation(mConquerorHeros[cnt].SubCharAnimation, "walking", true, DataManager.instance.CommonSubCharSpeed() + cnt * 0.005f);
                                mConquerorHeros[cnt].ChangeSubSkin();
                            }
                        }
                    }
                    Singleton<HDSound>.Instance.StopBGM();
                    Singleton<HDSound>.Instance.PlayBGM(2, 0.3f);

                    Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, DataManager.instance.CommonSubCharSpeed());
                    Util.instance.PlaySpineAnimation(HealerFairyAnimation, "attack", true, DataManager.instance.CommonSubCharSpeed());
                    BuffSpriteCheck();
                }
                break;
            case DefineEnum.GameState.PLAY:
                // The limit counts down in scaled time multiplied by GameSpeed, so it stops when
                // Time.deltaTime is zero.
                DataManager.instance.BossLimitNowTime -= Time.deltaTime * DataManager.instance.GameSpeed;
                BossModeMonsterCreate();
                // Timing out goes straight to Result with LOSE and skips LOSECEREMONY; the return
                // skips the rest of this frame's PLAY work.
                if (DataManager.instance.BossLimitNowTime <= 0)
                {
                    DM.m_eGameState = DefineEnum.GameState.Result;
                    DM.m_eGameResultType = DefineEnum.GameResultType.LOSE;
                    return;
                }
                // gameRemainTime caches the whole second last shown, so the label is rebuilt only
                // when the integer changes; 12.9 and 12.1 both show 12.
                if (gameRemainTime != (int)DataManager.instance.BossLimitNowTime)
                {
                    gameRemainTime = (int)DataManager.instance.BossLimitNowTime;
                    mSPGameTimeLabel.ForceText(string.Format(TextManager.instance.GetText("GameRemainTimeText"), gameRemainTime));
                }
                // The slider shows the fraction of CommonHeader.BossLimitTime still remaining.
                mSPTimeSlider.value = DataManager.instance.BossLimitNowTime / CommonHeader.BossLimitTime;
                // Regeneration fires once WaitHealTime exceeds CommonHeader.HealTime, but only
                // while the hero is below max HP and neither dead nor dying. The counter is reset
                // to zero, and the Heal stat is then added to HP.
                if(CommonHeader.HealTime < DataManager.instance.WaitHealTime && mHeroObject.Stat.sHp.Value < mHeroObject.Stat.sHpMax.Value && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING)
                {
                    DataManager.instance.WaitHealTime = 0;
                    mHeroObject.Stat.sHp.Value += DataManager.instance.GetStatLongValue(DefineEnum.HeroStatType.Heal, null);

                    mHeroObject.HpRefresh();
                    EffectManager.instance.Play(DefineEnum.EffectType.HealEffect, new Vector3(mHeroObject.transform.position.x ,mHeroObject.transform.position.y  , mHeroObject.transform.position.z), new Vector3(100, 100, 100), 1);
                }
                ConquerorSkillProcess();
                break;
            // END is not a stopping point here; it sends the state back to PLAY.
            case DefineEnum.GameState.END:
                DM.m_eGameState = DefineEnum.GameState.PLAY;
                break;
            // Moving to WINCEREMONING right away starts the clear animation coroutine only once,
            // and BossClearFlag marks the stage as cleared.
            case DefineEnum.GameState.WINCEREMONY:
                DataManager.instance.m_eGameState = DefineEnum.GameState.WINCEREMONING;
                DataManager.instance.BossClearFlag = true;

                StartCoroutine(WaveClearAnimationPlay(false));
                break;

            // A loss has no animation step in this mode and passes straight to Result.
            case DefineEnum.GameState.LOSECEREMONY:
                DataManager.instance.m_eGameState = DefineEnum.GameState.Result;
                break;
            case DefineEnum.GameState.Result:
                // The state is set to NONE before the popup is created, so only one popup opens;
                // NONE matches no case, so the update idles afterward.
                DataManager.instance.m_eGameState = DefineEnum.GameState.NONE;
                BossResultPopup g = DormeBex.PopupManager.instance.CreatePopup<BossResultPopup>(DefineEnum.PopupType.BossResultPopup);
                g.Setting();
                break;
        }
    }

    /// <summary>
    /// Runs the same state machine as BossUpdate for the gold stage, with these differences: the
    /// background is fixed at 11, the music track differs, and progress is shown as killed monsters
    /// over gold wave entries instead of a countdown. This method has no time-out loss.
    /// </summary>
    public void GoldUpdate()
    {
        switch (DataManager.instance.m_eGameState)
        {
            case DefineEnum.GameState.LoadingFadeIn:
                if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                {
                    DataManager.instance.m_eGameState = DefineEnum.GameState.INIT;
                }
                break;
            case DefineEnum.GameState.LoadingFadeOut:
                LoadingTweenPos[0].from = new Vector3(-(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2), 0, 0);
                LoadingTweenPos[0].to = new Vector3(-(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width), 0, 0);
                LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

                LoadingTweenPos[0].Play(false);
                LoadingTweenPos[1].Play(false);

                DataManager.instance.m_eGameState = DefineEnum.GameState.PLAY;
                loadingTime = Time.realtimeSinceStartup;

                break;
            case DefineEnum.GameState.INIT:
                if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                {
                    UIButtonSettingForGameMode();

                    DataManager.instance.GameResetDataInit();
                    DataManager.instance.HeroStatRefresh(true);
                    BM.ChangeBackground(11);
                    DataManager.instance.CoinAllDelete();
                    DataManager.instance.ItemAllDelete();
                    SkillTabAbilityRefresh(5);
                    DataManager.instance.BossClearFlag = false;
                    DataManager.instance.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
                    loadingTime = Time.realtimeSinceStartup;
                    BossScore = 0;

                    bossStagePlayTime = 0;

                    DataManager.instance.BossStageStep = 0;
                    bossPlayBackupTime = 0;

                    // The gold earned in this stage starts at zero, while the label shows the
                    // player's overall gold.
                    DataManager.instance.sGoldStageGold.Value = 0;
                    mGoldStageLabel.ForceText(string.Format(GoldFormat, DataManager.instance.sGold.Value));

                    bossStageUpStepLimitTime = DM.GetBossStageUpStepTime();
                    // The label reads killed over total, so 3 kills out of 20 wave entries shows
                    // "3/20". The slider uses float division and would show 0.15 for that case.
                    mSPGameTimeLabel.ForceText(string.Format("{0}/{1}", (DataManager.instance.nWaveinDieMonsterCount.Value), DataManager.instance.mGoldWaveData.Count));
                    mSPTimeSlider.value = (float)DataManager.instance.nWaveinDieMonsterCount.Value / (float)DataManager.instance.mGoldWaveData.Count;
                    if (TreasureBackupObject != null)
                    {
                        Destroy(TreasureBackupObject);
                    }

                    for (int cnt = 0; cnt < DM.m_vConquerorDataList.Count; cnt++)
                    {
                        if (DM.vConquerorOrderList.Count > cnt)
                        {
                            mConquerorHeros[cnt].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[cnt]);

                            if (DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[cnt]].bConquerorUnlockFlag)
                            {
                                mConquerorHeros[cnt].gameObject.SetActive(true);
                                Util.instance.PlaySpineAnimation(mConquerorHeros[cnt].SubCharAnimation, "walking", true, DataManager.instance.CommonSubCharSpeed() + cnt * 0.005f);
                                mConquerorHeros[cnt].ChangeSubSkin();
                            }
                        }
                    }
                    HD.Patten.Singleton<HDModel.HDSound>.Instance.StopBGM();
                    HD.Patten.Singleton<HDModel.HDSound>.Instance.PlayBGM(4, 0.5f);

                    Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, DataManager.instance.CommonSubCharSpeed());
                    Util.instance.PlaySpineAnimation(HealerFairyAnimation, "attack", true, DataManager.instance.CommonSubCharSpeed());
                    BuffSpriteCheck();
                }
                break;
            case DefineEnum.GameState.PLAY:
                GoldMonsterCreateProcess();
                // In this mode gameRemainTime caches the kill count last shown rather than
                // seconds, so the label is rebuilt only when a kill is added.
                if (gameRemainTime != (int)DataManager.instance.nWaveinDieMonsterCount.Value)
                {
                    mSPGameTimeLabel.ForceText(string.Format("{0}/{1}", (DataManager.instance.nWaveinDieMonsterCount.Value), DataManager.instance.mGoldWaveData.Count));
                    gameRemainTime = (int)DataManager.instance.nWaveinDieMonsterCount.Value;
                }
                mSPTimeSlider.value = (float)DataManager.instance.nWaveinDieMonsterCount.Value / (float)DataManager.instance.mGoldWaveData.Count;

                if (CommonHeader.HealTime < DataManager.instance.WaitHealTime && mHeroObject.Stat.sHp.Value < mHeroObject.Stat.sHpMax.Value && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING)
                {
                    DataManager.instance.WaitHealTime = 0;
                    mHeroObject.Stat.sHp.Value += DataManager.instance.GetStatLongValue(DefineEnum.HeroStatType.Heal, null);
                    mHeroObject.HpRefresh();
                    EffectManager.instance.Play(DefineEnum.EffectType.HealEffect, new Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y, mHeroObject.transform.position.z), new Vector3(100, 100, 100), 1);
                }
                ConquerorSkillProcess();
                break;
            case DefineEnum.GameState.END:
                DataManager.instance.m_eGameState = DefineEnum.GameState.PLAY;
                break;
            case DefineEnum.GameState.WINCEREMONY:
                DataManager.instance.m_eGameState = DefineEnum.GameState.WINCEREMONING;
                DataManager.instance.BossClearFlag = true;

                StartCoroutine(WaveClearAnimationPlay(false));
                break;

            case DefineEnum.GameState.LOSECEREMONY:
                DataManager.instance.m_eGameState = DefineEnum.GameState.Result;
                break;
            case DefineEnum.GameState.Result:
                DataManager.instance.m_eGameState = DefineEnum.GameState.NONE;
                GoldStageResultPopup g = DormeBex.PopupManager.instance.CreatePopup<GoldStageResultPopup>(DefineEnum.PopupType.GoldStageResultPopup);
                g.Setting();
                break;
        }
    }
    /// <summary>
    /// Runs every frame as the SceneBase hook. It dispatches to the current mode's update, then
    /// handles shared timers, the periodic ranking upload, the back key and a periodic save.
    /// </summary>
    protected override void Process()
    {
        // While the background check is pending, only BackgroundTimeCheck runs; mode updates and
        // saving wait. A save in progress skips the whole frame.
        if (DM.mBackgroundCheck)
        {
            BackgroundTimeCheck();
            return;
        }
        if (DM.m_bNowSavingFlag)
            return;

        // Restores 60 fps when battery save mode is off but the frame rate is still at the saver's
        // 10.
        if(!DM.mBatterySaveModeFlag && Application.targetFrameRate == 10)
        {
            Application.targetFrameRate = 60;
        }
        

        LoadingUpdate();

        // DPSProcess runs only in Single mode; the mode updates share the same game state field.
        switch (DataManager.instance.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                SingleUpdate();
                DPSProcess();
                break;
            case DefineEnum.GameMode.Boss:
                BossUpdate();
                break;
            case DefineEnum.GameMode.Infinite:
                InfiniteUpdate();
                break;
            case DefineEnum.GameMode.Gold:
                GoldUpdate();
                break;
        }

        CoinBoxAnimation();
        SkillProcess();
        BuffUpdate();

        // The ticket timer counts down by the fixed timestep each frame. When it reaches zero or
        // below, one gold ticket is added and the timer is reset to the full create time, so any
        // overshoot below zero is dropped.
        if (DataManager.instance.GoldTicketChargeFlag)
        {
            DataManager.instance.GoldTicketTime -= Time.fixedDeltaTime;
            if(DataManager.instance.GoldTicketTime <= 0)
            {
                DataManager.instance.AddTicket(1, DefineEnum.GameMode.Gold);
                DataManager.instance.GoldTicketTime = CommonHeader.GoldTicketCreateTime;
            }
        }

        // Explore timers count down only while an explore is active and time remains. They are
        // clamped at zero, so a finished entry stays at 0 rather than going negative.
        for (int i = 0; i < DM.vExploreInfo.Count; i++)
        {
            if (DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime > 0)
            {
                DM.vExploreInfo[i].nRemainTime -= Time.fixedDeltaTime;
                if (DM.vExploreInfo[i].nRemainTime <= 0)
                {
                    DM.vExploreInfo[i].nRemainTime = 0;
                }
            }
        }

        // Every CommonHeader.InfomationRefreshTime seconds of scaled time, user info is sent to
        // the server. This happens only when the user has a unique ID and is not flagged as
        // abusing; the timer resets whether or not the request is sent.
        mRankingInfoRefreshTime += Time.deltaTime;
        if (mRankingInfoRefreshTime >= CommonHeader.InfomationRefreshTime)
        {
            mRankingInfoRefreshTime = 0;
            if (!string.IsNullOrEmpty(DataManager.instance.UniqueID) && !DataManager.instance.IsAbusingUser)
            {
                var v = new Web_RegistUserInfo(null);
                LanviRex.NetworkManager.instance.Web_Request(v, false);
            }
        }

        BSMProcess();
        // The back key is checked only on Android and in the Windows editor.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
            {
                // The back key is ignored while the indicator is up, a gold purchase is
                // completing, loading is unfinished, a rebirth is running or an artifact change is
                // under way.
                if (Indicator.instance.m_bIndicatorFlag || DataManager.instance.GoldBuyCompleteFlag|| !LoadingCompleteFlag || ReborningFlag || DM.ArtifactChangeFlag)
                    return;

                // When the continue button is showing, the back key hides it and unpauses the game
                // instead of opening any popup.
                if(ContinueButton.activeSelf)
                {
                    ContinueButton.SetActive(false);
                    DataManager.instance.GamePause(false);
                    return;
                }

                // When the popup manager reports false, the game pauses and an exit popup opens;
                // otherwise the game is unpaused.
                bool isCheck = DormeBex.PopupManager.instance.AndroidBackKeyPopupCheck();

                if (!isCheck)
                {
                    DataManager.instance.GamePause(true);
                    DormeBex.PopupManager.instance.CreatePopup<ExitPopup>(DefineEnum.PopupType.ExitPopup);
                }
                else
                    DataManager.instance.GamePause(false);
            }
        }
         
        // Saves data every 10 seconds of real time, whatever the time scale; this point is not
        // reached on frames that return early.
        if (Time.realtimeSinceStartup - m_fDataSaveTime > 10)
        {
            DataManager.instance.SaveDataFile();
            m_fDataSaveTime = Time.realtimeSinceStartup;
        }


    }
}
