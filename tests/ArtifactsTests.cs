// Artifacts (ArtifactPopup, GamblePopup, ArtifactCell/ArtifactObject, ArtifactInfoPopup) and a rune picked up in battle.
using DefineEnum;
using DefineStruct;
using UnityEngine;
using Xunit;

public class ArtifactsTests
{
	static DataManager DM { get { return DataManager.instance; } }

	/// <summary>
	/// Returns the last toast's text from a screen dump, or null when none shows; 29 is the length
	/// of the searched prefix, and the split keeps just that label's line.
	/// </summary>
	static string Toast(string screen)
	{
		int at = screen.LastIndexOf("ToastPopup(Clone)/TextLabel: ");
		return at < 0 ? null : screen.Substring(at + 29).Split('\n')[0];
	}

	/// <summary>
	/// Builds a MonsterObject on an inactive GameObject, so Unity runs none of its callbacks; the
	/// artifact lookups read just its attribute and boss flag.
	/// </summary>
	static MonsterObject Monster(AttributeType type, bool boss)
	{
		GameObject go = new GameObject("Monster");
		go.SetActive(false);
		MonsterObject monster = go.AddComponent<MonsterObject>();
		monster.mAttributeType = type;
		monster.bBossMonsterFlag = boss;
		return monster;
	}

