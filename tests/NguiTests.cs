// The screens' widgets as the game uses them: a scroll list lays out its cells on its grid, and labels show what the code sets.
using UnityEngine;
using Xunit;

public class NguiTests
{
	[Fact]
	public void SkillListFillsItsGridOfCellsAndTheirLabels()
	{
		Game.EnterGame();
		Game.Run("tap GameMain.ClickSkillStatButton", "wait 1");
		SkillTabScript tab = Game.Find<SkillTabScript>();
		// With a height of 0, every cell would sit at y = 0 and the position check would prove
		// nothing.
		Assert.True(tab.mScrollGrid.cellHeight > 0);
		for (int i = 0; i < tab.vCellList.Length; i++)
		{
			Assert.Same(tab.mScrollGrid.transform, tab.vCellList[i].transform.parent);
			// Cells stack downward one cellHeight apart. For example, a height of 100 puts cell 2
			// at y = -200.
			Assert.Equal(-i * tab.mScrollGrid.cellHeight, tab.vCellList[i].transform.localPosition.y, 3);
		}
		string screen = Game.Run("show");
		Assert.Contains("mScrollGrid/vCellList0/mNowAbilityLabel: Weak point damage 150%", screen);
		Assert.Contains("mScrollGrid/vCellList1/mLockLabel: Opens at wave 5", screen);
	}
}
