using System;
using DefineEnum;
using DormeBex;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GambleTests
{
	static DataManager DM { get { return DataManager.instance; } }

	[Fact]
	public void Explore()
	{
		Game.EnterGame();
		Game.Run("tap EventPopup.ClosePopup", "tap GameMain.ClickStoreButton", "tap StoreTabScript.ClickStore3");
		SubTabPackage tab = Game.Find<SubTabPackage>();
		tab.mScrollTrans.localPosition = new Vector3(0, 1000, 0);
		Console.WriteLine("A>>" + Game.Run("wait 0.1", "show"));
		foreach (PackageCell c in tab.vCellList) Console.WriteLine("cell " + c.mCellIndex + " " + c.gameObject.activeSelf);
		StandardPurchasingModule.TestPaysNextPurchase = true;
		Console.WriteLine("B>>" + Game.Run("tap PackageCell[0].ClickBuy", "wait 3", "tap GamblePackagePopup.ClickAllOpen", "wait 1", "show"));
	}
}
