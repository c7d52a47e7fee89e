// Special dungeons and exploration: SpecialDungeonPopup opens each dungeon by the best wave; a boss, infinite or
// gold run plays the mode's own loop, spends its ticket and ends in its result popup (stars, rewards, the next
// stage); gold tickets refill by time, boss and infinite tickets drop from monsters every ten minutes; a costume's
// hero is sent exploring for its time and brings equipment back.
using System;
using System.Linq;
using DefineEnum;
using Xunit;

public class DungeonsTests
{
	static DataManager DM => DataManager.instance;

	static string Text(string key) => HDTextLanguage.TextManager.instance.GetText(key);

	static string Toast(string screen)
	{
		int at = screen.LastIndexOf("ToastPopup(Clone)/TextLabel: ");
		return at < 0 ? null : screen.Substring(at + 29).Split('\n')[0];
	}

	/// <summary>
	/// Advances the game in half-second steps until done holds or the given seconds pass, then
	/// asserts it; 20 seconds allows at most 40 steps.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
			Game.Run("wait 0.5");
		Assert.True(done(), "in time");
	}

	/// A player at the given best wave; a strong one wears gear that outmatches the dungeons (they use level-1 hero stats).
	static void Player(int bestWave, bool strong)
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.DeleteMethod", "wait 0.5");
		DM.sBestWave.Value = bestWave;
		DM.mLastGetBossTicketTime = DM.mLastGetInfiniteTicketTime = HDTime.Time;	// no ticket drops for ten minutes
		if (strong)
		{
			// Gear strong enough to win the boss and gold runs in the first test, while the weak
			// player loses them.
			DM.vEquipUseStorage[EquipType.WeaponL].sFixedAbility.Value = 3000;
			DM.vEquipUseStorage[EquipType.Jacket].sFixedAbility.Value = 100000;
		}
	}

	static string Open(string dungeon)
	{
		// Opens the special dungeon popup, taps one dungeon and returns the screen dump.
		return Game.Run("tap GameMain.ClickSpecialDungeon", "wait 2", "tap SpecialDungeonPopup." + dungeon, "wait 2", "show");
	}

	/// <summary>
	/// Total pieces across every equipment type, to count what an exploration brings.
	/// </summary>
	static int Equipment() => DM.vEquipStorage.Values.Sum(list => list.Count);

	[Fact]
	public void PlayerClearsEachDungeonAndBringsBackAnExploration()
	{
		Player(50, true);
		Open("ClickBossDungeon");
		Game.Run("tap BossStageCellObject[0].ClickEnterBossStage");
		WaitFor(() => Game.Find<BossResultPopup>() != null, 20);
		// The boss ticket goes when BossResultPopup.Setting runs, so it is already spent when the
		// result shows.
		Assert.Equal(4, DM.sBossTicket.Value);
		Assert.Equal(new[] { 3, 0 }, DM.vWorldBossStageData.Values);	// three stars and the next stage opens
		Assert.Equal(Text("BossResultPopup_SuccessText"), Game.Find<BossResultPopup>().TitleLabel.text);
		Game.Run("tap BossResultPopup.ClickOkButton", "wait 2");
		// OK leads back to single mode through BossResultPopup.DeleteMethod.
		Assert.Equal(GameMode.Single, DM.eGameMode);
		// Reopened, the boss list's first cell is titled with stage 2, the stage the win opened.
		Assert.Contains("vCellList0/TitleLabel: " + string.Format(Text("BossStageCell_TitleText"), 2), Open("ClickBossDungeon"));

		Game.Run("tap BossStagePopup.ClickClose", "wait 2", "tap SpecialDungeonPopup.DeleteMethod", "wait 2");
		Open("ClickInfiniteDungeon");
		Game.Run("tap InfinitePopup.ClickEnterInfiniteDungeon");
		// Unlike the boss run, the infinite run spends its ticket on entry.
		Assert.Equal(4, DM.sInfiniteTicket.Value);
		WaitFor(() => Game.Find<InfiniteContinuePopup>() != null, 30);
		// The continue popup reports the wave reached.
		Assert.Contains(Text("InfiniteDungeonText1") + " 2Wave", Game.Run("wait 2", "show"));
		Game.Run("tap InfiniteContinuePopup.ClickCloseButton", "wait 2");
		Assert.Equal(GameMode.Single, DM.eGameMode);
		Assert.Equal(100, DM.sInfiniteMonKillBestScore.Value);	// ten monsters, 10 points each at the first step
		Assert.Equal(10, DM.sInfiniteMonKillBestCount.Value);

		Open("ClickGoldDungeon");
		Game.Run("tap GoldStageCell[0].ClickEnterGoldStage");
		// Waits for the gold run to be playing before reading gold, so the difference below is
		// what the run earned.
		WaitFor(() => DM.eGameMode == GameMode.Gold && DM.m_eGameState == GameState.PLAY, 10);
		long gold = DM.sGold.Value;
		WaitFor(() => Game.Find<GoldStageResultPopup>() != null, 30);
		// The result label shows exactly that gain in the common number format.
		Assert.Equal(string.Format(CommonHeader.numberFormat, DM.sGold.Value - gold), Game.Find<GoldStageResultPopup>().GoldLabel.text);
		Assert.True(DM.sGold.Value > gold);
		// Three stars and a new zero-star entry, as in the boss stage data.
		Assert.Equal(new[] { 3, 0 }, DM.vGoldStageData.Values);
		Assert.Equal(4, DM.sGoldTicket.Value);
		Game.Run("tap GoldStageResultPopup.ClickOkButton", "wait 2");
		Assert.Equal(GameMode.Single, DM.eGameMode);

		DM.AddMagicStone(100);
		// Before the costume is bought, the first explore cell's title names CostumeName1.
		Assert.Contains(string.Format(Text("ExplorePopup_CellTitle3"), Text("CostumeName1")), Open("ClickExplorer"));
		// Buys that costume from the store with magic stones.
		Game.Run("tap ExploreCell[0].ClickStoreButton", "wait 2", "tap CostumeCell[1].ClickBuyFromMagicStone");
		Open("ClickExplorer");
		// Sends the costume's hero on the first trip choice, the short one.
		Game.Run("tap ExploreCell[0].ClickSendButton", "wait 2", "tap ExploreSendCell[0].ClickSendButton", "wait 2");
		ExploreCell cell = Game.Find<ExploreCell>();
		Assert.StartsWith(string.Format(Text("ExplorePopup_RemainTimeText"), 0, 9, ""), cell.InfoLabel.text);
		// While the hero is away, the cell offers a return and hides the get button.
		Assert.True(cell.ReturnButton.activeSelf && !cell.GetButton.activeSelf);
		DM.vExploreInfo[0].nRemainTime = 1;	// the time passes (as the comeback reward lowers it)
		Game.Run("wait 2");
		// Once the time runs out the get button shows.
		Assert.True(cell.GetButton.activeSelf);
		int equipment = Equipment();
		DM.vExploreInfo[0].sEquipGrade.Value = 20;	// as sent at best wave 200: knife icons run to 100
		UnityEngine.Random.InitState(4);	// a knife among what it brings
		Game.Run("tap ExploreCell[0].ClickGetButton", "wait 2", "tap ExplorePackPopup.ClickAllOpen", "wait 1");
		ExplorePackPopup pack = Game.Find<ExplorePackPopup>();
		// The knife in the last pack shows the grade-20 sprite.
		Assert.Equal("20", pack.ProductParents[pack.equipList.Count - 1].EquipSprite[pack.equipList.FindIndex(e => e.Type == EquipType.Knife)].spriteName);
		Assert.InRange(Equipment() - equipment, 1, 2);	// a short trip brings one or two
		// Collecting ends the exploration and shows the pack's More button.
		Assert.True(Game.Find<ExplorePackPopup>().MoreOkayButton.activeSelf);
		Assert.False(DM.vExploreInfo[0].bIsExplore);
	}

	[Fact]
	public void EachDungeonOpensAtItsBestWave()
	{
		// One wave short of the 20 the special dungeons need.
		Player(19, false);
		// Both the lock button and the dungeon button refuse with a toast naming wave 20.
		Assert.Equal(string.Format(Text("ContentsLockCommentText"), Text("AdventureText"), 20), Toast(Game.Run("tap GameMain.ClickLockButton SpecialDungeonLock", "wait 0.2", "show")));
		Assert.Equal(string.Format(Text("WaveLockMessageText"), 20), Toast(Game.Run("tap GameMain.ClickSpecialDungeon", "wait 0.2", "show")));
		Assert.Null(Game.Find<SpecialDungeonPopup>());

		DM.sBestWave.Value = 20;
		Open("ClickBossDungeon");
		Assert.NotNull(Game.Find<BossStagePopup>());
		// At wave 20 the boss dungeon's lock hides while the next three stay locked.
		Assert.Equal(new[] { false, true, true, true }, Game.Find<SpecialDungeonPopup>().LockObjects.Take(4).Select(o => o.activeSelf));
		Game.Run("tap BossStagePopup.ClickClose", "wait 2");
		// Each other dungeon refuses with its own wave: 30, 25 and 40.
		foreach ((string dungeon, int wave) in new[] { ("ClickInfiniteDungeon", 30), ("ClickGoldDungeon", 25), ("ClickExplorer", 40) })
			Assert.Equal(string.Format(Text("WaveLockMessageText"), wave), Toast(Game.Run("tap SpecialDungeonPopup." + dungeon, "wait 0.2", "show")));
	}

	[Fact]
	public void NoTicketNoEntryAndTheAutoRunSpendsOneAWave()
	{
		Player(50, true);
		// No boss or gold tickets, and two infinite tickets: one to enter and one for the auto
		// check to pay.
		DM.sBossTicket.Value = DM.sGoldTicket.Value = 0;
		DM.sInfiniteTicket.Value = 2;
		Open("ClickBossDungeon");
		Assert.Equal(Text("BossLessTicketText"), Toast(Game.Run("tap BossStageCellObject[0].ClickEnterBossStage", "wait 0.2", "show")));
		Game.Run("tap BossStagePopup.ClickClose", "wait 2", "tap SpecialDungeonPopup.ClickGoldDungeon", "wait 2");
		Assert.Equal(Text("GoldLessTicketText"), Toast(Game.Run("tap GoldStageCell[0].ClickEnterGoldStage", "wait 0.2", "show")));
		// Refused entries leave the player in single mode.
		Assert.Equal(GameMode.Single, DM.eGameMode);

		// ClickCheck turns on the auto run before entering.
		Game.Run("tap GoldStagePopup.ClickClose", "wait 2", "tap SpecialDungeonPopup.ClickInfiniteDungeon", "wait 2", "tap InfinitePopup.ClickCheck", "tap InfinitePopup.ClickEnterInfiniteDungeon");
		WaitFor(() => DM.m_nInfiniteModeStep == 1, 30);
		Assert.Equal(0, DM.sInfiniteTicket.Value);	// the auto check pays the next wave
		Assert.Null(Game.Find<InfiniteContinuePopup>());
		WaitFor(() => Game.Find<InfiniteContinuePopup>() != null, 30);
		// With no tickets left, entering again from the continue popup is refused and the popup
		// stays.
		Assert.Equal(Text("InfiniteLessTicketText"), Toast(Game.Run("wait 2", "tap InfiniteContinuePopup.ClickEnterInfiniteDungeon", "wait 0.2", "show")));
		Assert.NotNull(Game.Find<InfiniteContinuePopup>());
	}

	[Fact]
	public void ALostRunPaysByItsStarsAndOpensNoStage()
	{
		// The weak player loses both runs.
		Player(50, false);
		Open("ClickBossDungeon");
		Game.Run("tap BossStageCellObject[0].ClickEnterBossStage");
		WaitFor(() => Game.Find<BossResultPopup>() != null, 40);
		Assert.Equal(GameResultType.LOSE, DM.m_eGameResultType);
		Assert.Equal(new[] { 1 }, DM.vWorldBossStageData.Values);	// under half the boss's HP taken: one star
		Assert.Equal(Text("BossResultPopup_FailedText"), Game.Find<BossResultPopup>().TitleLabel.text);
		// A lost run still spends its ticket.
		Assert.Equal(4, DM.sBossTicket.Value);
		Game.Run("tap BossResultPopup.ClickOkButton", "wait 2");

		Open("ClickGoldDungeon");
		Game.Run("tap GoldStageCell[0].ClickEnterGoldStage");
		WaitFor(() => Game.Find<GoldStageResultPopup>() != null, 40);
		// Kills in the wave stay under half the gold wave's monsters.
		Assert.InRange(DM.m_nWaveinDieMonsterCount, 0, DM.mGoldWaveData.Count / 2 - 1);
		Assert.Equal(new[] { 1 }, DM.vGoldStageData.Values);	// under half the monsters killed: one star
		// The gold ticket is spent on a loss as well.
		Assert.Equal(4, DM.sGoldTicket.Value);
	}

	[Fact]
	public void TicketsRefillByMonstersAndByTimeUpToTheirMax()
	{
		Player(50, false);
		DM.sBossTicket.Value = DM.sInfiniteTicket.Value = 3;
		// Backdating the last drop by the create time plus a second lets the next kill drop one
		// ticket of each kind.
		DM.mLastGetBossTicketTime = DM.mLastGetInfiniteTicketTime = HDTime.Time.AddSeconds(-CommonHeader.BossTicketCreateTime - 1);
		WaitFor(() => DM.sBossTicket.Value == 4 && DM.sInfiniteTicket.Value == 4, 30);
		long kills = DM.vAchievementList[AchievementType.MonsterKill].nNowCompleteCount;
		// Three more kills inside the ten minutes bring no second boss ticket.
		WaitFor(() => DM.vAchievementList[AchievementType.MonsterKill].nNowCompleteCount > kills + 2, 30);
		Assert.Equal(4, DM.sBossTicket.Value);	// one a ten minutes

		DM.UseTicket(CommonHeader.GoldStageUseTicket, GameMode.Gold);	// what a gold run's result spends
		DM.UseTicket(CommonHeader.GoldStageUseTicket, GameMode.Gold);
		// Below the maximum, the gold tickets start charging.
		Assert.True(DM.GoldTicketChargeFlag);
		DM.GoldTicketTime = 1;	// the time passes
		Game.Run("wait 2");
		// One ticket is back after the timer ran out.
		Assert.Equal(4, DM.sGoldTicket.Value);
		// The timer restarts at the create time, less up to the second just waited.
		Assert.InRange(DM.GoldTicketTime, CommonHeader.GoldTicketCreateTime - 1, CommonHeader.GoldTicketCreateTime);
		Open("ClickGoldDungeon");
		Assert.StartsWith("09:", Game.Find<GoldStagePopup>().GoldTicketTimeLabel.text);
		DM.GoldTicketTime = 1;
		Game.Run("wait 2");
		// A second refill makes five; charging stops and the countdown stays at zero.
		Assert.Equal(5, DM.sGoldTicket.Value);
		Assert.False(DM.GoldTicketChargeFlag);
		Assert.Equal("00:00", Game.Find<GoldStagePopup>().GoldTicketTimeLabel.text);
	}

	[Fact]
	public void AnExplorationCalledBackBringsNothing()
	{
		Player(40, false);
		DM.AddMagicStone(100);
		Open("ClickExplorer");
		Game.Run("tap ExploreCell[0].ClickStoreButton", "wait 2", "tap CostumeCell[1].ClickBuyFromMagicStone");
		Open("ClickExplorer");
		// The third trip choice is the long one.
		Game.Run("tap ExploreCell[0].ClickSendButton", "wait 2", "tap ExploreSendCell[2].ClickSendButton", "wait 2");
		Assert.Equal(ExploreType.Long, DM.vExploreInfo[0].eExploreType);
		// Equipment grade 4 at best wave 40, as grade 20 at best wave 200 in the first test.
		Assert.Equal(4, DM.vExploreInfo[0].sEquipGrade.Value);
		int equipment = Equipment();
		// Calls the hero back and confirms in the select popup.
		Game.Run("tap ExploreCell[0].ClickReturnButton", "wait 2", "tap SelectPopup.ClickYesButton", "wait 2");
		ExploreCell cell = Game.Find<ExploreCell>();
		Assert.False(DM.vExploreInfo[0].bIsExplore);
		// The call-back brings no equipment, and the cell is ready to send again.
		Assert.Equal(equipment, Equipment());
		Assert.Equal(Text("ExplorePopup_WaitText"), cell.InfoLabel.text);
		Assert.True(cell.SendButton.activeSelf);
	}
}
