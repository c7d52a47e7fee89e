// The hero's rules: his attack lowers a monster's HP, a dead monster drops its gold, and the stones a
// disassembly gives are what an equipment level-up then uses.
using DefineEnum;
using Xunit;

public class HeroObjectTests
{
	/// <summary>
	/// Enters the game and closes every popup so the auto-played wave can run, then polls in 0.1 s
	/// steps, at most 100 times (about 10 s of game time), until some active monster has HP above
	/// zero. If none comes, the assert fails the test, so callers can always pick a live monster.
	/// </summary>
	static DataManager StartBattle()
	{
		Game.EnterGame();
		DormeBex.PopupManager.instance.CloseAllPopup(); // the wave has started on its own (auto play)
		DataManager DM = DataManager.instance;
		for (int i = 0; i < 100 && !DM.MonsterManager.Exists(m => m.Stat.sHp.Value > 0 && m.gameObject.activeInHierarchy); i++)
			Game.Run("wait 0.1");
		Assert.True(DM.MonsterManager.Exists(m => m.Stat.sHp.Value > 0 && m.gameObject.activeInHierarchy), "a monster comes");
		return DM;
	}

	[Fact]
	public void HeroAttackLowersMonsterHpAndDeadMonsterDropsGold()
	{
		DataManager DM = StartBattle();
		MonsterObject monster = DM.MonsterManager.FindLast(m => m.Stat.sHp.Value > 0 && m.gameObject.activeInHierarchy);
		// sDex is zeroed before the hits. HP is raised to 1,000,000 so one normal attack cannot
		// bring it to zero and leaves a drop that can be measured.
		monster.Stat.sDex.Value = 0;
		monster.Stat.sHp.Value = monster.Stat.sHpMax.Value = 1000000;
		long hp = monster.Stat.sHp.Value;

		monster.Attack(DM.mHeroObject.NormalAttack());
		Game.Run("wait 0.3");
		Assert.True(monster.Stat.sHp.Value < hp, "the hit lowers the monster's HP");

		// With HP at 1, the next hit kills. Setting both Min and Max of the drop to 1000 fixes the
		// gold it gives. The purse check uses >= because the hero keeps earning gold during the
		// waits.
		monster.Stat.sHp.Value = 1;
		monster.Stat.mDropGold.Min.Value = monster.Stat.mDropGold.Max.Value = 1000;
		long gold = DM.sGold.Value;
		Game.Run("wait 0.5");
		monster.Attack(DM.mHeroObject.NormalAttack());
		Game.Run("wait 3");
		Assert.Equal(0, monster.Stat.sHp.Value);
		Assert.True(DM.sGold.Value - gold >= 1000, "its gold reaches the purse");
	}

	[Fact]
	public void DisassemblyGivesStonesThatLevelUpUses()
	{
		DataManager DM = StartBattle();
		Game.Run("tap GameMain.ClickEquipmentButton");
		DM.AddEquipment(EquipType.WeaponL, 10, 0);
		long stones = DM.sEquipStone[EquipType.WeaponL].Value;

		EquipDisassamblePopup popup = DormeBex.PopupManager.instance.CreatePopup<EquipDisassamblePopup>(PopupType.EquipDisassamblePopup);
		// Setting gets the index of the last entry in the WeaponL storage.
		popup.Setting(DM.vEquipStorage[EquipType.WeaponL].Count - 1);
		Game.Run("tap EquipDisassamblePopup.ClickDisassamble");
		long got = DM.sEquipStone[EquipType.WeaponL].Value - stones;
		Assert.True(got > 0, "the disassembly adds stones");

		int level = DM.vEquipUseStorage[EquipType.WeaponL].sLevel.Value;
		Game.Run("tap EquipCharacterScript.ClickLevelUp");
		Assert.Equal(level + 1, DM.vEquipUseStorage[EquipType.WeaponL].sLevel.Value);
		// The level-up must leave fewer stones than the total held right after the disassembly
		// (stones + got).
		Assert.True(DM.sEquipStone[EquipType.WeaponL].Value < stones + got, "the level-up uses them");
	}
}
