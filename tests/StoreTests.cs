// The store: its tabs (items, magic stones, packages, costumes, black market, rebirth heroes) and StoreManager giving
// what was paid for; the billing stand-in answers unpaid unless a test sets it to pay.
using DefineEnum;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// DataManager.instance is re-read on every use, because each Game.Start makes a new instance.
	/// </summary>
	static DataManager DM { get { return DataManager.instance; } }

	static string Toast(string screen)
	{
		int at = screen.LastIndexOf("ToastPopup(Clone)/TextLabel: ");
		// 29 is the length of the marker. LastIndexOf picks the newest toast, null means no toast,
		// and the text ends at the line break.
		return at < 0 ? null : screen.Substring(at + 29).Split('\n')[0];
	}

	static string Text(string key)
	{
		return HDTextLanguage.TextManager.instance.GetText(key);
	}

	[Fact]
	public void BuyTwoThingsWithMagicStonesAndOneWithMoneyAnsweredUnpaid()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickMailBox", "wait 1", "tap MailPopup.ClickGetAll", "wait 1", "tap MailPopup.ClosePopup");
		// Collecting all the mail gives a new player 100 magic stones.
		Assert.Equal(100, DM.sMagicStone.Value);
		long tickets = DM.sBossTicket.Value;

		string screen = Game.Run("tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2", "tap ItemStoreCell[0].ClickBuy",
			"tap ItemStoreCell[2].ClickBuy", "wait 0.2", "show");
		// Item 0 costs 10 and item 2 costs 30 (see the price test below), so 100 - 10 - 30 = 60.
		Assert.Equal(60, DM.sMagicStone.Value);
		// The auto-skill buff lasts 1800 s; the lower bound allows for time passing during the
		// run.
		Assert.InRange(DM.vBuffData[StoreBuffType.AutoSkill].longTime, 1790, 1800);
		Assert.Equal(tickets + 1, DM.sBossTicket.Value);
		Assert.Contains("GameScene/mMagicStoneLabel: 60", screen);
		Assert.Equal(string.Format(Text("ItemStoreBossTicketText"), 1), Toast(screen));

		Game.Run("tap StoreTabScript.ClickStore1", "tap MagicStoneCell[3].ClickBuy", "wait 1");
		Assert.Equal(60, DM.sMagicStone.Value);
		Assert.Equal(0, DM.sBuyTotalMagicStone.Value);
	}

	[Fact]
	public void APaidPurchaseIsCheckedByTheServerAndGivesWhatWasBought()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore1");
		// The flag is set just before the tap; it covers the next purchase only.
		StandardPurchasingModule.TestPaysNextPurchase = true;
		string screen = Game.Run("tap MagicStoneCell[0].ClickBuy", "wait 1", "show");
		Assert.Equal(100, DM.sMagicStone.Value);
		Assert.Equal(100, DM.sBuyTotalMagicStone.Value);
		Assert.Equal(1, DM.vMagicStoneStoreBuyCountList[0]);
		Assert.False(QuasaLio.StoreManager.instance.m_bNowBuyFlag);
		Assert.Equal(string.Format(Text("StoreBuyMagicStoneText"), 100), Toast(screen));
		Assert.Equal(1, Game.Find<MagicStoneCell>().mCellIndex);
	}

	[Fact]
	public void ItemsAndCostumesAreRefusedBelowTheirPriceAndSoldAtIt()
	{
		Game.EnterGame();
		// 29 is one short of item 2's price of 30. The refusal leaves both stones and tickets
		// untouched, and one more stone makes an exact buy down to 0.
		DM.AddMagicStone(29);
		long tickets = DM.sBossTicket.Value;
		string screen = Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2",
			"tap ItemStoreCell[2].ClickBuy", "wait 0.2", "show");
		Assert.Equal(Text("MagicStoneLack"), Toast(screen));
		Assert.Equal(29, DM.sMagicStone.Value);
		Assert.Equal(tickets, DM.sBossTicket.Value);
		DM.AddMagicStone(1);
		Game.Run("tap ItemStoreCell[2].ClickBuy");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(tickets + 1, DM.sBossTicket.Value);

		// Costume 1 costs 100 stones. Buying and using it turns off costume 0.
		DM.AddMagicStone(99);
		screen = Game.Run("tap StoreTabScript.ClickStore5", "tap CostumeCell[1].ClickBuyFromMagicStone", "wait 0.2", "show");
		Assert.Equal(Text("MagicStoneLack"), Toast(screen));
		Assert.False(DM.vCostumeInfo[1].bBuyFlag);
		DM.AddMagicStone(1);
		Game.Run("tap CostumeCell[1].ClickBuyFromMagicStone", "tap CostumeCell[1].ClickUse");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.True(DM.vCostumeInfo[1].bBuyFlag && DM.vCostumeInfo[1].bUseFlag);
		Assert.False(DM.vCostumeInfo[0].bUseFlag);

		// Costume 2 costs 500 black gold: 499 is refused, and 500 is spent to 0.
		DM.sBlackGold.Value = 499;
		screen = Game.Run("tap CostumeCell[2].ClickBuyFromBlackGold", "wait 0.2", "show");
		Assert.Equal(Text("ArtifactBlackGoldLack"), Toast(screen));
		DM.sBlackGold.Value = 500;
		Game.Run("tap CostumeCell[2].ClickBuyFromBlackGold");
		Assert.True(DM.vCostumeInfo[2].bBuyFlag);
		Assert.Equal(0, DM.sBlackGold.Value);
	}

	[Fact]
	public void TheAdGivesItsBuffAndAGambleBoxOpensItsPopup()
	{
		Game.EnterGame();
		DM.AddMagicStone(100);
		Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2", "tap ItemStoreCell[1].ClickAd", "wait 16");
		Assert.InRange(DM.vBuffData[StoreBuffType.Gold].longTime, 1790, 1800);
		Assert.Equal(100, DM.sMagicStone.Value);

		Game.Run("tap ItemStoreCell[5].ClickBuy", "wait 1");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.NotNull(Game.Find<GamblePopup>());
	}

	[Fact]
	public void TheBlackMarketOpensAtWave100SellsEachRowOnceAndRefreshesForItsCost()
	{
		Game.EnterGame();
		// Below wave 100 the tab shows a toast naming 100 and keeps the lock object on.
		string screen = Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore6", "wait 0.2", "show");
		Assert.Equal(string.Format(Text("WaveLockMessageText"), 100), Toast(screen));
		SubTabBlackMarket market = Game.Find<StoreTabScript>().mSubTabBlackMarket;
		Assert.True(market.mLockObject.activeSelf);
		Assert.False(market.gameObject.activeSelf);	// its toggle is not set

		DM.sBestWave.Value = 100;
		// Cell 2's row 1 and row 2 map to cost and flag indices 4 and 5.
		DM.vBlackMarketCostInfo[4].eBuyType = BlackMarketBuyType.BlackGold;
		DM.vBlackMarketCostInfo[4].sCost.Value = 70;
		DM.vBlackMarketCostInfo[5].eBuyType = BlackMarketBuyType.MagicStone;
		DM.vBlackMarketCostInfo[5].sCost.Value = 200;
		DM.sBlackGold.Value = 69;
		// 200 stones go to row 2 and leave 50 for the paid refresh, which brings the stones to 0.
		DM.AddMagicStone(250);
		screen = Game.Run("tap StoreTabScript.ClickStore6", "tap BlackMarketCell[2].ClickRow1BuyFromBlackGold", "wait 0.2", "show");
		Assert.False(market.mLockObject.activeSelf);
		Assert.False(Game.Find<StoreTabScript>().mSubTabItem.gameObject.activeSelf);
		Assert.Contains("mSubTabBlackMarket/mScrollGrid/vCellList3/TitleLabels", screen);	// its four rows
		Assert.Equal(Text("ArtifactBlackGoldLack"), Toast(screen));
		DM.sBlackGold.Value = 70;
		long gold = DM.sGold.Value;
		Game.Run("tap BlackMarketCell[2].ClickRow1BuyFromBlackGold", "tap BlackMarketCell[2].ClickRow2BuyFromMagicStone");
		Assert.Equal(0, DM.sBlackGold.Value);
		Assert.InRange(DM.sGold.Value - gold, DM.BlackMarketGold.Value, DM.BlackMarketGold.Value + 100); // and what the battle drops meanwhile
		Assert.Equal(50, DM.sMagicStone.Value);
		Assert.True(DM.vBlackMarketBuyFlag[4] && DM.vBlackMarketBuyFlag[5]);
		Assert.False(Game.Find<SubTabBlackMarket>().vCellList[2].BlackGoldButton[0].activeSelf);

		Game.Run("tap SubTabBlackMarket.ClickRefresh", "tap SelectPopup.ClickYesButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.False(DM.vBlackMarketBuyFlag[4]);
		// With the remaining time at now, the refresh is free and needs no Yes tap. It then pushes
		// the time about BMRefreshPossibleTime ahead; the 5 s margin allows for elapsed time.
		DM.BlackMarketRefreshRemainTime = HDTime.Time;
		Game.Run("tap SubTabBlackMarket.ClickRefresh");
		Assert.True(DM.BlackMarketRefreshRemainTime > HDTime.Time.AddSeconds(CommonHeader.BMRefreshPossibleTime - 5));
		// Inside that window a refresh costs stones again, and with 0 it is refused.
		screen = Game.Run("tap SubTabBlackMarket.ClickRefresh", "tap SelectPopup.ClickYesButton", "wait 0.2", "show");
		Assert.Equal(Text("MagicStoneLack"), Toast(screen));
	}

	[Fact]
	public void PaidPackagesAndHeroStarsGiveTheirContents()
	{
		string dir = Game.EnterGame();
		// A best wave of 11 makes the package popup open on entering. The first unpaid buy leaves
		// it open.
		DM.sBestWave.Value = 11;
		DM.SaveDataFile();
		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3", "tap PackagePopup.ClickBuy", "wait 1");
		Assert.NotNull(Game.Find<PackagePopup>());
		long stones = DM.sMagicStone.Value;
		int pets = DM.vPetStorage[PetType.Grounder].Count + DM.vPetStorage[PetType.Flyer].Count;
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap PackagePopup.ClickBuy", "wait 3");
		Assert.Null(Game.Find<PackagePopup>());
		Assert.Equal(1, DM.vPackageStoreBuyCountList[0]);
		Assert.Equal(stones + CommonHeader.PackageMagicstone1, DM.sMagicStone.Value);
		// The pet package gives PackageMagicstone1 stones and two pets in total, across grounders
		// and flyers.
		Assert.Equal(pets + 2, DM.vPetStorage[PetType.Grounder].Count + DM.vPetStorage[PetType.Flyer].Count);

		Game.Run("tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore3");
		Assert.Equal(1, Game.Find<PackageCell>().mCellIndex);
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap PackageCell[3].ClickBuy", "wait 1");
		Assert.Equal(1, DM.vPackageStoreBuyCountList[4]);
		// Package cell 3 counts at buy index 4, and its auto-skill buff is one day (86400 s) less
		// the elapsed time.
		Assert.InRange(DM.vBuffData[StoreBuffType.AutoSkill].longTime, 86390, 86400);

		Game.Run("tap StoreTabScript.ClickStore4", "tap RebirthCell[0].ClickInfo");
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap ConquerorHeroBuyPopup.ClickMultiBuyNextLevel", "wait 3");
		DefineStruct.ConquerorData hero = DM.m_vConquerorDataList[ConquerorType.VoodooPriests];
		Assert.True(hero.bConquerorUnlockFlag);
		Assert.Equal(1, hero.nConquerorNowLevel);
		Assert.Contains((int)ConquerorType.VoodooPriests, DM.vConquerorOrderList);
		// Once the hero purchase is given, no backup entry is left.
		Assert.Empty(DM.vPackageHeroBuyBackupList);

		Game.Run("tap RebirthCell[0].ClickInfo");
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap ConquerorHeroBuyPopup.ClickMultiBuyMaster", "wait 1");
		Assert.Equal(4, hero.nConquerorEvolutionLevel);
	}

	[Fact]
	public void EvolutionAndRebirthAreRefusedBelowTheirLevelAndWave()
	{
		Game.EnterGame();
		DM.m_vConquerorDataList[ConquerorType.VoodooPriests].bConquerorUnlockFlag = true;
		string screen = Game.Run("tap EventPopup.ClosePopup", "tap RevivalCellObject[0].ClickUpgradeGrade", "tap EvolutionPopup.ClickBuyEvolution", "wait 0.2", "show");
		Assert.Equal(Text("ConquerorHeroLevelLack"), Toast(screen));
		Assert.Equal(0, DM.m_vConquerorDataList[ConquerorType.VoodooPriests].nConquerorEvolutionLevel);

		long stones = DM.sMagicStone.Value;
		// Both refusals keep the stones: evolution below the hero level, and super rebirth below
		// the wave.
		screen = Game.Run("tap EvolutionPopup.ClosePopup", "wait 1", "tap RevivalTabScript.ClickReborn", "tap RebornPopup.ClickSuperRebornButton", "wait 0.2", "show");
		Assert.Equal(Text("ConquerorWaveLackText"), Toast(screen));
		Assert.Equal(stones, DM.sMagicStone.Value);
	}

	[Fact]
	public void ADragBringsTheSeventhProductIn()
	{
		Game.EnterGame();
		DM.AddMagicStone(150);
		// The drag scrolls the list so that cell 0 is reused for the left-weapon gamble, which
		// costs the 150 stones added.
		string screen = Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2", "drag SubTabItem.mScrollView 500", "show");
		Assert.Contains("mSubTabItem/mScrollGrid/vCellList0/ProductTitleLabel: " + Text("MailEquipWLGambleText"), screen);
		Game.Run("tap ItemStoreCell[0].ClickBuy", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(EquipType.WeaponL, DM.mGambleEquipInfo.Type);
	}

	[Fact]
	public void TheBattlePackageGivesWhatItsPopupSays()
	{
		string dir = Game.EnterGame();
		DM.sBestWave.Value = 11;
		DM.vPackageStoreBuyCountList[0] = 1;	// the pet package was bought: the battle package's popup comes next
		DM.SaveDataFile();
		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
		PackagePopup popup = Game.Find<PackagePopup>();
		string grade = popup.EquipGradeLabel.text, stoneCount = popup.MagicStoneCountLabel.text;
		Game.Idle();	// no drop lands meanwhile
		long stones = DM.sMagicStone.Value;
		int[] counts = new int[5];
		for (int t = 0; t < 5; t++)
			counts[t] = DM.vEquipStorage[(EquipType)t].Count;
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap PackagePopup.ClickBuy", "wait 3");
		// The stones gained must equal the popup's count, and each of the five equip types gets
		// one item of the popup's grade.
		Assert.Equal(string.Format(Text("PackagePopupMagicStoneValueText"), DM.sMagicStone.Value - stones), stoneCount);
		for (int t = 0; t < 5; t++)
		{
			Assert.Equal(counts[t] + 1, DM.vEquipStorage[(EquipType)t].Count);
			Assert.Contains(DM.vEquipStorage[(EquipType)t], e => string.Format(Text("PackagePopupEquipGradeText"), e.Grade) == grade);
		}
	}
}
