/*
 * Simple popup with a text label whose send button just closes it.
 */
using UnityEngine;
using DormeBex;

public class EmailSendPopup : PopupBase
{
    public UILabel TextLabel;
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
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

    public void SendMailClick()
    {
        ClosePopup();
    }
}
