// Mail, ranking, nickname, coupon, auto reward and user info, played against the server stand-in.
using System.Net.Http;
using System.Text;
using DefineEnum;
using HDTextLanguage;
using Xunit;

public class MailRankingTests
{
	/// <summary>
	/// Posts raw JSON to Game.ServerUrl and blocks on .Result for the reply body. There is no
	/// status check, so an error body comes back as plain text.
	/// </summary>
	static string Post(string path, string json)
	{
		using (HttpClient c = new HttpClient())
			return c.PostAsync(Game.ServerUrl + path, new StringContent(json, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
	}

	/// Another player on the server: a nickname, a wave score and the equipment info the client reads.
	static int Rival(string nick, long score, string info)
	{
		// The uuid is cut from the sign reply by splitting on the "uuid":" marker and then at the
		// next quote. If the reply lacks that key, index [1] throws.
		string uuid = Post("sign/sign", "{}").Split("\"uuid\":\"")[1].Split('"')[0];
		Post("profiles/nick", "{\"uuid\":\"" + uuid + "\",\"nick\":\"" + nick + "\"}");
		// With info null, no dinfo post is made, so the rival has no equipment info on the server.
		if (info != null)
			Post("rank/dinfo", "{\"uuid\":\"" + uuid + "\",\"info\":" + info + "}");
		// info is spliced in as raw JSON. The returned rank is the integer between "ranking": and
		// the next comma of the reply.
		return int.Parse(Post("rank/ranking", "{\"uuid\":\"" + uuid + "\",\"type\":\"Single\",\"score\":" + score + "}").Split("\"ranking\":")[1].Split(',')[0]);
	}

	static string Text(string key) { return TextManager.instance.GetText(key); }

	[Fact]
	public void MailRankingNicknameAndCouponAsAPlayer()
	{
		Game.EnterGame();
		// The rank is 1-based, while RankingCell indexes start at 0, which is why the row tapped
		// later is rank - 1.
		int rank = Rival("Rival", 2000000000, "[1,0,3,4,1,3,4,1,3,4,1,3,4,1,3,4,1,2,1,5,2,1,5,1,3.0,2.0,0]");
		DataManager dm = DataManager.instance;
		Assert.Single(dm.vMailList);	// the WELCOME auto reward came as mail
		Assert.Contains("Magic stone x100", Game.Run("tap GameMain.ClickMailBox", "wait 1", "show"));
		long stones = dm.sMagicStone.Value;
		Game.Run("tap MailCell.ClickGet", "wait 1", "tap MailPopup.ClosePopup", "wait 2");
		// Taking the welcome mail adds exactly 100 magic stones, matching the "Magic stone x100"
		// text shown in the box.
		Assert.Equal(stones + 100, dm.sMagicStone.Value);
		Assert.Empty(dm.vMailList);

		Assert.Contains("Rival", Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "show"));
		string knife = dm.vKnifeStorage.GetStorageObject(0).mKnifeSprite.spriteName;
		string info = Game.Run("tap RankingCell[" + (rank - 1) + "].ClickViewInfo", "wait 1", "show");
		Assert.Contains("mEquipReinforceLabels0: +4", info);
		// The knife sprite is read before the info popup opens and compared after it.
		Assert.Equal(knife, dm.vKnifeStorage.GetStorageObject(0).mKnifeSprite.spriteName);	// the rival's hero is drawn, not the player's knives
		Game.Run("tap RankingInfoPopup.ClosePopup", "wait 2", "tap RankingPopup.ClickNameChange", "wait 1");
		Game.Run("type NicknameChangePopup.NameLabel Hero");	// typed by the player
		Assert.Contains(Text("NicknameChangePopup_CompleteText"), Game.Run("tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		// The nickname is checked on the server record for the player's UniqueID, not only in the
		// popup text.
		Assert.Equal("Hero", Game.Server.Nick(dm.UniqueID));

		Game.Run("tap RankingPopup.ClosePopup", "wait 2", "tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1");
		Game.Run("type CouponPopup.CouponTextLabel HEROGOLD");
		Assert.Contains(Text("GetCouponText"), Game.Run("tap CouponPopup.ClickYesButton", "wait 2", "show"));
		// The mail list was emptied before the coupon, so a count of two means the coupon brought
		// two mails. Together they add at least 100,000 gold and exactly 300 magic stones.
		Assert.Equal(2, dm.vMailList.Count);
		Game.Run("tap PreferencePopup.ClosePopup", "wait 2", "tap GameMain.ClickMailBox", "wait 1");
		long gold = dm.sGold.Value;
		stones = dm.sMagicStone.Value;
		Game.Run("tap MailPopup.ClickGetAll");
		Assert.Empty(dm.vMailList);
		Assert.True(dm.sGold.Value - gold >= 100000);	// the hero goes on earning gold meanwhile
		Assert.Equal(stones + 300, dm.sMagicStone.Value);
	}

	[Fact]
	public void CouponUsedTwiceOrUnknownGivesNoMail()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		Game.Run("tap GameMain.PreferencesOpen", "wait 1", "tap PreferencePopup.ClickCoupon", "wait 1");
		Game.Run("type CouponPopup.CouponTextLabel WELCOME");	// already given by the auto reward
		Assert.Contains(Text("CouponNotText"), Game.Run("tap CouponPopup.ClickYesButton", "wait 1", "show"));
		Game.Run("type CouponPopup.CouponTextLabel NOSUCHCODE");
		// The unknown code has no message check. The refusal is shown by the popup staying open
		// and the list still holding only the single mail counted at the start.
		Game.Run("tap CouponPopup.ClickYesButton", "wait 1");
		Assert.NotNull(Game.Find<CouponPopup>());	// refused: the popup stays open
		Assert.Single(dm.vMailList);
	}

	[Fact]
	public void NicknameSameAsNowOrTakenIsNotChanged()
	{
		Game.EnterGame();
		Rival("Taken", 1, null);
		DataManager dm = DataManager.instance;
		Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "tap RankingPopup.ClickNameChange", "wait 1");
		// With nothing typed, the yes button answers with the SameText message, and the server
		// keeps no nickname (null) for this player.
		Assert.Contains(Text("NicknameChangePopup_SameText"), Game.Run("tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		Assert.Null(Game.Server.Nick(dm.UniqueID));
		Game.Run("type NicknameChangePopup.NameLabel Taken");
		// "Taken" is the rival's nickname, so the change must not complete. The server nick stays
		// null and the popup stays open.
		Assert.DoesNotContain(Text("NicknameChangePopup_CompleteText"), Game.Run("tap NicknameChangePopup.ClickYesButton", "wait 1", "show"));
		Assert.Null(Game.Server.Nick(dm.UniqueID));
		Assert.NotNull(Game.Find<NicknameChangePopup>());
	}

	[Fact]
	public void GambleMailIsTakenOnlyWhenTheServerAllows()
	{
		Game.EnterGame();
		DataManager dm = DataManager.instance;
		// Adds a gamble mail of value 2. Taking it raises sActionCount by one, while the list
		// still holds two mails.
		dm.AddMail(MailProductType.EquipWLGamble, 2);
		int actions = dm.sActionCount.Value;
		Game.Run("tap GameMain.ClickMailBox", "wait 1", "tap MailCell[1].ClickGet", "wait 1");
		Assert.Equal(actions + 1, dm.sActionCount.Value);
		Assert.Equal(2, dm.vMailList.Count);

		// Putting the player's UniqueID in Server.Blocked makes the server refuse the take. The
		// client then sets IsAbusingUser and the mail count stays at two.
		Game.Server.Blocked.Add(dm.UniqueID);
		Game.Run("tap MailCell[1].ClickGet", "wait 1");
		Assert.True(dm.IsAbusingUser);
		Assert.Equal(2, dm.vMailList.Count);
	}

	[Fact]
	public void WaveScoreIsRankedShownAndRegisteredAgainOnReturn()
	{
		string dir = Game.EnterGame();
		DataManager dm = DataManager.instance;
		// The score is written straight into vScoreList and sent with Web_RegistRanking, with
		// GameMain's RankingCallback as callback. The rank is then read from vNowRankingList after
		// a one-second wait.
		dm.mMyRankingInfo.vScoreList[RankingType.Single] = 1000000000;	// sent as GameMain sends it every 10 waves
		Web_RegistRanking request = new Web_RegistRanking(dm.GM.RankingCallback);
		request.Setting(RankingType.Single);
		LanviRex.NetworkManager.instance.Web_Request(request);
		Game.Run("wait 1");
		int rank = dm.mMyRankingInfo.vNowRankingList[RankingType.Single];
		Assert.True(rank > 0);
		Assert.Contains("RankingLabel: " + string.Format(Text("RankingDefaultText"), rank), Game.Run("show"));

		// the info sent with the score (Web_RegistUserInfo) is what the others see of this player
		string info = Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "tap RankingCell[" + (rank - 1) + "].ClickViewInfo", "wait 1", "show");
		Assert.Contains("mEquipGradeLabels0: " + string.Format(Text("Common_GradeText"), dm.mMyRankingInfo.vEquipList[(EquipType)0].Grade), info);
		// Saved before the relaunch from the same dir. The new session must show the same rank
		// again on its own and still hold one mail.
		dm.SaveDataFile();

		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
		Assert.Equal(rank, DataManager.instance.mMyRankingInfo.vNowRankingList[RankingType.Single]);
		Assert.Contains("RankingLabel: " + string.Format(Text("RankingDefaultText"), rank), Game.Run("show"));
		Assert.Single(DataManager.instance.vMailList);	// the auto reward gives WELCOME only once
	}

	[Fact]
	public void TheRankingReopenedRightAfterARestartListsItsRows()
	{
		string dir = Game.EnterGame();
		// The rival's score of 1,900,000,000 is checked once before a restart and again on the
		// first ranking open after it.
		Rival("Comeback", 1900000000, null);
		Assert.Contains("Comeback", Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "show"));
		DataManager.instance.SaveDataFile();

		Game.Start(saveDir: dir);
		Game.Run("wait 3", "tap TitleScript.TouchNextScene", "wait 3");
		Assert.Contains("Comeback", Game.Run("tap GameMain.ClickRankingInfo", "wait 1", "show"));
	}
}
