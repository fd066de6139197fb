// Stand-in for the Facebook SDK for Unity (the old 6.x style API: FB, FBResult, InitDelegate,
// HideUnityDelegate, FacebookDelegate, Facebook.HttpMethod). No network and no dialogs. Init always
// succeeds. Login signs in the account described by the JSON file named in the environment variable
// FB_ACCOUNT_FILE ({"id":"...","name":"...","friends":[{"id":"...","name":"..."}]}) and reports a
// cancelled login when the variable is unset or the file is missing. FB.API answers "me" (fields
// id, name), "me/picture" (a blank white square texture) and "me/friends" from that file. As in the
// SDK, results come back later: a "UnityFacebookSDKPlugin" object that Init creates (and keeps across
// scene loads) calls the callbacks on the next frame. When that object is destroyed (Engine.Reset),
// the SDK is uninitialized and signed out again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }

	/// <summary>Not an SDK type: the plugin object that delivers the SDK's callbacks on the next frame.</summary>
	public sealed class FacebookCallbackDispatcher : MonoBehaviour {
		readonly List<Action> pending = new List<Action>();

		internal void Post(Action callback) { pending.Add(callback); }

		void Update() {
			// Callbacks posted while these run wait for the next frame, as a reply from the SDK would.
			Action[] now = pending.ToArray();
			pending.Clear();
			foreach (Action a in now) {
				try { a(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
		}
	}
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a login, a Graph API call or a dialog.</summary>
public class FBResult {
	public FBResult(string text, string error = null) {
		Text = text;
		Error = error;
	}
	internal FBResult(Texture2D texture) {
		Text = string.Empty;
		Texture = texture;
	}

	/// <summary>Null on success.</summary>
	public string Error { get; private set; }
	/// <summary>The response body (JSON), or the error body.</summary>
	public string Text { get; private set; }
	/// <summary>The image, for picture requests; otherwise null.</summary>
	public Texture2D Texture { get; private set; }
}

public sealed class FB {
	/// <summary>Not an SDK member: the environment variable naming the account file Login signs in.</summary>
	public const string AccountFileVariable = "FB_ACCOUNT_FILE";

	class Friend { public string id, name; }

	static FacebookCallbackDispatcher dispatcher;
	static bool initialized;
	static string userId = string.Empty, userName = string.Empty, accessToken = string.Empty;
	static List<Friend> friends = new List<Friend>();
	static int requestCounter;

	FB() { }

	/// <summary>Forgets everything when the plugin object is gone (the engine was reset).</summary>
	static bool Alive() {
		if (dispatcher != null) return true;
		if (initialized || accessToken.Length > 0) {
			initialized = false;
			SignOut();
		}
		return false;
	}

	static void SignOut() {
		userId = userName = accessToken = string.Empty;
		friends = new List<Friend>();
	}

	static void Deliver(FacebookDelegate callback, FBResult result) {
		if (callback == null || !Alive()) return;
		dispatcher.Post(() => callback(result));
	}

	public static bool IsInitialized { get { return Alive() && initialized; } }
	public static bool IsLoggedIn { get { return Alive() && accessToken.Length > 0; } }
	public static string UserId { get { Alive(); return userId; } }
	public static string AccessToken { get { Alive(); return accessToken; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null) {
		if (!Alive()) {
			GameObject go = new GameObject("UnityFacebookSDKPlugin");
			UnityEngine.Object.DontDestroyOnLoad(go);
			dispatcher = go.AddComponent<FacebookCallbackDispatcher>();
		}
		initialized = true;
		FacebookPictureHost.Register();
		if (onInitComplete != null) dispatcher.Post(() => onInitComplete());
	}

	/// <summary>App Events are not recorded.</summary>
	public static void ActivateApp() { }

	public static void Login(string scope = "", FacebookDelegate callback = null) {
		if (!IsInitialized) {
			Debug.LogError("FB.Login() called before FB.Init().");
			return;
		}
		string path = Environment.GetEnvironmentVariable(AccountFileVariable);
		if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
			if (!string.IsNullOrEmpty(path)) Debug.LogWarning(AccountFileVariable + " names " + path + ", which does not exist: the login is cancelled.");
			SignOut();
			Deliver(callback, new FBResult(LoginText(true)));
			return;
		}
		try {
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
				JsonElement root = doc.RootElement;
				string id = Str(root, "id");
				if (id.Length == 0) throw new FormatException("it has no \"id\"");
				List<Friend> list = new List<Friend>();
				if (root.TryGetProperty("friends", out JsonElement fr) && fr.ValueKind == JsonValueKind.Array) {
					foreach (JsonElement f in fr.EnumerateArray()) list.Add(new Friend { id = Str(f, "id"), name = Str(f, "name") });
				}
				userId = id;
				userName = Str(root, "name");
				friends = list;
			}
		} catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException) {
			Debug.LogWarning("The Facebook account file " + path + " cannot be read: " + ex.Message);
			SignOut();
			Deliver(callback, new FBResult(LoginText(false), "The account file cannot be read: " + ex.Message));
			return;
		}
		accessToken = "EAA" + Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
		Deliver(callback, new FBResult(LoginText(false)));
	}

	static string Str(JsonElement obj, string key) {
		if (obj.ValueKind != JsonValueKind.Object || !obj.TryGetProperty(key, out JsonElement v)) return string.Empty;
		if (v.ValueKind == JsonValueKind.String) return v.GetString();
		if (v.ValueKind == JsonValueKind.Number) return v.GetRawText();
		return string.Empty;
	}

	static string LoginText(bool cancelled) {
		Dictionary<string, object> d = new Dictionary<string, object> {
			["is_logged_in"] = accessToken.Length > 0,
			["user_id"] = userId,
			["access_token"] = accessToken,
		};
		if (cancelled) d["cancelled"] = true;
		return Json(d);
	}

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static string Json(object value) { return JsonSerializer.Serialize(value, jsonOptions); }

	public static void Logout() {
		if (!Alive()) return;
		SignOut();
	}

	/// <summary>
	/// Graph API: "me" (fields id and name; id and name when no fields are asked), "me/picture" (a
	/// blank white square texture, sized by width/height/type as Graph does) and "me/friends" (the
	/// account file's friends). The user's own id works in place of "me". Anything else is a 400.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) {
		if (!IsInitialized) {
			Debug.LogError("FB.API() called before FB.Init().");
			return;
		}
		Deliver(callback, Graph(query ?? string.Empty, method));
	}

	static FBResult GraphError(string message, string type, int code) {
		string body = Json(new Dictionary<string, object> {
			["error"] = new Dictionary<string, object> { ["message"] = message, ["type"] = type, ["code"] = code }
		});
		return new FBResult(body, "400 Bad Request");
	}

	static FBResult Graph(string query, HttpMethod method) {
		string q = query.TrimStart('/');
		int qm = q.IndexOf('?');
		string path = (qm < 0 ? q : q.Substring(0, qm)).TrimEnd('/');
		Dictionary<string, string> args = FacebookPictureHost.ParseQuery(qm < 0 ? string.Empty : q.Substring(qm + 1));
		string[] parts = path.Split('/');

		if (!IsLoggedIn) return GraphError("An active access token must be used to query information about the current user.", "OAuthException", 2500);
		if (method != HttpMethod.GET) return GraphError("Unsupported " + method + " request.", "GraphMethodException", 100);
		if (parts[0] != "me" && parts[0] != userId) return GraphError("Unsupported get request: " + path, "GraphMethodException", 100);

		if (parts.Length == 1) {
			string fields = args.TryGetValue("fields", out string f) ? f : "id,name";
			Dictionary<string, object> me = new Dictionary<string, object> { ["id"] = userId };
			foreach (string field in fields.Split(',').Select(s => s.Trim())) {
				if (field == "name") me["name"] = userName;
			}
			return new FBResult(Json(me));
		}
		if (parts.Length == 2 && parts[1] == "picture") {
			int size = FacebookPictureHost.SizeFromQuery(args);
			Texture2D tex = new Texture2D(size, size) { name = "picture" };
			tex.SetPixels(Enumerable.Repeat(Color.white, size * size).ToArray());
			tex.Apply();
			return new FBResult(tex);
		}
		if (parts.Length == 2 && parts[1] == "friends") {
			List<object> data = friends.Select(fr => (object)new Dictionary<string, object> { ["id"] = fr.id, ["name"] = fr.name }).ToList();
			return new FBResult(Json(new Dictionary<string, object> {
				["data"] = data,
				["summary"] = new Dictionary<string, object> { ["total_count"] = data.Count },
			}));
		}
		return GraphError("Unknown path components: /" + string.Join("/", parts.Skip(1)), "OAuthException", 2500);
	}

	/// <summary>
	/// The request dialog. No dialog is shown: with `to` the request goes to those ids; without it,
	/// to the signed-in account's friends (minus excludeIds, at most maxRecipients), as if the player
	/// picked them all. Signed out, the dialog reports cancelled.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null) {
		if (!IsInitialized) {
			Debug.LogError("FB.AppRequest() called before FB.Init().");
			return;
		}
		if (!IsLoggedIn) {
			Deliver(callback, new FBResult(Json(new Dictionary<string, object> { ["cancelled"] = true })));
			return;
		}
		IEnumerable<string> ids = to ?? friends.Select(f => f.id).Where(id => excludeIds == null || !excludeIds.Contains(id));
		if (maxRecipients.HasValue) ids = ids.Take(Math.Max(0, maxRecipients.Value));
		requestCounter++;
		Deliver(callback, new FBResult(Json(new Dictionary<string, object> {
			["request"] = (1000000000000000L + requestCounter).ToString(),
			["to"] = ids.ToList(),
		})));
	}
}
