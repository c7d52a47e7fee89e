/*
 * Shows the special-dungeon menu for the boss, infinite, gold and explore modes. Setting sizes the
 * scroll cells to the screen, writes current/max ticket counts and shows the explore notice when
 * an expedition has finished. It also toggles a lock overlay per mode by comparing the best wave
 * with that mode's threshold. Each click handler repeats the same threshold test, opening the
 * mode's popup and calling its Setting when unlocked, or else showing a toast. DM is cached at
 * init and read by every method.
 */
using UnityEngine;
using DefineEnum;
using HDBuf;
using LanviRex;
using HDLocalPush;
using HDModel;
using HDLookAtAndInvoke;
using JALRINIX.Patten;
using HDTextLanguage;
using DormeBex;

public class SpecialDungeonPopup : PopupBase
{

    public HDLabel BossDungeonTicketLabel;
    public HDLabel InfiniteDungeonTicketLabel;
    public HDLabel GoldDungeonTicketLabel;
    public GameObject ExplorerNotiObject;
    public GameObject[] LockObjects;
    public Transform InventoryTrans;
    DataManager DM;

    public Transform mScrollTrans;
    public UIPanel mScrollPanel;
    public UIScrollView mScrollView;
    public UIGrid mScrollGrid;

    public GameObject[] vCellList;
    int mCellNowIndex = 0;

    int mScrollRevision = 0;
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

        // These delegates hand PopupBase the methods to call for deleting and after opening.
        // Deleting therefore goes through DeleteMethod and clears ArtifactChangeFlag.
        DeleteDelegate = DeleteMethod;
        OpenAfterDelegate = OpeningMethod;
    }



    protected override void StartPopup()
    {

    }

    protected override void EnablePopup()
    {
        // The scroll panel is kept one depth and ten render-queue slots above the popup panel,
        // with the same sorting order, each time the popup is enabled.
        mScrollPanel.depth = (m_Panel.depth + 1);
        mScrollPanel.startingRenderQueue = (m_Panel.startingRenderQueue + 10);
        mScrollPanel.sortingOrder = m_Panel.sortingOrder;
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {

    }

    void ScrollInitialize()
    {

        // The scale is the background width divided by 720, or the screen width divided by 720
        // when the screen is narrower than the background. Example: background 720 and screen 540
        // give 0.75, so cells become 510 x 191.25, and the widgets get 510 x 191 after the int
        // cast.
        float temp = MainBackgroundSprite.width / 720.0f;
        if (DM.ScreenSize.x < MainBackgroundSprite.width)
        {
            temp = DM.ScreenSize.x / 720.0f;
        }

        mCellSize = new Vector2((680) * temp, (255) * temp);

        mScrollGrid.cellWidth = mCellSize.x;
        mScrollGrid.cellHeight = mCellSize.y;
        // Each cell is resized, activated and re-anchored first. The grid is then repositioned
        // with the new cell size, and the scroll view is reset to its start.
        for (int i = 0; i < vCellList.Length; i++)
        {
            vCellList[i].GetComponent<UIWidget>().width = (int)mCellSize.x;
            vCellList[i].GetComponent<UIWidget>().height = (int)mCellSize.y;
            vCellList[i].gameObject.SetActive(true);
            vCellList[i].GetComponent<UIWidget>().FixedUpdateAnchors();
        }
        mScrollGrid.Reposition();
        mScrollView.ResetPosition();
    }


    protected override void LateUpdatePopup()
    {
    }

    void OpeningMethod()
    {
        
    }

    public void Setting()
    {
        
        // Mathf.CeilToInt(8.5f) is 9, so with four cells in vCellList this gives 5.
        mListMaxValue = Mathf.CeilToInt(8.5f) - vCellList.Length;

        // The cells are laid out before the labels and lock states are filled.
        ScrollInitialize();

        // Each label shows current/max. For example, 2 boss tickets out of a maximum of 5 shows
        // "2/5".
        BossDungeonTicketLabel.ForceText(string.Format("{0}/{1}", DM.sBossTicket.Value, CommonHeader.BossTicketMax));
        InfiniteDungeonTicketLabel.ForceText(string.Format("{0}/{1}", DM.sInfiniteTicket.Value, CommonHeader.InfiniteTicketMax));
        GoldDungeonTicketLabel.ForceText(string.Format("{0}/{1}", DM.sGoldTicket.Value, CommonHeader.GoldTicketMax));

        // The notice appears only when explore mode is unlocked and at least one explore entry is
        // exploring with no remaining time. The loop stops at the first such entry.
        if (DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
        {
            ExplorerNotiObject.SetActive(false);
            for (int i = 0; i < DM.vExploreInfo.Count; i++)
            {
                if (DM.vExploreInfo[i].bIsExplore && DM.vExploreInfo[i].nRemainTime <= 0)
                {
                    ExplorerNotiObject.SetActive(true);
                    break;
                }
            }
        }
        else
        {
            ExplorerNotiObject.SetActive(false);
        }

        // Overlay index 0 is boss, 1 infinite, 2 gold and 3 explore. Each overlay is shown while
        // the best wave is below the same limit the matching click handler checks, so LockObjects
        // needs at least four entries.
        LockObjects[0].SetActive(DM.sBestWave.Value < CommonHeader.BossDungeonLimitWave);
        LockObjects[1].SetActive(DM.sBestWave.Value < CommonHeader.InfiniteDungeonLimitWave);
        LockObjects[2].SetActive(DM.sBestWave.Value < CommonHeader.GoldDungeonLimitWave);
        LockObjects[3].SetActive(DM.sBestWave.Value < CommonHeader.ExploreModeLimitWave);
    }


    public void DeleteMethod()
    {
        // ArtifactChangeFlag is cleared before closing, whether the popup is closed by the
        // delegate or by a direct call.
        DM.ArtifactChangeFlag = false;
        ClosePopup();
        
    }


    public void ClickBossDungeon()
    {
        if (DM.sBestWave.Value >= CommonHeader.BossDungeonLimitWave)
        {
            BossStagePopup temp = PopupManager.instance.CreatePopup<BossStagePopup>(PopupType.BossStagePopup);
            temp.Setting();
        }
        else
        {
            // WaveLockMessageText is used as a format string, with the required wave number
            // filling {0}.
            PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("WaveLockMessageText"), CommonHeader.BossDungeonLimitWave), false);
        }
    }

    public void ClickInfiniteDungeon()
    {
        if (DM.sBestWave.Value >= CommonHeader.InfiniteDungeonLimitWave)
        {
            InfinitePopup temp = PopupManager.instance.CreatePopup<InfinitePopup>(PopupType.InfinitePopup);
            temp.Setting();
        }
        else
        {
            PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("WaveLockMessageText"), CommonHeader.InfiniteDungeonLimitWave), false);
        }
    }

    public void ClickGoldDungeon()
    {
        if (DM.sBestWave.Value >= CommonHeader.GoldDungeonLimitWave)
        {
            GoldStagePopup temp = PopupManager.instance.CreatePopup<GoldStagePopup>(PopupType.GoldStagePopup);
            temp.Setting();
        }
        else
        {
            PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("WaveLockMessageText"), CommonHeader.GoldDungeonLimitWave), false);
        }
    }

    public void ClickExplorer()
    {

        if (DM.sBestWave.Value >= CommonHeader.ExploreModeLimitWave)
        {
            ExplorePopup temp = PopupManager.instance.CreatePopup<ExplorePopup>(PopupType.ExplorePopup);
            temp.Setting();
        }
        else
        {
            PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("WaveLockMessageText"), CommonHeader.ExploreModeLimitWave), false);
        }
    }
}
