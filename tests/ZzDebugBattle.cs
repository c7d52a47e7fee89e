using System;
using DefineEnum;
using Xunit;
public class ZzDebugBattle
{
	[Fact]
	public void Dbg()
	{
		var DM = DataManager.instance;
		Game.EnterGame();
		Game.Run("tap EventPopup.DeleteMethod", "wait 0.5");
		DM = DataManager.instance;
		DM.mHighRevivalWave = 30;
		DM.GoGameWave(15);
		for (int i = 0; i < 40; i++) Game.Run("wait 0.1");
		Game.Run("tap GameMain.ClickAutoPlay");
		var sb = new System.Text.StringBuilder();
		for (int i = 0; i < 300; i++)
		{
			foreach (MonsterObject m in DM.MonsterManager) if (m.Stat.sHp.Value > 1) m.Stat.sHp.Value = 1;
			Game.Run("wait 0.1");
			sb.Append($"{i}:{DM.m_eGameState}/{DM.m_nNowWave}/{DM.m_fWaveStartTime:F2}/{DM.m_nMonsterCreatedIndex}/{DM.m_nWaveinDieMonsterCount} ");
			if (i == 100) { DM.PerfectClearFlag = false; Game.Run("tap GameMain.ClickReTryWaveButton"); sb.Append("RETRY "); }
		}
		Assert.True(false, sb.ToString());
	}
}
