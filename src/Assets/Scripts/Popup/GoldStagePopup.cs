/*
 * Lists gold stages in a recycled scroll view and shows the gold ticket balance and recharge
 * timer. Setting records the row count and calls ScrollViewInitailize, which scales the cells to
 * screen width and fills the pool starting at row 0. UpdatePopup watches the scroll offset and
 * moves pool cells from one end to the other, calling Next or Prev so each moved cell shows a new
 * row. LateUpdatePopup rewrites the timer only when its seconds value changes.
 */
using UnityEngine;

using DefineHeader;

public class GoldStagePopup : DormeBex.PopupBase
{

    DataManager DM;

    public HDLabel GoldTicketLabel;
    public HDLabel GoldTicketTimeLabel;

    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    /// <summary>
    /// Fixed pool of cells reused for every row; the cell at slot r % pool length shows row r.
    /// </summary>
    public GoldStageCell[] vCellList;

    /// <summary>
    /// Row shown by the topmost pool cell; stays between 0 and mListMaxValue.
    /// </summary>
    int mCellNowIndex = 0;
    int mScrollRevision = 0;
    Vector2 mCellSize;

    /// <summary>
    /// Row count minus pool size, the largest value mCellNowIndex can reach. It is negative when
    /// there are fewer rows than cells, which keeps forward recycling from running.
    /// </summary>
    int mListMaxValue;
    int listCount;

    /// <summary>
    /// Last seconds value written to the timer label, so the text is only rebuilt when it changes.
    /// </summary>
    int second = 0;

    #region BaseFunction
    protected override void InitializePopup()
    {
        DM = DataManager.instance;
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        this.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
        DeleteDelegate = this.DeleteMethod;
        mScrollPanel.sortingOrder = 1;
    }
    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
        // Puts the scroll panel one depth above the popup panel and later in the render queue,
        // with the same sorting order, so the list draws over the popup background.
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        //스크롤 되는 방향이 위쪽(PULSE)
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            // Counts how many cell heights the offset has passed beyond the threshold. With height
            // 278, index 0 and y 700, (700 - 556) / 278 ≈ 0.52 rounds up to one recycle.
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);

            for (int i = 0; i < mScrollRevision; i++)
            {
                if (mListMaxValue == mCellNowIndex)
                {
                    break;
                }

                // The cell holding the top row moves below the rest by pool length times cell
                // height. After the index increment, it receives row index + pool - 1; with five
                // cells, row 0's cell becomes row 5.
                GoldStageCell tempcell = vCellList[mCellNowIndex % vCellList.Length];

                Vector3 tempPos = tempcell.CellTrans.localPosition;

                tempPos.y -= mCellSize.y * vCellList.Length;//셀 크기와 갯수를 곱해준 수치를 해준다.

                tempcell.CellTrans.localPosition = tempPos;//포지션 위치를 다음 칸으로 옮겨준다.

                mCellNowIndex++;//현재 셀 번호를 하나 늘려준다.

                tempcell.Next(mCellNowIndex + vCellList.Length - 1);//토탈 오브젝트 숫자만큼 더해서 다음칸 데이터를 대입해준다.
            }

            //스크롤을 업데이트 시킨다
            mScrollView.UpdateBounds();

            //스크롤뷰 튕김을 없애준다
            mScrollView.DisableSpring();
        }
        else if (mCellNowIndex > 0)
        {
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);

                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mCellNowIndex == 0)
                    {
                        break;
                    }

                    // Picks the cell holding the bottom row, moves it above the rest and gives it
                    // the new top row after the decrement.
                    GoldStageCell tempcell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];

                    Vector3 tempPos = tempcell.CellTrans.localPosition;

                    tempPos.y += mCellSize.y * vCellList.Length;

                    tempcell.CellTrans.localPosition = tempPos;

                    mCellNowIndex--;

                    tempcell.Prev(mCellNowIndex);
                }

                // Bounds are rebuilt after moving cells so the scroll limits include them, and the
                // spring is disabled so the view does not snap back.
                mScrollView.UpdateBounds();

                mScrollView.DisableSpring();
            }

        }
    }

    protected override void LateUpdatePopup()
    {
        if(DataManager.instance.GoldTicketChargeFlag)
        {
            // Converts the remaining recharge seconds; only the Minutes and Seconds components are
            // formatted.
            System.TimeSpan time = System.TimeSpan.FromSeconds(DM.GoldTicketTime);

            if (second != time.Seconds)
            {
                GoldTicketTimeLabel.text = string.Format(CommonHeader.TimeFormat, time.Minutes, time.Seconds);

                second = time.Seconds;
            }
        }
        else
        {
            GoldTicketTimeLabel.text = string.Format(CommonHeader.TimeFormat, 0, 0);
        }
    }
    #endregion 

    public void DeleteMethod()
    {
    }


    /// <summary>
    /// Cells are scaled from a 686×278 layout designed for 720 width. A BottomSize.x of 1080 gives
    /// ratio 1.5 and cells of 1029×417. Cells past listCount are hidden, so listCount must already
    /// be set, as Setting does.
    /// </summary>
    public void ScrollViewInitailize()
    {
        float widthRatio = DM.BottomSize.x / 720f;

        mCellSize = new Vector2(686 * widthRatio, 278 * widthRatio);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        mCellNowIndex = 0;

        //스크롤 셀 초기화
        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;

            if (listCount > i)
            {

                vCellList[i].gameObject.SetActive(true);

                vCellList[i].Init(i);

                vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
            }
            else
            {
                vCellList[i].gameObject.SetActive(false);
            }
        }

        mScrollGrid.Reposition();

        mScrollView.ResetPosition();
    }

    public void ClickClose()
    {
        ClosePopup();
    }

    #region Setting
    public void Setting()
    {        
        // Both counts must be set before ScrollViewInitailize, which reads listCount and relies on
        // mListMaxValue for recycling.
        mListMaxValue = DM.vGoldStageData.Count - vCellList.Length;
        listCount = DM.vGoldStageData.Count;

        ScrollViewInitailize();

        GoldTicketLabel.ForceText(string.Format(": {0} ", DM.sGoldTicket.Value));

        if (DataManager.instance.GoldTicketChargeFlag)
        {
            System.TimeSpan time = System.TimeSpan.FromSeconds(DM.GoldTicketTime);

            GoldTicketTimeLabel.text = string.Format(CommonHeader.TimeFormat, time.Minutes, time.Seconds);
        }
        else
        {
            GoldTicketTimeLabel.text = string.Format(CommonHeader.TimeFormat, 0, 0);
        }
    }
    #endregion
}
