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
		Game.Find<NicknameChangePopup>().NameLabel.text = "Hero";
		P(Game.Run("tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		o.WriteLine("nick server " + Game.Server.Nick(dm.UniqueID) + " dm " + dm.mNickName);
		o.WriteLine("=== coupon");
		P(Game.Run("tap RankingInfoPopup.ClosePopup", "tap RankingPopup.ClosePopup", "tap EventPopup.ClosePopup", "wait 1", "tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1", "show"));
		Game.Find<CouponPopup>().CouponTextLabel.text = "HEROGOLD";
		P(Game.Run("tap CouponPopup.ClickYesButton", "wait 1", "show"));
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
		P(Game.Run("tap PreferencePopup.ClosePopup", "tap CouponPopup.ClosePopup", "wait 1", "tap GameMain.ClickMailBox", "wait 1", "show", "tap MailPopup.ClickGetAll", "wait 1", "show"));
		o.WriteLine("mails " + dm.vMailList.Count + " gold " + dm.sGold.Value + " stone " + dm.sMagicStone.Value);
	}
}
