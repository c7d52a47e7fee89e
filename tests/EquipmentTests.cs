using System;
using System.Linq;
using DefineEnum;
using DefineStruct;
using Xunit;
using Xunit.Abstractions;

public class EquipmentTests
{
	readonly ITestOutputHelper o;
	public EquipmentTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		for (int i = 0; i < 6; i++)
		{
			Game.Run("wait 20");
			o.WriteLine("wave " + dm.nNowWave.Value + " best " + dm.sBestWave.Value + " gold " + dm.sGold.Value + " equips " + string.Join(",", Enumerable.Range(0, 5).Select(t => dm.vEquipStorage[(EquipType)t].Count)) + " state " + dm.m_eGameState);
		}
	}
}
