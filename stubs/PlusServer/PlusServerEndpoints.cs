// Stand-in for the game's HTTP server (PlusDefine.SERVER_MOBILE_URL): its endpoints and in-memory
// state (see PlusServer.cs). Rules of this stand-in:
// - ids: getUniqID issues "1000001", "1000002", ...; a request's uniqid (any request) makes it a
//   known user; bindSNS links the sent snsid to it.
// - scores: kept per (period, keyword, uniqid); postScore replaces, addScore adds; ranked by score,
//   higher first, ties to the one who reached it first; rank = position + 1. Scores are not
//   cleared when a period ends. range_min/range_max pick positions [min, max) of the ranking.
//   local "0" or none = world, otherwise rows whose country (the sent "country") equals it.
//   Friend rankings hold the requester and the friend_list ids (uniqids or bound snsids).
// - periods: 10 daily, 20 weekly (Monday 00:00 UTC), 30 monthly; getRankTime answers the seconds
//   until the current one ends (0 for any other period).
// - gifts: getGiftList lists the data file's gifts the user has not logged with setGiftLog.
//   notices: getNoticeList lists the data file's notices, except those the user logged with a
//   hold_type other than 0.
// - mail: sendMail is refused (-1) when "reciver" is not a known user or bound snsid, and (-2) when
//   both title and message are empty; getMailList lists the requester's unchecked mail, newest
//   first; checkMail marks one of them checked.
// - talk: postTalk is refused (-1) when content is empty and (-2) when the poster has no id;
//   getTalkList lists the talk of group_no and type, newest first, positions [range_min, range_max).
// - checkUpdate: result 0 with version, info, update_type when LatestVersion is above the sent appver
//   (leading letters such as the debug "D" ignored), result -1 when the app is current.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class PlusServer
{
	sealed class Profile { public string Name = "", PhotoUrl = "", Country = ""; public long Level; }
	sealed class ScoreRow { public string Uniqid; public long Score; public long Seq; }
	sealed class Mail
	{
		public int MailNo, MailType, ItemId, ItemCount;
		public string SenderId, SenderName, Reciver, Title, Message, SendDate;
		public bool Checked;
	}
	sealed class Talk
	{
		public int TalkNo, Type, ParentNo, GroupNo, Security;
		public string UserId, UserName, UserPhoto, Title, Content;
		public DateTime Written;
	}

	static int nextId, nextMailNo, nextTalkNo;
	static long seq;
	static readonly HashSet<string> users = new HashSet<string>();
	static readonly Dictionary<string, string> snsOf = new Dictionary<string, string>();
	static readonly Dictionary<string, string> uniqBySns = new Dictionary<string, string>();
	static readonly Dictionary<string, Profile> profiles = new Dictionary<string, Profile>();
	static readonly Dictionary<(long, string), Dictionary<string, ScoreRow>> boards = new Dictionary<(long, string), Dictionary<string, ScoreRow>>();
	static readonly Dictionary<(string, string), string> userData = new Dictionary<(string, string), string>();
	static readonly Dictionary<(string, string), string> userStatus = new Dictionary<(string, string), string>();
	static readonly Dictionary<int, int> adViews = new Dictionary<int, int>();
	static readonly Dictionary<int, int> adClicks = new Dictionary<int, int>();
	static readonly List<Request> requests = new List<Request>();
	static readonly HashSet<(string, long)> giftsTaken = new HashSet<(string, long)>();
	static readonly HashSet<(string, long)> noticesHeld = new HashSet<(string, long)>();
	static readonly List<Mail> mails = new List<Mail>();
	static readonly List<Talk> talks = new List<Talk>();

	static Dictionary<string, object> Dispatch(string api, Dictionary<string, string> ps, string uniqid, string baseUrl)
	{
		switch (api) {
			case "getUniqID": {
				string id = (1000001 + nextId++).ToString();
				users.Add(id);
				return Reply(0, "", id);
			}
			case "login":
			case "logout":
				return uniqid.Length == 0 ? Reply(-1, "uniqid required", uniqid) : Reply(0, "", uniqid);
			case "bindSNS": {
				string sns = Str(ps, "snsid");
				if (uniqid.Length == 0 || sns.Length == 0) return Reply(-1, "uniqid and snsid required", uniqid);
				if (snsOf.TryGetValue(uniqid, out string old)) uniqBySns.Remove(old);
				snsOf[uniqid] = sns;
				uniqBySns[sns] = uniqid;
				return Reply(0, "", uniqid);
			}
			case "verifyFriends": {
				var list = Ids(Str(ps, "friend_list")).Where(uniqBySns.ContainsKey)
					.Select(sns => { string u = uniqBySns[sns]; Profile p = ProfileOf(u); return new { uniqid = u, snsid = sns, name = p.Name, photo_url = p.PhotoUrl, country = p.Country, level = p.Level }; })
					.ToArray();
				return Reply(0, "", uniqid, ("friend_list", list));
			}
			case "saveUserData":
			case "saveUserStatus":
				if (uniqid.Length == 0) return Reply(-1, "uniqid required", uniqid);
				(api == "saveUserData" ? userData : userStatus)[(uniqid, Str(ps, "key"))] = Str(ps, "data");
				return Reply(0, "", uniqid);
			case "loadUserData":
			case "loadUserStatus": {
				var store = api == "loadUserData" ? userData : userStatus;
				return store.TryGetValue((uniqid, Str(ps, "key")), out string d)
					? Reply(0, "", uniqid, ("data", d)) : Reply(-1, "no data", uniqid, ("data", ""));
			}
			case "postScore":
			case "addScore":
				return PostScore(api == "addScore", ps, uniqid);
			case "getRankList":
			case "getFriendRankList":
				return RankList(api == "getFriendRankList", ps, uniqid);
			case "getRankTime":
				return Reply(0, "", uniqid, ("remaining_time", RemainingSeconds(Num(ps, "period"), DateTime.UtcNow)));
			case "getAdList": {
				long type = Num(ps, "adtype", -1), limit = Num(ps, "limit", int.MaxValue);
				var ads = Data.Ads.Where(a => type < 0 || a.AdType == type).Take((int)Math.Max(0, Math.Min(limit, int.MaxValue)))
					.Select(a => new { ad_no = a.AdNo, ad_type = a.AdType, ad_banner_url = a.AdBannerUrl.Contains("://") ? a.AdBannerUrl : baseUrl + a.AdBannerUrl, ad_link_url = a.AdLinkUrl })
					.ToArray();
				return Reply(0, "", uniqid, ("resultMessage", ""), ("command", Str(ps, "cmd")), ("ad_list", ads));
			}
			case "setAdView":
			case "setAdClick": {
				int no = (int)Num(ps, "ad_no", -1);
				if (!Data.Ads.Any(a => a.AdNo == no)) return Reply(-1, "unknown ad", uniqid);
				var counts = api == "setAdView" ? adViews : adClicks;
				counts[no] = (counts.TryGetValue(no, out int n) ? n : 0) + 1;
				return Reply(0, "", uniqid, ("ad_no", no));
			}
			case "getGiftList": {
				var gifts = Data.Gifts.Where(g => !giftsTaken.Contains((uniqid, g.GiftNo))).ToArray();
				return Reply(0, "", uniqid, ("gift_list", gifts));
			}
			case "setGiftLog": {
				long no = Num(ps, "gift_no", -1);
				if (!Data.Gifts.Any(g => g.GiftNo == no)) return Reply(-1, "unknown gift", uniqid);
				if (!giftsTaken.Add((uniqid, no))) return Reply(-2, "gift already received", uniqid);
				return Reply(0, "", uniqid, ("gift_no", no));
			}
			case "getNoticeList": {
				var notices = Data.Notices.Where(n => !noticesHeld.Contains((uniqid, n.NoticeNo))).ToArray();
				return Reply(0, "", uniqid, ("notice_list", notices));
			}
			case "setNoticeLog": {
				long no = Num(ps, "notice_no", -1);
				if (!Data.Notices.Any(n => n.NoticeNo == no)) return Reply(-1, "unknown notice", uniqid, ("notice_no", no));
				if (Num(ps, "hold_type") != 0) noticesHeld.Add((uniqid, no));
				return Reply(0, "", uniqid, ("notice_no", no));
			}
			case "sendMail":
				return SendMail(ps, uniqid);
			case "getMailList": {
				var list = mails.Where(m => !m.Checked && IsMine(m.Reciver, uniqid)).Reverse()
					.Select(m => new { m.MailNo, m.MailType, m.SenderId, m.SenderName, m.Reciver, m.Title, m.Message, m.ItemId, m.ItemCount, m.SendDate })
					.ToArray();
				return Reply(0, "", uniqid, ("mail_list", list));
			}
			case "checkMail": {
				long no = Num(ps, "mail_no", -1);
				Mail mail = mails.FirstOrDefault(m => m.MailNo == no && IsMine(m.Reciver, uniqid));
				if (mail == null) return Reply(-1, "no such mail", uniqid, ("mail_no", no));
				mail.Checked = true;
				return Reply(0, "", uniqid, ("mail_no", no));
			}
			case "postTalk":
				return PostTalk(ps, uniqid);
			case "getTalkList": {
				DateTime now = DateTime.UtcNow;
				var list = Range(talks.Where(t => t.GroupNo == Num(ps, "group_no") && t.Type == Num(ps, "type")).Reverse().ToList(), ps)
					.Select(t => new {
						t.TalkNo, t.Type, t.ParentNo, t.GroupNo, t.UserId, t.UserName, t.UserPhoto, t.Title, t.Content, t.Security,
						WriteDate = t.Written.Date == now.Date ? t.Written.ToString("HH:mm") : t.Written.ToString("yyyy-MM-dd") })
					.ToArray();
				return Reply(0, "", uniqid, ("talk_list", list));
			}
			case "checkUpdate":
				return Older(Str(ps, "appver"), LatestVersion)
					? Reply(0, "", uniqid, ("version", LatestVersion), ("info", UpdateInfo), ("update_type", UpdateType))
					: Reply(-1, "latest version", uniqid, ("version", LatestVersion));
			default:
				return Reply(0, "", uniqid);
		}
	}

	static Dictionary<string, object> Reply(int result, string message, string uniqid, params (string, object)[] fields)
	{
		var reply = new Dictionary<string, object> {
			["result"] = result, ["result_message"] = message,
			["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["process_time"] = 0L, ["uniqid"] = uniqid,
		};
		foreach (var (k, v) in fields) reply[k] = v;
		return reply;
	}

	static Profile ProfileOf(string uniqid)
	{
		if (!profiles.TryGetValue(uniqid, out Profile p)) profiles[uniqid] = p = new Profile();
		return p;
	}

	static Dictionary<string, ScoreRow> Board(long period, string keyword)
	{
		if (!boards.TryGetValue((period, keyword ?? ""), out var b)) boards[(period, keyword ?? "")] = b = new Dictionary<string, ScoreRow>();
		return b;
	}

	static List<ScoreRow> Ranked(Dictionary<string, ScoreRow> board, Func<string, bool> keep) =>
		board.Values.Where(r => keep(r.Uniqid)).OrderByDescending(r => r.Score).ThenBy(r => r.Seq).ToList();

	static IEnumerable<T> Range<T>(List<T> list, Dictionary<string, string> ps)
	{
		int min = (int)Math.Max(0, Num(ps, "range_min")), max = (int)Math.Min(list.Count, Num(ps, "range_max", list.Count));
		return list.Skip(min).Take(Math.Max(0, max - min));
	}

	static Dictionary<string, object> PostScore(bool add, Dictionary<string, string> ps, string uniqid)
	{
		if (uniqid.Length == 0) return Reply(-1, "uniqid required", uniqid);
		Profile p = ProfileOf(uniqid);
		if (Str(ps, "name").Length > 0) p.Name = Str(ps, "name");
		if (Str(ps, "photo_url").Length > 0) p.PhotoUrl = Str(ps, "photo_url");
		if (Str(ps, "country").Length > 0) p.Country = Str(ps, "country");
		p.Level = Num(ps, "level");
		var board = Board(Num(ps, "period"), Str(ps, "keyword"));
		if (!board.TryGetValue(uniqid, out ScoreRow row)) board[uniqid] = row = new ScoreRow { Uniqid = uniqid };
		long score = (add ? row.Score : 0) + Num(ps, "point");
		if (score != row.Score || row.Seq == 0) { row.Score = score; row.Seq = ++seq; }
		int rank = Ranked(board, u => true).IndexOf(row) + 1;
		return Reply(0, "", uniqid, ("my_score", (int)Math.Clamp(row.Score, int.MinValue, int.MaxValue)), ("my_worldrank", rank));
	}

	static Dictionary<string, object> RankList(bool friends, Dictionary<string, string> ps, string uniqid)
	{
		string local = Str(ps, "local");
		var board = Board(Num(ps, "period"), Str(ps, "keyword"));
		Func<string, bool> keep;
		if (friends) {
			var ids = new HashSet<string>(Ids(Str(ps, "friend_list")).Select(id => uniqBySns.TryGetValue(id, out string u) ? u : id)) { uniqid };
			keep = ids.Contains;
		} else if (local.Length == 0 || local == "0") {
			keep = u => true;
		} else {
			keep = u => string.Equals(ProfileOf(u).Country, local, StringComparison.OrdinalIgnoreCase);
		}
		List<ScoreRow> ranked = Ranked(board, keep);
		int mine = ranked.FindIndex(r => r.Uniqid == uniqid);
		var rows = Range(ranked, ps).Select(r => {
			Profile p = ProfileOf(r.Uniqid);
			return new { uniqid = r.Uniqid, name = p.Name, photo_url = p.PhotoUrl, country = p.Country, rank = ranked.IndexOf(r) + 1, score = r.Score, level = p.Level };
		}).ToArray();
		return Reply(0, "", uniqid, ("local", local), ("remaining_time", RemainingSeconds(Num(ps, "period"), DateTime.UtcNow)),
			("my_rank", mine + 1), ("my_point", mine < 0 ? 0 : ranked[mine].Score), ("rank_list", rows));
	}

	static Dictionary<string, object> SendMail(Dictionary<string, string> ps, string uniqid)
	{
		string to = Str(ps, "reciver");
		if (!users.Contains(to) && !uniqBySns.ContainsKey(to)) return Reply(-1, "unknown receiver", uniqid);
		if (Str(ps, "title").Length == 0 && Str(ps, "message").Length == 0) return Reply(-2, "empty mail", uniqid);
		int itemId = (int)Num(ps, "item_id"), itemCount = (int)Num(ps, "item_count");
		mails.Add(new Mail {
			MailNo = ++nextMailNo, MailType = itemId > 0 && itemCount > 0 ? 1 : 0,
			SenderId = Str(ps, "sender_id").Length > 0 ? Str(ps, "sender_id") : uniqid, SenderName = Str(ps, "sender_name"),
			Reciver = uniqBySns.TryGetValue(to, out string u) ? u : to, Title = Str(ps, "title"), Message = Str(ps, "message"),
			ItemId = itemId, ItemCount = itemCount, SendDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
		});
		return Reply(0, "", uniqid, ("mail_no", nextMailNo));
	}

	static Dictionary<string, object> PostTalk(Dictionary<string, string> ps, string uniqid)
	{
		if (Str(ps, "content").Length == 0) return Reply(-1, "empty content", uniqid);
		string user = Str(ps, "user_id").Length > 0 ? Str(ps, "user_id") : uniqid;
		if (user.Length == 0) return Reply(-2, "no user id", uniqid);
		talks.Add(new Talk {
			TalkNo = ++nextTalkNo, Type = (int)Num(ps, "type"), ParentNo = (int)Num(ps, "parent_no"), GroupNo = (int)Num(ps, "group_no"),
			UserId = user, UserName = Str(ps, "user_name"), UserPhoto = Str(ps, "user_photo"), Title = Str(ps, "title"),
			Content = Str(ps, "content"), Security = (int)Num(ps, "security"), Written = DateTime.UtcNow,
		});
		return Reply(0, "", uniqid, ("talk_no", nextTalkNo));
	}

	static bool IsMine(string receiver, string uniqid) => uniqid.Length > 0 && receiver == uniqid;

	static IEnumerable<string> Ids(string list) =>
		list.Split(new[] { ',', ';', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

	static long RemainingSeconds(long period, DateTime now)
	{
		DateTime end;
		switch (period) {
			case 10: end = now.Date.AddDays(1); break;
			case 20: end = now.Date.AddDays(((int)DayOfWeek.Monday - (int)now.DayOfWeek + 6) % 7 + 1); break;
			case 30: end = new DateTime(now.Year, now.Month, 1).AddMonths(1); break;
			default: return 0;
		}
		return (long)(end - now).TotalSeconds;
	}

	// True when version `sent` is below `latest`, comparing dot-separated numbers (missing = 0).
	static bool Older(string sent, string latest)
	{
		long[] a = Parts(sent), b = Parts(latest);
		for (int i = 0; i < Math.Max(a.Length, b.Length); i++) {
			long x = i < a.Length ? a[i] : 0, y = i < b.Length ? b[i] : 0;
			if (x != y) return x < y;
		}
		return false;
	}

	static long[] Parts(string v) =>
		new string((v ?? "").SkipWhile(c => !char.IsDigit(c)).ToArray()).Split('.')
			.Select(s => long.TryParse(new string(s.TakeWhile(char.IsDigit).ToArray()), out long n) ? n : 0).ToArray();
}
