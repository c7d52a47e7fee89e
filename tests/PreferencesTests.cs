// Preferences (PreferencePopup: sound, battery save, language, cloud save, bug report) and the other popups.
using System.Globalization;
using DefineEnum;
using DormeBex;
using HD.Patten;
using HDModel;
using UnityEngine;
using Xunit;

public class PreferencesTests
{
	static string Text(string key)
	{
		return HDTextLanguage.TextManager.instance.GetText(key);
	}

	/// <summary>
	/// Restarts on the given save dir and passes the title screen, waiting 3 s before and after the
	/// tap.
	/// </summary>
	static void Relaunch(string dir)
	{
		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
	}

	[Fact]
	public void PlayerSetsSoundWaitAndLanguageAndTheyAreKept()
	{
		string dir = Game.EnterGame();
		// BGM off leaves NowBGM null and shows the off label. The sound toggle and the BSM_3Time
		// choice are checked after the language change.
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickBGM", "tap PreferencePopup.ClickSound", "tap PreferencePopup.ClickBSM3Time");
		Assert.Null(Singleton<HDSound>.Instance.NowBGM);
		Assert.True(Game.Find<PreferencePopup>().BGMOffLabelObject.activeSelf);

		// Picking a language goes back to the title screen, so the test waits, taps through it and
		// reopens the preferences before reading the Japanese texts.
		Game.Run("tap PreferencePopup.ClickLanguage", "tap LanguagePopup.ClickChangeLangauge2", "wait 3", "tap TitleScript.TouchNextScene", "wait 3", "tap GameMain.PreferencesOpen");
		string screen = Game.Run("show");
		Assert.Contains("LanguageLabel: 日本語", screen);
		Assert.Contains("ランキングなし", screen);
		PreferencePopup popup = Game.Find<PreferencePopup>();
		Assert.True(popup.SoundOffLabelObject.activeSelf);
		Assert.True(popup.AutoBSMTimeCheckObjects[(int)BSMTimeType.BSM_3Time].activeSelf);

		// After a relaunch the BGM stays off and BSM_3Time is kept. Tapping BGM again plays
		// NormalBGM.ogg and stores 1 under PlayerPrefs "BGM".
		Relaunch(dir);
		Assert.Null(Singleton<HDSound>.Instance.NowBGM);
		Assert.Equal(BSMTimeType.BSM_3Time, DataManager.instance.BatterySaveModeTimeType);
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickBGM");
		Assert.Equal("NormalBGM.ogg", Singleton<HDSound>.Instance.NowBGM);
		Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
	}

	[Fact]
	public void LanguageRules()
	{
		// The current UI culture is kept and restored in finally, so the cultures set here do not
		// leak into other tests.
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			Game.Start();
			Text("Common_Okay");
			Assert.Equal(HDCountryCode.JP, DataManager.instance.m_eCountryCode);
			// A zh-CN culture falls to HDCountryCode.US, while ja-JP above gives JP.
			CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
			Game.Start();
			Text("Common_Okay");
			Assert.Equal(HDCountryCode.US, DataManager.instance.m_eCountryCode);
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
		// An unknown key comes back unchanged as its own text.
		Assert.Equal("NoSuchKey", Text("NoSuchKey"));

		string dir = Game.EnterGame();
		// Language 4 leaves the country code at US and only shows "Coming soon.". Language 3
		// switches the texts to Korean, and a later start on the same dir keeps KR.
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickLanguage", "tap LanguagePopup.ClickChangeLangauge4", "wait 1");
		Assert.Equal(HDCountryCode.US, DataManager.instance.m_eCountryCode);
		Assert.Contains("Coming soon.", Game.Run("show"));
		Game.Run("tap LanguagePopup.ClickChangeLangauge3", "wait 3");
		Assert.Equal("경고", Text("AbusingTitleText"));
		Game.Start(saveDir: dir);
		Game.Run("wait 1");
		Assert.Equal(HDCountryCode.KR, DataManager.instance.m_eCountryCode);
	}

