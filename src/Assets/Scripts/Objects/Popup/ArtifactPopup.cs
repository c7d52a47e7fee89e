/*
 * Artifact shop popup. The player pays black gold or magic stone, or uses a free count, to run
 * DataManager.ArtifactGamble and open a GamblePopup that holds a reference back to this popup.
 * Price, free-count and sale labels are filled once in InitializePopup, while Setting chooses
 * between paid and free buttons and refreshes the black gold total. The artifact list reuses a
 * fixed pool of ArtifactCell objects, which UpdatePopup shifts as the scroll view moves while
 * mCellNowIndex tracks the top data index.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using HDTextLanguage;

public class ArtifactPopup : PopupBase
{
    public Transform InventoryTrans;
    DataManager DM = null;
    public static readonly int DefaultInventoryCount = 4;

    public GameObject mBlackGoldGambleButton;
    public GameObject mMagicStoneGambleButton;
    public GameObject mBlackGoldFreeGambleButton;
    public GameObject mMagicStoneFreeGambleButton;

    public GameObject SalePopObject;

    public HDLabel mBlackGoldLabel;
    public HDLabel mSaleLabel;
    public HDLabel mGambleACostLabel;
    public HDLabel mGambleAButtonLabel;
    public HDLabel mGambleBCostLabel;
    public HDLabel mGambleBButtonLabel;

    public HDLabel mGambleAFreeButtonLabel;
    public HDLabel mGambleAFreeCostLabel;
    public HDLabel mGambleBFreeButtonLabel;
    public HDLabel mGambleBFreeCostLabel;

    int ItemMaxCount;

    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    public ArtifactCell[] vCellList;
    int mCellNowIndex = 0;
    int mScrollRevision = 0;        // 좌표에 따른 개수 해결을 위한 변수
    Vector2 mCellSize;
    int mListMaxValue;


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

        // DeleteMethod and OpeningMethod are handed to the base popup as delegates.
        DeleteDelegate = DeleteMethod;
        OpenAfterDelegate = OpeningMethod;

        mGambleAButtonLabel.ForceText(TextManager.instance.GetText("ArtifactBuyText"));
        mGambleBButtonLabel.ForceText(TextManager.instance.GetText("AdvancedArtifactBuyText"));
        mGambleAFreeButtonLabel.ForceText(TextManager.instance.GetText("ArtifactBuyText"));
        mGambleBFreeButtonLabel.ForceText(TextManager.instance.GetText("AdvancedArtifactBuyText"));

        mSaleLabel.ForceText(TextManager.instance.GetText("ArtifactSaleText"));

        // The free-count texts are formatted only here, so they show the counts at the time the
        // popup is initialized.
        mGambleAFreeCostLabel.ForceText(string.Format(TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBuyFreeCount));
        mGambleBFreeCostLabel.ForceText(string.Format(TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBestBuyFreeCount));

        // The black gold price scales with GambleCount; ClickGambleBlackGold checks and charges
        // the same product.
        mGambleACostLabel.ForceText(string.Format(CommonHeader.GoldFormat, CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount));
        // During a sale, the magic stone label shows the regular price struck through with NGUI
        // [s] tags, followed by the sale price, and the sale marker is shown.
        if (DataManager.instance.ArtifactSaleFlag == true)
        {
            mGambleBCostLabel.ForceText(string.Format("[s]{0}[/s]→{1}", CommonHeader.ArtifactBuyCost, CommonHeader.ArtifactBuySaleCost));
            SalePopObject.SetActive(true);
        }
        else
        {
            mGambleBCostLabel.ForceText(string.Format(CommonHeader.GoldFormat, CommonHeader.ArtifactBuyCost));
            SalePopObject.SetActive(false);
        }
    }

    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {
        // The scroll panel is placed one depth above the popup panel and 10 render-queue slots
        // after it, so the list draws in front.
        mScrollPanel.depth = m_Panel.depth + 1;
        mScrollPanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        // This is the same ring recycling as the achievement list: move forward past (index+2)
        // cells and backward below (index+1) cells, with a base cell height of 171.
        if (mScrollTrans.localPosition.y > (mCellNowIndex+2) * mCellSize.y && mListMaxValue > mCellNowIndex)
        {
            mScrollRevision = Mathf.CeilToInt((mScrollTrans.localPosition.y - (mCellNowIndex + 2) * mCellSize.y) / mCellSize.y);
            for (int i = 0; i < mScrollRevision; i++)
            {
                if (mListMaxValue == mCellNowIndex)
                    break;

                // The top cell is at slot index % pool size. It moves to the bottom and shows
                // index + pool size - 1 after the increment.
                ArtifactCell mTempCell = vCellList[mCellNowIndex % vCellList.Length];
                Vector3 NextPosition = mTempCell.CellTrans.localPosition;
                NextPosition.y -= mCellSize.y * vCellList.Length;
                mTempCell.CellTrans.localPosition = NextPosition;
                mCellNowIndex += 1;
                mTempCell.Next(mCellNowIndex + vCellList.Length - 1);
            }
            mScrollView.UpdateBounds();
            mScrollView.DisableSpring();
        }
        else if (mCellNowIndex > 0)
        {
            if (mScrollTrans.localPosition.y < (mCellNowIndex+1) * mCellSize.y)
            {
                mScrollRevision = Mathf.CeilToInt((((mCellNowIndex + 1) * mCellSize.y) - mScrollTrans.localPosition.y) / mCellSize.y);
                for (int i = 0; i < mScrollRevision; i++)
                {
                    if (mCellNowIndex == 0)
                        break;

                    // The bottom cell is the slot before the top slot. It moves up by the pool
                    // height and shows the decremented index.
                    ArtifactCell mTempCell = vCellList[(mCellNowIndex + vCellList.Length - 1) % vCellList.Length];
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

    void ScrollInitialize()
    {
        float fScale = MainBackgroundSprite.width / 720.0f;
        if (DM.ScreenSize.x < MainBackgroundSprite.width)
            fScale = DM.ScreenSize.x / 720.0f;
        // The same 720-unit reference scaling applies here, giving cells of 683 by 171 at scale 1.
        mCellSize = new Vector2(683.0f * fScale, 171.0f * fScale);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;

        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].Init(i);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }

        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }

    protected override void LateUpdatePopup()
    {

    }

    private void OpeningMethod()
    {

    }

    public void ClickGambleBlackGold()
    {
        // The balance is checked against the same amount that is charged. A failed check spends
        // nothing and shows a toast instead.
        if (DM.sBlackGold.Value >= CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount)
        {
            DM.UseBlackGold(CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount);
            DM.ArtifactGamble();
            // true marks the black gold path for GamblePopup; the magic stone paths pass false.
            GamblePopup mGP = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
            mGP.Setting(GambleType.Artifact, true);
            mGP.artifactPopup = this;
        }
        else
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ArtifactBlackGoldLack"), false);
        }

    }

    /// <summary>
    /// No balance is checked or spent here. Setting shows this button only while
    /// ArtifactBuyFreeCount is above zero.
    /// </summary>
    public void ClickGambleFree()
    {
        DM.ArtifactGamble();
        GamblePopup mGP = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
        mGP.Setting(GambleType.Artifact, true);
        mGP.artifactPopup = this;
    }

    public void ClickGambleMagicStone()
    {
        // The magic stone cost is the sale price while ArtifactSaleFlag is set, and the artifact
        // entry of GambleCost otherwise.
        int cost = DM.ArtifactSaleFlag ? CommonHeader.ArtifactBuySaleCost : CommonHeader.GambleCost[(int)GambleType.Artifact];
        if (DM.sMagicStone.Value >= cost)
        {
            DM.UseMagicStone(cost);
            DM.ArtifactGamble();
            GamblePopup mGP = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
            mGP.Setting(GambleType.Artifact, false);
            mGP.artifactPopup = this;
        }
        else
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"), false);
        }

    }

    /// <summary>
    /// Free counterpart of the magic stone gamble. Setting shows it only while
    /// ArtifactBestBuyFreeCount is above zero.
    /// </summary>
    public void ClickGambleMagicStoneFree()
    {
        DM.ArtifactGamble();
        GamblePopup mGP = PopupManager.instance.CreatePopup<GamblePopup>(PopupType.GamblePopup);
        mGP.Setting(GambleType.Artifact, false);
        mGP.artifactPopup = this;
    }

    public void Setting()
    {
        // The ceiling of 8.5 is 9, so the top index may advance to 9 minus the pool size. With
        // five cells that is 4, which puts entry 8 in the bottom cell.
        mListMaxValue = Mathf.CeilToInt(8.5f) - vCellList.Length;
        mCellNowIndex = 0;

        // Each paid/free pair is complementary, so exactly one button of each pair is active for
        // any free count.
        mBlackGoldGambleButton.SetActive(DM.ArtifactBuyFreeCount<= 0);
        mBlackGoldFreeGambleButton.SetActive(DM.ArtifactBuyFreeCount> 0);
        mMagicStoneGambleButton.SetActive(DM.ArtifactBestBuyFreeCount<= 0);
        mMagicStoneFreeGambleButton.SetActive(DM.ArtifactBestBuyFreeCount> 0);

        ScrollInitialize();
        mBlackGoldLabel.ForceText(string.Format(CommonHeader.GoldFormat, DM.sBlackGold.Value));
    }

    /// <summary>
    /// Runs as the delete delegate and can also be called directly. It clears ArtifactChangeFlag
    /// before closing.
    /// </summary>
    public void DeleteMethod()
    {
        DM.ArtifactChangeFlag = false;
        ClosePopup();
    }

}
