/*
 * Lets the player choose which equipment tiers to disassemble together with the item being viewed,
 * shows the resulting stone total, and then carries out the disassembly. Setting records the item
 * index, clears the tier checks and sets soloFlag so that this one item is included by its
 * UniqueIndex. If it is the only item of its tier, Setting checks that whole tier instead.
 * StoneCalculate turns the checks and soloFlag into DisassambleCount and DIsassambleEquipCount.
 * Each Click*Check method toggles one tier and recalculates. The two disassemble buttons spend
 * those stored totals, so StoneCalculate must run after every change.
 */
using System.Runtime.CompilerServices;
using DormeBex;
using HDModel;
using HDTextLanguage;
using UnityEngine;

public class EquipDisassamblePopup : PopupBase
{
	/// <summary>
	/// Checked state per tier, indexed 0 to 4. mCheckSprites and GradeLabels are indexed by the
	/// same tier, so each needs at least five entries.
	/// </summary>
	public bool[] mCheckFlag = new bool[5];
	public UISprite[] mCheckSprites;
	public HDLabel[] GradeLabels;
	public HDButton CloseButton;
	public DataManager DM;
	public HDLabel mStoneCountLabel;
	/// <summary>
	/// Stone total from the latest StoneCalculate call. Both disassemble buttons credit this stored
	/// value rather than recomputing it.
	/// </summary>
	private long DisassambleCount;
	/// <summary>
	/// Item count from the latest StoneCalculate call, passed on as the disassembly achievement
	/// increment.
	/// </summary>
	private long DIsassambleEquipCount;
	private int mEquipIndex;
	private bool mUseSlotFlag;
	/// <summary>
	/// While true, the item at mEquipIndex is disassembled on its own by UniqueIndex. Unchecking
	/// that item's tier clears it, and only Setting sets it back.
	/// </summary>
	private bool soloFlag;

	/// <summary>
	/// Must run before Setting, because DM is assigned here. If there is no "BackgroundPanel"
	/// child, Find returns null and the .gameObject access throws.
	/// </summary>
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
	/// Builds a tier's label from that tier's localized template, filled with nowCount and the
	/// total number of items of that tier. A tier outside 0–4 matches no case and returns an empty
	/// string.
	/// </summary>
	private string getCompleteStr(int Tier, int nowCount)
	{
		string str = string.Empty;
		switch (Tier)
		{
			case 4:
				str = string.Format(TextManager.instance.GetText("EquipDisassambleLegendText"), nowCount, DM.GetEquipCountFromGrade(Tier));
				break;
			case 3:
				str = string.Format(TextManager.instance.GetText("EquipDisassambleUniqueText"), nowCount, DM.GetEquipCountFromGrade(Tier));
				break;
			case 2:
				str = string.Format(TextManager.instance.GetText("EquipDisassambleRareText"), nowCount, DM.GetEquipCountFromGrade(Tier));
				break;
			case 1:
				str = string.Format(TextManager.instance.GetText("EquipDisassambleMagicText"), nowCount, DM.GetEquipCountFromGrade(Tier));
				break;
			case 0:
				str = string.Format(TextManager.instance.GetText("EquipDisassambleNormalText"), nowCount, DM.GetEquipCountFromGrade(Tier));
				break;
		}
		return str;
	}

	/// <summary>
	/// Reads the item as DM.vEquipStorage[DM.mNowViewEquipment][index], so index must be valid for
	/// the equipment type currently being viewed.
	/// </summary>
	public void Setting(int index, bool useslotflag = false)
	{
		mEquipIndex = index;
		mUseSlotFlag = useslotflag;
		for (int i = 0; i < mCheckFlag.Length; ++i)
		{
			mCheckFlag[i] = false;
			mCheckSprites[i].spriteName = "ui_item_15";
		}
		soloFlag = true;
		// When this item is the only one of its tier, that whole tier is checked and its label
		// shows the full count. For example, 1 of 1.
		if (DM.GetEquipCountFromGrade(DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier) == 1)
		{
			for (int j = 4; j >= 0; --j)
			{
				if (j == DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier)
				{
					GradeLabels[j].ForceText(getCompleteStr(j, DM.GetEquipCountFromGrade(j)));
					ItemCheck(j, true);
				}
				else
				{
					GradeLabels[j].ForceText(getCompleteStr(j, 0));
					ItemCheck(j, false);
				}
			}
		}
		else
		{
			// Otherwise no tier is checked. The item's own tier label shows a count of 1, which
			// stands for the single item that soloFlag includes.
			for (int k = 4; k >= 0; --k)
			{
				if (k == DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier)
				{
					GradeLabels[k].ForceText(getCompleteStr(k, 1));
				}
				else
				{
					GradeLabels[k].ForceText(getCompleteStr(k, 0));
				}
				ItemCheck(k, false);
			}
		}
		StoneCalculate(true);
	}

