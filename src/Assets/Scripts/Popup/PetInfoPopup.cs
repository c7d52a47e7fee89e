/*
 * Shows one pet's details in a popup and lets the player act on that pet. Setting picks the pet
 * from DataManager, either the equipped slot or the storage list for a pet type, and fills the
 * labels with localized text. It also stores the list index and the slot flag. The click handlers
 * reuse those stored values to reroll stats, open the disassemble popup or install the pet, then
 * refresh the pet tab. DM.mNowViewPet is shared state: Setting may overwrite it, and each handler
 * reads it to know which pet type to act on.
 */
using System;
using DefineEnum;
using HDLocalNotification;
using UnityEngine;

/// <summary>
/// Popup bound to one pet at a time; call Setting after creation so mPetIndex, mUseSlotFlag and the
/// labels are filled before any button handler runs.
/// </summary>
public class PetInfoPopup : DormeBex.PopupBase
{

    public HDLabel mNameLabel;
    public HDLabel mAbilityLabel;
    public HDLabel mAbilityMaxLabel;
    public HDLabel mSpecialAbilityLabel;
    public HDLabel mSpecialAbilityMaxLabel;
    public UISprite mPetSprite;
    public UISprite mPetBackground;
    /// <summary>
    /// Shown or hidden together with InstallButton by the dissPossible argument of Setting.
    /// </summary>
    public GameObject DisassambleButton;
    public GameObject InstallButton;
    public HDButton CloseButton;
    /// <summary>
    /// Filled from DataManager.instance in InitializePopup; Setting and every click handler read
    /// pet storage through it.
    /// </summary>
    public DataManager DM;

    /// <summary>
    /// Index into DM.vPetStorage[DM.mNowViewPet]; only meaningful while mUseSlotFlag is false.
    /// </summary>
    int mPetIndex;
    /// <summary>
    /// True when the shown pet is the equipped one, which makes the disassemble handler show a
    /// toast and the install handler do nothing.
    /// </summary>
    bool mUseSlotFlag;

    bool DissAndInstallFlag = false;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;



        m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
        // Both background sprites must already be assigned, since GetComponent is called on them
        // without a null check.
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        
		m_Panel = GetComponent<UIPanel>();


		// Find returns null when no child has this name, so the .gameObject access throws if
		// "BackgroundPanel" is missing.
		BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        // 기본 팝업 Anim설정
        SetAppearAnimationType(PopupAnimationType.Scale1);

        if (CloseButton != null)
            CloseButton.NoButtonFlag = true;

