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
			"tap RebornPopup.ClickNormalRebornButton", "wait 7", "show", "tap RevivalCellObject[0].ClickUnlock", "tap RevivalCellObject[0].ClickLevelup", "show",
			"tap RevivalCellObject[0].ClickUpgradeGrade", "wait 2", "show", "tap EvolutionPopup.ClosePopup", "wait 2", "tap RevivalTabScript.ClickReborn", "wait 2", "show",
			"tap RebornPopup.ClickOKButton", "wait 2", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore4", "tap RebirthCell[0].ClickInfo", "wait 2", "show");
		System.IO.File.WriteAllText("/tmp/rebirth/s1.txt", s);
		System.IO.File.WriteAllText("/tmp/rebirth/v.txt", dm.sRebirthPoint.Value + " " + dm.sAccConquerorPoint.Value + " " + dm.mRevivalCount + " " + dm.GetConquerorLevel(ConquerorType.VoodooPriests) + " " + dm.mMyRankingInfo.vNowRankingList[RankingType.Rebirth]+ " " + dm.mMyRankingInfo.vScoreList[RankingType.Rebirth]);
	}
}
