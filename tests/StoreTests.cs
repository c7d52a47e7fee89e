// The store: its tabs (items, magic stones, packages, costumes, black market, rebirth heroes) and StoreManager giving
// what was paid for; the billing stand-in answers unpaid unless a test sets it to pay.
using DefineEnum;
using DormeBex;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	static DataManager DM { get { return DataManager.instance; } }

	static string Toast(string screen)
	{
		int at = screen.LastIndexOf("ToastPopup(Clone)/TextLabel: ");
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
		Assert.Equal(100, DM.sMagicStone.Value);
		long tickets = DM.sBossTicket.Value;

		string screen = Game.Run("tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore2", "tap ItemStoreCell[0].ClickBuy",
			"tap ItemStoreCell[2].ClickBuy", "wait 0.2", "show");
		Assert.Equal(60, DM.sMagicStone.Value);
		Assert.Equal(1800, DM.vBuffData[StoreBuffType.AutoSkill].longTime);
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
		StandardPurchasingModule.TestPaysNextPurchase = true;
		string screen = Game.Run("tap MagicStoneCell[0].ClickBuy", "wait 1", "show");
		Assert.Equal(100, DM.sMagicStone.Value);
		Assert.Equal(100, DM.sBuyTotalMagicStone.Value);
		Assert.Equal(1, DM.vMagicStoneStoreBuyCountList[0]);
		Assert.False(QuasaLio.StoreManager.instance.m_bNowBuyFlag);
		Assert.Equal(string.Format(Text("StoreBuyMagicStoneText"), 100), Toast(screen));
		Assert.Equal(1, Game.Find<MagicStoneCell>().mCellIndex);
	}
}
