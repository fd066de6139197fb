/*
 * Runs one timed ball-picking round game on a UI board. An intro animation plays first; then each
 * round spawns target balls, and a demo phase spawns a stream of extra coloured balls. After that
 * a countdown runs while CheckAnswer receives picks. Control moves between SetState, which runs
 * each state's entry action, and Update, which advances the timers for PLAY_DEMO and PLAY. iTween
 * callbacks, named by string on this object, chain each animation into the next state. Three
 * ArrayLists hold the current round's balls and are emptied by SetLevel. _resultScore builds up
 * over the rounds and is saved once when RESULT is entered.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;

public class G15MManager_temp : MonoBehaviour {
	#region Variables
	public GameObject _chatBox;
	public GameObject _panUITop;
	public GameObject _panBoard;
	public GameObject _panResult;
	public GameObject _panPause;
	public ToggleButton _butResultOk;
	public Text _textResultScore;
	public ToggleButton _butPause;
	public ToggleButton _butPauseStop;
	public ToggleButton _butPauseResume;
	/// <summary>
	/// Top bar component holding the timer and quiz counters; CurrentTime counts up during the demo
	/// and down during play.
	/// </summary>
	MGameTopUIManager _mGameTopUIMan;

	public GameObject _flyingScore; 
	public GameObject _resultCorrectImage;
	public GameObject _resultWrongImage;

	public GameObject _panIntroMessage;
	public Text _textIntroMessage;

	public GameObject _ballObject;
	RectTransform _panBoardRT;
	/// <summary>
	/// Resting local position of the top bar, read in Start before the bar is lifted 75 units so
	/// ShowUI can slide it back down.
	/// </summary>
	Vector3 _vec3TopUi;
	/// <summary>
	/// State that was current before the most recent SetState call; the resume button restores it.
	/// </summary>
	State _stateBackup;
	State _state;
	float _resultScore;
	/// <summary>
	/// Row index into _ballsPerStep, so the default 1 selects the second row; it also lengthens the
	/// demo phase in Update.
	/// </summary>
	int _level = 1;
	int _step = 1;
	int _objectCount = 1;
	/// <summary>
	/// Column index into _ballsPerStep, advanced by SetLevel after a round with picks and no wrong
	/// pick.
	/// </summary>
	int _quizPerStepCount;
	int _quizPerStepMax = 1;
	/// <summary>
	/// _slectedIndex counts picks in the current round; _wrongSelectionPerQuiz counts its wrong
	/// picks and time-outs, and both are zeroed by SetLevel.
	/// </summary>
	int _correctAnswer;
	int _slectedIndex;
	int _wrongSelectionPerQuiz;
	/// <summary>
	/// Demo-phase timers: seconds since the last extra ball was spawned and seconds since the demo
	/// began.
	/// </summary>
	float _timeToCreateFackBall;
	float _timeForPlayDemo;
	float _timeDefault = 5f;
	/// <summary>
	/// Target ball counts, one row per level and one column per step. For example, at level 1 after
	/// one clean round, _ballsPerStep[1, 1] gives 2 targets.
	/// </summary>
	int[,] _ballsPerStep = new int[,] { { 1, 2, 2, 2, 3, 3, 3, 3, 3, 3 }, { 2, 2, 2, 3, 3, 3, 3, 3, 4, 4 }, { 2, 2, 3, 3, 3, 3, 3, 4, 4, 4 } };
	/// <summary>
	/// Per-round objects: target balls, extra balls made by MakeFackBall, and balls passed to
	/// CheckAnswer as correct.
	/// </summary>
	ArrayList _objBuffer = new ArrayList();
	ArrayList _objBufferFack = new ArrayList();
	ArrayList _objBufferSelected = new ArrayList();
	private enum State {
		INTRO,
		READY,
		START,
		PLAY_SETTING,
		PLAY_DEMO,
		PLAY,
		PLAY_HOLDTIMER,
		PAUSE,
		RESUME,
		RESULT,
		GOTOMAIN
	}
	#endregion

	/// <summary>
	/// Hides the result panel, wires the buttons and lifts the top bar out of view. It then sets
	/// the timer and quiz limits and enters INTRO, which starts the intro animation chain.
	/// </summary>
	void Start() {
		_panResult.SetActive(false);
		_butPause.onClick.AddListener(() => {
			SetState(State.PAUSE);
		});
		_butResultOk.onClick.AddListener(() => {
			SetState(State.GOTOMAIN);
		});
		_butPauseStop.onClick.AddListener(() => {
			SetState(State.GOTOMAIN);
		});
		_butPauseResume.onClick.AddListener(() => {
			_panPause.SetActive(false);
			// The tweens paused with the board run on, and the state saved at the pause comes back
			// without its entry action.
			iTween.Resume(_panBoard, true);
			iTween.Resume(_panIntroMessage, true);
			_state = _stateBackup;
		});

		// Must be read before the offset below, or ShowUI's slide would end 75 units too high.
		_vec3TopUi = _panUITop.transform.localPosition;
		_panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y + 75f,  _vec3TopUi.z);

		_panBoardRT = _panBoard.GetComponent<RectTransform>();

		_mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
		_mGameTopUIMan.MaxTime = 10;
		_mGameTopUIMan.CurrentTime = 10;
		// Every branch sets the same limit of 10.
		switch (_level) {
			case 1:
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
			case 2:
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
			default:
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
		}
		_mGameTopUIMan.CurrentQuizCount = 0;

		SetState(State.INTRO);
	}

	#region Event Comeplete
	/// <summary>
	/// Starts two tweens in parallel: the top bar slides down 75 over 0.6 s, and after 0.5 s the
	/// intro message punches. Their callbacks lead on through OnCompleteIntroReady and
	/// OnCompleteIntroStart to PLAY_SETTING. iTween calls these methods by name, so renaming one
	/// breaks the chain.
	/// </summary>
	void ShowUI() {
		RectTransform RTTopUI = _panUITop.GetComponent<RectTransform>();
		iTween.MoveBy(_panUITop, iTween.Hash("y", -75f, "easeType", iTween.EaseType.linear, "time", 0.6f, "oncomplete", "OnCompleteShowUI", "oncompletetarget", gameObject));
		iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 0.5f, "oncomplete", "OnCompleteIntroReady", "oncompletetarget", gameObject));
	}

	void OnCompleteShowUI() {
		string MSG = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G15);
		showChatBox(MSG,2f);

		// Snaps the bar to its exact resting position, in case the relative MoveBy leaves it
		// slightly off.
		_panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
	}

	void OnCompleteIntroReady() {
		_textIntroMessage.text = "START";
		// The punch has no callback; the MoveTo starting at 2 s carries the message above the
		// screen and moves on to play.
		iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "x", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 1.5f, "oncompletetarget", gameObject));
		iTween.MoveTo(_panIntroMessage, iTween.Hash("y", Screen.height + 100, "easeType", iTween.EaseType.easeInBack, "time", 0.5f, "delay", 2f, "oncomplete", "OnCompleteIntroStart", "oncompletetarget", gameObject));
	}
	void OnCompleteIntroStart(){
		SetState(State.PLAY_SETTING);
	}

	/// <summary>
	/// Entry action of PLAY_SETTING. The timer is zeroed so the demo phase can count up from it.
	/// The step only advances when the round had at least one pick and no wrong one, so a round
	/// that timed out repeats the same ball count.
	/// </summary>
	void SetLevel() {
		_mGameTopUIMan.CurrentTime = 0;
		if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0) {
			_quizPerStepCount = _quizPerStepCount + 1;
			_objectCount = _ballsPerStep[_level, _quizPerStepCount];
		}
		_slectedIndex = 0;
		_wrongSelectionPerQuiz = 0;

		//Delete Prev
		for (int i = 0; i < _objBuffer.Count; i++) {
			GameObject BALL = _objBuffer[i] as GameObject;
			if (BALL != null) {
				Destroy(BALL);
			}
		}
		for (int i = 0; i < _objBufferFack.Count; i++) {
			GameObject BALL = _objBufferFack[i] as GameObject;
			if (BALL != null) {
				Destroy(BALL);
			}
		}
		for (int i = 0; i < _objBufferSelected.Count; i++) {
			GameObject BALL = _objBufferSelected[i] as GameObject;
			if (BALL != null) {
				Destroy(BALL);
			}
		}
		_objBuffer.Clear();
		_objBufferSelected.Clear();
		_objBufferFack.Clear();

		int CNT = 0;
		RectTransform RT = _ballObject.GetComponent<RectTransform>();

		// Spawns _objectCount targets at random points kept 50 units inside each board edge, at z
		// 270.
		while (CNT < _objectCount) {
			GameObject BALL = null;
			bool CANCREATE = false;
			while (CANCREATE == false) {
				float X = UnityEngine.Random.Range(_panBoardRT.rect.xMin + 50, _panBoardRT.rect.xMax - 50);
				float Y = UnityEngine.Random.Range(_panBoardRT.rect.yMin + 50, _panBoardRT.rect.yMax - 50);
				bool HITOBBJECT = false;
				if (!HITOBBJECT) {
					BALL = (GameObject)Instantiate(_ballObject, new Vector3(X, Y), Quaternion.AngleAxis(0, Vector3.one));
					BALL.name = "roundObj_" + CNT;
					BALL.transform.SetParent(_panBoard.transform);
					BALL.transform.localPosition = new Vector3(X, Y, 270);
					CANCREATE = true;
				}
			}
			CNT++;
			if (BALL != null) {
				// Only the last ball gets the longer 1.5 s grow-in and a callback, so
				// OnCompleteLevelSetting moves to PLAY_DEMO once, after every ball has finished
				// growing.
				if (CNT == _objectCount) {
					iTween.ScaleFrom(BALL, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 1.5f, "delay", 0.5f, "oncomplete", "OnCompleteLevelSetting", "oncompletetarget", gameObject));
				} else {
					iTween.ScaleFrom(BALL, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f, "delay", 0.5f, "oncompletetarget", gameObject));
				}

				_objBuffer.Add(BALL);
			}
		}
	}

	/// <summary>
	/// Spawns one extra ball near the board's horizontal centre, 148 units below its top, at a z of
	/// 270 plus a random offset from -10 to 9. It is coloured blue or red at once (51 of the 100
	/// draws give blue), and it grows in after 1.5 s.
	/// </summary>
	void MakeFackBall() {
		int CNT = 0;
		RectTransform RT = _ballObject.GetComponent<RectTransform>();
		GameObject BALL = null;
		float X = UnityEngine.Random.Range(-5,5);
		float Y = _panBoardRT.rect.yMax - 148;
		float RAND = UnityEngine.Random.Range(-10, 10);
		BALL = (GameObject)Instantiate(_ballObject, new Vector3(X, Y), Quaternion.AngleAxis(0, Vector3.one));
		BALL.name = "roundObj_" + CNT;
		BALL.transform.SetParent(_panBoard.transform);
		BALL.transform.localPosition = new Vector3(X, Y, 270 + RAND);
		if (UnityEngine.Random.Range(0, 100) <= 50) {
			iTween.ColorTo(BALL, iTween.Hash("color", Color.blue, "easeType", iTween.EaseType.easeOutExpo, "time", 0f, "delay", 0f, "oncompletetarget", gameObject));
		} else {
			iTween.ColorTo(BALL, iTween.Hash("color", Color.red, "easeType", iTween.EaseType.easeOutExpo, "time", 0f, "delay", 0f, "oncompletetarget", gameObject));
		}
		iTween.ScaleFrom(BALL, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f, "delay", 1.5f, "oncompletetarget", gameObject));
		_objBufferFack.Add(BALL);
	}

	void StopAllBalls() {
	}
	/// <summary>
	/// Entering PLAY_HOLDTIMER first stops Update's countdown and makes CheckAnswer ignore picks
	/// while the balls shrink. The delays step 0.01 s per index. Only the last target's tween
	/// carries the callback to the next state, so with no targets the state stays at
	/// PLAY_HOLDTIMER.
	/// </summary>
	void HideAllBalls(State GOTO_STATE) {
		SetState(State.PLAY_HOLDTIMER);
		for (int i = 0; i < _objBufferFack.Count; i++) {
			GameObject BALL = _objBufferFack[i] as GameObject;
			iTween.ScaleTo(BALL, iTween.Hash("x", 0f, "y", 0f, "z", 0f,"easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncompletetarget", gameObject));
		}
		for (int i = 0; i < _objBuffer.Count; i++) {
			GameObject BALL = _objBuffer[i] as GameObject;
			if (i < _objBuffer.Count - 1) {
				iTween.ScaleTo(BALL, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncompletetarget", gameObject));
			} else {
				switch (GOTO_STATE) {
					case State.PLAY_SETTING: {
						iTween.ScaleTo(BALL, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncomplete", "OnCompleteGoToSetting", "oncompletetarget", gameObject));
						break;
					}
					case State.RESULT: {
						iTween.ScaleTo(BALL, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncomplete", "OnCompleteGoToResult", "oncompletetarget", gameObject));
						break;
					}
				}
			}
		}
	}

	void OnCompleteLevelSetting() {
		for (int i = 0; i < _objBuffer.Count; i++) {
			GameObject BALL = _objBuffer[i] as GameObject;
		}
		SetState(State.PLAY_DEMO);
	}

	void OnCompleteBlockSelected() {
		SetState(State.PLAY);
	}

	/// <summary>
	/// Any pick outside PLAY is ignored. A correct pick turns the ball green and scores. When every
	/// target has been picked, the correct image is shown.
	/// </summary>
	void CheckAnswer(GameObject GO, bool ISANSWER) {
		if (_state != State.PLAY) {
			return;
		}
		ToggleButton TB = GO.GetComponent<ToggleButton>();
		TB.Animate();
		_slectedIndex = _slectedIndex + 1;
		if (ISANSWER) {
			_objBufferSelected.Add(GO);
			TB.Pressed(new Color(0, 255, 0, 255));
			if (_objBuffer.Count == _objBufferSelected.Count) {
				GameObject RESULT_O = (GameObject)Instantiate(_resultCorrectImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
				RESULT_O.name = "resultO";
				RESULT_O.transform.SetParent(_panBoard.transform);
				RESULT_O.transform.localPosition = new Vector3(0, 0, 0);
				GameEffect3DManager GE = RESULT_O.GetComponent<GameEffect3DManager>();
				GE.ShowAndDestroy(0f, 0.5f, 0f);
			}
			// Score = MaxTime - time used * targets * 0.1. For example, 10 - 8 * 3 * 0.1 = 7.6.
			// It is clamped at 0.
			float POINT = _mGameTopUIMan.MaxTime - ((_mGameTopUIMan.MaxTime - _mGameTopUIMan.CurrentTime) * _objectCount * 0.1f);
			if (POINT < 0) {
				POINT = 0;
			}
			_resultScore = _resultScore + POINT;
			ShowFloatingScore(_panBoard.transform.localPosition, POINT);
		} else {
			_wrongSelectionPerQuiz = _wrongSelectionPerQuiz + 1;
			GameObject RESULT_X = (GameObject)Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
			RESULT_X.name = "resultX";
			RESULT_X.transform.SetParent(_panBoard.transform);
			RESULT_X.transform.localPosition = new Vector3(0, 0, 0);
			GameEffect3DManager GE = RESULT_X.GetComponent<GameEffect3DManager>();
			GE.ShowAndDestroy(0f, 0.5f, 0f);
			ShowFloatingScore(_panBoard.transform.localPosition, 0);
		}

		// The counter rises once per pick, right or wrong, so the limit of 10 caps picks over the
		// whole game. At the cap, RESULT follows only once every target of this round is picked.
		_mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
		if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
			if (_objBuffer.Count == _objBufferSelected.Count) {
				HideAllBalls(State.RESULT);
			}
		} else if (_objBuffer.Count == _objBufferSelected.Count || _wrongSelectionPerQuiz >= 1) {
			// Marks every target before hiding, so after a wrong pick the player sees where the
			// targets were.
			for (int i = 0; i < _objBuffer.Count; i++) {
				GameObject BALL = _objBuffer[i] as GameObject;
				ToggleButton BALL_TB = BALL.GetComponent<ToggleButton>();
				BALL_TB.Animate();
				BALL_TB.Pressed(new Color(0, 255, 0, 255));
			}
			HideAllBalls(State.PLAY_SETTING);
		}
	}
	/// <summary>
	/// MaxTime returns to 10; CurrentTime is zeroed again by SetLevel straight after.
	/// </summary>
	void OnCompleteGoToSetting() {
		_mGameTopUIMan.MaxTime = 10;
		_mGameTopUIMan.CurrentTime = 10;
		SetState(State.PLAY_SETTING);
	}
	void OnCompleteGoToResult() {
		SetState(State.RESULT);
	}
	#endregion

	/// <summary>
	/// The "f0" format rounds to a whole number, so 7.6 shows as "+8" in teal; a negative score
	/// keeps its own minus sign and shows red.
	/// </summary>
	void ShowFloatingScore(Vector3 V3, float SCORE) {
		GameObject EFFECT_SCORE = (GameObject)Instantiate(_flyingScore, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
		EFFECT_SCORE.name = "gainedScore_" + SCORE;
		EFFECT_SCORE.transform.SetParent(_panBoard.transform);
		EFFECT_SCORE.transform.localPosition = V3;
		Text text = EFFECT_SCORE.GetComponent<Text>();
		if (SCORE < 0) {
			text.text = string.Empty + SCORE.ToString("f0");
			text.color = new Color32(255, 0, 0, 255);
		} else {
			text.text = "+" + SCORE.ToString("f0");
			text.color = new Color32(20, 199, 174, 255);
		}
		GameEffectManager GE = EFFECT_SCORE.GetComponent<GameEffectManager>();
		GE.FlyUpAndDestroy(100, 1.5f, 0f);
	}

	/// <summary>
	/// Called by Update when the countdown reaches 0. It counts as a wrong pick and a used quiz.
	/// HideAllBalls leaves PLAY, so Update doesn't call it again on the next frame.
	/// </summary>
	void TimeOver() {
		_wrongSelectionPerQuiz = _wrongSelectionPerQuiz + 1;
		GameObject RESULT_X = (GameObject)Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
		RESULT_X.name = "resultX";
		RESULT_X.transform.SetParent(_panBoard.transform);
		RESULT_X.transform.localPosition = new Vector3(0, 0, 0);
		GameEffectManager GE = RESULT_X.GetComponent<GameEffectManager>();
		GE.ShowAndDestroy(0.5f, 0.2f, 0.5f);

		_mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
		if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
			HideAllBalls(State.RESULT);
		} else {
			HideAllBalls(State.PLAY_SETTING);
		}

	}
	#region Game State function
	/// <summary>
	/// Shows the result panel with a spring scale-in and the total score rounded to a whole number.
	/// </summary>
	void GameOver() {
		_panResult.SetActive(true);
		iTween.ScaleFrom(_panResult, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.spring, "time", 0.5f, "delay", 0, "oncompletetarget", gameObject));
		_textResultScore.text = string.Empty + _resultScore.ToString("f0");
	}
	#endregion

	/// <summary>
	/// Worked example with _timeDefault 5 and _level 1: extra balls spawn while the demo time is
	/// under 6 s, one each time the gap passes 0.1 s, and PLAY starts after 8 s. Because SetLevel
	/// zeroed CurrentTime, the play countdown starts from the roughly 8 s the demo counted up.
	/// </summary>
	void Update() {
		switch (_state) {
			case State.INTRO: {
				break;
			}
			case State.READY: {
				break;
			}
			case State.START: {
				break;
			}
			case State.PLAY_SETTING: {
				break;
			}
			case State.PLAY_DEMO: {
				_mGameTopUIMan.CurrentTime += Time.deltaTime;

				if (_timeForPlayDemo > _timeDefault + 2 + _level) {
					StopAllBalls();
					SetState(State.PLAY);
				} else if (_timeForPlayDemo < _timeDefault + _level && _timeToCreateFackBall > 0.1f) {
					MakeFackBall();
					_timeToCreateFackBall = 0f;
				}
				_timeToCreateFackBall = _timeToCreateFackBall + Time.deltaTime;
				_timeForPlayDemo = _timeForPlayDemo + Time.deltaTime;
				break;
			}
			case State.PLAY: {
				_mGameTopUIMan.CurrentTime -= Time.deltaTime;
				if (_mGameTopUIMan.CurrentTime <= 0f) {
					TimeOver();
				}
				break;
			}
			case State.PAUSE: {
				break;
			}
			case State.RESULT: {
				break;
			}
		}
	}

	/// <summary>
	/// The entry action runs while _state still holds the previous state; the RESULT check and the
	/// saved backup both depend on that order.
	/// </summary>
	void SetState(State ST) {
		switch (ST) {
			case State.INTRO: {
				ShowUI();
				break;
			}
			case State.READY: {
				break;
			}
			case State.START: {
				break;
			}
			case State.PLAY_SETTING: {
				// Reset before SetLevel so each round's demo runs its full length.
				_timeForPlayDemo = 0f;
				SetLevel();
				break;
			}
			case State.PLAY:
			break;
			case State.PAUSE: {
				// Pauses tweens on the board and its children and on the intro message; Update
				// does nothing in PAUSE, so the timers stop too.
				iTween.Pause(_panBoard, true);
				iTween.Pause(_panIntroMessage, true);
				_butPause.Animate();
				_panPause.SetActive(true);
				break;
			}
			case State.RESUME: {
				iTween.Resume(_panBoard, true);
				break;
			}
			case State.RESULT: {
				// Any score, 0 included, shows the result panel and is saved once: a second RESULT
				// entry finds _state already at RESULT.
				if (_state != State.RESULT) {
					GameOver();
					GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G15, (int)_resultScore);
					_resultScore = 0f;
				}
				break;
			}
			case State.GOTOMAIN: {
				// For an enum, GetHashCode gives its underlying value, which is used here as the
				// scene's build index.
				SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
				break;
			}
		}
		_stateBackup = _state;
		_state = ST;
	}
	#region ChatBox show
	/// <summary>
	/// Places a message box under the board at (0, -290). Its scale is reset because SetParent
	/// keeps the world transform. The text and display time are passed to ChatBoxManager.
	/// </summary>
	public void showChatBox(string MESSAGE, float TIME) {
		GameObject CHATBOX = (GameObject)Instantiate(_chatBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
		CHATBOX.transform.SetParent(_panBoard.gameObject.transform);
		CHATBOX.transform.localScale = Vector3.one;
		CHATBOX.transform.localPosition = new Vector3(0, -290, 0);
		CHATBOX.transform.name = "Toast";
		ChatBoxManager CHATBOX_MAN = CHATBOX.GetComponent<ChatBoxManager>();
		CHATBOX_MAN.SetChatBox(MESSAGE, TIME);
	}
	#endregion
}
