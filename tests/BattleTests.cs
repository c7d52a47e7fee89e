// The battle: waves run on their own (auto play), monsters hit and die, drops reach the purse, the hero dies
// and revives, the wave moves, skills and ad buffs run for their time, the power saving screen.
using System;
using DefineEnum;
using DefineStruct;
using Xunit;

/// <summary>
/// Plays battle frames through Game.Run waits and taps, forcing outcomes by writing values straight
/// into DataManager. HP 1 makes a single hit kill, dex 0 lets a target be hit while the hero's dex
/// of 101 keeps him from being hit, and huge HP keeps a wave from ending. Battle enters the game,
/// and WaitFor polls a condition in 0.1 s waits, failing the test if the condition never holds.
/// Alive picks a living monster, and Kill, ClearWave and HeroDies build on these. Each test starts
/// from Battle, then checks states, purse values, buttons and the labels of a "show" dump.
/// </summary>
public class BattleTests
{
	static DataManager DM => DataManager.instance;

	/// Enters the game as a player and closes the popup the loading shows (an open popup holds the next wave).
	static DataManager Battle()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.DeleteMethod", "wait 0.5");
		return DM;
	}

	/// <summary>
	/// Steps 0.1 s at a time, up to the given seconds (3 gives about 30 steps), and stops early
	/// once done holds. done is asked once more for the assert, so a condition with a side effect,
	/// as in the boss test, runs one extra time.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			Game.Run("wait 0.1");
		Assert.True(done(), "in time");
	}

	static MonsterObject Alive(Predicate<MonsterObject> which)
	{
		// Takes the last match in MonsterManager. A monster counts only with HP above 0 and its
		// object active in the hierarchy; null when none matches.
		return DM.MonsterManager.FindLast(m => m.Stat.sHp.Value > 0 && m.gameObject.activeInHierarchy && which(m));
	}

	static void Kill(MonsterObject monster)
	{
		// HP 1 and dex 0 let the hero's one normal attack kill without being evaded; then up to 3
		// s are allowed for the hit to land.
		monster.Stat.sHp.Value = 1;
		monster.Stat.sDex.Value = 0;
		monster.Attack(DM.mHeroObject.NormalAttack());
		WaitFor(() => monster.Stat.sHp.Value == 0, 3);
	}

	/// The hero clears the wave: every monster that comes has 1 HP left, and none of them hits him.
	static void ClearWave()
	{
		// Runs up to 20 s in 0.1 s waits (200 steps). Each step pulls every monster above 1 HP
		// down to 1, so monsters spawned later also die to one hit, and sets the hero's dex again.
		// The loop ends as soon as the wave number changes, and the assert requires a move of
		// exactly one.
		int wave = DM.m_nNowWave;
		for (float t = 0; t < 20 && DM.m_nNowWave == wave; t += 0.1f)
		{
			foreach (MonsterObject m in DM.MonsterManager)
				if (m.Stat.sHp.Value > 1) m.Stat.sHp.Value = 1;
			DM.mHeroObject.Stat.sDex.Value = 101;
			Game.Run("wait 0.1");
		}
		Assert.Equal(wave + 1, DM.m_nNowWave);
	}

	static void HeroDies()
	{
		// Dex 0 lets the 1e9 hit land. Death is then read from a revival button being shown, free
		// or magic stone, within 3 s.
		DM.mHeroObject.Stat.sDex.Value = 0;
		DM.AttackHeroToMonster(1e9f, null);
		WaitFor(() => DM.GM.FreeRevivalButton.activeSelf || DM.GM.RevivalToMagicStoneButton.activeSelf, 3);
	}

	[Fact]
	public void WavesAreClearedAndGoldRisesWhileThePlayerWatches()
	{
		Battle();
		// Pressing the attack button sets the Attack touch state; after the release, 25 s of waves
		// pass with no input.
		Game.Run("tap AttackButtonScript.OnPress True");
		Assert.Equal(GameTouchState.Attack, DM.m_eGameTouchState);
		Game.Run("tap AttackButtonScript.OnPress False", "wait 25");
		string screen = Game.Run("show");
		// The wave and gold labels must have moved off 1 and 0. The trailing \n keeps a label such
		// as 10 or 100 from counting as a match.
		Assert.DoesNotMatch("GameScene/mWaveLabel: 1\n", screen);
		Assert.DoesNotMatch("GameScene/mGoldLabel: 0\n", screen);
		Assert.True(DM.sBestWave.Value >= 2);
		Assert.Equal(DM.sBestWave.Value, DM.mHighRevivalWave);	// a new best wave also counts for the auto play score
		Assert.True(DM.NormalStageScore > 0);
	}

	[Fact]
	public void AMonsterHitLowersTheHeroAndHisDeathOffersRevivalsMagicStoneOnlyWhenPaid()
	{
		Battle();
		WaitFor(() => DM.m_eGameState == GameState.PLAY, 5);
		DM.mHeroObject.Stat.sDex.Value = 0;
		long hp = DM.mHeroObject.Stat.sHp.Value;
		long def = DM.GetStatLongValue(HeroStatType.Def);
		// Defence is taken off the attack: def + 20 takes 20, then def alone still takes 10,
		// making hp - 30 in all.
		DM.AttackHeroToMonster(def + 20, null);
		Assert.Equal(hp - 20, DM.mHeroObject.Stat.sHp.Value);
		DM.AttackHeroToMonster(def, null);
		Assert.Equal(hp - 30, DM.mHeroObject.Stat.sHp.Value); // at least 10

		// At the first death the free revival and ad buttons show, but the magic stone one does
		// not. The free revival refills HP to sHpMax and hides its button.
		HeroDies();
		Assert.Equal(GameResultType.LOSE, DM.m_eGameResultType);
		Assert.True(DM.GM.FreeRevivalButton.activeSelf && DM.GM.RevivalToAdButton.activeSelf);
		Assert.False(DM.GM.RevivalToMagicStoneButton.activeSelf);
		Game.Run("tap GameMain.RevivalToFreeButtonClick", "wait 0.5");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.Equal(DM.mHeroObject.Stat.sHpMax.Value, DM.mHeroObject.Stat.sHp.Value);
		Assert.False(DM.GM.FreeRevivalButton.activeSelf);

		HeroDies(); // the free revival is used: magic stone instead
		Assert.False(DM.GM.FreeRevivalButton.activeSelf);
		Assert.True(DM.GM.RevivalToMagicStoneButton.activeSelf);
		// The magic stone revival costs 30. With 29 it is refused with the lack toast, and both
		// the stone and HP 0 stay as they were; 30 pays and leaves 0 stone.
		DM.sMagicStone.Value = 29;
		string toast = Game.Run("tap GameMain.RevivalToMagicStoneButtonClick", "show");
		Assert.Contains(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), toast);
		Assert.Equal(29, DM.sMagicStone.Value);
		Assert.Equal(0, DM.mHeroObject.Stat.sHp.Value);
		DM.sMagicStone.Value = 30;
		Game.Run("tap GameMain.RevivalToMagicStoneButtonClick", "wait 0.5");
		Assert.Equal(0, DM.sMagicStone.Value);
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.True(DM.mHeroObject.Stat.sHp.Value > 0);

		HeroDies(); // the ad's revival comes when the ad ends
		// After the ad revival tap the hero is still dead at 10 s and playing again by 16 s.
		Game.Run("tap GameMain.RevivalToAdWatchButtonClick", "wait 10");
		Assert.Equal(0, DM.mHeroObject.Stat.sHp.Value);
		Game.Run("wait 6");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.True(DM.mHeroObject.Stat.sHp.Value > 0);
	}

	[Fact]
	public void DeadMonstersDropGoldTicketsAConquerorHitsAndTheTenthWavesBossDropsEquipment()
	{
		Battle();
		WaitFor(() => Alive(m => true) != null, 5);
		MonsterObject monster = Alive(m => true);
		// Drop gold is set to 100..101 so the purse check can ask for at least 100 more.
		monster.Stat.mDropGold.Min.Value = 100;
		monster.Stat.mDropGold.Max.Value = 101;
		DM.sBestWave.Value = CommonHeader.BossDungeonLimitWave; // boss tickets drop from here, one per wait
		// The last boss ticket is set BossTicketCreateTime + 1 s in the past, so one ticket is
		// due; from 0 the count must become exactly 1.
		DM.mLastGetBossTicketTime = HDTime.Time.AddSeconds(-CommonHeader.BossTicketCreateTime - 1);
		DM.sBossTicket.Value = 0;
		long gold = DM.sGold.Value;
		Kill(monster);
		Game.Run("wait 4");
		Assert.True(DM.sGold.Value >= gold + 100, "its gold reaches the purse");
		Assert.Equal(1, DM.sBossTicket.Value);

		ConquerorData warrior = DM.m_vConquerorDataList[ConquerorType.Warrior]; // a conqueror's missiles hit too
		warrior.bConquerorUnlockFlag = true;
		// The Warrior is unlocked with a huge fixed attack, set on the first conqueror slot and
		// shown. A monster with 1e8 HP must still reach 0 within 3 s.
		warrior.nFixedAttack = 1000000000;
		DM.GM.mConquerorHeros[0].Setting(ConquerorType.Warrior);
		DM.GM.mConquerorHeros[0].gameObject.SetActive(true);
		WaitFor(() => Alive(m => true) != null, 5);
		monster = Alive(m => true);
		monster.Stat.sHp.Value = monster.Stat.sHpMax.Value = 100000000;
		WaitFor(() => monster.Stat.sHp.Value == 0, 3);
		// The Warrior is locked again and the best wave set back to 1, so the count below picks up
		// only the boss's drop.
		warrior.bConquerorUnlockFlag = false;
		DM.sBestWave.Value = 1; // no equipment from common monsters (they drop some from wave 5)

		DM.GoGameWave(10);
		WaitFor(() => DM.m_nNowWave == 10 && DM.m_eGameState == GameState.PLAY, 5);
		// The assignment in the condition sets dex 101 on every poll and is always above 0, so
		// only a living boss decides the outcome.
		WaitFor(() => (DM.mHeroObject.Stat.sDex.Value = 101) > 0 && Alive(m => m.bBossMonsterFlag) != null, 15); // the hero evades all
		MonsterObject boss = Alive(m => m.bBossMonsterFlag);
		// Equipment is summed over every storage list before and after the boss dies; there must
		// be exactly one more piece.
		int equipment = 0;
		foreach (var list in DM.vEquipStorage.Values) equipment += list.Count;
		Kill(boss);
		Game.Run("wait 3");
		int after = 0;
		foreach (var list in DM.vEquipStorage.Values) after += list.Count;
		Assert.Equal(equipment + 1, after);
	}

	[Fact]
	public void AClearedWaveGoesUpAutoPlayStartsTheNextRetryAndWarpGoBack()
	{
		Battle();
		DM.mHighRevivalWave = 30;
		DM.GoGameWave(15);
		WaitFor(() => DM.m_nNowWave == 15 && DM.m_eGameState == GameState.PLAY, 5);
		// Clearing wave 15 makes the best wave 16 and leaves the game waiting before the next
		// wave.
		ClearWave();
		Assert.Equal(16, DM.sBestWave.Value);
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
		Game.Run("wait 4");
		Assert.Equal(GameState.PLAY, DM.m_eGameState); // auto play: 3 seconds, then the next wave

		// ClickAutoPlay turns AutoNextFlag off, so after the next clear the game stays in WAIT and
		// shows AutoTextLabelObject.
		Game.Run("tap GameMain.ClickAutoPlay");
		Assert.False(DM.GM.AutoNextFlag);
		ClearWave();
		Game.Run("wait 5");
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
		Assert.True(DM.GM.AutoTextLabelObject.activeSelf);

		DM.PerfectClearFlag = false; // the hero was hit: a retry plays the cleared wave again
		// ClearWave left the wave at 17; the retry goes back to 16 and plays it.
		Game.Run("tap GameMain.ClickReTryWaveButton", "wait 1");
		Assert.Equal(16, DM.m_nNowWave);
		Assert.Equal(GameState.PLAY, DM.m_eGameState);

		ClearWave();
		// After the third clear the wave is 17 again. The warp popup offers 7, and moving there
		// starts wave 7.
		Game.Run("tap GameMain.ClickWarp");
		Assert.Contains("MoveLabel1: 7", Game.Run("show"));
		Game.Run("tap WaveMovePopup.ClickMove1", "wait 3");
		Assert.Equal(7, DM.m_nNowWave);
		Assert.Equal(GameState.PLAY, DM.m_eGameState);

		HeroDies(); // no revival chosen: the same wave again
		// With auto play on and no revival taken, wave 7 is being played again 10 s later.
		Game.Run("tap GameMain.AutoPlayOnOff True", "wait 10");
		Assert.Equal(7, DM.m_nNowWave);
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
	}

	[Fact]
	public void EachSkillButtonUsesItsSkillOnlyWhenReadyAndItsTimeRunsOut()
	{
		Battle();
		Game.Run("tap GameMain.ClickSkillUse2");
		Assert.Equal(SkillState.Lock, DM.vSkillInfo[SkillType.AttackUp].eState); // opens at wave 5
		DM.sBestWave.Value = 100;
		DM.GM.SkillRefresh();
		// With best wave 100 and SkillRefresh, the first button's WeakPointAttack goes straight to
		// its cool down.
		Game.Run("tap GameMain.ClickSkillUse1");
		Assert.Equal(SkillState.Waiting, DM.vSkillInfo[SkillType.WeakPointAttack].eState); // cooling down

		// Every cool down is cut to 0.1 s so all skills are Ready after the 0.2 s wait. The
		// monsters get 1e9 HP so the wave, and the PLAY state, last through the ten taps.
		foreach (SkillInfo skill in DM.vSkillInfo.Values) skill.fNowCoolTime = 0.1f;
		WaitFor(() => DM.vMonsterColliderList.size > 0 && DM.m_eGameState == GameState.PLAY, 10); // the bombs want a monster
		foreach (MonsterObject m in DM.MonsterManager) m.Stat.sHp.Value = m.Stat.sHpMax.Value = 1000000000;
		Game.Run("wait 0.2");
		// Button i uses SkillType i - 1: ClickSkillUse1 is WeakPointAttack and ClickSkillUse2 is
		// AttackUp.
		for (int i = 1; i <= 10; i++)
		{
			Assert.Equal(SkillState.Ready, DM.vSkillInfo[(SkillType)(i - 1)].eState);
			Game.Run("tap GameMain.ClickSkillUse" + i);
			Assert.True(SkillState.Ready != DM.vSkillInfo[(SkillType)(i - 1)].eState, "skill " + i);
		}
		Assert.True(DM.mHeroObject.AttackUpEffect.activeSelf);
		// Right after use, AttackUp's fNowCoolTime holds its use time, within 1 s of
		// SkillUseRemainTime[1]. Cutting it to 0.1 ends the use, turning the skill to Waiting and
		// its effect off.
		Assert.InRange(DM.vSkillInfo[SkillType.AttackUp].fNowCoolTime, CommonHeader.SkillUseRemainTime[1] - 1, CommonHeader.SkillUseRemainTime[1]);
		DM.vSkillInfo[SkillType.AttackUp].fNowCoolTime = 0.1f;
		Game.Run("wait 0.2");
		Assert.Equal(SkillState.Waiting, DM.vSkillInfo[SkillType.AttackUp].eState);
		Assert.False(DM.mHeroObject.AttackUpEffect.activeSelf);
	}

	[Fact]
	public void AnAdBuffRunsForItsTimeAndPowerSavingStartsAfterItsWait()
	{
		Battle();
		// The gold buff is bought with an ad: it is not on 10 s after the yes, and it is on by 16
		// s.
		Game.Run("tap GameMain.ClickBuffGold2X", "tap SelectPopup.ClickYesButton", "wait 10");
		Assert.False(DM.vBuffData[StoreBuffType.Gold].bUseFlag); // the ad still plays
		Game.Run("wait 6");
		Assert.True(DM.vBuffData[StoreBuffType.Gold].bUseFlag);
		// The buff's label is counting down from just under 30 minutes.
		Assert.Contains("SingleBuffTimeLabel1: 29:5", Game.Run("show"));
		long gold = DM.sGold.Value;
		// With the buff on, adding 100 gold puts 200 in the purse.
		DM.AddGold(100);
		Assert.Equal(gold + 200, DM.sGold.Value);
		// longTime 1 ends the buff within the 1.5 s wait, and its label turns to OFF.
		DM.vBuffData[StoreBuffType.Gold].longTime = 1;
		Game.Run("wait 1.5");
		Assert.False(DM.vBuffData[StoreBuffType.Gold].bUseFlag);
		Assert.Contains("SingleBuffTimeLabel1: OFF", Game.Run("show"));

		// The waits since Battle add up to 0.5 + 10 + 6 + 1.5 + 30 = 48 s with no power saving
		// yet; 12 more reach 60.
		Game.Run("wait 30");
		Assert.False(DM.mBatterySaveModeFlag);
		Game.Run("wait 12"); // a minute since the game began
		Assert.True(DM.mBatterySaveModeFlag);
		Assert.True(DM.GM.BatterySavingModeObject.activeSelf);
		Game.Run("tap GameMain.ClickExitPowerSavingMode");
		Assert.False(DM.GM.BatterySavingModeObject.activeSelf);
	}
}
