/*
 * Draws one option in the send-exploration popup and starts that exploration when it is chosen.
 * The cell's own index selects the exploration type and its duration. DM.mSelectExploreIndex, set
 * earlier by the list row, selects which exploration slot is written. After writing, it refreshes
 * the exploration list popup and closes the send popup.
 */
using UnityEngine;

public class ExploreSendCell : MonoBehaviour
{
	public Transform CellTrans;

	public HDLabel TitleLabel;
	public HDLabel CommentLabel;
	public HDLabel InfoLabel;

	private DefineStruct.CostumeLocalData costumeLocalData;



	private DataManager DM;


	public int mCellIndex;



	private void Awake()
	{
		DM = DataManager.instance;
	}
	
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
	/// Indexes 0 to 2 have titles; any other index keeps the previous title and comment but still
	/// reads ExploreRemainTime at that index.
	/// </summary>
	void Refresh()
	{
		System.TimeSpan tSpan = System.TimeSpan.FromSeconds(CommonHeader.ExploreRemainTime[mCellIndex]);

		switch(mCellIndex)
		{
		case 0:
			TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupCellTitleText1"));
			CommentLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupItemGradeText"), DM.sBestWave.Value / 10, CommonHeader.ExploreEquipGetCount[0, 0], CommonHeader.ExploreEquipGetCount[0, 1]));

			break;

		case 1:
			TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupCellTitleText2"));
			CommentLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupItemGradeText"), DM.sBestWave.Value / 10, CommonHeader.ExploreEquipGetCount[1, 0], CommonHeader.ExploreEquipGetCount[1, 1]));

			break;

		case 2:
			TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupCellTitleText3"));
			CommentLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupItemGradeText"), DM.sBestWave.Value / 10, CommonHeader.ExploreEquipGetCount[2, 0], CommonHeader.ExploreEquipGetCount[2, 1]));

			break;
		}

		InfoLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("ExploreSendPopupRemainTimeText"), tSpan.Hours, tSpan.Minutes, tSpan.Seconds));



	}


	/// <summary>
	/// The grade is fixed here from the current best wave, for example 57 / 10 = 5, so later
	/// progress does not change this exploration's rewards. The stored type is the cell index plus
	/// one, which ExploreCell subtracts again when it looks up the reward count.
	/// </summary>
	public void ClickSendButton()
	{
		DM.vExploreInfo[DM.mSelectExploreIndex].bIsExplore = true;
		DM.vExploreInfo[DM.mSelectExploreIndex].nRemainTime = CommonHeader.ExploreRemainTime[mCellIndex];
		DM.vExploreInfo[DM.mSelectExploreIndex].eExploreType = (DefineEnum.ExploreType)(mCellIndex + 1);
		DM.vExploreInfo[DM.mSelectExploreIndex].sEquipGrade.Value = DM.sBestWave.Value / 10;

		

		ExplorePopup popup = DormeBex.PopupManager.instance.GetPopup<ExplorePopup>(DefineEnum.PopupType.ExplorePopup);

        popup.InfoRefresh();

		


		ExploreSendPopup sendPopup = DormeBex.PopupManager.instance.GetPopup<ExploreSendPopup>(DefineEnum.PopupType.ExploreSendPopup);
		sendPopup.ClosePopup();
	}
}
