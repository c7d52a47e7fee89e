// Pets: the pet tab (kinds, grid, level-up with pet stones, room), a cell (install, lock, release, info),
// PetInfoPopup and PetDisassamblePopup, and the installed pet beside the hero. Pet.txt: every row has
// ability 5-10 (+1-2 a grade), release 10 (+2 a grade), level-up 10 (+5 a grade, +5% a level), +10% ability a level.
using DefineEnum;
using DefineStruct;
using Xunit;

public class PetsTests
{
	static DataManager DM { get { return DataManager.instance; } }

	static string Text(string key)
	{
		return HDTextLanguage.TextManager.instance.GetText(key);
	}

	static PetInfo Used(PetType type)
	{
		return DM.vPetUseStorage[type];
	}

	[Fact]
	public void PlayerReleasesAPetLevelsUpAndInstallsAnother()
	{
		Game.EnterGame();
		PetInfo kept = DM.AddPet(PetType.Grounder, 3);
		// Storage holds these three. The pet installed at start is outside storage, which is why
		// the counts are 1/20 and 2/20.
		DM.AddPet(PetType.Grounder, 5);
		DM.AddPet(PetType.Flyer, 2);
		int keptId = kept.UniqueIndex, startId = Used(PetType.Grounder).UniqueIndex;
		Assert.Contains("mPetTabObject/mPetBottomSizeCountLabel: 1/20", Game.Run("tap GameMain.ClickPetButton", "tap PetTabScript.ClickPetType2", "show"));
		Assert.Contains("mPetTabObject/mPetBottomSizeCountLabel: 2/20", Game.Run("tap PetTabScript.ClickPetType1", "show"));
		Assert.Equal(5, DM.vPetStorage[PetType.Grounder][0].Grade);	// sorted by grade

		// The grade-5 pet is first after sorting, so it is the one released. The grade-3 pet
		// stays.
		string popup = Game.Run("tap PetCell[0].ClickDisassambel", "show");
		Assert.Contains(string.Format(Text("PetDisassambleCommenText"), 28), popup);
		Game.Run("tap PetDisassamblePopup.ClickDisassamble", "wait 2");
		Assert.Equal(28, DM.sPetStone[PetType.Grounder].Value);
		Assert.Equal(keptId, Assert.Single(DM.vPetStorage[PetType.Grounder]).UniqueIndex);

		// Levels up the installed pet from 0 to 1 for 28 - 18 = 10 stones.
		Game.Run("tap PetTabScript.ClickLevelUp");
		Assert.Equal(1, Used(PetType.Grounder).sLevel.Value);
		Assert.Equal(18, DM.sPetStone[PetType.Grounder].Value);

		// Installing the kept pet swaps it in. The old installed pet goes back to storage with its
		// level 1.
		Game.Run("tap PetCell[0].ClickInfomation", "tap PetInfoPopup.ClickInstall", "wait 2");
		Assert.Equal(keptId, Used(PetType.Grounder).UniqueIndex);
		PetInfo old = Assert.Single(DM.vPetStorage[PetType.Grounder]);
		Assert.Equal(startId, old.UniqueIndex);
		Assert.Equal(1, old.sLevel.Value);
		// The hero's pet animation is the asset "petg" plus the sprite index for Grounder, and
		// "petf" for Flyer below.
		Assert.Equal("petg" + Used(PetType.Grounder).nSpriteIndex, Game.Find<GameMain>().AttackerFairyAnimation.skeletonDataAsset.name);
		Assert.Null(Game.Find<PetInfoPopup>());
	}

