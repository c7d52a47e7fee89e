/*
 * Displays one pet from the player's storage in a list cell and passes the cell's button clicks on
 * to the shared data manager and to popups. The cell keeps only an index. Init, Next and Prev
 * point that index at a slot in DM.vPetStorage for the pet group currently in view
 * (DM.mNowViewPet), and Refresh re-reads that slot and rewrites the cell's sprites and labels. The
 * click handlers read or change the same slot, so the data manager's storage is the state they all
 * share. Compare switches Refresh into a preview mode that shows a chosen enhancement level
 * instead of the stored one.
 */
using UnityEngine;
using DormeBex;

public class PetCell : MonoBehaviour {
	public Transform CellTrans;
	public UISprite mPetBackground;
	public UISprite mPetSprite;
	public HDLabel mNameLabel;
	public HDLabel mLevelLabel;			//강화수치.
	public HDLabel mGradeLabel;			//등급.
	public HDLabel mAbilityLabel;		//어떤 스킬인지.
	public HDLabel mSpecialAbilityLabel;		//특수 능력치.
	public UISprite mLockSprite;
	public UIButton mLockButton;

	/// <summary>
	/// Set in Awake. Every other method reads through it, so none of them may run before Awake.
	/// </summary>
	DataManager DM;

	/// <summary>
	/// Index into the current group's storage list. It stays -1 until Init, so calling Refresh or a
	/// click handler before Init would index the list with -1.
	/// </summary>
	int mCellIndex = -1;

	/// <summary>
	/// When true, Refresh shows mCompareLevel and the ability computed for that level, instead of
	/// the pet's stored level and fixed ability. Only Compare changes these two fields.
	/// </summary>
	bool isCompare = false;	//아래는 비교 값.
	int mCompareLevel = 0;