	[Fact]
	public void DrawAnArtifactWithBlackGoldAndLookAtIt()
	{
		Game.EnterGame();
		DM.AddBlackGold(150);
		Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickAtifactButton", "tap GameMain.ClickArtifact", "wait 1");
		UnityEngine.Random.InitState(1); // the draw's roll: 8
		string screen = Game.Run("tap ArtifactPopup.ClickGambleBlackGold", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1", "show");

		// The 150 added less the draw's 100 black gold price, the same price the next test refuses
		// at 99.
		Assert.Equal(50, DM.sBlackGold.Value);
		Assert.Equal(ArtifactType.ElectricNormalMonAttack, DM.mGambleArtifactInfo);
		Assert.Equal(1, DM.mArtifactDataList[ArtifactType.ElectricNormalMonAttack].nLevel);
		Assert.Contains("PopupObjects20/mNameLabel: Electric Charm", screen);
		Assert.Contains("PopupObjects6/mBlackGoldLabel: 50", screen);
		Assert.Contains("PopupObjects6/mScrollGrid/vCellList2/ArtifactObjects0/LevelLabel: Lv.1", screen);
		// The grid lists exactly one artifact object: the one just drawn.
		Assert.Single(screen.Split('\n'), l => l.Contains("ArtifactObjects"));

		screen = Game.Run("tap GamblePopup.CloseGamblePopup", "wait 2", "tap ArtifactObject[8].ClickArtifact", "wait 1", "show");
		Assert.Contains("PopupObjects7/mLevelLabel: Lv.1", screen);
		Assert.Contains("PopupObjects7/mAbilityLabel: Attack vs monsters +6%", screen);

		Game.Run("tap ArtifactInfoPopup.ClosePopup", "wait 2", "tap ArtifactPopup.DeleteMethod", "wait 2");
		Assert.Null(Game.Find<ArtifactPopup>());
	}

	[Fact]
	public void EachDrawCostsItsPriceOrIsRefused()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickArtifact", "wait 1");
		// Each balance is one short: 99 of the 100 black gold and 299 of the 300 magic stones a
		// draw costs.
		DM.AddBlackGold(99);
		DM.AddMagicStone(299);
		string screen = Game.Run("tap ArtifactPopup.ClickGambleBlackGold", "wait 0.2", "show");
		Assert.Equal(HDTextLanguage.TextManager.instance.GetText("ArtifactBlackGoldLack"), Toast(screen));
		screen = Game.Run("tap ArtifactPopup.ClickGambleMagicStone", "wait 0.2", "show");
		Assert.Equal(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"), Toast(screen));
		// Refused draws count nothing toward the buy-artifact achievement.
		Assert.Equal(0, DM.vAchievementList[AchievementType.BuyArtifact].nNowCompleteCount);

		DM.AddBlackGold(1);
		Game.Run("tap ArtifactPopup.ClickGambleBlackGold", "wait 2", "tap GamblePopup.CloseGamblePopup", "wait 2");
		Assert.Equal(0, DM.sBlackGold.Value);
		// This covers 300 for the magic stone draw plus 240 for one More. The next More tap finds
		// no stones left, so the five counted draws are black gold, magic stone, one More and the
		// two free ones.
		DM.AddMagicStone(1 + 240);
		Game.Run("tap ArtifactPopup.ClickGambleMagicStone", "wait 2", "tap GamblePopup.ClickOpenTouch", "wait 1", "tap GamblePopup.ClickMoreButton");
		Assert.Equal(0, DM.sMagicStone.Value);
		Game.Run("tap GamblePopup.ClickMoreButton", "wait 0.2", "tap GamblePopup.CloseGamblePopup", "wait 2",
			"tap ArtifactPopup.ClickGambleFree", "wait 2", "tap GamblePopup.CloseGamblePopup", "wait 2", "tap ArtifactPopup.ClickGambleMagicStoneFree");
		Assert.Equal(5, DM.vAchievementList[AchievementType.BuyArtifact].nNowCompleteCount);

		int levels = 0;
		foreach (var item in DM.mArtifactDataList)
		{
			ArtifactData data = DM.mArtifactData.GetData(item.Key);
			levels += item.Value.nLevel;
			// Each drawn artifact has gained a level, and its ability value is sStartValue plus
			// sAccValue per level, or 0 while it is unowned.
			Assert.Equal(item.Value.nLevel == 0 ? 0f : data.sStartValue.Value + data.sAccValue.Value * item.Value.nLevel, item.Value.fAbilityValue);
		}
		Assert.Equal(5, levels);
	}

	[Fact]
	public void ArtifactsRaiseAttackOnlyAgainstTheirMonsters()
	{
		Game.EnterGame();
		DM.mArtifactDataList[ArtifactType.FireBossMonAttack].nLevel = 2;
		DM.mArtifactDataList[ArtifactType.Map1BossMonAttack].nLevel = 1;
		DM.mArtifactDataList[ArtifactType.WaterNormalMonAttack].nLevel = 1;
		DM.ArtifactAbilityRefresh();

		MonsterObject fireBoss = Monster(AttributeType.Fire, true);
		// A fire boss in the first world matches the fire boss artifact at level 2 (7) and the
		// map-1 boss artifact (6). A water normal monster matches the water artifact, and a fire
		// normal monster matches none.
		Assert.Equal(7f + 6f, DM.GetArtifactValue(fireBoss));
		Assert.Equal(6f, DM.GetArtifactValue(Monster(AttributeType.Water, false)));
		Assert.Equal(0f, DM.GetArtifactValue(Monster(AttributeType.Fire, false)));
		// Past the first world's stages the map-1 artifact no longer applies, leaving 7.
		DM.m_nNowWave = CommonHeader.StagePerWorld + 1;
		Assert.Equal(7f, DM.GetArtifactValue(fireBoss));
		long attack = DM.GetStatLongValue(HeroStatType.Att);
		Assert.True(DM.GetStatLongValue(HeroStatType.Att, fireBoss) > attack);
		// With no matching artifact, attack is unchanged.
		Assert.Equal(attack, DM.GetStatLongValue(HeroStatType.Att, Monster(AttributeType.Fire, false)));
	}

	[Fact]
	public void ARuneFliesToTheHeroAndShowsItsCount()
	{
		Game.EnterGame();
		DM.BatterySaveModeActiveFlag = false;	// the player's auto power saving is off: the game may run a minute while the clock times the flight
		GameObject go = (GameObject)Object.Instantiate(ResourceManager.GetInstance().RuneAObject, DM.CoinParent);
		RuneObject rune = go.GetComponent<RuneObject>();
		rune.Init(RuneType.Attack, 2);
		rune.FastGetItem();
		var clock = System.Diagnostics.Stopwatch.StartNew(); // the flight is timed by the clock
		// Polls in 0.05 s steps until the rune's object is destroyed on arrival or three real
		// seconds pass; Unity's == treats a destroyed object as null.
		while (go != null && clock.ElapsedMilliseconds < 3000)
			Game.Run("wait 0.05");
		Assert.True(go == null);
		// The effect label shows the count given to Init.
		Assert.Contains("DamageEffectPanel/ItemGetEffect(Clone): x2", Game.Run("show"));
	}
}
