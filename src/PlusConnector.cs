/*
 * Client for a game back-end HTTP API. Each public request method builds a fresh parameter
 * collection from buildRequestParams (app, device and uniqid fields), adds its own fields, turns
 * the collection into a query string and passes the URL and its Command to the shared WWWHelper.
 * Responses come back through OnHttpRequest, which doInit subscribes to the helper. That handler
 * deserializes the JSON by Command, refreshes the static lists and server-time fields, and raises
 * the matching event. Instance must be read before any request, since it sets m_UserData, and
 * doInit must run before any request method, since it sets helper.
 */
using System.Net.Sockets;
using System;
using JsonFx.Json;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// [Server API]
/// </summary>
public class PlusConnector : PlusDefine {
	/// <summary>
	/// Shared by every instance. Instance fills it from UserData.Instance, and buildRequestParams,
	/// postTalk and the uniqid handlers dereference it, so it must be set before any request is
	/// built or response handled.
	/// </summary>
	public static UserData m_UserData = null;
	
	//SDK Version
	protected int m_AppVersionCode = 1;
	/// <summary>
	/// Sent as the market parameter on every request and mapped to a name by getMarketCodeName;
	/// setMarketCode replaces this default.
	/// </summary>
	protected int m_MarketCode = 20;
	
	//Device Information
	protected string m_AppVersion = "";
	/// <summary>
	/// Sent as apppw on every request; setAppPassword replaces the default.
	/// </summary>
	protected string m_AppPassword = "1234";
	/// <summary>
	/// Sent as appid and stays 0 until setAppid is called.
	/// </summary>
	protected int m_AppId;
	protected PlatformID m_Platform;
	/// <summary>
	/// Device fields default to the empty string, so the query builder leaves them out until their
	/// setters run. Country and language are lower-cased when read.
	/// </summary>
	protected string m_Device_OS = "";
	protected string m_Device_Model = "";
	protected string m_Device_Country = "";
	protected string m_Device_Lang = "";
	/// <summary>
	/// Screen size is sent as scrwidth and scrheight. Both are 0 unless set, and 0 is still sent,
	/// because only empty strings are skipped.
	/// </summary>
	protected int m_Screen_Width;
	protected int m_Screen_Height;
	
	//Server から取得したデータ
	protected long m_ServerTime;
	/// <summary>
	/// Holds remaining_time from the latest successful GETRANKTIME response, read back by
	/// getRemainingRankTime.
	/// </summary>
	protected long m_LastRankTime;
	protected long m_RankResetTime;//まだ使っていない
	/// <summary>
	/// Updated together with m_ServerTime by the handlers that read timing fields; the list and
	/// ranking handlers leave both untouched.
	/// </summary>
	protected long m_ProcessTime;
	/// <summary>
	/// Static, so debug mode is shared by all instances; it adds a D prefix to the app version that
	/// every request reports.
	/// </summary>
	protected static bool m_DebugMode = false;
	

	/// <summary>
	/// Only stored and returned through setState and getState here.
	/// </summary>
	protected APLUS_STATE m_State;
	protected APLUS_SESSION_STATE m_SessionState;
	protected bool isConnected = false;
	protected bool isInternetActive = false;

	// C# が HTTP 接続を扱えるようにするため初期化(2012.05.04)
	public WWWHelper	helper;

	//-------------------------------Database Value List-------------------------// 

	protected static ArrayList m_GiftList = new ArrayList();
	/// <summary>
	/// The lists are static, so all instances share them. Each list handler clears and refills the
	/// same object, and the getters and events hand out that object by reference, not a copy.
	/// </summary>
	protected static ArrayList m_NoticeList = new ArrayList();
	protected static Hashtable m_RankingListHTable = new Hashtable();
	protected static ArrayList m_RankingList = new ArrayList();
	protected static ArrayList m_RankingListLocal = new ArrayList();
	/// <summary>
	/// Filled by RANKINGLIST_FRIEND, which clears it first, and appended to by VERIFYFRIEND, which
	/// does not clear it.
	/// </summary>
	protected static ArrayList m_RankingListFriend = new ArrayList();
	protected static ArrayList m_ADmobList = new ArrayList();
	protected static ArrayList m_ADNewsBannerList = new ArrayList();
	protected static ArrayList m_ADExitWindowList = new ArrayList();
	protected static ArrayList m_MailList = new ArrayList();
	protected static ArrayList m_ShopItemList = new ArrayList();
	protected static ArrayList m_TalkList = new ArrayList();
	/// <summary>
	/// Replaced only by a successful CHECKUPDATE response; until then it is a default-constructed
	/// instance.
	/// </summary>
	protected static VersionControlData m_VersionControlData = new VersionControlData();



	// 初期化 (2012.05.04)
	public void doInit(){
		// Must run before any request method, since each one calls helper.get. Running it twice
		// subscribes OnHttpRequest twice, and each response is then handled twice.
		helper = WWWHelper.Instance;
		helper.OnHttpRequest += OnHttpRequest;
	}

	#region OnHttpRequest

