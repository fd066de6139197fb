/*
 * Drives PlusConnector against PlusServer, whose record of requests and stored data the tests read
 * back. A connector call only queues its request, and the request completes when Frames runs the
 * engine, after which the connector's events deliver their values. NewUser registers an account
 * the way the game does: each call gets a fresh id from the server and leaves that id set in the
 * connector. The last tests build mail and talk list rows with SceneKit and check what SetRowData
 * shows and loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cmd = PlusDefine.Command;

// PlusConnector's own requests against the game server stand-in, joined as the game joins them
// (Instance, setters, doInit, events, frames), and the mail and talk rows. Each test starts with no
// uniqid.
public class PlusConnectorTests : GameTest {
	readonly PlusConnector plus;

	/// <summary>
	/// Each test starts a scene and sets the version, country and language before doInit. The empty
	/// uniqid leaves no user until NewUser asks for one.
	/// </summary>
	public PlusConnectorTests() {
		Host.Start(log, 2);
		plus = PlusConnector.Instance;
		plus.setAppVersion("1.0.0");
		plus.setDeviceCountry("JP");
		plus.setDeviceLanguage("ja");
		plus.setUniqID("");
		plus.doInit();
	}

	static void Frames() { Engine.Run(0.5f); }
	/// <summary>
	/// Gives the most recent request to that API, so a call made twice is read at its last sending.
	/// </summary>
	static PlusServer.Request Last(string api) { return PlusServer.Requests.Last(r => r.Api == api); }

	// As MainManager registers: getUniqID, the id from OnGetUniqId (the connector stores it too).
	string NewUser() {
		string id = null;
		PlusConnector.OnGetUniqIdDele got = u => id = u;
		plus.OnGetUniqId += got;
		plus.getUniqID(Cmd.GETUNIQID, "", "");
		Frames();
		// The handler is removed again so that a later NewUser or getUniqID does not overwrite
		// this id.
		plus.OnGetUniqId -= got;
		return id;
	}

	[Fact]
	public void AccountIdLoginBindAndLogoutCarryTheSetValues() {
		plus.setDebugMode(false);
		plus.setAppid(7);
		plus.setAppPassword("pw");
		plus.setAppVersion("1.2.3");
		plus.setAppVersionCode(12);
		plus.setMarketCode(0x14);
		plus.setScreenWidth(640);
		plus.setScreenHeight(1136);
		string id = NewUser();
		plus.login(Cmd.LOGIN, id, "", "");
		plus.bindSNS(Cmd.BINDSNS, 10, "fb-1", id);
		plus.logout(Cmd.LOGOUT, id);
		Frames();

		// The server numbers new users from 1000001, and the connector keeps the id it received.
		Assert.Equal(("1000001", "1000001"), (id, plus.getUniqID()));
		Assert.Equal(new[] { "getUniqID", "login", "bindSNS", "logout" }, PlusServer.Requests.Select(r => r.Api));
		// Empty values (device model and OS, password, user id) are not sent.
		Assert.Equal("https://api.example:30488/plus_api/login?appid=7&apppw=pw&appver=1.2.3&appvc=12&country=jp&language=ja&market=20&scrwidth=640&scrheight=1136&uniqid=1000001&cmd=0&", Last("login").Url);
		// The login URL checked above lowercases the country and language (JP, ja) and sends
		// market code 0x14 as decimal 20. bindSNS passes the social type and SNS id as given.
		Assert.Equal(("10", "fb-1"), (Last("bindSNS").Params["social_type"], Last("bindSNS").Params["snsid"]));
		Assert.Equal(id, Last("logout").Params["uniqid"]);
		Assert.Equal("Google Play", plus.getMarketCodeName());
	}

	[Fact]
	public void AFailedRequestIsLoggedAndChangesNothing() {
		string id = NewUser();
		WWW.RegisterHandler("https://api.example:30488", url => null);  // the server answers 404
		// The log is cleared so the checks below see only the output of the failed request.
		log.GetStringBuilder().Clear();
		plus.getUniqID(Cmd.GETUNIQID, "", "");
		Frames();

		// The failed getUniqID keeps the id from the first request instead of clearing it.
		Assert.Equal(id, plus.getUniqID());
		Assert.Contains("[Error] 404 Not Found", log.ToString());
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void UserDataAndStatusSavedComeBackOnLoad() {
		string id = NewUser();
		List<string> loaded = new List<string>();
		plus.OnLoadUserData += d => loaded.Add(d);
		plus.saveUserData(Cmd.SAVEUSERDATA, id, "config", "{\"level\":3}");
		plus.saveUserStatus(Cmd.SAVEUSERDATA, id, "status", "a,b");
		Frames();
		plus.loadUserData(Cmd.LOADUSERDATA, id, "config");
		plus.loadUserStatus(Cmd.LOADUSERDATA, id, "status", "");
		// A key that was never saved fires no OnLoadUserData, so loaded holds just the two saved
		// values, the status included.
		plus.loadUserData(Cmd.LOADUSERDATA, id, "never-saved");
		Frames();

		Assert.Equal(("{\"level\":3}", "a,b"), (PlusServer.UserData(id, "config"), PlusServer.UserStatus(id, "status")));
		Assert.Equal(new[] { "{\"level\":3}", "a,b" }, loaded);
	}

	[Fact]
	public void PlayAndPurchaseLogsReachTheServer() {
		string id = NewUser();
		plus.setPlayLog(Cmd.PLAYLOG, 1, 2, 30, 40, "{\"game\":\"G02\"}");
		plus.setIAPLog(Cmd.IAPLOG, "hint_pack", "0.99", 1, "order-1");
		Frames();

		IReadOnlyDictionary<string, string> play = Last("setPlayLog").Params, iap = Last("setIAPLog").Params;
		Assert.Equal((id, "1", "2", "30", "40", "{\"game\":\"G02\"}"), (play["uniqid"], play["action"], play["label"], play["value1"], play["value2"], play["jsondata"]));
		Assert.Equal((id, "hint_pack", "0.99", "1", "order-1"), (iap["uniqid"], iap["itemname"], iap["cost"], iap["state"], iap["info"]));
	}

	[Fact]
	public void AdListsFillAndViewsAndClicksAreCounted() {
		NewUser();
		for (int fetch = 0; fetch < 2; fetch++) {  // a second fetch replaces the lists
			plus.getAdForExitWindow(Cmd.ADLIST_EXIT);
			plus.getAdForNewsBanner(Cmd.ADLIST_NEWS);
			plus.getAdmobList(Cmd.ADLIST_ADMOB);
			Frames();
		}

		Assert.Equal(new[] { 1, 2 }, plus.getADExitWindowList().Cast<AdData>().Select(a => a.ad_no));
		Assert.Equal(new[] { 3 }, plus.getADNewsBannerList().Cast<AdData>().Select(a => a.ad_no));
		Assert.Equal(new[] { 4 }, plus.getADmobList().Cast<AdData>().Select(a => a.ad_no));
		Assert.True(plus.hasActiveInternetConnection());
		AdData first = (AdData)plus.getADExitWindowList()[0];
		Assert.Equal("https://play.example/store/apps/details?id=com.example.puzzle", first.ad_link_url);
		Assert.Null(new WWW(first.ad_banner_url).error);

		plus.setAdView(Cmd.ADVIEW, 1);
		plus.setAdClick(Cmd.ADCLICK, 2);
		Frames();
		// The view was set for ad 1 and the click for ad 2, and each counts only for its own ad.
		Assert.Equal((1, 0, 1, 0), (PlusServer.AdViews(1), PlusServer.AdViews(2), PlusServer.AdClicks(2), PlusServer.AdClicks(1)));
	}

	static string Rows(ArrayList list) {
		return string.Join(" ", list.Cast<RankingData>().Select(r => r.rank + ":" + r.uniqid + ":" + r.name + ":" + r.country + ":" + r.score));
	}

	[Fact]
	public void ScoresRankInTheWorldLocallyAndAmongFriends() {
		List<(Cmd, int, int)> mine = new List<(Cmd, int, int)>();
		plus.OnMyRankInfo += (c, score, rank) => mine.Add((c, score, rank));
		string ann = NewUser();
		// Ann posts 300 from country JP and binds SNS id fb-ann. The country is then switched to
		// KR, so Bob's account is a Korean one.
		plus.postScore(Cmd.POSTSCORE, 20, "score_point", 300, 5, "Ann", "111", "");
		plus.bindSNS(Cmd.BINDSNS, 10, "fb-ann", ann);
		Frames();
		plus.setDeviceCountry("KR");
		string bob = NewUser();
		plus.postScore(Cmd.POSTSCORE, 20, "score_point", 200, 2, "Bob", "", "");
		Frames();
		plus.addScore(Cmd.ADDSCORE, 20, "score_point", 150, 2, "Bob", "", "");
		Frames();
		// OnMyRankInfo gives the command, score and rank: Ann first with 300, then Bob second with
		// 200. addScore then adds 150 to Bob's 200, giving 350 and first place.
		Assert.Equal(new[] { (Cmd.POSTSCORE, 300, 1), (Cmd.POSTSCORE, 200, 2), (Cmd.ADDSCORE, 350, 1) }, mine);
		Assert.Equal(350, PlusServer.Score(bob, "score_point"));

		List<string> lists = new List<string>();
		plus.OnRankingList += (c, local, list, rank, point) => lists.Add(c + " " + local + " " + rank + " " + point + " | " + Rows(list));
		string friends = null;
		plus.OnFriendRankingList += list => friends = Rows(list);
		plus.getRankingList(Cmd.RANKINGLIST, "0", 20, "score_point", 0, 25);
		plus.getRankingListLocal(Cmd.RANKINGLIST_LOCAL, 20, "score_point", 0, 25);
		plus.getFriendRankingList(Cmd.RANKINGLIST_FRIEND, "0", 20, "score_point", "fb-ann", 0, 25);
		plus.getRankTime(Cmd.GETRANKTIME, 20);
		Frames();
		// The world list holds both players by score. The local list uses the device country, now
		// kr, so only Bob is in it. Countries come back lowercased.
		Assert.Equal(new[] {
			"RANKINGLIST 0 1 350 | 1:" + bob + ":Bob:kr:350 2:" + ann + ":Ann:jp:300",
			"RANKINGLIST_LOCAL kr 1 350 | 1:" + bob + ":Bob:kr:350" }, lists);
		Assert.Equal("1:" + bob + ":Bob:kr:350 2:" + ann + ":Ann:jp:300", friends);
		Assert.Equal(bob, ((RankingData)plus.getRankingList()[0]).uniqid);
		Assert.InRange(plus.getRemainingRankTime(), 1, 7 * 24 * 3600);

		plus.getVerifyFriends(Cmd.VERIFYFRIEND, 10, "fb-ann,fb-nobody");
		Frames();
		VerifyFriendData verified = (VerifyFriendData)plus.getFriendRankingList()[2];
		// Verification appends the matched friend to the friend list as its third entry. fb-nobody
		// matches no user and adds nothing.
		Assert.Equal((3, ann, "fb-ann"), (plus.getFriendRankingList().Count, verified.uniqid, verified.snsid));
	}

	[Fact]
	public void GiftsAndNoticesListUntilLogged() {
		NewUser();
		int giftEvents = 0;
		List<string> notices = new List<string>();
		plus.OnGiftList += list => giftEvents++;
		plus.OnNoticeList += list => notices.Add(string.Join(",", list.Cast<NoticeInfoData>().Select(n => n.notice_no + " " + n.title)));
		plus.getGiftItemList(Cmd.GETGIFTITEMLIST);
		plus.getNoticeList(Cmd.NOTICELIST);
		Frames();
		GiftItemData welcome = (GiftItemData)plus.getGiftList()[0];
		plus.setGiftItemLog(Cmd.SETGIFTITEMLOG, 1);
		plus.setNoticeLog(Cmd.SETNOTICELOG, 1, 1);
		Frames();
		plus.getGiftItemList(Cmd.GETGIFTITEMLIST);
		plus.getNoticeList(Cmd.NOTICELIST);
		Frames();

		// The second fetch holds only the gift not yet logged.
		Assert.Equal(new[] { 2 }, plus.getGiftList().Cast<GiftItemData>().Select(g => g.gift_no));
		// OnGiftList fired once per fetch. Gift 1, the welcome gift, carried item 100 with a count
		// of 10.
		Assert.Equal((2, 1, 100, 10), (giftEvents, welcome.gift_no, welcome.item_id, welcome.item_count));
		// Logging notice 1 removes it from the next notice list, leaving only notice 2.
		Assert.Equal(new[] { "1 Welcome,2 Weekly ranking", "2 Weekly ranking" }, notices);
	}

	[Fact]
	public void MailReachesItsReceiverUntilCheckedAndARefusedOneIsReported() {
		string ann = NewUser(), bob = NewUser();
		List<(int, string)> sent = new List<(int, string)>();
		plus.OnSendMailResult += (result, message) => sent.Add((result, message));
		plus.sendMail(Cmd.SENDMAIL, bob, "Bob", ann, "Hello", "See you", 100, 2);
		plus.sendMail(Cmd.SENDMAIL, bob, "Bob", "nobody", "Hello", "See you", 0, 0);
		Frames();
		// A mail to a known user returns 0 with no message. An unknown receiver id returns -1 and
		// a reason.
		Assert.Equal(new[] { (0, ""), (-1, "unknown receiver") }, sent);

		// getMailList takes no user id, so the connector is switched to Ann, the receiver, before
		// fetching.
		plus.setUniqID(ann);
		List<string> lists = new List<string>();
		plus.OnMailList += list => lists.Add(string.Join(" ", list.Cast<MailData>().Select(m =>
			m.mail_no + ":" + m.sender_id + ":" + m.sender_name + ":" + m.title + ":" + m.message + ":" + m.item_id + "x" + m.item_count)));
		plus.getMailList(Cmd.GETMAILLIST);
		Frames();
		plus.checkMail(Cmd.CHECKEDMAIL, 1);
		plus.getMailList(Cmd.GETMAILLIST);
		Frames();
		// Checking mail 1 removes it: the second fetch delivers an empty list, and the stored list
		// is empty too.
		Assert.Equal(new[] { "1:" + bob + ":Bob:Hello:See you:100x2", "" }, lists);
		Assert.Empty(plus.getMailList());
	}

	[Fact]
	public void TalkPostedIsListedAndARefusedPostReportsFalse() {
		string ann = NewUser();
		const string photo = "http://graph.facebook.com/111/picture?type=square";
		List<(bool, string)> results = new List<(bool, string)>();
		plus.OnTalkSendResult += (ok, message) => results.Add((ok, message));
		plus.postTalk(Cmd.TALKPOST, 0, 0, 1, "Ann", photo, "", "Hello all", 0);
		plus.postTalk(Cmd.TALKPOST, 0, 0, 1, "Ann", photo, "", "", 0);
		Frames();
		// A post with empty content is refused with false and a reason, and it does not appear in
		// the list below.
		Assert.Equal(new[] { (true, ""), (false, "empty content") }, results);

		ArrayList talk = null;
		plus.OnTalkList += list => talk = list;
		plus.getTalkList(Cmd.TALKLIST, 1, 0, 0, 10);
		Frames();
		TalkData t = Assert.Single(talk.Cast<TalkData>());
		Assert.Equal((1, 1, ann, "Ann", photo, "Hello all"), (t.talk_no, t.group_no, t.user_id, t.user_name, t.user_photo, t.content));
		Assert.Matches(@"^\d\d:\d\d$", t.write_date);
	}

	[Fact]
	public void UpdateCheckReportsANewerVersionAndKeepsItWhenCurrent() {
		PlusServer.LatestVersion = "1.1.0";
		PlusServer.UpdateType = 20;
		PlusServer.UpdateInfo = "Please update.";
		List<VersionControlData> newer = new List<VersionControlData>();
		plus.OnDownLoadNewVersion += v => newer.Add(v);
		plus.checkUpdate(Cmd.CHECKUPDATE);
		Frames();
		VersionControlData got = Assert.Single(newer);
		Assert.Equal((0, 20, "Please update."), (got.result, got.update_type, got.info));
		Assert.Same(got, plus.getVersionControlData());

		plus.setAppVersion("1.1.0");
		plus.checkUpdate(Cmd.CHECKUPDATE);
		Frames();
		// With the version already current the request is still sent, but no event fires and the
		// earlier version data stays.
		Assert.Equal((2, 1), (PlusServer.Requests.Count(r => r.Api == "checkUpdate"), newer.Count));
		Assert.Same(got, plus.getVersionControlData());
	}

	[Fact]
	public void MailRowShowsSenderTitleAndTypeIcon() {
		UIMailListRow row = SceneKit.Button<UIMailListRow>("MailRow", SceneKit.Canvas("Canvas").transform);
		Image icon = SceneKit.Image("MailTypeIcon", row.transform);
		row._imageMailTypeIcon = icon.gameObject;
		row._typeIcon = SceneKit.Blanks("mailType", 3);
		SceneKit.Fill(row);
		row.SetRowData(new MailDt { MailType = MailDt.MType.MESSAGE_ITEM, SenderId = "1000002", SenderName = "Bob", MailTitle = "Hello", MailContent = "See you" });
		// MESSAGE_ITEM selects the second type icon and shows the item icon. The sender line joins
		// id and name as From:id(name).
		Assert.Equal(("From:1000002(Bob)", "Hello", row._typeIcon[1], true), (row._sender.text, row._mailTitle.text, icon.sprite, row._itemIcon.activeSelf));

		// An empty title shows the content.
		row.SetRowData(new MailDt { SenderId = "1000002", SenderName = "Bob", MailContent = "See you" });
		// A mail with no type set takes the first icon and hides the item icon.
		Assert.Equal(("See you", row._typeIcon[0], false), (row._mailTitle.text, icon.sprite, row._itemIcon.activeSelf));
	}

	[Fact]
	public void TalkRowShowsUserDateContentAndLoadsThePhoto() {
		UITalkListRow row = SceneKit.Button<UITalkListRow>("TalkRow", SceneKit.Canvas("Canvas").transform);
		Image icon = SceneKit.Image("UserIcon", row.transform);
		row._imageUserProfileIcon = icon.gameObject;
		SceneKit.Fill(row);
		Sprite blank = icon.sprite;
		// ImageDownloader keeps photos by URL for the whole run: a fresh id is loaded, not reused.
		string photo = "http://graph.facebook.com/" + Guid.NewGuid().ToString("N") + "/picture?type=square";
		row.SetRowData(new TalkDt { UserId = "1000001", UserName = "Ann", WriteDate = "12:30", Content = "Hello all", UserPhoto = photo });
		Assert.Equal(("Ann", "12:30", "Hello all"), (row._userName.text, row._writeDate.text, row._contents.text));
		Assert.Equal((Color)new Color32(255, 0, 0, 155), row._writeDate.color);

		Engine.Run(0.2f);
		Assert.NotSame(blank, icon.sprite);
		Assert.Same(ImageDownloader.getImage(photo), icon.sprite);
		// After 0.2 seconds the photo has loaded, is cached under its URL and is shown on the
		// icon. It is 240 pixels wide.
		Assert.Equal(240, icon.sprite.texture.width);

		// A photo that cannot be loaded leaves the icon and is not kept; a wide one is cut round
		// about its centre, whole.
		Sprite loaded = icon.sprite;
		string lost = "http://photos.example/1/picture?type=square";
		row.SetRowData(new TalkDt { UserPhoto = lost });
		Engine.Run(0.2f);
		Assert.Same(loaded, icon.sprite);
		Assert.Null(ImageDownloader.getImage(lost));

		File.WriteAllBytes(Path.Combine(dir, "wide.png"), Png(240, 120));
		row.SetRowData(new TalkDt { UserPhoto = new Uri(Path.Combine(dir, "wide.png")).AbsoluteUri + "?type=large" });
		Engine.Run(0.2f);
		Texture2D tex = icon.sprite.texture;
		Assert.Equal((240, 120), (tex.width, tex.height));
		// The corner is transparent and the centre is opaque. (200, 100) lies about 89 pixels from
		// the centre (120, 60), past a 60-pixel circle, yet it stays opaque, so the round cut
		// spans the full 240 by 120.
		Assert.Equal((0f, 1f, 1f), (tex.GetPixel(0, 0).a, tex.GetPixel(120, 60).a, tex.GetPixel(200, 100).a));
	}

	// A white, opaque w x h PNG (8-bit RGB, rows unfiltered).
	static byte[] Png(int w, int h) {
		MemoryStream raw = new MemoryStream();
		// leaveOpen keeps raw usable after the zlib stream is disposed. The using block must end
		// first, because only then is the compressed data complete.
		using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			for (int y = 0; y < h; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)255, w * 3).ToArray()); }
		// IHDR holds width and height as four big-endian bytes each, with only the low two set, so
		// both sizes must stay below 65536. Then come bit depth 8, colour type 2 for RGB, and
		// zeros for compression, filter and interlace.
		byte[] ihdr = { 0, 0, (byte)(w >> 8), (byte)w, 0, 0, (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 };
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
		foreach ((string type, byte[] data) in new[] { ("IHDR", ihdr), ("IDAT", raw.ToArray()), ("IEND", new byte[0]) }) {
			byte[] chunk = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = ~0u;
			// Bitwise CRC-32 over the chunk type and data, as PNG requires. It starts from all
			// ones and is inverted when written.
			foreach (byte b in chunk) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1; }
			// The length and the CRC are written big-endian. Reverse flips BitConverter's bytes,
			// which gives that order only on a little-endian machine.
			png.Write(BitConverter.GetBytes((uint)data.Length).Reverse().ToArray());
			png.Write(chunk);
			png.Write(BitConverter.GetBytes(~crc).Reverse().ToArray());
		}
		return png.ToArray();
	}
}
