// Rebirth: the revival tab (RevivalTabScript, RevivalCellObject), RebornPopup, the rebirth store (SubTabRebirth, RebirthCell).
using DefineEnum;
using Xunit;

public class RebirthTests
{
	[Fact]
	public void RebirthAtWave150ThenSpendThePoints()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.sBestWave.Value = dm.mHighRevivalWave = dm.nNowWave.Value = 150;	// as a warp coupon (Web_Coupon WarpN) sets it
		string s = Game.Run("tap GameMain.ClickRevivalTabButton", "tap RevivalTabScript.ClickReborn", "wait 2", "show",
			"tap RebornPopup.ClickNormalRebornButton");
		s += "\nFLAG " + dm.GM.ReborningFlag + " wave " + dm.nNowWave.Value + " t " + UnityEngine.Time.realtimeSinceStartup + "\n";
		s += Game.Run("wait 6", "show");
		s += "\nFLAG " + dm.GM.ReborningFlag + " wave " + dm.nNowWave.Value + " t " + UnityEngine.Time.realtimeSinceStartup + " pt " + dm.sRebirthPoint.Value + "\n";
		System.IO.File.WriteAllText("/tmp/rebirth/s1.txt", s);
	}
}
