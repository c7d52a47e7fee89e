/*
 * Handles the main screen's responses to rewarded ads, the skill tab's stat sliders, the ranking
 * summary and a server sign-in check. The ad flows stamp DataManager.instance.mAdPlayTime before
 * an ad is shown, and each result callback counts any ad that reports back within five seconds as
 * unfinished. The sign-in check is a small state machine held in mVerificationState.
 * BackgroundTimeCheck sends a sign request from SignTry and moves to Signing. serverLoginCallback
 * then picks the next state from the network code and the JSON "result" value. The popup callbacks
 * set the state back to SignTry, so the next check sends the request again. Rewards and sign-in
 * results are saved through SaveDataFile.
 */
using UnityEngine;
using HDModel;
using DormeBex;
using UnityEngine.Advertisements;
using HD;
using LitJson;
using LanviRex;
using Honeydew.SwordKnights;

/// <summary>
/// 메인화면 로직 클래스
/// </summary>
public partial class GameMain : SceneBase 
{
	/// <summary>
	/// Called with the result of a buff ad. It relies on nowBuffAdsType already holding the buff
	/// that was chosen before the ad was shown. The buff length is CommonHeader.BuffAdsRewardTime
	/// indexed by that enum's integer value.
	/// </summary>
	private void OnBuffAdsShowResultCallBack(bool finished)
    {
		// Time.realtimeSinceStartup ignores Time.timeScale, so the gap is real elapsed time. For
		// example, a stamp at 100.0 and a callback at 103.2 give 3.2, which is under 5, so the ad
		// counts as failed and the ADFail popup shows instead of a reward.
		if(Time.realtimeSinceStartup - DataManager.instance.mAdPlayTime < 5f)
		{
			finished = false;
		}

        if (finished)
        {
            // Only these three buff types grant anything. Any other value skips the grant but
            // still shows the purchase toast and counts one WatchAD achievement.
            switch (nowBuffAdsType)
            {
                case DefineEnum.StoreBuffType.AutoSkill:
					DM.BuyBuff(nowBuffAdsType, CommonHeader.BuffAdsRewardTime[(int)nowBuffAdsType]);
                    break;
                case DefineEnum.StoreBuffType.Gold:
					DM.BuyBuff(nowBuffAdsType, CommonHeader.BuffAdsRewardTime[(int)nowBuffAdsType]);
                    break;
                case DefineEnum.StoreBuffType.Equipment:
					DM.BuyBuff(nowBuffAdsType, CommonHeader.BuffAdsRewardTime[(int)nowBuffAdsType]);
                    break;
            }
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
			DM.AddAchievementCount(DefineEnum.AchievementType.WatchAD, 1);
        }
        else
        {
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"), false, DefineEnum.PopupAddType.Overlap);
        }
    }

