using System;
using System.Linq;
using DefineEnum;
using Xunit;
using Xunit.Abstractions;

public class PetsTests
{
	readonly ITestOutputHelper o;
	public PetsTests(ITestOutputHelper o) { this.o = o; }
	void P(string s) { o.WriteLine(string.Join("\n", s.Split('\n').Where(l => (l.Contains("Pet") || l.Contains("Toast") || l.Contains("Popup")) && !l.Contains("PopupObjects38") && !l.Contains("StoreTab") && !l.Contains("mRevival")))); }

	[Fact]
	public void Scratch()
	{
		var sw = new System.IO.StringWriter(); Console.SetOut(sw); Console.SetError(sw);
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.AddPet(PetType.Grounder, 3);
		dm.AddPet(PetType.Grounder, 5);
		dm.AddPet(PetType.Flyer, 2);
		Func<string> st = () => " stones G=" + dm.sPetStone[PetType.Grounder].Value + " F=" + dm.sPetStone[PetType.Flyer].Value + " magic=" + dm.sMagicStone.Value + " nG=" + dm.vPetStorage[PetType.Grounder].Count + " nF=" + dm.vPetStorage[PetType.Flyer].Count + " size=" + dm.vPetStorageSize[PetType.Grounder];
		o.WriteLine("== open + levelup lacking");
		P(Game.Run("tap GameMain.ClickPetButton", "wait 1", "tap PetTabScript.ClickLevelUp", "wait 0.5", "show"));
		o.WriteLine("== lock cell0, disassemble cell0" + st());
		P(Game.Run("tap PetCell[0].ClickLock", "tap PetCell[0].ClickDisassambel", "wait 0.5", "show"));
		o.WriteLine("== unlock, disassemble cell0" + st());
		P(Game.Run("tap PetCell[0].ClickLock", "tap PetCell[0].ClickDisassambel", "wait 0.5", "show"));
		o.WriteLine("== 2x no magic" + st());
		P(Game.Run("tap PetDisassamblePopup.Click2XDisassamble", "wait 0.5", "show"));
		o.WriteLine("== disassemble" + st());
		P(Game.Run("tap PetDisassamblePopup.ClickDisassamble", "wait 2", "show"));
		o.WriteLine("== after" + st());
		var tab = Game.Find<PetTabScript>(); var l1 = tab.mPetTopSizeCountLabels[1]; o.WriteLine("L1 " + l1.gameObject.activeInHierarchy + " '" + l1.text + "' en=" + l1.GetUILabel().enabled + " path " + SceneSetup.PathOf(l1.transform) + " inShow=" + Program.Show().Contains("mPetTopSizeCountLabels1") + " walk=" + SceneSetup.ActiveObjects().Contains(l1.gameObject) + " comps=" + l1.gameObject.GetComponents<UILabel>().Length + " enabledL=" + l1.gameObject.GetComponent<UILabel>().enabled + " t=" + l1.gameObject.GetComponent<UILabel>().text + " same=" + ReferenceEquals(l1.GetUILabel(), l1.gameObject.GetComponent<UILabel>())); o.WriteLine(Program.Show().Split((char)10).Where(x => x.Contains("mPetTab")).Aggregate("", (a, b) => a + b + "|"));
		o.WriteLine("== tab info (use slot), disassemble refused" + st());
		P(Game.Run("tap PetTabScript.ClickInfomation", "wait 1", "tap PetInfoPopup.ClickDisassamble", "wait 0.5", "show"));
		o.WriteLine("== change ability without magic" + st());
		dm.sMagicStone.Value = 500;
		P(Game.Run("tap PetInfoPopup.ClickChangeAbility", "wait 0.5", "show"));
		o.WriteLine("== change ability with magic" + st());
		P(Game.Run("tap PetInfoPopup.ClickInstall", "tap PetInfoPopup.CloseButton", "wait 2", "tap PetCell[0].ClickInfomation", "wait 1", "tap PetInfoPopup.ClickDisassamble", "wait 1", "tap PetDisassamblePopup.Click2XDisassamble", "wait 2", "show"));
		o.WriteLine("== after 2x" + st());
		P(Game.Run("tap PetTabScript.ClickInventoryPlus", "wait 1", "show"));
		o.WriteLine(sw.ToString());
	}
}
