/*
 * Lists the player's mail in a scroll view that reuses a fixed set of cells, and lets the player
 * collect all mail at once. Setting and Refresh both reset the top data index to zero, then size
 * and fill the cells from DataManager.vMailList through ScrollInitialize. They show the empty
 * label when there is no mail. Each frame, UpdatePopup moves cells that scroll off one edge to the
 * other and gives them the next or previous mail index. GambleCallback handles a server reply for
 * collecting mail and branches on its result code.
 */
using UnityEngine;
using DormeBex;
using LanviRex;
using HDTextLanguage;
using Model;
using LitJson;

public class MailPopup : PopupBase {
	private DataManager DM;

	public Transform mScrollTrans;
	public UIPanel mScrollPanel;
	public UIScrollView mScrollView;
	public UIGrid mScrollGrid;
	public MailCell[] vCellList;
	/// <summary>
	/// Index of the mail shown in the topmost recycled cell. The cell holding it is
	/// vCellList[mCellNowIndex % vCellList.Length].
	/// </summary>
	private int mCellNowIndex;
	private int mScrollRevision;
	private Vector2 mCellSize;
	/// <summary>
	/// The furthest mCellNowIndex may advance: the mail count minus the cell count. With fewer
	/// mails than cells this is zero or negative, so no cell is recycled.
	/// </summary>
	private int mListMaxValue;
	public GameObject mEmptyTextLabel;

	/// <summary>
	/// Counts VocPopup openings from BlockYes. It is never reset, so that popup opens at most once
	/// per instance of this popup.
	/// </summary>
	private int vocCount = 0;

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

