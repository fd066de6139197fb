/*
 * Runs a timed mental-sum quiz on a Unity UI board. Each round spawns numbered balls at random
 * non-overlapping spots and shows a target number, and the player presses left or right to say
 * whether the balls' sum is smaller or bigger than it. A private State value drives the flow:
 * SetState runs each state's entry action, and Update counts the per-quiz timer down only in PLAY.
 * iTween completion callbacks, named by string and sent to this object, chain the intro into
 * PLAY_SETTING, where SetLevel builds a round, then PLAY, then PLAY_HOLDTIMER while the balls
 * shrink, then the next round or RESULT. Correct answers add a time-weighted score and make later
 * rounds larger; after MaxQuizCount answers or timeouts the result window is shown and the score
 * is saved.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using DG.Tweening;

public class G06MManager : MonoBehaviour
{
    #region EXTERNAL VARIABLES

    public GameObject _chatBox;
    public GameObject _canvasMain;
    public GameObject _panUITop;
    public GameObject _panBoard;
    public GameObject _mGamePausePanel;
    public GameObject _mGameResultWindow;

    /// <summary>
    /// Whole-game counts shown in the result window; the correct count is also shown as neurons
    /// gained and saved with the score.
    /// </summary>
    private int _countAnswerCorrect = 0;
    private int _countAnswerWrong = 0;

	[SerializeField] public ToggleButton _butPause;

    MGameTopUIManager _mGameTopUIMan;

	[SerializeField] public Text _textSuggectingNumber;
	[SerializeField] public Text _textAnswerNumberLeft;
	[SerializeField] public Text _textAnswerNumberRight;
	[SerializeField] public ToggleButton _butAnswerLeft;
	[SerializeField] public ToggleButton _butAnswerRight;

    [SerializeField] public GameObject _flyingScore;

	[SerializeField] public GameObject _resultCorrectImage;
    [SerializeField] public GameObject _resultWrongImage;
	[SerializeField] public GameObject _lineImage;

	[SerializeField] public GameObject _panIntroMessage;
	[SerializeField] public Text _textIntroMessage;
	[SerializeField] public GameObject _roundObject;

	#endregion


	#region PREVATE VARIABLES

    private RectTransform _panBoardRT;

	private Vector3 _vec3TopUi;

    private State _stateBackup;  // 정지 버튼 누르게 되면 상태를 일단 백업하고 있는다.
	private State _state;  // 현재 상태

	private Answer _answer;

    /// <summary>
    /// _level comes from GlobalSetting in Start and scales both the range growth and the spread of
    /// the target around the sum; _step rises after each quiz answered correctly on the first
    /// press.
    /// </summary>
    private int _level = 1;
    private int _step = 1;

    /// <summary>
    /// Balls per round start at 3 and rise by one after each first-press correct answer, capped at
    /// _objectCountMax.
    /// </summary>
    private int _objectCount = 3;
    private int _objectCountMax = 8;

    private float _resultScore;

    /// <summary>
    /// The int Random.Range upper bound is exclusive, so ball numbers are drawn from 0 to
    /// _rangeMax-1, and a 0 is bumped to 1.
    /// </summary>
    private int _rangeMax = 10;
    private int _rangeMin = 0;

    private int _suggectingNumber;
    /// <summary>
    /// Sum of every ball number in the current round, compared with _suggectingNumber to judge an
    /// answer.
    /// </summary>
    private int _calcurationResult;

    /// <summary>
    /// Number balls of the current round: SetLevel destroys and refills them, and HideAllBalls
    /// shrinks them.
    /// </summary>
    private ArrayList _objBuffer = new ArrayList();

    /// <summary>
    /// Presses in the current quiz; together with _wrongSelectionPerQuiz it tells SetLevel whether
    /// the last quiz ended in a correct answer.
    /// </summary>
    private int _slectedIndex;

    private int _wrongSelectionPerQuiz;

	#endregion

	/////
	/////

    void Start()
    {
		// PAUSE stores the current state in _stateBackup, which the pause panel's resume button
		// restores.
		_butPause.onClick.AddListener(()=>{
			this.SetState(State.PAUSE);
		});
		// Left claims the sum is smaller than the shown number, right that it is bigger.
		_butAnswerLeft.onClick.AddListener (() => {
			this.CheckAnswer(_butAnswerLeft, Answer.SMALL);
		});
		_butAnswerRight.onClick.AddListener (() => {
			this.CheckAnswer(_butAnswerRight, Answer.BIG);
		});

		// The resting position is stored and the bar is lifted 75 units, so ShowUI's -75 move
		// slides it back into place.
		_vec3TopUi = _panUITop.transform.localPosition;
		_panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y+75, _vec3TopUi.z);

    _panBoardRT = _panBoard.GetComponent<RectTransform>();

        this._mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
		// 문제 풀이 당 제한 시간
        this._mGameTopUIMan.MaxTime = 10f;
        this._mGameTopUIMan.CurrentTime = _mGameTopUIMan.MaxTime;

		this._level = GlobalSetting.getGameLevel (GlobalSetting.SceanLevel.G06);

		// Every branch gives 10 quizzes.
		switch (_level) {
			case 1: _mGameTopUIMan.MaxQuizCount = 10; break;
			case 2: _mGameTopUIMan.MaxQuizCount = 10; break;
			default: _mGameTopUIMan.MaxQuizCount = 10; break;
		}

        this._mGameTopUIMan.CurrentQuizCount = 0;

		// INTRO starts the chain of tween callbacks that ends in PLAY_SETTING.
		SetState(State.INTRO);
    }


	/// <summary> 화면에 UI나 Panel 보여주기 </summary>
	void ShowUI(){
		// Both tweens call their oncomplete methods by name on this object, so those strings must
		// match method names in this class.
		iTween.MoveBy (_panUITop, iTween.Hash (
			"y", -75f, 
			"easeType", iTween.EaseType.linear, 
			"time", 0.6f,
			"oncomplete", "OnCompleteShowUI", "oncompletetarget", this.gameObject
			));

		// The intro message bounces after a 0.5 s delay, then OnCompleteIntroReady changes its
		// text to START.
		iTween.PunchPosition (_panIntroMessage, iTween.Hash (
			"y", 0.5f,
			"easeType", iTween.EaseType.easeInBounce,
			"time", 0.5f,
			"delay", 0.5f,
			"oncomplete", "OnCompleteIntroReady", "oncompletetarget", this.gameObject
			));
	}
  
	/// <summary> 상단 UI 보여줬으니 하단에 대한 설명 UI 보여주기 </summary>
	void OnCompleteShowUI(){
        string howto = GlobalSetting.getGameHowto (GlobalSetting.SceanLevel.G06);
        // The how-to text from GlobalSetting is shown for 2 seconds in a toast.
        this.showChatBox(howto, 2.0f);
		// 원래 위치로 돌림
		this._panUITop.transform.localPosition = new Vector3(
			this._vec3TopUi.x, 
			this._vec3TopUi.y, 
			this._vec3TopUi.z
			);
	}

	void OnCompleteIntroReady(){
		this._textIntroMessage.text = "START";
		// START bounces after 1.5 s, and at 2.0 s the message flies above the screen top; only the
		// fly-away tween calls OnCompleteIntroStart, which builds the first round.
		iTween.PunchPosition (_panIntroMessage, iTween.Hash (
			"y", 0.5f, "x", 0.5f,
			"easeType", iTween.EaseType.easeInBounce,
			"time", 0.5f,
			"delay", 1.5f,
			"oncompletetarget", this.gameObject
			));
		iTween.MoveTo (_panIntroMessage, iTween.Hash (
			"y", Screen.height+100,
			"easeType", iTween.EaseType.easeInBack,
			"time", 0.5f,
			"delay", 2.0f,
			"oncomplete", "OnCompleteIntroStart", "oncompletetarget", this.gameObject
			));
	}

	void OnCompleteIntroStart(){
		SetState(State.PLAY_SETTING);
	}


	void SetLevel() {
		// The level rises only if the last quiz was answered with no wrong press; the first call
		// and timeouts skip it. Level 1 example: a correct answer makes _step 2, _rangeMax 10 +
		// 4*2 = 18 and _objectCount 4, and the next one makes _step 3, _rangeMax 18 + 12 = 30 and
		// _objectCount 5.
		if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0) {
			_step++;
			this._rangeMin = 0;
            this._rangeMax += (3+_level) * _step;
			_objectCount++;
			if (_objectCount > _objectCountMax) {
				_objectCount = _objectCountMax;
			}
		}

        // The round state is reset only after the level check, because that check reads the
        // previous quiz's counters.
        _calcurationResult = 0;
        _slectedIndex = 0;
        this._wrongSelectionPerQuiz = 0;

        for (int K = 0; K < _objBuffer.Count; K++) {
            GameObject _GO = _objBuffer[K] as GameObject;
            if (_GO != null) {
                GameObject.Destroy(_GO);
            }
        }
        _objBuffer.Clear();

		// Both answer texts go back to "?" and both buttons scale back in, since CheckAnswer hid
		// one of them.
		this._textAnswerNumberLeft.text = "?";
		this._textAnswerNumberRight.text = "?";
		this._butAnswerLeft.ShowScale ();
		this._butAnswerRight.ShowScale ();

        // PLAY LEVEL SETTING
        int I = 0;
        while (I < _objectCount) {
            GameObject _OBJ = null;

            bool _placed = false;
            // Random spots are retried until one is farther than the prefab width plus 10 from
            // every placed ball; the y range keeps 150 units clear at the board's top and bottom.
            while (!_placed) {
                // pick positions and numbers

                RectTransform _buttonRT = this._roundObject.GetComponent<RectTransform>();

                float _posX = UnityEngine.Random.Range(_panBoardRT.rect.xMin, _panBoardRT.rect.xMax);
                float _posY = UnityEngine.Random.Range(_panBoardRT.rect.yMin+150, _panBoardRT.rect.yMax-150);
                bool _tooClose = false;

                for (int J = 0; J < _objBuffer.Count; J++) {
                    GameObject _placedObj = _objBuffer[J] as GameObject;
                    float _compareDist = Vector3.Distance(_placedObj.transform.localPosition, new Vector3(_posX, _posY, 0));
                    if (_compareDist <= _buttonRT.rect.width + 10) {
                        _tooClose = true;
                    }
                }

                if (!_tooClose) {
                    _OBJ = GameObject.Instantiate(this._roundObject, new Vector3(_posX, _posY, 0), Quaternion.AngleAxis(0f, Vector3.one)) as GameObject;
                    _OBJ.name = "numberObj_" + I;
                    // The position is set again as a local position after parenting, because
                    // Instantiate took it as a world position.
                    _OBJ.transform.SetParent(_panBoard.transform);
                    _OBJ.transform.localPosition = new Vector3(_posX, _posY, 0);

                    _placed = true;
                }
            }

            I++;
            if (_OBJ != null) {
                int _number = UnityEngine.Random.Range(_rangeMin, _rangeMax);
                if(_number == 0){
                   _number += 1; 
                }
                _calcurationResult += _number;

                ButtonWithText _label = _OBJ.GetComponent<ButtonWithText>();
                _label.buttonText = _number + string.Empty;

				// Only the last ball's grow-in tween calls OnCompleteLevelSetting, and it has the
				// largest delay with the same duration, so PLAY begins once every ball has
				// appeared.
				if (I == _objectCount) {
					iTween.ScaleFrom (_OBJ, iTween.Hash (
                        "x", 0f,
                        "y", 0f,
						"easeType", iTween.EaseType.easeOutExpo,
						"time", 0.5f, "delay", 0.2f * I,
						"oncomplete", "OnCompleteLevelSetting", "oncompletetarget", this.gameObject
					));
				} else {
					iTween.ScaleFrom (_OBJ, iTween.Hash (
                        "x", 0f, 
                        "y", 0f,
						"easeType", iTween.EaseType.easeOutExpo,
						"time", 0.5f, "delay", 0.2f * I,
						"oncompletetarget", this.gameObject
					));
				}
                _objBuffer.Add(_OBJ); // 만들어진 오브젝트를 버퍼에 저장
            }

            // 중앙 상단에 표시될 문제의 숫자를 계산한다
            _suggectingNumber = UnityEngine.Random.Range(_calcurationResult - 3 * _level, _calcurationResult + 3 * _level);
            if(_calcurationResult == _suggectingNumber){
                _suggectingNumber += 1;
            }
            _textSuggectingNumber.text = _suggectingNumber + string.Empty;
        }
    }

    void HideAllBalls(State GOTO_STATE){
        // Switching to PLAY_HOLDTIMER first stops Update's countdown and makes CheckAnswer ignore
        // presses while the balls shrink.
        this.SetState(State.PLAY_HOLDTIMER);
        for (int I = 0; I < _objBuffer.Count; I++) {
            GameObject _OBJ = _objBuffer[I] as GameObject;

            // Only the last ball's tween carries the callback to GOTO_STATE; any other GOTO_STATE
            // shrinks the balls with no callback.
            if (I < _objBuffer.Count - 1) {
                iTween.ScaleTo(_OBJ, iTween.Hash(
                    "x", 0f,
                    "y", 0f,
                    "z", 0f,
                    "easeType", iTween.EaseType.easeOutExpo,
                    "time", 0.5f, "delay", 0.1f + 0.01f * I,
                    "oncompletetarget", this.gameObject
                ));
            }else{
				switch(GOTO_STATE){
				case State.PLAY_SETTING:
					iTween.ScaleTo(_OBJ, iTween.Hash(
						"x", 0f,
						"y", 0f,
						"z", 0f,
						"easeType", iTween.EaseType.easeOutExpo,
						"time", 0.5f, "delay", 0.1f + 0.01f * I,
						"oncomplete", "OnCompleteGoToSetting", "oncompletetarget", this.gameObject
						));
					break;
				case State.RESULT:
					iTween.ScaleTo(_OBJ, iTween.Hash(
						"x", 0f,
						"y", 0f,
						"z", 0f,
						"easeType", iTween.EaseType.easeOutExpo,
						"time", 0.5f, "delay", 0.1f + 0.01f * I,
						"oncomplete", "OnCompleteGoToResult", "oncompletetarget", this.gameObject
						));
					break;
				}
            }
        }
    }

    void OnCompleteLevelSetting() {
        // Each new quiz starts with a full 10 seconds.
        this._mGameTopUIMan.MaxTime = 10f;
        this._mGameTopUIMan.CurrentTime = _mGameTopUIMan.MaxTime;
        this.SetState(State.PLAY);
    }

    void OnCompleteGoToResult(){
        this.SetState(State.RESULT);
    }

    private enum Answer {
        NONE,
		SMALL,
		BIG
	}


    void CheckAnswer(ToggleButton BUTTON, Answer ANSWER) {
        // Presses outside PLAY, such as a second press, one during a transition or one while
        // paused, are ignored.
        if (this._state != State.PLAY) {
            return;
        }

        BUTTON.Animate ();

        // Counted before judging, so SetLevel sees that the quiz was answered.
        _slectedIndex++;
        bool _answerResult = false;

        // Either way the real sum is written on the side that was correct and the other button is
        // hidden. With sum 20 and target 22, SMALL is right and shows 20 on the left; BIG is wrong
        // and also shows 20 on the left.
        switch (ANSWER) {
            case Answer.SMALL:
                if(_calcurationResult < _suggectingNumber){
                    this._textAnswerNumberLeft.text = _calcurationResult + string.Empty;
                    _answerResult = true;
					this._butAnswerRight.HideScale ();
                }else{
                    this._textAnswerNumberRight.text = _calcurationResult + string.Empty;
					this._butAnswerLeft.HideScale ();
                }
                break;
            case Answer.BIG:
                if(_calcurationResult > _suggectingNumber){
                    this._textAnswerNumberRight.text = _calcurationResult + string.Empty;
                    _answerResult = true;
					this._butAnswerLeft.HideScale ();
                }else{
                    this._textAnswerNumberLeft.text = _calcurationResult + string.Empty;
					this._butAnswerRight.HideScale ();
                }
                break;
        }


        if(_answerResult){
            _countAnswerCorrect += 1;

            GameObject _effect = GameObject.Instantiate(
                this._resultCorrectImage, 
                new Vector3(0, 0, 0),
                Quaternion.AngleAxis(0, Vector3.one)
            ) as GameObject;
            _effect.name = "resultO";
            _effect.transform.SetParent(_panBoard.transform);
            _effect.transform.localPosition = new Vector3(0, 0, 0);

            GameEffectManager _effectMan = _effect.GetComponent<GameEffectManager>();
            _effectMan.ShowAndDestroy(0f, 0.5f, 0f);

            // Score falls as time is used and as more balls are shown. With MaxTime 10, 5 seconds
            // used and 4 balls, the score is 10 - 5*4*0.1 = 8. With nearly all 10 seconds used and 8
            // balls it is close to 10 - 8 = 2. Negative results are clamped to zero below.
            float _score = (_mGameTopUIMan.MaxTime - ((_mGameTopUIMan.MaxTime - _mGameTopUIMan.CurrentTime) * _objectCount * 0.1f));
            if(_score < 0.0f){
                _score = 0.0f;
            }

            this._resultScore += _score;
            ShowFloatingScore(this._textSuggectingNumber.transform.localPosition, _score);

        }else{
            _countAnswerWrong += 1;
            // A wrong press marks the quiz as failed, so SetLevel keeps the difficulty.
            _wrongSelectionPerQuiz++;

            GameObject _effect = GameObject.Instantiate(
                this._resultWrongImage, 
                new Vector3(0, 0, 0),
                Quaternion.AngleAxis(0, Vector3.one)
            ) as GameObject;
            _effect.name = "resultX";
            _effect.transform.SetParent(_panBoard.transform);
            _effect.transform.localPosition = new Vector3(0, 0, 0);

            GameEffectManager _effectMan = _effect.GetComponent<GameEffectManager>();
            _effectMan.ShowAndDestroy(0f, 0.5f, 0f);

            // A wrong answer floats +0, since ShowFloatingScore puts "+" before any score that
            // isn't negative.
            ShowFloatingScore(this._textSuggectingNumber.transform.localPosition, 0);
        }
        
        // Answers and timeouts both count toward MaxQuizCount.
        this._mGameTopUIMan.CurrentQuizCount += 1;
        if (this._mGameTopUIMan.CurrentQuizCount >= this._mGameTopUIMan.MaxQuizCount) {
            HideAllBalls(State.RESULT);
        }
        else {
            HideAllBalls(State.PLAY_SETTING);
        }
    }

    void OnCompleteGoToSetting() {
        SetState(State.PLAY_SETTING);
    }


    /// <summary>
    /// Spawns floating score text at POSITION in board space, red for negative scores, otherwise
    /// teal with "+". Format f0 rounds to a whole number, so 7.6 shows as +8.
    /// </summary>
    void ShowFloatingScore(Vector3 POSITION, float SCORE) {
        GameObject floatingScore = GameObject.Instantiate(this._flyingScore, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one)) as GameObject;
        floatingScore.name = "gainedScore_" + SCORE;
        floatingScore.transform.SetParent(_panBoard.transform);
        floatingScore.transform.localPosition = POSITION;

        Text scoreText = floatingScore.GetComponent<Text>();
        if (SCORE < 0) {
            scoreText.text = string.Empty + SCORE.ToString("f0");
            scoreText.color = new Color32(255, 0, 0, 255);
        }
        else {
            scoreText.text = "+" + SCORE.ToString("f0");
            scoreText.color = new Color32(20, 199, 174, 255);
        }

        GameEffectManager gainedFloatingScore = floatingScore.GetComponent<GameEffectManager>();
        gainedFloatingScore.FlyUpAndDestroy(100, 1.5f, 0.0f);
    }


    /// <summary> Qurz마다 체크하는 LIMITED TIME 경과 됐을 때</summary>
    private void TimeOver() {
        // A timeout counts as a wrong answer and, like one, stops the next level rise;
        // HideAllBalls leaves PLAY at once, so Update calls this once per quiz.
        _countAnswerWrong += 1;
        _wrongSelectionPerQuiz++;

        GameObject _effect = GameObject.Instantiate(
            this._resultWrongImage, 
            new Vector3(0, 0, 0),
            Quaternion.AngleAxis(0, Vector3.one)
        ) as GameObject;
        _effect.name = "resultX";
        _effect.transform.SetParent(_panBoard.transform);
        _effect.transform.localPosition = new Vector3(0, 0, 0);

        GameEffectManager _effectMan = _effect.GetComponent<GameEffectManager>();
        // The timeout mark uses different timing arguments from the mark shown for a wrong press.
        _effectMan.ShowAndDestroy(0.5f, 0.2f, 0.5f);


        this._mGameTopUIMan.CurrentQuizCount += 1;
        if (this._mGameTopUIMan.CurrentQuizCount >= this._mGameTopUIMan.MaxQuizCount) {
            HideAllBalls(State.RESULT);
        }
        else {
            HideAllBalls(State.PLAY_SETTING);
        }
    }

    /// <summary> 모든 Qurz를 다 풀었을 때...</summary>
    private void GameOver() {
        string TITLE = "Result";
        // The shown score is rounded with f0, while setGameScore later stores the int-truncated
        // value.
        string RESULT_SCORE =  string.Empty + this._resultScore.ToString("f0");
        string NURON_GAINED =  "+" + _countAnswerCorrect + " Neuron";
        string CNT_CORRECT = ":" + _countAnswerCorrect.ToString("f0");
        string CNT_WRONG = ":" + _countAnswerWrong.ToString("f0");

        showResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
    }


    #region UPDATE PROCESS

    void Update(){
        // Only PLAY changes anything, so the timer stands still in every other state, PAUSE and
        // PLAY_HOLDTIMER included.
        switch (this._state) {
            case State.INTRO: break;
            case State.READY: break;
            case State.START: break;
            case State.PLAY_SETTING: break;
            case State.PLAY:
                this._mGameTopUIMan.CurrentTime -= Time.deltaTime;
                if (this._mGameTopUIMan.CurrentTime <= 0) {
                    TimeOver();
                }
                break;
            case State.PAUSE: break;
            case State.RESULT: break;
        }
    }

    #endregion


	#region STATE UPDATED

	/// <summary> 게임 상태 </summary>
	private enum State {
		INTRO, READY, START, PLAY_SETTING, PLAY, PLAY_HOLDTIMER, PAUSE, RESUME, RESULT, GOTOMAIN
	}

	/// <summary> SET STATE </summary>
	private void SetState(State ST) {
        // Entry actions run before _state is assigned, so during them _state still holds the
        // previous state; RESULT relies on this to run only once.
        switch (ST) {
			case State.INTRO: this.ShowUI(); break;
			case State.READY: break;
			case State.START: break;
			case State.PLAY_SETTING: this.SetLevel(); break;
			case State.PLAY: break;
			case State.PAUSE: 
				iTween.Pause (_panBoard, true);
				_butPause.Animate();
				ShowPausePanel (); 
				break;
			case State.RESUME: 
				iTween.Resume (_panBoard, true);
				break;
			case State.RESULT :
                // The result window is shown and the score saved once, whatever the score; a
                // second RESULT call finds _state already at RESULT.
                if(this._state != State.RESULT){
                    this.GameOver ();

                    // 점수, 뉴런, 맞는 퀴즈 갯수
                    GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G06, (int)this._resultScore, this._countAnswerCorrect);
                    this._resultScore = 0.0f;
                }
				break;
			case State.GOTOMAIN :
				// For an enum, GetHashCode returns its underlying value, which is used here as the
				// scene build index.
				SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
				break;
        }
		// The previous state is saved on every call, so after PAUSE it holds the state that pause
		// interrupted.
		this._stateBackup = this._state;
		this._state = ST;
	}

	#endregion

	#region CREATE PREFAB

	/// <summary> prefab을 생성해서 text를 설정한다 </summary>
	/// <param name="MESSAGE"> 보여줄 텍스트 </param>
	/// <param name="TIME"> 보여줄 시간 </param>
	public void showChatBox(string MESSAGE, float TIME){
		GameObject _GO_TOAST = GameObject.Instantiate(
			this._chatBox, 
			new Vector3(0, 0, 0), 
			Quaternion.AngleAxis(0, Vector3.zero)
		) as GameObject;
		_GO_TOAST.transform.SetParent(this._panBoard.gameObject.transform);
		_GO_TOAST.transform.localScale = Vector3.one;
		// The toast sits near the bottom of the board at normal scale.
		_GO_TOAST.transform.localPosition = new Vector3(0, -290, 0);
		_GO_TOAST.transform.name = "Toast";
		
		ChatBoxManager _CHAT_BOX_MAN = _GO_TOAST.GetComponent<ChatBoxManager>();
		_CHAT_BOX_MAN.SetChatBox(MESSAGE, TIME);
	}

	/// <summary> prefab을 생성해서 text를 설정한다 </summary>
    /// <param name="TITLE"> 결과창 제목</param>
    /// <param name="RESULT_SCORE"> 획득 점수</param>
    /// <param name="NURON_GAINED"> 획득 뉴런</param>
    /// <param name="CNT_CORRECT"> 맞춘 문제 수</param>
    /// <param name="CNT_WRONG"> 실패한 문제 수</param>
	public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG){
		GameObject _GO_RESULT = GameObject.Instantiate(
			this._mGameResultWindow, 
			new Vector3(0, 0, 0), 
			Quaternion.AngleAxis(0, Vector3.zero)
		) as GameObject;
		_GO_RESULT.transform.SetParent(this._panBoard.gameObject.transform);
		_GO_RESULT.transform.localScale = Vector3.one;
		_GO_RESULT.transform.localPosition = Vector3.zero;
		_GO_RESULT.transform.name = "Result Window";
        
		MGameResultWindowUIManager _RESULT_WINDOW_MAN = _GO_RESULT.GetComponent<MGameResultWindowUIManager>();
        _RESULT_WINDOW_MAN.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
		// Closing the result window returns to the main scene.
		_RESULT_WINDOW_MAN._butClose.onClick.AddListener (() => {
			this.SetState(State.GOTOMAIN);
		});
	}
    

	/// <summary> prefab을 생성해서 게임 일시정지 UI를 설정한다 </summary>
	private void ShowPausePanel(){
		GameObject _GO_PAUSE = GameObject.Instantiate(
			this._mGamePausePanel, 
			new Vector3(0, 0, 0), 
			Quaternion.AngleAxis(0, Vector3.zero)
		) as GameObject;
		// The pause panel goes under the main canvas rather than the board.
		_GO_PAUSE.transform.SetParent(this._canvasMain.transform);
		_GO_PAUSE.transform.localScale = Vector3.one;
		_GO_PAUSE.transform.localPosition = Vector3.zero;
		_GO_PAUSE.transform.name = "Pause panel";

		MGamePausePanelManager _PAUSE_PANEL_MAN = _GO_PAUSE.GetComponent<MGamePausePanelManager> ();
		// STOP 버튼
		_PAUSE_PANEL_MAN._butStop.onClick.AddListener (() => {
            SetState(State.GOTOMAIN);
		});
		// RESUME 버튼
		_PAUSE_PANEL_MAN._butResume.onClick.AddListener (() => {
			iTween.Resume (_panBoard, true);
			// Resume restores the state saved by the SetState(PAUSE) call without running its
			// entry action again, so an intro or a quiz being built goes on where it was paused.
			this._state = this._stateBackup;
		});

	}


	#endregion

}
