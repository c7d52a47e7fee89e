/*
 * Runs a reusable confirm popup with one or two buttons. Setting resets the click guards, shows or
 * hides the title and fills the comment. It also stores the yes/no callbacks, enables or disables
 * the back-key button and switches between the single-button and two-button layouts.
 * ClickYesButton runs the yes callback at most once per Setting. ClickNoButton runs the no
 * callback once, or closes the popup when there is none, so Setting must run before each use.
 */
using UnityEngine;
using System;
using System.Text;
using DefineEnum;
using HDBuf;
using LanviRex;
using HDLocalPush;
using HDModel;
using HDLookAtAndInvoke;
using JALRINIX.Patten;
using HDTextLanguage;
using DormeBex;

public class SelectPopup : PopupBase
{
    public delegate void ButtonDelegate();
    public ButtonDelegate mYesDelegate;
    public ButtonDelegate mNoDelegate;

    public HDLabel SelectTitleLabel;
    public HDLabel SelectCommentLabel;

    public HDLabel OkaySingleButtonLabel;
    public HDLabel OkayMultiLabel;
    public HDLabel NoButtonLabel;

    public GameObject MultiOkay;
    public GameObject MultiCancel;
    public GameObject SingleOkay;

    public UIButton mBackKeyButton;

    private bool YesFlag;
    private bool NoFlag;

    StringBuilder sb;

    public HDButton CloseButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        // The fade tweens come from the two background sprites rather than from children, so
        // MainBackgroundSprite and BackgroundSprite must be set before init.
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(PopupAnimationType.Scale1);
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
    /// <summary>
    /// An empty or null Title hides the title label. Single set to true shows only SingleOkay, and
    /// false shows MultiOkay and MultiCancel instead. BackKeyUseFlag set to false disables the
    /// back-key button component.
    /// </summary>
    public void Setting(string Title, string Comment,bool Single = true,ButtonDelegate yes = null,ButtonDelegate no = null,bool BackKeyUseFlag = true)
    {
        NoFlag = YesFlag = false;
        if (string.IsNullOrEmpty(Title))
        {
            SelectTitleLabel.gameObject.SetActive(false);
        }
        else
        {
            SelectTitleLabel.gameObject.SetActive(true);
            SelectTitleLabel.text = Title;
        }
        SelectCommentLabel.text = Comment;

        mYesDelegate = yes;
        mNoDelegate = no;
        mBackKeyButton.enabled = BackKeyUseFlag;

        MultiOkay.SetActive(!Single);
        MultiCancel.SetActive(!Single);
        SingleOkay.SetActive(Single);
    }

    public void ClickYesButton()
    {
        // YesFlag stays true after the first click, so repeated taps do nothing until the next
        // Setting. This handler does not close the popup itself; that is left to the delegate.
        if (YesFlag)
        {
            return;
        }
        YesFlag = true;
        if (mYesDelegate != null)
        {
            mYesDelegate();
        }
    }

    public void ClickNoButton()
    {
        if (NoFlag)
        {
            return;
        }
        NoFlag = true;
        DeleteMethod();
    }

    /// <summary>
    /// Closing is left to the no-delegate when one is set; without one, the popup closes itself.
    /// </summary>
    private void DeleteMethod()
    {
        if (mNoDelegate != null)
        {
            mNoDelegate();
        }
        else
        {
            ClosePopup();
        }
    }

}
