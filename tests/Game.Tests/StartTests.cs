/*
 * Each test starts the host at scene 0 or 1, moves it on with wait, click and key commands, and
 * then checks scene objects, the saved config and the requests recorded by PlusServer. Sent
 * returns the latest request to an API, or null when none was sent. SignInFile writes an account
 * file and points the FB variable at it; without that file the FB login is cancelled. The waits
 * must be long enough for tweens and start-up calls to finish before the asserts run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: intro, start-up (registration, login, ads, score, Firebase, Facebook), main menu, options.
public class StartTests : GameTest {
	static PlusServer.Request Sent(string api) { return PlusServer.Requests.LastOrDefault(r => r.Api == api); }
	static Text TextOf(string name) { return GameObject.Find(name).GetComponent<Text>(); }

	void SignInFile() {
		string file = Path.Combine(dir, "account.json");
		File.WriteAllText(file, "{\"id\":\"fb42\",\"name\":\"Mina\",\"friends\":[{\"id\":\"fb7\",\"name\":\"Jun\"},{\"id\":\"fb8\",\"name\":\"Ara\"}]}");
		System.Environment.SetEnvironmentVariable(FB.AccountFileVariable, file);
	}

	[Fact]
	public void IntroTweensTheLogosAndTitleThenLoadsMain() {
		Host.Start(log, 0);
		GameObject renraren = GameObject.Find("logoRenraren"), title = GameObject.Find("titleBG");
		// By 1.6 seconds the logo is at x = 6. A second later it has almost faded and the title
		// rests at the origin, and scene 1 is active by 7.6 seconds.
		Host.Exec("wait 1.6");
		Assert.Equal(6f, renraren.transform.position.x, 2);
		Host.Exec("wait 1");
		Assert.True(renraren.GetComponent<SpriteRenderer>().color.a < 0.2f);
		Assert.Equal(Vector3.zero, title.transform.position);
		Host.Exec("wait 5");
		Assert.Equal(1, Engine.activeScene);
		Assert.NotNull(GameObject.Find("MainUI"));
	}

	[Fact]
	public void NewPlayerIsRegisteredAndTheStartUpCallsAreSent() {
		Host.Start(log, 0);
		Host.Exec("wait 1");
		// A new player gets the 30-day history and sends the device id to getUniqID. The id that
		// comes back is stored, used for login and kept across a reload.
		Assert.Equal(30, GlobalSetting._configData._dairlyHistoryData.Count);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Sent("getUniqID").Params["key"]);
		string id = GlobalSetting._configData._uniqId;
		Assert.NotEqual("", id);
		Assert.Equal(id, Sent("login").Params["uniqid"]);
		GlobalSetting.loadConfigData();
		Assert.Equal(id, GlobalSetting._configData._uniqId);
		Assert.Equal(2, MainManager.AMPlus.getADExitWindowList().Count);
		Assert.Equal("score_point", Sent("postScore").Params["keyword"]);
		Assert.Contains("FooChildAdded: ", log.ToString());
		string awake = null;   // Start's own entry leaves the one Awake wrote
		Firebase.CreateNew("https://sample-app.firebaseio.example/foo").ChildAdded += (s, e) => awake = e.DataSnapshot.StringValue;
		Assert.Equal("Awake()", awake);
		Assert.Contains("User cancelled login", log.ToString());
		Assert.False(GlobalSetting._isLoginDone);
	}

	[Fact]
	public void ReturningPlayerLogsInWithTheStoredIdAndPostsItsNeurons() {
		// Saving a config with an id before start makes the game skip registration and log in with
		// the stored id, posting the 12 neurons as its score_point.
		GlobalSetting._configData = new ConfigData { _uniqId = "777", _neuronTotal = 12 };
		GlobalSetting.saveConfigData();
		GlobalSetting._configData = null;
		Host.Start(log, 0);
		Host.Exec("wait 1");
		Assert.Null(Sent("getUniqID"));
		Assert.Equal("777", Sent("login").Params["uniqid"]);
		Assert.Equal(12, PlusServer.Score("777", "score_point"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void FacebookLoginFillsTheProfileAndFriendsAndBindsTheAccount() {
		SignInFile();
		Host.Start(log, 0);
		Host.Exec("wait 1");
		Assert.True(GlobalSetting._isLoginDone);
		Assert.Equal("fb42", GlobalSetting._fbUserId);
		Assert.Equal("Mina", GlobalSetting._fbUserName);
		Assert.Equal(new[] { "Jun", "Ara" }, GlobalSetting._fbFriendList.Cast<FbUser>().Select(f => f.Name));
		// The profile photo is expected to be masked: transparent at the corner and opaque at the
		// centre.
		Texture2D photo = GlobalSetting._fbProfilePhoto.texture;
		Assert.Equal(0f, photo.GetPixel(0, 0).a);
		Assert.Equal(1f, photo.GetPixel(photo.width / 2, photo.height / 2).a);
		Assert.Equal("fb42", Sent("bindSNS").Params["snsid"]);
	}

	[Fact]
	public void TabsAndOptionCanvasSwitchAndEscapeWalksBackToTheExitDialog() {
		Host.Start(log, 1);
		Host.Exec("wait 1");
		Host.Exec("click butMainStatus");
		Assert.NotNull(GameObject.Find("canvasStatus"));
		Assert.Null(GameObject.Find("canvasStatistics"));
		Vector3 tabs = GameObject.Find("butMainStatus").transform.position;
		Host.Exec("click butMemory");
		Host.Exec("wait 1");
		// The category list is parked at x = -1000 while closed. Opening a category moves it on
		// screen and shifts the tab bar, and Escape reverses both.
		Transform list = GameObject.Find("canvasGameCategory").transform;
		Assert.NotEqual(-1000f, list.position.x);
		Assert.NotEqual(tabs, GameObject.Find("butMainStatus").transform.position);
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.Equal(-1000f, list.position.x);
		Assert.Equal(tabs, GameObject.Find("butMainStatus").transform.position);  // the tab bar is back
		Host.Exec("click butMainRanking");
		Assert.NotNull(GameObject.Find("canvasRanking"));
		Host.Exec("click butMainStatistics");
		// The option canvas slides to x = 320 when open and back to -640 when closed, whether it
		// is closed by its button or by Escape.
		Host.Exec("click butOption");
		Host.Exec("wait 1");
		Assert.Equal(320f, GameObject.Find("canvasOption").transform.position.x, 1);
		Host.Exec("click butOptionClose");
		Host.Exec("wait 1");
		Assert.Equal(-640f, GameObject.Find("canvasOption").transform.position.x, 1);
		Host.Exec("click butOption");
		// Escape right after opening closes the options instead of raising the exit dialog; only
		// the next Escape opens the dialog.
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.Equal(-640f, GameObject.Find("canvasOption").transform.position.x, 1);
		Assert.Null(GameObject.Find("panExit"));
		Host.Exec("key Escape");
		Assert.NotNull(GameObject.Find("panExit"));
		// This Escape closes the exit dialog, and a fourth one opens it again so that its OK
		// button can request the quit.
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.Null(GameObject.Find("panExit"));
		Host.Exec("key Escape");
		Host.Exec("click butExitOk");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ExitDialogShowsTheAdsInRotationAndReportsViewsAndClicks() {
		Host.Start(log, 0);
		Host.Exec("wait 8");
		Host.Exec("key Escape");
		// Each opening of the exit dialog shows the next ad and counts a view on it. A click
		// counts only for the ad on show.
		Assert.Equal(1, PlusServer.AdViews(1));
		Assert.Equal(8, GameObject.Find("butExitAd").GetComponent<Image>().sprite.texture.width);
		Host.Exec("click butExitAd");
		Assert.Equal(1, PlusServer.AdClicks(1));
		Host.Exec("click butExitClose");
		Host.Exec("wait 1");
		Host.Exec("key Escape");
		Assert.Equal(1, PlusServer.AdViews(2));
		Host.Exec("click butExitAd");
		Assert.Equal(1, PlusServer.AdClicks(2));
		Assert.Equal(1, PlusServer.AdClicks(1));
	}

	[Theory]
	[InlineData(10, true)]
	[InlineData(20, false)]
	public void NewerVersionOpensTheUpdateDialog(int updateType, bool closable) {
		// The server version and update type are set after start but before scene 1 loads, which
		// is where the version check runs.
		Host.Start(log, 2);
		PlusServer.LatestVersion = "2.0.0";
		PlusServer.UpdateType = updateType;
		PlusServer.UpdateInfo = "Faster games";
		Host.Exec("scene 1");
		Host.Exec("wait 1");
		Assert.Equal("Faster games", TextOf("textNewVersionBody").text);
		Assert.Equal(closable, GameObject.Find("butNewVersionClose") != null);
		// For type 10, Escape closes the panel and a second Escape opens the exit dialog; type 20
		// keeps the panel through both.
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.Equal(closable, GameObject.Find("panDownloadNewVersion") == null);
		Host.Exec("key Escape");   // a forced update stays up, with no exit dialog over it
		Host.Exec("wait 1");
		Assert.Equal(closable, GameObject.Find("panDownloadNewVersion") == null);
		Assert.Equal(closable, GameObject.Find("panExit") != null);
	}

	[Fact]
	public void CurrentVersionOpensNoDialogAndRankTimeFillsTheCountdown() {
		Host.Start(log, 1);
		Host.Exec("wait 1");
		Assert.Null(GameObject.Find("panDownloadNewVersion"));
		Assert.True(MainManager.AMPlus.getRemainingRankTime() > 0);
	}

	[Fact]
	public void OptionTogglesAreSavedAndFacebookButtonLogsInAndOut() {
		Host.Start(log, 0);
		Host.Exec("wait 8");
		Host.Exec("click butOption");
		Host.Exec("wait 1");
		Assert.Equal("ID : " + GlobalSetting._configData._uniqId, TextOf("txtPlayerID").text);
		Assert.Equal("v1.0.0", TextOf("txtVerion").text);
		Assert.Equal("Please connect", TextOf("txtConnectionMessage").text);
		// Sound and push are toggled and saved at once, so reloading the config shows sound off,
		// push on and music untouched.
		Host.Exec("click butSound");
		Host.Exec("click butPush");
		GlobalSetting.loadConfigData();
		Assert.False(GlobalSetting._configData._isSoundOn);
		Assert.True(GlobalSetting._configData._isMusicOn);
		Assert.True(GlobalSetting._configData._isPushNotificationOn);

		// With the account file in place, the connect button logs in, greets the user and shows
		// the profile photo; a second click logs out.
		SignInFile();
		Host.Exec("click butConnectFacebook");
		Host.Exec("wait 1");
		Assert.Equal("Welcome Mina", TextOf("txtConnectionMessage").text);
		Assert.Same(GlobalSetting._fbProfilePhoto, GameObject.Find("butConnectFacebook").GetComponent<Image>().sprite);
		Host.Exec("click butConnectFacebook");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("로그아웃", TextOf("txtConnectionMessage").text);
	}
}
