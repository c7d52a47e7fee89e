/*
 * Shows the achievement list in a scroll view that reuses a fixed pool of cells. Setting sizes the
 * cells and computes how far the pool may advance. After that, UpdatePopup compares the scroll
 * offset with the cell height every frame, moves cells that left one end of the view to the other
 * end, and asks each moved cell to show its new data index. mCellNowIndex is the data index of the
 * top cell, and both directions of recycling share it. Setting must run before scrolling, because
 * mCellSize and mListMaxValue stay zero until then.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using HDTextLanguage;

public class AchievementPopup : PopupBase
{
    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    public AchievementCell[] vCellList;
    /// <summary>
    /// Data index shown by the top pooled cell. It ranges from 0 to mListMaxValue.
    /// </summary>
    int mCellNowIndex = 0;
    int mScrollRevision = 0;        // 좌표에 따른 개수 해결을 위한 변수
    Vector2 mCellSize;
    /// <summary>
    /// Highest value mCellNowIndex may reach: the data count minus the pool size, so at that point
    /// the bottom cell shows the last entry. It is zero or negative when the data fits in the pool,
    /// which turns off forward recycling.
    /// </summary>
    int mListMaxValue;
    DataManager DM = null;

    public HDButton CloseButton;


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

        SetAppearAnimationType(PopupAnimationType.Scale1);

        DM = DataManager.instance;

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
    }

    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {
        // The scroll panel sits one depth above the popup panel and 10 render-queue slots after
        // it, so the list draws over the popup background.
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        // Forward recycling starts once the content has scrolled more than two cells past the top
        // index. For example, with cell height 232 and index 0 the threshold is 464; at y 700
        // mScrollRevision is ceil(236/232) = 2, so two cells move.
        if (mScrollTrans.localPosition.y > (mCellNowIndex+2) * mCellSize.y && mListMaxValue>mCellNowIndex)
        {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
            for (int i = 0; i < mScrollRevision;i++)
            {
                if (mListMaxValue == mCellNowIndex)
                    break;

                // The top cell is always at ring slot index % pool size. It moves down by the full
                // pool height and shows index + pool size - 1 after the increment, so with 5 cells
                // the cell leaving index 0 shows entry 5.
                AchievementCell mTempCell = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 NextPosition = mTempCell.CellTrans.localPosition;
                NextPosition.y -= mCellSize.y * vCellList.Length;
                mTempCell.CellTrans.localPosition = NextPosition;
                mCellNowIndex += 1;
                mTempCell.Next(mCellNowIndex + vCellList.Length - 1);
            }
            // After cells move, the scroll view recalculates its bounds from them and its spring
            // motion is stopped.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }
        else if (mCellNowIndex > 0)
        {
            // The backward threshold is one cell lower than the forward one. Offsets between
            // (index+1) and (index+2) cell heights therefore move nothing, and the pool does not
            // flip back and forth at a boundary.
            if (mScrollTrans.localPosition.y < (mCellNowIndex+1) * mCellSize.y)
            {
                mScrollRevision = Mathf.CeilToInt((((mCellNowIndex + 1) * mCellSize.y) - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mCellNowIndex == 0)
                        break;

                    // The bottom cell is the slot just before the top slot in ring order. With 5
                    // cells and index 2 it is slot 1, which moves up by the pool height and shows
                    // entry 1.
                    AchievementCell mTempCell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
                    Vector3 NextPosition = mTempCell.CellTrans.localPosition;
                    NextPosition.y += mCellSize.y * vCellList.Length;
                    mTempCell.CellTrans.localPosition = NextPosition;
                    mCellNowIndex -= 1;
                    mTempCell.Prev(mCellNowIndex);
                }
                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }
    }

    protected override void LateUpdatePopup()
    {

    }

    public void Setting()
    {
        // The index is reset to 0 together with ScrollInitialize, which calls Init(i) on each cell
        // and returns the scroll view to its start.
        mListMaxValue = DM.mAchievementData.Count - vCellList.Length;
        mCellNowIndex = 0;
        ScrollInitialize();
    }


    void ScrollInitialize()
    {
        // Cell size scales from a 720-unit reference width using the background width, or the
        // screen width when the screen is narrower. A 600-wide screen under a 720-wide sprite
        // gives a scale of 0.833 and cells of about 558 by 193.
        float fScale = MainBackgroundSprite.width / 720.0f;
        if (DM.ScreenSize.x < MainBackgroundSprite.width)
            fScale = DM.ScreenSize.x / 720.0f;
        mCellSize = new Vector2(670.0f * fScale, 232.0f * fScale);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            // Widget sizes are truncated to int, while the grid keeps the float size.
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }

        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    void InventoryRefresh()
    {
    }

    public void ClickLeaderBoard()
    {
        TorsaZa.SocialManager.instance.ShowLeaderboard(SocialType.GooglePlay);
    }

    public void ClickAchievementBoard()
    {
        TorsaZa.SocialManager.instance.ShowAchievement(SocialType.GooglePlay);
    }
}
