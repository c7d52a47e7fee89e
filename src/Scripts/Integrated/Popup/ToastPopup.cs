/*
 * Shows a toast that appears, drifts upward, fades out and deactivates itself. Init sets the text
 * and resets the timer, hiding the label and background unless BottomFlag is set. The first update
 * after that moves the toast down 100 units and makes it visible. Every update moves it up and
 * ties the label alpha to the background alpha. After 1.2 seconds the background fades over 0.3
 * seconds, and then the object is turned off.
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

public class ToastPopup : PopupBase
{
    public HDLabel TextLabel;
    private float DeleteTime;
    public bool BottomFlag;
    public HDButton CloseButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(PopupAnimationType.Toast);

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
    }

    public void Init(string text, bool bottomFlag = false)
    {
        TextLabel.ForceText(text);
        BottomFlag = bottomFlag;
        if (BottomFlag == false)
        {
            // The toast stays invisible until the first update has moved it down 100 units, so it
            // never shows at its starting spot.
            TextLabel.GetUILabel().alpha = BackgroundSprite.alpha = 0;
        }
        DeleteTime = 0;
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
        // Both the timer and the upward drift use Time.fixedDeltaTime, so they advance by a fixed
        // step on each UpdatePopup call rather than by frame time.
        DeleteTime += Time.fixedDeltaTime;
        if (BottomFlag == false)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 100, transform.localPosition.z);
            BottomFlag = true;
            BackgroundSprite.alpha = 0.733f;
            TextLabel.GetUILabel().alpha = 1;
        }
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (40 * Time.fixedDeltaTime), transform.localPosition.z);
        // The label alpha follows the background alpha. For example, a background alpha of 0.3665
        // gives a label alpha of 0.5.
        TextLabel.GetUILabel().alpha = BackgroundSprite.alpha / 0.733f;

        if (DeleteTime >= 1.2f)
        {
            // temp rises from 0 to 1 over 0.3 seconds. At DeleteTime 1.35, temp is 0.5 and the
            // background alpha is 0.3665. From 1.5 onward both alphas are zero and the object is
            // deactivated.
            float temp = (DeleteTime - 1.2f) / 0.3f;
            BackgroundSprite.alpha = 0.733f - (0.733f * temp);

            if (temp >= 1)
            {
                BackgroundSprite.alpha = 0f;
                TextLabel.GetUILabel().alpha = 0f;
                gameObject.SetActive(false);
            }
        }
    }

    protected override void LateUpdatePopup()
    {
    }
}
