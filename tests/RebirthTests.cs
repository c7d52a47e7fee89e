// Rebirth: the revival tab (RevivalTabScript, RevivalCellObject), RebornPopup, the rebirth store (SubTabRebirth, RebirthCell).
using DefineEnum;
using Xunit;

public class RebirthTests
{
	static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

	/// The wave the player reached, set as the game's warp coupon (Web_Coupon WarpN) sets it.
	static DataManager AtWave(int wave)
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		// One chained assignment puts the same wave into the best wave, the high revival wave and
		// the current wave.
		dm.sBestWave.Value = dm.mHighRevivalWave = dm.nNowWave.Value = wave;
		return dm;
	}

	[Fact]
	public void RebirthAtWave150ThenSpendThePointsAndVisitTheStore()
	{
		DataManager dm = AtWave(150);
		// The added gold pays for one Att upgrade, so the rebirth can be seen to reset that level
		// to 1.
		dm.StoreAndAchievAddGold(100000);
		Game.Run("tap GameMain.ClickCharacterStatButton", "tap CharacterCellObject[0].ClickUpgrade");
		// Wave 150 is worth 31 points, the same sum ConquerorPointCal gives as 10 + 1 + 3 + 4 + 6
		// + 7 in the last test.
		Assert.Contains("/mPointLabel: 31", Game.Run("tap GameMain.ClickRevivalTabButton", "tap RevivalTabScript.ClickReborn", "wait 2", "show"));
		string screen = Game.Run("tap RebornPopup.ClickNormalRebornButton", "wait 7", "show");

		Assert.Equal(1, dm.nNowWave.Value);
		Assert.True(dm.sGold.Value < 1000);
		Assert.Equal(1, dm.vHeroLevel[HeroStatType.Att].Value);
		Assert.Equal(31, dm.sRebirthPoint.Value);
		Assert.Equal(1, dm.mRevivalCount);
		Assert.Null(Game.Find<RebornPopup>());
		Assert.Contains("mRevivalTabObject/ConquerorPointLabel: 31", screen);
		Assert.Equal(31, dm.mMyRankingInfo.vScoreList[RankingType.Rebirth]);
		int rank = dm.mMyRankingInfo.vNowRankingList[RankingType.Rebirth];	// the server's answer
		Assert.True(rank > 0);

		screen = Game.Run("tap RevivalCellObject[0].ClickUnlock", "tap RevivalCellObject[0].ClickLevelup", "show");
		// 31 points minus 10 for the unlock and 10 for the level-up leaves 11, as the label shows.
		Assert.Equal(31 - 10 - 10, dm.sRebirthPoint.Value);
		Assert.Equal(2, dm.GetConquerorLevel(ConquerorType.VoodooPriests));
		Assert.Contains("mRevivalTabObject/mScrollGrid/vCellList0/LevelLabel: Lv.2", screen);
		Assert.Contains("mRevivalTabObject/ConquerorPointLabel: 11", screen);
		// The rank line shows the server rank and, in red color markup, the same number as the
		// amount risen.
		Assert.Contains("Rank " + rank + " [FF0000]▲" + rank + "[-]", Game.Run("tap RevivalTabScript.ClickReborn", "wait 2", "show"));

		screen = Game.Run("tap RebornPopup.ClickOKButton", "wait 2", "tap GameMain.ClickRevivalButton", "tap GameMain.ClickStoreButton",
			"tap StoreTabScript.ClickStore4", "tap RebirthCell[1].ClickInfo", "wait 2", "show");
		Assert.Contains("mSubTabRebirth/mScrollGrid/vCellList1/ProductTitleLabel: Summoner", screen);
		Assert.Equal(ConquerorType.Summoner, dm.mBuyConquerorType);
		Assert.Contains("MultiCostLabel0: $", screen);
	}

	[Fact]
	public void RebornRefusesBelowWave100AndADoubleRewardWithoutMagicStones()
	{
		DataManager dm = AtWave(99);
		// At wave 99 the normal rebirth is refused with ConquerorWaveLackText. The 6 s wait shows
		// the wave and revival count stay unchanged.
		string screen = Game.Run("tap GameMain.ClickRevivalTabButton", "tap RevivalTabScript.ClickReborn", "wait 2", "tap RebornPopup.ClickNormalRebornButton", "wait 0.2", "show");
		Assert.Contains(Text("ConquerorWaveLackText"), screen);
		Game.Run("wait 6");
		Assert.Equal(99, dm.nNowWave.Value);
		Assert.Equal(0, dm.mRevivalCount);

		Game.Run("tap RebornPopup.ClickOKButton", "wait 2");
		dm.nNowWave.Value = 200;
		int pets = dm.vPetStorage[PetType.Grounder].Count + dm.vPetStorage[PetType.Flyer].Count;
		// At wave 200 with too few magic stones, the super rebirth is refused with MagicStoneLack
		// and the wave stays at 200.
		screen = Game.Run("tap RevivalTabScript.ClickReborn", "wait 2", "tap RebornPopup.ClickSuperRebornButton", "wait 0.2", "show");
		Assert.Contains(Text("MagicStoneLack"), screen);
		Game.Run("wait 6");
		Assert.Equal(200, dm.nNowWave.Value);

		dm.sMagicStone.Value = 250;
		// 250 stones fall to 50, so this rebirth costs 200. It pays twice ConquerorPointCal(200),
		// records 200 as the high revival wave and adds one pet.
		Game.Run("tap RebornPopup.ClickSuperRebornButton", "wait 6");
		Assert.Equal(50, dm.sMagicStone.Value);
		Assert.Equal(2 * dm.ConquerorPointCal(200), dm.sRebirthPoint.Value);
		Assert.Equal(200, dm.mHighRevivalWave);
		Assert.Equal(1, dm.nNowWave.Value);
		Assert.Equal(pets + 1, dm.vPetStorage[PetType.Grounder].Count + dm.vPetStorage[PetType.Flyer].Count);
	}

	[Fact]
	public void SpendingIsRefusedUntilThePointsAndLevelsCoverIt()
	{
		DataManager dm = AtWave(1);
		// With no points at wave 1, neither the unlock nor the level-up goes through, and the
		// priest stays locked at level 0.
		string screen = Game.Run("tap GameMain.ClickRevivalTabButton", "tap RevivalCellObject[0].ClickUnlock", "tap RevivalCellObject[0].ClickLevelup", "wait 0.2", "show");
		Assert.Contains(Text("Common_RebirthStoneLack"), screen);
		Assert.False(dm.GetConquerorisOpened(ConquerorType.VoodooPriests));
		Assert.Equal(0, dm.GetConquerorLevel(ConquerorType.VoodooPriests));

		dm.addRebirthPoint(500);
		// With 500 points but the priest not yet at Lv.5, the Summoner stays locked.
		Game.Run("tap RevivalCellObject[1].ClickUnlock");	// needs the Voodoo priest at Lv.5
		Assert.False(dm.GetConquerorisOpened(ConquerorType.Summoner));
		Game.Run("tap RevivalCellObject[0].ClickUnlock", "tap RevivalCellObject[0].ClickLevelup", "tap RevivalCellObject[0].ClickLevelup",
			"tap RevivalCellObject[0].ClickLevelup", "tap RevivalCellObject[0].ClickLevelup", "tap RevivalCellObject[1].ClickUnlock");
		// Traced: the unlock costs 10, levels 2 to 5 cost 10, 11, 14 and 18, and the Summoner
		// unlock costs 20, leaving 417.
		Assert.Equal(500 - 10 - (10 + 11 + 14 + 18) - 20, dm.sRebirthPoint.Value);
		Assert.True(dm.GetConquerorisOpened(ConquerorType.Summoner));
		// vConquerorOrderList holds the type numbers in the order they were unlocked.
		Assert.Equal(new[] { 0, 1 }, dm.vConquerorOrderList.ToArray());

		screen = Game.Run("tap RevivalCellObject[0].ClickUpgradeGrade", "wait 2", "tap EvolutionPopup.ClickBuyEvolution", "wait 0.2", "show");
		Assert.Contains(Text("ConquerorHeroLevelLack"), screen);
		// The evolution fails with ConquerorHeroLevelLack until ConquerorUpgrade(…, 5) is called.
		// It then costs 100 points, and the ability becomes 5 × 1.9 × 1.2 = 11.4, compared to 3
		// digits.
		dm.ConquerorUpgrade(ConquerorType.VoodooPriests, 5);
		long points = dm.sRebirthPoint.Value;
		Game.Run("tap EvolutionPopup.ClickBuyEvolution");
		Assert.Equal(points - 100, dm.sRebirthPoint.Value);
		Assert.Equal(1, dm.GetConquerorData(ConquerorType.VoodooPriests).nConquerorEvolutionLevel);
		Assert.Equal(5 * 1.9f * 1.2f, dm.GetConquerorAbility(ConquerorType.VoodooPriests), 3);
	}

	[Fact]
	public void PointsGrowEveryTenWavesFromWave100AndTheKnightAddsItsShare()
	{
		DataManager dm = AtWave(1);
		// Below 100 no points are given. From wave 100 each ten waves add a step: 109 gives 10 and
		// 150 gives 31.
		Assert.Equal(0, dm.ConquerorPointCal(99));
		Assert.Equal(10, dm.ConquerorPointCal(109));
		Assert.Equal(10 + 1 + 3 + 4 + 6 + 7, dm.ConquerorPointCal(150));

		dm.SetConquerorUnlock(ConquerorType.Knights);	// +10%
		// The Knights' +10% turns 31 into 34.1, kept as 34. It also applies to addRebirthPoint,
		// where 100 becomes 110 in both the current and the accumulated points.
		Assert.Equal(34, dm.ConquerorPointCal(150));
		dm.addRebirthPoint(100);
		Assert.Equal(110, dm.sRebirthPoint.Value);
		Assert.Equal(110, dm.sAccConquerorPoint.Value);
	}
}
