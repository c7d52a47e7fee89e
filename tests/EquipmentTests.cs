using System;
using System.IO;
using System.Linq;
using DefineEnum;
using DefineStruct;
using Xunit;
using Xunit.Abstractions;

public class EquipmentTests
{
	readonly ITestOutputHelper o;
	public EquipmentTests(ITestOutputHelper o) { this.o = o; }

	void P(string s) { o.WriteLine(string.Join("\n", s.Split('\n').Where(l => (l.Contains("PopupParent") && !l.Contains("PopupObjects38")) || l.Contains("mEquipTabObject") || l.Contains("MagicStoneLabel") || l.Contains("mDPS")))); }

	[Fact]
	public void Scratch()
	{
		foreach (string line in File.ReadAllLines("/tmp/equip-scratch/t.txt"))
		{
			if (line.StartsWith("seed")) UnityEngine.Random.InitState(int.Parse(line.Substring(5)));
			else if (line == "enter") Game.EnterGame();
			else if (line == "drop") { DataManager.instance.CreateEqiup(DataManager.instance.mHeroObject.transform.position + new UnityEngine.Vector3(1, 0, 0)); }
			else if (line == "bossdrop") { DataManager.instance.CreateEqiup(DataManager.instance.mHeroObject.transform.position + new UnityEngine.Vector3(1, 0, 0), true); }
			else if (line == "dm") { DataManager dm = DataManager.instance; o.WriteLine("view " + dm.mNowViewEquipment + " stones " + string.Join(",", Enumerable.Range(0, 5).Select(t => dm.sEquipStone[(EquipType)t].Value)) + " items " + string.Join(" | ", Enumerable.Range(0, 5).Select(t => string.Join(",", dm.vEquipStorage[(EquipType)t].Select(e => e.UniqueIndex + ":g" + e.Grade + "t" + e.Tier + (e.Lock ? "L" : "")))))+ " use " + string.Join(",", Enumerable.Range(0, 5).Select(t => dm.vEquipUseStorage[(EquipType)t].UniqueIndex + ":g" + dm.vEquipUseStorage[(EquipType)t].Grade + "lv" + dm.vEquipUseStorage[(EquipType)t].sLevel.Value)) + " size " + string.Join(",", Enumerable.Range(0, 5).Select(t => dm.vEquipStorageSize[(EquipType)t])) + " ms " + dm.sMagicStone.Value); }
			else if (line == "labels") { foreach (HDLabel l in DataManager.instance.GM.mEquipTabObject.mEquipTopSizeCountLabels) o.WriteLine(l.name + " act " + l.gameObject.activeSelf + " en " + l.enabled + " text [" + l.text + "] uil " + l.GetUILabel().enabled + "/" + l.GetComponents<UILabel>().Length + " path " + SceneSetup.PathOf(l.transform) + " inActive " + SceneSetup.ActiveObjects().Contains(l.gameObject) + " " + l.GetType().Name); }
			else if (line.StartsWith("#")) o.WriteLine(line);
			else P(Game.Run(line));
		}
	}
}
