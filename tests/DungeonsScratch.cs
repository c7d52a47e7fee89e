using System.IO;
using Xunit;
public class DungeonsScratch
{
	static DataManager DM { get { return DataManager.instance; } }
	static void Log(string s) { File.AppendAllText("/tmp/dungeons/out.txt", s + "\n"); }
	static string Pop(string screen)
	{
		var sb = new System.Text.StringBuilder();
		foreach (var l in screen.Split('\n')) if (l.StartsWith("PopupParent/") && !l.Contains("PopupObjects38") || l.Contains("mSP") || l.Contains("Wave")) sb.AppendLine(l);
		return sb.ToString();
	}
	[Fact]
	public void Scratch()
	{
		File.WriteAllText("/tmp/dungeons/out.txt", "");
		Game.EnterGame();
		DM.sBestWave.Value = 50;
		Log(Pop(Game.Run("tap EventPopup.ClosePopup", "wait 2", "tap GameMain.ClickSpecialDungeon", "wait 2", "show")));
		Log("--- boss");
		Log(Pop(Game.Run("tap SpecialDungeonPopup.ClickBossDungeon", "wait 2", "show")));
		Log("--- enter " + DM.sBossTicket.Value);
		Log(Pop(Game.Run("tap BossStageCellObject[0].ClickEnterBossStage", "wait 5", "show")));
		Log("mode " + DM.eGameMode + " " + DM.m_eGameState + " " + DM.sBossTicket.Value);
		Game.Run("wait 20");
		Log("mode " + DM.eGameMode + " " + DM.m_eGameState + " " + DM.sBossTicket.Value + " stars " + string.Join(",", DM.vWorldBossStageData.Values));
		Log(Pop(Game.Run("tap BossResultPopup.ClickOkButton", "wait 5", "show")));
		Log("mode " + DM.eGameMode + " " + DM.m_eGameState + " wave " + DM.m_nNowWave + " mons " + DM.MonsterManager.Count);
		DM.vEquipUseStorage[DefineEnum.EquipType.WeaponL].sFixedAbility.Value = 3000;
		DM.vEquipUseStorage[DefineEnum.EquipType.Jacket].sFixedAbility.Value = 100000;
		Log(Pop(Game.Run("tap GameMain.ClickSpecialDungeon", "wait 2", "tap SpecialDungeonPopup.ClickBossDungeon", "wait 2", "tap BossStageCellObject[0].ClickEnterBossStage", "wait 3", "show")));
		for (int i = 0; i < 30; i++) { Game.Run("wait 1"); Log(i + " " + DM.m_eGameState + " boss " + DM.WorldBossHp + "/" + DM.WorldBossMaxHp + " hero " + DM.mHeroObject.Stat.sHp.Value + " t " + DM.m_fWaveStartTime + " mons " + DM.MonsterManager.Count + " lim " + DM.BossLimitNowTime); if (DM.m_eGameState == DefineEnum.GameState.NONE) break; }
		Log(Pop(Game.Run("show")));
		Log("mode " + DM.eGameMode + " " + DM.m_eGameState + " " + DM.sBossTicket.Value + " stars " + string.Join(",", DM.vWorldBossStageData.Values));
		Log(Pop(Game.Run("tap BossResultPopup.ClickOkButton", "wait 5", "tap GameMain.ClickSpecialDungeon", "wait 2", "tap SpecialDungeonPopup.ClickBossDungeon", "wait 2", "show")));
	}
}