	[Fact]
	public void LevelUpCostGrowsWithGradeAndLevelAndRaisesTheHerosStat()
	{
		Game.EnterGame();
		PetInfo pet = DM.AddPet(PetType.Flyer, 3);
		// Sets the ability to Hp with base 10 so the level bonus shows in the hero's Hp. Hp is
		// read after install, so the rise below comes from the levels.
		pet.eAbilityType = PetAbilityType.Hp;
		pet.sSpecialAbility.Value = 10;
		Game.Run("tap GameMain.ClickPetButton", "tap PetTabScript.ClickPetType2", "tap PetCell[0].ClickInstall");
		Assert.Equal("petf" + Used(PetType.Flyer).nSpriteIndex, Game.Find<GameMain>().HealerFairyAnimation.skeletonDataAsset.name);
		long hp = DM.GetStatLongValue(HeroStatType.Hp);

		DM.addPetStone(PetType.Flyer, 20 + 21);	// grade 3: 10 + 2 * 5, then +5% of it (rounded up) at level 1
		// The third tap finds no stones left and shows PetPointLackText.
		Game.Run("tap PetTabScript.ClickLevelUp", "tap PetTabScript.ClickLevelUp", "tap PetTabScript.ClickLevelUp");
		Assert.Equal(2, Used(PetType.Flyer).sLevel.Value);
		Assert.Equal(0, DM.sPetStone[PetType.Flyer].Value);
		Assert.Equal(41, DM.sPetStone[PetType.Flyer].Used);
		// 10 + 10% a level over 2 levels = 12. Used counts all stones spent: 20 + 21 = 41.
		Assert.Equal(12f, Used(PetType.Flyer).sFixedSpecialAbility.Value);
		Assert.True(DM.GetStatLongValue(HeroStatType.Hp) > hp);
		Assert.Contains(Text("PetPointLackText"), Game.Run("show"));
	}

	[Fact]
	public void ALockedOrInstalledPetIsNotReleasedAndDoubleReleaseCostsMagicStones()
	{
		Game.EnterGame();
		DM.AddPet(PetType.Grounder, 12);
		// A locked pet opens no release popup.
		Game.Run("tap GameMain.ClickPetButton", "tap PetCell[0].ClickLock", "tap PetCell[0].ClickDisassambel");
		Assert.Null(Game.Find<PetDisassamblePopup>());
		Assert.Contains(Text("PetLockText"), Game.Run("show"));

		Game.Run("tap PetCell[0].ClickLock", "tap PetCell[0].ClickDisassambel", "tap PetDisassamblePopup.Click2XDisassamble");
		Assert.Single(DM.vPetStorage[PetType.Grounder]);
		Assert.Contains(Text("MagicStoneLack"), Game.Run("show"));
		// Exactly the cost, so the balance must reach 0.
		DM.sMagicStone.Value = CommonHeader.PetDisassambleCost;
		Game.Run("tap PetDisassamblePopup.Click2XDisassamble", "wait 2");
		Assert.Empty(DM.vPetStorage[PetType.Grounder]);
		Assert.Equal(2 * (10 + 2 * 11), DM.sPetStone[PetType.Grounder].Value);	// grade 10 and up: +2 a grade past 1
		Assert.Equal(0, DM.sMagicStone.Value);

		// The installed pet cannot be released, even from its own info popup.
		Game.Run("tap PetTabScript.ClickInfomation", "tap PetInfoPopup.ClickDisassamble");
		Assert.Null(Game.Find<PetDisassamblePopup>());
		Assert.Contains(Text("DoNotDisassamblePetText"), Game.Run("show"));
		Assert.NotEqual(-1, Used(PetType.Grounder).UniqueIndex);
	}

	[Fact]
	public void RoomGrowsByFiveForMagicStonesUpToItsMax()
	{
		Game.EnterGame();
		Game.Run("tap GameMain.ClickPetButton", "tap PetTabScript.ClickInventoryPlus", "tap SelectPopup.ClickYesButton");
		// Without stones, the room stays 20.
		Assert.Equal(20, DM.vPetStorageSize[PetType.Grounder]);
		Assert.Contains(Text("MagicStoneLack"), Game.Run("show"));

		Game.Run("tap SelectPopup.ClickNoButton", "wait 2");
		DM.sMagicStone.Value = CommonHeader.mPetStorageSizeUpCost;
		Game.Run("tap PetTabScript.ClickInventoryPlus", "tap SelectPopup.ClickYesButton", "wait 2");
		// The room grows by 5 for Grounder only. Flyer keeps its own size.
		Assert.Equal(25, DM.vPetStorageSize[PetType.Grounder]);
		Assert.Equal(20, DM.vPetStorageSize[PetType.Flyer]);
		Assert.Equal(0, DM.sMagicStone.Value);

		// At the max, the plus button shows a message instead of asking to buy.
		DM.vPetStorageSize[PetType.Grounder] = CommonHeader.mPetStorageMaxSize;
		Game.Run("tap PetTabScript.ClickInventoryPlus");
		Assert.Null(Game.Find<SelectPopup>());
		Assert.Contains(Text("InventoryPlusIsMaxText"), Game.Run("show"));
	}
}