	void Awake()
	{
		DM = DataManager.instance;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Init, Next and Prev all do the same thing: they point the cell at a storage slot and redraw
	/// it. This lets one cell object show a different pet without being recreated.
	/// </summary>
	public void Init(int CellIndex)
	{
		mCellIndex = CellIndex;
		Refresh ();
	}

	public void Next(int cellIndex)
	{
		mCellIndex = cellIndex;
		Refresh ();
	}

	public void Prev(int cellIndex)
	{
		mCellIndex = cellIndex;
		Refresh ();
	}

	public void Refresh()
	{
		// Reads the slot again on every call, so changes made elsewhere to DM.vPetStorage or
		// DM.mNowViewPet appear after the next Refresh.
		DefineStruct.PetInfo petInfo = DM.vPetStorage [DM.mNowViewPet] [mCellIndex];
		DefineStruct.PetLocalData petLocalData = DM.mPetData.GetData (petInfo.ePetType,petInfo.nSpriteIndex-1);
		// The lock sprite and the lock button sprite are kept in step. ClickLock sets the same
		// pair of names for the same Lock values.
		if (petInfo.Lock) {
			mLockSprite.spriteName = "ui_item_11";
			mLockButton.normalSprite = "ui_item_11";
		} else {
			mLockSprite.spriteName = "ui_item_12";
			mLockButton.normalSprite = "ui_item_12";
		}
		switch(petInfo.ePetType){
			case DefineEnum.PetType.Grounder :
			// Grounder names are formatted with the sprite index as it is. For example, index 3
			// gives name number 3 and sprite petg3.
			mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"),petInfo.nSpriteIndex));
			mPetSprite.spriteName = string.Format ("petg{0}", petInfo.nSpriteIndex);
			// Each of the ten skill types maps to PetSkillText1 through PetSkillText10, with the
			// skill level as the format argument. A skill type outside these cases leaves
			// mAbilityLabel showing whatever text it had before.
			switch(petInfo.SkillType){
				case DefineEnum.SkillType.WeakPointAttack :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText1"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.AttackUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText2"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.Vomiting :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText3"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.KnifeOfPierce :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText4"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.KnifeOfAnger :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText5"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.Steal :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText6"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.FireBomb :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText7"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.CriticalUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText8"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.DexUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText9"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.FreezeBomb :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText10"), petInfo.sFixedsSkillLevel.Value));
					break;
			}
			break;
			case DefineEnum.PetType.Flyer :
			// Flyer names add 10 to the sprite index, but the sprite name does not. For example,
			// index 2 gives name number 12 but sprite petf2.
			mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"),petInfo.nSpriteIndex+10));
			mPetSprite.spriteName = string.Format ("petf{0}",petInfo.nSpriteIndex);
			switch(petInfo.SkillType){
				case DefineEnum.SkillType.WeakPointAttack :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText1"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.AttackUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText2"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.Vomiting :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText3"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.KnifeOfPierce :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText4"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.KnifeOfAnger :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText5"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.Steal :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText6"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.FireBomb :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText7"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.CriticalUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText8"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.DexUp :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText9"), petInfo.sFixedsSkillLevel.Value));
					break;
				case DefineEnum.SkillType.FreezeBomb :
					mAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetSkillText10"), petInfo.sFixedsSkillLevel.Value));
					break;
			}
			break;
		}

		// In compare mode, the level label and the special ability both come from mCompareLevel,
		// while the name, grade, skill and lock still come from the stored pet.
		if (isCompare) {
			// A level of 0 or below hides the +N label instead of showing +0. For example, level 4
			// shows +4.
			if (mCompareLevel > 0) {
				mLevelLabel.ForceText (string.Format ("+{0}", mCompareLevel));
				mLevelLabel.gameObject.SetActive (true);
			} else {
				mLevelLabel.gameObject.SetActive (false);
			}

			mGradeLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("Common_GradeText"), petInfo.Grade));

			//스킬 비교.
			switch (petInfo.eAbilityType) {
			case DefineEnum.PetAbilityType.Att:
				// The ability value is computed by DM.GetPetAbilityFromLv for the preview level
				// instead of being read from the stored pet.
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText1"), DM.GetPetAbilityFromLv (petInfo, mCompareLevel)));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText2"), DM.GetPetAbilityFromLv (petInfo, mCompareLevel)));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText3"), DM.GetPetAbilityFromLv (petInfo, mCompareLevel)));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText4"), DM.GetPetAbilityFromLv (petInfo, mCompareLevel)));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText5"), DM.GetPetAbilityFromLv (petInfo, mCompareLevel)));
				break;
			}
		} else {
			// Same +N rule as compare mode, but it uses the pet's stored enhancement level.
			if (petInfo.sLevel.Value > 0) {
				mLevelLabel.ForceText (string.Format ("+{0}", petInfo.sLevel.Value));
				mLevelLabel.gameObject.SetActive (true);
			} else {
				mLevelLabel.gameObject.SetActive (false);
			}

			mGradeLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("Common_GradeText"), petInfo.Grade));

			switch (petInfo.eAbilityType) {
			case DefineEnum.PetAbilityType.Att:
				// Normal mode shows the stored fixed ability value. An ability type outside these
				// five cases, in either mode, leaves mSpecialAbilityLabel with its previous text.
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText1"), petInfo.sFixedSpecialAbility.Value));
				break;
			case DefineEnum.PetAbilityType.Hp:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText2"), petInfo.sFixedSpecialAbility.Value));
				break;
			case DefineEnum.PetAbilityType.Def:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText3"), petInfo.sFixedSpecialAbility.Value));
				break;
			case DefineEnum.PetAbilityType.KnifeAtt:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText4"), petInfo.sFixedSpecialAbility.Value));
				break;
			case DefineEnum.PetAbilityType.BigKnifeAtt:
				mSpecialAbilityLabel.ForceText (string.Format (HDTextLanguage.TextManager.instance.GetText ("PetAbilityText5"), petInfo.sFixedSpecialAbility.Value));
				break;
			}
		}
	}

	/// <summary>
	/// DM.InstallPet equips this slot's pet into the group in view. The skill tab is then refreshed
	/// and the cell redrawn, so both show the new state.
	/// </summary>
	public void ClickInstall()
	{
		//동물 장착.
		DM.InstallPet (DM.mNowViewPet,DM.vPetStorage[DM.mNowViewPet][mCellIndex], false);
		DM.GM.SkillTabAbilityRefresh (5);
		Refresh ();
	}
	//동물해체 클릭.
	public void ClickDisassambel()
	{
		// A locked pet cannot be disassembled. Instead of opening the popup, this plays a
		// different sound and shows the PetLockText toast.
		if(DM.vPetStorage[DM.mNowViewPet][mCellIndex].Lock){
			HDModel.HDSound.Instance.PlaySound(12,0.3f);
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText ("PetLockText"), false);
		}else{
			HDModel.HDSound.Instance.PlaySound(2,1f);
			PetDisassamblePopup Page = PopupManager.instance.CreatePopup<PetDisassamblePopup>(DefineEnum.PopupType.PetDisassamblePopup);
			// The popup is given only the cell index, not the pet entry itself.
			Page.Setting(mCellIndex);
		}

	}
	//잠금클릭.
	public void ClickLock()
	{
		HDModel.HDSound.Instance.PlaySound(2,1f);
		// Flips Lock directly on the shared storage entry, then updates only the two lock sprites
		// instead of calling Refresh. Nothing else that Refresh draws depends on Lock.
		DM.vPetStorage [DM.mNowViewPet] [mCellIndex].Lock = !DM.vPetStorage [DM.mNowViewPet] [mCellIndex].Lock;
		if (DM.vPetStorage [DM.mNowViewPet] [mCellIndex].Lock) {
			mLockSprite.spriteName = "ui_item_11";
			mLockButton.normalSprite = "ui_item_11";
		} else {
			mLockSprite.spriteName = "ui_item_12";
			mLockButton.normalSprite = "ui_item_12";
		}
	}
	
	public void ClickInfomation()
	{
		HDModel.HDSound.Instance.PlaySound(2,1f);
		PetInfoPopup Page = PopupManager.instance.CreatePopup<PetInfoPopup>(DefineEnum.PopupType.PetInfoPopup);
		// Opens the info popup with this cell's index and three fixed arguments.
		Page.Setting(mCellIndex,false,DefineEnum.PetType.Max,true);
	}

	public void Compare(bool flag, int lv)
	{
		// Both fields are set before Refresh because Refresh reads them. Compare(false, lv) still
		// stores lv, but the value is ignored until compare mode is turned on. Compare(true, 0)
		// hides the level label.
		mCompareLevel = lv;
		isCompare = flag;
		Refresh ();
	}
}
