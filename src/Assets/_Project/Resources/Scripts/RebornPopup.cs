/*
 * Runs the rebirth confirmation: Setting pauses the game and shows the points this rebirth would
 * award and the rebirth ranking change, and one of two buttons starts it. RebornPlay starts the
 * rebirth animation and records the start time. UpdatePopup waits five seconds of real time, then
 * process resets the run, awards the points, registers the rebirth score and closes every popup.
 * The reward pt is computed once in Setting from the wave at that moment and kept for process,
 * while closing without a rebirth goes through DeleteMethod, which unpauses the game.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;
using HDModel;
using UnityEngine.UI;
using LitJson;
using HD.Patten;
using UnityEngine.Purchasing;
using Stores;

public class RebornPopup : PopupBase {
	//A to B label;
	public HDLabel mTitleLabel;
	public HDLabel mRankingLabel;

	//bottom textlabel;
	public HDLabel mBottomTextLabel1;
	public HDLabel mBottomTextLabel2;
	public HDLabel mBottomTextLabel3;

	//left box label;
	public HDLabel mBox1LeftTitleLabel;
	public HDLabel mBox1RightTitleLabel;
	public HDLabel mBox1LeftCommentLabel;
	public HDLabel mBox1RightCommentLabel;

	//right box label;
	public HDLabel mBox2TitleLabel;
	public HDLabel mPointLabel;
	public HDLabel mPointCommentLabel;

	//button label;
	public HDLabel mButton2xLabel;
	public HDLabel mMagicStoneLabel;
	public HDLabel mRebornButtonLabel;

    //etc label
    public HDLabel mRebornScoreLabel;

    //RebornObject;
    public UISprite RebornObject;

    public TweenPosition mTP;
    public TweenAlpha mTA;
    public TweenScale mScale;
    public TweenRotation mRotation;

    DataManager DM;

    /// <summary>
    /// Real-time start of the rebirth animation; realtimeSinceStartup keeps advancing while the
    /// game is paused, so the five-second wait still elapses.
    /// </summary>
    float ReborningTime;

    /// <summary>
    /// Points to award, computed in Setting before the wave is reset; process doubles it when
    /// mDoubleReward is set.
    /// </summary>
    long pt;
    
    bool mDoubleReward;
    /// <summary>
    /// Set only by RebornPlay and cleared after process runs, so process runs at most once per
    /// rebirth even though UpdatePopup runs every frame.
    /// </summary>
    bool ReborningInit;

    protected override void InitializePopup () {
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
		// Routes the base-class close path through DeleteMethod, so closes made through
		// DeleteDelegate also unpause the game.
		DeleteDelegate = new CloseDelegate(DeleteMethod);
		DM = DataManager.instance;
	}

	protected override void StartPopup () {
	}

	//ClosePopup() 이후, DeactivatePopup()되기 전에 실행됩니다.
	protected override void DisablePopup () {
	}

    protected override void EnablePopup () {
	}

	protected override void UpdatePopup () {
		if (DataManager.instance.GM.ReborningFlag) {
			// Needs both GM.ReborningFlag, set by RebornPlay, and ReborningInit, which lets the
			// branch fire only once; every popup is closed after process.
			if (ReborningInit && Time.realtimeSinceStartup - ReborningTime > 5.0f) {
				process();
				ReborningInit = false;
				PopupManager.instance.CloseAllPopup();
			}
		} 

	}

	protected override void LateUpdatePopup () {
	}

	public void ClickOKButton () {
		DeleteMethod();
	}

	public void DeleteMethod () {
		DM.GamePause(false);
		
		ClosePopup();
	}

	public void Setting () {
        // Clears any leftover in-progress state and hides the animation and touch block objects
        // before the popup is shown.
        ReborningInit = false;
        mDoubleReward = false;
        DataManager.instance.GM.ReborningFlag = false;
        DataManager.instance.GM.ReborningTime = Time.realtimeSinceStartup;
        RebornObject.gameObject.SetActive(false);
        DataManager.instance.GM.ReborningTouchBlockObject.SetActive(false);
        mScale.enabled = false;
        mRotation.enabled = false;

        // The game stays paused until DeleteMethod or process unpauses it.
        DM.GamePause(true);

        // pt uses the current wave now; process resets the wave later, so this value is what gets
        // awarded.
        pt = DM.ConquerorPointCal(DM.nNowWave.Value);
        mPointLabel.ForceText(string.Format(CommonHeader.GoldFormat, pt));
        mRebornScoreLabel.ForceText($"[FFFFFF]{TextManager.instance.GetText("BossResultPopup_PrevScoreTitleText")}[-]\n[4cee38]{DataManager.instance.sAccConquerorPoint.Value:#,##0}[-]");

        mTitleLabel.ForceText(TextManager.instance.GetText("RebornButtonText"));
        // A larger rank number than before means a lower rank. With previous 10 and current 7 the
        // difference is -3, shown as a red ▲3; with previous 7 and current 10 it is a blue ▼3. A
        // previous rank of 0 with a current rank shows ▲ and the current rank, and a zero
        // accumulated score shows dashes.
        if (DM.sAccConquerorPoint.Value == 0) {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), "-", "[FFFFFF]-[-]"));
        }
        else if(DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] != 0 && DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth] == 0) {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth], "[FF0000]▲" + DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] + "[-]"));
        }
        else if (DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] - DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth] == 0) {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth], "[FFFFFF]-[-]"));
        }
        else if (DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] - DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth] > 0) {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth], "[0000FF]▼" + (DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] - DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth]) + "[-]"));
        }
        else if(DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth] - DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth] < 0) {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth], "[FF0000]▲" + (DM.mMyRankingInfo.vPrevRankingList[DefineEnum.RankingType.Rebirth] - DM.mMyRankingInfo.vNowRankingList[DefineEnum.RankingType.Rebirth]) + "[-]"));
        }
        else {
            mRankingLabel.ForceText(string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), "-", "[FFFFFF]-[-]"));
        }
        mBottomTextLabel1.ForceText(TextManager.instance.GetText("EvolutionBottomText1"));
        mBottomTextLabel2.ForceText(TextManager.instance.GetText("EvolutionBottomText2"));
        mBottomTextLabel3.ForceText(TextManager.instance.GetText("EvolutionBottomText3"));

        mBox1LeftTitleLabel.ForceText(TextManager.instance.GetText("EvolutionBox1LeftTitle"));
        mBox1LeftCommentLabel.ForceText(TextManager.instance.GetText("EvolutionBox1CommentText"));
        mBox1RightTitleLabel.ForceText(TextManager.instance.GetText("EvolutionBox1RightTitle"));
        mBox1RightCommentLabel.ForceText(TextManager.instance.GetText("EvolutionBox1RightCommentText"));
        mBox2TitleLabel.ForceText(TextManager.instance.GetText("EvolutionBox2TitleText"));
        mPointCommentLabel.ForceText(TextManager.instance.GetText("EvolutionBox2CommentText"));
        mButton2xLabel.ForceText(TextManager.instance.GetText("EvolutionLeftButtonText"));
        mRebornButtonLabel.ForceText(TextManager.instance.GetText("EvolutionRightButtonText"));

        mMagicStoneLabel.ForceText(CommonHeader.ConquerorSuperRewardCost.ToString());
	}

    public void ClickSuperRebornButton () {
        // Both buttons require wave 100 or more. The super rebirth also spends
        // ConquerorSuperRewardCost magic stones before starting, and a shortfall only shows a
        // toast.
        if (DM.nNowWave.Value < 100) {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ConquerorWaveLackText"), false);
            return;
        }
            

        if(DM.sMagicStone.Value >= CommonHeader.ConquerorSuperRewardCost) {
            DM.UseMagicStone (CommonHeader.ConquerorSuperRewardCost);

            RebornPlay(true);
		}
        else {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"), false);
            return;
        }
	}

	public void ClickNormalRebornButton () {
        if (DM.nNowWave.Value < 100) {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ConquerorWaveLackText"), false);
            return;
        }
            

        RebornPlay();
	}

	/// <summary>
	/// Sets the flags that UpdatePopup polls and shows the touch block object until process hides
	/// it.
	/// </summary>
	void RebornPlay(bool DoubleReward = false) {
        Singleton<HDSound>.Instance.PlaySound(14, 1.0f);
		ReborningTime = Time.realtimeSinceStartup;
		ReborningInit = true;
		mDoubleReward = DoubleReward;
		DataManager.instance.GM.ReborningFlag = true;
		DataManager.instance.GM.ReborningTime = Time.realtimeSinceStartup;
        RebornObject.gameObject.SetActive(true);
		mTP.ResetToBeginning();
		mTP.Play(true);
		mTA.ResetToBeginning();
		mTA.Play(true);
        mScale.enabled = true;
        mScale.ResetToBeginning();
        mScale.Play(true);
        mRotation.enabled = true;
        mRotation.ResetToBeginning();
        mRotation.Play(true);
        DataManager.instance.GM.ReborningTouchBlockObject.SetActive(true);
    }

	void process() {
		// The best wave is updated before the wave is reset to 1; otherwise the comparison would
		// be made against the reset value.
		if (DM.mHighRevivalWave < DM.nNowWave.Value)
			DM.mHighRevivalWave = DM.nNowWave.Value;

        DM.RebornGetPet();

        DM.m_nNowWave = 1;
        DM.sGold.Value = 0;
        DM.HeroStatReset();
        DM.HeroStatRefresh(true);
        DM.GM.SubHeroRefresh();
        DM.mRevivalCount++;

        DM.AddAchievementCount(DefineEnum.AchievementType.RebirthCount, 1);

		// Doubling happens here, after Setting computed pt, so the super option awards twice the
		// amount shown in the popup.
		if (mDoubleReward) {
			pt = pt * 2;
		}

		if(DM.GetConquerorisOpened(DefineEnum.ConquerorType.Angel)) {
			DM.addRebirthPoint(pt);
		}
		else {
			DM.addRebirthPoint(pt);
		}

        DM.RebirthTotalCount++;
        // A log entry is pushed on every fifth total rebirth, for example at counts 5, 10 and 15.
        if(DM.RebirthTotalCount % 5 == 0) {
            DM.mSlack.LogPush("Rebirth");
        }

        // The rebirth score is read from the accumulated points after addRebirthPoint has run, and
        // DM.GM.UserInfoRefresh is passed to Web_RegistRanking.
        DM.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Rebirth] = DM.sAccConquerorPoint.Value;
        Web_RegistRanking tempNetwork = new Web_RegistRanking(DM.GM.UserInfoRefresh);
        tempNetwork.Setting(DefineEnum.RankingType.Rebirth);
        LanviRex.NetworkManager.instance.Web_Request(tempNetwork, false);

        // The game resumes at wave 1 with the rebirth sprite faded in, and the flags and touch
        // block are cleared so UpdatePopup stops waiting.
        DM.GamePause(false);
        DM.GoGameWave(1);
        DM.CommonSpeedSetting();
        DM.GM.RebornSprite.SetActive(true);
        DM.GM.RebornSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        DM.GM.RebornSprite.GetComponent<TweenAlpha>().Play(true);
        DM.GM.ReborningFlag = false;
        DM.GM.ReborningTouchBlockObject.SetActive(false);
        // Upgrade costs are refreshed for each hero stat type from 0 up to HeroStatType.Count,
        // since the stats were reset above.
        for (int i = 0; i < (int)DefineEnum.HeroStatType.Count; i++) {
            DM.CharUpGoldRefresh((DefineEnum.HeroStatType)i);
        }
    }
}
