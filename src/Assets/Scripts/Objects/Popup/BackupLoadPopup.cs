/*
 * Offers to load a backup save. Confirming raises DataManager's backup-load flag, advances to the
 * next scene and closes the popup.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using HDTextLanguage;

public class BackupLoadPopup : PopupBase
{
    public UILabel TextLabel;
    public UILabel OkButtonLabel;
    public UILabel CloseButtonLabel;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(PopupAnimationType.Scale1);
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

    public void ClickBackupData()
    {
        // The flag is set before TouchNextScene, so it already reads true during that call. The
        // popup closes only afterwards.
        DataManager.instance.m_bBackupFileLoadFlag = true;
        DataManager.instance.TouchNextScene();
        ClosePopup();
    }

    
}
