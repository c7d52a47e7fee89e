/*
 * Runs the main scene's game flow for normal wave play and for the infinite dungeon. SingleUpdate
 * and InfiniteUpdate each do one step of a state machine per call: they switch on DM.m_eGameState,
 * do that state's work and often set the next state. FixedUpdate advances timers shared through
 * DM, scaled by DM.GameSpeed, and the update cases read them, for example WaitHealTime for healing
 * and m_fWaveStartTime for spawn progress. LoadingPageStart and the INIT cases store loadingTime,
 * which decides when a loading fade may move on. LateProcess fires fairy bonus missiles on a timer
 * and a super attack after enough missiles.
 */
using System.Collections;

public partial class GameMain : SceneBase {
	public void WaveInit(bool FirstFlag = false) {
		DM.GameResetDataInit();
		DM.HeroStatRefresh(true);
		DM.GameUICountLabelInit();
		DM.PlayRewardInitialize();

		// Background index: waves are grouped by StagePerWorld, and subtracting 1 keeps a world's
		// last wave in that world's group. The % 10 cycles through ten backgrounds. For example,
		// with a StagePerWorld of 10, wave 10 gives (9/10)%10 = 0 and wave 11 gives 1.
		BM.ChangeBackground((DM.m_nNowWave - 1) / CommonHeader.StagePerWorld % 10);


		// Only single mode enters PLAY here. Other modes keep whatever state their own update path
		// set.
		if(DM.eGameMode == DefineEnum.GameMode.Single) {
			DM.m_eGameState = DefineEnum.GameState.PLAY;
		}

		// Waves 1 to 100 map to world 1 and 401 to 500 map to world 5, then the numbering wraps.
		// For example, wave 250 gives 249%500/100+1 = 3, and wave 501 gives 1 again.
		WorldNumber = ((DM.m_nNowWave - 1) % 500 / 100) + 1;		

		DM.WaveTestValue = DM.m_nNowWave;
		DM.m_bStoryShowFlag = false;

		HeroDeathAfterLiveNowTime = 0;
		DM.GiveUpFlag = false;

		DM.WaitHealTime = 0.0f;

		// Places the progress hero along the bar by its stage inside the world. Remainder 0 is the
		// world's last wave, so it goes to the right edge. Remainder 1 is pinned to the left edge
		// instead of width/StagePerWorld. Otherwise it uses a fraction: with StagePerWorld 10,
		// wave 13 gives 3/10 of the width.
		int nMainStage = (DM.m_nNowWave % (CommonHeader.StagePerWorld));
		float flowTargetPos = 0f;
		float standardWidth = StandardWidget.width;

		if(nMainStage == 0) {
			flowTargetPos = standardWidth;
		} else if(nMainStage == 1) {
			flowTargetPos = 0f;
		} else {
			flowTargetPos = standardWidth * ((float)(DM.m_nNowWave % (CommonHeader.StagePerWorld)) / (float)CommonHeader.StagePerWorld);
		}

		Util.instance.PlaySpineAnimation(FlowHeroSAnimation, "running", true);

		// Turns the hero to face left when the target lies to its left, for example when a new
		// world sends it back to 0. EndMoveAnimation turns it back.
		if(FlowHero.transform.localPosition.x > flowTargetPos) {
			FlowHero.transform.eulerAngles = new UnityEngine.Vector3(0, -180, 0);
		}

		// The move and the callback both use 1.8 seconds, so the idle animation starts as the move
		// ends. Change both durations together.
		StartCoroutine(Util.instance.MoveToPosition(FlowHero, FlowHero.transform.localPosition, new UnityEngine.Vector3(flowTargetPos, -15.04f), 1.8f));
		Util.instance.WaitAfterCallback(1.8f, EndMoveAnimation);

		RevivalButtonClickFlag = false;

		WaveLimitProcess(FirstFlag);

		// Monster objects and skeleton data are prepared again on every wave init, after the state
		// and UI resets above.
		ResourceManager.GetInstance().GameStartMonsterObjectInitialize();
		DataManager.instance.UseMonsterSkeletonDataLoad();
	}
	/// <summary>
	/// The back light and the reward-possible object are always shown or hidden together, following
	/// DM.PlayRewardAllCompleteFlag.
	/// </summary>
	public void PlayRewardNextProcess() {
		if(!DM.PlayRewardAllCompleteFlag){
			PlayRewardBackLight.SetActive(false);
			BSMRewardPossibleObject.SetActive(false);
		} else {
			PlayRewardBackLight.SetActive(true);
			BSMRewardPossibleObject.SetActive(true);
		}
	}
	/// <summary>
	/// Runs from the WaitAfterCallback started in WaveInit. It puts the flow hero back into its
	/// waiting loop and clears the left-facing rotation.
	/// </summary>
	private void EndMoveAnimation() {
		Util.instance.PlaySpineAnimation(FlowHeroSAnimation, "waiting", true);

		if(FlowHero != null) {
			FlowHero.transform.eulerAngles = new UnityEngine.Vector3(0, 0, 0);
		}
	}
	public void WaveLimitProcess(bool FirstFlag = false) {
	}
	/// <summary>
	/// Plays the clear effect and the win sound, then waits 2.5 seconds of Time.deltaTime. After
	/// that it sets END for single mode or Result for any other mode.
	/// </summary>
	IEnumerator WaveClearAnimationPlay(bool perfect = false) {
		float fTime = 0;

		// The mode is captured before the wait so the final state can be compared against it.
		DefineEnum.GameMode mode = DataManager.instance.eGameMode;

		EffectManager.instance.PlayEffect(DefineEnum.EffectType.GameClearEffect, TopParent.transform.localPosition);

		HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)ResourceManager.SoundDefine.Win, 1f);
		
		while(fTime < 2.5f) {
			fTime += UnityEngine.Time.deltaTime;
			yield return null;
		}

		// If the game mode changed during the 2.5 second wait, the state is left alone so the new
		// mode's flow is not overwritten.
		if(DataManager.instance.eGameMode == mode) {
			if(DataManager.instance.eGameMode == DefineEnum.GameMode.Single) {
				DM.m_eGameState = DefineEnum.GameState.END;
			} else {
				DM.m_eGameState = DefineEnum.GameState.Result;
			}
		}
	}
    /// <summary>
    /// Bobs the healer fairy up and down around its starting position and never ends on its own.
    /// The sine argument reduces to percent*PI, so one full cycle takes 2 units of moveTime, scaled
    /// by GameSpeed. The offset peaks at +0.008 at moveTime 0.5 and at -0.008 at 1.5.
    /// </summary>
    IEnumerator FairyMovement() {
		float moveTime = 0f;
		UnityEngine.Vector3 StartPosition = HealerFairy.transform.localPosition;
		float percent = 0f;

		while(true) {
			// percent is taken before moveTime grows, so each frame uses the previous frame's
			// time.
			percent = moveTime / 1f;
			moveTime += UnityEngine.Time.deltaTime * DM.GameSpeed;
			double sin = UnityEngine.Mathf.Sin(180f * percent / 180f * UnityEngine.Mathf.PI) * (8F / 1000f);
			HealerFairy.transform.localPosition = new UnityEngine.Vector3(StartPosition.x, StartPosition.y + (float)sin, StartPosition.z);

			yield return null;
		}
	}

	/// <summary>
	/// Progress is driven by InitTickCount across calls. On the first call every tab is switched
	/// on, and after one frame the background panel is hidden. On the second call every tab but
	/// index 0 is switched off, so each tab has been active for at least a frame. On later calls
	/// only the panel is hidden.
	/// </summary>
	IEnumerator TabLoadProcess() {
		if(InitTickCount == 0) {
			InitTickCount = 1;
			for(int i = 0; i < TabObjects.Length; i++) {
				TabObjects[i].SetActive(true);
			}

			yield return null;
		} else if(InitTickCount == 1) {
			InitTickCount++;
			for(int i = 1; i < TabObjects.Length; i++) {
				TabObjects[i].SetActive(false);
			}
		}
		TabBackgroundPanel.SetActive(false);
	}
	private void FixedUpdate() {
		// One physics step of game time. Every accumulator below advances by this amount, so
		// GameSpeed speeds all of them up together.
		TickTime = UnityEngine.Time.fixedDeltaTime * DM.GameSpeed;

		DM.LocalTime += TickTime;

		DM.mTotalPlayTime += TickTime;

		// Only whole seconds move into the long total, and the fraction is kept. For example, 1.3
		// adds 1 and leaves 0.3. The achievement receives the running total, not the step.
		if(DM.mTotalPlayTime >= 1f) {
			DM.TotalPlayLongTime += (long)DM.mTotalPlayTime;
			DM.mTotalPlayTime -= (int)DM.mTotalPlayTime;
			DM.AddAchievementCountDirect(DefineEnum.AchievementType.TotalPlayTime, DM.TotalPlayLongTime);
		}

		DM.PlayRewardTime += TickTime;
		DM.m_fWaveStartTime += TickTime;
		DM.CreateTreasureTime += TickTime;
		DM.WaitHealTime += TickTime;

		bossStagePlayTime += TickTime;
		PopupCreateTime += TickTime;

		DM.PushSendTime += TickTime;

		// The fairy tip timers advance only when the country code is KOR.
		if(DataManager.instance.m_eCountryCode == DefineEnum.CountryCode.KOR) {
			DM.m_fFiaryTipOpenTime += TickTime;

			for(int i = 0; i < DM.FairyTipTime.Length; i++) {
				DM.FairyTipTime[i] += TickTime;
			}
		}

		// Inside FixedUpdate, Unity's Time.deltaTime returns fixedDeltaTime, so this grows at the
		// same rate as TickTime.
		AutoBonusMissileTime += UnityEngine.Time.deltaTime * DM.GameSpeed;
	}

	protected override void AwakeInitialize() {
	}

	protected override void EnableProcess() {
	}

	protected override void DisableProcess() {
	}

	protected override void LateProcess() {
		// Once the timer passes AutoKnifeTime, a missile fires from just above the healer fairy
		// only while monsters exist, the state is PLAY and the hero has HP. If those conditions
		// fail, the timer keeps growing, so the missile fires on the first call where they hold.
		if(AutoBonusMissileTime > CommonHeader.AutoKnifeTime) {
            if (DataManager.instance.vMonsterColliderList.size > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && mHeroObject.Stat.sHp.Value > 0) {
                DataManager.instance.CreateBonusMissile(new UnityEngine.Vector3(DataManager.instance.GM.HealerFairy.transform.position.x, DataManager.instance.GM.HealerFairy.transform.position.y + 0.040f, 0f));
                AutoBonusMissileTime = 0;
				DM.mFairySuperAttack++;
			}
			
		}

		// Every fired missile adds one to the counter. When it reaches FairySuperAttackMaxCount
		// the counter is reset even if the super attack could not play, so that attack is skipped.
		if(DM.mFairySuperAttack >= CommonHeader.FairySuperAttackMaxCount) {
			if(DataManager.instance.vMonsterColliderList.size > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && mHeroObject.Stat.sHp.Value > 0) {
				DM.SuperAttackDevilFlag = false;
				UnityEngine.Vector3 effectPos = new UnityEngine.Vector3(AttackerFairy.transform.position.x, AttackerFairy.transform.position.y + 0.05f, AttackerFairy.transform.position.z);
				EffectManager.instance.Play(DefineEnum.EffectType.FairySuperEffect, effectPos, new UnityEngine.Vector3(70F, 70F, 70F), 1f);
                StartCoroutine(FairySuperAttackAnimation());
                
			}
			
			DM.mFairySuperAttack = 0;
		}

		// A PlayTime log is sent every 36000 seconds (10 hours) of total play. The first one is
		// sent as soon as the total is above 0. At most one log is sent per call, because the
		// threshold moves up by one step each time.
		if(DM.TotalPlayLongTime > DM.TotalTimeSendLog * 10 * 60 * 60) {
			DM.mSlack.LogPush("PlayTime");
			DM.TotalTimeSendLog += 1;
		}

		// The sale flag clears after 1800 seconds of Time.deltaTime, counted only while this
		// method runs. The count is not scaled by GameSpeed.
		if(DM.ArtifactSaleFlag) {
			DM.ArtifactSaleTime += UnityEngine.Time.deltaTime;

			if(DM.ArtifactSaleTime >= 1800) {
				DM.ArtifactSaleFlag = false;
				DM.ArtifactSaleTime = 0;
			}
		}
	}

	/// <summary>
	/// After one second, sets the left start position to minus the sprite width and the right one
	/// to width + 1. It then plays both tweens in reverse, toward those from positions.
	/// </summary>
	IEnumerator FadeOutLoadingPage() {
		yield return new UnityEngine.WaitForSeconds(1.0f);
		LoadingTweenPos[0].from = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new UnityEngine.Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
		LoadingTweenPos[0].Play(false);
		LoadingTweenPos[1].Play(false);
	}
	public void SingleUpdate() {
		switch(DM.m_eGameState) {
			case DefineEnum.GameState.WAIT:
				// The reward highlight turns on once PlayRewardTime passes the play time of the
				// first entry from NowPlayRewardData.
				PlayRewardBackLight.SetActive(DM.PlayRewardTime > DM.NowPlayRewardData(0).nPlayTime);
				BSMRewardPossibleObject.SetActive(PlayRewardBackLight.activeSelf);
			break;

			case DefineEnum.GameState.NONE:
				PlayRewardBackLight.SetActive(DM.PlayRewardTime > DM.NowPlayRewardData(0).nPlayTime);
				BSMRewardPossibleObject.SetActive(PlayRewardBackLight.activeSelf);
				if(AutoNextFlag) {
				NextWaveTimeLabel.gameObject.SetActive(true);
				AutoTextLabelObject.SetActive(false);
				// Real-time countdown from GameWaitTime, unaffected by GameSpeed. For example, 1.2
				// seconds elapsed gives 3 - 1 = 2. WaitTimeBackup makes the label and count sound
				// update only when the number changes, about once a second.
				int TimeCountResult = 3 - (int)(UnityEngine.Time.realtimeSinceStartup - GameWaitTime);
				if(WaitTimeBackup != TimeCountResult) {
					WaitTimeBackup = TimeCountResult;
					NextWaveTimeLabel.text = TimeCountResult.ToString();
					HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound((int)ResourceManager.SoundDefine.DungeonCount, 1f);
				}
				// After more than 3 real seconds the next wave starts automatically.
				if(UnityEngine.Time.realtimeSinceStartup - GameWaitTime > 3.0f) ClickNormalGameStart();
				} else {
				NextWaveTimeLabel.gameObject.SetActive(false);
				AutoTextLabelObject.SetActive(true);
				NextWaveTimeLabel.text = string.Empty;
				}
				break;
			case DefineEnum.GameState.LoadingFadeIn:
                            // The load ends one second after the tween's duration, counted from
                            // the loadingTime stored in LoadingPageStart.
                            if (UnityEngine.Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                            {
                                DM.m_eGameState = DefineEnum.GameState.INIT;
                            }
                            break;
			case DefineEnum.GameState.LoadingFadeOut:
                            break;
			// Full single-mode setup. It resets cooldowns, data, background, coins, items and
			// stats, lays out the UI, and ends in NONE.
			case DefineEnum.GameState.INIT:
			UIButtonSettingForGameMode();

			if(InfiniteDungeonPackageFlag) {
					InfiniteDungeonPackageFlag = false;
				}
				for(int i = 0; i < (int)DefineEnum.ConquerorType.ALL; i++) {
					ConquerorSKillCoolTime[i] = 0;
				}

				DM.GameResetDataInit();
				
				BM.ChangeBackground((DM.m_nNowWave - 1) / CommonHeader.StagePerWorld % 10);
				DM.CoinAllDelete();
				DM.ItemAllDelete();

				DM.HeroStatRefresh(true);

				SkillTabAbilityRefresh((int)DefineEnum.SkillEffectType.MonsterCoin);

				// The ad button appears only after TreasureWaitTime seconds since the last
				// treasure and once the best wave is above 10. Range(0, 2) on ints returns 0 or 1,
				// which picks one of two sprites and the isAdMagicStone value.
				if((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > CommonHeader.TreasureWaitTime && DM.sBestWave.Value > 10) {
					int adValue = UnityEngine.Random.Range(0, 2);

					AdButton.SetActive(true);

					if(adValue == 0) {
						AdButtonSprite.spriteName = "ui_main45";
						AdButtonButton.normalSprite = AdButtonSprite.spriteName;
						isAdMagicStone = true;
					} else {
						AdButtonSprite.spriteName = "ui_main44";
						AdButtonButton.normalSprite = AdButtonSprite.spriteName;
						isAdMagicStone = false;
					}
				}

				AutoButton.SetActive(true);
				MissionButtonObject.SetActive(true);
				MailBoxObject.SetActive(true);
				DailyRewardButton.SetActive(true);
				ArtifactButtonObject.SetActive(true);
				PreferencesObject.SetActive(true);

				// Same tween layout as the PLAY case, played in reverse to slide the loading
				// panels out.
				LoadingTweenPos[0].from = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0, 0);
				LoadingTweenPos[0].to = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
				LoadingTweenPos[1].from = new UnityEngine.Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);
				LoadingFinishFlag = false;

				// WaveInit sets PLAY in single mode, but the next line overwrites it with NONE.
				// The game therefore waits in NONE until ClickNormalGameStart or the auto
				// countdown.
				WaveInit(true);

				DM.m_eGameState = DefineEnum.GameState.NONE;
				DM.m_eGameResultType = DefineEnum.GameResultType.WIN;
                            // loadingTime is refreshed only when the previous fade window has
                            // already elapsed.
                            if (UnityEngine.Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                            {
                                loadingTime = UnityEngine.Time.realtimeSinceStartup;
                            }

				// When returning from a boss, infinite or gold run, this reopens the special
				// dungeon popup and that mode's popup. It then resets ePrevGameMode to Single so
				// this happens only once.
				switch(DM.ePrevGameMode) {
					case DefineEnum.GameMode.Boss:
					SpecialDungeonPopup specialDungeonPopup = DormeBex.PopupManager.instance.CreatePopup<SpecialDungeonPopup>(DefineEnum.PopupType.SpecialDungeonPopup);
					specialDungeonPopup.Setting();
					BossStagePopup bossPopup = DormeBex.PopupManager.instance.CreatePopup<BossStagePopup>(DefineEnum.PopupType.BossStagePopup);
					bossPopup.Setting();
					DM.ePrevGameMode = DefineEnum.GameMode.Single;
						break;

					case DefineEnum.GameMode.Infinite:
					SpecialDungeonPopup infinitespecialDungeonPopup = DormeBex.PopupManager.instance.CreatePopup<SpecialDungeonPopup>(DefineEnum.PopupType.SpecialDungeonPopup);
					infinitespecialDungeonPopup.Setting();
					InfinitePopup infinitePopup = DormeBex.PopupManager.instance.CreatePopup<InfinitePopup>(DefineEnum.PopupType.InfinitePopup);
					infinitePopup.Setting();
					DM.ePrevGameMode = DefineEnum.GameMode.Single;
					
						break;

					case DefineEnum.GameMode.Gold:
					SpecialDungeonPopup goldSpecialDungeonPopup = DormeBex.PopupManager.instance.CreatePopup<SpecialDungeonPopup>(DefineEnum.PopupType.SpecialDungeonPopup);
					goldSpecialDungeonPopup.Setting();
					GoldStagePopup goldPopup = DormeBex.PopupManager.instance.CreatePopup<GoldStagePopup>(DefineEnum.PopupType.GoldStagePopup);
					goldPopup.Setting();
					DM.ePrevGameMode = DefineEnum.GameMode.Single;
						break;
				}

			HD.Patten.Singleton<HDModel.HDSound>.Instance.StopBGM();
			HD.Patten.Singleton<HDModel.HDSound>.Instance.PlayBGM((int)ResourceManager.SoundDefine.Dungeon, 0.3f);

				// The loop is bounded by both list counts, and mConquerorHeros must have a slot
				// for each index. Locked heroes are set up but not switched on here. Walking speed
				// goes up by 0.005 per slot.
				for(int i = 0; i < DM.m_vConquerorDataList.Count; i++) {
					if(DM.vConquerorOrderList.Count > i) {
						mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);

						if(DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag) {
							mConquerorHeros[i].gameObject.SetActive(true);
							Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + (i * 0.005f));
							mConquerorHeros[i].ChangeSubSkin();
						}
					}
				}

				mHeroObject.AttackUpEffect.SetActive(false);
				mHeroObject.GoldGetUPEffect.SetActive(false);
				mHeroObject.BloodEffect.SetActive(false);
				if((DefineEnum.TabType)DM.m_eActiveTabType == DefineEnum.TabType.CHARACTER) {
					CharacterTabObject.UpgradePossibleRefresh();
				}
			break;

			// In the PLAY case, LoadingFinishFlag makes the loading panels slide out once after
			// play begins.
			case DefineEnum.GameState.PLAY:
				ConquerorSkillProcess();

				if(LoadingFinishFlag) {
					LoadingTweenPos[0].from = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0, 0);
					LoadingTweenPos[0].to = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
					LoadingTweenPos[1].from = new UnityEngine.Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
					LoadingTweenPos[0].Play(false);
					LoadingTweenPos[1].Play(false);
				LoadingFinishFlag = false;
				}

				MonsterCreateProcess();

				// Heals once per HealTime window, only while HP is below max and the hero is
				// neither DIE nor DYING. Resetting WaitHealTime starts the next window.
				if(CommonHeader.HealTime < DM.WaitHealTime && mHeroObject.Stat.sHp.Value < mHeroObject.Stat.sHpMax.Value && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING) {
					DM.WaitHealTime = 0.0f;
					mHeroObject.Stat.sHp.Value += DM.GetStatLongValue(DefineEnum.HeroStatType.Heal);
					mHeroObject.HpRefresh();
					EffectManager.instance.Play(DefineEnum.EffectType.HealEffect, new UnityEngine.Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y, mHeroObject.transform.position.z), new UnityEngine.Vector3(100.0f, 100.0f, 100.0f));
				}
			break;			

			case DefineEnum.GameState.END:
                            // Switching to WAIT before starting GameReset keeps the next call from
                            // starting it again.
                            DM.m_eGameState = DefineEnum.GameState.WAIT;
                            StartCoroutine(GameReset());
                            break;

			case DefineEnum.GameState.WINCEREMONY:
				// WINCEREMONING is set first so the ceremony coroutine starts once. That coroutine
				// later sets END or Result.
				DM.m_eGameState = DefineEnum.GameState.WINCEREMONING;
				StartCoroutine(WaveClearAnimationPlay(DM.PerfectClearFlag));
				break;

			case DefineEnum.GameState.LOSECEREMONY:
				DM.m_eGameState = DefineEnum.GameState.END;
				break;

		}

		// The timer is not reset after the 5 second mark, so the check then runs on every call.
		// The notice shows only when the best wave is at least 100 and the black market refresh
		// time has been reached.
		fStoreNotiCheckTime += UnityEngine.Time.deltaTime;
		if(fStoreNotiCheckTime >= 5.0f) {
			if(DM.sBestWave.Value >= 100 && DM.BlackMarketRefreshRemainTime <= HDTime.Time) {
				StoreNotiSprite.SetActive(true);
			} else {
				StoreNotiSprite.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Slides the loading panels in by playing the tweens forward and stamps loadingTime. The
	/// LoadingFadeIn case in either update then moves to INIT one second after the tween duration.
	/// </summary>
	public void LoadingPageStart() {
		LoadingTweenPos[0].from = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0, 0);
		LoadingTweenPos[0].to = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new UnityEngine.Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

		LoadingTweenPos[0].Play(true);
		LoadingTweenPos[1].Play(true);
		loadingTime = UnityEngine.Time.realtimeSinceStartup;
		DM.m_eGameState = DefineEnum.GameState.LoadingFadeIn;
		AutoNextFlag = false;
		InfiniteUpLabel.gameObject.SetActive(false);
	}

	//무한들어갈때의 루틴(로딩 페이지 및 인포 관련)
	public void InfiniteUpdate() {
		// Infinite runs go LoadingFadeIn, INIT, LoadingFadeOut, PLAY. Losing leads through
		// LOSECEREMONY to Result, which either starts another run or returns to single mode.
		switch(DM.m_eGameState) {
			case DefineEnum.GameState.LoadingFadeIn:
                            if (UnityEngine.Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
                            {
                                DM.m_eGameState = DefineEnum.GameState.INIT;
                            }
                            break;
			case DefineEnum.GameState.LoadingFadeOut:
				LoadingTweenPos[0].from = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0, 0);
				LoadingTweenPos[0].to = new UnityEngine.Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
				LoadingTweenPos[1].from = new UnityEngine.Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);
				DM.m_eGameState = DefineEnum.GameState.PLAY;
			break;
			case DefineEnum.GameState.INIT:
            // The button setup runs on every call while INIT waits for the loading window below.
            UIButtonSettingForGameMode();

				if (UnityEngine.Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
				for(int i = 0; i < (int)DefineEnum.ConquerorType.ALL; i++) {
					ConquerorSKillCoolTime[i] = 0;
				}

				DM.HeroStatRefresh(true);
				DM.GameResetDataInit();
				// Uses background index 10, outside the 0 to 9 range that the wave formula
				// produces.
				BM.ChangeBackground(10);
					DM.CoinAllDelete();
					DM.ItemAllDelete();
					SkillTabAbilityRefresh((int)DefineEnum.SkillEffectType.MonsterCoin);
					DM.BossClearFlag = false;
					Newrecord = false;
					InfiniteUpLabel.gameObject.SetActive(false);

				mWaveUIObject.SetActive(false);
				mBlackUIObject.SetActive(true);

				// Leaving INIT right away means the reset body runs once. LoadingFadeOut then
				// slides the panels out and enters PLAY on the next call.
				DM.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
				loadingTime = UnityEngine.Time.realtimeSinceStartup;

					IDMonsterIndex = 0;
					IDCreateTime = 0;
					DM.sInfiniteMonKillScore.Value = 0L;
					DM.sInfiniteMonKillCount.Value = 0L;
					DM.m_nInfiniteModeStep = 0;
					InfiniteNaviMyScoreLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteMyScoreText"), 0);
					InfiniteNaviDeadMonsterLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteKilledMonsterText"), 0);

					mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, DM.sBlackGold.Value);

				for(int i = 0; i < DM.m_vConquerorDataList.Count; i++) {
					if(DM.vConquerorOrderList.Count > i) {
						mConquerorHeros[i].Setting((DefineEnum.ConquerorType)DM.vConquerorOrderList[i]);

						if(DM.m_vConquerorDataList[(DefineEnum.ConquerorType)DM.vConquerorOrderList[i]].bConquerorUnlockFlag) {
							mConquerorHeros[i].gameObject.SetActive(true);
							Util.instance.PlaySpineAnimation(mConquerorHeros[i].SubCharAnimation, "walking", true, DM.CommonSubCharSpeed() + (i * 0.005f));
							mConquerorHeros[i].ChangeSubSkin();
						}
					}
				}

				HD.Patten.Singleton<HDModel.HDSound>.Instance.StopBGM();
					HD.Patten.Singleton<HDModel.HDSound>.Instance.PlayBGM((int)ResourceManager.SoundDefine.InfinityDungeon, 0.7f);

					Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, DM.CommonSubCharSpeed());
					Util.instance.PlaySpineAnimation(HealerFairyAnimation, "attack", true, DM.CommonSubCharSpeed());

					BuffSpriteCheck();
				}
			break;

			case DefineEnum.GameState.PLAY:
				InfiniteDungeonMonsterCreate();

				if(CommonHeader.HealTime < DM.WaitHealTime && mHeroObject.Stat.sHp.Value < mHeroObject.Stat.sHpMax.Value && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DIE && mHeroObject.Stat.CharacterState != DefineEnum.CharacterState.DYING) {
					DM.WaitHealTime = 0.0f;
					mHeroObject.Stat.sHp.Value += DM.GetStatLongValue(DefineEnum.HeroStatType.Heal);
					mHeroObject.HpRefresh();
					EffectManager.instance.Play(DefineEnum.EffectType.HealEffect, new UnityEngine.Vector3(mHeroObject.transform.position.x, mHeroObject.transform.position.y, mHeroObject.transform.position.z), new UnityEngine.Vector3(100.0f, 100.0f, 100.0f));
				}

			// The spawn timer shows while dead monsters are fewer than wave entries. The label
			// shows the seconds left until the next spawn, clamped at 0. The slider shows the
			// fraction of the gap between the previous and next spawn. For example, previous 10,
			// next 15 and elapsed 12 give 0.4 with 3 seconds left.
			if(DM.nWaveinDieMonsterCount.Value < DM.mInfiniteWaveData.Count) {
				float SPTime = DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime - DM.m_fWaveStartTime;

				if(SPTime < 0) {
					SPTime = 0;
				}
				mSPGameTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteCreateMonsterTimeText"), SPTime));

				if(DM.m_nMonsterCreatedIndex == 0) {
					// For the first monster the interval starts at 0, so the fraction is elapsed
					// time over its create time.
					mSPTimeSlider.value = DM.m_fWaveStartTime / DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime;
				} else {
					mSPTimeSlider.value = (DM.m_fWaveStartTime - DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex - 1).fCreateTime) / (DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime - DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex - 1).fCreateTime);
				}
			}
			break;

			case DefineEnum.GameState.END:
				// In infinite mode END does not end the run; play continues.
				DM.m_eGameState = DefineEnum.GameState.PLAY;
				break;

			case DefineEnum.GameState.LOSECEREMONY:				
				DM.m_eGameState = DefineEnum.GameState.Result;
				break;

			case DefineEnum.GameState.Result:

				// Ties count as a new best, so an equal score is also sent to the ranking server.
				if(DM.sInfiniteMonKillBestScore.Value <= DM.sInfiniteMonKillScore.Value) {
					DM.sInfiniteMonKillBestScore.Value = DM.sInfiniteMonKillScore.Value;
					DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Infinite] = DM.sInfiniteMonKillBestScore.Value;
					Web_RegistRanking registRanking = new Web_RegistRanking();
					registRanking.Setting(DefineEnum.RankingType.Infinite);
					LanviRex.NetworkManager.instance.Web_Request(registRanking);
				}

				// Auto-continue needs the auto flag and at least InfiniteUseTicket tickets.
				// Without both, skill info is backed up with false and the game returns to single
				// mode.
				if(DM.mInfiniteAutoCheckFlag && DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket) {
					DM.UseTicket(CommonHeader.InfiniteUseTicket, DefineEnum.GameMode.Infinite);
					DM.GoInfiniteDungeonWave();
					DM.BackupSkillInfo(true);
					DM.GamePause(false);
				} else {
					DM.BackupSkillInfo(false);
					DM.StartGameMode(DefineEnum.GameMode.Single);
				}
				break;
		}
	}

	/// <summary>
	/// Enters PLAY directly without running the INIT case, and restarts the loading clock.
	/// </summary>
	private void startIDGame() {
		DM.m_eGameState = DefineEnum.GameState.PLAY;
		loadingTime = UnityEngine.Time.realtimeSinceStartup;
	}
}
