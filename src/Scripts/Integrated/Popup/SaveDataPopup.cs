/*
 * Shows the save-data popup. On init it caches the tween components, the panel and the
 * BackgroundPanel child that PopupBase animates. It picks the scale animation and fills the
 * message, OK and close labels with localized strings, applying the font after each text is set.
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

public class SaveDataPopup : PopupBase
{

    public UILabel TextLabel;
    public UILabel OkLabel;
    public UILabel CancelLabel;

    
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        // The tweens are looked up among the children so PopupBase's appear animation has targets.
        // The BackgroundPanel child must exist under this transform, because Find returns null and
        // reading gameObject from it would throw.
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

    SetAppearAnimationType(PopupAnimationType.Scale1);
        TextLabel.text = TextManager.instance.GetText("Popup_DataSaveText"); 
        TextManager.instance.SetFont(TextLabel);
        OkLabel.text = TextManager.instance.GetText("Common_Okay");
        TextManager.instance.SetFont(OkLabel);
        CancelLabel.text=TextManager.instance.GetText("Common_Close"); 
        TextManager.instance.SetFont(CancelLabel);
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
}
