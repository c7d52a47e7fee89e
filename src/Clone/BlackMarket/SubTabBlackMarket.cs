/*
 * Runs the black market tab: a recycled scroll list of BlackMarketCell objects, the two currency
 * labels, and the countdown to the next free refresh. Each frame, Update polls DataManager,
 * rewrites a currency label only when its value changed, shifts pooled cells as the list scrolls,
 * and switches the refresh label and both notice sprites between the free state and a countdown.
 * ClickRefresh refreshes for free once the timer has passed; otherwise it opens a paid
 * confirmation popup whose Yes and No handlers charge magic stone or close it. InfoRefresh
 * rebuilds the list from the top.
 */
using UnityEngine;
using System;

public class SubTabBlackMarket : MonoBehaviour
{
    public HDLabel RefreshTimeLabel = null;
    public GameObject NotiSprite = null;
    public GameObject mLockObject = null;
    public HDLabel mLockLabel = null;
    public HDLabel mMagicStoneLabel = null;
    public HDLabel mBlackGoldLabel = null;

    /// <summary>
    /// Last values written to the labels. Update compares against these so a label is rewritten
    /// only when its value changes.
    /// </summary>
    long magicstone = 0;
    long blackgold = 0;

    public Transform mScrollTrans = null;
    public UIPanel mScrollPanel = null;
    public UIScrollView mScrollView = null;
    public UIGrid mScrollGrid = null;
    public BlackMarketCell[] vCellList = null;

    /// <summary>
    /// mCellNowIndex is the data index of the top pooled cell. mListMaxValue is the highest value
    /// it may reach: list length minus pool size.
    /// </summary>
    int mCellNowIndex = 0;
    int mScrollRevision = 0;
    Vector2 mCellSize;

    int mListMaxValue = 0;

    DataManager DM = null;

    void Awake()
    {
        DM = DataManager.instance;
    }

