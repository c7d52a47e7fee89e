/*
 * Drives one row of the exploration list. Each row pairs a costume record with an exploration slot
 * and shows one of four button states. Refresh decides whether the costume is owned, whether it is
 * exploring and whether the remaining time has run out. Update then redraws the countdown each
 * frame, and the click handlers start an exploration, cancel one, claim its reward or go to the
 * store. Claiming rolls random equipment through DataManager and hands the list to the reward
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExploreCell : MonoBehaviour
{
	public Transform CellTrans;
	
	public UIWidget SpriteBackground;
    public UISprite CostumeSprite;

	public HDLabel TitleLabel; 
	public HDLabel MaxGradeLabel;
	public HDLabel InfoLabel; 

	public GameObject SendButton;
	public GameObject StoreButton;
	public GameObject ReturnButton;
	public GameObject GetButton;

	public GameObject BottomInfo;

	private DefineStruct.CostumeLocalData costumeLocalData;

	/// <summary>
	/// Seconds value last drawn, so the label is only rewritten when the seconds change.
	/// </summary>
	private long timebackup;

	private DataManager DM;

	public int mCellIndex;

	/// <summary>
	/// Reused buffer of rolled equipment, cleared at the start of each claim.
	/// </summary>
	private List<DefineStruct.EquipmentInfo> equipList = new List<DefineStruct.EquipmentInfo>();


	private void Awake()
	{
		DM = DataManager.instance;
	}

	/// <summary>
	/// Init, Next and Prev all just rebind the cell to a new index and redraw it.
	/// </summary>
	public void Init(int CellIndex)
	{
		mCellIndex = CellIndex;
		
		Refresh();
	}
	
	public void Next(int cellIndex)
	{
		mCellIndex = cellIndex;
		
		Refresh();
	}
	
	public void Prev(int cellIndex)
	{
		mCellIndex = cellIndex;
		
		Refresh();
	}

	/// <summary>
	/// The costume tables are read at mCellIndex + 1 and the explore table at mCellIndex, so row 0
	/// pairs costume 1 with exploration slot 0.
	/// </summary>
	public void Refresh()
	{
		costumeLocalData = DM.mCostumeData.GetData(mCellIndex + 1);

		// Integer division: a best wave of 57 shows grade 5.
		MaxGradeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExploreMaxGetGradeText"), DM.sBestWave.Value / 10));


		if(DM.vCostumeInfo[mCellIndex + 1].bBuyFlag == true)
		{
			BottomInfo.SetActive(true);
			


			if(DM.vExploreInfo[mCellIndex].bIsExplore == true)
			{
				if(DM.vExploreInfo[mCellIndex].nRemainTime <= 0)
				{	
					SendButton.SetActive(false);
					StoreButton.SetActive(false);
					ReturnButton.SetActive(false);
					BottomInfo.SetActive(false);
					GetButton.SetActive(true);
				}
				else
				{
					SendButton.SetActive(false);
					StoreButton.SetActive(false);
					ReturnButton.SetActive(true);
					BottomInfo.SetActive(true);
					GetButton.SetActive(false);
				}
				TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_CellTitle2"), HDTextLanguage.TextManager.instance.GetText(costumeLocalData.strTitle)));
				

				// Hours, minutes and seconds are TimeSpan components, so 3725 seconds shows 1, 2
				// and 5.
				System.TimeSpan tSpan = System.TimeSpan.FromSeconds(DM.vExploreInfo[mCellIndex].nRemainTime);
				
				InfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_RemainTimeText"), tSpan.Hours, tSpan.Minutes, tSpan.Seconds));


			}
			else
			{
				SendButton.SetActive(true);
				StoreButton.SetActive(false);
				ReturnButton.SetActive(false);
				GetButton.SetActive(false);
				TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_CellTitle1"), HDTextLanguage.TextManager.instance.GetText(costumeLocalData.strTitle)));
				InfoLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_WaitText"));
			}
        }
        else
        {
			BottomInfo.SetActive(false);
			SendButton.SetActive(false);
			StoreButton.SetActive(true);
			ReturnButton.SetActive(false);
			GetButton.SetActive(false);
            TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_CellTitle3"), HDTextLanguage.TextManager.instance.GetText(costumeLocalData.strTitle)));
        }

		
		CostumeSprite.spriteName = costumeLocalData.strSpriteName;
		CostumeSprite.MakePixelPerfect();
		
		
		HDModel.HDUtil.PerfectRectSetting(SpriteBackground, CostumeSprite, 0.2f, DefineEnum.PerfectSizeType.Height);
	}
	

	
	
	/// <summary>
	/// Runs every frame while the row is owned and exploring, so the countdown and the switch to
	/// the claim button happen without calling Refresh.
	/// </summary>
	private void Update()
	{
		if(DM.vCostumeInfo[mCellIndex + 1].bBuyFlag == true)
		{
			if(DM.vExploreInfo[mCellIndex].bIsExplore == true)
			{
				System.TimeSpan tSpan = System.TimeSpan.FromSeconds(DM.vExploreInfo[mCellIndex].nRemainTime);

				if(timebackup != tSpan.Seconds)
				{
					timebackup = tSpan.Seconds;
					InfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_RemainTimeText"), tSpan.Hours, tSpan.Minutes, tSpan.Seconds));
				}




				if(DM.vExploreInfo[mCellIndex].nRemainTime <= 0)
				{
					SendButton.SetActive(false);
					StoreButton.SetActive(false);
					ReturnButton.SetActive(false);
					BottomInfo.SetActive(false);
					GetButton.SetActive(true);
				}
			}
		}
	}


	/// <summary>
	/// Stores which slot is being sent so the send popup's cells know which exploration entry to
	/// fill.
	/// </summary>
	public void ClickSendButton()
	{
		DM.mSelectExploreIndex = mCellIndex;

		ExploreSendPopup popup = DormeBex.PopupManager.instance.CreatePopup<ExploreSendPopup>(DefineEnum.PopupType.ExploreSendPopup);

		popup.Setting();
	}

	public void ClickStoreButton()
	{
		DM.GM.GotoStore();
		DM.GM.StoreTabObject.ClickStore5();
		
		DormeBex.PopupManager.instance.CloseAllPopup();
	}





	
	public void ClickReturnButton()
	{

		SelectPopup selectPopup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);

		selectPopup.Setting(HDTextLanguage.TextManager.instance.GetText("ExplorePopup_ReturnBackText"), HDTextLanguage.TextManager.instance.GetText("ExploreReturnCommentText"), false, (SelectPopup.ButtonDelegate)Yes, (SelectPopup.ButtonDelegate)No, true);
		
		
		selectPopup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
		selectPopup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
	}



	/// <summary>
	/// The exploring flag is cleared before the reward is rolled, so a second click does nothing.
	/// The count is drawn from the row of ExploreEquipGetCount for this exploration type, with the
	/// upper bound raised by one because integer Random.Range excludes its maximum. For example, a
	/// row of 2 and 4 gives 2, 3 or 4 items.
	/// </summary>
	public void ClickGetButton()
	{
		if(DM.vExploreInfo[mCellIndex].bIsExplore == true)
		{
			DM.vExploreInfo[mCellIndex].bIsExplore = false;

			Refresh();

			int CheckCount = UnityEngine.Random.Range(CommonHeader.ExploreEquipGetCount[(int)DM.vExploreInfo[mCellIndex].eExploreType - 1, 0], CommonHeader.ExploreEquipGetCount[(int)DM.vExploreInfo[mCellIndex].eExploreType - 1, 1] + 1);

			equipList.Clear();

			for(int i = 0 ; i < CheckCount ; ++i)
			{
				// Random.Range(0, 5) picks one of the EquipType values 0 to 4. Every item uses the
				// grade captured when the exploration was sent, and a tier rolled by GetTier from
				// the shared tier percentages.
				equipList.Add(DM.AddEquipment((DefineEnum.EquipType)UnityEngine.Random.Range(0, 5), DM.vExploreInfo[mCellIndex].sEquipGrade.Value, DM.GetTier(CommonHeader.ExploreEquipTierPer)));
			}

			ExplorePackPopup popup = DormeBex.PopupManager.instance.CreatePopup<ExplorePackPopup>(DefineEnum.PopupType.ExplorePackPopup);

			popup.Setting(equipList);
		}
	}



	/// <summary>
	/// Confirmed return: the exploration ends without a reward roll.
	/// </summary>
	private void Yes()
	{
		DM.vExploreInfo[mCellIndex].bIsExplore = false;

		Refresh();

		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
	
	
	private void No()
	{
		DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
	
}
