/*
 * Drives the main menu screen. Four tab buttons switch among the statistics, status, ranking and
 * community canvases, and option, game-category, exit and new-version screens appear over them.
 * Screen changes go through SetState: it first closes whatever popup the previous state opened,
 * then moves the canvases, records the last tab in _stateMain and pushes the new state onto a
 * static stack. Update pops that stack on each Escape release to decide what Back does. Start
 * wires the buttons, slides the tab bar in and picks the first tab, giving the stack its first
 * entry. It then asks the server for an update check, whose reply arrives through
 * AMPlus_OnDownLoadNewVersion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainUIManager : MonoBehaviour {

	public GameObject _canvasMatchResult;

	public GameObject _canvasStatistics;
	public GameObject _canvasStatus;
	public GameObject _canvasRanking;
	public GameObject _canvasCommunity;
	public GameObject _canvasOption;

	public ToggleButton _butMainStatistics;
	public ToggleButton _butMainStatus;
	public ToggleButton _butMainRanking;
	public ToggleButton _butMainFriends;
	public ToggleButton _butOption;
	public ToggleButton _butOptionClose;

	public GameObject _panExit;
	public Button _butExitClose;
	public Button _butExitOk;
	public Button _butExitAd;

    public GameObject _panDownloadNewVersion;
    public Button _butNewVersionClose;
    public Button _butNewVersionOk;
    public GameObject _textNewVersionBody;

    public Canvas _canvasGameCategory;
    public ToggleButton _butGameCategoryClose;

    public GameObject _panToast;

    /// <summary>
    /// Local positions of the four tab buttons, taken in Start right after the hide and show tweens
    /// are queued.
    /// </summary>
    private Vector3 _butMainStatisticsV3;
	private Vector3 _butMainStatusV3;
	private Vector3 _butMainRankingV3;
	private Vector3 _butMainFriendsV3;

    /// <summary>
    /// _stateMain is the last tab chosen (STATISTICS, STATUS, RANKING or FRIENDS) and is where
    /// popups return to; _state is the most recently set state. Both are static, so the static
    /// helpers at the bottom of the class can reach them.
    /// </summary>
    static private State _stateMain = State.STATISTICS;
    static private State _state = State.STATISTICS;
	/// <summary>
	/// States consumed by Escape in Update: SetState pushes every state it enters, and the static
	/// Set*State helpers push BACK or GAMELIST so other screens can decide what the next Escape
	/// does.
	/// </summary>
	static private Stack _StateStack = new Stack();
	static private bool isFocused = true;
    private VersionControlData m_VCD;
    private int _isBackPressed;
    private float _backPressedTime;
    /// <summary>
    /// _exitAdIndex steps through the exit-ad list, one step per exit popup; _exitAdSprite holds
    /// the banner now shown so it can be destroyed when replaced.
    /// </summary>
    private int _exitAdIndex;
    private Sprite _exitAdSprite;

    /// <summary>
    /// BACK and OPTION change no canvas in SetState; they are pushed so that Update can pop them.
    /// Update handles OPTION, GAMELIST, EXIT and UPDATE separately, and every other popped value
    /// opens the exit popup.
    /// </summary>
    enum State{
		STATISTICS,
        STATUS,
        RANKING,
        FRIENDS,
        OPTION,
        GAMELIST,
		BACK,
        UPDATE,
		EXIT
    }

	void Start () {
        transform.localScale = new Vector3(1.0f,1.0f);

		// Statistics starts at x=0 and the other tab and option canvases at x=9; SetState later
		// parks all tab canvases at 9 and tweens the chosen one to 320.
		_canvasStatistics.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
		_canvasStatus.GetComponent<RectTransform>().position = new Vector3(9, 0, 0);
		_canvasRanking.GetComponent<RectTransform>().position = new Vector3(9, 0, 0);
		_canvasCommunity.GetComponent<RectTransform>().position = new Vector3(9, 0, 0);
		_canvasOption.GetComponent<RectTransform>().position = new Vector3(9, 0, 0);

		// The option canvas stays active; ShowOptionCanvas and HideOptionCanvas only move it on or
		// off screen.
		_canvasOption.SetActive(true);

		_butMainStatistics.onClick.AddListener(delegate(){ 
			SetState(State.STATISTICS);
		});
		
		_butMainStatus.onClick.AddListener(delegate(){ 
			SetState(State.STATUS);
		});
		
		_butMainRanking.onClick.AddListener(delegate(){ 
			SetState(State.RANKING);
		});

		_butMainFriends.onClick.AddListener(delegate(){ 
			SetState(State.FRIENDS);
		});

		_butOption.onClick.AddListener(delegate(){ 
			ShowOptionCanvas();
		});

		_butMainStatisticsV3 = _butMainStatistics.transform.localPosition;
		_butMainStatusV3 = _butMainStatus.transform.localPosition;
		_butMainRankingV3 = _butMainRanking.transform.localPosition;
		_butMainFriendsV3 = _butMainFriends.transform.localPosition;

		_butOptionClose.onClick.AddListener(delegate(){
			HideOptionCanvas();
		});

        _butGameCategoryClose.onClick.AddListener(delegate () {
            HideGameCategoryCanvas();
        });

        // Closing the exit or new-version panel sets BACK: SetState closes the panel that _state
        // names, then pushes BACK without changing any canvas.
        _butExitClose.onClick.AddListener(delegate(){
			SetState(State.BACK);
		});

		_butExitOk.onClick.AddListener(delegate(){
			MainManager.TerminateApp();
        });

        _butNewVersionClose.onClick.AddListener(delegate () {
            SetState(State.BACK);
        });

        _butNewVersionOk.onClick.AddListener(delegate () {
            onOpenGooglePlay();
        }); 

        // Zero time and delay drop the tab bar by one button height plus 40 at once, then
        // ShowMainMenu raises it back in a staggered cascade, so the bar animates in on entry.
        HideMainMenu(0,0);
        ShowMainMenu();

        // The match-attack game mode opens on the ranking tab; any other mode opens on statistics.
        if (GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK) {
            SetState(State.RANKING);
        } else {
			SetState(State.STATISTICS);
        }

        MainManager.initAMPlus();

        // The handler is attached before checkUpdate is sent, so a reply raised by that request
        // finds it.
        MainManager.AMPlus.OnDownLoadNewVersion += AMPlus_OnDownLoadNewVersion;

        MainManager.AMPlus.checkUpdate(PlusDefine.Command.CHECKUPDATE);

        // 상위 20명 첨가
        MainManager.AMPlus.getRankTime(PlusDefine.Command.GETRANKTIME,20);
    }    

    /// <summary>
    /// Moves all four tab buttons down together by the first button's height plus 40, over TIME
    /// after DELAY; for example, a 100-unit-high button moves them 140 down.
    /// </summary>
    public void HideMainMenu(float TIME, float DELAY) {
        float MOVE = _butMainStatistics.GetComponent<RectTransform>().rect.height+40;

        iTween.MoveBy(_butMainStatistics.gameObject, iTween.Hash("y", -MOVE, "time", TIME, "delay", DELAY, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainStatus.gameObject, iTween.Hash("y", -MOVE, "time", TIME, "delay", DELAY, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainRanking.gameObject, iTween.Hash("y", -MOVE, "time", TIME, "delay", DELAY, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainFriends.gameObject, iTween.Hash("y", -MOVE, "time", TIME, "delay", DELAY, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
	}

    /// <summary>
    /// Same drop as the overload above, but staggered: each button waits 0.1 s longer than the one
    /// before (0.2 to 0.5 s) and moves over 0.2 s.
    /// </summary>
    public void HideMainMenu() {
        float MOVE = _butMainStatistics.GetComponent<RectTransform>().rect.height + 40;

        iTween.MoveBy(_butMainStatistics.gameObject, iTween.Hash("y", -MOVE, "time", 0.2f, "delay", 0.2f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainStatus.gameObject, iTween.Hash("y", -MOVE, "time", 0.2f, "delay", 0.3f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainRanking.gameObject, iTween.Hash("y", -MOVE, "time", 0.2f, "delay", 0.4f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainFriends.gameObject, iTween.Hash("y", -MOVE, "time", 0.2f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Inverse of HideMainMenu(): the same distance upward with the same stagger. A hide followed
    /// by a show returns the buttons to where they were, as long as the first button's height stays
    /// the same in between.
    /// </summary>
    public void ShowMainMenu() {
        float MOVE = _butMainStatistics.GetComponent<RectTransform>().rect.height+40;

        iTween.MoveBy(_butMainStatistics.gameObject, iTween.Hash("y", MOVE, "time", 0.2f, "delay", 0.2f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainStatus.gameObject, iTween.Hash("y", MOVE, "time", 0.2f, "delay", 0.3f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainRanking.gameObject, iTween.Hash("y", MOVE, "time", 0.2f, "delay", 0.4f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
        iTween.MoveBy(_butMainFriends.gameObject, iTween.Hash("y", MOVE, "time", 0.2f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", this.gameObject));
    }

    #region 게임서버에서 응답
    // 클라이언트 버젼 체크
    private void AMPlus_OnDownLoadNewVersion(VersionControlData VCD) {
        // Kept so that the Escape handling in Update can still read update_type after this handler
        // returns.
        m_VCD = VCD;
        Debug.Log("AMPlus_OnDownLoadNewVersion = " + VCD.getMessage());

        _textNewVersionBody.GetComponent<Text>().text = "" + VCD.info;

        // For update type 20 the close button is hidden, and Update pushes UPDATE back on Escape,
        // so the panel can only be left through its OK button.
        if (VCD.update_type == 20) {
            // Auto Update - 강제 업데이트
            _butNewVersionClose.gameObject.SetActive(false);
        } else {
            // Manual Update - 비강제 업데이트
            _butNewVersionClose.gameObject.SetActive(true);
        }

        _panDownloadNewVersion.SetActive(true);
        // Entering UPDATE centres the panel and pushes UPDATE, so the next Escape reaches the
        // UPDATE case below.
        SetState(State.UPDATE);
    }
    #endregion

    void Update () {
		// Each Escape release pops one state and undoes it. OPTION and GAMELIST close their
		// canvases, EXIT closes the exit panel and UPDATE closes a non-forced update panel. Any
		// other state (a tab or BACK) opens the exit popup.
		if( Input.GetKeyUp(KeyCode.Escape)){
			State poppedState = (State)_StateStack.Pop();
            Debug.Log("_tempSt = " + poppedState);
            switch(poppedState){
		        case State.OPTION:
                    HideOptionCanvas();
		                break;
                case State.GAMELIST:
                    HideGameCategoryCanvas();
                    ShowMainMenu();
                    break;
                case State.EXIT:
                        iTween.MoveTo(_panExit, iTween.Hash("x", 320));
                        // Returns to the last tab; because _state is still EXIT, SetState also
                        // tweens the panel to x=-1000 and hides it in FinishExitClose.
                        SetState(_stateMain);
                    break;
                case State.UPDATE:
                    // A forced update puts its state back, so every Escape reaches this case again.
                    if (m_VCD.update_type == 20) {
                        // Auto Update - 강제 업데이트
                        _StateStack.Push(poppedState);
                    } else {
                        // Manual Update - 비강제 업데이트
                        iTween.MoveTo(_panDownloadNewVersion, iTween.Hash(
                            "x", -1000,
                            "oncomplete", "FinishNewVersionClose",
                            "oncompletetarget", this.gameObject));
                        // Because _state is still UPDATE, this call also starts SetState's own
                        // slide-out of the panel, then pushes the last tab again.
                        SetState(_stateMain);
                    }
                    break;
                default:
						// Entering EXIT centres the exit panel and pushes EXIT, so a second Escape
						// closes it through the EXIT case.
						SetState(State.EXIT);
						// Each popup shows one exit-window ad in turn: with three ads, successive
						// popups use indexes 0, 1, 2, then wrap back to 0.
						ArrayList adList = MainManager.AMPlus.getADExitWindowList();

                        if (adList != null) {
                            if (adList[_exitAdIndex] != null) {
                                AdData AD = adList[_exitAdIndex] as AdData;

                                if (AD != null) {
                                    // The banner loads in a coroutine, while the view is reported
                                    // to the server at once, before the image arrives.
                                    StartCoroutine(loadImage(AD.ad_banner_url));
                                    MainManager.AMPlus.setAdView(PlusDefine.Command.ADVIEW, AD.ad_no);

                                    _butExitAd.onClick.RemoveAllListeners(); //다른 함수가 또Listener에 추가되지 않게 방지
                                    // The lambda captures this AD, so a tap reports the click for
                                    // the ad now displayed.
                                    _butExitAd.onClick.AddListener(() => onOpenGooglePlay(AD.ad_link_url, AD.ad_no));
                                }

                                // The index advances whenever the slot is non-null, even when the
                                // entry is not AdData.
                                _exitAdIndex = _exitAdIndex + 1;

                                if (_exitAdIndex >= adList.Count) {
                                    _exitAdIndex = 0;
                                } 
                            }
                        }
						break;
            }
        }
	}

    /// <summary>
    /// iTween completion callback: the new-version panel is deactivated only after its slide-out
    /// ends.
    /// </summary>
    void FinishNewVersionClose () {
        _panDownloadNewVersion.SetActive(false);
    }

	/// <summary>
	/// Downloads the banner with WWW, loads it into a new texture and puts it on the exit-ad button
	/// as a sprite. The 320x200 size is only the starting size, since LoadImageIntoTexture resizes
	/// the texture to the downloaded image.
	/// </summary>
	IEnumerator loadImage(string url)
	{
		//로딩시 UI가 멈춰보이지않게 코루틴 사용
		Texture2D texture = new Texture2D(320, 200);
		WWW www = new WWW(url);
		yield return www;
		www.LoadImageIntoTexture(texture);
		www.Dispose();
		// The sprite covers the whole texture with a centred pivot.
		Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		_butExitAd.GetComponent<Image>().sprite = image;
		// The banner this one replaces is released with its texture.
		if (_exitAdSprite != null) {
			Destroy(_exitAdSprite.texture);
			Destroy(_exitAdSprite);
		}
		_exitAdSprite = image;
	}

    /// <summary>
    /// Reports a click on the exit ad numbered AD_NO to the server.
    /// </summary>
    void onOpenGooglePlay(string LINK, int AD_NO)
    {
		MainManager.AMPlus.setAdClick(PlusDefine.Command.ADCLICK, AD_NO);

    }
    void onOpenGooglePlay()
    {
        VersionControlData VCD = MainManager.AMPlus.getVersionControlData();
    }

	/// <summary>
	/// Lets other screens switch to the status tab through the normal state path, so the stack and
	/// buttons stay in step.
	/// </summary>
	public void GotoStatusPage(){
		SetState(State.STATUS);			
	}
	
	/// <summary>
	/// Switches to GMST in three passes: close the popup opened by the current _state, park the tab
	/// canvases at x=9 when GMST is a tab, then show the chosen screen. Tab states also set
	/// _stateMain and the pressed look of the tab buttons.
	/// </summary>
	private void SetState(State GMST){

        // The close step reads the old _state, so it must run before _state is overwritten at the
        // end.
        switch (_state) {
            case State.UPDATE:
                iTween.MoveTo(_panDownloadNewVersion, iTween.Hash(
                            "x", -1000,
                            "oncomplete", "FinishNewVersionClose",
                            "oncompletetarget", this.gameObject));
                break;

            case State.EXIT:
                iTween.MoveTo(_panExit, iTween.Hash(
                            "x", -1000,
                            "oncomplete", "FinishExitClose",
                            "oncompletetarget", this.gameObject));
                break;
        }

        switch ( GMST ){
			case State.STATISTICS:
			case State.STATUS:
			case State.RANKING:
			case State.FRIENDS:	
                // All tab canvases are parked first, so only the chosen one ends at x=320.
                iTween.MoveTo(_canvasStatistics, iTween.Hash("x", 9));
                iTween.MoveTo(_canvasStatus, iTween.Hash("x", 9));
                iTween.MoveTo(_canvasRanking, iTween.Hash("x", 9));
                iTween.MoveTo(_canvasCommunity, iTween.Hash("x", 9));
                break;
		}	

		switch ( GMST ){
			case State.STATISTICS:
				_stateMain = State.STATISTICS;
				iTween.MoveTo(_canvasStatistics,iTween.Hash("x",320));
				_canvasStatistics.SetActive(true);
				_canvasStatus.SetActive(false);
				_canvasRanking.SetActive(false);
				_canvasCommunity.SetActive(false);
				_butMainStatistics.Pressed();
				_butMainStatus.Released();
				_butMainRanking.Released();
				_butMainFriends.Released();
                // Statistics and status show the option button, while ranking and friends hide it.
                // Status leaves the game-category canvas as it is, and the other three tabs
                // deactivate it.
                _butOption.SetActive(true);
                _canvasGameCategory.gameObject.SetActive(false);
                break;
			case State.STATUS:
				_stateMain = State.STATUS;
				iTween.MoveTo(_canvasStatus,iTween.Hash("x",320));
				_canvasStatistics.SetActive(false);
				_canvasStatus.SetActive(true);
				_canvasRanking.SetActive(false);
				_canvasCommunity.SetActive(false);
				_butMainStatistics.Released();
				_butMainStatus.Pressed();
				_butMainRanking.Released();
				_butMainFriends.Released();
                _butOption.SetActive(true);
                break;
			case State.RANKING:
				_stateMain = State.RANKING;
				iTween.MoveTo(_canvasRanking,iTween.Hash("x",320));
				_canvasStatistics.SetActive(false);
				_canvasStatus.SetActive(false);
				_canvasRanking.SetActive(true);
				_canvasCommunity.SetActive(false);
				_butMainStatistics.Released();
				_butMainStatus.Released();
				_butMainRanking.Pressed();
				_butMainFriends.Released();
                _butOption.SetActive(false);
                _canvasGameCategory.gameObject.SetActive(false);
                break;
			case State.FRIENDS:
				_stateMain = State.FRIENDS;
				iTween.MoveTo(_canvasCommunity,iTween.Hash("x",320));
				_canvasStatistics.SetActive(false);
				_canvasStatus.SetActive(false);
				_canvasRanking.SetActive(false);
				_canvasCommunity.SetActive(true);
				_butMainStatistics.Released();
				_butMainStatus.Released();
				_butMainRanking.Released();
				_butMainFriends.Pressed();
                _butOption.SetActive(false);
                _canvasGameCategory.gameObject.SetActive(false);
                break;
			case State.BACK:
				break;
			case State.OPTION:
				break;
            case State.UPDATE :
                // Snaps the panel to screen centre in zero time. ScaleFrom then bounces its scale
                // from 1 on x and y to its current scale over 0.3 s.
                iTween.MoveTo(_panDownloadNewVersion, new Vector3(Screen.width / 2, Screen.height / 2, 0), 0);
                iTween.ScaleFrom(_panDownloadNewVersion, iTween.Hash("y", 1f, "x", 1f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f));
                break;
            case State.EXIT :
						// Activated here and deactivated by FinishExitClose once its slide-out
						// completes.
						_panExit.SetActive(true);
                    iTween.MoveTo(_panExit, new Vector3(Screen.width / 2, Screen.height / 2, 0), 0);
                    iTween.ScaleFrom(_panExit, iTween.Hash("y", 1f, "x", 1f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f));
                break;	
        }
        // Every call pushes, BACK and OPTION included, which is what Update pops on Escape.
        _state = GMST;
        _StateStack.Push(GMST);
	}

	/// <summary>
	/// iTween completion callback for the exit panel's slide-out.
	/// </summary>
	void FinishExitClose () {
			_panExit.SetActive(false);
	}

	/// <summary>
	/// OPTION is pushed first, so the next Escape reaches HideOptionCanvas. The tab bar then drops
	/// away and the option canvas moves to screen centre over 0.5 s.
	/// </summary>
	void ShowOptionCanvas(){
		SetState(State.OPTION);
		_butOption.Animate();
		HideMainMenu();
        iTween.MoveTo(_canvasOption.gameObject, iTween.Hash("x", Screen.width / 2, "y", Screen.height / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine,
            "oncompletetarget", this.gameObject));
	}
	/// <summary>
	/// Returns to the last tab, pushing it again, raises the tab bar and moves the option canvas
	/// one screen width off to the left.
	/// </summary>
	void HideOptionCanvas(){
        SetState(_stateMain);
        ShowMainMenu();
        iTween.MoveTo(_canvasOption.gameObject, iTween.Hash("x", -Screen.width, "y", Screen.height / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine,
            "oncompletetarget", this.gameObject));
	}
    /// <summary>
    /// Returns to the last tab and moves the game-category canvas to x=-1000; the Escape path in
    /// Update raises the tab bar separately.
    /// </summary>
    void HideGameCategoryCanvas() {
        SetState(_stateMain);
        iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", -1000));
	}

	/// <summary>
	/// Sets _state to the last tab without touching any canvas; pushing and then popping leaves the
	/// stack as it was.
	/// </summary>
	static public void doBack(){
		_state=_stateMain;
		_StateStack.Push(_stateMain);
		_StateStack.Pop();
	}
	/// <summary>
	/// Lets another screen queue BACK, so the next Escape falls to the default case and opens the
	/// exit popup.
	/// </summary>
	static public void SetBackState(){
		_StateStack.Push(State.BACK);
	}

    /// <summary>
    /// Queues GAMELIST so the next Escape closes the game-category canvas and raises the tab bar.
    /// </summary>
    static public void SetGameListState() {
        _StateStack.Push(State.GAMELIST);
    }

	static public void SetFocused(bool BOO){
		isFocused = BOO;
	}
}
