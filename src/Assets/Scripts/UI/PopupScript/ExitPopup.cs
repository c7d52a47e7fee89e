/*
 * Quit confirmation popup whose two button handlers either resume play and close it, or end the
 * application.
 */
using DormeBex;
using UnityEngine;

public class ExitPopup : PopupBase
{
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

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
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

    public void CancelButtonClick()
    {
        // Unpauses the game through DataManager before closing, so play resumes once the popup is
        // gone.
        DataManager.instance.GamePause(false);
        ClosePopup();
    }

    public void OKButtonClick()
    {
        // Ends the application. In the Unity editor this call has no effect, so the popup stays
        // open there.
        Application.Quit();
    }
}
