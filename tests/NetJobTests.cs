using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;
using Xunit.Abstractions;

public class NetJobTests
{
	readonly ITestOutputHelper o;
	public NetJobTests(ITestOutputHelper o) { this.o = o; }

	void P(string s) { o.WriteLine(string.Join("\n", s.Split('\n').Where(l => (l.Contains("PopupParent") || l.StartsWith("tap")) && !l.Contains("PopupObjects38")))); }

	static string Post(string path, string json)
	{
		using (HttpClient c = new HttpClient())
			return c.PostAsync(Game.ServerUrl + path, new StringContent(json, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
	}

	[Fact]
	public void Scratch()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		string rival = Post("sign/sign", "{\"token\":\"\"}");
		string uuid = rival.Split("\"uuid\":\"")[1].Split('"')[0];
		o.WriteLine(Post("profiles/nick", "{\"uuid\":\"" + uuid + "\",\"nick\":\"Rival\"}"));
		o.WriteLine(Post("rank/ranking", "{\"uuid\":\"" + uuid + "\",\"type\":\"Single\",\"score\":50}"));
		o.WriteLine(Post("rank/dinfo", "{\"uuid\":\"" + uuid + "\",\"info\":[1,0,3,4,1,3,4,1,3,4,1,3,4,1,3,4,1,2,1,5,2,1,5,1,3.0,2.0,0]}"));
		o.WriteLine("=== ranking");
		P(Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "show"));
		o.WriteLine("=== view");
		P(Game.Run("tap RankingCell.ClickViewInfo", "wait 1", "show"));
		o.WriteLine("=== menus");
		P(Game.Run("tap RankingInfoPopup.ClickClose", "wait 1", "tap RankingPopup.ClickRightMenu2", "wait 1", "show"));
		o.WriteLine("=== nick");
		P(Game.Run("tap RankingPopup.ClickNameChange", "wait 1", "tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		var all = SceneSetup.ActiveObjects().SelectMany(g => g.GetComponents<HDLabel>()).ToList();
		o.WriteLine("NAMELABEL INDEX " + all.IndexOf(Game.Find<NicknameChangePopup>().NameLabel));
		Game.Find<NicknameChangePopup>().NameLabel.text = "Hero";
		P(Game.Run("tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		o.WriteLine("nick server " + Game.Server.Nick(dm.UniqueID) + " dm " + dm.mNickName);
		o.WriteLine("=== coupon");
		P(Game.Run("tap RankingInfoPopup.ClosePopup", "tap RankingPopup.ClosePopup", "tap EventPopup.ClosePopup", "wait 1", "tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1", "show"));
		all = SceneSetup.ActiveObjects().SelectMany(g => g.GetComponents<HDLabel>()).ToList();
		o.WriteLine("COUPON INDEX " + all.IndexOf(Game.Find<CouponPopup>().CouponTextLabel));
		Game.Find<CouponPopup>().CouponTextLabel.text = "HEROGOLD";
		P(Game.Run("tap CouponPopup.ClickYesButton", "wait 2", "show"));
		o.WriteLine("mails " + dm.vMailList.Count);
		var cp = DormeBex.PopupManager.instance.GetPopupFromLocalData<CouponPopup>(DefineEnum.PopupType.CouponPopup);
		o.WriteLine("cp active " + cp.gameObject.activeSelf + " parent " + cp.transform.parent.gameObject.activeInHierarchy + " close " + cp.mCloseFlag);
		P(Game.Run("tap PreferencePopup.ClickCoupon"));
		o.WriteLine("cp active " + cp.gameObject.activeSelf + " close " + cp.mCloseFlag);
		P(Game.Run("wait 1", "show"));
		o.WriteLine("cp active " + cp.gameObject.activeSelf + " close " + cp.mCloseFlag);
		Game.Find<CouponPopup>().CouponTextLabel.text = "HEROGOLD";
		P(Game.Run("tap CouponPopup.ClickYesButton", "wait 1", "show"));
		o.WriteLine("=== getall");
		P(Game.Run("tap PreferencePopup.ClosePopup", "tap CouponPopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1", "show", "tap MailPopup.ClickGetAll", "wait 1", "show"));
		o.WriteLine("mails " + dm.vMailList.Count + " gold " + dm.sGold.Value + " stone " + dm.sMagicStone.Value);
	}

	[Fact]
	public void Scratch2()
	{
		string dir = Game.EnterGame();
		DataManager dm = DataManager.instance;
		dm.AddMail(DefineEnum.MailProductType.EquipWLGamble, 1);
		dm.AddMail(DefineEnum.MailProductType.PetFDirect, 1);
		o.WriteLine("ac " + dm.sActionCount.Value + " mails " + dm.vMailList.Count);
		P(Game.Run("tap GameMain.ClickMailBox", "wait 1", "show", "tap MailCell[1].ClickGet", "wait 1", "show"));
		o.WriteLine("ac " + dm.sActionCount.Value + " mails " + dm.vMailList.Count);
		P(Game.Run("tap MailCell[1].ClickGet", "wait 1", "show"));
		o.WriteLine("ac " + dm.sActionCount.Value + " mails " + dm.vMailList.Count);
		o.WriteLine("=== regist");
		dm.mMyRankingInfo.vScoreList[DefineEnum.RankingType.Single] = 30;
		Web_RegistRanking r = new Web_RegistRanking(dm.GM.RankingCallback);
		r.Setting(DefineEnum.RankingType.Single);
		LanviRex.NetworkManager.instance.Web_Request(r);
		o.WriteLine(Game.Run("wait 1", "show").Split('\n').Where(l => l.Contains("Ranking")).Aggregate("", (a, b) => a + b + "\n"));
		dm.SaveDataFile();
		o.WriteLine("=== again");
		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
		o.WriteLine(Game.Run("show").Split('\n').Where(l => l.Contains("Ranking")).Aggregate("", (a, b) => a + b + "\n"));
	}

	[Fact]
	public void Scratch3()
	{
		Game.EnterGame();
		Game.Run("tap GameMain.ClickMailBox", "wait 1", "tap MailCell.ClickGet", "wait 1", "tap MailPopup.ClosePopup", "wait 2", "tap GameMain.ClickRankingInfo", "wait 1", "tap RankingCell.ClickViewInfo", "wait 1", "tap RankingInfoPopup.ClosePopup", "wait 2", "tap RankingPopup.ClickRightMenu6", "wait 1", "tap RankingPopup.ClickRightMenu1", "wait 1", "tap RankingPopup.ClickRefresh", "wait 1", "tap RankingPopup.ClickNameChange", "wait 1", "tap NicknameChangePopup.ClickYesButton", "wait 1");
		var all = SceneSetup.ActiveObjects().SelectMany(g => g.GetComponents<HDLabel>()).ToList();
		o.WriteLine("NAMELABEL INDEX " + all.IndexOf(Game.Find<NicknameChangePopup>().NameLabel));
	}
}