	[Fact]
	public void BatterySaveModeStartsAfterTheChosenWaitOnlyWhenOn()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		// The first ClickBSM turns battery save off, so 65 s pass without the flag. The second
		// turns it on with BSM2Time: the flag is still off at 65 s and on by 125 s.
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickBSM", "wait 65");
		Assert.False(dm.mBatterySaveModeFlag);
		Game.Run("tap PreferencePopup.ClickBSM", "tap PreferencePopup.ClickBSM2Time", "wait 65");
		Assert.False(dm.mBatterySaveModeFlag);
		Game.Run("wait 60");
		Assert.True(dm.mBatterySaveModeFlag);
		Game.Run("tap GameMain.ClickExitPowerSavingMode");
		Assert.False(dm.mBatterySaveModeFlag);
	}

	[Fact]
	public void CloudLoadWithoutASaveFailsAndKeepsTheGame()
	{
		Game.EnterGame();
		// Hp level 7 is set first, so a failed cloud load can be seen to keep the running game and
		// request no quit.
		DataManager.instance.vHeroLevel[HeroStatType.Hp].Value = 7;
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickLoadData", "wait 3");
		Assert.Contains(Text("LoadFailedText"), Game.Run("show"));
		Assert.False(Engine.QuitRequested);
		Assert.Equal(7, DataManager.instance.vHeroLevel[HeroStatType.Hp].Value);
	}

	[Fact]
	public void BugReportNeedsAnEmailAndAMessage()
	{
		Game.EnterGame();
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickBugReport", "tap VocPopup.ClickYesButton");
		Assert.Contains(Text("VocErrorEmailEmptyText"), Game.Run("show"));
		VocPopup voc = Game.Find<VocPopup>();
		// ForceText writes the label directly. Each error opens a TextPopup that has to be closed
		// before yes is tapped again.
		voc.emailLabel.ForceText("player@example.com");
		Game.Run("tap TextPopup.ClosePopup", "wait 2", "tap VocPopup.ClickYesButton");
		Assert.Contains(Text("VocErrorCommentEmptyText"), Game.Run("show"));
		voc.messageLabel.ForceText("the boss is too strong");
		Game.Run("tap TextPopup.ClosePopup", "wait 2", "tap VocPopup.ClickYesButton", "wait 2");
		Assert.Contains(Text("BugReportCompleteText"), Game.Run("show"));
		Assert.False(PopupManager.instance.IsOpened(PopupType.VocPopup));
	}

	[Fact]
	public void ReviewIsAskedAtWave100UntilAnswered()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		// Att and Hp at 3000 with HeroStatRefresh(true) let the hero clear waves. From wave 99,
		// with the event popup removed, 20 s reach wave 100, where the prompt appears.
		dm.vHeroLevel[HeroStatType.Att].Value = 3000;
		dm.vHeroLevel[HeroStatType.Hp].Value = 3000;
		dm.HeroStatRefresh(true);
		dm.m_nNowWave = 99;
		Game.Run("tap EventPopup.DeleteMethod", "wait 20");
		string screen = Game.Run("show");
		Assert.Contains(Text("FirstReviewCommonText"), screen);
		Assert.Contains("OkayMultiLabel: Yes, I love it!", screen);
		// Yes followed by no closes the prompt with the answered flag still false.
		Game.Run("tap ReviewPopup.ClickYesButton", "tap ReviewPopup.ClickNoButton", "wait 2");
		Assert.False(PopupManager.instance.IsOpened(PopupType.ReviewPopup));
		Assert.False(dm.mReviewFlag);

		// From wave 199 the prompt comes again. A no there leads to a third screen whose yes sets
		// the flag and closes the popup.
		dm.m_nNowWave = 199;
		Game.Run("wait 20", "tap ReviewPopup.ClickNoButton");
		Assert.Contains(Text("ThirdReviewTitleText"), Game.Run("show"));
		Game.Run("tap ReviewPopup.ClickYesButton", "wait 2");
		Assert.True(dm.mReviewFlag);
		Assert.False(PopupManager.instance.IsOpened(PopupType.ReviewPopup));
	}

	[Fact]
	public void EventPagesBannerAndTestButtons()
	{
		string dir = Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		// The next page starts at day 8. Two taps back return to day 1, so going back from the
		// first page stays on it.
		Game.Run("tap EventPopup.ClickNextProductPage");
		Assert.Contains("DayLabels0: Day 8", Game.Run("show"));
		Game.Run("tap EventPopup.ClickPrevProductPage", "tap EventPopup.ClickPrevProductPage");
		Assert.Contains("DayLabels0: Day 1", Game.Run("show"));

		long gold = dm.sGold.Value, stones = dm.sMagicStone.Value;
		// The two test buttons together add 50,000,000 gold and 1000 magic stones.
		Game.Run("tap GameMain.GameMoney1000Button", "tap GameMain.GameWaveResetButton");
		Assert.Equal(gold + 50000000, dm.sGold.Value);
		Assert.Equal(stones + 1000, dm.sMagicStone.Value);

		Assert.False(PopupManager.instance.IsOpened(PopupType.BannerPopup));
		// The banner is closed on a fresh game. Saving a best wave of 11 makes it open after the
		// relaunch.
		dm.sBestWave.Value = 11;
		dm.SaveDataFile();
		Relaunch(dir);
		Assert.True(PopupManager.instance.IsOpened(PopupType.BannerPopup));
		Game.Run("tap BannerPopup.ClickGameChange_Assassin", "tap BannerPopup.ClickBannerButton", "tap BannerPopup.ExitButton", "wait 2");
		Assert.False(PopupManager.instance.IsOpened(PopupType.BannerPopup));
	}
}
