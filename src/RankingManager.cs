/*
 * Runs a ranking screen with tabs. Tab buttons show one of the world, friend or personal canvases
 * while a cursor image tweens under the chosen tab. World rows are requested from
 * MainManager.AMPlus and rebuilt in the OnRankingList callback. Friend rows are built from
 * GlobalSetting._fbFriendList. The match panel lists four mini-games and loads their scenes one at
 * a time, keeping match progress in GlobalSetting so it survives each scene load. Each row list is
 * held in a buffer so the next rebuild can destroy the old rows first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class RankingManager : MonoBehaviour {

	/// <summary>
	/// SetMainState stores the last state here in _GMState, and OnCompleteSelectedMenu reads it to
	/// choose which tab stays highlighted. Start wires no tab button to VS or MATCH.
	/// </summary>
	private enum RankingState {VS, WORLD, FRIEND, ME, MATCH};

	private enum WorldClass{S, A, B, C};

	public GameObject _canMainUI;

	public Canvas _canvasVS;
	public Canvas _canvasWorld;
	public Canvas _canvasFriend;
	public Canvas _canvasMe;
	public GameObject _panMatch;
	public GameObject _windowInfoBox;

	public ToggleButton _butRankMainVS;
	public ToggleButton _butRankMainWorld;
	public ToggleButton _butRankMainFriend;
	public ToggleButton _butRankMainMe;
	public ToggleButton _butRankMeMatch;
	public ToggleButton _butRankFloting;
	public GameObject _imgCursor;
	public ToggleButton _butMatchBack;

	public GameObject _RankingTableRow;
	public GameObject _scrollViewContent;

	private Sprite[] _flagSprites;

	/// <summary>
	/// Tab colours. _colore32Selected has the same RGB as _colore32RankDefault below.
	/// </summary>
	private Color32 _colore32Default 		        = new Color32(28, 48, 62, 255);
	private Color32 _colore32Selected 		        = new Color32(50, 87, 113, 255);

	private Color32 _colore32RankDefault            = new Color32(50, 87, 113, 255);
	private Color32 _colore32RankSelected 		    = new Color32(242, 239, 228, 255);

	/// <summary>
	/// Written at the end of SetMainState, after the cursor tween has started. The tween's
	/// completion reads it, so the highlight follows the latest tab even when clicks overlap.
	/// </summary>
	private RankingState _GMState;
	private WorldClass _worldClass;
	/// <summary>
	/// The ranking callback carries no keyword, so it relies on this field, set by the last
	/// LoadRanking call, to choose the fifth column text and whether to check for a rank change.
	/// </summary>
	private string _rankKeyword = "score_point";

	public GameObject _scrollViewContentWorld;

	public ToggleButton _butWorldBrainP;
	public ToggleButton _butWorldNuron;

	public ToggleButton _butWorldClassS;
	public ToggleButton _butWorldClassA;
	public ToggleButton _butWorldClassB;
	public ToggleButton _butWorldClassC;

	/// <summary>
	/// Holds the instantiated world rows. Both LoadRanking and the ranking callback empty it,
	/// destroying each row.
	/// </summary>
	ArrayList _rowWorldTableListBuffer = new ArrayList();
	/// <summary>
	/// Stays null until the first ranking callback, and Update uses that to skip the countdown
	/// until the world canvas is known.
	/// </summary>
	RankWorldManager _rankWorldMan;

	public GameObject _friendTableRow;
	public GameObject _scrollViewContentFriend;

	public ToggleButton _butRankInviteFacebook;
	public ToggleButton _butRankInviteGooglePlus;

	/// <summary>
	/// Rebuilt each time the FRIEND tab is selected.
	/// </summary>
	ArrayList _rowFriendTableListBuffer = new ArrayList();

	public GameObject _gameRowForMatch;
	public ToggleButton _butMatchAttack;

	public GameObject _matchProfileOfPlayer;
	public GameObject _matchProfileOfEnemy;

	/// <summary>
	/// Holds the four rows that ShowMatch creates. HideMatch destroys them and clears the list.
	/// </summary>
	ArrayList _matchGameBuffer = new ArrayList();

	public GameObject _panToast;

	void Start () {

		// Loads the flags before any ranking response, because the callback looks up a sprite for
		// each row's country.
		LoadResources();

		_butRankMainWorld.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			SetMainState(_butRankMainWorld, RankingState.WORLD);
		});	

		_butRankMainFriend.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			SetMainState(_butRankMainFriend, RankingState.FRIEND);
		});	

		_butRankMainMe.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			SetMainState(_butRankMainMe, RankingState.ME);
		});	

		_butMatchAttack.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			DoAttack(_butMatchAttack);
		});	

		_butMatchBack.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			HideMatch(_butMatchBack);
		});	

		_butRankMeMatch.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			ShowMatch(_butRankMeMatch);
		});	

		_butRankInviteFacebook.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			DoInviteFacebook(_butRankInviteFacebook);
		});	

		_butRankInviteGooglePlus.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			DoInviteGooglePlus(_butRankInviteGooglePlus);
		});	

		_butRankFloting.onClick.AddListener(() =>  // from UnityEngine.Events
		{
			DoFight(_butRankFloting);
		});	

	
		// Opens on the world tab. This also starts a cursor tween that ends in
		// OnCompleteSelectedMenu and highlights the world button.
		SetMainState(_butRankMainWorld, RankingState.WORLD);

		// Reloads the score_point ranking, which redraws the world list and re-highlights this
		// button.
		_butWorldBrainP.onClick.AddListener(() =>  // from UnityEngine.Events
			{
				LoadRanking("score_point");
			});	

		// AMPlus must be initialised before the subscription and the remaining-time query below
		// use it.
		MainManager.initAMPlus();

		// Every ranking response, from any request, is drawn by AMPlus_OnRankingList.
		MainManager.AMPlus.OnRankingList += AMPlus_OnRankingList;

		// Seeds the countdown that Update shows on the world canvas.
		GlobalSetting._rankRemainingTime = MainManager.AMPlus.getRemainingRankTime();
	
		// 0.2초 동안 디폴트 선택 창으로 이동 합니다.
		iTween.MoveTo(_imgCursor, iTween.Hash("time", 0.2f, "delay", 0, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "OnCompleteInit", "oncompletetarget", gameObject));


		// OnCompleteInit sends the same request when the startup tween ends, so two responses can
		// arrive. Each response clears the earlier rows, so the rows do not stack.
		LoadRanking("score_point");
	}

	private void Update()
	{
		// Counts down only once a ranking response has set _rankWorldMan.
		if(_rankWorldMan != null)
		{
			GlobalSetting._rankRemainingTime -= (long)Time.deltaTime;

			// Seconds to TimeSpan. For example, 90000 s has Days 1 and shows "+1 Day", while 3725
			// s has Days 0 and shows "01:02:05".
			System.TimeSpan showTs = System.TimeSpan.FromSeconds(GlobalSetting._rankRemainingTime);

			if(showTs.Days > 0)
			{
				_rankWorldMan._remaineTimer.text = "+" + showTs.Days + " Day"; 
			}
			else
			{
				_rankWorldMan._remaineTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", showTs.Hours, showTs.Minutes, showTs.Seconds); 
			}
		}
	}

	/// <summary>
	/// Called by iTween when the startup cursor tween in Start finishes. It repeats the score_point
	/// request and moves the cursor to the world tab's x.
	/// </summary>
	void OnCompleteInit()
	{
		MainManager.AMPlus.getRankingList(PlusDefine.Command.RANKINGLIST, "0", 20, "score_point", 0, 25);

		_butWorldBrainP.Pressed(_colore32RankSelected);

		iTween.MoveTo(_imgCursor, iTween.Hash("x", _butRankMainWorld.transform.position.x, "time", 0.2f, "delay", 0, "easeType", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Clears the world rows and highlights the keyword's button. The rows come back later, through
	/// AMPlus_OnRankingList.
	/// </summary>
	void LoadRanking(string KEYWORD)
	{
		_rankKeyword = KEYWORD;

		// clear world list row
		int index = 0;
		// index never changes, so each pass destroys and removes the current first element until
		// the list is empty.
		while (_rowWorldTableListBuffer.Count > 0)
		{
			GameObject go = _rowWorldTableListBuffer[index] as GameObject;

			GameObject.Destroy(go);

			_rowWorldTableListBuffer.Remove(go);
		}

		_rowWorldTableListBuffer.Clear();

		// Any keyword other than "score_point" highlights the neuron button.
		if (KEYWORD.Equals("score_point"))
		{
			_butWorldBrainP.Pressed(_colore32RankSelected);
			_butWorldNuron.Released(_colore32RankDefault);
		}
		else
		{
			_butWorldBrainP.Released(_colore32RankDefault);
			_butWorldNuron.Pressed(_colore32RankSelected);
		}

		MainManager.AMPlus.getRankingList(PlusDefine.Command.RANKINGLIST, "0", 20, KEYWORD, 0, 25);
	}

	void LoadResources()
	{
		// Loads every sprite under a Resources folder named flags. GetSpriteByName later matches
		// them by sprite name against the country value.
		_flagSprites = Resources.LoadAll<Sprite>("flags");
	}

	// 랭킹 데이터 콜백 함수
	void AMPlus_OnRankingList (PlusDefine.Command COMMAND, string MY_LOCAL, ArrayList RANKINGLIST, int MY_RANK, long MY_SCORE) 
	{
		// clear world list row
		int index = 0;
		// Same clearing as in LoadRanking. It is needed here because responses from several
		// requests can arrive one after another.
		while (_rowWorldTableListBuffer.Count > 0)
		{
			GameObject go = _rowWorldTableListBuffer[index] as GameObject;
		
			GameObject.Destroy(go);

			_rowWorldTableListBuffer.Remove(go);
		}
	
		_rowWorldTableListBuffer.Clear();

		// set ranking list
		float fRowHeightWorld	= _RankingTableRow.GetComponent<UIRankingTable>().getHeight();

		RectTransform contentRect = (RectTransform)_scrollViewContentWorld.transform;
		// Content height fits the row count plus one spare row, plus 10. For example, 20 rows of
		// height 60 gives 21*60+10 = 1270.
		contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, ((RANKINGLIST.Count+1) * fRowHeightWorld + 10.0f));

		// Converts the row height from screen pixels to a viewport fraction and scales it by 8 to
		// get the world-space step between rows. For example, 60 px on a camera 1920 pixels tall
		// gives 0.03125, then 0.25.
		fRowHeightWorld = Camera.main.ScreenToViewportPoint(new Vector3(0, fRowHeightWorld, 0)).y;
		fRowHeightWorld = fRowHeightWorld * 8.0f;

		// Assigning this also starts the countdown in Update.
		_rankWorldMan = _canvasWorld.GetComponent<RankWorldManager>();
		// "n0" adds group separators and no decimals, so 12345 shows as "12,345" in cultures that
		// use commas.
		_rankWorldMan._textRankValue.text = "" + MY_RANK.ToString("n0");
		GlobalSetting._myWorldRank = MY_RANK;


		int rowNumber = 0;
		// rowNumber starts at 1 for the first row, so row n sits n steps below the content top,
		// minus a further 0.4.
		for(int i = 0; i < RANKINGLIST.Count; i++)
		{
			RankingData rankingData = RANKINGLIST[i] as RankingData;

			rowNumber++;

			// 프리펩을 기반으로 게임 오브젝트를 생성 합니다.
			GameObject uiWorldRankRow = (GameObject)Instantiate(_RankingTableRow, new Vector3(0, _scrollViewContentWorld.transform.position.y - 0.4f - (rowNumber * fRowHeightWorld), 0.0f), Quaternion.AngleAxis(0, Vector3.zero));

			// 생성한 프리펩의 부모를 스크롤뷰 콘텐츠로 설정 합니다. 그렇게 해야 스크롤에 이동값이 동일하게 적용 됩니다.
			uiWorldRankRow.transform.SetParent(_scrollViewContentWorld.transform);

			// 부모를 설정하면 사이즈가 변하기 때문에 또 다시 로컬 스케일을 조정합니다.(버그)
			uiWorldRankRow.transform.localScale = Vector3.one;

			// 버퍼 저장
			_rowWorldTableListBuffer.Add(uiWorldRankRow);

			// 로우의 트랜스폼을 예쁘게 조정합니다. 사이즈와 오프셋을 0으로 하지 않으면 RECT 의 크기가 이상하게 들어갑니다.
			RectTransform transUiWorldRankRow = (RectTransform)uiWorldRankRow.transform;
			// Resetting anchoredPosition moves the row, so the world position is applied again on
			// the next lines.
			transUiWorldRankRow.sizeDelta 					= new Vector2(1, 1);
			transUiWorldRankRow.anchoredPosition 			= new Vector2(0, 0);
			transUiWorldRankRow.position 					= new Vector3(transUiWorldRankRow.position.x, _scrollViewContentWorld.transform.position.y - 0.4f - (rowNumber * fRowHeightWorld), 0.0f);

			// 컴포넌트를 얻어 옵니다.
			UIRankingTable uiRankTableRow 					= uiWorldRankRow.GetComponent<UIRankingTable>();


			// Falls back to uniqid when the name is empty.
			string userName = rankingData.uniqid;
			if (!rankingData.name.Equals(string.Empty))
			{
				userName = rankingData.name;
			}

			// photo_url is used as a Facebook Graph id. An empty id gives an empty URL instead of
			// a malformed one.
			string photoURL = "http://graph.facebook.com/" + rankingData.photo_url + "/picture?height=240";
			if (rankingData.photo_url.Equals(string.Empty))
			{
				photoURL = string.Empty;
			}
				
			// The two branches differ only in the fifth setRowData argument: empty for
			// score_point, "N" for any other keyword.
			if (_rankKeyword.Equals("score_point"))
			{
				uiRankTableRow.setRowData(rankingData.rank + "", 	GetSpriteByName(rankingData.country, _flagSprites), 	userName,		rankingData.score + "", 		string.Empty, 			"Level : " + rankingData.level + "", photoURL);

				// Marks the player's own row by matching rank, so every row sharing that rank
				// number gets the dark tint.
				if (rankingData.rank == MY_RANK)
				{
					uiRankTableRow.SetBackgroundColor(new Color(0.0f, 0.0f, 0.0f, 0.3f));
				}
			}
			else
			{
				uiRankTableRow.setRowData(rankingData.rank + "", 	GetSpriteByName(rankingData.country, _flagSprites), 	userName,		rankingData.score + "", 		"N", 		"Level : " + rankingData.level + "", photoURL);

				if (rankingData.rank == MY_RANK)
				{
					uiRankTableRow.SetBackgroundColor(new Color(0.0f, 0.0f, 0.0f, 0.3f));
				}
			}
		}

		// Only the score_point ranking checks for a rank change.
		if (_rankKeyword.Equals("score_point"))
		{
			// The sign of the returned value picks the message. A negative value reports an
			// increase and shows the number as is, for example -3 gives "increased(-3)". A
			// positive value reports a decrease with a "+" prefix. Zero shows no box.
			int preRankValue = GlobalSetting.setNeuronPointRank(MY_RANK);

			if (preRankValue < 0)
			{
				showWindowInfoBox("Rank Increased", "\nMy neuron is " + GlobalSetting._configData._neuronTotal.ToString("#,0") + " and my rank increased(" + preRankValue + ")", UIWindowInfoBox.IconType.NOTICE, MY_RANK);
			}
			else if (preRankValue > 0)
			{
				showWindowInfoBox("Rank decreased", "\nMy neuron is " + GlobalSetting._configData._neuronTotal.ToString("#,0") + " and my rank decreased(+" + preRankValue + ")", UIWindowInfoBox.IconType.NOTICE, MY_RANK);
			}
		}
	}

	void OnFriendList()
	{
		// clear friend list row
		int index = 0;
		// Same first-element clearing loop as for the world rows.
		while (_rowFriendTableListBuffer.Count > 0)
		{
			GameObject go = _rowFriendTableListBuffer[index] as GameObject;
			GameObject.Destroy(go);

			_rowFriendTableListBuffer.Remove(go);
		}
		_rowFriendTableListBuffer.Clear();

		// set ranking list
		float fRowHeight = _RankingTableRow.GetComponent<UIRankingTable>().getHeight();

		RectTransform contentRect = (RectTransform)_scrollViewContentFriend.transform;
		// Content height is sized from the friend count, using the row height taken from
		// _RankingTableRow.
		contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, ((GlobalSetting._fbFriendList.Count+1) * fRowHeight + 10.0f));

		fRowHeight = Camera.main.ScreenToViewportPoint(new Vector3(0, fRowHeight, 0)).y;
		fRowHeight = fRowHeight * 8.0f;

		int rowNumber = 0;
		for(int i = 0; i < GlobalSetting._fbFriendList.Count; i++)
		{
			FbUser friendRankingData = GlobalSetting._fbFriendList[i] as FbUser;

			rowNumber++;

			// 프리펩을 기반으로 게임 오브젝트를 생성 합니다.
			GameObject uiFriendRankRow = (GameObject)Instantiate(_friendTableRow, new Vector3(0, _scrollViewContentFriend.transform.position.y - 0.4f - (rowNumber * fRowHeight), 0.0f), Quaternion.AngleAxis(0, Vector3.zero));

			// 생성한 프리펩의 부모를 스크롤뷰 콘텐츠로 설정 합니다. 그렇게 해야 스크롤에 이동값이 동일하게 적용 됩니다.
			uiFriendRankRow.transform.SetParent(_scrollViewContentFriend.transform);

			// 부모를 설정하면 사이즈가 변하기 때문에 또 다시 로컬 스케일을 조정합니다.(버그)
			uiFriendRankRow.transform.localScale = Vector3.one;

			// Instantiate copies the template's active state, so each row is activated here.
			uiFriendRankRow.SetActive(true);

			// 버퍼 저장
			_rowFriendTableListBuffer.Add(uiFriendRankRow);

			// 로우의 트랜스폼을 예쁘게 조정합니다. 사이즈와 오프셋을 0으로 하지 않으면 RECT 의 크기가 이상하게 들어갑니다.
			RectTransform transUiFriendRankRow 				= (RectTransform)uiFriendRankRow.transform;
			transUiFriendRankRow.sizeDelta 					= new Vector2(1, 1);
			transUiFriendRankRow.anchoredPosition 			= new Vector2(0, 0);
			transUiFriendRankRow.position 					= new Vector3(transUiFriendRankRow.position.x, _scrollViewContentFriend.transform.position.y - 0.4f - (rowNumber * fRowHeight), 0.0f);

			// 컴포넌트를 얻어 옵니다.
			UIFriendListRow uiFriendRankTableRow 			= uiFriendRankRow.GetComponent<UIFriendListRow>();

			string userName = friendRankingData.Name;
			if (!friendRankingData.Name.Equals(string.Empty))
			{
				userName = friendRankingData.Name;
			}

			// Unlike the world rows, the Id is used with no empty check.
			string photoURL = "http://graph.facebook.com/" + friendRankingData.Id + "/picture?height=240";

			uiFriendRankTableRow.setRowData(photoURL, userName + string.Empty, string.Empty, string.Empty);
		}
	}

	void HideSubCanvas(GameObject GO)
	{
		GO.SetActive(false);
	}

	void ShowSubCanvas(GameObject GO)
	{
		GO.SetActive(true);
	}

	/// <summary>
	/// Animates the button and moves the cursor under it. When the tween finishes,
	/// OnCompleteSelectedMenu updates the tab colours from _GMState.
	/// </summary>
	void SetMainState(ToggleButton TB, RankingState RANKST)
	{
		TB.Animate();

		//0.2초 동안 자신이 현재 선택한 창으로 이동 합니다.
		iTween.MoveTo(_imgCursor, iTween.Hash("x", TB.transform.position.x, "time", 0.2f, "delay", 0, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "OnCompleteSelectedMenu", "oncompletetarget", gameObject));

		// Each of the four tab states shows exactly one canvas and hides the match panel. MATCH
		// only shows the panel and leaves the canvases as they are.
		switch (RANKST)
		{
		case RankingState.VS:
			ShowSubCanvas(_canvasVS.gameObject);
			HideSubCanvas(_canvasWorld.gameObject);
			HideSubCanvas(_canvasFriend.gameObject);
			HideSubCanvas(_canvasMe.gameObject);
			_panMatch.SetActive(false);
			break;

		case RankingState.WORLD:
			HideSubCanvas(_canvasVS.gameObject);
			ShowSubCanvas(_canvasWorld.gameObject);
			HideSubCanvas(_canvasFriend.gameObject);
			HideSubCanvas(_canvasMe.gameObject);
			_panMatch.SetActive(false);
			break;

		case RankingState.FRIEND:
			HideSubCanvas(_canvasVS.gameObject);
			HideSubCanvas(_canvasWorld.gameObject);
			ShowSubCanvas(_canvasFriend.gameObject);
			HideSubCanvas(_canvasMe.gameObject);
			_panMatch.SetActive(false);

			// The friend list is rebuilt from GlobalSetting._fbFriendList on every visit to this
			// tab.
			OnFriendList();
			break;

		case RankingState.ME:
			HideSubCanvas(_canvasVS.gameObject);
			HideSubCanvas(_canvasWorld.gameObject);
			HideSubCanvas(_canvasFriend.gameObject);
			ShowSubCanvas(_canvasMe.gameObject);
			_panMatch.SetActive(false);
			break;

		case RankingState.MATCH:
			_panMatch.SetActive(true);
			break;
		}

		_GMState = RANKST;
	}


	void OnCompleteSelectedMenu()
	{
		// VS releases all three tabs, and MATCH matches no case, so the colours stay unchanged.
		switch (_GMState)
		{
		case RankingState.VS:
			_butRankMainWorld.Released(_colore32Default);
			_butRankMainFriend.Released(_colore32Default);
			_butRankMainMe.Released(_colore32Default);
			break;

		case RankingState.WORLD:
			_butRankMainWorld.Pressed (_colore32Selected);
			_butRankMainFriend.Released(_colore32Default);
			_butRankMainMe.Released(_colore32Default);
			break;

		case RankingState.FRIEND:
			_butRankMainWorld.Released(_colore32Default);
			_butRankMainFriend.Pressed (_colore32Selected);
			_butRankMainMe.Released(_colore32Default);
			break;

		case RankingState.ME:
			_butRankMainWorld.Released(_colore32Default);
			_butRankMainFriend.Released(_colore32Default);
			_butRankMainMe.Pressed (_colore32Selected);
			break;
		}
	}

	/// <summary>
	/// Releases all four class buttons in one colour and then presses the chosen one, so exactly
	/// one appears pressed.
	/// </summary>
	void SetWorldClass(ToggleButton TB, WorldClass WCLS)
	{
		_butWorldClassS.Released(new Color32(35, 91, 112, 255));
		_butWorldClassA.Released(new Color32(35, 91, 112, 255));
		_butWorldClassB.Released(new Color32(35, 91, 112, 255));
		_butWorldClassC.Released(new Color32(35, 91, 112, 255));

		TB.Animate();

		TB.Pressed(new Color32(29, 49, 63,255));

		_worldClass = WCLS;
	}

	void DoFight(ToggleButton TB)
	{
		TB.Animate();
	}

	void DoInviteFacebook(ToggleButton TB)
	{
		MainManager.ShowInviteFacebook();

		TB.Animate();
	}

	void DoInviteGooglePlus(ToggleButton TB)
	{
		TB.Animate();

		// Shows a one-second toast instead of sending an invite.
		showToast("Google+ does not support yet.", 1.0f);
	}

	void ShowMatch(ToggleButton TB)
	{
		TB.Animate();

		// Opens the match view, hiding the personal canvas and the main menu.
		_panMatch.SetActive(true);


		_canvasMe.gameObject.SetActive(false);


		_canMainUI.GetComponent<MainUIManager>().HideMainMenu();

		// MATCH_ATTACK is set by DoAttack before a game scene loads, so this branch shows progress
		// on return. Equal counts mean every game has a result.
		if (GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK)
		{
			ButtonWithText buttonWithText = _butMatchAttack.GetComponent<ButtonWithText>();

			if (GlobalSetting._miniGameBufferForMatchDone.Count == GlobalSetting._miniGameBufferForMatch.Count)
			{
				buttonWithText.buttonText = "결과가 전달 되었습니다.";
				_butMatchAttack.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			}
			else
			{
				buttonWithText.buttonText = "다음 게임 시작하기";
			}
		}
		else
		{
			// Starts a fresh match. It clears the progress and copies entries 4 to 7 of
			// _miniGameBuffer, so that buffer needs at least eight entries.
			_matchProfileOfEnemy.GetComponent<UIUserProfilePanel>().IsLoading = true;

			GlobalSetting._miniGameBufferForMatch.Clear();
			GlobalSetting._miniGameBufferForMatchDone.Clear();

			for (int i = 0; i < 4; i++)
			{
				GameDt aGame = GlobalSetting._miniGameBuffer[4 + i] as GameDt;
				GlobalSetting._miniGameBufferForMatch.Add(aGame);
			}

			ButtonWithText buttonWithText = _butMatchAttack.GetComponent<ButtonWithText>();

			buttonWithText.buttonText = "도전 상대를 기다리는 중입니다.";
			// The button is made transparent while the opponent is loading.
			_butMatchAttack.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
	
		}



		// 미니 게임 리스트 생성
		for (int i = 0; i < 4; i ++)
		{
			// 프리펩을 기반으로 게임 오브젝트를 생성 합니다.
			GameObject matchRow = (GameObject)Instantiate(_gameRowForMatch, new Vector3(0, _panMatch.transform.localPosition.y, 0.0f), Quaternion.AngleAxis(0, Vector3.zero));

			// 생성한 프리펩의 부모를 스크롤뷰 콘텐츠로 설정 합니다. 그렇게 해야 스크롤에 이동값이 동일하게 적용 됩니다.
			matchRow.transform.SetParent(_panMatch.transform);

			// 부모를 설정하면 사이즈가 변하기 때문에 또 다시 로컬 스케일을 조정합니다.(버그)
			matchRow.transform.localScale = Vector3.one;

			// Stacks the rows top to bottom: i=0 gives y 60, then -50, -160, -270.
			matchRow.transform.localPosition = new Vector3(0.0f, ((3 - i) * 110) - 270, 0.0f);

			// 컴포넌트를 얻어 옵니다.
			UIGameRowForMatch uiGameRow 			= matchRow.GetComponent<UIGameRowForMatch>();

			// 어떤 게임 인지 가져 옵니다.
			GameDt aGameDt = GlobalSetting._miniGameBufferForMatch[i] as GameDt;

			uiGameRow.GameIcon = aGameDt.Icon;

			// Results in the done buffer line up with games by index, so games not yet played show
			// 0.
			if (GlobalSetting._miniGameBufferForMatchDone.Count == 0)
			{
				uiGameRow.PlayerScore = 0;
			}
			else if (GlobalSetting._miniGameBufferForMatchDone.Count > i)
			{
				MatchDt aMatchDt = GlobalSetting._miniGameBufferForMatchDone[i] as MatchDt;

				uiGameRow.PlayerScore = aMatchDt.PlayerScore;
			}
			else 
			{
				uiGameRow.PlayerScore = 0;
			}
	
			uiGameRow.OpponentScore = 0;

			// The last row hides its next-game arrow.
			if (i == 3)
			{
				uiGameRow.SetVisibilityNextIcon = false;
			}
			else
			{
				uiGameRow.SetVisibilityNextIcon = true;
			}

			_matchGameBuffer.Add(matchRow);

			// Grows each row from zero scale over 0.7, 0.8, 0.9 and 1.0 s, so the rows appear one
			// after another.
			iTween.ScaleFrom(matchRow, iTween.Hash("y", 0.0f, "x", 0.0f, "time", 0.7f + (0.1 * i), "easeType", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject));
		}
	}

	void HideMatch(ToggleButton TB)
	{
		TB.Animate();

		// Resetting the mode makes the next ShowMatch start a new match and clear the progress.
		GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.NONE;

		_panMatch.SetActive(false);
		_canvasMe.gameObject.SetActive(true);

		_canMainUI.GetComponent<MainUIManager>().ShowMainMenu();


		// 미니 게임 리스트 삭제
		for (int i = 0; i < _matchGameBuffer.Count; i ++)
		{
			GameObject matchRow = _matchGameBuffer[i] as GameObject;

			GameObject.Destroy(matchRow);
		}

		_matchGameBuffer.Clear();
	}

	/// <summary>
	/// First press in a new match ends the opponent-loading state and only relabels the button. The
	/// second press sets MATCH_ATTACK and loads the first game. In a running match, each press
	/// loads the next unplayed game, or closes the view once all are done.
	/// </summary>
	void DoAttack(ToggleButton TB)
	{
		TB.Animate();
		
		if (GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK)
		{
			if (GlobalSetting._miniGameBufferForMatchDone.Count == GlobalSetting._miniGameBufferForMatch.Count)
			{
				_butMatchAttack.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

				HideMatch(_butMatchAttack);
			}
			else
			{
				// The done count is the index of the next game. For example, two results load the
				// third game.
				GameDt aGameDt = GlobalSetting._miniGameBufferForMatch[GlobalSetting._miniGameBufferForMatchDone.Count] as GameDt;
				
				SceneManager.LoadScene(aGameDt.SceanNumber);
			}
		}
		else
		{
			if (_matchProfileOfEnemy.GetComponent<UIUserProfilePanel>().IsLoading)
			{
				_matchProfileOfEnemy.GetComponent<UIUserProfilePanel>().IsLoading = false;

				ButtonWithText buttonWithText = _butMatchAttack.GetComponent<ButtonWithText>();

				buttonWithText.buttonText = "도전하기";
				_butMatchAttack.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				// Returns before any scene load or exit animation.
				return;
			}
			else
			{
				// Set before loading, so ShowMatch on return takes the progress branch.
				GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.MATCH_ATTACK;


				GameDt aGameDt = GlobalSetting._miniGameBufferForMatch[0] as GameDt;

				SceneManager.LoadScene(aGameDt.SceanNumber);
			}
		}



		// 미니 게임 리스트 삭제
		for (int i = 0; i < _matchGameBuffer.Count; i ++)
		{
			GameObject matchRow = _matchGameBuffer[i] as GameObject;

			// After HideMatch has cleared the buffer, this loop does nothing.
			if (matchRow != null)
			{
				// The last row has the longest delay and duration: delay 0.3 s and time 0.65 s for
				// i=3. Its tween therefore ends last and is the one that triggers destruction of
				// all rows. Targets run from y -470 for i=0 to -170 for i=3.
				if (i == (_matchGameBuffer.Count - 1))
				{
					iTween.MoveTo(matchRow, iTween.Hash("y", -((3 - i) * 100 + 170), "time", 0.5 + (0.05 * i), "delay", 0.1f * i, "easeType", iTween.EaseType.easeInBack, "oncomplete", "OnCompleteThenDestroyGameList", "oncompletetarget", gameObject));
				}
				else
				{
					iTween.MoveTo(matchRow, iTween.Hash("y", -((3 - i) * 100 + 170), "time", 0.5 + (0.05 * i), "delay", 0.1f * i, "easeType", iTween.EaseType.easeInBack, "oncompletetarget", gameObject));
				}
			}
		}
	}

	void OnCompleteThenDestroyGameList()
	{
		// Destroys every buffered row but leaves the entries in the list.
		for (int i = 0; i < _matchGameBuffer.Count; i ++)
		{
			GameObject matchRow = _matchGameBuffer[i] as GameObject;

			GameObject.Destroy(matchRow);
		}
	}

	/// <summary>
	/// Linear search returning the first sprite whose name equals SPRNAME, or null when none
	/// matches or the array is empty.
	/// </summary>
	public Sprite GetSpriteByName(string SPRNAME, Sprite[] SPRARRAY)
	{
		for (int i = 0; i < SPRARRAY.Length; i++)
		{
			if (SPRARRAY[i].name.Equals(SPRNAME))
			{
				return SPRARRAY[i];
			}
		}

		return null;
	}


	public void showToast(string MESSAGE, float TIME)
	{
		// The toast is parented to this object and centred.
		GameObject uiObj = (GameObject)Instantiate(_panToast, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
		uiObj.transform.SetParent (gameObject.transform);
		uiObj.transform.localScale = Vector3.one;
		uiObj.transform.localPosition = Vector3.zero;

		ToastManager uiToast = uiObj.GetComponent<ToastManager>();
		uiToast.SetToast(MESSAGE, TIME);
	}

	/// <summary>
	/// Same as the overload below, but also passes VALUE to the window as a string. Both are
	/// parented to the world canvas and show only a cancel button.
	/// </summary>
	public void showWindowInfoBox(string TITLE, string MESSAGE, UIWindowInfoBox.IconType ICONTYPE, int VALUE)
	{
		GameObject uiObj = (GameObject)Instantiate(_windowInfoBox, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
		uiObj.transform.SetParent (_canvasWorld.gameObject.transform);
		uiObj.transform.localScale = Vector3.one;
		uiObj.transform.localPosition = Vector3.zero;

		uiObj.GetComponent<UIWindowInfoBox>().ShowWindow(TITLE, MESSAGE, ICONTYPE, "" + VALUE, UIWindowInfoBox.ButtonType.CANCEL_ONLY);
	}

	public void showWindowInfoBox(string TITLE, string MESSAGE, UIWindowInfoBox.IconType ICONTYPE)
	{
		GameObject uiObj = (GameObject)Instantiate(_windowInfoBox, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
		uiObj.transform.SetParent (_canvasWorld.gameObject.transform);
		uiObj.transform.localScale = Vector3.one;
		uiObj.transform.localPosition = Vector3.zero;

		uiObj.GetComponent<UIWindowInfoBox>().ShowWindow(TITLE, MESSAGE, ICONTYPE, UIWindowInfoBox.ButtonType.CANCEL_ONLY);
	}
}
