/*
 * Asks the player to update. Confirming opens the store address held by DataManager and quits the
 * app; cancelling only closes the popup. Both paths set DataManager's bSignFlag.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;
using HDTextLanguage;

public class AppUpdatePopup : PopupBase
{
    public UILabel MainText;
    public UILabel OkLabel;
    public UILabel CancelLabel;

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

    public void UpdateGoGo()
    {
        // The address is opened before Application.Quit, so the request is issued while the app is
        // still running.
        Application.OpenURL(DataManager.instance.marketURL);

        DataManager.instance.bSignFlag = true;
        Application.Quit();
    }

    public void Cancel()
    {
        DataManager.instance.bSignFlag = true;
        ClosePopup();
    }

}
