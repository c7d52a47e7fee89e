// Character and skill upgrades: the character tab (CharacterCellObject), the skill tab (SkillCellObject), locked contents.
using DefineEnum;
using Xunit;

public class UpgradesTests
{
	[Fact]
	public void UpgradeTwoStatsAndASkillThenOneThePlayerCannotPay()
	{
		Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		// StoreAndAchievAddGold adds the difference between 1000 and the current gold, so the
		// purse is exactly 1000 whatever the battle paid, and the later costs can be checked as
		// exact amounts.
		dm.StoreAndAchievAddGold(1000 - dm.sGold.Value); // a purse of 1000 (the battle has paid some)
		dm.sSkillStone[SkillType.WeakPointAttack].Value = 2;
		string attack = Game.Find<GameMain>().mAbilityLabels[0].text;
		// The first two upgrades take Attack and HP from level 1 to 2 at 10 gold each (1000 →
		// 980). The first skill tap spends both stones. The second tap finds none left and only
		// shows the toast.
		string screen = Game.Run("tap GameMain.ClickCharacterStatButton", "tap CharacterCellObject[0].ClickUpgrade",
			"tap CharacterCellObject[1].ClickUpgrade", "tap GameMain.ClickSkillStatButton", "tap SkillCellObject[0].ClickUpgrade",
			"tap SkillCellObject[0].ClickUpgrade", "wait 0.2", "show");

		Assert.Equal(2, dm.vHeroLevel[HeroStatType.Att].Value);
		Assert.Equal(2, dm.vHeroLevel[HeroStatType.Hp].Value);
		// Gold stays at 980 after the skill taps, so skill upgrades take only stones here, not
		// gold.
		Assert.Equal(980, dm.sGold.Value);
		Assert.Contains("GameScene/mGoldLabel: 980", screen);
		Assert.Contains("CharacterTabObject/mScrollGrid/vCellList0/mLevelLabel: LV.2", screen);
		Assert.Contains("CharacterTabObject/mScrollGrid/vCellList0/mCostLabel: 20", screen);
		Assert.NotEqual(attack, Game.Find<GameMain>().mAbilityLabels[0].text);
		Assert.Equal(2, dm.vSkillInfo[SkillType.WeakPointAttack].sNowLevel.Value);
		Assert.Equal(0, dm.sSkillStone[SkillType.WeakPointAttack].Value);
		Assert.Contains("mSkillTabObject/mScrollGrid/vCellList0/mLevelLabel: Lv.2", screen);
		Assert.Contains("ToastPopup(Clone)/TextLabel: Not enough skill stones.", screen);

		Game.Run("tap GameMain.ClickHideTab");
		Assert.True(dm.m_bHideFlag);
		Game.Run("tap GameMain.ClickCharacterStatButton");
		Assert.False(dm.m_bHideFlag);
	}

	[Fact]
	public void StatCostsSumTheLevelsAndAnUnpaidOrMaxedUpgradeChangesNothing()
	{
		Game.EnterGame();
		Game.Idle();
		DataManager dm = DataManager.instance;
		dm.sGold.Value = 0; // an empty purse (the battle has paid some)
		// A stat's step from level n costs 10 × n, so five levels from level 1 cost 10 + 20 + 30 +
		// 40 + 50 = 150.
		Assert.Equal(10 + 20 + 30 + 40 + 50, dm.GetHowManyGoldStatUpgrade(HeroStatType.Att, 5));
		// With 99 gold, three levels (10 + 20 + 30 = 60) are affordable, but a fourth would bring
		// the total to 100.
		Assert.Equal(3, dm.GetHowManyStatUpgradeToGold(HeroStatType.Att, 99));

		dm.StoreAndAchievAddGold(149);
		// 149 gold is one short of the 150 this tap needs. The test expects no partial purchase,
		// so the level and the gold stay put.
		Game.Run("tap GameMain.ClickCharacterStatButton", "tap CharacterTabScript.Up10", "tap CharacterCellObject[0].ClickUpgrade");
		Assert.Equal(1, dm.vHeroLevel[HeroStatType.Att].Value);
		Assert.Equal(149, dm.sGold.Value);
		dm.StoreAndAchievAddGold(1);
		Game.Run("tap CharacterCellObject[0].ClickUpgrade");
		Assert.Equal(6, dm.vHeroLevel[HeroStatType.Att].Value);
		Assert.Equal(0, dm.sGold.Value);

		// With an empty purse, Max mode buys nothing.
		Game.Run("tap CharacterTabScript.UpMax", "tap CharacterCellObject[1].ClickUpgrade");
		Assert.Equal(1, dm.vHeroLevel[HeroStatType.Hp].Value);

		dm.StoreAndAchievAddGold(100000);
		// The test treats level 30 as the cap: the tap spends no gold and shows the Max toast.
		dm.vHeroLevel[HeroStatType.Dex].Value = 30;
		string screen = Game.Run("tap CharacterTabScript.Up1", "tap CharacterCellObject[3].ClickUpgrade", "wait 0.2", "show");
		Assert.Equal(30, dm.vHeroLevel[HeroStatType.Dex].Value);
		Assert.Equal(100000, dm.sGold.Value);
		Assert.Contains("TextLabel: Max입니다.", screen);
	}

	[Fact]
	public void LockedContentsOpenAtTheirStageOrWhenBought()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		GameMain gm = Game.Find<GameMain>();
		string screen = Game.Run("tap GameMain.ClickLockButton RevivalLock", "wait 0.2", "show");
		Assert.Contains("50", screen.Substring(screen.IndexOf("ToastPopup")));
		Assert.False(Game.Find<SkillTabScript>().vCellList[1].mUpgradeButton.activeSelf);

		dm.sBestWave.Value = 17;
		gm.ContentsLockCheck();
		dm.LockContentsBuy(LockOpenType.Artifact);
		// After wave 17 and the Artifact purchase, only lock objects 3 and 4 stay shown.
		bool[] locked = { false, false, false, true, true, false };
		for (int i = 0; i < locked.Length; i++)
			Assert.Equal(locked[i], gm.LockObjects[i].activeSelf);
		Assert.True(dm.LockOpenStageFlag[(int)LockOpenType.Pet]);

		// Reopening the skill tab shows the cell's upgrade button that was hidden while locked.
		Game.Run("tap GameMain.ClickSkillStatButton");
		Assert.True(Game.Find<SkillTabScript>().vCellList[1].mUpgradeButton.activeSelf);
	}
}