    /// <summary>
    /// 스킬탭의 능력치 갱신
    /// </summary>
    /// <param name="refreshIndex">갱신할 무기 인덱스</param>
    public void SkillTabAbilityRefresh(int refreshIndex)
    {
		// Normal mode writes to mAbilitySliders and mAbilityLabels; every other mode writes to the
		// mSPAbility arrays. Both use the same mapping: index 0 Att, 1 Hp, 2 Def, 3 KnifeAtt, 4
		// BigKnifeAtt, and 5 for all five. Any other index changes nothing.
		switch (DM.eGameMode)
		{
			case DefineEnum.GameMode.Normal:
				switch (refreshIndex)
				{
					case 0:
						{
							// The slider fill is the level from GetHeroStatToLevel divided by
							// GetStatLongValue, both cast to float. For example, 30 and 120 give a
							// fill of 0.25. The label shows only the GetStatLongValue number,
							// through the StatValueText format for that slot.
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) / (float)maxValue;
							this.mAbilitySliders[0].value = value;
							this.mAbilityLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText1"), (object)maxValue));
						}
						break;
					case 1:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) / (float)maxValue;
							this.mAbilitySliders[1].value = value;
							this.mAbilityLabels[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText2"), (object)maxValue));
						}
						break;
					case 2:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) / (float)maxValue;
							this.mAbilitySliders[2].value = value;
							this.mAbilityLabels[2].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText3"), (object)maxValue));
						}
						break;
					case 3:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeAtt) / (float)maxValue;
							this.mAbilitySliders[3].value = value;
							this.mAbilityLabels[3].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText4"), (object)maxValue));
						}
						break;
					case 4:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeAtt) / (float)maxValue;
							this.mAbilitySliders[4].value = value;
							this.mAbilityLabels[4].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText5"), (object)maxValue));
						}
						break;
					// 모든 슬라이더와 라벨들 강제갱신
					case 5:
						{
							// Case 5 repeats the single-slot updates for slots 0 to 4 in order,
							// reusing the same two locals.
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) / (float)maxValue;
							this.mAbilitySliders[0].value = value;
							this.mAbilityLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText1"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) / (float)maxValue;
							this.mAbilitySliders[1].value = value;
							this.mAbilityLabels[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText2"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) / (float)maxValue;
							this.mAbilitySliders[2].value = value;
							this.mAbilityLabels[2].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText3"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeAtt) / (float)maxValue;
							this.mAbilitySliders[3].value = value;
							this.mAbilityLabels[3].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText4"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeAtt) / (float)maxValue;
							this.mAbilitySliders[4].value = value;
							this.mAbilityLabels[4].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText5"), (object)maxValue));
						}
						break;
				}
				break;
			default:
				// This is the same slot mapping as in Normal mode, but it updates the mSPAbility
				// slider and label arrays.
				switch (refreshIndex)
				{
					case 0:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) / (float)maxValue;
							this.mSPAbilitySliders[0].value = value;
							this.mSPAbilityLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText1"), (object)maxValue));
						}
						break;
					case 1:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) / (float)maxValue;
							this.mSPAbilitySliders[1].value = value;
							this.mSPAbilityLabels[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText2"), (object)maxValue));
						}
						break;
					case 2:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) / (float)maxValue;
							this.mSPAbilitySliders[2].value = value;
							this.mSPAbilityLabels[2].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText3"), (object)maxValue));
						}
						break;
					case 3:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeAtt) / (float)maxValue;
							this.mSPAbilitySliders[3].value = value;
							this.mSPAbilityLabels[3].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText4"), (object)maxValue));
						}
						break;
					case 4:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeAtt) / (float)maxValue;
							this.mSPAbilitySliders[4].value = value;
							this.mSPAbilityLabels[4].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText5"), (object)maxValue));
						}
						break;
					// 모든 슬라이더와 라벨들 강제갱신
					case 5:
						{
							long maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Att);
							float value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) / (float)maxValue;
							this.mSPAbilitySliders[0].value = value;
							this.mSPAbilityLabels[0].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText1"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Hp);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) / (float)maxValue;
							this.mSPAbilitySliders[1].value = value;
							this.mSPAbilityLabels[1].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText2"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.Def);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) / (float)maxValue;
							this.mSPAbilitySliders[2].value = value;
							this.mSPAbilityLabels[2].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText3"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.KnifeAtt);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.KnifeAtt) / (float)maxValue;
							this.mSPAbilitySliders[3].value = value;
							this.mSPAbilityLabels[3].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText4"), (object)maxValue));

							maxValue = DM.GetStatLongValue(DefineEnum.HeroStatType.BigKnifeAtt);
							value = (float)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.BigKnifeAtt) / (float)maxValue;
							this.mSPAbilitySliders[4].value = value;
							this.mSPAbilityLabels[4].ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("StatValueText5"), (object)maxValue));
						}
						break;
				}
				break;
		}
    }
	
	/// <summary>
	/// 플레이 보상 팝업 열기
	/// </summary>
	public void ClickPlayReward()
	{
		// Auto play is switched off before the reward popup opens, and it is not switched back on
		// here.
		AutoPlayOnOff(false);
		PlayRewardPopup popup = PopupManager.instance.CreatePopup<PlayRewardPopup>(DefineEnum.PopupType.PlayRewardPopup);
		popup.Setting();
	}

	/// <summary>
	/// 보물상자 이미지 터치
	/// </summary>
	public void ClickADButton()
	{
		// The chest is used up before the popup appears. The last-treasure time is stamped, the
		// button is hidden and the data is saved, so closing the popup cannot bring the chest
		// back.
		HDSound.Instance.PlaySound(DefineEnum.Sound_Kind.UI_Treasure_Open);
		DM.AddAchievementCount(DefineEnum.AchievementType.LikeTreasure, 1);
		DM.mLastTreasureTime = HDTime.Time;
		AdButton.SetActive(false);
        DM.SaveDataFile();
		// The monster level is the nMonLevel of the last wave entry plus (sBestWave − 1). For
		// example, 50 and best wave 12 give 61. It needs mWaveData to hold at least one entry.
		// TreasureNo and the ad callback use the same formula, so the gold shown here matches what
		// they grant if the data has not changed.
		int mCurrentMonsterLevel = DM.mWaveData.GetData(DM.mWaveData.Count - 1).nMonLevel + (DM.sBestWave.Value - 1);
		// isAdMagicStone is only read here. The same branch is taken later in TreasureNo or the ad
		// callback unless something else changes it in between.
		if (isAdMagicStone)
		{
			SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
			// Both branches pass TreasureNo and TreasureYes as the popup callbacks, and relabel
			// its buttons as Close and Get.
			popup.Setting(HDTextLanguage.TextManager.instance.GetText("TreasureTitleText"), string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureCommentText"), (object)CommonHeader.TreasureMagicStoneValue), false, TreasureNo, TreasureYes, true);
			popup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
			popup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Get"));
		}
		else
		{
			// The gold shown is GetGoldMax(level) times TreasureGoldAdSuccess, which is the same
			// product a completed ad pays out.
			long rewardGold = DM.mMonsterUpgradeData.GetGoldMax(mCurrentMonsterLevel) * CommonHeader.TreasureGoldAdSuccess;
			SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
			popup.Setting(HDTextLanguage.TextManager.instance.GetText("TreasureTitleText"), string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureCommentText2"), (object)rewardGold), false, TreasureNo, TreasureYes, true);
			popup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
			popup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Get"));
		}
	}
	private void TreasureYes()
	{
        // mAdPlayTime is stamped here for the five-second check in
        // OnTreasureAdsShowResultCallBack. The select popup is closed right after the ad is
        // requested.
        AdsManager.Instance.ShowAd(OnTreasureAdsShowResultCallBack);
		DataManager.instance.mAdPlayTime = Time.realtimeSinceStartup;
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
	private void TreasureNo()
	{
		if (isAdMagicStone)
		{
			// The integer Random.Range excludes its upper bound, so this branch gives 0 or 1 magic
			// stone.
			int value = UnityEngine.Random.Range(0, 2);
			DM.AddMagicStone(value);
			DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureRewardText3"), (object)value), false);
		}
		else
		{
			int mCurrentMonsterLevel = DM.mWaveData.GetData(DM.mWaveData.Count - 1).nMonLevel + (DM.sBestWave.Value - 1);
			// Declining the ad pays the same base gold times TreasureGoldAdFailed instead of
			// TreasureGoldAdSuccess.
			long rewardGold = DM.mMonsterUpgradeData.GetGoldMax(mCurrentMonsterLevel) * CommonHeader.TreasureGoldAdFailed;
			DM.StoreAndAchievAddGold(rewardGold);
			DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureRewardText2"), (object)rewardGold), false);
		}
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}

	private void OnTreasureAdsShowResultCallBack(bool finished)
	{
		// This is the same five-second rule as the buff ad: a callback under five seconds after
		// the stamp counts as unfinished.
		if(Time.realtimeSinceStartup - DataManager.instance.mAdPlayTime < 5f)
		{
			finished = false;
		}

		if (finished)
		{
			if(isAdMagicStone)
			{
				DM.AddMagicStone(CommonHeader.TreasureMagicStoneValue);
				DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureRewardText3"), (object)CommonHeader.TreasureMagicStoneValue), false);
			}
			else
			{
				int mCurrentMonsterLevel = DM.mWaveData.GetData(DM.mWaveData.Count - 1).nMonLevel + (DM.sBestWave.Value - 1);
				long rewardGold = DM.mMonsterUpgradeData.GetGoldMax(mCurrentMonsterLevel) * CommonHeader.TreasureGoldAdSuccess;
                DM.StoreAndAchievAddGold(rewardGold);
				DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("TreasureRewardText2"), (object)rewardGold), false);
			}
			// The WatchAD achievement is counted only when the ad finishes, never on the failure
			// path.
			DM.AddAchievementCount(DefineEnum.AchievementType.WatchAD, 1);
        }
		else
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"), false, DefineEnum.PopupAddType.Overlap);
		}
	}
	
	/// <summary>
	/// 랭킹 정보 팝업 열기
	/// </summary>
	public void ClickRankingInfo()
	{
		AutoPlayOnOff(false);
		RankingPopup popup = PopupManager.instance.CreatePopup<RankingPopup>(DefineEnum.PopupType.RankingPopup);
		popup.Setting();
	}

	public void ClickOfflineReward()
	{
    }
	/// <summary>
	/// 랭킹 정보 갱신
	/// </summary>
	public void RankingLabelRefresh()
	{
		// A Single score of 0 is treated as having no ranking record, so both empty-ranking texts
		// are shown instead of a rank.
		if(DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single] == 0)
		{
			RankingLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("MyRankingEmptyText"));
			RankingNicknameLabel.ForceText(DM.mNickName);
			RankingInfoLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("MyRankingEmptyText2"));
		}
		else
		{
			RankingLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingDefaultText"), (object)DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single].ToString()));
			RankingNicknameLabel.ForceText(DM.mNickName);
			// A previous rank of 0 takes the first-ranking path. The up text shows total users
			// minus the current rank, so 1000 users at rank 150 show 850. This path also sends a
			// Web_RegistUserInfo request without waiting for it.
			if(DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single] == 0)
			{
				RankingInfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingUpText"), DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single]+"WAVE", DM.vRankingTotalUserList[DefineEnum.RankingType.Single] - DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single]));
				Web_RegistUserInfo webInfo = new Web_RegistUserInfo(null);
				NetworkManager.instance.Web_Request(webInfo, false);
			}
			else if (DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single] == DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single])
			{
				RankingInfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingNoneText"), DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single] + "WAVE"));
			}
			else if (DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single] > DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single])
			{
				RankingInfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingUpText"), DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single] + "WAVE", DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single] - DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single]));
			}
			else
			{
				RankingInfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("RankingDownText"), DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single] + "WAVE", DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Single] - DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Single]));
			}
		}
	}

	/// <summary>
	/// 네트워크 연결여부 체크및 상태에 따른 대처
	/// 최초 실행시는 연결여부확인 -> 시도상태 로 state 변경   
	/// 최초실행 이후에는 정상 연결확인 후 ok / 네트워크 비연결시 접속종료상태(다른것으로 갈 수 없는)로 처리
	/// </summary>
	private void BackgroundTimeCheck()
	{
		// Only SignTry and SignGuidePopupWait do any work. In Signing or None this does nothing,
		// so no second sign request is sent while one is pending.
		switch(mVerificationState)
		{
		case DefineEnum.VerificationState.SignTry:
			// Touch stays blocked until serverLoginCallback unblocks it, which it does first on
			// every network code.
			DataManager.instance.TouchBlock(true, true); // 터치 막음 상태
			mVerificationState = DefineEnum.VerificationState.Signing; // networkstate 변경 -> 연결 시도 상태로 변경
			// The sign request carries the unique ID, local action count, server token, game
			// version, OS, total play time and the app check code as query parameters on the sign
			// endpoint.
			string strParam = string.Format(
				"{0}?uuid={1}&action_count={2}&token={3}&appversion={4}&os={5}&playtime={6}&code={7}",
				CommonHeader.commonURL + "sign/"
				, DataManager.instance.UniqueID
				, DataManager.instance.sActionCount.Value
				, DataManager.instance.mServerConfirmToken
				, CommonHeader.GetInstance().GameVersion
				, CommonHeader.DeviceOS
				, DataManager.instance.TotalPlayLongTime
                , Model.HDAppCheck.GetCode()
				);
			NetworkManager.instance.DirectWeb_Request(strParam, serverLoginCallback); // 서버 인증
			break;
		// While in SignGuidePopupWait, both branches create the same network error popup. The
		// state only leaves this value when NetworkErrorPopupCallback resets it.
		case DefineEnum.VerificationState.SignGuidePopupWait:// 검증 팝업 대기중 상태
			if(PopupManager.instance.GetPopup<SelectPopup>(DefineEnum.PopupType.SelectPopup) == null)
			{
				SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
				popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
							  HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
							  true,
							  NetworkErrorPopupCallback); 
			}
			else
			{
				SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
				popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
							  HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
							  true,
							  NetworkErrorPopupCallback);
			}
			break;
		}
	}
	/// <summary>
	/// 네트워크 상태확인 팝업 콜백
	/// </summary>
	private void NetworkErrorPopupCallback()
	{
		// In Signing or SignGuidePopupWait, the callback closes the popup and sets SignTry so the
		// next BackgroundTimeCheck signs again. In any other state the popup is left open.
		switch(mVerificationState)
		{
		case DefineEnum.VerificationState.Signing:
		case DefineEnum.VerificationState.SignGuidePopupWait:
			DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
			mVerificationState = DefineEnum.VerificationState.SignTry;
			break;
		}
	}

	void serverLoginCallback(LanviRexCode netCode, string strResult)
	{
		// Touch is unblocked before the switch, so it comes back whatever the network code is.
		DataManager.instance.TouchBlock(false, false);
		switch(netCode)
		{
		case LanviRexCode.NetworkSuccess:
			// Success sets the state to None, which makes later BackgroundTimeCheck calls do
			// nothing. A reply without a "result" key puts it back to SignTry below.
			mVerificationState = DefineEnum.VerificationState.None;
			
			JsonData o;
			o = JsonMapper.ToObject(strResult);
			// mBackgroundCheck is cleared only when the reply carries a "result" key. Result codes
			// not listed here leave the state at None with no popup.
			if(o.Keys.Contains("result")) /// 반환된 응답 데이터가 올바른 경우에는 result 키가 포함되어 있음
			{
				DataManager.instance.mBackgroundCheck = false;
				switch(int.Parse(o["result"].ToString()))
				{
				case 0: // 서버 정상
					/// 어뷰징 체크
					DataManager.instance.IsAbusingUser = false;
					// The action count is raised locally and then reported with a Web_ActionCount
					// request whose reply is not awaited.
					DataManager.instance.sActionCount.Value++;
					LanviRex.Web_ActionCount actionPacket = new LanviRex.Web_ActionCount(null);
					LanviRex.NetworkManager.instance.Web_Request(actionPacket, false);

					// When the server sends a JSON null nick, the stored nickname becomes "empty".
					DataManager.instance.mNickName = o["nick"] != null ? o["nick"].ToString() : "empty";
					// The server time is applied before CommonTimeReward and the save. A
					// replacement token is stored only when the reply includes one.
					HDTime.TimeInitialize(long.Parse(o["time"].ToString()));
					if(o.Keys.Contains("token")) /// 토큰이 있으면 갱신처리
					{
						DataManager.instance.mServerConfirmToken = o["token"].ToString();
					}
					CommonTimeReward();
					DataManager.instance.SaveDataFile();
					break;
				case -10: /// 블락 상태 
					// -10 marks the user as abusing and shows a single-button block popup whose
					// confirm goes to BlockYes.
					DataManager.instance.IsAbusingUser = true; 
					SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					popup.Setting(HDTextLanguage.TextManager.instance.GetText("BlockTitleText"),
						HDTextLanguage.TextManager.instance.GetText("BlockCommentText"),
						true,
						BlockYes); 
					popup.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					break;
				case -1: // 예외
					// -1 shows a network error popup. Its ErrorCallback resets the state to
					// SignTry so the check runs again.
					SelectPopup popup1 = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					popup1.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
						HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
						true,
						ErrorCallback); 
					popup1.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					break;
				case -2: // 어뷰징 체크
					// -2 replaces the local action count with the server's action_count. The
					// warning popup appears only once sAbusingCount passes 1: the first -2 makes
					// it 1 and shows nothing, and the second makes it 2 and shows the popup.
					DataManager.instance.sAbusingCount.Value++;
					DataManager.instance.IsAbusingUser = false; 
					DataManager.instance.sActionCount.Value = int.Parse(o["action_count"].ToString());
					DataManager.instance.mNickName = o["nick"] != null ? o["nick"].ToString() : "empty";
					HDTime.TimeInitialize(long.Parse(o["time"].ToString()));
					DataManager.instance.SaveDataFile();
					if(DataManager.instance.sAbusingCount.Value > 1)
					{
						SelectPopup popup2 = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
						popup2.Setting(HDTextLanguage.TextManager.instance.GetText("AbusingTitleText"),
							HDTextLanguage.TextManager.instance.GetText("AbusingCommentText"),
							true,
							AbusingCheckYes, 
							null, 
							true);
						popup2.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					}
					break;
				case -4: // 토큰 exception
					// -4 shows a token error popup and applies nick and time only if present. The
					// stored token is not replaced.
					DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SignTokenErrorText"), false, DefineEnum.PopupAddType.Overlap);
					if(o.Keys.Contains("nick"))
					{
						DataManager.instance.mNickName = o["nick"] != null ? o["nick"].ToString() : "empty";
					}
					if(o.Keys.Contains("time"))
					{
						HDTime.TimeInitialize(long.Parse(o["time"].ToString()));
					}
					DataManager.instance.SaveDataFile();
					break;
				case -5: // 긴급점검
					// -5 and -6 show single-button popups and leave the state at None, so no sign
					// retry follows.
					SelectPopup popup5 = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					popup5.Setting(HDTextLanguage.TextManager.instance.GetText("EmergencyCheckTitleText"),
						HDTextLanguage.TextManager.instance.GetText("EmergencyCheckText"),
						true,
						EmergencyYes);
					popup5.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					break;
				case -6: // 업데이트 (강제)(플레이못함)
					SelectPopup popup6 = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					popup6.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"),
						HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
						true,
						NeedUpdateYes);
					popup6.OkaySingleButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					break;
				case -7: // 업데이트 (선택)(플레이가능)
					// -7 shows a two-button update popup. It then does the same sign-in
					// bookkeeping as result 0, except that CommonTimeReward is not called.
					Debug.Log("need update (can play)");
					SelectPopup popup7 = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					popup7.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"),
						HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
						false,
						NeedUpdateYes,
						NeedUpdateNo,
						false);
					popup7.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
					popup7.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
					
					DataManager.instance.IsAbusingUser = false;
					DataManager.instance.sActionCount.Value++;
					LanviRex.Web_ActionCount actionPacket2 = new LanviRex.Web_ActionCount(null);
					LanviRex.NetworkManager.instance.Web_Request(actionPacket2, false);
					DataManager.instance.mNickName = o["nick"] != null ? o["nick"].ToString() : "empty";
					HDTime.TimeInitialize(long.Parse(o["time"].ToString()));
					if(o.Keys.Contains("token")) /// 토큰이 있으면 갱신처리
					{
						DataManager.instance.mServerConfirmToken = o["token"].ToString();
					}
					DataManager.instance.SaveDataFile();
					break;
				}
			}
			else
			{
				// A reply without "result" is sent back to SignTry, so the next
				// BackgroundTimeCheck sends it again.
				mVerificationState = DefineEnum.VerificationState.SignTry;
			}
			break;
		// A poor network retries through SignTry. NotReachable moves to SignGuidePopupWait, so the
		// next check shows the error popup. Other codes leave the state at None.
		case LanviRexCode.NetworkPoor: // 네트워크가 좋지 않음
			mVerificationState = DefineEnum.VerificationState.SignTry;
			break;
		case LanviRexCode.NotReachable:
			mVerificationState = DefineEnum.VerificationState.SignGuidePopupWait;
			break;
		}
	}
	/// <summary>
	/// 차단확인 콜백 
	/// </summary>
	void BlockYes()
	{
		// vocCount limits this to one VocPopup. Later confirms do nothing, and the block popup is
		// not closed here.
		if(vocCount == 0)
		{
			VocPopup popup = DormeBex.PopupManager.instance.CreatePopup<VocPopup>(DefineEnum.PopupType.VocPopup);
			vocCount++;
		}
	}
	/// <summary>
	/// 어뷰징 체크 확인
	/// </summary>
	void AbusingCheckYes()
	{
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
	
	void EmergencyYes()
	{
		// The community page is opened only for the Korea country code. The popup is closed for
		// every country.
		if (DataManager.instance.m_eCountryCode == DefineEnum.CountryCode.Korea)
		{
			Application.OpenURL("http://cafe.example/gamecommunity/");
		}
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
	
	void NeedUpdateYes()
	{
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
		// The popup is closed before the store page is opened.
		Application.OpenURL("market://details?id=com.example.game");
	}

	void NeedUpdateNo()
	{
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}

	void ErrorCallback()
	{
		// After the -1 error, closing the popup and setting SignTry lets the next
		// BackgroundTimeCheck send the sign request again.
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
		mVerificationState = DefineEnum.VerificationState.SignTry;
	}

	public void StageRankingRefresh(DefineEnum.GameMode eMode)
	{
		// NormalRankingRefreshCo runs as a coroutine on this component, so it spans frames and
		// stops if the object is disabled or destroyed.
		StartCoroutine(NormalRankingRefreshCo(eMode));
	}
}