		DeleteDelegate = DeleteMethod;
		OpenAfterDelegate = OpeningMethod;
	}

	protected override void StartPopup() {
	}

	protected override void EnablePopup() {
		mScrollPanel.depth = m_Panel.depth + 1;
		mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
		mScrollPanel.sortingOrder = m_Panel.sortingOrder;
	}

	protected override void DisablePopup() {
	}

	protected override void UpdatePopup() {
		// Cells move forward only once the content has scrolled two rows past the top index, but
		// move back as soon as it drops below one row. This leaves a one-row band where nothing
		// changes.
		if(mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y
		   && mListMaxValue > mCellNowIndex) {
			// Rows to recycle this frame. For example, with rows 155 high, index 0 and an offset
			// of 400, the threshold is 310 and CeilToInt(90 / 155) gives 1.
			mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
			for(int i = 0; i < mScrollRevision; ++i) {
				if(mListMaxValue == mCellNowIndex) {
					break;
				}

				// The top cell jumps below the bottom by the height of all cells. With 5 cells it
				// moves down 775 and then shows mail index 5, the row after the last one on
				// screen.
				MailCell pCell = vCellList[mCellNowIndex % vCellList.Length];
				Vector3 mPos = pCell.CellTrans.localPosition;
				mPos.y -= mCellSize.y * vCellList.Length;
				pCell.CellTrans.localPosition = mPos;
				++mCellNowIndex;
				pCell.Next(mCellNowIndex + vCellList.Length - 1);
			}

			// Bounds are recomputed for the moved cells and any running spring is stopped, so the
			// view is not pulled toward a position based on the old layout.
			mScrollView.UpdateBounds();
			mScrollView.DisableSpring();
		}else if(mCellNowIndex > 0) {
			if(mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y) {
				// For example, with index 3, rows 155 high and an offset of 500, (620 - 500) / 155
				// rounds up to 1 row to bring back.
				mScrollRevision = Mathf.CeilToInt(((mCellNowIndex+1)* mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);
				for(int i = 0; i < mScrollRevision; ++i) {
					if(mCellNowIndex == 0){
						break;
					}
					
					// This is the bottom cell. It moves above the top by the height of all cells
					// and shows the mail at the new, lower index.
					MailCell pCell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
					Vector3 mPos = pCell.CellTrans.localPosition;
					mPos.y += mCellSize.y * vCellList.Length;
					pCell.CellTrans.localPosition = mPos;
					--mCellNowIndex;
					pCell.Prev(mCellNowIndex);
				}
				
				mScrollView.UpdateBounds();
				mScrollView.DisableSpring();
			}
		}
	}

	private void ScrollInitialize() {
		float mRatio = (MainBackgroundSprite.width / 720.0f);
		if ( DM.ScreenSize.x < MainBackgroundSprite.width) {
			mRatio = (DM.ScreenSize.x / 720.0f);
		}
		mCellSize = new Vector2(685 * mRatio, 155 * mRatio);
		mScrollGrid.cellWidth = mCellSize.x;
		mScrollGrid.cellHeight = mCellSize.y;
		
		for (int i = 0; i < vCellList.Length; i++) {
			// Only as many cells as there are mails are shown and initialized with their index;
			// the rest are hidden.
			if(DM.vMailList.Count > i) {
				vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
				vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
				vCellList[i].gameObject.SetActive(true);
				vCellList[i].Init(i);
				vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
			} else {
				vCellList[i].gameObject.SetActive(false);
			}
		}
		
		mScrollGrid.Reposition();
		mScrollView.ResetPosition();
	}

	protected override void LateUpdatePopup() {
	}

	private void OpeningMethod() {
	}

	public void Setting() {
		mListMaxValue = DM.vMailList.Count - vCellList.Length;
		mCellNowIndex = 0;
		ScrollInitialize();

		mEmptyTextLabel.SetActive(DM.vMailList.Count == 0);
	}

	public void Refresh() {
		// Refresh repeats Setting, so the list restarts at the top after the mail changes.
		mListMaxValue = DM.vMailList.Count - vCellList.Length;
		mCellNowIndex = 0;
		ScrollInitialize();		

		mEmptyTextLabel.SetActive(DM.vMailList.Count == 0);
	}

	public void DeleteMethod() {
		ClosePopup();
	}

	public void ClickGetAll() {
		// Nothing happens when GetPossibleAllMailItem returns false.
		if (DM.GetPossibleAllMailItem()) {
			DM.GetAllMailItem();

			PopupManager.instance.CreateToast(TextManager.instance.GetText("SuccessGetAllMailText"), false);
			DataManager.instance.SaveDataFile();
			// The open MailPopup is fetched from PopupManager and rebuilt. The mailbox
			// notification stays on while any mail remains.
			MailPopup pPopup = PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
			pPopup.Refresh();
			DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count > 0);
		}
	}

	private void GambleCallback(LanviRexCode netCode, string strResult)
	{
		// Touch input is released first, so it is unblocked for every network code, including
		// codes not handled below.
		DataManager.instance.TouchBlock(false, false);
		
		switch (netCode)
		{
		case LanviRexCode.NetworkSuccess:            
			JsonData jsonResult = JsonMapper.ToObject(strResult);
			// int.Parse throws if "result" is not an integer. Result codes not listed below get no
			// response.
			int result = int.Parse(jsonResult["result"].ToString());

			switch (result)
			{
			case 0:
				{
					DataManager.instance.IsAbusingUser = false;
					// The server's action count replaces the local one before the mail is
					// collected.
					DataManager.instance.sActionCount.Value = int.Parse(jsonResult["action_count"].ToString());
					DM.GetAllMailItem();

					PopupManager.instance.CreateToast(TextManager.instance.GetText("SuccessGetAllMailText"), false);
					DataManager.instance.SaveDataFile();
					MailPopup pPopup = PopupManager.instance.GetPopup<MailPopup>(DefineEnum.PopupType.MailPopup);
					pPopup.Refresh();
					DM.GM.MailBoxNotiSprite.SetActive(DM.vMailList.Count > 0);
				}
				break;

			case -10:
				{
					// Result -10 marks the player as abusing and shows a block dialog whose
					// confirm button opens VocPopup.
					DataManager.instance.IsAbusingUser = true;
					
					SelectPopup pSelect = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					pSelect.Setting(TextManager.instance.GetText("BlockTitleText"),
					                TextManager.instance.GetText("BlockCommentText"), true,
					                BlockYes, null, false);
				}
				break;

			case -1:
				{
					SelectPopup pSelect = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					pSelect.Setting(TextManager.instance.GetText("NetworkErrorTitleText"),
					                TextManager.instance.GetText("NetworkErrorCommentText"), true,
					                ErrorCallback, null, false);

				}
				break;

			case -2:
				{
					// Result -2 raises the local abuse count, reports it on the AbusingAC channel,
					// stores the server action count and saves before warning the player.
					DataManager.instance.sAbusingCount.Value++;
					Slack pSlack = new Slack();
					pSlack.PushAbusing(Slack.Channel.AbusingAC);

					DataManager.instance.sActionCount.Value = int.Parse(jsonResult["action_count"].ToString());
					DataManager.instance.SaveDataFile();

					SelectPopup pSelect = PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
					pSelect.Setting(TextManager.instance.GetText("AbusingTitleText"),
					                TextManager.instance.GetText("AbusingCommentText"), true,
					                AbusingCheckYes, null, true);
				}
				break;

			case -4:
				{
					// Result -4 shows the sign-token error and reports it on the AbusingToken
					// channel.
					PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SignTokenErrorText"), false, DefineEnum.PopupAddType.Overlap);
					
					Slack pSlack = new Slack();
					pSlack.PushAbusing(Slack.Channel.AbusingToken);
				}
				break;
			}
			break;
			
		case LanviRexCode.NetworkPoor:
		case LanviRexCode.NotReachable:
			// Poor and unreachable network codes both show the same error popup.
			PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Common_NetworkError"), false, DefineEnum.PopupAddType.Overlap);
			break;   
		}
	}

	private void BlockYes() {
		if(vocCount == 0) {
			PopupManager.instance.CreatePopup<VocPopup>(DefineEnum.PopupType.VocPopup);
			++vocCount;
		}
	}

	private void AbusingCheckYes() {
		PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}

	private void ErrorCallback() {
		PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
	}
}
