// Saving and loading the player's progress (DataManager.SaveDataFile / ReadDataFile, PlayerPrefs "SaveData").
using System;
using DefineEnum;
using DefineStruct;
using Xunit;

public class SaveTests
{
	[Fact]
	public void FirstStartIsANewGame()
	{
		// A start without a save dir begins a new game: the first-play flag is set, gold is 0 and
		// the Att level is 1.
		Game.Start();
		Game.Run("wait 1");
		DataManager dm = DataManager.instance;
		Assert.True(dm.m_bFirstPlayFlag);
		Assert.Equal(0, dm.sGold.Value);
		Assert.Equal(1, dm.vHeroLevel[HeroStatType.Att].Value);
	}

	[Fact]
	public void SaveThenReadRestoresTheState()
	{
		string dir = Game.EnterGame();
		DataManager dm = DataManager.instance;
		// One value is changed in each saved part (money, levels, skills, equipment, pet,
		// artifact, conqueror, achievement, buff, mail, settings and revival count), and each is
		// checked after the reload.
		dm.sGold.Value = 123456;
		dm.sMagicStone.Value = 77;
		dm.sBossTicket.Value = 9;
		dm.vHeroLevel[HeroStatType.Def].Value = 12;
		dm.sSkillStone[SkillType.Steal].Value = 30;
		dm.vSkillInfo[SkillType.Steal].sNowLevel.Value = 6;
		dm.sEquipStone[EquipType.Head].Value = 40;
		EquipmentInfo equip = new EquipmentInfo();
		equip.Type = EquipType.Head;
		equip.UniqueIndex = 501;
		equip.Grade = 3;
		equip.sLevel.Value = 4;
		equip.sAbility.Value = 321;
		dm.vEquipStorage[EquipType.Head].Add(equip);
		dm.vPetUseStorage[PetType.Flyer].Grade = 5;
		dm.mArtifactDataList[ArtifactType.Map1BossMonAttack].nLevel = 2;
		dm.m_vConquerorDataList[ConquerorType.Merchant].bConquerorUnlockFlag = true;
		dm.m_vConquerorDataList[ConquerorType.Merchant].nConquerorNowLevel = 5;
		dm.vConquerorOrderList.Add((int)ConquerorType.Merchant);
		dm.vAchievementList[AchievementType.MonsterKill].nNowCompleteCount = 88;
		dm.vBuffData[StoreBuffType.Gold].longTime = 600;
		dm.AddMail(MailProductType.Gold, 500);
		dm.m_bBGMFlag = false;
		dm.BatterySaveModeActiveFlag = false;
		dm.mRevivalCount = 3;
		dm.SaveDataFile();

		// Starting again on the same dir builds a new DataManager (NotSame) that reads the saved
		// file.
		Game.Start(saveDir: dir);
		Game.Run("wait 1");
		DataManager loaded = DataManager.instance;
		Assert.NotSame(dm, loaded);
		Assert.Equal(123456, loaded.sGold.Value);
		Assert.Equal(77, loaded.sMagicStone.Value);
		Assert.Equal(9, loaded.sBossTicket.Value);
		Assert.Equal(12, loaded.vHeroLevel[HeroStatType.Def].Value);
		Assert.Equal(30, loaded.sSkillStone[SkillType.Steal].Value);
		Assert.Equal(6, loaded.vSkillInfo[SkillType.Steal].sNowLevel.Value);
		Assert.Equal(40, loaded.sEquipStone[EquipType.Head].Value);
		EquipmentInfo back = loaded.vEquipStorage[EquipType.Head].Find(e => e.UniqueIndex == 501);
		Assert.Equal(3, back.Grade);
		Assert.Equal(4, back.sLevel.Value);
		Assert.Equal(321, back.sAbility.Value);
		Assert.Equal(5, loaded.vPetUseStorage[PetType.Flyer].Grade);
		Assert.Equal(2, loaded.mArtifactDataList[ArtifactType.Map1BossMonAttack].nLevel);
		Assert.True(loaded.m_vConquerorDataList[ConquerorType.Merchant].bConquerorUnlockFlag);
		Assert.Equal(5, loaded.m_vConquerorDataList[ConquerorType.Merchant].nConquerorNowLevel);
		Assert.Contains((int)ConquerorType.Merchant, loaded.vConquerorOrderList);
		Assert.Equal(88, loaded.vAchievementList[AchievementType.MonsterKill].nNowCompleteCount);
		Assert.Equal(600, loaded.vBuffData[StoreBuffType.Gold].longTime);
		Assert.Contains(loaded.vMailList, m => m.mProductType == MailProductType.Gold && m.mProductValue.Value == 500);
		Assert.False(loaded.m_bBGMFlag);
		Assert.False(loaded.BatterySaveModeActiveFlag);
		Assert.Equal(3, loaded.mRevivalCount);
		Assert.False(loaded.m_bFirstPlayFlag);
	}

	[Fact]
	public void GoldAndLevelSurviveQuitAndRestart()
	{
		string dir = Game.EnterGame();
		DataManager dm = DataManager.instance;
		// The million gold pays the upgrade. No SaveDataFile is called before the restart, so the
		// restored gold and level show that Application.Quit stores them.
		dm.StoreAndAchievAddGold(1000000);
		Game.Run("tap CharacterCellObject.ClickUpgrade", "wait 1");
		long gold = dm.sGold.Value;
		int level = dm.vHeroLevel[HeroStatType.Att].Value;
		Assert.True(level > 1);
		UnityEngine.Application.Quit();

		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 1");
		Assert.Equal(gold, DataManager.instance.sGold.Value);
		Assert.Equal(level, DataManager.instance.vHeroLevel[HeroStatType.Att].Value);
	}

	[Fact]
	public void CloudSaveFromThePreferencesLoadsBack()
	{
		string dir = Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.sGold.Value = 4242;
		dm.vHeroLevel[HeroStatType.Hp].Value = 7;
		dm.SaveDataFile();
		Game.Run("tap GameMain.PreferencesOpen", "tap PreferencePopup.ClickSaveData", "wait 1");

		// After the cloud save of 4242 gold and Hp 7, the local data is changed to 1 and 1 and
		// saved.
		dm.sGold.Value = 1;
		dm.vHeroLevel[HeroStatType.Hp].Value = 1;
		dm.SaveDataFile();
		Game.Run("tap PreferencePopup.ClickLoadData", "wait 3");
		// The cloud load requests a quit and puts Hp 7 back into the running DataManager at once.
		// The restart then reads 4242 gold and Hp 7 from disk.
		Assert.True(UnityEngine.Engine.QuitRequested); // the game restarts on the loaded data
		Assert.Equal(7, dm.vHeroLevel[HeroStatType.Hp].Value);

		Game.Start(saveDir: dir);
		Game.Run("wait 1");
		Assert.Equal(4242, DataManager.instance.sGold.Value);
		Assert.Equal(7, DataManager.instance.vHeroLevel[HeroStatType.Hp].Value);
	}
}
