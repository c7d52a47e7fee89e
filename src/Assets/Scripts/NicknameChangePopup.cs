/*
 * Shows the current nickname for editing and sends a changed one to the server. ClickYesButton
 * rejects an unchanged name with a toast. Otherwise it stores the label text on DataManager,
 * blocks touch and sends Web_SetNickName. The callback then unblocks touch and, on success, shows
 * a toast and closes the popup.
 */
using UnityEngine;
using System.Text;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using Model;
using LanviRex;
using DormeBex;
using HDTextLanguage;

public class NicknameChangePopup : PopupBase {
	public HDLabel NameLabel;
	private StringBuilder sb;
	public HDButton CloseButton;

	protected override void InitializePopup() {
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();

		BackgroundObject = transform.Find("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);

		if(CloseButton != null)
			CloseButton.NoButtonFlag = true;
	}

	protected override void StartPopup() {
	}

	protected override void EnablePopup() {
	}

	protected override void DisablePopup() {
	}

	protected override void UpdatePopup() {
	}

	protected override void LateUpdatePopup() {
	}

	public void Setting() {
		NameLabel.ForceText(DataManager.instance.mNickName);
	}

	public void ClickYesButton() {
		// A null or empty current nickname always counts as changed, so whatever the label holds
		// is sent.
		if(!string.IsNullOrEmpty(DataManager.instance.mNickName) && DataManager.instance.mNickName.Equals(NameLabel.text)) {
			PopupManager.instance.CreateToast(TextManager.instance.GetText("NicknameChangePopup_SameText"), false);
		} else {
			DataManager.instance.mNickName = NameLabel.text;
			
			DataManager.instance.TouchBlock(true, true);
			Web_SetNickName pNet = new Web_SetNickName(NetworkCallBack);
			NetworkManager.instance.Web_Request(pNet, false);
		}
	}

	void NetworkCallBack(bool bResult) {
		// Touch is released whatever the result. On failure the popup stays open for another try.
		DataManager.instance.TouchBlock(false, false);
		
		//접속 완료
		if(bResult) {
			PopupManager.instance.CreateToast(TextManager.instance.GetText("NicknameChangePopup_CompleteText"), false);
			
			DeleteMethod();
		}
	}

	void DeleteMethod() {
		ClosePopup();
	}
}
