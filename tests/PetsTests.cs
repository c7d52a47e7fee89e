using System;
using System.Linq;
using DefineEnum;
using Xunit;
using Xunit.Abstractions;

public class PetsTests
{
	readonly ITestOutputHelper o;
	public PetsTests(ITestOutputHelper o) { this.o = o; }
	void P(string s) { o.WriteLine(string.Join("\n", s.Split('\n').Where(l => l.Contains("Pet") || l.Contains("Exception") || l.Contains("Error") || l.Contains("Toast") || l.Contains("Popup") && !l.Contains("PopupObjects38")))); }

	[Fact]
	public void Scratch()
	{
		var sw = new System.IO.StringWriter(); Console.SetOut(sw); Console.SetError(sw);
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.AddPet(PetType.Grounder, 3);
		dm.AddPet(PetType.Grounder, 5);
		dm.AddPet(PetType.Flyer, 2);
		dm.addPetStone(PetType.Grounder, 100);
		o.WriteLine("== open");
		P(Game.Run("tap GameMain.ClickPetButton", "wait 1", "show"));
		o.WriteLine("== levelup");
		P(Game.Run("tap PetTabScript.ClickLevelUp", "wait 1", "show"));
		o.WriteLine("== type2");
		P(Game.Run("tap PetTabScript.ClickPetType2", "wait 1", "show"));
		o.WriteLine("== type1 + info cell");
		P(Game.Run("tap PetTabScript.ClickPetType1", "wait 1", "tap PetCell[0].ClickInfomation", "wait 1", "show"));
		o.WriteLine("== popup install");
		P(Game.Run("tap PetInfoPopup.ClickInstall", "wait 1", "show"));
		var pp = Game.Find<PetInfoPopup>(); o.WriteLine("popup " + (pp==null? "none" : pp.gameObject.activeSelf + " close " + pp.mCloseFlag + " del " + pp.m_bDeletePossibleFlag));
		o.WriteLine(sw.ToString());
		o.WriteLine("use " + dm.vPetUseStorage[PetType.Grounder].Grade + " storage " + dm.vPetStorage[PetType.Grounder].Count);
	}
}
