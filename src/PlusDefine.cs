/*
 * Collects the shared definitions for the Plus web API client in one MonoBehaviour: a version
 * string, a base server URL, endpoint name strings, and enums for the linked login service, SDK
 * state, session state, platform and request command. The strings are protected instance fields,
 * not const, so any class deriving from PlusDefine can read them and can also overwrite them per
 * instance. The enums are nested, so other code names them as PlusDefine.Command and so on.
 */
using UnityEngine;
using System;

public class PlusDefine : MonoBehaviour {

	#region === 상수 ===

	// Web API 호출 관련
	protected string		m_BrarotorPlusVersion	= "1.0.0";
	protected string		SERVER_MOBILE_URL		= "https://api.example:30488/plus_api/";
	protected string		API_PLUS_GET_UNIQID		= "getUniqID";
	protected string		API_PLUS_LOGIN			= "login";
	protected string		API_PLUS_BIND_SNS		= "bindSNS";
	protected string		API_PLUS_LOGOUT						= "logout";
	protected string		API_PLUS_VERIFY_FRIENDS				= "verifyFriends";
	protected string		API_PLUS_SAVE_USERDATA				= "saveUserData";
	protected string		API_PLUS_LOAD_USERDATA				= "loadUserData";
	protected string		API_PLUS_SAVE_USERSTATUS			= "saveUserStatus";
	protected string		API_PLUS_LOAD_USERSTATUS			= "loadUserStatus";
	protected string		API_PLUS_SET_PLAYLOG				= "setPlayLog";
	protected string		API_PLUS_GET_GIFT_LIST				= "getGiftList";
	protected string		API_PLUS_SET_GIFT_LOG				= "setGiftLog";
	protected string		API_PLUS_GET_PUBLICKEY				= "getPublicKey";
	protected string		API_PLUS_IAP_SETLOG					= "setIAPLog";
	protected string		API_PLUS_IAP_CHECKORDER				= "checkIAPOrder";
	protected string		API_PLUS_IAP_CHECKPURCHASE			= "checkIAPPurchase";
	protected string		API_PLUS_IAP_SETCONSUME				= "setIAPConsume";
	protected string		API_PLUS_GET_NOTICE_LIST			= "getNoticeList";
	protected string		API_PLUS_SET_NOTICE_LOG				= "setNoticeLog";
	protected string		API_PLUS_POST_SCORE					= "postScore";
	protected string		API_PLUS_POST_ADDSCORE				= "addScore";
	protected string		API_PLUS_GET_RANK_LIST				= "getRankList";
	protected string		API_PLUS_GET_FRIEND_RANK_LIST		= "getFriendRankList";
	protected string		API_PLUS_GET_RANKTIME				= "getRankTime";
	protected string		API_PLUS_POST_SCORE_R				= "";
	protected string		API_PLUS_GET_RANK_LIST_R			= "";
	protected string		API_PLUS_SHOW_RANKPAGE_R			= "showRankPage";
	protected string		API_PLUS_GET_RANK_LIST_Z			= "";
	protected string		API_PLUS_GET_AD_LIST				= "getAdList";
	protected string		API_PLUS_SET_AD_CLICK				= "setAdClick";
	protected string		API_PLUS_SET_AD_VIEW				= "setAdView";
	protected string		API_PLUS_GET_MAIL_LIST				= "getMailList";
	protected string		API_PLUS_CHECK_MAIL					= "checkMail";
	protected string		API_PLUS_SEND_MAIL					= "sendMail";
	protected string		API_PLUS_SET_TOKEN					= "setToken";
	protected string		API_PLUS_GET_SHOPITEM_LIST			= "getShopItemList";
	protected string		API_PLUS_GET_TALK_LIST				= "getTalkList";
	protected string		API_PLUS_POST_TALK					= "postTalk";
	protected string		API_PLUS_SHOW_WALLPAGE				= "showWallPage";
	protected string		API_PLUS_URL						= "";
	protected string		API_PLUS_CHECK_UPDATE				= "checkUpdate";


	/**
	 * 연동된 로그인 방식 판단 근거
	 */
	public enum CONNECTED_LOGIN_SERVICE
	{
		GUEST,
		BRAROTOR_PLUS,
		FACEBOOK,
		GOOGLE_PLUS
	}


	/**
	 * brarotor plus의 SDK 동작 상태값
	 */
	public enum APLUS_STATE
	{
		BEFORE_INIT,
		INIT,
		LOGIN,
		LOGIN_FACEBOOK,
		LOGIN_GUEST,
		LOGOUT
	}


	/// <summary>
	/// Session lifecycle values kept apart from APLUS_STATE; INIT is 0 and DEAD is 3.
	/// </summary>
	public enum APLUS_SESSION_STATE
	{
		INIT,
		LIVE,
		LOST,
		DEAD,
	}


	/**
	 * 플랫폼을 구분하기 위해 사용하는 PlatformID
	 */
	public enum PlatformID
	{
		Android,
		IOS
	}

	/**
	 * WEBAPI 호출명령어
	 */
	public enum Command
	{
		LOGIN,
		LOGOUT,
		GETUNIQID,
		BINDSNS,
		VERIFYFRIEND,
		SAVEUSERDATA,
		LOADUSERDATA,
		PUBLICKEY,
		TOKEN,
		PLAYLOG,
		IAPLOG,
		ADLIST_EXIT,
		ADLIST_NEWS,
		ADLIST_ADMOB,
		ADVIEW,
		ADCLICK,
		RANKINGLIST,
		RANKINGLIST_LOCAL,
		RANKINGLIST_FRIEND,
		GETRANKTIME,
		POSTSCORE,
		ADDSCORE,
		GETGIFTITEMLIST,
		SETGIFTITEMLOG,
		NOTICELIST,
		SETNOTICELOG,
		GETMAILLIST,
		CHECKEDMAIL,
		SENDMAIL,
		SHOPITEMLIST,
		TALKLIST,
		TALKPOST,
		CHECKUPDATE
	}


	#endregion

}
