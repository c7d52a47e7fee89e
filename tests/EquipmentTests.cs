// The equipment tab: drops landing, install, lock, disassembly by grade, level up, compare and the inventory's room.
using System.Linq;
using DefineEnum;
using DefineStruct;
using UnityEngine;
using Xunit;

public class EquipmentTests
{
	static DataManager DM { get { return DataManager.instance; } }

	/// <summary>
	/// Joins every line of the dump that mentions ToastPopup. A Contains check therefore matches
	/// any toast currently on screen, not only the latest one.
	/// </summary>
	static string Toast() { return string.Concat(Game.Run("show").Split('\n').Where(l => l.Contains("ToastPopup"))); }

	/// <summary>
	/// Each call spawns one item a unit to the hero's right. The three-second wait lets the items
	/// land in the inventory before callers count them.
	/// </summary>
	static void Drop(int count)
	{
		for (int i = 0; i < count; i++)
			DM.CreateEqiup(DM.mHeroObject.transform.position + new Vector3(1, 0, 0)); // what a dying monster calls
		Game.Run("wait 3");
	}

	/// <summary>
	/// Sets the level after creation, so callers get a level-0 item unless they ask for another
	/// level.
	/// </summary>
	static EquipmentInfo Add(EquipType type, int grade, int tier, int level = 0)
	{
		EquipmentInfo info = DM.AddEquipment(type, grade, tier);
		info.sLevel.Value = level;
		return info;
	}

	[Fact]
	public void DroppedItemsAreInstalledLockedAndDisassembled()
	{
		Game.EnterGame();
		// Sums the stored lists of types 0 to 4 as a baseline before the drops.
		int before = Enumerable.Range(0, 5).Sum(t => DM.vEquipStorage[(EquipType)t].Count);
		Drop(5); // the flying pool holds 5
		Drop(1);
		Assert.Equal(before + 6, Enumerable.Range(0, 5).Sum(t => DM.vEquipStorage[(EquipType)t].Count));
		// Picks the first type with at least two items, so one can be locked and another
		// disassembled.
		EquipType type = Enumerable.Range(0, 5).Select(t => (EquipType)t).First(t => DM.vEquipStorage[t].Count >= 2);
		int count = DM.vEquipStorage[type].Count;
		// The type tab's method name is the type index plus one; for example, type 0 taps
		// ClickEquipType1.
		Game.Run("tap GameMain.ClickEquipmentButton", "tap EquipCharacterScript.ClickEquipType" + ((int)type + 1), "wait 0.5");
		// The bottom label shows the stored count against the size of 20.
		Assert.Contains("mEquipBottomSizeCountLabel: " + count + "/20", Game.Run("show"));

		int picked = DM.vEquipStorage[type][0].UniqueIndex;
		Game.Run("tap EquipCell[0].ClickInfomation", "wait 1", "tap EquipInfoPopup.ClickInstall", "wait 2");
		Assert.Equal(picked, DM.vEquipUseStorage[type].UniqueIndex);
		// Installing swaps items: the chosen item leaves storage and the one that was in use takes
		// its place, so the count does not change.
		Assert.Equal(count, DM.vEquipStorage[type].Count);

		int locked = DM.vEquipStorage[type][0].UniqueIndex;
		// After the swap, cell 0 holds another item. Locking it and then disassembling must only
		// show the lock toast.
		Game.Run("tap EquipCell[0].ClickLock", "tap EquipCell[0].ClickDisassambel", "wait 0.5");
		Assert.Contains("This equipment is locked.", Toast());
		Game.Run("tap EquipCell[1].ClickDisassambel", "wait 1");
		// The powder shown in the popup is read before confirming. The test expects the type's
		// powder to start at zero, so the total must equal it afterwards.
		long powder = long.Parse(Game.Find<EquipDisassamblePopup>().mStoneCountLabel.text);
		Game.Run("tap EquipDisassamblePopup.ClickDisassamble", "wait 1");
		Assert.Equal(count - 1, DM.vEquipStorage[type].Count);
		Assert.Contains(DM.vEquipStorage[type], e => e.UniqueIndex == locked);
		Assert.Equal(powder, DM.sEquipStone[type].Value);
		Assert.Contains("Got " + powder + " equipment powder.", Toast());
	}