	/// <summary>
	/// Handles the http request result.
	/// </summary>
	/// <param name="CMD">Cmd.</param>
	/// <param name="www">Www.</param>
	private void OnHttpRequest(Command CMD, WWW www) {
		
		// A transport error is logged and ends handling: no field changes and no event fires, so a
		// listener waiting on a callback receives nothing.
		if (www.error != null) {
			Debug.Log("[Error] " + www.error);
			return;
		}
		Debug.Log(www.text);

		// Each case deserializes the body into the result type for that Command. A result of zero
		// or more counts as success throughout. Most events are raised with Invoke directly, so a
		// handler must be attached before the matching response arrives.
		switch (CMD) {
			case Command.GETUNIQID:
			
				LoginResult result_uniqid = (LoginResult)JsonReader.Deserialize(www.text, typeof(LoginResult));
				
				// On success the new uniqid is first stored in the shared user data, so
				// buildRequestParams sends it on later requests, and then passed to listeners.
				if (result_uniqid.result >= 0) {
					m_UserData.m_UniqID = result_uniqid.uniqid;
					this.OnGetUniqId.Invoke(m_UserData.m_UniqID);
				}
				
				// Timing fields are copied whatever the result, so an error response still updates
				// the server clock.
				this.m_ServerTime = result_uniqid.server_time;
				this.m_ProcessTime = result_uniqid.process_time;

			break;
			case Command.LOGIN:
				
				LoginResult result_login = (LoginResult)JsonReader.Deserialize(www.text, typeof(LoginResult));

				if (result_login.result >= 0) {
					// Login stores the returned uniqid but raises no event; callers read it with
					// getUniqID.
					m_UserData.m_UniqID = result_login.uniqid;
				}
				
				this.m_ServerTime = result_login.server_time;
				this.m_ProcessTime = result_login.process_time;
			break;
			case Command.BINDSNS:

				DefaultResult result_bind = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
				
				if (result_bind.result >= 0) {
					m_UserData.m_UniqID = result_bind.uniqid;
				}

				this.m_ServerTime = result_bind.server_time;
				this.m_ProcessTime = result_bind.process_time;

			break;

			case Command.SAVEUSERDATA:
			
				DefaultResult result_save = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
				
				this.m_ServerTime = result_save.server_time;
				this.m_ProcessTime = result_save.process_time;
			break;

			case Command.LOADUSERDATA:

				UserDataResult result_load = (UserDataResult)JsonReader.Deserialize(www.text, typeof(UserDataResult));
				
				if (result_load.result >= 0) {
					// Only the data string goes to listeners; nothing from it is cached here.
					this.OnLoadUserData.Invoke(result_load.data);
				}

				this.m_ServerTime = result_load.server_time;
				this.m_ProcessTime = result_load.process_time;
			break;
			case Command.PLAYLOG:
			
			DefaultResult result_playlog = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
				
				this.m_ServerTime = result_playlog.server_time;
				this.m_ProcessTime = result_playlog.process_time;
			break;

			case Command.IAPLOG:
			
			DefaultResult result_iaplog = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
				
				this.m_ServerTime = result_iaplog.server_time;
				this.m_ProcessTime = result_iaplog.process_time;
			break;

			case Command.ADLIST_EXIT:
			//광고 정보

				AdResult ad_exit_result = (AdResult)JsonReader.Deserialize(www.text, typeof(AdResult));

				// Cleared before the result check, so a failed or empty response leaves the
				// exit-window list empty.
				m_ADExitWindowList.Clear();
				if (ad_exit_result.result >= 0 && ad_exit_result.ad_list != null) {
					for (int i = 0; i < ad_exit_result.ad_list.Length; i++) {
						m_ADExitWindowList.Add(ad_exit_result.ad_list[i]);
					}
				}

			break;
			
			case Command.ADLIST_NEWS:
		
				AdResult ad_news_result = (AdResult)JsonReader.Deserialize(www.text, typeof(AdResult));
				// Unlike the exit-window case, the result code is not checked here: any non-null
				// ad_list refills the list.
				m_ADNewsBannerList.Clear();
				if (ad_news_result.ad_list != null) {
					for (int i = 0; i < ad_news_result.ad_list.Length; i++) {
						m_ADNewsBannerList.Add(ad_news_result.ad_list[i]);
					}
				}

			break;

			case Command.ADLIST_ADMOB:

				AdResult ad_admob_result = (AdResult)JsonReader.Deserialize(www.text, typeof(AdResult));
				m_ADmobList.Clear();
				if (ad_admob_result.ad_list != null) {
					for (int i = 0; i < ad_admob_result.ad_list.Length; i++) {
						m_ADmobList.Add(ad_admob_result.ad_list[i]);
					}
				}
				
			break;

			case Command.RANKINGLIST:
				
				// The list is cleared before the response is parsed, so a negative result leaves
				// it empty instead of holding the previous ranking.
				m_RankingList.Clear();
				
				RankingListResult rankListGlobal = (RankingListResult)JsonReader.Deserialize(www.text, typeof(RankingListResult));
				if (rankListGlobal.result >= 0) {	
					if (rankListGlobal.rank_list != null) {
						for (int i = 0; i < rankListGlobal.rank_list.Length; i++) {
							m_RankingList.Add(rankListGlobal.rank_list[i]);
						}
					}
					
					// Listeners get the shared m_RankingList object itself, along with the local
					// code, rank and point from the response.
					OnRankingList.Invoke(
						Command.RANKINGLIST,
						rankListGlobal.local,
						m_RankingList,
						rankListGlobal.my_rank,
						rankListGlobal.my_point);
				}

			break;
			
			case Command.RANKINGLIST_LOCAL:
				// The local ranking has its own list, so global and local results don't overwrite
				// each other; both raise OnRankingList, and the Command argument tells them apart.
				m_RankingListLocal.Clear();
				
				RankingListResult rankListLocal = (RankingListResult)JsonReader.Deserialize(www.text, typeof(RankingListResult));
				if (rankListLocal.result >= 0) {		
					for (int i = 0; i < rankListLocal.rank_list.Length; i++) {
						m_RankingListLocal.Add(rankListLocal.rank_list[i]);
					}
					
					OnRankingList.Invoke(
						Command.RANKINGLIST_LOCAL,
						rankListLocal.local,
						m_RankingListLocal,
						rankListLocal.my_rank,
						rankListLocal.my_point);
				}

			break;

			case Command.RANKINGLIST_FRIEND:

				m_RankingListFriend.Clear();
				RankingListResult friendRankList = (RankingListResult)JsonReader.Deserialize(www.text, typeof(RankingListResult));
				if (friendRankList.result >= 0) {		
					for (int i = 0; i < friendRankList.rank_list.Length; i++) {
						m_RankingListFriend.Add(friendRankList.rank_list[i]);
					}
					// Passes the shared friend list; a later VERIFYFRIEND response appends to this
					// same object.
					OnFriendRankingList.Invoke(m_RankingListFriend);
				}
			break;

			case Command.VERIFYFRIEND:

				VerifyFriendResult verifyFriendResult = (VerifyFriendResult)JsonReader.Deserialize(www.text, typeof(VerifyFriendResult));
				if (verifyFriendResult.result >= 0) {
					// Verified friends are added to the friend ranking list without clearing it,
					// so repeated calls accumulate entries.
					for (int i=0; i<verifyFriendResult.friend_list.Length; i++) {
						m_RankingListFriend.Add(verifyFriendResult.friend_list[i]);
					}
				}
			break;

			case Command.GETRANKTIME:

				RankingListResult rankTime = (RankingListResult)JsonReader.Deserialize(www.text, typeof(RankingListResult));
				if (rankTime.result >= 0) {
					// Only a successful response updates the remaining time; the timing fields
					// below are copied regardless.
					this.m_LastRankTime = rankTime.remaining_time;
				}
				
				this.m_ServerTime = rankTime.server_time;
				this.m_ProcessTime = rankTime.process_time;

			break;

			case Command.POSTSCORE:
			
				PostScoreResult postResult = (PostScoreResult)JsonReader.Deserialize(www.text, typeof(PostScoreResult));
				if (postResult.result >= 0) {
				// The null-conditional call lets POSTSCORE arrive with no handler attached, while
				// ADDSCORE below invokes directly.
				OnMyRankInfo?.Invoke(Command.POSTSCORE, postResult.my_score, postResult.my_worldrank);
				}

			break;
			case Command.ADDSCORE:
			
				PostScoreResult addScoreResult = (PostScoreResult)JsonReader.Deserialize(www.text, typeof(PostScoreResult));
				if (addScoreResult.result >= 0) {
					OnMyRankInfo.Invoke(Command.ADDSCORE, addScoreResult.my_score, addScoreResult.my_worldrank);
				}

			break;

			case Command.GETGIFTITEMLIST:
				GiftItemListResult giftResult = (GiftItemListResult)JsonReader.Deserialize(www.text, typeof(GiftItemListResult));
				// Cleared before the result check, so a failed response leaves the gift list empty
				// and raises no event.
				m_GiftList.Clear();
				if (giftResult.result >= 0) {
					if (giftResult.gift_list != null) {
						for (int i = 0; i < giftResult.gift_list.Length; i++) {
							m_GiftList.Add(giftResult.gift_list[i]);
						}
					}
					OnGiftList.Invoke(m_GiftList);
				}
			break;

			case Command.SETGIFTITEMLOG:
				GiftItemLogResult giftLogResult = (GiftItemLogResult)JsonReader.Deserialize(www.text, typeof(GiftItemLogResult));

			break;

			case Command.NOTICELIST:
				NoticeListResult noticeResult = (NoticeListResult)JsonReader.Deserialize(www.text, typeof(NoticeListResult));
				// Same pattern as gifts: cleared first, then filled and announced only on success.
				m_NoticeList.Clear();
				if (noticeResult.result >= 0) {
					if (noticeResult.notice_list != null) {
						for (int i = 0; i < noticeResult.notice_list.Length; i++) {
							m_NoticeList.Add(noticeResult.notice_list[i]);
						}
					}
					OnNoticeList.Invoke(m_NoticeList);
					
				}
			break;

			case Command.SETNOTICELOG:
				NoticeLogResult noticeLogResult = (NoticeLogResult)JsonReader.Deserialize(www.text, typeof(NoticeLogResult));

			break;

			case Command.GETMAILLIST:

				// Cleared before parsing. Listeners are notified on any success, even when
				// mail_list is null and the list stays empty.
				m_MailList.Clear();
				MailListResult mailListResult = (MailListResult)JsonReader.Deserialize(www.text, typeof(MailListResult));
				if (mailListResult.result >= 0) {
					if(mailListResult.mail_list != null){
						for (int i = 0; i < mailListResult.mail_list.Length; i++) {
							m_MailList.Add(mailListResult.mail_list[i]);
						}
					}
					
					OnMailList.Invoke(m_MailList);
				}

			break;

			case Command.CHECKEDMAIL:
			
			MailCheckedResult checkResult = (MailCheckedResult)JsonReader.Deserialize(www.text, typeof(MailCheckedResult));
			break;

		case Command.SENDMAIL:
			
			DefaultResult sendMailResult = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
			// Raised for every parsed response, success or not, with the raw result code so
			// listeners can decide.
			OnSendMailResult.Invoke(sendMailResult.result, sendMailResult.result_message);
			
			this.m_ServerTime = sendMailResult.server_time;
			this.m_ProcessTime = sendMailResult.process_time;
			break;
			
			case Command.TALKLIST:
				
				m_TalkList.Clear();
				TalkListResult talkList = (TalkListResult)JsonReader.Deserialize(www.text, typeof(TalkListResult));
				if (talkList.result >= 0) {
					for (int i = 0; i < talkList.talk_list.Length; i++) {
						m_TalkList.Add(talkList.talk_list[i]);
					}
					
					OnTalkList.Invoke(m_TalkList);
				}

			break;

			case Command.TALKPOST:
				
				DefaultResult talkResult = (DefaultResult)JsonReader.Deserialize(www.text, typeof(DefaultResult));
				// The flag passed on is just result >= 0; the server's message is forwarded either
				// way.
				if (talkResult.result < 0) {
					OnTalkSendResult.Invoke(false, talkResult.result_message);
				} else {
					OnTalkSendResult.Invoke(true, talkResult.result_message);
				}
				
				this.m_ServerTime = talkResult.server_time;
				this.m_ProcessTime = talkResult.process_time;
			break;

			//update check
			case Command.CHECKUPDATE:
				
				VersionControlData newVersion = (VersionControlData)JsonReader.Deserialize(www.text, typeof(VersionControlData));
				// The cached version data is replaced only on success. Listeners get the same
				// object that getVersionControlData returns afterwards.
				if (newVersion.result >= 0) {
					m_VersionControlData = newVersion;
					this.OnDownLoadNewVersion.Invoke(newVersion);
				}
				
			break;
		}
	}

