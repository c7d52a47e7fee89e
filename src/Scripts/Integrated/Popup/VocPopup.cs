/*
 * Shows a feedback form with email and message labels. Setting fills the labels with the
 * placeholder words "E-Mail" and "Message". ClickYesButton rejects a field that still holds its
 * placeholder or is empty, showing an overlapping text popup with a localized error. When both
 * fields pass, it sends them through DataManager.sendVOC, shows a completion toast and closes.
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

public class VocPopup : PopupBase
{
    public HDLabel emailLabel;
    public HDLabel messageLabel;

    public HDButton CloseButton;

    StringBuilder sb;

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
    public void Setting()
    {
        // These strings act as markers. ClickYesButton compares the labels against the same
        // literals, so changing one here needs the same change there.
        emailLabel.ForceText("E-Mail");
        messageLabel.ForceText("Message");
    }

    public void ClickYesButton()
    {
        // The email is checked first, and the early return means that when both fields are missing
        // only the email error is shown.
        if (emailLabel.text.Equals("E-Mail") || string.IsNullOrEmpty(emailLabel.text))
        {
            PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("VocErrorEmailEmptyText"), false, PopupAddType.Overlap);
            return;
        }
        if (messageLabel.text.Equals("Message") || string.IsNullOrEmpty(messageLabel.text))
        {
            PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("VocErrorCommentEmptyText"), false, PopupAddType.Overlap);
            return;
        }
        
        // The toast and the close follow the send call directly; they do not wait for any result
        // from it.
        DataManager.instance.sendVOC(emailLabel.text, messageLabel.text);
        PopupManager.instance.CreateToast(TextManager.instance.GetText("BugReportCompleteText"), false);
        ClosePopup();
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }
}
