// Gamble boxes: GamblePopup (store, mail), GamblePackagePopup (mail, the paid artifact package), GambleEquipPopup and
// GamblePetPopup; what each costs, what it draws and where it puts it.
using System.Linq;
using DefineEnum;
using DefineStruct;
using DormeBex;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GambleTests
{
	static DataManager DM { get { return DataManager.instance; } }

	static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

	static string Toast(string screen)
	{
		int at = screen.LastIndexOf("ToastPopup(Clone)/TextLabel: ");
		return at < 0 ? null : screen.Substring(at + 29).Split('\n')[0];
	}

	/// <summary>
	/// Total equipment pieces held, summed over every type.
	/// </summary>
	static int Equips() { return DM.vEquipStorage.Values.Sum(l => l.Count); }

	/// <summary>
	/// Sum of artifact levels; each artifact drawn raises it by one.
	/// </summary>
	static int ArtifactLevels() { return DM.mArtifactDataList.Values.Sum(a => a.nLevel); }

	[Fact]
	public void BoxesFromTheStoreAndAMailDrawRealItems()
	{
		Game.EnterGame();
		// Collects the starting mails before shopping.
		Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1", "tap MailPopup.ClickGetAll", "wait 1", "tap MailPopup.ClosePopup", "wait 2");
		int equips = Equips();
		string screen = Game.Run("tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2", "tap ItemStoreCell[5].ClickBuy", "wait 2",
			"tap GamblePopup.ClickOpenTouch", "wait 1", "show");
		EquipmentInfo got = DM.mGambleEquipInfo;
		// The box's price leaves no magic stones.
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(equips + 1, Equips());
		// The drawn piece is stored under its own equipment type.
		Assert.Contains(got, DM.vEquipStorage[got.Type]);
		// Name keys are indexed by equipment type: types 0 and 2 both use WeaponName, and the name
		// is formatted with the grade.
		string name = new[] { "WeaponName", "ArmorName", "WeaponName", "HeadName", "Knife" }[(int)got.Type];
		Assert.Contains("PopupObjects20/mNameLabel: " + string.Format(Text(name), got.Grade), screen);
		// The More offer shows the 500 price struck through, sold at 400.
		Assert.Contains("PopupObjects20/mMoreBuySaleCostLabel: [s]500[/s]→400", screen);

		Game.Run("tap GamblePopup.CloseGamblePopup", "wait 2", "tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1");
		Game.Run("type CouponPopup.CouponTextLabel BOXES");	// typed by the player
		Game.Run("tap CouponPopup.ClickYesButton", "wait 2", "tap PreferencePopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1");
		int levels = ArtifactLevels();
		// Opening the artifact package mailed by the coupon raises the total artifact level by
		// ten.
		screen = Game.Run("tap MailCell[1].ClickGet", "wait 2", "tap GamblePackagePopup.ClickAllOpen", "wait 1", "show");
		Assert.Equal(levels + 10, ArtifactLevels());
		// The first label names the first artifact in the package list.
		Assert.Contains("PopupObjects21/mNameLabel0: " + Text(DM.mArtifactData.GetData(DM.mGambleArtifactPackageList[0]).Name), screen);

		screen = Game.Run("tap GamblePackagePopup.CloseGamblePopup", "wait 2", "tap MailCell[0].ClickGet", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1", "show");
		PetInfo pet = DM.mGamblePetInfo;
		Assert.Contains(pet, DM.vPetStorage[PetType.Flyer]);
		// Flyer pet names take the sprite index plus 10.
		Assert.Contains("PopupObjects20/mNameLabel: " + string.Format(Text("PetFlyerCellText"), pet.nSpriteIndex + 10), screen);
		// Every mail has been taken.
		Assert.Empty(DM.vMailList);
	}

	[Fact]
	public void MoreCostsTheSaleCostOfItsBoxAndDrawsTheSameKind()
	{
		Game.EnterGame();
		// Best wave 35 makes a head of grade 3.
		DM.sBestWave.Value = 35;
		DM.AddMail(MailProductType.EquipHGamble, 1);
		DM.AddMail(MailProductType.PetGGamble, 1);
		// 79 is one short of the 80 a More costs for either box.
		DM.AddMagicStone(79);
		int heads = DM.vEquipStorage[EquipType.Head].Count;
		string screen = Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1", "tap MailCell[1].ClickGet", "wait 2",
			"tap GamblePopup.ClickOpenTouch", "wait 1", "tap GamblePopup.ClickMoreButton", "wait 0.2", "show");
		Assert.Equal(Text("MagicStoneLack"), Toast(screen));
		// The refused More added nothing; the one extra head is the box's own.
		Assert.Equal(heads + 1, DM.vEquipStorage[EquipType.Head].Count);
		DM.AddMagicStone(1);
		Game.Run("tap GamblePopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		// Opening plus one More gives two heads, and the More draws the same kind at the same
		// grade.
		Assert.Equal(heads + 2, DM.vEquipStorage[EquipType.Head].Count);
		Assert.Equal(EquipType.Head, DM.mGambleEquipInfo.Type);
		Assert.Equal(3, DM.mGambleEquipInfo.Grade);
		Assert.True(Game.Find<GamblePopup>().BoxObject.activeSelf);	// a closed box again, to be opened

		int grounders = DM.vPetStorage[PetType.Grounder].Count;
		DM.AddMagicStone(80);
		// The pet box works the same way with 80 stones: the opened pet plus one More make two
		// grounders.
		Game.Run("tap GamblePopup.CloseGamblePopup", "wait 2", "tap MailCell[1].ClickGet", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1", "tap GamblePopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(grounders + 2, DM.vPetStorage[PetType.Grounder].Count);

		DM.sBestWave.Value = 200;	// a knife of grade 20: knife icons run to 100
		DM.AddMail(MailProductType.EquipKGamble, 1);
		Game.Run("tap GamblePopup.CloseGamblePopup", "wait 2", "tap MailPopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1",
			"tap MailCell[1].ClickGet", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1");
		Assert.Equal("20", Game.Find<GamblePopup>().EquipSprite.spriteName);
	}

	[Fact]
	public void TheFiveAndTwoBoxPopupsOpenAfterTheirCeremonyAndSellAnotherSet()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "wait 2");
		DM.EquipmentAllGamble(2);	// nothing in the game opens these two popups: opened as PopupManager opens each popup
		PopupManager.instance.CreatePopup<GambleEquipPopup>(PopupType.GambleEquipPopup).Setting();
		GambleEquipPopup equip = Game.Find<GambleEquipPopup>();
		Game.Run("tap GambleEquipPopup.ClickAllOpen", "wait 1");
		// Opening all starts the ceremony with the names hidden.
		Assert.False(equip.mNameLabel[0].gameObject.activeSelf);
		// Items are numbered from 1 and labels from 0, so item 4 shows in label 3.
		string screen = Game.Run("wait 1", "tap GambleEquipPopup.ClickOpenItem4", "wait 1", "show");
		Assert.Contains("PopupObjects22/mNameLabel3: " + Text("head2"), screen);
		// More is offered after all five are open.
		Assert.False(equip.MoreBuyButton.activeSelf);
		Game.Run("tap GambleEquipPopup.ClickAllOpen", "wait 1");
		Assert.True(equip.MoreBuyButton.activeSelf);

		int equips = Equips();
		DM.AddMagicStone(399);
		// 399 is one short of the 400 the five-box More costs.
		Assert.Equal(Text("MagicStoneLack"), Toast(Game.Run("tap GambleEquipPopup.ClickMoreButton", "wait 0.2", "show")));
		DM.AddMagicStone(1);
		DM.sBestWave.Value = 200;	// the next set is of grade 20: knife icons and names run to 100
		Game.Run("tap GambleEquipPopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		// The new set adds one piece of each of the five types, each stored as the newest of its
		// type.
		Assert.Equal(equips + 5, Equips());
		for (int i = 0; i < 5; i++)
			Assert.Equal(DM.vEquipStorage[(EquipType)i].Last(), DM.vGambleAllEquipInfo[(EquipType)i]);
		// The new set comes closed, ready to be opened.
		Assert.True(equip.AllOpenButton.activeSelf);
		Game.Run("tap GambleEquipPopup.ClickOpenItem5", "wait 1");
		Assert.Equal("20", equip.EquipSprite[4].spriteName);
		// The name key follows the knife's grade.
		Assert.Equal(Text("knife20"), equip.mNameLabel[4].text);

		Game.Run("tap GambleEquipPopup.CloseGamblePopup", "wait 2");
		DM.PetAllGambel();
		PopupManager.instance.CreatePopup<GamblePetPopup>(PopupType.GamblePetPopup).Setting();
		int pets = DM.vPetStorage[PetType.Grounder].Count + DM.vPetStorage[PetType.Flyer].Count;
		DM.AddMagicStone(400);
		// Opens both pets, then buys More with the 400 stones.
		Game.Run("wait 2", "tap GamblePetPopup.ClickOpenItem1", "tap GamblePetPopup.ClickOpenItem2", "wait 1", "tap GamblePetPopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(pets + 2, DM.vPetStorage[PetType.Grounder].Count + DM.vPetStorage[PetType.Flyer].Count);
		// The flyer slot of the pet set holds a flyer.
		Assert.Equal(PetType.Flyer, DM.vGambleAllPetInfo[PetType.Flyer].ePetType);
	}

	[Fact]
	public void TheArtifactPackageOpensTenBoxesAndSellsTenMore()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore3");
		Game.Find<SubTabPackage>().mScrollTrans.localPosition = new Vector3(0, 1000, 0);	// dragged down to the last package
		Game.Run("wait 0.1");
		// The first package cell found after the drag is the seventh package.
		Assert.Equal(6, Game.Find<PackageCell>().mCellIndex);
		int levels = ArtifactLevels();
		// Lets the store module pay the next purchase without a real payment.
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Game.Run("tap PackageCell[0].ClickBuy", "wait 3", "tap GamblePackagePopup.ClickAllOpen", "wait 1");
		Assert.Equal(levels + 10, ArtifactLevels());
		Assert.True(Game.Find<GamblePackagePopup>().MoreOkayButton.activeSelf);

		DM.AddMagicStone(2399);
		// 2399 is one short of the 2400 the package's More costs, and nothing is drawn.
		Assert.Equal(Text("MagicStoneLack"), Toast(Game.Run("tap GamblePackagePopup.ClickMoreButton", "wait 0.2", "show")));
		Assert.Equal(levels + 10, ArtifactLevels());
		DM.AddMagicStone(1);
		Game.Run("tap GamblePackagePopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		// The More opens ten more artifacts.
		Assert.Equal(levels + 20, ArtifactLevels());
	}

	[Fact]
	public void EquipmentBoxTiersFollowTheirRates()
	{
		Game.EnterGame();
		int[] counts = new int[5];
		// Draws 20000 tiers from the equipment box rates.
		for (int i = 0; i < 20000; i++)
			counts[DM.GetTier(CommonHeader.GambleEquipTierPer)]++;
		for (int tier = 0; tier < 5; tier++)
			Assert.InRange(counts[tier] / 200f, CommonHeader.GambleEquipTierPer[tier] - 1f, CommonHeader.GambleEquipTierPer[tier] + 1f);
	}
}
