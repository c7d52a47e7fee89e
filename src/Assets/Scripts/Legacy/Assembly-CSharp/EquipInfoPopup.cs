/*
 * Shows one equipment item's current and maximum stats, name, image and tier frame, and offers
 * ability reroll, disassembly and equipping. Setting reads the item either from the equipped slot
 * or from the storage list by index, for eType or for the currently viewed type. When eType is
 * given, Setting also switches DM.mNowViewEquipment to it. The button handlers reuse mEquipIndex,
 * mUseSlotFlag and DM.mNowViewEquipment as Setting left them. ClickChangeAbility calls Setting
 * again to redraw after the stats change.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using DormeBex;
using HDModel;
using HDTextLanguage;
using UnityEngine;

public class EquipInfoPopup : PopupBase
{
	public HDLabel mNameLabel;
	public HDLabel mAbilityLabel;
	public HDLabel mAbilityMaxLabel;
	public HDLabel mSpecialAbilityLabel;
	public HDLabel mSpecialAbilityMaxLabel;
	public UISprite mEquipSprite;
	public UISprite mTierSprite;
	public HDButton CloseButton;
	public DataManager DM;
	private int mEquipIndex;
	private bool mUseSlotFlag;
	/// <summary>
	/// Reused to build sprite names; it is cleared with Remove(0, Length) before each use.
	/// </summary>
	private System.Text.StringBuilder sb;

	protected override void InitializePopup()
	{
		base.m_MeObject = base.gameObject;
		base.m_TweenPosition = base.GetComponentInChildren<TweenPosition>();
		base.m_TweenRotation = base.GetComponentInChildren<TweenRotation>();
		base.m_TweenScale = base.GetComponentInChildren<TweenScale>();
		this.m_TweenAlpha = base.MainBackgroundSprite.GetComponent<TweenAlpha>();
		this.m_BackTweenAlpha = base.BackgroundSprite.GetComponent<TweenAlpha>();
		base.m_Panel = base.GetComponent<UIPanel>();
		base.BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
		base.SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale1);
		if (CloseButton != null) {
			CloseButton.NoButtonFlag = true;
		}
		DM = DataManager.instance;
		sb = new System.Text.StringBuilder();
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

	/// <summary>
	/// When useslotflag is set, index is ignored and the equipped item of that type is shown. eType
	/// Max means the type currently being viewed.
	/// </summary>
	public void Setting(int index, bool useslotflag = false, DefineEnum.EquipType eType = DefineEnum.EquipType.Max)
	{
		DefineStruct.EquipmentInfo equipmentInfo = null;
		if (eType == DefineEnum.EquipType.Max)
		{
			if (useslotflag)
			{
				equipmentInfo = DM.vEquipUseStorage[DM.mNowViewEquipment];
			}
			else
			{
				equipmentInfo = DM.vEquipStorage[DM.mNowViewEquipment][index];
			}
		}
		else
		{
			if (useslotflag)
			{
				equipmentInfo = DM.vEquipUseStorage[eType];
			}
			else
			{
				equipmentInfo = DM.vEquipStorage[eType][index];
			}
			DM.mNowViewEquipment = eType;
		}
		mEquipIndex = index;
		mUseSlotFlag = useslotflag;
		DefineStruct.EquipmentData equipmentData = DM.mEquipData.GetData(equipmentInfo.Type, equipmentInfo.Tier);
		TierSetting(equipmentInfo.Tier);
		// Maximum base ability grows linearly with Grade. For example, a basic max of 100, an
		// accumulated max of 20 and Grade 3 give 100 + 2 × 20 = 140.
		long maxFixedAbility = (long)(equipmentData.sBasicAbility.Max.Value + (equipmentInfo.Grade - 1) * equipmentData.sAccAbility.Max.Value);
		// Adds a level bonus as a percentage, truncated to int. Continuing the example, level 5
		// with nLevelAccAbility 10 adds 140 × 5 × 10 × 0.01 = 70, so the maximum becomes 210.
		maxFixedAbility += (int)((float)maxFixedAbility * ((float)equipmentInfo.sLevel.Value * (float)equipmentData.nLevelAccAbility * 0.01f));
		// The special ability maximum adds the per-grade Min of sAccSpecialAbility. It is then
		// rounded to two decimals for display. For example, 1.5 + 2 × 0.25 = 2.0.
		float maxFixedSpecialAbility = equipmentData.sBasicSpecialAbility.Max.Value + (equipmentInfo.Grade - 1) * equipmentData.sAccSpecialAbility.Min.Value;
		maxFixedSpecialAbility = (float)Math.Round(maxFixedSpecialAbility, 2);
		UnityEngine.Debug.Log((object)("MaxFixedAbility : " + maxFixedAbility));
		UnityEngine.Debug.Log((object)("MaxFixedSpecialAbility : " + maxFixedSpecialAbility));
		mAbilityMaxLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityMaxText"), maxFixedAbility));
		mSpecialAbilityMaxLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityMaxFloatText"), maxFixedSpecialAbility));
		// The switch uses DM.mNowViewEquipment, which already equals eType when one was passed. A
		// type with no case here leaves the name, image and ability labels as they were.
		switch (DM.mNowViewEquipment)
		{
		case DefineEnum.EquipType.WeaponL:
			sb.Remove(0, sb.Length);
			sb.Append("weapon");
			// Weapon images repeat every 170 grades. For example, Grade 171 gives (170 % 170) + 1
			// = 1, which is "weapon1".
			sb.Append((equipmentInfo.Grade - 1) % 170 + 1);
			mNameLabel.ForceText(string.Format(TextManager.instance.GetText("WeaponName"), (equipmentInfo.Grade - 1) % 170 + 1));
			mEquipSprite.spriteName = sb.ToString();
			HDUtil.PerfectRectSetting(mTierSprite, mEquipSprite, 0.2f);
			mEquipSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
			mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityText1"), equipmentInfo.sFixedAbility.Value));
			mSpecialAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipSpecialAbilityText1"), equipmentInfo.sFixedSpecialAbility.Value));
			break;
		case DefineEnum.EquipType.Jacket:
			sb.Remove(0, sb.Length);
			sb.Append("armor");
			// Armor images repeat every 17 grades. For example, Grade 18 maps back to "armor1".
			sb.Append((equipmentInfo.Grade - 1) % 17 + 1);
			mNameLabel.ForceText(string.Format(TextManager.instance.GetText("ArmorName"), (equipmentInfo.Grade - 1) % 17 + 1));
			mEquipSprite.spriteName = sb.ToString();
			HDUtil.PerfectRectSetting(mTierSprite, mEquipSprite, 0.4f);
			mEquipSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityText2"), equipmentInfo.sFixedAbility.Value));
			mSpecialAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipSpecialAbilityText2"), equipmentInfo.sFixedSpecialAbility.Value));
			break;
		case DefineEnum.EquipType.WeaponR:
			sb.Remove(0, sb.Length);
			sb.Append("weapon");
			sb.Append((equipmentInfo.Grade - 1) % 170 + 1);
			mNameLabel.ForceText(string.Format(TextManager.instance.GetText("WeaponName"), (equipmentInfo.Grade - 1) % 170 + 1));
			mEquipSprite.spriteName = sb.ToString();
			HDUtil.PerfectRectSetting(mTierSprite, mEquipSprite, 0.2f);
			mEquipSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
			mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityText3"), equipmentInfo.sFixedAbility.Value));
			mSpecialAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipSpecialAbilityText3"), equipmentInfo.sFixedSpecialAbility.Value));
			break;
		case DefineEnum.EquipType.Head:
			sb.Remove(0, sb.Length);
			sb.Append("head");
			sb.Append((equipmentInfo.Grade - 1) % 17 + 1);
			mNameLabel.ForceText(string.Format(TextManager.instance.GetText("HeadName"), (equipmentInfo.Grade - 1) % 17 + 1));
			mEquipSprite.spriteName = sb.ToString();
			HDUtil.PerfectRectSetting(mTierSprite, mEquipSprite, 0.2f);
			mEquipSprite.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityText4"), equipmentInfo.sFixedAbility.Value));
			mSpecialAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipSpecialAbilityText4"), equipmentInfo.sFixedSpecialAbility.Value));
			break;
		case DefineEnum.EquipType.Knife:
			sb.Remove(0, sb.Length);
			// The knife sprite name is the number alone, repeating every 100 grades.
			sb.Append((equipmentInfo.Grade - 1) % 100 + 1);
			mEquipSprite.spriteName = sb.ToString();
			mNameLabel.ForceText(string.Format(TextManager.instance.GetText("Knife"), (equipmentInfo.Grade - 1) % 100 + 1));
			HDUtil.PerfectRectSetting(mTierSprite, mEquipSprite, 0.2f);
			mEquipSprite.transform.localRotation = Quaternion.Euler(0f, 0f, -45f);
			mAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipAbilityText5"), equipmentInfo.sFixedAbility.Value));
			mSpecialAbilityLabel.ForceText(string.Format(TextManager.instance.GetText("EquipSpecialAbilityText5"), equipmentInfo.sFixedSpecialAbility.Value));
			break;
		}
	}

	/// <summary>
	/// Maps tier values 0–4 to a frame sprite. Any other value leaves the current sprite unchanged.
	/// </summary>
	private void TierSetting(int grade)
	{
		switch (grade)
		{
			case 0:
				mTierSprite.spriteName = "ui_item_31";
				break;
			case 1:
				mTierSprite.spriteName = "ui_item_7";
				break;
			case 2:
				mTierSprite.spriteName = "ui_item_8";
				break;
			case 3:
				mTierSprite.spriteName = "ui_item_9";
				break;
			case 4:
				mTierSprite.spriteName = "ui_item_10";
				break;
		}
	}

	/// <summary>
	/// When there are too few magic stones, nothing happens and no message is shown.
	/// </summary>
	public void ClickChangeAbility()
	{
		if (DM.sMagicStone.Value >= CommonHeader.EquipChangeAbilityCost)
		{
			DM.UseMagicStone(CommonHeader.EquipChangeAbilityCost);
			if (mUseSlotFlag)
			{
				DM.EquipStatReset(DM.vEquipUseStorage[DM.mNowViewEquipment]);
				// The index is irrelevant for the equipped slot, so 0 is passed.
				Setting(0, true);
			}
			else
			{
				DM.EquipStatReset(DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex]);
				Setting(mEquipIndex, false);
			}
		}
	}

	/// <summary>
	/// Equipped items cannot be disassembled. Storage items open EquipDisassamblePopup, which looks
	/// the item up again through DM.mNowViewEquipment and mEquipIndex.
	/// </summary>
	public void ClickDisassamble()
	{
		if (!mUseSlotFlag)
		{
			EquipDisassamblePopup equipDisassamblePopup = PopupManager.instance.CreatePopup<EquipDisassamblePopup>(DefineEnum.PopupType.EquipDisassamblePopup);
			equipDisassamblePopup.Setting(mEquipIndex);
		}
		else
		{
			PopupManager.instance.CreateToast(TextManager.instance.GetText("DoNotDisassambleEquipText"));
		}
	}

	/// <summary>
	/// Only storage items can be equipped. Pressing this for the equipped item does nothing.
	/// </summary>
	public void ClickInstall()
	{
		if (!mUseSlotFlag)
		{
			DM.InstallEquip(DM.mNowViewEquipment, DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex]);
			DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
			ClosePopup();
		}
	}
}
