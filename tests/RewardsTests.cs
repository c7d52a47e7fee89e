// Attendance (EventPopup/DayObject), play-time reward (PlayRewardPopup), treasure (GameMain.ClickADButton) and achievements.
using System;
using DefineEnum;
using Xunit;

public class RewardsTests
{
	static void BetweenWaves()
	{
		DormeBex.PopupManager.instance.CloseAllPopup(); // an open popup holds the wave's end
		// Polls in 0.1 s steps, at most 300 times, until m_eGameState is WAIT, then waits one more
		// second.
		for (int i = 0; i < 300 && DataManager.instance.m_eGameState != GameState.WAIT; i++)
			Game.Run("wait 0.1");
		Game.Run("wait 1");
	}

	static void Relaunch(string dir)
	{
		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
	}

	[Fact]
	public void PlayerTakesTheDayPlayTimeAndTreasureRewards()
	{
		Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		Game.Run("tap DayObject.ClickGetButton");
		// The day reward arrives as a mail of 1000 gold, not straight into the purse.
		Assert.Contains(dm.vMailList, m => m.mProductType == MailProductType.Gold && m.mProductValue.Value == 1000);

		// After 60 s the first play reward can be taken, and it pays 100 gold.
		Game.Run("wait 60", "tap GameMain.PlayRewardButtonClick", "tap GameMain.ClickPlayReward");
		long gold = dm.sGold.Value;
		Game.Run("tap PlayRewardPopup.GetButtonClick", "tap PlayRewardPopup.Exit");
		Assert.Equal(gold + 100, dm.sGold.Value);

		// Answering no in SelectPopup and waiting 16 s still counts one WatchAD completion and
		// shows a "Got " message.
		Game.Run("tap GameMain.ClickADButton", "tap SelectPopup.ClickNoButton", "wait 16");
		Assert.Equal(1, dm.vAchievementList[AchievementType.WatchAD].nNowCompleteCount);
		Assert.Contains("Got ", Game.Run("show"));

		Game.Run("tap GameMain.ClickMissionButton", "tap GameMain.ClickAchievement", "tap AchievementPopup.ClickLeaderBoard", "tap AchievementPopup.ClickAchievementBoard");
		Assert.Contains("Treasure lover", Game.Run("show"));
	}

	[Fact]
	public void DailyRewardIsTakenOnceADay()
	{
		string dir = Game.EnterGame();
		DayObject[] days = Game.Find<EventPopup>().mDayObjects;
		Assert.True(days[0].GetButton.activeSelf);
		Game.Run("tap DayObject.ClickGetButton");
		Assert.False(days[0].GetButton.activeSelf);
		Assert.True(days[0].GotButton.activeSelf);

		Relaunch(dir);
		days = Game.Find<EventPopup>().mDayObjects;
		// After a relaunch on the same day, no day's get button is active.
		Assert.DoesNotContain(days, d => d.GetButton.activeSelf);

		// Moving the last-got date back by one day makes day 2 claimable on the next launch, while
		// day 1 stays taken.
		DataManager.instance.mAttend28RewardLastGotDate = DataManager.instance.mAttend28RewardLastGotDate.AddDays(-1);
		DataManager.instance.SaveDataFile();
		Relaunch(dir);
		days = Game.Find<EventPopup>().mDayObjects;
		Assert.True(days[1].GetButton.activeSelf);
		Assert.False(days[0].GetButton.activeSelf);
	}

