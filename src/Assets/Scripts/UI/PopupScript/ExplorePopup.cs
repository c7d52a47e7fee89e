/*
 * Shows one row per entry of DataManager's explore list in a vertical NGUI scroll view, while
 * creating only the cells in vCellList. Setting sizes the cells and sets the recycling limit. Each
 * frame, UpdatePopup compares the scroll offset with the row shown by the topmost pooled cell and
 * moves cells from one end of the pool to the other, asking each moved cell to show its new row.
 * mCellNowIndex, the row of the topmost cell, is shared by both paths and ranges from 0 to
 * mListMaxValue.
 */
using DormeBex;
using UnityEngine;

public class ExplorePopup : PopupBase
{
    private DataManager DM;


    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    public ExploreCell[] vCellList;
    private int mCellNowIndex;
    private int mScrollRevision;
    private Vector2 mCellSize;

    /// <summary>
    /// Entries minus pooled cells. It is zero or less when the list fits in the pool, and then the
    /// forward branch never runs.
    /// </summary>
    private int mListMaxValue;

    protected override void InitializePopup()
    {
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

        DeleteDelegate = new CloseDelegate(DeleteMethod);
        OpenAfterDelegate = new OpenDelegate(OpeningMethod);
    }

    protected override void StartPopup()
    {
        
    }

    protected override void EnablePopup()
    {
        // Draws the scroll panel above this popup's own panel: one depth higher, a later render
        // queue and the same sorting order.
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
    }

    protected override void DisablePopup()
    {

    }

    protected override void UpdatePopup()
    {
        // Scrolling down moves the content up, so y grows. Recycling starts only once the view is
        // two rows past the top cell. With 5 cells, 390-unit rows and mCellNowIndex 0, a y of 1000
        // passes the 780 threshold, and ceil(220/390) = 1 cell moves.
        if((mScrollTrans.localPosition.y > ((mCellNowIndex + 2)*mCellSize.y)) && (mListMaxValue > mCellNowIndex))
        {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - ((mCellNowIndex + 2) * mCellSize.y))/mCellSize.y);

            for(int i = 0; i < mScrollRevision; i++)
            {
                if(mListMaxValue == mCellNowIndex)
                    break;

                ExploreCell vCell = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 vCellPosition = vCell.CellTrans.localPosition;
                // The topmost cell drops by the pool's full height to sit below the last one, then
                // shows row mCellNowIndex + length - 1, which is row 5 in that example.
                vCellPosition.y -= mCellSize.y * vCellList.Length;
                vCell.CellTrans.localPosition = vCellPosition;

                mCellNowIndex++;

                vCell.Next(mCellNowIndex + vCellList.Length - 1);
            }
            // Bounds are recomputed from the moved cells, and the spring is stopped so the view is
            // not pulled back toward the old bounds.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }
        else if(mCellNowIndex > 0)
        {
            // Backward recycling uses a threshold one row lower than forward, so a view resting
            // between the two triggers neither. With mCellNowIndex 3, 5 cells, 390-unit rows and y
            // 1000, the threshold is 1560 and ceil(560/390) = 2. Cells 2 and then 1 move up and
            // show rows 2 and 1.
            if(mScrollTrans.localPosition.y < ((mCellNowIndex+1) * mCellSize.y))
            {
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) *mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mCellNowIndex == 0)
                        break;

                    ExploreCell vCell = vCellList[(mCellNowIndex + vCellList.Length -1) % vCellList.Length];
                    Vector3 vCellPosition = vCell.CellTrans.localPosition;
                    vCellPosition.y += mCellSize.y * vCellList.Length;
                    vCell.CellTrans.localPosition = vCellPosition;

                    mCellNowIndex--;

                    vCell.Prev(mCellNowIndex);
                }
                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
    }

    private void ScrollInitialize()
    {
        // The scale is the background width over 720, or the screen width over 720 when the screen
        // is narrower. A 1080-wide background on a wider screen gives 1.5 and 1041 x 585 cells.
        float vSizeRatio = MainBackgroundSprite.width / 720f;

        if (DM.ScreenSize.x < MainBackgroundSprite.width)
            vSizeRatio = DM.ScreenSize.x / 720f;

        mCellSize = new Vector2(694f * vSizeRatio, 390f * vSizeRatio);
        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for(int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }

        // The grid lays out the cells and the view resets to the top, matching the mCellNowIndex
        // of 0 set by Setting.
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    private void OpeningMethod()
    {

    }

    public void Setting()
    {
        // Must run before scrolling, because it fixes the recycling limit and the cell size that
        // UpdatePopup divides by.
        mListMaxValue = DM.vExploreInfo.Count-vCellList.Length;
        mCellNowIndex = 0;

        ScrollInitialize();
    }

    public void InfoRefresh()
    {
        for(int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].Refresh();
        }
    }

    public void DeleteMethod()
    {
        ClosePopup();
    }

}
