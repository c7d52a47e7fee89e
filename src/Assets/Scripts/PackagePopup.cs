/*
 * Presents one of two purchasable bundles, pet or equipment, and starts its in-app purchase.
 * Setting stores the type, shows the matching header group, and fills the price from Purchaser
 * along with the grade and magic-stone text. ClickBuy later reads the stored type to pick the same
 * product, so Setting must run first. The opening and delete delegates are registered but have
 * empty bodies.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;

public class PackagePopup : PopupBase {
	private DataManager DM;

	public HDLabel TitleLabel;
	public HDLabel Title2Label;
	public HDLabel GroundPetGradeLabel;
	public HDLabel FlyPetGradeLabel;
	public HDLabel EquipGradeLabel;
	public HDLabel MagicStoneCountLabel;
	public HDLabel MoneyLabel;

	public GameObject TopPetParent;
	public GameObject TopEquipParent;

	/// <summary>
	/// Set by Setting and read by ClickBuy. It keeps the enum's default value until Setting runs.
	/// </summary>
	private DefineEnum.PackagePopupType packageType;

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

		DM = DataManager.instance;

		DeleteDelegate = DeleteMethod;
		OpenAfterDelegate = OpeningMethod;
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

	private void OpeningMethod() {
	}
	
	private void DeleteMethod() {
	}

	public void Setting(DefineEnum.PackagePopupType type) {
		packageType = type;
		// A type other than Pet or Equip leaves every label and header as it was, and ClickBuy
		// then buys nothing.
		switch (type) {
		case DefineEnum.PackagePopupType.Pet:
			TopPetParent.SetActive(true);
			TopEquipParent.SetActive(false);
			// The price comes from Purchaser for PET1, the same product ClickBuy purchases for
			// this type.
			MoneyLabel.ForceText(Purchaser.Instance.Price(Purchaser.IAPProduct.PET1).ToString());
			// Both pet grade lines use the same text key and the same fixed grade value.
			GroundPetGradeLabel.ForceText(string.Format(TextManager.instance.GetText("PackagePopupPetGradeText"), 15));
			FlyPetGradeLabel.ForceText(string.Format(TextManager.instance.GetText("PackagePopupPetGradeText"), 15));
			MagicStoneCountLabel.ForceText(string.Format(TextManager.instance.GetText("PackagePopupMagicStoneValueText"), CommonHeader.PackageMagicstone1));
			Title2Label.ForceText(HDTextLanguage.TextManager.instance.GetText("PackagePopupMidTitleEquipText"));

			break;
		case DefineEnum.PackagePopupType.Equip:
			TopPetParent.SetActive(false);
			TopEquipParent.SetActive(true);
			// The Equip bundle uses BATTLE1 for both its price and its purchase, and shows the
			// second magic-stone amount.
			MoneyLabel.ForceText(Purchaser.Instance.Price(Purchaser.IAPProduct.BATTLE1).ToString());
			EquipGradeLabel.ForceText(string.Format(TextManager.instance.GetText("PackagePopupEquipGradeText"), 15));
			MagicStoneCountLabel.ForceText(string.Format(TextManager.instance.GetText("PackagePopupMagicStoneValueText"), CommonHeader.PackageMagicstone2));		
			Title2Label.ForceText(HDTextLanguage.TextManager.instance.GetText("PackagePopupMidTitlePetText"));

			break;
		}
	}

	public void ClickBuy() {
		switch (packageType) {
		case DefineEnum.PackagePopupType.Pet:
            Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PET1);
			break;
		case DefineEnum.PackagePopupType.Equip:
           Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.BATTLE1);
			break;
		}
	}
}