	[Fact]
	public void DisassemblyByGradeTakesUnlockedItemsOnly()
	{
		Game.EnterGame();
		EquipmentInfo a = Add(EquipType.WeaponL, 1, 0);
		EquipmentInfo locked = Add(EquipType.WeaponL, 3, 0);
		Add(EquipType.WeaponL, 1, 2);
		Add(EquipType.WeaponL, 2, 0, 1);
		Game.Run("tap GameMain.ClickEquipmentButton", "wait 0.5"); // sorted: grade 3, 2, 1 rare, 1 normal
		Game.Run("tap EquipCell[0].ClickLock", "tap EquipCell[0].ClickDisassambel", "wait 0.5");
		Assert.True(locked.Lock);
		Assert.Null(Game.Find<EquipDisassamblePopup>());

		// Cell 3 is the grade-1 normal item, which is the last in the sort order.
		Game.Run("tap EquipCell[3].ClickDisassambel", "wait 1");
		EquipDisassamblePopup popup = Game.Find<EquipDisassamblePopup>();
		Assert.Equal("Normal 1/2", popup.GradeLabels[0].text);
		Assert.Equal("10", popup.mStoneCountLabel.text); // the one item: 10
		Game.Run("tap EquipDisassamblePopup.ClickNormalCheck", "tap EquipDisassamblePopup.ClickLegendCheck");
		Assert.Equal("34", popup.mStoneCountLabel.text); // + grade 2: 10 + 2, and 80% of the 15 powder its level took
		Game.Run("tap EquipDisassamblePopup.ClickRareCheck");
		Assert.Equal("64", popup.mStoneCountLabel.text); // + rare: 30
		// The total of 64 is 10 + 24 + 30. All three unlocked items go, and only the locked item
		// stays.
		Game.Run("tap EquipDisassamblePopup.ClickDisassamble", "wait 1");
		Assert.Equal(new[] { locked }, DM.vEquipStorage[EquipType.WeaponL]);
		Assert.Equal(64, DM.sEquipStone[EquipType.WeaponL].Value);
		Assert.DoesNotContain(DM.vEquipStorage[EquipType.WeaponL], e => e == a);
	}

	[Fact]
	public void DoubleDisassemblyCostsMagicStones()
	{
		Game.EnterGame();
		EquipmentInfo item = Add(EquipType.WeaponL, 1, 1);
		Game.Run("tap GameMain.ClickEquipmentButton", "wait 0.5", "tap EquipCell[0].ClickDisassambel", "wait 1");
		// With no magic stones, the double disassembly refuses and the item stays.
		Game.Run("tap EquipDisassamblePopup.Click2XDisassamble", "wait 0.5");
		Assert.Contains("Not enough magic stones.", Toast());
		Assert.Contains(item, DM.vEquipStorage[EquipType.WeaponL]);

		DM.sMagicStone.Value = 20;
		Game.Run("tap EquipDisassamblePopup.ClickMagicCheck", "tap EquipDisassamblePopup.Click2XDisassamble"); // nothing chosen
		Assert.Equal(20, DM.sMagicStone.Value);
		Game.Run("tap EquipDisassamblePopup.ClickMagicCheck", "tap EquipDisassamblePopup.Click2XDisassamble", "wait 1");
		Assert.Empty(DM.vEquipStorage[EquipType.WeaponL]);
		// The double yield is 40 powder for this item, and it takes all 20 stones.
		Assert.Equal(40, DM.sEquipStone[EquipType.WeaponL].Value);
		Assert.Equal(0, DM.sMagicStone.Value);

		// The info popup opened from the character script shows the installed item, which cannot
		// be dismantled, so no disassembly popup opens.
		Game.Run("wait 2", "tap EquipCharacterScript.ClickInfomation", "wait 1", "tap EquipInfoPopup.ClickDisassamble", "tap EquipInfoPopup.ClickInstall");
		Assert.Contains("This equipment can't be dismantled.", Toast());
		Assert.Null(Game.Find<EquipDisassamblePopup>());
	}

