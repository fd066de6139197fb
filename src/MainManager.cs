/*
 * Starts the app's services and connects Facebook login to the shared GlobalSetting state. Awake
 * starts Facebook SDK initialisation and opens a Firebase child, and OnEnable then subscribes to
 * that child. Start loads the config, sets up the PlusConnector singleton, registers or logs in
 * the device, and posts the stored score. A successful Facebook login sends three Graph API
 * requests. Their callbacks put the user's picture, name and friend list into GlobalSetting and
 * set _refrashFacebook so other code can redraw. The Facebook helpers are static, so they work
 * without an instance.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using JsonFx.Json;
using Facebook.MiniJSON;
using System;
using System.Collections.Generic;
using System.Threading;


public class MainManager : MonoBehaviour {

	public static PlusConnector AMPlus;

	public static string FriendSelectorTitle = "";
	public static string FriendSelectorMessage = "Derp";
	public static string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
	public static string FriendSelectorData = "{}";
	public static string FriendSelectorExcludeIds = "";
	public static string FriendSelectorMax = "5";

	private IFirebase root;
	private IFirebase foo;

	void Start() {
		transform.localScale = new Vector3(1, 1);

		if(SystemInfo.deviceType == DeviceType.Desktop) {
			GlobalSetting._device = GlobalDefine.Device.PC;
		} else {
			GlobalSetting._device = GlobalDefine.Device.Android;
		}

		// The order is load, then initDairlyHistory, then save. The history step runs on the
		// loaded config, and anything it changes is written back.
		GlobalSetting.loadConfigData("MainManager");
		GlobalSetting.initDairlyHistory();
		GlobalSetting.saveConfigData("MainManager");

		// Amplus 초기 설정
		initAMPlus();
		// initAMPlus must run first, because AMPlus is null until then. The handler is attached
		// before any getUniqID call, so the reply reaches AMPlus_OnGetUniqId.
		AMPlus.OnGetUniqId += AMPlus_OnGetUniqId;

		// ------------------------------------------------------
		// 기기 및 유저 등록 설정
		// ------------------------------------------------------
		
		if(GlobalSetting._configData._uniqId.Equals(string.Empty)) {
			// 등록절차
			AMPlus.getUniqID(PlusDefine.Command.GETUNIQID, SystemInfo.deviceUniqueIdentifier, string.Empty);
		} else {
			// If an earlier run stored an id, that id is reused and login happens at once. If the
			// stored id is empty, the device identifier is sent instead and login waits for
			// AMPlus_OnGetUniqId.
			AMPlus.setUniqID(GlobalSetting._configData._uniqId);
			AMPlus.login(PlusDefine.Command.LOGIN, GlobalSetting._configData._uniqId, string.Empty, string.Empty);
		}

		AMPlus.getAdForExitWindow(PlusDefine.Command.ADLIST_EXIT);
		// Sends the config's neuron total and level along with whatever Facebook name and id
		// GlobalSetting holds at this moment. The login started in Awake may not have filled these
		// in yet.
		AMPlus.postScore(PlusDefine.Command.POSTSCORE, 20, "score_point", GlobalSetting._configData._neuronTotal, GlobalSetting._configData._level, GlobalSetting._fbUserName, GlobalSetting._fbUserId, string.Empty);


		// The key is the local time to the second plus its UTC offset, so each launch in a
		// different second writes a separate entry.
		GlobalSetting.firebase = Firebase.CreateNew("https://sample-app.firebaseio.example");
		GlobalSetting.firebase.Child(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-zzz")).SetValue("MainManager");
	}

	void OnEnable() {
		// Unity runs Awake before OnEnable on the same object, so foo has already been assigned
		// here.
		foo.ChildAdded += FooChildAdded;
	}

	void OnDisable() {
		// This pairs with OnEnable, so repeated enable/disable cycles never stack duplicate
		// handlers.
		foo.ChildAdded -= FooChildAdded;
	}

	void FooChildAdded(object sender, FirebaseChangedEventArgs e) {
		Debug.Log("FooChildAdded: " + e.DataSnapshot.Key);
	}

	public static void initAMPlus() {
		// The null check means setup runs once per process. Every setter runs before doInit, and
		// TwoLetterISOLanguageName gives codes such as "en".
		if(AMPlus == null) {
			string language = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;

			AMPlus = PlusConnector.Instance;
			AMPlus.setDebugMode(GlobalSetting._isDebugMode);
            AMPlus.setAppid(GlobalSetting._appId);
			AMPlus.setAppVersionCode(GlobalSetting._appVersionCode);
			AMPlus.setAppVersion(GlobalSetting._appVersion);
			AMPlus.setMarketCode(0x14);
			AMPlus.setDeviceLanguage(language);
			AMPlus.doInit();
		}
	}

	/// <summary>
	/// Answers the registration request from Start. The id is applied and used to log in, then
	/// saved, so later launches take the direct login branch.
	/// </summary>
	void AMPlus_OnGetUniqId(string UNIQID) {
		AMPlus.setUniqID(UNIQID);
		AMPlus.login(PlusDefine.Command.LOGIN, UNIQID, string.Empty, string.Empty);

		GlobalSetting._configData._uniqId = UNIQID;
		GlobalSetting.saveConfigData();
	}

	void Update() {
		// On Android, Unity reports the hardware back button as Escape, so pressing back also
		// quits.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
        }
	}

	void OnVideoFinished(bool ad_was_shown) {
		Debug.Log("On Video Finished");
	}
	
	void Awake() {
		// Init is asynchronous. InitCallback runs when it finishes and goes on to request login,
		// and OnHideUnity pauses the game while SDK UI hides it.
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}

		// These are created here rather than in Start because OnEnable runs right after Awake and
		// subscribes to foo.
		root = Firebase.CreateNew("https://sample-app.firebaseio.example");
		foo = root.Child("foo");
		
		foo.Child(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-zzz")).SetValue("Awake()");
	}

	private static void InitCallback() {
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
			// Requests profile, email and friend permissions. AuthCallback chooses its path from
			// FB.IsLoggedIn, not from the result object.
			FB.Login("public_profile,email,user_friends", AuthCallback);
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	private static void AuthCallback(FBResult result) {
		// Both paths set _refrashFacebook so listeners redraw either way. The three Graph API
		// requests complete independently and in no fixed order, and each callback updates its own
		// GlobalSetting field.
		if (FB.IsLoggedIn) {
			GlobalSetting._isLoginDone = true;

			GlobalSetting._fbUserId = FB.UserId;
			
			// 로그인에 따른 사용자 정보 갱신..
			GlobalSetting._refrashFacebook = true;
			
			// 프로필 사진 가져오기
			FB.API("/me/picture?height=240&width=240", HttpMethod.GET, GetFBUserProfileImage);
			
			// 프로필 이름 가져오기
			FB.API("me?fields=name", HttpMethod.GET, GetFBUserName);
			
			// 친구 목록 가져오기
			FB.API("/me/friends", HttpMethod.GET, GetFBUserFriendList);

			AMPlus.bindSNS(PlusDefine.Command.BINDSNS, 0x0a, FB.UserId, AMPlus.getUniqID());
		} else {
			GlobalSetting._isLoginDone = false;
			
			Debug.Log("User cancelled login");
			
			// 로그인에 따른 사용자 정보 갱신..
			GlobalSetting._refrashFacebook = true;
		}
	}

	// Facebook Logout
	public static void FBLogout() {
		// Control the FB SDK using the static FB class
		if (FB.IsLoggedIn) {
			FB.Logout();
		}
	}

	// Facebook Login
	public static void FBLogin() {
		// Control the FB SDK using the static FB class
		if (FB.IsLoggedIn) {
			// already logged in
		} else {
			// login to Facebook
			MainManager.InitCallback();
		}
	}

	private static void GetFBUserProfileImage(FBResult response) {
		if (response.Texture != null) {
			// 프로필 사진 가져오기
			Debug.Log("GetFBUserProfileImage 사용자의 프로필 사진을 받았습니다.");
			GlobalSetting.picFBProfile = response.Texture;

			// The rounding helper gets a radius of 120 and the picture's centre, which is (120,
			// 120) for the 240×240 picture requested. The sprite rectangle uses the original
			// picture's size, and its pivot is in the middle.
			Texture2D roundedRectTexture = ImageDownloader.CalculateTexture(response.Texture.width, response.Texture.height, 120f, response.Texture.width / 2, response.Texture.height / 2, response.Texture);

			GlobalSetting._fbProfilePhoto = Sprite.Create(roundedRectTexture, new Rect(0, 0, GlobalSetting.picFBProfile.width, GlobalSetting.picFBProfile.height), Vector2.one * 0.5f);

			GlobalSetting._refrashFacebook = true;
		}
	}

	private static void GetFBUserName(FBResult response) {
		if (response.Text != null) {
			var responsePool = JsonReader.Deserialize(response.Text) as IDictionary;
			GlobalSetting._fbUserName = responsePool["name"].ToString();
		}
	}

	private static void GetFBUserFriendList(FBResult response) {
		if (response.Text != null) {
			// FB에 친구목록을 요청한 결과가 넘어옵니다.
			Deserialize(response.Text);
		}
	}

	public static object Deserialize(string JSON) {
		// The shared list is cleared first, so a response without "data" leaves it empty rather
		// than stale. Each element is read as a dictionary with string "id" and "name" entries;
		// for example, {"data":[{"id":"1","name":"A"}]} adds one FbUser. The method returns the
		// raw "data" value, or null when the key is missing, because TryGetValue sets the out
		// parameter to its default.
		GlobalSetting._fbFriendList.Clear ();

		object returnList;
		IDictionary<string, object> jsonObject = Json.Deserialize(JSON) as IDictionary<string, object>;
		List<object> jsonArray = new List<object>();

		if (jsonObject.TryGetValue("data", out returnList)) {
			jsonArray = (List<object>)returnList;
			for (int i = 0; i < jsonArray.Count; i++) {
				var item = (Dictionary<string, object>)jsonArray[i];

				FbUser newFbUser = new FbUser();
				newFbUser.Id = (string)item ["id"];
				newFbUser.Name = (string)item ["name"];

				GlobalSetting._fbFriendList.Add (newFbUser);
			}
		}

		return returnList;
	}
	
	private static void GetFBUserGender(FBResult response) {
		if (response.Text != null) {
			var responsePool = JsonReader.Deserialize(response.Text) as IDictionary;
			GlobalSetting._fbUserName = responsePool["gender"].ToString();
		}
	}
	
	private static void GetFBUserAgeRange(FBResult response) {
		if (response.Text != null) {
			var responsePool = JsonReader.Deserialize(response.Text) as IDictionary;
			GlobalSetting._fbUserName = responsePool["age_range"].ToString();
		}
	}
	
	public static void ShowInviteFacebook() {
		// Opens a request dialog with a fixed message and 5 as the maximum number of recipients.
		// No callback is passed, so the result is never read.
		FB.AppRequest(
			"Come play this great game!",
			null,
			null,
			null,
			5,
			null,
			null,
			null
		);
	}
	
	private void CallBackInviteFacebook(FBResult response) {
	}

	public static void TerminateApp() {
		Application.Quit();
	}
}
