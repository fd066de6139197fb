// Stand-in for the game's HTTP server (PlusDefine.SERVER_MOBILE_URL): an in-process handler that
// the WWW stand-in calls instead of the network. It reads the URL PlusConnector builds
// (SERVER_MOBILE_URL + API name + "?" + escaped query, or API name + "/" + ad number for
// setAdView/setAdClick), answers every API name PlusDefine lists with the JSON fields PlusModel's
// result classes and the data classes read, and computes each answer from its own in-memory state
// (ids it issued, scores, user data, mail, talk) and its data file server-data.json (ads, gifts,
// notices, latest version; embedded in the Stubs assembly). Ad banners it hands out point at itself
// (base + "banner/N.png") and are answered with a small blank PNG. Global namespace.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static partial class PlusServer
{
	/// <summary>One request the server handled: API name, decoded query parameters, full URL.</summary>
	public sealed class Request
	{
		public string Api { get; }
		public IReadOnlyDictionary<string, string> Params { get; }
		public string Url { get; }
		internal Request(string api, Dictionary<string, string> ps, string url) { Api = api; Params = ps; Url = url; }
	}

	// The API names PlusDefine gives a value (API_PLUS_*).
	static readonly HashSet<string> Apis = new HashSet<string> {
		"getUniqID", "login", "bindSNS", "logout", "verifyFriends", "saveUserData", "loadUserData",
		"saveUserStatus", "loadUserStatus", "setPlayLog", "getGiftList", "setGiftLog", "getPublicKey",
		"setIAPLog", "checkIAPOrder", "checkIAPPurchase", "setIAPConsume", "getNoticeList", "setNoticeLog",
		"postScore", "addScore", "getRankList", "getFriendRankList", "getRankTime", "showRankPage",
		"getAdList", "setAdClick", "setAdView", "getMailList", "checkMail", "sendMail", "setToken",
		"getShopItemList", "getTalkList", "postTalk", "showWallPage", "checkUpdate" };

	static readonly object Gate = new object();

	// ---- settings a test may change (Reset restores them from the data file) ----

	/// <summary>Latest app version; checkUpdate answers a newer one when the sent appver is lower.</summary>
	public static string LatestVersion { get; set; }
	/// <summary>update_type sent with a newer version (20 = forced update).</summary>
	public static int UpdateType { get; set; }
	/// <summary>info text sent with a newer version.</summary>
	public static string UpdateInfo { get; set; }

	// ---- read-only views of the state ----

	/// <summary>Every request handled since the last Reset, in order (logs, ad views, ... are here).</summary>
	public static IReadOnlyList<Request> Requests { get { lock (Gate) return requests.ToArray(); } }

	/// <summary>The stored score of a user for a keyword and period, null when none was posted.</summary>
	public static long? Score(string uniqid, string keyword, int period = 20)
	{
		lock (Gate) return Board(period, keyword).TryGetValue(uniqid ?? "", out ScoreRow r) ? r.Score : (long?)null;
	}

	/// <summary>Data stored by saveUserData for a user and key, null when none.</summary>
	public static string UserData(string uniqid, string key) { lock (Gate) return userData.TryGetValue((uniqid, key ?? ""), out string d) ? d : null; }

	/// <summary>Data stored by saveUserStatus for a user and key, null when none.</summary>
	public static string UserStatus(string uniqid, string key) { lock (Gate) return userStatus.TryGetValue((uniqid, key ?? ""), out string d) ? d : null; }

	public static int AdViews(int adNo) { lock (Gate) return adViews.TryGetValue(adNo, out int n) ? n : 0; }
	public static int AdClicks(int adNo) { lock (Gate) return adClicks.TryGetValue(adNo, out int n) ? n : 0; }

	// ---- entry points ----

	/// <summary>Registers Respond with the WWW stand-in for the scheme, host and port of serverUrl.</summary>
	public static void Register(string serverUrl)
	{
		WWW.RegisterHandler(new Uri(serverUrl).GetLeftPart(UriPartial.Authority), Respond);
	}

	/// <summary>The reply body as text (JSON), or null for an unknown path (404).</summary>
	public static string Handle(string url)
	{
		byte[] body = Respond(url);
		return body == null ? null : Encoding.UTF8.GetString(body);
	}

	/// <summary>The reply body as bytes (JSON, or PNG for a banner), or null for an unknown path (404).</summary>
	public static byte[] Respond(string url)
	{
		if (url == null) return null;
		lock (Gate) {
			Stopwatch watch = Stopwatch.StartNew();
			int q = url.IndexOf('?');
			string path = q < 0 ? url : url.Substring(0, q);
			int authority = path.IndexOf("://", StringComparison.Ordinal);
			int slash = path.IndexOf('/', authority < 0 ? 0 : authority + 3);
			string[] segs = slash < 0 ? new string[0] : path.Substring(slash + 1).Split('/');
			string last = segs.Length > 0 ? Uri.UnescapeDataString(segs[segs.Length - 1]) : "";
			string prev = segs.Length > 1 ? segs[segs.Length - 2] : "";

			if (prev == "banner") {
				return last.EndsWith(".png") && int.TryParse(last.Substring(0, last.Length - 4), out int bn) && Data.Ads.Any(a => a.AdNo == bn)
					? BlankPng : null;
			}
			Dictionary<string, string> ps = ParseQuery(q < 0 ? "" : url.Substring(q + 1));
			string api = last;
			if ((prev == "setAdView" || prev == "setAdClick") && last.Length > 0) {
				api = prev;
				ps["ad_no"] = last;
			}
			if (!Apis.Contains(api)) return null;

			string uniqid = Uniq(ps);
			if (uniqid.Length > 0) users.Add(uniqid);
			requests.Add(new Request(api, ps, url));
			string baseUrl = path.Substring(0, path.LastIndexOf("/" + api, StringComparison.Ordinal) + 1);

			Dictionary<string, object> reply = Dispatch(api, ps, uniqid, baseUrl);
			reply["process_time"] = watch.ElapsedMilliseconds;
			return JsonSerializer.SerializeToUtf8Bytes(reply, Json);
		}
	}

	/// <summary>Clears every stored thing and restores the settings from the data file.</summary>
	public static void Reset()
	{
		lock (Gate) {
			nextId = 0; seq = 0; nextMailNo = 0; nextTalkNo = 0;
			users.Clear(); snsOf.Clear(); uniqBySns.Clear(); profiles.Clear(); boards.Clear();
			userData.Clear(); userStatus.Clear(); adViews.Clear(); adClicks.Clear(); requests.Clear();
			giftsTaken.Clear(); noticesHeld.Clear(); mails.Clear(); talks.Clear();
			LatestVersion = Data.LatestVersion.Version;
			UpdateType = Data.LatestVersion.UpdateType;
			UpdateInfo = Data.LatestVersion.Info;
		}
	}

	static PlusServer() { Reset(); }

	// ---- query parsing ----

	// Keys and values were escaped with Uri.EscapeDataString; a key the client sent twice through
	// its NameValueCollection arrives once, its values joined by ",".
	static Dictionary<string, string> ParseQuery(string query)
	{
		var ps = new Dictionary<string, string>();
		foreach (string pair in query.Split('&')) {
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string k = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
			ps[k] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
		return ps;
	}

	static string Str(Dictionary<string, string> ps, string key) => ps.TryGetValue(key, out string v) ? v : "";

	static long Num(Dictionary<string, string> ps, string key, long fallback = 0) =>
		long.TryParse(Str(ps, key), out long v) ? v : fallback;

	static string Uniq(Dictionary<string, string> ps) => Str(ps, "uniqid");

	// ---- data file ----

	static readonly JsonSerializerOptions Json = new JsonSerializerOptions {
		PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
		Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	sealed class DataFile
	{
		public VersionEntry LatestVersion { get; set; } = new VersionEntry();
		public List<AdEntry> Ads { get; set; } = new List<AdEntry>();
		public List<GiftEntry> Gifts { get; set; } = new List<GiftEntry>();
		public List<NoticeEntry> Notices { get; set; } = new List<NoticeEntry>();
	}
	sealed class VersionEntry { public string Version { get; set; } = "1.0.0"; public int UpdateType { get; set; } public string Info { get; set; } = ""; }
	sealed class AdEntry { public int AdNo { get; set; } public int AdType { get; set; } public string AdBannerUrl { get; set; } = ""; public string AdLinkUrl { get; set; } = ""; }
	sealed class GiftEntry { public int GiftNo { get; set; } public int ItemId { get; set; } public int ItemCount { get; set; } public string Title { get; set; } = ""; public string Message { get; set; } = ""; }
	sealed class NoticeEntry { public int NoticeNo { get; set; } public string Title { get; set; } = ""; public string Content { get; set; } = ""; public string LinkUrl { get; set; } = ""; }

	static DataFile data;
	static DataFile Data => data ?? (data = LoadData());

	static DataFile LoadData()
	{
		using (Stream s = typeof(PlusServer).Assembly.GetManifestResourceStream("PlusServer.server-data.json")) {
			if (s == null) throw new InvalidOperationException("PlusServer: embedded server-data.json is missing");
			return JsonSerializer.Deserialize<DataFile>(s, Json);
		}
	}

	// ---- blank banner: an 8 x 4 white RGB PNG built here ----

	static readonly byte[] BlankPng = MakePng(8, 4);

	static byte[] MakePng(int w, int h)
	{
		var raw = new MemoryStream();
		for (int y = 0; y < h; y++) { raw.WriteByte(0); for (int x = 0; x < w * 3; x++) raw.WriteByte(255); }
		var z = new MemoryStream();
		using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", Concat(BigEndian(w), BigEndian(h), new byte[] { 8, 2, 0, 0, 0 }));
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] body)
	{
		byte[] typed = Concat(Encoding.ASCII.GetBytes(type), body);
		png.Write(BigEndian(body.Length), 0, 4);
		png.Write(typed, 0, typed.Length);
		png.Write(BigEndian((int)Crc32(typed)), 0, 4);
	}

	static uint Crc32(byte[] bytes)
	{
		uint c = 0xFFFFFFFF;
		foreach (byte b in bytes) {
			c ^= b;
			for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
		}
		return ~c;
	}

	static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
	static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
}