	[Fact]
	public void InventoryGrowsToItsMaxAndAFullOneRefusesDrops()
	{
		Game.EnterGame();
		DM.sMagicStone.Value = 150;
		// One expansion costs 100 of the 150 stones and grows the size from 20 to 25.
		Game.Run("tap GameMain.ClickEquipmentButton", "tap EquipCharacterScript.ClickInventoryPlus", "wait 1", "tap SelectPopup.ClickYesButton", "wait 2");
		Assert.Equal(25, DM.vEquipStorageSize[EquipType.WeaponL]);
		Assert.Equal(50, DM.sMagicStone.Value);
		// The 50 stones left are not enough for a second expansion, so the size stays at 25.
		Game.Run("tap EquipCharacterScript.ClickInventoryPlus", "wait 1", "tap SelectPopup.ClickYesButton", "wait 0.5");
		Assert.Contains("Not enough magic stones.", Toast());
		Assert.Equal(25, DM.vEquipStorageSize[EquipType.WeaponL]);

		Game.Run("tap SelectPopup.ClickNoButton", "wait 2");
		// At the maximum size, the plus button only shows a toast and opens no SelectPopup.
		DM.vEquipStorageSize[EquipType.WeaponL] = CommonHeader.mEquipStorageMaxSize;
		Game.Run("tap EquipCharacterScript.ClickInventoryPlus", "wait 0.5");
		Assert.Contains("Inventory is already at max size.", Toast());
		Assert.Null(Game.Find<SelectPopup>());

		// Each type's size is set to its current count, so every inventory is full. The full
		// marker is hidden first so the test can see the drop turn it back on.
		for (int t = 0; t < 5; t++)
			DM.vEquipStorageSize[(EquipType)t] = DM.vEquipStorage[(EquipType)t].Count;
		DM.GM.BSMEquipBoxFullObject.SetActive(false);
		Drop(2);
		Assert.Contains("Equipment inventory is full.", Toast());
		// A fresh game stores no items, so the sizes are zero and both drops are refused.
		Assert.Equal(0, Enumerable.Range(0, 5).Sum(t => DM.vEquipStorage[(EquipType)t].Count));
		Assert.True(DM.GM.BSMEquipBoxFullObject.activeSelf);
	}

	[Fact]
	public void InstallLevelUpAndCompareChangeTheHero()
	{
		Game.EnterGame();
		Add(EquipType.WeaponL, 7, 0);
		int oldItem = DM.vEquipUseStorage[EquipType.WeaponL].UniqueIndex;
		long att = DM.GetStatLongValue(HeroStatType.Att);
		// The grade-7 item is the first cell, and installing it replaces the starting weapon.
		Game.Run("tap GameMain.ClickEquipmentButton", "wait 0.5", "tap EquipCell[0].ClickInstall", "wait 0.5");
		EquipmentInfo used = DM.vEquipUseStorage[EquipType.WeaponL];
		Assert.Equal(7, used.Grade);
		// The Spine attachment on slot weapon1 is named after the installed grade.
		Assert.Equal("weapon7", DM.mHeroObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FindSlot("weapon1").Attachment.Name);
		Assert.True(DM.GetStatLongValue(HeroStatType.Att) > att);
		Assert.Equal(oldItem, DM.vEquipStorage[EquipType.WeaponL][0].UniqueIndex);

		DM.sEquipStone[EquipType.WeaponL].Value = 39; // grade 7: 10 + 6 * 5
		Game.Run("tap EquipCharacterScript.ClickLevelUp", "wait 0.5");
		Assert.Contains("Not enough equipment powder.", Toast());
		DM.sEquipStone[EquipType.WeaponL].Value = 40;
		// At 40 powder the level-up succeeds and uses all of it.
		Game.Run("tap EquipCharacterScript.ClickLevelUp");
		Assert.Equal(1, used.sLevel.Value);
		Assert.Equal(0, DM.sEquipStone[EquipType.WeaponL].Value);
		used.sLevel.Value = CommonHeader.EquipLimitLv;
		Game.Run("tap EquipCharacterScript.ClickLevelUp", "wait 0.5");
		Assert.Contains("Already at max level.", Toast());

		// While compare is pressed, the first cell shows the stored item's ability at the level
		// cap. Releasing it brings back the item's current fixed ability.
		Game.Run("tap CompareButtonScript.OnPress True");
		EquipmentInfo cell = DM.vEquipStorage[EquipType.WeaponL][0];
		Assert.Equal("Attack +" + DM.GetEquipAbilityFromLv(cell, CommonHeader.EquipLimitLv), DM.GM.mEquipTabObject.vCellList[0].mAbilityLabel.text);
		Game.Run("tap CompareButtonScript.OnPress False");
		Assert.Equal("Attack +" + cell.sFixedAbility.Value, DM.GM.mEquipTabObject.vCellList[0].mAbilityLabel.text);

		Add(EquipType.WeaponR, 20, 0);
		// Tab 3 is WeaponR, index 2 plus one, so its grade-20 item's sprite is checked.
		Game.Run("tap EquipCharacterScript.ClickEquipType3", "tap EquipCell[0].ClickInfomation", "wait 1");
		Assert.Equal("weapon20", Game.Find<EquipInfoPopup>().mEquipSprite.spriteName);
	}

