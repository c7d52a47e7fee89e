/*
 * Shows the infinite-dungeon entry screen with the best score, best kill count, best ranking and
 * ticket balance, all read from DataManager, plus an auto toggle and an enter button. Setting
 * fills the labels after the popup is created. Entering spends the ticket cost, records a play for
 * the achievement, starts the dungeon wave, backs up skill info and closes every popup. Closing
 * through DeleteMethod only unpauses the game.
 */
using UnityEngine;
using DormeBex;
using LanviRex;
using LitJson;

public class InfinitePopup : PopupBase {
	public HDLabel MyScoreLabel;
	public HDLabel MonDeadScoreLabel;
	public HDLabel RankingLabel;
	public HDLabel TicketLabel;
	public HDLabel TicketMinusValueLabel;
	public UISprite CheckSprite;
	private DataManager DM;

	private bool bEnjoyfulFlag;

	protected override void InitializePopup() {
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();

		BackgroundObject = transform.Find("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
		// DeleteMethod is registered as the delete delegate, so that path runs the same
		// unpause-and-close step as the close button.
		DeleteDelegate = DeleteMethod;

		DM = DataManager.instance;
	}

	protected override void StartPopup() {
	}

	protected override void EnablePopup() {
	}

	protected override void DisablePopup() {
	}

	protected override void UpdatePopup() {
	}

	protected override void LateUpdatePopup() {
	}

	public void ClickCloseButton() {
		DeleteMethod();
	}

	public void Setting() {
		MyScoreLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteMyScoreText"), DataManager.instance.sInfiniteMonKillBestScore.Value));
		MonDeadScoreLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteKilledMonsterText"), DataManager.instance.sInfiniteMonKillBestCount.Value));
		// The ranking value is wrapped in an NGUI color tag and appended after the localized
		// heading.
		RankingLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Ranking") + string.Format(" [5ff280]{0}[-]", DataManager.instance.mInfiniteBestRanking));
		TicketLabel.ForceText(string.Format(": {0}", DM.sInfiniteTicket.Value));
		TicketMinusValueLabel.ForceText(string.Format("-{0}", CommonHeader.InfiniteUseTicket));
	}

	public void DeleteMethod() {
		DataManager.instance.GamePause(false);
		ClosePopup();
	}

	public void ClickCheck() {
		// The flag is stored on DataManager, so the choice outlasts this popup. The sprite is
		// swapped to match the new value.
		DM.mInfiniteAutoCheckFlag = !DM.mInfiniteAutoCheckFlag;
		if(DM.mInfiniteAutoCheckFlag) {
			CheckSprite.spriteName = "ui_unlimit_5";
		} else {
			CheckSprite.spriteName = "ui_unlimit_4";
		}
	}

	public void ClickEnterInfiniteDungeon() {
		// With too few tickets only a toast appears and nothing is spent. For example, with a cost
		// of 1 and a balance of 0 the dungeon does not start.
		if(DataManager.instance.sInfiniteTicket.Value < CommonHeader.InfiniteUseTicket) {
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("InfiniteLessTicketText"), false);
		} else {
			DataManager.instance.UseTicket(CommonHeader.InfiniteUseTicket, DefineEnum.GameMode.Infinite);
			DM.AddAchievementCount(DefineEnum.AchievementType.InfiniteDungeonPlayCount, 1);
			DataManager.instance.GoInfiniteDungeonWave();
			DataManager.instance.BackupSkillInfo(true);
			// All popups, including this one, are closed before the game is unpaused.
			PopupManager.instance.CloseAllPopup();
			DataManager.instance.GamePause(false);
		}
	}
}
