using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

public class NetJobTests
{
	readonly ITestOutputHelper o;
	public NetJobTests(ITestOutputHelper o) { this.o = o; }

	void P(string s) { o.WriteLine(string.Join("\n", s.Split('\n').Where(l => !l.Contains("PopupObjects38") && !l.Contains("StoreTabObject") && !l.Contains("mRevivalTab") && !l.Contains("mSkillLock")))); }

	[Fact]
	public void Scratch()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		o.WriteLine("mails " + dm.vMailList.Count + " uuid " + dm.UniqueID + " stone " + dm.sMagicStone.Value);
		P(Game.Run("tap GameMain.ClickMailBox", "wait 1", "tap MailCell.ClickGet", "wait 1", "show"));
		o.WriteLine("mails " + dm.vMailList.Count + " stone " + dm.sMagicStone.Value);
		o.WriteLine("=== ranking");
		P(Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "show"));
		o.WriteLine("=== nick");
		P(Game.Run("tap RankingPopup.ClickNameChange", "wait 1", "show"));
	}
}
