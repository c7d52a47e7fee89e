/*
 * Lists boss stages in a scroll view using a fixed pool of cells that are moved and relabeled as
 * the list scrolls, so the cell count stays constant however many stages exist. Setting computes
 * the row counts and lays out the pool; UpdatePopup then recycles cells each frame. mCellNowIndex
 * is the first visible row and limits how far recycling can go in either direction. Closing
 * returns a boss game mode to single mode.
 */
using UnityEngine;
using DormeBex;

public class BossStagePopup : PopupBase
{
    DataManager DM = null;

    public UILabel BossTitleLabel;
    public HDLabel BossTicketLabel;

    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;
    public BossStageCellObject[] vCellList;

    /// <summary>
    /// Logical row shown by the top pool cell; cell i of the pool holds row mCellNowIndex + offset,
    /// wrapping modulo vCellList.Length.
    /// </summary>
    int mCellNowIndex;
    int mScrollRevision;
    Vector2 mCellSize;

    /// <summary>
    /// Last value mCellNowIndex may reach, Count minus the pool size; with no more stages than
    /// cells it is zero or negative and forward recycling never starts.
    /// </summary>
    int mListMaxValue;
    int listCount;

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

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

        DeleteDelegate = DeleteMethod;

        mScrollPanel.sortingOrder = 1;

    }

    protected override void StartPopup()
    {

    }

    /// <summary>
    /// Puts the scroll panel one depth and ten render-queue slots above the popup panel, with the
    /// same sorting order, so the cells draw over the popup body.
    /// </summary>
    protected override void EnablePopup()
    {
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;

        mScrollPanel.sortingOrder = m_Panel.sortingOrder;

    }

    protected override void DisablePopup()
    {

    }

    /// <summary>
    /// When content scrolls more than two rows past the top cell, the top cell is moved below the
    /// pool and given the next row; for example, with a 278 row height, mCellNowIndex 0 and 5
    /// cells, y = 600 exceeds 556, so ceil(44/278) = 1 cell moves down 1390 and shows row 5.
    /// </summary>
    protected override void UpdatePopup()
    {
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {                     

            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);

            for (int i = 0; i < mScrollRevision; i++)
            {
                if (mListMaxValue == mCellNowIndex)
                    break;

                BossStageCellObject cell = vCellList[mCellNowIndex % vCellList.Length];

                Vector3 pos = cell.CellTrans.localPosition;

                pos.y -= mCellSize.y * vCellList.Length;

                cell.CellTrans.localPosition = pos;

                mCellNowIndex++;

                cell.Next(mCellNowIndex + vCellList.Length - 1);

            }

            // Bounds are refreshed and the spring disabled after moving cells, so the scroll view
            // does not pull content back toward its previous extent.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();

        }    

        else

        if (mCellNowIndex > 0)

            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {

                // Going back, the cell showing the last row is moved above the pool and given the
                // row before the new top; the loop stops at row 0.
                mScrollRevision = Mathf.CeilToInt((((mCellNowIndex + 1) * mCellSize.y) - mScrollTrans.localPosition.y) / mCellSize.y);

                for (int i = 0; i < mScrollRevision; i++)
                {

                    if (mCellNowIndex == 0)
                        break;

                    BossStageCellObject cell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];

                    Vector3 pos = cell.CellTrans.localPosition;

                    pos.y += mCellSize.y * vCellList.Length;

                    cell.CellTrans.localPosition = pos;


                    mCellNowIndex--;
                    cell.Prev(mCellNowIndex);
                    
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }

    }

    protected override void LateUpdatePopup()
    {


    }

    public void DeleteMethod()
    {
        if (DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
            DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
    }

    public void ScrollViewInitailize()
    {
        // Cells scale with screen width from a 686x278 base at width 720; a BottomSize.x of 1080
        // gives 1.5, so the cells become 1029x417.
        float xPer = DM.BottomSize.x / 720;

        mCellSize = new Vector2(686 * xPer, 278 * xPer);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;

            // Pool cells beyond the stage count are hidden, so a short list shows only real rows.
            if (listCount > i)
            {
                vCellList[i].gameObject.SetActive(true);
                vCellList[i].Init(i);
                vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
            }

            else
                vCellList[i].gameObject.SetActive(false);
        }


        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    public void ClickClose()
    {
        if (DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
            DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);

        ClosePopup();
    }

    /// <summary>
    /// Must run before the list can scroll, because UpdatePopup depends on mListMaxValue, mCellSize
    /// and mCellNowIndex set here.
    /// </summary>
    public void Setting ()
    {
        mListMaxValue = DM.vWorldBossStageData.Count - vCellList.Length;
        listCount = DM.vWorldBossStageData.Count;
        mCellNowIndex = 0;

        ScrollViewInitailize();
        BossTicketLabel.ForceText(string.Format(": {0} ", DM.sBossTicket.Value));
    }
}
