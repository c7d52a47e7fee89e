/*
 * Lets the player pick the game language from a scrolling list of buttons. Setting sizes the list
 * cells to the screen and resets scrolling. Each button calls ChangeLangauege with its index,
 * which maps the index to a country code on DataManager, stores that code in PlayerPrefs under
 * "LanguageSave" and asks DataManager to reload the language. Indices 3 and 4 only show a toast
 * and change nothing.
 */
using UnityEngine;
using DormeBex;

public class LanguagePopup : PopupBase {
	private DataManager DM;

	public UIScrollView mLanguageScrollview;
	public UIPanel mLanguagePanel;
	public UIGrid mLanguageGrid;
	private Vector2 mLanguageCellSize;
	public Transform mLanguageTrans;
	public UIWidget[] vLanguageList;
	private System.Text.StringBuilder stringBuilder;
	private DefineStruct.RankerPool mRankingData;
	public HDButton CloseButton;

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

		DM = DataManager.instance;

		if(CloseButton != null)
			CloseButton.NoButtonFlag = true;
	}

	protected override void StartPopup() {
	}

	protected override void EnablePopup() {
		// The list panel is drawn one depth above the popup and its render queue starts 10 higher,
		// so the clipped list renders over the popup background.
		mLanguagePanel.depth = m_Panel.depth + 1;
		mLanguagePanel.sortingOrder = m_Panel.sortingOrder;
		mLanguagePanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
	}

	protected override void DisablePopup() {
	}

	protected override void UpdatePopup() {
	}

	protected override void LateUpdatePopup() {
	}

	public void Setting() {
		// The scale is the background width over a 720-unit reference, or the screen width when
		// the screen is narrower. For example, a 720-wide background on a 540-wide screen gives
		// 0.75, so cells are 465 by 73.5.
		float mRatio = (MainBackgroundSprite.width / 720.0f);
		if ( DM.ScreenSize.x < MainBackgroundSprite.width) {
			mRatio = (DM.ScreenSize.x / 720.0f);
		}
		mLanguageCellSize = new Vector2(620 * mRatio, 98 * mRatio);
		mLanguageGrid.cellWidth = mLanguageCellSize.x;
		mLanguageGrid.cellHeight = mLanguageCellSize.y;

		for (int i = 0; i < vLanguageList.Length; ++i) {
			// Cell widths are truncated to int, so a width of 465.9 becomes 465.
			vLanguageList[i].GetComponent<UIWidget>().width = (int)mLanguageCellSize.x;
		}
		mLanguageGrid.Reposition();
		mLanguageScrollview.ResetPosition();

		// After the grid and scroll view are reset, the list transform and clip offset are zeroed
		// so the list starts unscrolled.
		mLanguageTrans.localPosition = Vector3.zero;
		mLanguagePanel.clipOffset = Vector2.zero;

		Refresh();
	}

	public void Refresh() {
	}

	public void ClickChangeLangauge1() {
		ChangeLangauege(0);
	}

	public void ClickChangeLangauge2() {
		ChangeLangauege(1);
	}

	public void ClickChangeLangauge3() {
		ChangeLangauege(2);
	}

	public void ClickChangeLangauge4() {
		ChangeLangauege(3);
	}

	public void ClickChangeLangauge5() {
		ChangeLangauege(4);
	}

	private void ChangeLangauege(int index) {
		// Index 0 and any index outside 1 to 4 fall through to the default and select US. Index 1
		// selects JP and index 2 selects KR.
		switch (index) {
		case 1:
			DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.JP;
			break;

		case 2:
			DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.KR;
 			break;

		case 3:
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_UpdateReady"), false);
			// Returning here skips the save and the language reload, so the current language stays
			// in effect.
			return;

		case 4:
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_UpdateReady"), false);
			return;

		default:
			DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.US;
			break;
		}

		// The enum value is saved as an int and flushed before the language change is applied.
		PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
		PlayerPrefs.Save();
		
		DataManager.instance.ChangeLanguage();
	}
}