        DM = DataManager.instance;
    }


    /// <summary>
    /// The remaining lifecycle hooks are empty; all display work happens in Setting.
    /// </summary>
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

    /// <summary>
    /// ePetType Max means "use DM.mNowViewPet". With useslotflag true the equipped pet of that type
    /// is shown and index is ignored; otherwise index must lie inside that type's storage list.
    /// </summary>
    public void Setting(int index, bool useslotflag = false, PetType ePetType = PetType.Max, bool dissPossible = true)
    {
        DefineStruct.PetInfo pet = null;
        if (ePetType == PetType.Max)
        {
            if (useslotflag)
            {
                // vPetUseStorage holds one equipped pet per PetType, so no index is needed here.
                pet = DM.vPetUseStorage[DM.mNowViewPet];
            }
            else
            {
                pet = DM.vPetStorage[DM.mNowViewPet][index];
            }
        }
        else
        {
            if (useslotflag)
            {
                pet = DM.vPetUseStorage[ePetType];
            }
            else
            {
                pet = DM.vPetStorage[ePetType][index];
            }
        }
        // dissPossible toggles both action buttons, not just disassemble.
        DisassambleButton.SetActive(dissPossible);
        InstallButton.SetActive(dissPossible);
        // Written only for an explicit type, so later handlers operate on the pet type shown here;
        // with Max the current value is kept.
        if (ePetType != PetType.Max)
            DM.mNowViewPet = ePetType;
        // nSpriteIndex counts from 1 while the data table counts from 0, so sprite index 3 reads
        // table row 2.
        DefineStruct.PetLocalData data = DM.mPetData.GetData(pet.ePetType, pet.nSpriteIndex - 1);
        mPetIndex = index;
        mUseSlotFlag = useslotflag;
        // Upper bound of the skill ability value from the pet's table row, shown in the max label.
        long max = data.sSkillAbilityValue.Max.Value;

        Debug.Log("MaxSkillLevel : " + max);
        mAbilityMaxLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityMaxText"), max));
        // Max special ability grows with grade, then by a level percentage. Example: base max 10,
        // per-grade 2, grade 3 gives 16; level 5 with nLevelAccAbility 4 adds 16*5*4*0.01 = 3.2,
        // giving 19.2 after rounding to two decimals.
        float f = data.sAbilityValue.Max.Value + data.sAbilityAccValue.Max.Value * pet.Grade;
        f += f * pet.sLevel.Value * data.nLevelAccAbility * 0.01f;
        f = (float)Math.Round((double)f, 2);
        mSpecialAbilityMaxLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityMaxText2"), f));
        // Only Grounder and Flyer are handled; any other type leaves the name, sprite and both
        // ability labels with their previous text.
        switch (pet.ePetType)
        {
            case PetType.Grounder:
                // Grounders show their sprite index as the display number; Flyers add 10 to it
                // below.
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetGrounderCellText"), pet.nSpriteIndex));
                mPetSprite.spriteName = string.Format("petg{0}", pet.nSpriteIndex);

                // Each skill type maps to its own text key, PetSkillText1 through PetSkillText10,
                // filled with the fixed skill level; an unmatched skill leaves mAbilityLabel
                // unchanged.
                switch (pet.SkillType)
                {
                    case SkillType.WeakPointAttack:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText1"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.AttackUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText2"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Vomiting:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText3"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfPierce:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText4"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfAnger:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText5"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Steal:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText6"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FireBomb:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText7"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.CriticalUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText8"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.DexUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText9"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FreezeBomb:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText10"), pet.sFixedsSkillLevel.Value));
                        break;
                    default:
                        break;

                }
                // Ability types map to PetAbilityText1 through PetAbilityText5 with the fixed
                // special ability value; there is no default, so an unmatched type keeps the old
                // text.
                switch (pet.eAbilityType)
                {
                    case PetAbilityType.Att:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText1"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Hp:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText2"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Def:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText3"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.KnifeAtt:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText4"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.BigKnifeAtt:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText5"), pet.sFixedSpecialAbility.Value));
                        break;
                }
                break;
            
            // Same as the Grounder branch except for the name text key, the +10 display number
            // (sprite 2 shows as 12) and the "petf" sprite prefix.
            case PetType.Flyer:
                mNameLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetFlyerCellText"), pet.nSpriteIndex + 10));
                mPetSprite.spriteName = string.Format("petf{0}", pet.nSpriteIndex);

                switch (pet.SkillType)
                {
                    case SkillType.WeakPointAttack:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText1"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.AttackUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText2"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Vomiting:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText3"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfPierce:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText4"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.KnifeOfAnger:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText5"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.Steal:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText6"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FireBomb:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText7"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.CriticalUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText8"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.DexUp:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText9"), pet.sFixedsSkillLevel.Value));
                        break;
                    case SkillType.FreezeBomb:
                        mAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetSkillText10"), pet.sFixedsSkillLevel.Value));
                        break;
                    default:
                        break;

                }
                switch (pet.eAbilityType)
                {
                    case PetAbilityType.Att:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText1"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Hp:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText2"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.Def:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText3"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.KnifeAtt:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText4"), pet.sFixedSpecialAbility.Value));
                        break;
                    case PetAbilityType.BigKnifeAtt:
                        mSpecialAbilityLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("PetAbilityText5"), pet.sFixedSpecialAbility.Value));
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Spends magic stones to reset the shown pet's stats, redraws this popup through Setting with
    /// the same slot or index choice, then refreshes the pet tab list and the equipped-pet view.
    /// </summary>
    public void ClickChangeAbility()
    {
        // Without enough stones the handler does nothing; the else branch is empty.
        if (DM.sMagicStone.Value >= CommonHeader.EquipChangeAbilityCost)
        {
            DM.UseMagicStone(CommonHeader.EquipChangeAbilityCost);
            if (mUseSlotFlag)
            {
                DM.PetStatReset(DM.vPetUseStorage[DM.mNowViewPet]);
                // PetType.Max makes Setting reuse DM.mNowViewPet; passing true for dissPossible
                // shows both buttons again after the redraw.
                Setting(0, true, PetType.Max, true);
            }
            else
            {
                DM.PetStatReset(DM.vPetStorage[DM.mNowViewPet][mPetIndex]);
                // Default arguments mean dissPossible is true here too, so both buttons become
                // visible after the reroll.
                Setting(mPetIndex);
            }
            DM.GM.mPetTabObject.Refresh(DM.mNowViewPet);
            DM.GM.mPetTabObject.UsePetRefresh();
        }
        else
        {

        }
    }

    /// <summary>
    /// Storage pets open the disassemble confirmation popup with the stored index; the equipped pet
    /// only gets a toast.
    /// </summary>
    public void ClickDisassamble()
    {
        if (!mUseSlotFlag)
        {
            PetDisassamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<PetDisassamblePopup>(DefineEnum.PopupType.PetDisassamblePopup);
            popup.Setting(mPetIndex);
        }
        else
        {
            //사용중인 펫은 분해 불가능
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("DoNotDisassamblePetText"));
        }
    }

    /// <summary>
    /// Disassembles the shown storage pet by its unique index and pays out pet stones. The costume
    /// bonus is a percentage cast to int: 200 base with a stat of 15 adds (int)(200*15*0.01) = 30,
    /// giving 230.
    /// </summary>
    void Disassamble()
    {
        long nGetValue = DM.DisassamblePet(false, DM.vPetStorage[DM.mNowViewPet][mPetIndex].UniqueIndex);
		nGetValue += (int)(nGetValue * DM.GetCostumeStat(CostumeStatType.SpecialPetPoint) * 0.01f);
		// Stones are credited to the pet type being viewed, read from DM.mNowViewPet.
		DM.addPetStone(DM.mNowViewPet, nGetValue);
		DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("EquipDisassambleGetToastText"), nGetValue));
        DM.AddAchievementCount(DefineEnum.AchievementType.PetDisassamble, 1);
        // The tab refresh runs after the pet is removed so the list no longer shows it, and the
        // save runs after every change so the stones, achievement and removal are written
        // together.
        DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
        DM.SaveDataFile();
        // Closes the confirmation popup before this one so neither stays open.
        DormeBex.PopupManager.instance.CloseSelectPopup(DefineEnum.PopupType.SelectPopup);
        ClosePopup();
    }

    /// <summary>
    /// Equips the shown storage pet for the current pet type, refreshes the tab and closes; the
    /// equipped pet itself takes no action here.
    /// </summary>
    public void ClickInstall()
    {
        if (!mUseSlotFlag)
        {
            DM.InstallPet(DM.mNowViewPet, DM.vPetStorage[DM.mNowViewPet][mPetIndex]);
            DM.GM.mPetTabObject.Refresh(DM.mNowViewPet, true);
            ClosePopup();
        }
    }

    /// <summary>
    /// Opens a second info popup for the equipped pet of DM.mNowViewPet with both buttons shown.
    /// Its slot flag is true, so its disassemble button only shows a toast and its install button
    /// does nothing.
    /// </summary>
    public void ClickInfomation()
    {
        PetInfoPopup info = DormeBex.PopupManager.instance.CreatePopup<PetInfoPopup>(PopupType.PetInfoPopup);
        info.Setting(0, true, PetType.Max, true);
    }
}
