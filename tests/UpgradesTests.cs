using System;
using DefineEnum;
using Xunit;
using Xunit.Abstractions;

public class UpgradesTests
{
	readonly ITestOutputHelper output;
	public UpgradesTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Probe()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.StoreAndAchievAddGold(1000);
		string s = Game.Run("tap GameMain.ClickCharacterStatButton", "wait 1", "tap CharacterCellObject[0].ClickUpgrade", "tap CharacterCellObject[1].ClickUpgrade", "wait 1", "show");
		output.WriteLine(s);
		output.WriteLine("gold " + dm.sGold.Value + " att " + dm.vHeroLevel[HeroStatType.Att].Value + " hp " + dm.vHeroLevel[HeroStatType.Hp].Value);
		dm.sSkillStone[SkillType.WeakPointAttack].Value = 5;
		s = Game.Run("tap GameMain.ClickSkillStatButton", "wait 1", "tap SkillCellObject[0].ClickUpgrade", "wait 1", "show");
		output.WriteLine(s);
		output.WriteLine("stone " + dm.sSkillStone[SkillType.WeakPointAttack].Value + " lv " + dm.vSkillInfo[SkillType.WeakPointAttack].sNowLevel.Value + " best " + dm.sBestWave.Value);
	}
}
