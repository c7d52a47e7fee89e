/*
 * Shows a 28-day attendance reward track, one page of 7 days at a time across pages 0 to 3.
 * Setting moves the stored last-reward date forward to the current time when it is earlier, and
 * restarts a completed count at 0. It then opens the page holding the next day to claim. The page
 * buttons redraw each DayObject with the absolute day i + Page × 7.
 */
using DormeBex;
using HDModel;
using HDTextLanguage;
using UnityEngine;

public class EventPopup : PopupBase
{
	private DataManager DM;
	public DayObject[] mDayObjects;
	public UISprite FinalRewardSprite;
	private int Page;

	protected override void InitializePopup()
	{
		base.m_MeObject = base.gameObject;
		base.m_TweenPosition = base.GetComponentInChildren<TweenPosition>();
		base.m_TweenRotation = base.GetComponentInChildren<TweenRotation>();
		base.m_TweenScale = base.GetComponentInChildren<TweenScale>();
		this.m_TweenAlpha = base.MainBackgroundSprite.GetComponent<TweenAlpha>();
		this.m_BackTweenAlpha = base.BackgroundSprite.GetComponent<TweenAlpha>();
		base.m_Panel = base.GetComponent<UIPanel>();
		base.BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
		base.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
		DM = DataManager.instance;
		base.DeleteDelegate = DeleteMethod;
		base.OpenAfterDelegate = OpeningMethod;
	}

	protected override void StartPopup()
	{
	}

	protected override void EnablePopup()
	{
	}

	protected override void DisablePopup()
	{
	}

	protected override void UpdatePopup()
	{
	}

	protected override void LateUpdatePopup()
	{
	}

	private void OpeningMethod()
	{
	}

	public void Setting()
	{
		// Month and day are compared without the year, so the year test also has to be checked.
		// For example, a stored month of 12 against a current month of 1 fails both the month and
		// day tests, and only the year test catches it.
		if (DM.mAttend28RewardLastGotDate.Month < HDTime.Time.Month || (DM.mAttend28RewardLastGotDate.Month == HDTime.Time.Month && DM.mAttend28RewardLastGotDate.Day < HDTime.Time.Day) || DM.mAttend28RewardLastGotDate.Year < HDTime.Time.Year)
		{
			DM.mAttend28RewardLastGotDate = HDTime.Time;
		}
		Page = 0;
		if (DM.mAttend28RewardGetCount >= 28)
		{
			DM.mAttend28RewardGetCount = 0;
			Refresh();
		}
		// Opens the page holding the current count. For example, a count of 15 gives page 2, which
		// starts at day 14.
		Page = DM.mAttend28RewardGetCount / 7;
		if (Page > 3)
		{
			Page = 0;
		}
		for (int i = 0; i < mDayObjects.Length; ++i)
		{
			mDayObjects[i].Refresh(i + Page * 7);
		}
		FinalRewardSprite.spriteName = "ui_storeitem_1";
	}

	private void Refresh()
	{
	}

	public void DeleteMethod()
	{
		ClosePopup();
	}

	/// <summary>
	/// Nothing happens at page 0 or page 3, so the index stays between 0 and 3.
	/// </summary>
	public void ClickPrevProductPage()
	{
		if (Page > 0)
		{
			Page--;
			for (int i = 0; i < mDayObjects.Length; ++i)
			{
				mDayObjects[i].Refresh(i + Page * 7);
			}
		}
	}

	public void ClickNextProductPage()
	{
		if (Page < 3)
		{
			Page++;
			for (int i = 0; i < mDayObjects.Length; ++i)
			{
				mDayObjects[i].Refresh(i + Page * 7);
			}
		}
	}
}
