/*
 * Runs the pause between waves and the bottom tab buttons of the main game scene. The GameReset
 * coroutine polls once per frame while DM.m_eGameState is WAIT. On a win it advances the wave
 * once, updates records, rankings and leaderboards, and shows the lobby buttons with an auto-next
 * countdown. On a loss it offers revival for five seconds before showing the same lobby buttons.
 * Once the state leaves WAIT, it hides the lobby buttons, sets the map title and artifact display,
 * and either returns at once (already PLAY) or clears drops, fades, calls WaveInit, restores PLAY
 * and saves. The monster-create methods spawn one monster per call from wave data, driven by
 * DM.m_nMonsterCreatedIndex and DM.m_fWaveStartTime.
 */
using HDModel;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DefineEnum;
using DefineStruct;
using LanviRex;
using DormeBex;
using TorsaZa;
using HDTextLanguage;
using HD.Patten;

public partial class GameMain : SceneBase
{
	/// <summary>
	/// First skips the opening half-second delay. The coroutine leaves the polling loop when the
	/// state is no longer WAIT, or when the result is neither WIN nor LOSE. In Boss mode it ends
	/// inside the loop with no UI or state reset.
	/// </summary>
	private IEnumerator GameReset(bool First = false)
	{
		if (!First)
		{
			yield return new WaitForSeconds(0.5f);
		}

		DM.MonsterAllStop();

		// The loop body runs every frame, so this flag makes the wave-advance block run at most
		// once per GameReset call.
		bool StageUpFlag = false;

		// Set once the five-second revival window has expired. From then on the lose branch
		// behaves like the auto-next countdown.
		bool LoseTimeEnd = false;

		// Holds the last countdown second shown, so the label and tick sound change only when the
		// second changes. Starting at 0 means the first value (3 or 5) always differs, so it is
		// shown and played.
		int WaitTimeBackup = 0;

		LoadingFinishFlag = false;

		// Base time for every countdown here. realtimeSinceStartup ignores Time.timeScale, so game
		// speed changes do not shorten the waits.
		GameWaitTime = Time.realtimeSinceStartup;
		LoseBackUpNowStage = DM.m_nNowWave;

		System.GC.Collect();

		bool TextSettingFlag = false;
		while (DM.m_eGameState == GameState.WAIT)
		{
			if(DM.eGameMode == GameMode.Boss)
            {
				yield break;
            }

			if (DM.m_eGameResultType == GameResultType.WIN)
			{
				// The review flags are raised once: on a win, before this call has advanced the
				// wave, with mHighRevivalWave of at least 20 and a country code other than CN.
				if (DM.bReviewPopupCompleteFlag == false && ReviewPopupFlag == false && StageUpFlag == false && DataManager.instance.mHighRevivalWave > 19)
				{
					if (DataManager.instance.m_eCountryCode != HDCountryCode.CN)
					{
						ReviewPopupFlag = true;
						DM.bReviewPopupCompleteFlag = true;
					}
				}

				// Lobby buttons appear only after every open popup has closed.
				while(PopupManager.instance.PopupOpenCount() != 0)
                {
					yield return null;
                }

				AutoButton.SetActive(true);
				MissionButtonObject.SetActive(true);
				PreferencesObject.SetActive(true);
				MailBoxObject.SetActive(true);
				DailyRewardButton.SetActive(true);
				ArtifactButtonObject.SetActive(true);
				PlayRewardButtonObject.SetActive(true);
				ArtifactUIParent.SetActive(false);
				AfterSpeedObject.SetActive(false);
				RankingUIParent.SetActive(true);
				// The ad button is turned on only once more than TreasureWaitTime seconds have
				// passed since the last treasure; it is not turned off here.
				if ((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > CommonHeader.TreasureWaitTime)
				{
					AdButton.SetActive(true);
				}
				BuffSpriteCheck();
				mSpecialDungeonButton.SetActive(true);
				SpecialDungeonNotiSprite.SetActive(false);
				PauseButtonObject.SetActive(false);

				// The notification dot lights if any special content is ready: enough boss,
				// infinite or gold tickets with their wave limits met, or an exploring entry with
				// no remaining time. Below SpecialModeLimitWave it is forced off.
				if (DM.sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
				{
					if (DM.sBossTicket.Value >= CommonHeader.WorldBossUseTicket && DM.sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
					{
						SpecialDungeonNotiSprite.SetActive(true);
					}
					if (DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket && DM.sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
					{
						SpecialDungeonNotiSprite.SetActive(true);
					}
					if (DM.sGoldTicket.Value >= CommonHeader.GoldStageUseTicket && DM.sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
					{
						SpecialDungeonNotiSprite.SetActive(true);
					}

					if (DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
					{
						for (int i = 0; i < DM.vExploreInfo.Count; i++)
						{
							if (DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime <= 0f)
							{
								SpecialDungeonNotiSprite.SetActive(true);
								break;
							}
						}
					}
				}
				else
				{
					SpecialDungeonNotiSprite.SetActive(false);
				}

				// FirstPlayFlag is set at the end of each completed GameReset, and StageUpFlag
				// stops a second advance within this call.
				if (StageUpFlag == false && FirstPlayFlag)
				{
					DM.m_nNowWave++;
					DM.sAccWave.Value++;

					BSMRebornPossibleObject.SetActive(DM.m_nNowWave >= 100 );
					BSMWaveLabel.ForceText(string.Format("{0:#,##0} Wave", DM.m_nNowWave));
					BSMWaveLabel.SetForceColor(Color.white);
					DM.BSMDieWaveBackup = -1;

					// Review is requested only on exactly waves 100, 200 or 300, and only if it
					// has not already been done.
					if (DM.m_nNowWave == 100 || DM.m_nNowWave == 200 || DM.m_nNowWave == 300)
					{
						if (!DM.mReviewFlag)
						{
							DM.startReview();
						}
					}

					bool AccRankFlag = false;
					// Every 20 accumulated waves (20, 40, 60…) the SingleAcc ranking is submitted.
					// AccRankFlag then skips the Single submission below, so at most one ranking
					// request is sent per wave.
					if (DM.sAccWave.Value % 20 == 0)
					{
						DataManager.instance.mMyRankingInfo.vScoreList[RankingType.SingleAcc] = DM.sAccWave.Value;

						Web_RegistRanking Request = new Web_RegistRanking(AccRankingCallback);
						Request.Setting(RankingType.SingleAcc);
						NetworkManager.instance.Web_Request(Request);
						AccRankFlag = true;
					}

					bool NewBestWaveFlag = false;
					if (DM.m_nNowWave > DM.sBestWave.Value)
					{
						DM.sBestWave.Value = DM.m_nNowWave;
						NewBestWaveFlag = true;
						// True for best waves 1, 101, 201…, the first wave of each hundred.
						if ((DM.sBestWave.Value - 1) % 100 == 0)
						{
							DM.mSlack.LogPush("Wave");
						}
						DM.AddAchievementCountDirect(AchievementType.WaveClear, DM.sBestWave.Value);

						// The black market opens once, the first time the best wave reaches 100.
						if (DM.sBestWave.Value >= 100 && DM.BlackMarketOpenningFlag == false)
						{
							DM.BlackMarketOpenningFlag = true;
							DM.FixBlackMarket();
						}

						if (AccRankFlag == false)
						{
							// A player ranked 1–99 submits every 5 waves, otherwise every 10. For
							// example, wave 135 submits at rank 42 but not when unranked (rank 0).
							if (DM.mMyRankingInfo.vNowRankingList[RankingType.Single] != 0 && DM.mMyRankingInfo.vNowRankingList[RankingType.Single] < 100)
							{
								if (DM.m_nNowWave % 5 == 0)
								{
									DM.mMyRankingInfo.vScoreList[RankingType.Single] = DM.sBestWave.Value;

									Web_RegistRanking Request = new Web_RegistRanking(RankingCallback);
									Request.Setting(RankingType.Single);
									NetworkManager.instance.Web_Request(Request);
								}
							}
							else
							{
								if (DM.m_nNowWave % 10 == 0)
								{
									DM.mMyRankingInfo.vScoreList[RankingType.Single] = DM.sBestWave.Value;

									Web_RegistRanking Request = new Web_RegistRanking(RankingCallback);
									Request.Setting(RankingType.Single);
									NetworkManager.instance.Web_Request(Request);
								}
							}
						}

						ContentsLockCheck();

						// Above 500 every new best is reported; at or below 500 only multiples of
						// 10 are.
						if(DM.sBestWave.Value > 500)
						{
							TorsaZa.SocialManager.instance.SetLeaderBoardScore("LEADERBOARD_ID", DM.sBestWave.Value);
						}
						else
						{
							if(DM.sBestWave.Value % 10 == 0)
							{
								TorsaZa.SocialManager.instance.SetLeaderBoardScore("LEADERBOARD_ID", DM.sBestWave.Value);
							}
						}
					}

					if (DM.m_eActiveTabType == ActiveTabType.Reborn)
					{
						mRevivalTabObject.DataRefresh();
					}

					SkillRefresh();

					if (DM.m_eActiveTabType == ActiveTabType.Skill)
					{
						mSkillTabObject.Refresh();
					}
					DM.NowUpStageCount = 1;

					// Score is added only for a new best outside a retry. For best wave 257 a boss
					// stage adds 257/10+1 = 26 and a normal stage adds 257/100+1 = 3, because the
					// int cast truncates.
					if(ReTryFlag == false)
                    {
						if( NewBestWaveFlag)
                        {
							if (BossStageFlag)
							{
								DM.NormalStageScore += (int)((float)DM.sBestWave.Value / 10f) + 1; // 자동진행 점수
							}
							else
							{
								DM.NormalStageScore += (int)((float)DM.sBestWave.Value / 100f) + 1; // 자동진행 점수
							}
							BossStageFlag = false;

							// mHighRevivalWave only ever rises here, to the new best.
							if (DM.mHighRevivalWave < DM.sBestWave.Value)
							{
								DM.mHighRevivalWave = DM.sBestWave.Value;
							}
						}
					}

					WaveLimitProcess(false);

					GameClearAfterTutorial();

					Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running" ,true , DM.CommonSubCharSpeed());
					StageUpFlag = true;
				}

				if (AutoNextFlag)
				{
					NextWaveTimeLabel.gameObject.SetActive(true);
					AutoTextLabelObject.SetActive(false);
					// Whole seconds left of a three-second countdown, clamped at 0. For example,
					// 1.4 s elapsed shows 2.
					int WaitTime = 3 - (int)(Time.realtimeSinceStartup - GameWaitTime);
					if (WaitTime <= 0)
					{
						WaitTime = 0;
					}
					if (WaitTimeBackup != WaitTime)
					{
						WaitTimeBackup = WaitTime;
						NextWaveTimeLabel.text = WaitTime.ToString();
						Singleton<HDSound>.Instance.PlaySound(1, 1);
					}

					// After three seconds, ClickNormalGameStart is called on every frame for as
					// long as the state stays WAIT.
					if (Time.realtimeSinceStartup - GameWaitTime > 3)
					{
						ClickNormalGameStart();
					}
				}
				else
				{
					NextWaveTimeLabel.gameObject.SetActive(false);
					AutoTextLabelObject.SetActive(true);
					// In the win branch the label is cleared only once; the lose branches clear it
					// every frame.
					if (TextSettingFlag == false)
					{
						TextSettingFlag = true;
						NextWaveTimeLabel.text = string.Empty;
					}
				}
			}
			else if (DM.m_eGameResultType == GameResultType.LOSE)
			{
				// Giving up skips the revival window and shows the lobby at once. GameWaitTime is
				// not reset here, so the countdown runs from the start of GameReset.
				if (DM.GiveUpFlag == true)
				{
					DieTImeBackgroundObject.SetActive(false);
					RevivalToAdButton.SetActive(false);
					PauseButtonObject.SetActive(false);
					RevivalToMagicStoneButton.SetActive(false);
					FreeRevivalButton.SetActive(false);
					mSpecialDungeonButton.SetActive(true);
					BuffSpriteCheck();
					SpecialDungeonNotiSprite.SetActive(false);

					if (DM.sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
					{
						if (DM.sBossTicket.Value >= CommonHeader.WorldBossUseTicket && DM.sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
						{
							SpecialDungeonNotiSprite.SetActive(true);
						}
						if (DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket && DM.sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
						{
							SpecialDungeonNotiSprite.SetActive(true);
						}
						if (DM.sGoldTicket.Value >= CommonHeader.GoldStageUseTicket && DM.sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
						{
							SpecialDungeonNotiSprite.SetActive(true);
						}

						if (DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
						{
							for (int i = 0; i < DM.vExploreInfo.Count; i++)
							{
								if (DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime <= 0f)
								{
									SpecialDungeonNotiSprite.SetActive(true);
									break;
								}
							}
						}
					}
					else
					{
						SpecialDungeonNotiSprite.SetActive(false);
					}

					AutoButton.SetActive(true);
					MissionButtonObject.SetActive(true);
					PreferencesObject.SetActive(true);
					MailBoxObject.SetActive(true);
					DailyRewardButton.SetActive(true);
					ArtifactButtonObject.SetActive(true);
					PlayRewardButtonObject.SetActive(true);
					ArtifactUIParent.SetActive(false);
					AfterSpeedObject.SetActive(false);
					RankingUIParent.SetActive(true);
					if ((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > CommonHeader.TreasureWaitTime)
					{
						AdButton.SetActive(true);
					}
					if (AutoNextFlag)
					{
						NextWaveTimeLabel.gameObject.SetActive(true);
						AutoTextLabelObject.SetActive(false);
						int WaitTime = 3 - (int)(Time.realtimeSinceStartup - GameWaitTime);
						if (WaitTime <= 0)
						{
							WaitTime = 0;
						}
						if (WaitTimeBackup != WaitTime)
						{
							WaitTimeBackup = WaitTime;
							NextWaveTimeLabel.text = WaitTime.ToString();
							Singleton<HDSound>.Instance.PlaySound(1, 1);
						}

						if (Time.realtimeSinceStartup - GameWaitTime > 3)
						{
							ClickNormalGameStart();
						}
					}
					else
					{
						NextWaveTimeLabel.gameObject.SetActive(false);
						AutoTextLabelObject.SetActive(true);
						NextWaveTimeLabel.text = string.Empty;
					}
				}
				else
				{
					// While a revival button has been pressed, only the countdown label is blanked
					// and nothing else changes.
					if (RevivalButtonClickFlag == false)
					{
						if (LoseTimeEnd == false)
						{
							// When the five-second window ends, the lobby UI is shown.
							// GameWaitTime is restarted so the auto-next countdown gets its own
							// full three seconds.
							if (Time.realtimeSinceStartup - GameWaitTime > 5)
							{
								DieTImeBackgroundObject.SetActive(false);
								RevivalToAdButton.SetActive(false);
								PauseButtonObject.SetActive(false);
								RevivalToMagicStoneButton.SetActive(false);
								FreeRevivalButton.SetActive(false);
								mSpecialDungeonButton.SetActive(true);
								BuffSpriteCheck();
								SpecialDungeonNotiSprite.SetActive(false);

								if (DM.sBestWave.Value >= CommonHeader.SpecialModeLimitWave)
								{
									if (DM.sBossTicket.Value >= CommonHeader.WorldBossUseTicket && DM.sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
									{
										SpecialDungeonNotiSprite.SetActive(true);
									}
									if (DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket && DM.sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
									{
										SpecialDungeonNotiSprite.SetActive(true);
									}
									if (DM.sGoldTicket.Value >= CommonHeader.GoldStageUseTicket && DM.sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
									{
										SpecialDungeonNotiSprite.SetActive(true);
									}

									if (DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
									{
										for (int i = 0; i < DM.vExploreInfo.Count; i++)
										{
											if (DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime <= 0f)
											{
												SpecialDungeonNotiSprite.SetActive(true);
												break;
											}
										}
									}
								}
								else
								{
									SpecialDungeonNotiSprite.SetActive(false);
								}

								AutoButton.SetActive(true);
								MissionButtonObject.SetActive(true);
								PreferencesObject.SetActive(true);
								MailBoxObject.SetActive(true);
								DailyRewardButton.SetActive(true);
								ArtifactButtonObject.SetActive(true);
								PlayRewardButtonObject.SetActive(true);
								ArtifactUIParent.SetActive(false);
								AfterSpeedObject.SetActive(false);
								RankingUIParent.SetActive(true);
								if ((HDTime.Time - DM.mLastTreasureTime).TotalSeconds > CommonHeader.TreasureWaitTime)
								{
									AdButton.SetActive(true);
								}

								LoseTimeEnd = true;
								GameWaitTime = Time.realtimeSinceStartup;
							}
							else
							{
								// With no free revivals used (count 0) the free and ad buttons are
								// offered; otherwise the ad and magic stone buttons are.
								if (DM.m_nFreeRevivalCount == 0)
								{
									RevivalToAdButton.SetActive(true);
									RevivalToMagicStoneButton.SetActive(false);
									FreeRevivalButton.SetActive(true);
								}
								else
								{
									RevivalToAdButton.SetActive(true);
									RevivalToMagicStoneButton.SetActive(true);
									FreeRevivalButton.SetActive(false);
								}
								DieTImeBackgroundObject.SetActive(true);
								PauseButtonObject.SetActive(false);
								// Seconds left of the five-second window. For example, 2.3 s
								// elapsed shows 3. It stays at or above 0 because this branch runs
								// only up to 5 s.
								int WaitTime = 5 - (int)(Time.realtimeSinceStartup - GameWaitTime);
								if (WaitTimeBackup != WaitTime)
								{
									WaitTimeBackup = WaitTime;
									PreWaveTimeLabel.text = WaitTime.ToString();
									Singleton<HDSound>.Instance.PlaySound(1, 1);
								}
								PreWaveTimeLabel.text = WaitTime.ToString();
							}
						}
						else
						{
							if (AutoNextFlag)
							{
								NextWaveTimeLabel.gameObject.SetActive(true);
								AutoTextLabelObject.SetActive(false);
								int WaitTime = 3 - (int)(Time.realtimeSinceStartup - GameWaitTime);
								if (WaitTime <= 0)
								{
									WaitTime = 0;
								}
								if (WaitTimeBackup != WaitTime)
								{
									WaitTimeBackup = WaitTime;
									NextWaveTimeLabel.text = WaitTime.ToString();
									Singleton<HDSound>.Instance.PlaySound(1, 1);
								}

								if (Time.realtimeSinceStartup - GameWaitTime > 3)
								{
									ClickNormalGameStart();
								}
							}
							else
							{
								NextWaveTimeLabel.gameObject.SetActive(false);
								AutoTextLabelObject.SetActive(true);
								NextWaveTimeLabel.text = string.Empty;
							}
						}
					}
					else
					{
						PreWaveTimeLabel.text = string.Empty;
					}
				}
				// Set on every frame while the result is LOSE.
				DM.GameLoseTreasureBoxFlag = true;
				Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running" , true , DM.CommonSubCharSpeed());
			}
			else
			{
				// Any other result type ends the polling loop straight away.
				break;
			}

			yield return null;
		}

		// The lobby controls are hidden before the next wave, whichever way the loop ended.
		RevivalToAdButton.SetActive(false);
		RevivalToMagicStoneButton.SetActive(false);
		FreeRevivalButton.SetActive(false);
		AutoButton.SetActive(false);
		AdButton.SetActive(false);
		MissionButtonObject.SetActive(false);
		PreferencesObject.SetActive(false);
		MailBoxObject.SetActive(false);
		DailyRewardButton.SetActive(false);
		ArtifactButtonObject.SetActive(false);
		PlayRewardButtonObject.SetActive(false);
		RankingUIParent.SetActive(false);
		DieTImeBackgroundObject.SetActive(false);
		mSpecialDungeonButton.SetActive(false);
		ArtifactUIParent.SetActive(true);
		ArtifactUISprite1.gameObject.SetActive(false);
		ArtifactUISprite2.gameObject.SetActive(false);
		BuffSpriteCheck();
		AfterSpeedObject.SetActive(DM.sBestWave.Value > DM.nNowWave.Value);
		ArtifactType NowUseArtifact = DM.GetUseArtifactType(null, ArtifactPurposeType.Map);
		// Each block of StagePerWorld waves shares a map name, and the ten names repeat
		// cyclically. Waves 1 to StagePerWorld give index 0 (MapName1), and the index wraps back
		// to 0 after ten worlds.
		switch ((DM.m_nNowWave - 1) / CommonHeader.StagePerWorld % 10)
		{
			case 0:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName1"));
				break;
			case 1:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName2"));
				break;
			case 2:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName3"));
				break;
			case 3:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName4"));
				break;
			case 4:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName5"));
				break;
			case 5:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName6"));
				break;
			case 6:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName7"));
				break;
			case 7:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName8"));
				break;
			case 8:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName9"));
				break;
			case 9:
				DungeonTitleLabel.ForceText(TextManager.instance.GetText("MapName10"));
				break;
		}
		// The map-purpose artifact, if any, is shown with its level, and ArtifactUseType1
		// remembers which one is shown.
		if (NowUseArtifact != ArtifactType.None)
		{
			ArtifactUISprite1.gameObject.SetActive(true);
			ArtifactData DataTemp1 = DM.mArtifactData.GetData(NowUseArtifact);
			ArtifactUISprite1.spriteName = DataTemp1.SpriteName;
			ArtifactUILevelLabel1.ForceText(string.Format("Lv.{0}", DM.mArtifactDataList[NowUseArtifact].nLevel));
			ArtifactUseType1 = NowUseArtifact;
			ArtifactUseLabelObject.SetActive(true);
		}
		else
		{
			ArtifactUseLabelObject.SetActive(false);
		}
		// If play has already resumed, no fade or WaveInit runs; only the result is cleared.
		if (DM.m_eGameState == GameState.PLAY)
		{
			DM.m_eGameResultType = GameResultType.NONE;
			yield break;
		}
		float fadeTime = Time.realtimeSinceStartup;
		float percent = 0.0f;
		if (DM.m_eGameResultType == GameResultType.WIN)
		{
			// After a win on waves 11, 21, 31…, drops are collected and the coroutine waits until
			// every coin is collected. Outside MainDungeon it then ends here, without WaveInit or
			// the flag resets below.
			if (DM.m_nNowWave % 10 == 1 && FirstPlayFlag)
			{
				DM.ItemFastGetAll();
				DM.CoinFastGetAll();

				while (DM.AllCoinGotFlag() == false)
				{
					yield return null;
				}

				fadeTime = Time.realtimeSinceStartup;
				if (DM.eGameMode == GameMode.MainDungeon)
				{
					StartCoroutine(ForebackgroudProcess());

					// The coroutine waits until GetTimePercent for this duration reaches 1.5.
					while (percent < 1.5f)
					{
						percent = (float)Util.instance.GetTimePercent(fadeTime, 1.5d);
						yield return null;
					}
				}
				else
				{
					yield break;
				}
			}
		}
		else
		{
			// Every non-WIN result discards the remaining coins and items before a short wait.
			DM.CoinAllDelete();
			DM.ItemAllDelete();

			while (percent < 0.5f)
			{
				percent = (float)Util.instance.GetTimePercent(fadeTime, 0.5d);
				yield return null;
			}
		}

		// In MainDungeon the state is NONE during WaveInit and the fade that follows, and becomes
		// PLAY only after them.
		WaveInit();

		if (DM.eGameMode == GameMode.MainDungeon)
		{
			DM.m_eGameState = GameState.NONE;
		}

		if (DM.m_eGameResultType == GameResultType.LOSE || DM.m_eGameResultType == GameResultType.TELEPORT)
		{
			percent = 0f;
			fadeTime = Time.realtimeSinceStartup;
			while (percent < 0.5f)
			{
				percent = (float)Util.instance.GetTimePercent(fadeTime, 0.5d);
				yield return null;
			}
		}
		// The wave timer is zeroed, and the monster-create methods compare it against each entry's
		// fCreateTime.
		DM.m_fWaveStartTime = 0.0f;
		DM.WaitHealTime = 0;
		if (DM.eGameMode == GameMode.MainDungeon)
		{
			DM.m_eGameState = GameState.PLAY;
		}
		DM.m_eGameResultType = GameResultType.NONE;
		FirstPlayFlag = true;

		DM.PerfectClearFlag = true;
		LoadingFinishFlag = true;
		ReTryFlag = false;
		BossStageFlag = false;
		// Flags are reset first so that the saved data reflects a finished reset.
		DM.SaveDataFile();
	}

	public void AutoNextOff()
	{

	}

	/// <summary>
	/// Leaving WAIT ends the GameReset polling loop at its next check; the revival buttons are
	/// hidden at once.
	/// </summary>
	public void PrevButtonProcess()
	{
		DM.m_eGameState = DefineEnum.GameState.RESTART;
		RevivalToAdButton.SetActive(false);
		RevivalToMagicStoneButton.SetActive(false);
		FreeRevivalButton.SetActive(false);
	}

	/// <summary>
	/// Spawns at most one monster per call. If the index is 3 and entry 3 has fCreateTime 4.0, the
	/// monster spawns on the first call after the wave timer passes 4.0. Once the index reaches
	/// Count, nothing more spawns.
	/// </summary>
	private void InfiniteDungeonMonsterCreate()
	{
        if (DM.m_nMonsterCreatedIndex < DM.mInfiniteWaveData.Count)
        {
		    if (DM.m_fWaveStartTime > DM.mInfiniteWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime)
		    {
				MonsterObject NewMonseter = DM.GetMonsterObject();
				NewMonseter.gameObject.SetActive(true);
				NewMonseter.transform.parent = CharacterParent.transform;
				// UnitCreateNumber is set before SetUpStat, so the new monster knows its wave-data
				// index.
				NewMonseter.UnitCreateNumber = DM.m_nMonsterCreatedIndex;
				NewMonseter.SetUpStat();
				DM.MonsterManager.Add(NewMonseter);
				DM.m_nMonsterCreatedIndex++;
			}
		}
	}

	/// <summary>
	/// Boss mode spawns exactly one monster, once the wave timer passes 2.0.
	/// </summary>
	private void BossModeMonsterCreate()
	{
		if (DM.m_nMonsterCreatedIndex < 1)
		{
			if (DM.m_fWaveStartTime > 2.0f)
			{
				MonsterObject NewMonseter = DM.GetMonsterObject();
				NewMonseter.gameObject.SetActive(true);
				NewMonseter.transform.parent = CharacterParent.transform;
				NewMonseter.UnitCreateNumber = DM.m_nMonsterCreatedIndex;
				NewMonseter.SetUpStat();
				DM.MonsterManager.Add(NewMonseter);
				DM.m_nMonsterCreatedIndex++;
			}
		}
	}

	private void GoldMonsterCreateProcess()
    {
        if (DM.m_nMonsterCreatedIndex < DM.mGoldWaveData.Count)
        {
		    if (DM.m_fWaveStartTime > DM.mGoldWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime)
		    {
				MonsterObject NewMonseter = DM.GetMonsterObject();
				NewMonseter.gameObject.SetActive(true);
				NewMonseter.transform.parent = CharacterParent.transform;
				NewMonseter.UnitCreateNumber = DM.m_nMonsterCreatedIndex;
				NewMonseter.SetUpStat();
				DM.MonsterManager.Add(NewMonseter);
				DM.m_nMonsterCreatedIndex++;
			}
		}
	}

	private void MonsterCreateProcess()
	{
		if (DM.m_nMonsterCreatedIndex < DM.mWaveData.Count)
		{
			if (DM.m_fWaveStartTime > DM.mWaveData.GetData(DM.m_nMonsterCreatedIndex).fCreateTime)
			{
				MonsterObject NewMonseter = DM.GetMonsterObject();
				NewMonseter.gameObject.SetActive(true);
				NewMonseter.transform.parent = CharacterParent.transform;
				NewMonseter.UnitCreateNumber = DM.m_nMonsterCreatedIndex;
				NewMonseter.SetUpStat();

                // The boss sprite reset runs only when a boss monster appears on a wave that is a
                // multiple of 10.
                if (NewMonseter.bBossMonsterFlag)
                {
                    if(DM.nNowWave.Value % 10 == 0)
                    {
						StartCoroutine(BossSpriteReset());
					}
                }

				DM.MonsterManager.Add(NewMonseter);
				DM.m_nMonsterCreatedIndex++;
			}
		}
	}

	/// <summary>
	/// Plays the hero's attack1 animation once, without looping.
	/// </summary>
	public void CompleteListener()
	{
		Util.instance.PlaySpineAnimation(mHeroObject.GetComponent<Spine.Unity.SkeletonAnimation>(), "attack1", false, 1);

	}

	public void AttackerFairyAnimationCompleteListener(Spine.AnimationState state, int trackIndex, int loopCount)
	{

	}

	/// <summary>
	/// The listener checks the state's string form against "attack". While the hero is attacking,
	/// it switches the healer to the waiting animation.
	/// </summary>
	public void HealerFairyAnimationCompleteListener(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string stateS = state.ToString();
		switch (stateS)
		{
			case "attack":
				if (mHeroObject.Stat.CharacterState == CharacterState.ATTACK || mHeroObject.Stat.CharacterState == CharacterState.ATTACKING)
				{
					HealerFairyAnimation.AnimationName = "waiting";
				}
				break;
		}
	}

	/// <summary>
	/// If the bottom panel is hidden, it slides back with PlayReverse. The Part3 tutorial starts
	/// only when the panel was already shown and tutorial step 3 is not done.
	/// </summary>
	public void ClickCharacterStatButton()
	{
		Singleton<HDSound>.Instance.PlaySound(2, 0.8f);

		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		else
		{
			if (!DataManager.instance.m_bTutorialProgress[3])
			{
				TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part3);
			}
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Character;
		CharacterTabObject.FirstSetting();
	}

	public void ClickSkillStatButton()
	{
		Singleton<HDSound>.Instance.PlaySound(2, 0.8f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Skill;
		mSkillTabObject.Refresh();
	}

	/// <summary>
	/// The equipment tab always opens on the first equipment type, refreshed for WeaponL.
	/// </summary>
	public void ClickEquipmentButton()
	{
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Equipment;

		mEquipTabObject.ClickEquipType1();

		mEquipTabObject.Refresh(DefineEnum.EquipType.WeaponL);
	}

	/// <summary>
	/// As with the character tab, the Part4 tutorial starts only if the panel was already shown and
	/// tutorial step 4 is not done.
	/// </summary>
	public void ClickPetButton()
	{
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		else
		{
			if (!DataManager.instance.m_bTutorialProgress[4])
			{
				TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part4);
			}
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Pet;

		// The pet tab always opens on the first pet type, refreshed for Grounder.
		mPetTabObject.ClickPetType1();

		mPetTabObject.Refresh(DefineEnum.PetType.Grounder, true);
	}

	public void ClickStoreButton()
	{
		Singleton<HDSound>.Instance.PlaySound(2, 0.8f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Store;
		StoreTabObject.Setting();
	}

	public void ClickRevivalTabButton()
	{
		Singleton<HDSound>.Instance.PlaySound(2, 0.8f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Reborn;
		mRevivalTabObject.DataRefresh();
	}

	private void HideAfterMethod()
	{
	}

	/// <summary>
	/// The first call captures the tween's from/to positions from the current y and the bottom
	/// widget's height. Later calls reuse them, so the slide distance is fixed at that moment.
	/// Hiding plays forward; showing plays in reverse and schedules HideAfterMethod after 0.4 s.
	/// </summary>
	public void ClickHideTab()
	{
		if (!HideInitFlag)
		{
			m_TabObject.from = new Vector3(0, m_TabObject.transform.localPosition.y, 0);
			m_TabObject.to = new Vector3(0, m_TabObject.transform.localPosition.y - mBottomInfoWidget.height, 0);
			HideInitFlag = true;
		}
		Singleton<HDSound>.Instance.PlaySound(2, 1);
		if (DM.m_bHideFlag)
		{
			Util.instance.WaitAfterCallback(0.4f, HideAfterMethod);
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
		}
		else
		{
			DM.m_bHideFlag = true;
			m_TabObject.PlayForward();
			// Hiding the panel ends tutorial Part2_2 only if step 2 is unfinished and
			// mHighRevivalWave is at least 5.
			if (!DataManager.instance.m_bTutorialProgress[2])
			{
				if (DataManager.instance.mHighRevivalWave >= 5)
				{
					TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part2_2, false);
				}
			}
		}
	}
}