	[Fact]
	public void PlayRewardIsPaidOnlyAfterItsPlayTime()
	{
		Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		dm.PlayRewardTime = 0; // the play time counts from here, at the game's speed (x1.2)
		long gold = dm.sGold.Value;
		// After only 45 s the tap pays nothing and the reward index stays 0.
		Game.Run("tap GameMain.ClickPlayReward", "wait 45", "tap PlayRewardPopup.GetButtonClick");
		Assert.Equal(gold, dm.sGold.Value);
		Assert.Equal(0, dm.NowPlayRewardIndex);

		Game.Run("tap PlayRewardPopup.Exit", "wait 60", "tap GameMain.ClickPlayReward");
		gold = dm.sGold.Value;
		long stones = dm.sMagicStone.Value;
		// Two taps after the time has passed pay 100 gold only once and no magic stones. The index
		// moves to 1 and the next timer shows 03:00.
		Game.Run("tap PlayRewardPopup.GetButtonClick", "tap PlayRewardPopup.GetButtonClick");
		Assert.Equal(gold + 100, dm.sGold.Value);
		Assert.Equal(stones, dm.sMagicStone.Value);
		Assert.Equal(1, dm.NowPlayRewardIndex);
		Assert.Contains("03:00", Game.Run("show"));
	}

	[Fact]
	public void TreasureComesBackAfterItsWaitTime()
	{
		string dir = Game.EnterGame();
		// The treasure button is hidden on a fresh game. A saved best wave of 11 makes it show
		// between waves after a relaunch.
		Assert.False(Game.Find<GameMain>().AdButton.activeSelf);
		DataManager.instance.sBestWave.Value = 11;
		DataManager.instance.SaveDataFile();

		Relaunch(dir);
		BetweenWaves(); // the button shows while no wave runs (auto play starts one at once)
		Assert.True(Game.Find<GameMain>().AdButton.activeSelf);
		Game.Run("tap GameMain.ClickADButton", "tap SelectPopup.ClickYesButton");
		Assert.False(Game.Find<GameMain>().AdButton.activeSelf);
		Assert.Equal(1, DataManager.instance.vAchievementList[AchievementType.LikeTreasure].nNowCompleteCount);

		Relaunch(dir);
		Assert.False(Game.Find<GameMain>().AdButton.activeSelf);
		// The last treasure time is moved back by TreasureWaitTime plus 30 s, so the wait has
		// passed at the next launch.
		DataManager.instance.mLastTreasureTime = DataManager.instance.mLastTreasureTime.AddSeconds(-CommonHeader.TreasureWaitTime - 30);
		DataManager.instance.SaveDataFile();
		Relaunch(dir);
		BetweenWaves();
		Assert.True(Game.Find<GameMain>().AdButton.activeSelf);
	}

	[Fact]
	public void AchievementPaysOnceWhenFinished()
	{
		Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		long gold = dm.sGold.Value;
		// Cell 5 pays nothing before its achievement is finished.
		Game.Run("tap GameMain.ClickAchievement", "tap AchievementCell[5].ClickGet");
		Assert.Equal(gold, dm.sGold.Value);

		// Ten treasure takes finish "Treasure lover". Two get taps then pay 100 gold once and move
		// nOrder to 1.
		for (int i = 0; i < 10; i++)
			Game.Run("tap GameMain.ClickADButton", "tap SelectPopup.ClickYesButton");
		Assert.Contains("\"Treasure lover\" complete!", Game.Run("show"));
		gold = dm.sGold.Value;
		Game.Run("tap GameMain.ClickAchievement", "tap AchievementCell[5].ClickGet", "tap AchievementCell[5].ClickGet");
		Assert.Equal(gold + 100, dm.sGold.Value);
		Assert.Equal(1, dm.vAchievementList[AchievementType.LikeTreasure].nOrder);
	}

	[Fact]
	public void TheSeventhAchievementIsPaidAfterADrag()
	{
		Game.EnterGame();
		// Closing the event popup and waiting 61 s lets the play-time achievement finish. The drag
		// by 100 brings its "Veteran" cell into view as cell 0.
		Game.Run("tap EventPopup.ClosePopup", "wait 61");
		Game.Idle();
		DataManager dm = DataManager.instance;
		long gold = dm.sGold.Value;
		Assert.Contains("vCellList0/mTitleLabel: Veteran", Game.Run("tap GameMain.ClickAchievement", "drag AchievementPopup.mScrollView 100", "show"));
		Game.Run("tap AchievementCell[0].ClickGet");
		Assert.Equal(gold + 100, dm.sGold.Value);
		Assert.Equal(1, dm.vAchievementList[AchievementType.TotalPlayTime].nOrder);
	}
}
