/*
 * Shows a plain text popup. Init sets the scale appear animation and flags the optional close
 * button; the other hooks and PopupStyleSetting are empty, and the labels are not written here.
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

public class TextPopup : PopupBase
{

    public UILabel TextLabel;
    public UILabel OKLabel;
    public UILabel CancelLabel;

    public HDButton CloseButton;
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        SetAppearAnimationType(PopupAnimationType.Scale1);
        // The null check lets this popup prefab work without a close button.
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

    public void PopupStyleSetting(PopupStyle Style)
    {
    }
}
