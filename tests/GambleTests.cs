using System;
using DefineEnum;
using Xunit;

public class GambleTests
{
	static DataManager DM { get { return DataManager.instance; } }

	[Fact]
	public void Explore()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1");
		Game.Find<CouponPopup>().CouponTextLabel.text = "BOXES";
		Console.WriteLine("A>>" + Game.Run("tap CouponPopup.ClickYesButton", "wait 2", "tap PreferencePopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1", "show"));
		Console.WriteLine("B>>" + Game.Run("tap MailCell[2].ClickGet", "wait 2", "tap GamblePackagePopup.ClickAllOpen", "wait 1", "show"));
		Console.WriteLine("C>>" + Game.Run("tap GamblePackagePopup.CloseGamblePopup", "wait 2", "tap MailCell[1].ClickGet", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1", "show"));
		Console.WriteLine("D>>" + Game.Run("tap GamblePopup.ClickItemInfo", "wait 2", "show"));
	}
}
