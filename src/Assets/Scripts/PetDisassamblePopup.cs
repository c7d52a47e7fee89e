/*
 * Confirms breaking down one pet from the currently viewed pet group into pet stones, at normal
 * value or at double value for a magic-stone fee. Setting records the pet's position and computes
 * the stone amount once. Both click handlers grant that amount, remove the pet by its unique
 * index, refresh the pet tab, save and close.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;
using DefineStruct;

public class PetDisassamblePopup : PopupBase {
	public HDButton CloseButton;
	public DataManager DM;
	public HDLabel CommentLabel;

	/// <summary>
	/// Computed in Setting and reused by both handlers, so the reward is fixed when the popup is
	/// filled.
	/// </summary>
	private long DisassambleCount;
	private int mPetIndex;
	private bool mUseSlotFlag;
	private bool soloFlag;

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

		DM = DataManager.instance;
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

	public void Setting(int index) {
		mPetIndex = index;
		DisassambleCount = 0;
		DisassambleCount = DM.GetDisassamblePetValue(false, DM.vPetStorage[DM.mNowViewPet][mPetIndex].UniqueIndex);
		// A costume bonus adds a truncated percentage. For example, a base of 200 with a stat of
		// 15 adds 30, for 230.
		DisassambleCount += (int)(DisassambleCount * DM.GetCostumeStat(DefineEnum.CostumeStatType.SpecialPetPoint) * 0.01f);
		CommentLabel.ForceText(string.Format(TextManager.instance.GetText("PetDisassambleCommenText"), DisassambleCount));
	}

	public void Click2XDisassamble() {
		//마법석확인
		if (DM.sMagicStone.Value >= CommonHeader.PetDisassambleCost) {
			// The fee is charged only when the balance covers it. The double reward is then
			// granted before the pet is removed.
			DM.UseMagicStone(CommonHeader.PetDisassambleCost);
			DM.addPetStone(DM.mNowViewPet, DisassambleCount * 2);
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("PetDisassambleGetToastText"), DisassambleCount * 2), false);
			// The pet is looked up again by mPetIndex, so its position in vPetStorage must be the
			// same as when Setting ran.
			DM.DisassamblePet(false, DM.vPetStorage[DM.mNowViewPet][mPetIndex].UniqueIndex);
			DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
			DM.SaveDataFile();
			ClosePopup();
		}else {
			PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"), false);
		}
	}

	public void ClickDisassamble() {
		DM.addPetStone(DM.mNowViewPet, DisassambleCount);
		PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("PetDisassambleGetToastText"), DisassambleCount), false);
		DM.DisassamblePet(false, DM.vPetStorage[DM.mNowViewPet][mPetIndex].UniqueIndex);
		// Unlike the double path, this path refreshes the pet tab only while it is the active tab.
		if(DM.m_eActiveTabType == DefineEnum.ActiveTabType.Pet) {
			DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
		}
		DM.SaveDataFile();
		ClosePopup();
	}
}
