/*
 * A yes/no popup whose text and button behaviour come from the caller. Setting fills the title and
 * message, picks a one-button or two-button layout and stores the yes and no callbacks, and
 * ButtonTextSetting can relabel the buttons from text keys.
 */
using UnityEngine;
using System;
using DormeBex;
using HDTextLanguage;
using LitJson;
using UnityEngine.UI;
using HDModel;
using Random = UnityEngine.Random;
using HD.Patten;

public class ReviewPopup : PopupBase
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

    //HDButton
    public HDButton CloseButton;

    System.Text.StringBuilder sb = null;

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

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        if (CloseButton != null) {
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
    /// Keys are localized through TextManager, and a null or empty key leaves that label unchanged.
    /// The yes key sets both the single and the two-button okay labels, so it applies to either
    /// layout.
    /// </summary>
    public void ButtonTextSetting(string yes, string no)
    {
        if(yes != null && yes != "")
        {
            OkayMultiLabel.ForceText(TextManager.instance.GetText(yes));
            OkaySingleButtonLabel.ForceText(TextManager.instance.GetText(yes));
        }
        if(no != null && no != "")
        {
            NoButtonLabel.ForceText(TextManager.instance.GetText(no));
        }
    }

    /// <summary>
    /// Title and comment are shown as given, not looked up as keys. A null or empty title hides the
    /// title label, and each call replaces both callbacks.
    /// </summary>
    public void Setting(string Title, string Comment, bool Single = true, ButtonDelegate yes = null, ButtonDelegate no = null)
    {
        if (Title == null || Title == "")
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

        MultiOkay.SetActive(!Single);
        MultiCancel.SetActive(!Single);
        SingleOkay.SetActive(Single);
    }

    /// <summary>
    /// The popup does not close itself here: a yes callback has to close it, and with no callback
    /// the button does nothing.
    /// </summary>
    public void ClickYesButton()
    {
        if(mYesDelegate != null)
        {
            mYesDelegate();
        }
    }

    public void ClickNoButton()
    {
        DeleteMethod();
    }

    /// <summary>
    /// A no callback replaces the default close, so the popup stays open unless that callback
    /// closes it.
    /// </summary>
    void DeleteMethod()
    {
        if(mNoDelegate != null)
        {
            mNoDelegate();
        }
        else
        {
            ClosePopup();
        }
    }
}
