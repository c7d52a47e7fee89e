/*
 * Popup with a message, OK and cancel labels that only sets its appear animation on
 * initialization.
 */
using UnityEngine;
using DormeBex;

public class EquipBuyPopup : PopupBase
{
    public UILabel TextLabel;
    public UILabel OKLabel;
    public UILabel CancelLabel;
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

    public void BuyEquipGamble()
    {
        
    }

}
