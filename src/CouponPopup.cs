/*
 * Collects a coupon code and sends it to the server as a Web_Coupon request; the result is handled
 * by the network code, not by this popup.
 */
using UnityEngine;
using HDModel;
using DormeBex;

public class CouponPopup : PopupBase
{
    public delegate void ButtonDelegate();

    public ButtonDelegate mYesDelegate;    

    public HDLabel CouponTextLabel;

    System.Text.StringBuilder sb;

    public HDButton CloseButton;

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
        if (CloseButton != null)
            CloseButton.NoButtonFlag = true;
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

	}

    /// <summary>
    /// Blocks touch input before sending, so no further taps reach the game while the request is
    /// out; the code comes straight from the label text. The request is marked as not a
    /// today-reward coupon, and this handler does not close the popup itself.
    /// </summary>
    public void ClickYesButton()
    {
        DataManager.instance.TouchBlock(true);
        Web_Coupon reqData = new Web_Coupon();

        reqData.mTodayRewardFlag = false;
        reqData.couponText = CouponTextLabel.text;

        LanviRex.NetworkManager.instance.Web_Request(reqData);

    }


   
    void DeleteMethod()
    {
        ClosePopup();
    }


}