	#endregion
	#region uniqid

	/// <summary>
	/// Asks the server for a uniqid using key and email. Null inputs become empty strings, which
	/// the query builder then leaves out entirely. The reply is handled by the GETUNIQID case.
	/// </summary>
	public void getUniqID(Command CMD, string KEY, string EMAIL){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		// An enum's GetHashCode gives its underlying integer, so cmd carries the Command's numeric
		// value; the other request methods rely on the same conversion.
		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("key", KEY ?? "");
		paramsForRequest.Add("email", EMAIL ?? "");
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_UNIQID + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion

	#region login

	/// <summary>
	/// Sends password and userid. The uniqid parameter is the one buildRequestParams took from the
	/// stored user data, not UNIQID.
	/// </summary>
	public void login(Command CMD, string UNIQID, string PASSWORD, string USERID){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("password", PASSWORD ?? "");
		paramsForRequest.Add("userid", USERID ?? "");

		string url = SERVER_MOBILE_URL + API_PLUS_LOGIN + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion

	#region logout

	public void logout(Command CMD, string UNIQID){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Set replaces the uniqid that buildRequestParams already added and keeps it in its
		// original position. Add would keep both values, and NameValueCollection would join them
		// with a comma.
		paramsForRequest.Set("uniqid", UNIQID ?? "");

		string url = SERVER_MOBILE_URL + API_PLUS_LOGOUT + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion
	#region bindSNS

	/// <summary>
	/// The social type is sent as its integer. On success the returned uniqid replaces the stored
	/// one.
	/// </summary>
	public void bindSNS(Command CMD, int SOCIAL_TYPE, string SNSID, string UNIQID){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();


		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("social_type", "" + SOCIAL_TYPE);
		paramsForRequest.Add("snsid", SNSID ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_BIND_SNS + "?" + getQueryParametersInString(paramsForRequest);
		
		Debug.Log("bindSNS url : " + url);
		helper.get(CMD, url);
	}
	#endregion
	#region save

	/// <summary>
	/// The data string travels inside the URL query, escaped by the builder, so its length adds
	/// directly to the URL.
	/// </summary>
	public void saveUserData(Command CMD, string UNIQID, string KEY, string DATA){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Set("uniqid", UNIQID ?? "");
		paramsForRequest.Add("key", KEY ?? "");
		paramsForRequest.Add("data", DATA ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_SAVE_USERDATA + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion
	#region load

	public void loadUserData(Command CMD, string UNIQID, string KEY){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Set("uniqid", UNIQID ?? "");
		paramsForRequest.Add("key", KEY ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_LOAD_USERDATA + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion
	#region save user status

	public void saveUserStatus(Command CMD, string UNIQID, string KEY, string DATA){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Set("uniqid", UNIQID ?? "");
		paramsForRequest.Add("key", KEY ?? "");
		paramsForRequest.Add("data", DATA ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_SAVE_USERSTATUS + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion
	#region load user status

	/// <summary>
	/// Sends data as well as key, like saveUserStatus; only the endpoint differs.
	/// </summary>
	public void loadUserStatus(Command CMD, string UNIQID, string KEY, string DATA){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Set("uniqid", UNIQID ?? "");
		paramsForRequest.Add("key", KEY ?? "");
		paramsForRequest.Add("data", DATA ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_LOAD_USERSTATUS + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion

	#region playlog

	/// <summary>
	/// The four numeric fields are always sent, since their string forms are never empty; jsondata
	/// is left out when null or empty.
	/// </summary>
	public void setPlayLog(Command CMD, int ACTION, int LABEL, int VALUE1, int VALUE2, string JSONDATA){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("action", "" + ACTION);
		paramsForRequest.Add("label", "" + LABEL);
		paramsForRequest.Add("value1", "" + VALUE1);
		paramsForRequest.Add("value2", "" + VALUE2);
		paramsForRequest.Add("jsondata", JSONDATA ?? "");

		string url = SERVER_MOBILE_URL + API_PLUS_SET_PLAYLOG + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion
	#region iaplog

	/// <summary>
	/// Cost is passed as a string exactly as given; state is an integer.
	/// </summary>
	public void setIAPLog(Command CMD, string ITEMNAME, string COST, int STATE, string INFO){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("itemname", ITEMNAME ?? "");
		paramsForRequest.Add("cost", COST ?? "");
		paramsForRequest.Add("state", "" + STATE);
		paramsForRequest.Add("info", INFO ?? "");
		
		
		string url = SERVER_MOBILE_URL + API_PLUS_IAP_SETLOG + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion
	#region ad list

	public void getAdForExitWindow(Command CMD){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Requests up to 5 ads of the exit-window type, sent as the enum's integer; the reply
		// refills m_ADExitWindowList.
		paramsForRequest.Add("adtype", "" + AdData.AdType.EXIT_WINDOW.GetHashCode());
		paramsForRequest.Add("limit", "5");
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_AD_LIST + "?" + getQueryParametersInString(paramsForRequest);
		
		Debug.Log("[URL to Server : getAdForExitWindow] " + url);
		helper.get(CMD, url);
	}
	#endregion
	#region ad list

	public void getAdForNewsBanner(Command CMD){

		NameValueCollection paramsForRequest = this.buildRequestParams();
		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("adtype", "" + AdData.AdType.NEWS_BANNER.GetHashCode());
		paramsForRequest.Add("limit", "5");

		string url = SERVER_MOBILE_URL + API_PLUS_GET_AD_LIST + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion
	#region ad list

	public void getAdmobList(Command CMD){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Same request shape as the other ad lists; only the ad type differs.
		paramsForRequest.Add("adtype", "" + AdData.AdType.ADMOB.GetHashCode());

		paramsForRequest.Add("limit", "5");
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_AD_LIST + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion

	#region ad selected

	public void setAdClick(Command CMD, int AD_NO){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("ad_no", "" + AD_NO);

		// The request URL is the endpoint, a slash and the ad number, with no query string; ad 42,
		// for example, ends in /42.
		string url = SERVER_MOBILE_URL + API_PLUS_SET_AD_CLICK + "/" + AD_NO;

		Debug.Log("[URL to Server : setAdClick] " + url);
		helper.get(CMD, url);
	}
	#endregion
	#region set request ad view

	/// <summary>
	/// Sets the ad view.
	/// </summary>
	/// <param name="AD_NO">Ad_No_interger.</param>
	public void setAdView(Command CMD, int AD_NO){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("ad_no", "" + AD_NO);

		string url = SERVER_MOBILE_URL + API_PLUS_SET_AD_VIEW + "/" + AD_NO;

		helper.get(CMD, url);
	}
	#endregion
	#region get ranking list

	/// <summary>
	/// 통합 랭킹 리스트 받기 (2012.05.29)
	/// </summary>
	/// <param name="CMD">Cmd.</param>
	/// <param name="LOCAL">Local.</param>
	/// <param name="PERIOD">Period.</param>
	/// <param name="KEYWORD">Keyword.</param>
	/// <param name="RANGE_MIN">Range min.</param>
	/// <param name="RANGE_MAX">Range max.</param>
	public void getRankingList(Command CMD, string LOCAL, int PERIOD, string KEYWORD, int RANGE_MIN, int RANGE_MAX){

		// LOCAL and KEYWORD are added as given, without ?? "", so they must not be null, because
		// the query builder calls Equals on every value.
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("local", LOCAL);
		paramsForRequest.Add("period", "" + PERIOD);
		paramsForRequest.Add("keyword", KEYWORD);
		paramsForRequest.Add("range_min", "" + RANGE_MIN);
		paramsForRequest.Add("range_max", "" + RANGE_MAX);
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_RANK_LIST + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	public void getRankingListLocal(Command CMD, int PERIOD, string KEYWORD, int RANGE_MIN, int RANGE_MAX){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Same as getRankingList, except the local code is always the lower-cased device country.
		paramsForRequest.Add("local", getDeviceCountry());
		paramsForRequest.Add("period", "" + PERIOD);
		paramsForRequest.Add("keyword", KEYWORD);
		paramsForRequest.Add("range_min", "" + RANGE_MIN);
		paramsForRequest.Add("range_max", "" + RANGE_MAX);

		string url = SERVER_MOBILE_URL + API_PLUS_GET_RANK_LIST + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
		
	}
	#endregion
	#region friend ranking list

	public void getFriendRankingList(Command CMD, string LOCAL, int PERIOD, string KEYWORD, string FRIEND_LIST, int RANGE_MIN, int RANGE_MAX){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// The local code sent is the device country. FRIEND_LIST goes as a single value and must
		// be non-null, like KEYWORD.
		paramsForRequest.Add("local", getDeviceCountry());
		paramsForRequest.Add("period", "" + PERIOD);
		paramsForRequest.Add("keyword", KEYWORD);
		paramsForRequest.Add("friend_list", FRIEND_LIST);
		paramsForRequest.Add("range_min", "" + RANGE_MIN);
		paramsForRequest.Add("range_max", "" + RANGE_MAX);

		string url = SERVER_MOBILE_URL + API_PLUS_GET_FRIEND_RANK_LIST + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
		

	}
	#endregion

	#region verify friend

	public void getVerifyFriends(Command CMD, int SOCIAL_TYPE, string FRIEND_LIST){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("social_type", "" + SOCIAL_TYPE);
		// The reply appends the verified friends to the friend ranking list.
		paramsForRequest.Add("friend_list", FRIEND_LIST);
		
		string url = SERVER_MOBILE_URL + API_PLUS_VERIFY_FRIENDS + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	#endregion

	#region get remain ranking time

	/// <summary>
	/// Gets the remaining ranking time.
	/// </summary>
	/// <param name="PERIOD">Period.</param>
	public void getRankTime(Command CMD, int PERIOD){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// The reply's remaining_time lands in m_LastRankTime, read by getRemainingRankTime.
		paramsForRequest.Add("period", "" + PERIOD);

		string url = SERVER_MOBILE_URL + API_PLUS_GET_RANKTIME + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}
	#endregion
	#region post score

	public void postScore(Command CMD, int PERIOD, string KEYWORD, int POINT, int LEVEL, string NAME, string PHOTO_URL, string INFO){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("period", "" + PERIOD);
		// KEYWORD, NAME, PHOTO_URL and INFO are not coalesced, so each must be non-null; an empty
		// one is simply left out of the query.
		paramsForRequest.Add("keyword", KEYWORD);
		paramsForRequest.Add("point", "" + POINT);
		paramsForRequest.Add("level", "" + LEVEL);
		paramsForRequest.Add("name", NAME);
		paramsForRequest.Add("photo_url", PHOTO_URL);
		paramsForRequest.Add("info", INFO);
		
		string url = SERVER_MOBILE_URL + API_PLUS_POST_SCORE + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);

	}
	#endregion
	#region add score

	/// <summary>
	/// Takes the same parameters as postScore but sends them to the add-score endpoint; the reply
	/// raises OnMyRankInfo tagged ADDSCORE.
	/// </summary>
	public void addScore(Command CMD, int PERIOD, string KEYWORD, int POINT, int LEVEL, string NAME, string PHOTO_URL, string INFO){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("period", "" + PERIOD);
		paramsForRequest.Add("keyword", KEYWORD);
		paramsForRequest.Add("point", "" + POINT);
		paramsForRequest.Add("level", "" + LEVEL);
		paramsForRequest.Add("name", NAME);
		paramsForRequest.Add("photo_url", PHOTO_URL);
		paramsForRequest.Add("info", INFO);
		
		string url = SERVER_MOBILE_URL + API_PLUS_POST_ADDSCORE + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
		
	}
	#endregion

	#region giftitemlist

	/// <summary>
	/// Gets the gift item list.
	/// </summary>
	public void getGiftItemList(Command CMD){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());

		string url = SERVER_MOBILE_URL + API_PLUS_GET_GIFT_LIST + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);

	}
	#endregion
	#region setGiftLog

	/// <summary>
	/// Sets the gift log.
	/// </summary>
	/// <param name="GIFTINFO_NO">Gift info no.</param>
	public void setGiftItemLog(Command CMD, int GIFTINFO_NO){

		NameValueCollection paramsForRequest = this.buildRequestParams();
		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// The gift number goes out under the key gift_no.
		paramsForRequest.Add("gift_no", "" + GIFTINFO_NO);

		string url = SERVER_MOBILE_URL + API_PLUS_SET_GIFT_LOG + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);

	}
	#endregion

	#region noticelist

	/// <summary>
	/// Gets the notice list.
	/// </summary>
	public void getNoticeList(Command CMD){

		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_NOTICE_LIST + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);

	}
	#endregion
	#region setNotice log

	/// <summary>
	/// Sets the notice log.
	/// </summary>
	/// <param name="NOTICE_NO">Notice no.</param>
	/// <param name="HOLD_TYPE">Hold type.</param>
	public void setNoticeLog(Command CMD, int NOTICE_NO, int HOLD_TYPE){


		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("notice_no", "" + NOTICE_NO);
		paramsForRequest.Add("hold_type", "" + HOLD_TYPE);
		
		string url = SERVER_MOBILE_URL + API_PLUS_SET_NOTICE_LOG + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);
	}

	#endregion
	#region メイルリスト

	/// <summary>
	/// メイルリストの受信
	/// </summary>
	public void getMailList(Command CMD){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_MAIL_LIST + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
		
	}
	#endregion
	#region メイル検査

	/// <summary>
	/// メイル検査登録、受信を知らせる
	/// </summary>
	/// <param name="MAIL_NO">メイル番号</param>
	public void checkMail(Command CMD, int MAIL_NO){

		NameValueCollection paramsForRequest = this.buildRequestParams();
		
		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("mail_no", "" + MAIL_NO);
		
		string url = SERVER_MOBILE_URL + API_PLUS_CHECK_MAIL + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
		
	}
	#endregion
	#region メイル返送

	/// <summary>
	/// ゲーム個人間、メイル配送
	/// </summary>
	/// <param name="SENDER_ID">送信者のユニーク番号</param>
	/// <param name="SENDER_NAME">配送者表示名</param>
	/// <param name="RECIVER">受信者のユニーク番号</param>
	/// <param name="TITLE">メイルタイトル</param>
	/// <param name="MESSAGE">メイル内容</param>
	/// <param name="ITEM_ID">アイテムキー</param>
	/// <param name="ITEM_COUNT">アイテムカウント</param>
	public void sendMail(Command CMD, string SENDER_ID, string SENDER_NAME, string RECIVER, string TITLE, string MESSAGE, int ITEM_ID, int ITEM_COUNT){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Unlike postTalk, the sender id is passed in rather than read from the stored user data.
		paramsForRequest.Add("sender_id", SENDER_ID ?? "");
		paramsForRequest.Add("sender_name", SENDER_NAME ?? "");
		paramsForRequest.Add("reciver", RECIVER ?? "");
		paramsForRequest.Add("title", TITLE ?? "");
		paramsForRequest.Add("message", MESSAGE ?? "");
		paramsForRequest.Add("item_id", "" + ITEM_ID);
		paramsForRequest.Add("item_count", "" + ITEM_COUNT);
	
		string url = SERVER_MOBILE_URL + API_PLUS_SEND_MAIL + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
		
	}
	#endregion

	#region トーク目録

	public void getTalkList(Command CMD, int GROUP_NO, int TYPE, int RANGE_MIN, int RANGE_MAX){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		// Range bounds are passed straight through. On success the reply refills m_TalkList and
		// raises OnTalkList.
		paramsForRequest.Add("group_no", "" + GROUP_NO);
		paramsForRequest.Add("type", "" + TYPE);
		paramsForRequest.Add("range_min", "" + RANGE_MIN);
		paramsForRequest.Add("range_max", "" + RANGE_MAX);
		
		string url = SERVER_MOBILE_URL + API_PLUS_GET_TALK_LIST + "?" + getQueryParametersInString(paramsForRequest);
		
		helper.get(CMD, url);
	}
	
	public void postTalk(Command CMD, int TYPE, int PARENT_NO, int GROUP_NO, string USER_NAME, string USER_PHOTO, string TITLE, string CONTENT, int SECURITYMODE){
		
		NameValueCollection paramsForRequest = this.buildRequestParams();

		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		paramsForRequest.Add("type", "" + TYPE);
		paramsForRequest.Add("parent_no", "" + PARENT_NO);
		paramsForRequest.Add("group_no", "" + GROUP_NO);
		// The poster's id is the stored uniqid, not a parameter.
		paramsForRequest.Add("user_id", m_UserData.m_UniqID ?? "");
		paramsForRequest.Add("user_name", USER_NAME ?? "");
		paramsForRequest.Add("user_photo", USER_PHOTO ?? "");
		paramsForRequest.Add("title", TITLE ?? "");
		paramsForRequest.Add("content", CONTENT ?? "");
		paramsForRequest.Add("security", "" + SECURITYMODE);
		
		string url = SERVER_MOBILE_URL + API_PLUS_POST_TALK + "?" + getQueryParametersInString(paramsForRequest);
		Debug.Log("postTalk = " + url);
	
		helper.get(CMD, url);
		
	}
	#endregion

	#region check Update version

	/// <summary>
	/// アプリのヴァージョンは、コントローリングする
	/// </summary>
	public void checkUpdate(Command CMD){

		NameValueCollection paramsForRequest = this.buildRequestParams();
		// Only the common fields and cmd are sent. A successful reply replaces the cached version
		// data and raises OnDownLoadNewVersion.
		paramsForRequest.Add("cmd", "" + CMD.GetHashCode());
		
		string url = SERVER_MOBILE_URL + API_PLUS_CHECK_UPDATE + "?" + getQueryParametersInString(paramsForRequest);

		helper.get(CMD, url);

	}
	#endregion
	#region パラメータビルダ

	/// <summary>
	/// Joins every non-empty pair as escaped key=value followed by &amp;, in insertion order,
	/// leaving a trailing &amp;. For appid 7 and apppw "ab c" the string starts
	/// appid=7&amp;apppw=ab%20c&amp;. A null value throws when Equals is called on it, so every
	/// value must be a non-null string.
	/// </summary>
	private string getQueryParametersInString(NameValueCollection QSParameters) {
		string queryString = "";
		
		for (int i=0; i<QSParameters.Count; i++) {
			if( !QSParameters.Get(i).Equals("") ){
			
				// Uri.EscapeDataString percent-encodes both sides, so spaces, & and = inside user
				// text cannot split the query.
				queryString += 	Uri.EscapeDataString(QSParameters.GetKey(i))+"="+Uri.EscapeDataString(QSParameters.Get(i))+"&";
			}
		}	
	
		return queryString;
	}
	
	/// <summary>
	/// Builds a fresh collection on each call with the app, device and uniqid fields shared by all
	/// requests. Callers append their own fields afterwards, so these common fields always come
	/// first in the query string.
	/// </summary>
	private NameValueCollection buildRequestParams(){
		
		NameValueCollection QSParameters = new NameValueCollection();
		

		QSParameters.Add("appid", "" + getAppid());
		QSParameters.Add("apppw", getAppPassword() ?? "");
		QSParameters.Add("appver", getAppVersion() ?? "");
		QSParameters.Add("appvc", "" + getAppVersionCode());
		QSParameters.Add("country", getDeviceCountry() ?? "");
		QSParameters.Add("language", getDeviceLanguage() ?? "");
		QSParameters.Add("dmodel", getDeviceModel() ?? "");
		QSParameters.Add("dos", getDeviceOS() ?? "");
		QSParameters.Add("market", "" + getMarketCode());
		QSParameters.Add("scrwidth", "" + getScreenWidth());
		QSParameters.Add("scrheight", "" + getScreenHeight());
		// The uniqid comes from the stored user data; a method that takes a UNIQID sets it in its
		// place.
		QSParameters.Add("uniqid", m_UserData.m_UniqID ?? "");

		return QSParameters;
	}
	#endregion

	#region stringToByte

	public static byte[] ToByteArray(string str)
	{
		// ASCII encoding turns any character outside 0-127 into '?', so non-ASCII text does not
		// round-trip.
		return (new ASCIIEncoding()).GetBytes(str);
	}
	#endregion

	#region-------------------------------GET VALUE--------------------------//
	
	public PlusConnector () {

	}

	/// <summary>
	/// 앱 비밀번호
	/// </summary>
	/// <returns>The password.</returns>
	protected string getAppPassword () {
		return this.m_AppPassword;
	}

	/// <summary>
	/// 어플 버전 코드
	/// </summary>
	/// <returns>The version code.</returns>
	protected int getAppVersionCode () {
		return m_AppVersionCode;
	}

	public int getMarketCode () {
		return m_MarketCode;
	}

	public string getMarketCodeName () {

		// Delegates the lookup to a new MarketCodeToName on each call.
		return new MarketCodeToName().getMarketName(m_MarketCode);
	}

	/// <summary>
	/// 유니크 ID
	/// </summary>
	/// <returns>The unique id.</returns>
	public string getUniqID () {

		// Reads the shared user data, so it reflects the last uniqid stored by a GETUNIQID, LOGIN
		// or BINDSNS response or by setUniqID.
		return m_UserData.m_UniqID;
	}

	/// <summary>
	///서버에서 받아오는 타임
	/// </summary>
	/// <returns>The server time.</returns>
	public long getServerTime () {

		return this.m_ServerTime;
	}

	/// <summary>
	/// 남은 시간
	/// </summary>
	/// <returns>The remaining rank time.</returns>
	public long getRemainingRankTime () {

		return this.m_LastRankTime;
	}

	/// <summary>
	/// 기기 OS
	/// </summary>
	protected void setDeviceOS (string DOS) {

		this.m_Device_OS = DOS;
	}
	
	protected string getDeviceOS() {

		return this.m_Device_OS;
	}
	
	/// <summary>
	/// 기기 모델
	/// </summary>
	protected void setDeviceModel (string DMODEL) {

		this.m_Device_Model = DMODEL;
	}
	
	protected string getDeviceModel() {

		return this.m_Device_Model;
	}
	
	/// <summary>
	/// 사용자 ID
	/// </summary>
	protected void setDeviceUserID (string USERID) {

		m_UserData.m_UserID = USERID;
	}
	
	protected string getDeviceUserID() {

		return m_UserData.m_UserID;
	}
	
	/// <summary>
	/// 사용자 이메일
	/// </summary>
	protected void setDeviceUserEmail (string EMAIL) {

		m_UserData.m_Email = EMAIL;
	}

	public string getDeviceUserEmail() {
		
		return m_UserData.m_Email;
	}

	/// <summary>
	/// 기기 국가
	/// </summary>
	public void setDeviceCountry (string DCOUNTRY) {

		this.m_Device_Country = DCOUNTRY;
	}

	public string getDeviceCountry () {

		// Lower-cased on every read, so setDeviceCountry("JP") is sent as jp; the stored value
		// must not be null.
		return this.m_Device_Country.ToLower();
	}

	/// <summary>
	/// 기기 언어
	/// </summary>
	public void setDeviceLanguage (string DLANG) {

		this.m_Device_Lang = DLANG;
	}

	public string getDeviceLanguage () {
		
		// Lower-cased like the country; the stored value must not be null either.
		return this.m_Device_Lang.ToLower ();
	}

	/// <summary>
	/// SIM 국가 ISO
	/// </summary>
	/// <returns>The sim country iso.</returns>
	protected string getSimCountryIso () {

		return "";
	}

	#endregion
	
	#region-------------------------------CHECK NETWORK--------------------------//

	/// <summary>
	/// 네트워크 확인
	/// </summary>
	/// <returns><c>true</c>.</returns>
	protected bool checkNetwork() {

		// Returns true in every case, and isNetworkOnline and hasActiveInternetConnection likewise
		// always report online.
		return true;
	}
	
	public bool isNetworkOnline() {

		return true;
	}
	
	public bool hasActiveInternetConnection() {

		return isNetworkOnline();
	}

	#endregion

	#region-------------------------------GET TOKEN, USER, EMAIL--------------------------//

	public string getUserPhoneNumber ()	{

		return "";
	}

		/// <summary>
		/// 전자메일
		/// </summary>
		public string searchUserDeviceEmail () {

		return "";
	}
	
	#endregion
	#region-------------------------------データベース--------------------------//
	
	/// <summary>
	/// 순위
	/// </summary>
	public ArrayList getRankingList(){
		// Returns the live static list, which the next RANKINGLIST response clears and refills;
		// copy it to keep a snapshot.
		return m_RankingList;
	}
	
	/// <summary>
	/// 친구 랭킹
	/// </summary>
	public ArrayList getFriendRankingList() {
		// Also live: both RANKINGLIST_FRIEND and VERIFYFRIEND responses change this object.
		return m_RankingListFriend;
	}
	
	/// <summary>
	/// 기프트
	/// </summary>
	/// <returns>The gift list.</returns>
	public ArrayList getGiftList() {
		return m_GiftList;
	}
	
	/// <summary>
	/// 공지
	/// </summary>
	/// <returns>The notice list.</returns>
	
	public ArrayList getNoticeList() {
		return m_NoticeList;
	}

	public ArrayList getADmobList() {
		return m_ADmobList;
	}

	public ArrayList getADNewsBannerList() {
		return m_ADNewsBannerList;
	}
	
	public ArrayList getADExitWindowList() {
		return m_ADExitWindowList;
	}	

	/// <summary>
	/// 메시지의 대상이 되는 목록입니다.
	/// </summary>
	/// <returns>The mail list.</returns>
	public ArrayList getMailList() {
		return m_MailList;
	}
	
	/// <summary>
	/// 상점 아이템
	/// </summary>
	/// <returns>The shop item list.</returns>
	public ArrayList getShopItemList() {
		return m_ShopItemList;
	}
	
	/// <summary>
	/// 토크 목록
	/// </summary>
	/// <returns>The talk list.</returns>
	public ArrayList getTalkList() {
		return m_TalkList;
	}
	
	/// <summary>
	/// 버전 컨트롤 (CheckUpdate)
	/// </summary>
	/// <returns>The version control data.</returns>
	public VersionControlData getVersionControlData() {
		return m_VersionControlData;
	}

	#endregion
	#region-------------------------------SET VALUE--------------------------//
	
	public void setScreenWidth (int SCRW) {
		this.m_Screen_Width = SCRW;
	}

	protected int getScreenWidth () {
		return this.m_Screen_Width;
	}

	public void setScreenHeight (int SCRH) {
		this.m_Screen_Height = SCRH;
	}

	protected int getScreenHeight () {
		return this.m_Screen_Height;
	}

	public void setAppVersion (string VERSION) {
		this.m_AppVersion = VERSION;
	}

	public void setAppVersionCode (int VCODE) {
		this.m_AppVersionCode = VCODE;
	}

	public void setAppid (int APPID) {
		this.m_AppId = APPID;
	}

	public int getAppid () {
		return this.m_AppId;
	}

	public void setAppPassword (string PASS) {
		this.m_AppPassword = PASS;
	}

	public void setMarketCode (int MRKT) {
		this.m_MarketCode = MRKT;
	}

	public void setPlatform (PlatformID PID) {
		this.m_Platform = PID;
	}

	public void setUniqID (string UNIQID) {
		m_UserData.m_UniqID = UNIQID;
	}

	#endregion
	#region-------------------------------OTHER METHODS--------------------------//

	/// <summary>
	/// SDK 버전
	/// </summary>
	public string getSDKVersion () {
		return m_BrarotorPlusVersion;
	}

	/// <summary>
	/// SDK 버전
	/// </summary>
	public string getVersion () {		
		// Both version getters return the same base-class value.
		return m_BrarotorPlusVersion;
	}

	/// <summary>
	/// 어플 버전
	/// </summary>
	/// <returns>어플 버전.</returns>
	public string getAppVersion () {
		
		// Debug mode adds the D prefix before the 10-character cap, so a debug version of 10 or
		// more characters becomes D plus its first nine; "1.2.3" gives "D1.2.3".
		string version = this.m_AppVersion;
		if (m_DebugMode) {
			version = "D" + this.m_AppVersion;
			if (version.Length >= 10) {
				version = version.Substring(0, 10);
			}
			
			return version;
		} else {
			// A non-debug version of 10 or more characters is cut to its first 10, so 1.0.0.12345
			// is sent as 1.0.0.1234; a shorter one is returned unchanged.
			if (version.Length >= 10) {
				version = version.Substring(0, 10);
			}

			return version;
		}

	}
	
	/// <summary>
	/// 디버그 모드 여부
	/// </summary>
	protected bool isDebugMode () {
		return m_DebugMode;
	}

	#endregion



	#region---------------------------OTHER CONNECT----------------------------//

	public void setState (APLUS_STATE ST) {
		this.m_State = ST;
	}

	public APLUS_STATE getState () {

		return this.m_State;
	}

	protected void setSessionState (APLUS_SESSION_STATE SS) {
		this.m_SessionState = SS;
	}
	
	protected APLUS_SESSION_STATE getSessionState() {
		return this.m_SessionState;
	}

	/// <summary>
	/// 디버그 모드 설정
	/// </summary>
	/// <param name="TF">If set to <c>true</c>, debug mode.</param>
	public void setDebugMode (bool TF) {
		// Static, so this changes the reported app version for every instance.
		m_DebugMode = TF;
	}
	#endregion

	#region ---------------------------VARIABLES AND DELEGATES --------------------//

	/// <summary>
	/// Holds the connector that Instance creates; static, so one connector is shared.
	/// </summary>
	private static PlusConnector current = null;
	/// <summary>
	/// The GameObject that carries the connector component, created together with current.
	/// </summary>
	private static GameObject container = null;
	
	public delegate void OnGetUniqIdDele(string UNIQID);
	/// <summary>
	/// Raised from OnHttpRequest after the new uniqid is stored.
	/// </summary>
	public event OnGetUniqIdDele OnGetUniqId;

	public delegate void OnLoadUserDataDele(string USERDATA);
	public event OnLoadUserDataDele OnLoadUserData;

	public delegate void OnRankingListDele(Command COMMAND, string MY_LOCAL, ArrayList RANKINGLIST, int MY_RANK, long MY_SCORE);
	/// <summary>
	/// Raised for both RANKINGLIST and RANKINGLIST_LOCAL; the list argument is the shared static
	/// list for that Command.
	/// </summary>
	public event OnRankingListDele OnRankingList;
	
	public delegate void OnFriendRankingListDele(ArrayList FRIENDLIST);
	public event OnFriendRankingListDele OnFriendRankingList;
	
	public delegate void OnMyRankInfoDele(Command COMMAND, int MY_SCORE, int MY_WORLDRANK);
	/// <summary>
	/// Raised for POSTSCORE and ADDSCORE with the score and world rank from the reply.
	/// </summary>
	public event OnMyRankInfoDele OnMyRankInfo;
	
	public delegate void OnGiftListDele(ArrayList GiftList);
	public event OnGiftListDele OnGiftList;
	
	public delegate void OnNoticeListDele(ArrayList NoticeList);
	public event OnNoticeListDele OnNoticeList;
	
	public delegate void OnMailListDele(ArrayList MailList);
	public event OnMailListDele OnMailList;
	
	public delegate void OnSendMailResultDele(int RESULT, string RESULT_MESSAGE);
	/// <summary>
	/// Raised on every SENDMAIL response, failures included.
	/// </summary>
	public event OnSendMailResultDele OnSendMailResult;

	public delegate void OnDownLoadNewVersionDele(VersionControlData VCD);
	/// <summary>
	/// Receives new VersionControlData only when the result is zero or more.
	/// </summary>
	public event OnDownLoadNewVersionDele OnDownLoadNewVersion;
	
	public delegate void OnTalkListDele(ArrayList TALKLIST);
	public event OnTalkListDele OnTalkList;
	
	public delegate void OnTalkSendResultDele(bool SUCCESS, string RESULT_MESSAGE);
	public event OnTalkSendResultDele OnTalkSendResult;

	/// <summary>
	/// 싱글톤 인스턴스
	/// </summary>
	public static PlusConnector Instance {
		get {
			if (current == null) {
				// The first access creates a GameObject named PlusConnector, adds this component
				// to it and binds the shared user data; later accesses return the same component.
				container = new GameObject();
				container.name = "PlusConnector";
				// This assignment is the only place that sets current.
				current = container.AddComponent(typeof(PlusConnector)) as PlusConnector;
				// m_UserData is set here, so Instance must be read before any request is built.
				m_UserData = UserData.Instance;
			}
			return current;
		}
	}


	#endregion


}
