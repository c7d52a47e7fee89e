// The start: the title signs in against the server stand-in, a tap enters the game; the sign-in's answers.
using Assets.SimpleAndroidNotifications;
using DormeBex;
using UnityEngine;
using Xunit;

public class StartTests
{
	static string Text(string key)
	{
		return HDTextLanguage.TextManager.instance.GetText(key);
	}

	static SelectPopup OpenSelectPopup()
	{
		return PopupManager.instance.GetPopup<SelectPopup>(DefineEnum.PopupType.SelectPopup);
	}

	[Fact]
	public void TitleSignsInAndATapEntersTheGame()
	{
		// The console is captured so that any exception text printed during sign-in fails the
		// test.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		Game.Start();
		Game.Run("wait 3");
		TitleScript title = Game.Find<TitleScript>();
		Assert.True(title.mTouchBoxObject.activeSelf);
		// Sign-in gives the device a UniqueID before the tap.
		Assert.False(string.IsNullOrEmpty(DataManager.instance.UniqueID));

		Game.Run("tap TitleScript.TouchNextScene", "wait 3");
		// The console is restored before the asserts, so a failing assert leaves the console as it
		// was.
		System.Console.SetOut(console);
		Assert.DoesNotContain("Exception", log.ToString());	// a new player's first start
		Assert.Null(Game.Find<TitleScript>());
		Assert.NotNull(Game.Find<GameMain>());
		Assert.Contains("GameScene/mWaveLabel: 1", Game.Run("show"));
	}

	[Fact]
	public void ServerDownShowsTheNetworkErrorAndItsButtonRetries()
	{
		Game.Start(serverUp: false);
		// With the server down, the network error popup shows after the wait and the touch box
		// stays hidden.
		Game.Run("wait 12");
		SelectPopup popup = OpenSelectPopup();
		Assert.NotNull(popup);
		Assert.Equal(Text("NetworkErrorTitleText"), popup.SelectTitleLabel.text);
		Assert.False(Game.Find<TitleScript>().mTouchBoxObject.activeSelf);

		_ = Game.Server;
		Game.Run("tap SelectPopup.ClickYesButton", "wait 12");
		Assert.True(Game.Find<TitleScript>().mTouchBoxObject.activeSelf);
	}

	[Fact]
	public void SignInRefusalsShowTheirPopups()
	{
		string dir = Game.Start();
		Game.Run("wait 3");
		string uuid = DataManager.instance.UniqueID;

		// The block is removed right after the start so that it affects only this one sign-in.
		Game.Server.Blocked.Add(uuid);
		Game.Start(saveDir: dir);
		Game.Run("wait 3");
		Game.Server.Blocked.Remove(uuid);
		Assert.True(DataManager.instance.IsAbusingUser);
		Assert.Equal(Text("BlockTitleText"), OpenSelectPopup().SelectTitleLabel.text);
		Assert.False(Game.Find<TitleScript>().mTouchBoxObject.activeSelf);

		// Each refusal is set for one start and reset to null after it, so each case tests a
		// single answer.
		Game.Server.MinVersion = "9.0.0";
		Game.Start(saveDir: dir);
		Game.Run("wait 3");
		Game.Server.MinVersion = null;
		Assert.Equal(Text("NeedUpdateTitleText"), OpenSelectPopup().SelectTitleLabel.text);
		// A minimum version above the app's hides the touch box, so the player cannot enter.
		Assert.False(Game.Find<TitleScript>().mTouchBoxObject.activeSelf);

		Game.Server.LatestVersion = "9.0.0";
		Game.Start(saveDir: dir);
		Game.Run("wait 3");
		Game.Server.LatestVersion = null;
		Assert.Equal(Text("NeedUpdateTitleText"), OpenSelectPopup().SelectTitleLabel.text);
		// A newer latest version shows the same popup, but the touch box stays active: updating is
		// optional.
		Assert.True(Game.Find<TitleScript>().mTouchBoxObject.activeSelf);
	}

	[Fact]
	public void PauseAndTheBackKey()
	{
		Game.EnterGame();
		Game.Run("tap GameMain.ClickPauseButton", "wait 1");
		Assert.True(DataManager.instance.m_bGamePause);
		Game.Run("tap PausePopup.ClickContinue", "wait 1");
		Assert.False(DataManager.instance.m_bGamePause);

		// the back key hides the continue button, closes the popup on top (the day's event), then asks to exit
		Game.Run("key Escape", "wait 2", "key Escape", "wait 2", "key Escape", "wait 2");
		Assert.NotNull(Game.Find<ExitPopup>());
		Game.Run("tap ExitPopup.CancelButtonClick", "wait 2");
		Assert.Null(Game.Find<ExitPopup>());
		// Cancel closes the exit popup without quitting.
		Assert.False(Engine.QuitRequested);
		Game.Run("key Escape", "wait 2", "tap ExitPopup.OKButtonClick");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LeavingTheAppAndComingBack()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "wait 5");
		DataManager dm = DataManager.instance;
		// These baselines are taken after the event popup is closed, so the counts below differ
		// only by the trips away.
		int pushes = NotificationManager.Scheduled.Count, actions = dm.sActionCount.Value;
		Game.Run("background", "wait 600");
		Assert.True(dm.m_bGamePause);
		// Going to the background pauses the game and schedules exactly one push.
		Assert.Equal(pushes + 1, NotificationManager.Scheduled.Count);

		// the clock is verified again: the game signs in, then goes on once the continue button is tapped
		Game.Run("foreground", "wait 3");
		Assert.True(Game.Find<GameMain>().ContinueButton.activeSelf);
		// The sign-in on return counts as one action.
		Assert.Equal(actions + 1, dm.sActionCount.Value);
		int wave = dm.m_nNowWave;
		Game.Run("tap GameMain.ContinueEndProcess", "wait 60");
		Assert.True(dm.m_nNowWave > wave);

		// back from the billing's dialog the clock stayed loaded: the time away is paid and the pushes are cancelled
		Game.Run("tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore1", "tap MagicStoneCell[0].ClickBuy", "background", "wait 600", "foreground");
		Assert.Empty(NotificationManager.Scheduled);
		// The action count is unchanged, so no second sign-in happened after the billing dialog.
		Assert.Equal(actions + 1, dm.sActionCount.Value);

		// a time away shorter than a gold ticket's fills the running one and counts down the next
		dm.sGoldTicket.Value = 3;
		dm.GoldTicketTime = 100;
		Game.Run("background", "wait 200", "foreground");
		// 100 s were left on the running ticket. Of the 200 s away, 100 finish it (3 becomes 4)
		// and 100 count down the next, so about CreateTime - 100 is left, within ±1 for timing.
		Assert.Equal(4, dm.sGoldTicket.Value);
		Assert.InRange(dm.GoldTicketTime, CommonHeader.GoldTicketCreateTime - 101, CommonHeader.GoldTicketCreateTime - 99);
	}
}