	[Fact]
	public void SlotsOfFortyItemsAndPetsSortShowTheirRowsAndDisassemble()
	{
		Game.EnterGame();
		// Sizes of 40 let all forty equipment items and forty pets fit.
		DM.vEquipStorageSize[EquipType.WeaponL] = DM.vPetStorageSize[PetType.Grounder] = 40;
		for (int i = 0; i < 40; i++)	// abilities 10..29 twice over: List.Sort throws on this order if the comparison never answers 1
		{
			EquipmentInfo item = Add(EquipType.WeaponL, 1, 0);
			item.sAbility.Value = 10 + i % 20;
			DM.EquipStatRefresh(item);
			PetInfo pet = DM.AddPet(PetType.Grounder, 1);
			pet.sSpecialAbility.Value = 10 + i % 20;
			DM.PetStatRefresh(pet);
		}
		Game.Run("tap GameMain.ClickEquipmentButton", "wait 0.5");
		long[] abilities = DM.vEquipStorage[EquipType.WeaponL].Select(e => e.sFixedAbility.Value).ToArray();
		// Stored equipment must come out in descending ability order, so the first cell shows the
		// highest ability, 29.
		Assert.Equal(abilities.OrderByDescending(a => a), abilities);
		Assert.Equal("Attack +29", DM.GM.mEquipTabObject.vCellList[0].mAbilityLabel.text);
		// Disassembling the top cell removes one item and adds powder to that type.
		Game.Run("tap EquipCell[0].ClickDisassambel", "wait 1", "tap EquipDisassamblePopup.ClickDisassamble", "wait 2");
		Assert.Equal(39, DM.vEquipStorage[EquipType.WeaponL].Count);
		Assert.True(DM.sEquipStone[EquipType.WeaponL].Value > 0);
		Assert.Null(Game.Find<EquipDisassamblePopup>());

		Game.Run("tap GameMain.ClickPetButton", "wait 0.5");
		float[] specials = DM.vPetStorage[PetType.Grounder].Select(p => p.sFixedSpecialAbility.Value).ToArray();
		// Pets must also sort in descending special ability before one is disassembled from the
		// first cell.
		Assert.Equal(specials.OrderByDescending(a => a), specials);
		Assert.NotNull(Game.Find<PetCell>());
		Game.Run("tap PetCell[0].ClickDisassambel", "tap PetDisassamblePopup.ClickDisassamble", "wait 2");
		Assert.Equal(39, DM.vPetStorage[PetType.Grounder].Count);
		Assert.True(DM.sPetStone[PetType.Grounder].Value > 0);
	}
}