	/// <summary>
	/// With startFlag set, adds the single item's value, then adds each checked tier's total. If
	/// the checked tier is the item's own tier, it subtracts the single value again so the item is
	/// not counted twice. For example, an item worth 50 whose tier is checked with a total of 120
	/// gives 50 + 120 − 50 = 120. Without startFlag, only checked tiers are summed.
	/// </summary>
	private void StoneCalculate(bool startFlag)
	{
		DisassambleCount = 0L;
		DIsassambleEquipCount = 0L;
		long num = 0L;
		if (startFlag)
		{
			if (soloFlag)
			{
				long num3 = num + DM.GetDisassambleValue(-1, false, DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].UniqueIndex);
				DIsassambleEquipCount++;
				num = num3;
			}
			DisassambleCount += num;
			for (int i = 0; i < 5; ++i)
			{
				if (mCheckFlag[i])
				{
					DisassambleCount += DM.GetDisassambleValue(i, true, 0);
					if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == i)
					{
						DisassambleCount -= num;
					}
					// The tier's item count is added whole; the single item counted just above is
					// not subtracted from it.
					DIsassambleEquipCount += DM.GetDisassambleCount(i, true, -1);
				}
			}
		}
		else
		{
			for (int j = 0; j < 5; ++j)
			{
				if (mCheckFlag[j])
				{
					DisassambleCount += DM.GetDisassambleValue(j, true, 0);
					DIsassambleEquipCount += DM.GetDisassambleCount(j, true, -1);
				}
			}
		}
		// Applies the costume bonus as a percentage, truncated to int. For example, 120 stones
		// with a stat of 15 give 120 × 15 × 0.01 = 18, so the total becomes 138.
		DisassambleCount += (int)((float)DisassambleCount * DM.GetCostumeStat(DefineEnum.CostumeStatType.SpecialEquipPowder) * 0.01f);
		mStoneCountLabel.ForceText(DisassambleCount.ToString());
	}

	/// <summary>
	/// Sets a tier's check and its sprite together: "ui_item_16" when checked, "ui_item_15" when
	/// not.
	/// </summary>
	private void ItemCheck(int Tier, bool flag)
	{
		mCheckFlag[Tier] = flag;
		if (mCheckFlag[Tier])
		{
			mCheckSprites[Tier].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[Tier].spriteName = "ui_item_15";
		}
	}

	/// <summary>
	/// Toggles the tier-4 check. Tiers with no items cannot be toggled. The label switches between
	/// the full tier count and 0.
	/// </summary>
	public void ClickLegendCheck()
	{
		if (DM.GetEquipCountFromGrade(4) == 0)
		{
			return;
		}
		mCheckFlag[4] = !mCheckFlag[4];
		if (mCheckFlag[4])
		{
			mCheckSprites[4].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[4].spriteName = "ui_item_15";
		}
		if (mCheckFlag[4])
		{
			GradeLabels[4].ForceText(getCompleteStr(4, DM.GetEquipCountFromGrade(4)));
		}
		else
		{
			GradeLabels[4].ForceText(getCompleteStr(4, 0));
		}
		// Unchecking the viewed item's own tier also drops that item from the solo disassembly.
		// Checking the tier again does not restore soloFlag.
		if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == 4 && !mCheckFlag[4])
		{
			soloFlag = false;
		}
		// Recalculates with startFlag false, so the single item's value is left out of the total
		// shown.
		StoneCalculate(false);
	}

	/// <summary>
	/// Works the same way as ClickLegendCheck, for tier 3.
	/// </summary>
	public void ClickUniqueCheck()
	{
		if (DM.GetEquipCountFromGrade(3) == 0)
		{
			return;
		}
		mCheckFlag[3] = !mCheckFlag[3];
		if (mCheckFlag[3])
		{
			mCheckSprites[3].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[3].spriteName = "ui_item_15";
		}
		if (mCheckFlag[3])
		{
			GradeLabels[3].ForceText(getCompleteStr(3, DM.GetEquipCountFromGrade(3)));
		}
		else
		{
			GradeLabels[3].ForceText(getCompleteStr(3, 0));
		}
		if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == 3 && !mCheckFlag[3])
		{
			soloFlag = false;
		}
		StoneCalculate(false);
	}

	/// <summary>
	/// Works the same way as ClickLegendCheck, for tier 2.
	/// </summary>
	public void ClickRareCheck()
	{
		if (DM.GetEquipCountFromGrade(2) == 0)
		{
			return;
		}
		mCheckFlag[2] = !mCheckFlag[2];
		if (mCheckFlag[2])
		{
			mCheckSprites[2].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[2].spriteName = "ui_item_15";
		}
		if (mCheckFlag[2])
		{
			GradeLabels[2].ForceText(getCompleteStr(2, DM.GetEquipCountFromGrade(2)));
		}
		else
		{
			GradeLabels[2].ForceText(getCompleteStr(2, 0));
		}
		if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == 2 && !mCheckFlag[2])
		{
			soloFlag = false;
		}
		StoneCalculate(false);
	}

	/// <summary>
	/// Works the same way as ClickLegendCheck, for tier 1.
	/// </summary>
	public void ClickMagicCheck()
	{
		if (DM.GetEquipCountFromGrade(1) == 0)
		{
			return;
		}
		mCheckFlag[1] = !mCheckFlag[1];
		if (mCheckFlag[1])
		{
			mCheckSprites[1].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[1].spriteName = "ui_item_15";
		}
		if (mCheckFlag[1])
		{
			GradeLabels[1].ForceText(getCompleteStr(1, DM.GetEquipCountFromGrade(1)));
		}
		else
		{
			GradeLabels[1].ForceText(getCompleteStr(1, 0));
		}
		if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == 1 && !mCheckFlag[1])
		{
			soloFlag = false;
		}
		StoneCalculate(false);
	}

	/// <summary>
	/// Works the same way as ClickLegendCheck, for tier 0.
	/// </summary>
	public void ClickNormalCheck()
	{
		if (DM.GetEquipCountFromGrade(0) == 0)
		{
			return;
		}
		mCheckFlag[0] = !mCheckFlag[0];
		if (mCheckFlag[0])
		{
			mCheckSprites[0].spriteName = "ui_item_16";
		}
		else
		{
			mCheckSprites[0].spriteName = "ui_item_15";
		}
		if (mCheckFlag[0])
		{
			GradeLabels[0].ForceText(getCompleteStr(0, DM.GetEquipCountFromGrade(0)));
		}
		else
		{
			GradeLabels[0].ForceText(getCompleteStr(0, 0));
		}
		if (DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].Tier == 0 && !mCheckFlag[0])
		{
			soloFlag = false;
		}
		StoneCalculate(false);
	}

	/// <summary>
	/// Paid variant: spends CommonHeader.EquipDisassambleCost magic stones and doubles the reward.
	/// </summary>
	public void Click2XDisassamble()
	{
		bool flag = false;
		for (int i = 0; i < 5; ++i)
		{
			if (mCheckFlag[i])
			{
				flag = true;
				break;
			}
		}
		// Does nothing when there is neither a checked tier nor a solo item to disassemble.
		if (!flag && !soloFlag)
		{
			return;
		}
		if (DM.sMagicStone.Value >= CommonHeader.EquipDisassambleCost)
		{
			// The single item is removed first, by its UniqueIndex, and then each checked tier is
			// removed in order from 0 to 4.
			if (soloFlag)
			{
				DM.DisassambleEquip(-1, false, DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].UniqueIndex);
			}
			if (mCheckFlag[0])
			{
				DM.DisassambleEquip(0, true);
			}
			if (mCheckFlag[1])
			{
				DM.DisassambleEquip(1, true);
			}
			if (mCheckFlag[2])
			{
				DM.DisassambleEquip(2, true);
			}
			if (mCheckFlag[3])
			{
				DM.DisassambleEquip(3, true);
			}
			if (mCheckFlag[4])
			{
				DM.DisassambleEquip(4, true);
			}
			DM.UseMagicStone(CommonHeader.EquipDisassambleCost);
			// Doubles the total stored by the last StoneCalculate. For example, 138 stones become
			// 276, and that doubled figure is both credited and shown in the toast.
			DisassambleCount *= 2L;
			DM.addEquipStone(DM.mNowViewEquipment, DisassambleCount);
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("EquipDisassambleGetToastText"), DisassambleCount));
			// The long count is cast to int for the achievement call.
			DM.AddAchievementCount(DefineEnum.AchievementType.EquipDisassamble, (int)DIsassambleEquipCount);
			DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
			// The save comes after the stones, achievements and equipment tab have been updated,
			// and the popup closes last.
			DM.SaveDataFile();
			ClosePopup();
		}
		else
		{
			PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"));
		}
	}

	/// <summary>
	/// Free variant of Click2XDisassamble: the same removal order and follow-up steps, with no
	/// stone check and no doubling.
	/// </summary>
	public void ClickDisassamble()
	{
		bool flag = false;
		for (int i = 0; i < 5; ++i)
		{
			if (mCheckFlag[i])
			{
				flag = true;
				break;
			}
		}
		if (!flag && !soloFlag)
		{
			return;
		}
		if (soloFlag)
		{
			DM.DisassambleEquip(-1, false, DM.vEquipStorage[DM.mNowViewEquipment][mEquipIndex].UniqueIndex);
		}
		if (mCheckFlag[0])
		{
			DM.DisassambleEquip(0, true);
		}
		if (mCheckFlag[1])
		{
			DM.DisassambleEquip(1, true);
		}
		if (mCheckFlag[2])
		{
			DM.DisassambleEquip(2, true);
		}
		if (mCheckFlag[3])
		{
			DM.DisassambleEquip(3, true);
		}
		if (mCheckFlag[4])
		{
			DM.DisassambleEquip(4, true);
		}
		DM.addEquipStone(DM.mNowViewEquipment, DisassambleCount);
		PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("EquipDisassambleGetToastText"), DisassambleCount));
		DM.AddAchievementCount(DefineEnum.AchievementType.EquipDisassamble, (int)DIsassambleEquipCount);
		DM.GM.mEquipTabObject.Refresh(DM.mNowViewEquipment);
		DM.SaveDataFile();
		ClosePopup();
	}
}