    // Use this for initialization
    void Start()
    {
        // The list length is taken as 4 here, so a pool of four cells gives mListMaxValue 0 and
        // the list never shifts downward.
        mListMaxValue = 4 - vCellList.Length;
        ScrollInitialize();
        mLockLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("WaveLockMessageText"), 100));

        blackgold = DM.sBlackGold.Value;
        mBlackGoldLabel.ForceText(string.Format(CommonHeader.numberFormat, blackgold));

        magicstone = DM.sMagicStone.Value;
        mMagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, magicstone));
    }

    int remaintime;
    // Update is called once per frame
    void Update()
    {
        if (DM.sBlackGold.Value != blackgold)
        {
            blackgold = DM.sBlackGold.Value;
            mBlackGoldLabel.ForceText(string.Format(CommonHeader.numberFormat, blackgold));
        }

        if (DM.sMagicStone.Value != magicstone)
        {
            magicstone = DM.sMagicStone.Value;
            mMagicStoneLabel.ForceText(string.Format(CommonHeader.numberFormat, magicstone));
        }

        // Once the content scrolls more than two cells past the top cell, each whole cell of
        // overshoot moves the top pooled cell below the bottom one by pool size times cell height.
        // After the increment, that cell loads data index mCellNowIndex + pool size - 1. The loop
        // stops at mListMaxValue.
        if (mScrollTrans.localPosition.y > (mCellNowIndex + 2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
            for (int i = 0; i < mScrollRevision; ++i)
            {
                if (mListMaxValue == mCellNowIndex) break;

                BlackMarketCell target = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 pos = target.CellTrans.localPosition;
                pos.y -= (mCellSize.y * vCellList.Length);
                target.CellTrans.localPosition = pos;

                mCellNowIndex++;

                target.Next(mCellNowIndex + vCellList.Length - 1);
            }

            // The content extent has changed, so bounds are recomputed and spring motion is
            // stopped before the view can pull toward the old bounds.
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();

        }
        else if (mCellNowIndex > 0)
        {
            // Scrolling back above one cell past the top does the reverse. The bottom pooled cell
            // moves above the top one and shows mCellNowIndex after the decrement, stopping at 0.
            if (mScrollTrans.localPosition.y < (mCellNowIndex + 1) * mCellSize.y)
            {
                mScrollRevision = Mathf.CeilToInt(((mCellNowIndex + 1) * mCellSize.y - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; ++i)
                {
                    if (mCellNowIndex == 0) break;

                    BlackMarketCell target = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
                    Vector3 pos = target.CellTrans.localPosition;
                    pos.y += (mCellSize.y * vCellList.Length);
                    target.CellTrans.localPosition = pos;

                    mCellNowIndex--;

                    target.Prev(mCellNowIndex);
                }

                mScrollView.UpdateBounds();
                mScrollView.DisableSpring();
            }
        }

        // 블마 남은 시간
        if (DM.sBestWave.Value >= 100 && DM.BlackMarketRefreshRemainTime <= HDTime.Time)
        {
            // A free refresh needs best wave of at least 100 and a passed refresh time. Both this
            // tab's sprite and the main store sprite are then lit.
            RefreshTimeLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshFree"));
            NotiSprite.SetActive(true);
            DM.GM.StoreNotiSprite.SetActive(true);
        }
        else
        {
            // Otherwise the remaining time is shown, including below wave 100. Hours is only the
            // hour part, so 3725 seconds uses the hour template with 1, 2 and 5, while 125 seconds
            // uses the minute template with 2 and 5.
            TimeSpan remainTime = TimeSpan.FromSeconds((DM.BlackMarketRefreshRemainTime - HDTime.Time).TotalSeconds);
            if (remainTime.Hours != 0)
            {
                RefreshTimeLabel.ForceText(
                    string.Format(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshRemainHourTimeText"), 
                    remainTime.Hours, remainTime.Minutes, remainTime.Seconds));
            }
            else
            {
                RefreshTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshRemainTimeText"), remainTime.Minutes, remainTime.Seconds));
            }
            NotiSprite.SetActive(false);
            DM.GM.StoreNotiSprite.SetActive(false);
        }
    }

    void ScrollInitialize()
    {
        // Cells scale with the bottom width against a 720 reference. A width of 1080 gives scale
        // 1.5 and cells of 1080 by 510.
        float scale = DM.BottomSize.x / 720.0f;
        mCellSize = new Vector2(720 * scale, 340 * scale);
        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].BackgroundWidget.width = (int)mCellSize.x;
            vCellList[i].BackgroundWidget.height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
            // Anchors and collider are updated after resizing so the cell's layout and touch area
            // match the new background size.
            vCellList[i].BackgroundWidget.FixedUpdateAnchors();
            vCellList[i].BackgroundWidget.ResizeCollider();
        }
        // Reposition lays the cells into grid slots and ResetPosition scrolls back to the top,
        // matching mCellNowIndex 0.
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    public void ClickRefresh()
    {
        TimeSpan remainTime = TimeSpan.FromSeconds((DM.BlackMarketRefreshRemainTime - HDTime.Time).TotalSeconds);
        // Free once the refresh time is reached. This path does not check best wave, unlike the
        // label logic.
        if (remainTime.TotalSeconds <= 0)
        {
            DM.FixBlackMarket();
            InfoRefresh();
        }
        else
        {
            SelectPopup popup = DormeBex.PopupManager.instance.CreatePopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
            // Otherwise asks for confirmation showing BMRefreshCost, with Yes and No as the
            // popup's callbacks.
            popup.Setting(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshTitleText"), string.Format(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshCommentText"), CommonHeader.BMRefreshCost), false, Yes, No, true);
            popup.OkayMultiLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Okay"));
            popup.NoButtonLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Close"));
        }
    }

    void Yes()
    {
        // Refreshes, charges the cost and saves only if the balance covers it. On a shortfall a
        // toast is shown and the popup stays open.
        if (DM.sMagicStone.Value >= CommonHeader.BMRefreshCost)
        {
            DM.FixBlackMarket();
            InfoRefresh();
            DM.UseMagicStone(CommonHeader.BMRefreshCost);

            DM.SaveDataFile();

            DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), false);
        }
    }

    void No()
    {
        DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
    }

    public void NotiOnOffRefresh()
    {
        // Fetches DM itself, so this works even if it is called before Awake has set the field.
        if (DM == null) DM = DataManager.instance;
        TimeSpan remainTime = TimeSpan.FromSeconds((DM.BlackMarketRefreshRemainTime - HDTime.Time).TotalSeconds);
        if (DM.sBestWave.Value >= 100 && remainTime.TotalSeconds <= 0)
        {
            NotiSprite.SetActive(true);
            DM.GM.StoreNotiSprite.SetActive(true);
        }
        else
        {
            NotiSprite.SetActive(false);
            DM.GM.StoreNotiSprite.SetActive(false);
        }
    }

    public void InfoRefresh()
    {
        // Resets the pool to the top: each cell rebinds to data index i before the grid and the
        // scroll position are reset.
        mCellNowIndex = 0;
        for (int i = 0; i < vCellList.Length; ++i)
        {
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
        }
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();

        TimeSpan remainTime = TimeSpan.FromSeconds((DM.BlackMarketRefreshRemainTime - HDTime.Time).TotalSeconds);
        if (DM.sBestWave.Value >= 100 && remainTime.TotalSeconds <= 0)
        {
            RefreshTimeLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshFree"));
            remaintime = 0;
            NotiSprite.SetActive(true);
            DM.GM.StoreNotiSprite.SetActive(true);
        }
        else
        {
            RefreshTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("BlackMarketRefreshRemainTimeText"), remainTime.Hours, remainTime.Seconds));
            remaintime = remainTime.Seconds;
            NotiSprite.SetActive(false);
            DM.GM.StoreNotiSprite.SetActive(false);
        }
    }
}
