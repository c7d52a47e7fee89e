/*
 * Shown between infinite dungeon waves. It displays the wave reached, the ticket balance and the
 * per-continue cost, and toggles the auto-continue flag. It then either spends tickets and closes
 * so play continues, or ends the run by switching to single mode.
 */
using UnityEngine;

using DefineHeader;

public class InfiniteContinuePopup : DormeBex.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel TicketLabel;
    public HDLabel TicketMinusValueLabel;
    public UISprite CheckSprite;

    private DataManager DM;

    bool bEnjoyfulFlag = false;


    #region BaseFunction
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

        this.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
        DeleteDelegate = this.DeleteMethod;

        DM = DataManager.instance;

    }

    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {

    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }
    #endregion
    public void ClickCloseButton()
    {
        this.DeleteMethod();
    }

    #region Setting
    public void Setting()
    {
        // The step counter is 0-based, so step 4 shows as wave 5.
        TitleLabel.ForceText(string.Format("{0} {1}Wave", HDTextLanguage.TextManager.instance.GetText("InfiniteDungeonText1"), DM.m_nInfiniteModeStep + 1));
        // Starts with ui_unlimit_4, the image ClickCheck uses for the unchecked state.
        CheckSprite.spriteName = "ui_unlimit_4";
        TicketLabel.ForceText(string.Format(": {0}", DM.sInfiniteTicket.Value));
        TicketMinusValueLabel.ForceText(string.Format("-{0}", CommonHeader.InfiniteUseTicket));
    }
    #endregion 

    /// <summary>
    /// Registered as DeleteDelegate, so closing by any route other than continuing restores skills
    /// and leaves the infinite mode.
    /// </summary>
    public void DeleteMethod()
    {
        DM.BackupSkillInfo(false);
        DM.StartGameMode(DefineEnum.GameMode.Single);

        ClosePopup();
    }

    public void ClickCheck()
    {
        // Flips the shared DataManager flag, so the choice persists beyond this popup, and swaps
        // the check image to match.
        DM.mInfiniteAutoCheckFlag = !DM.mInfiniteAutoCheckFlag;

        if (DM.mInfiniteAutoCheckFlag)
        {
            CheckSprite.spriteName = "ui_unlimit_5";
        }
        else
        {
            CheckSprite.spriteName = "ui_unlimit_4";
        }
    }

    /// <summary>
    /// 다시 되돌아가
    /// </summary>
    public void ClickEnterInfiniteDungeon()
    {
        // Continuing charges the tickets and clears the wave kill count, spawn index and wave
        // start time for the next wave. It closes through ClosePopup directly, bypassing
        // DeleteMethod, so the game mode is not switched.
        if (DM.sInfiniteTicket.Value >= CommonHeader.InfiniteUseTicket)
        {
            DataManager.instance.UseTicket(CommonHeader.InfiniteUseTicket, DefineEnum.GameMode.Infinite);

            DM.m_nWaveinDieMonsterCount = 0;
            DM.m_nMonsterCreatedIndex = 0;
            DM.m_fWaveStartTime = 0;

            ClosePopup();
        }
        else
        {
            // With too few tickets, the popup stays open and only a toast is shown.
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("InfiniteLessTicketText"), false);
        }
    }
}
