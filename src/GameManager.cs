using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Base of the question-by-question mini games (G01, G02, G03, G04, G09, G10, G11, G12). The game is
/// played against the clock shown on the top bar: StartGame opens the stage and asks the first
/// question, the subclass sets _state to IDLE once a question is ready and reports answers through
/// IsCorrect, and when the time is up the result window shows and the score is saved.
/// Each subclass is named after its scene (G02GameManager plays GlobalSetting.SceanLevel.G02),
/// which gives the level it is played at and the game the score is saved for.
/// </summary>
public abstract class GameManager : MonoBehaviour {
	/// <summary>
	/// READY until a question is ready (the subclasses then set IDLE), ANSWERED from an answer to
	/// the next question, PAUSE while the pause panel is open, RESULT once the time is up. Answers
	/// are judged only in IDLE.
	/// </summary>
	public enum STATE {
		READY,
		IDLE,
		ANSWERED,
		PAUSE,
		RESULT
	}

	#region Inspector Variables
	// Holds the result window, the pause panel and the O / X marks.
	public GameObject _canvasMain;
	// Carries the MGameTopUIManager that shows the time left and the right / answered count.
	public GameObject _panUITop;
	public ToggleButton _butPause;
	public GameObject _mGameResultWindow;
	public GameObject _mGamePausePanel;
	public GameObject _resultCorrectImage;
	public GameObject _resultWrongImage;
	// Seconds the game lasts.
	public float _playTime = 60f;
	#endregion

	public STATE _state = STATE.READY;
	protected int _gameLevel;

	protected int _countAnswerCorrect;
	protected int _countAnswerWrong;
	protected int _resultScore;

	// Points for a right answer; a wrong one scores nothing.
	protected const int SCORE_CORRECT = 10;
	// Pause between an answer's mark and the next question. It must be longer than the 0.2 s G03
	// waits before hiding a matched pair, or the next question's reset would be undone.
	private const float NEXT_QUESTION_DELAY = 0.5f;

	private MGameTopUIManager _mGameTopUIMan;
	private GlobalSetting.SceanLevel _sceanLevel;
	private STATE _stateBackup;
	private float _timeLeft;
	private bool _isPlaying = false;
	private bool _isPaused = false;
	private bool _isGameOver = false;

	#region MonoBehaviour Functions
	protected virtual void Start() {
		_sceanLevel = (GlobalSetting.SceanLevel)System.Enum.Parse(typeof(GlobalSetting.SceanLevel), GetType().Name.Substring(0, 3));

		if (_panUITop != null) {
			_mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
		}

		if (_butPause != null) {
			_butPause.onClick.AddListener(() => {
				Pause();
			});
		}

		// getGameLevel gives 1 to 3; the subclasses switch on 0 to 2.
		StartGame(GlobalSetting.getGameLevel(_sceanLevel) - 1);
	}

	protected virtual void Update() {
		// A question made ready by a delayed call while paused or after the end is held back: it
		// becomes the state to resume to, or is dropped.
		if (_isGameOver) {
			_state = STATE.RESULT;
			return;
		}
		if (_isPaused) {
			if (_state != STATE.PAUSE) {
				_stateBackup = _state;
				_state = STATE.PAUSE;
			}
			return;
		}
		if (!_isPlaying) {
			return;
		}

		SetTimeLeft(_timeLeft - Time.deltaTime);
		if (_timeLeft <= 0f) {
			TimeOver();
		}
	}
	#endregion

	#region Game Flow
	/// <summary>
	/// Sets _gameLevel first (OpenStage of G03, G04, G09 and G10 reads the field), resets the
	/// counts and the clock, then opens the stage and asks the first question.
	/// </summary>
	public virtual void StartGame(int gameLevel) {
		_gameLevel = gameLevel;

		_countAnswerCorrect = 0;
		_countAnswerWrong = 0;
		_resultScore = 0;
		_isPaused = false;
		_isGameOver = false;

		if (_mGameTopUIMan != null) {
			_mGameTopUIMan.MaxTime = _playTime;
		}
		SetTimeLeft(_playTime);
		UpdateQuizCount();

		OpenStage(_gameLevel);
		GenerateQuestion();

		_isPlaying = true;
	}

	protected abstract void OpenStage(int gameLevel);
	protected abstract void CloseState();
	protected abstract void GenerateQuestion();

	/// <summary>
	/// Called once an answer is counted, before the next question is asked.
	/// </summary>
	protected virtual void DidAnswered(bool isCorrect) {
	}

	/// <summary>
	/// Judges an answer: ignored unless a question is waiting (IDLE). Counts it, scores a right
	/// one, shows the O or X mark, and asks the next question after a short pause.
	/// </summary>
	protected void IsCorrect(bool isCorrect) {
		if (_state != STATE.IDLE || _isPaused || _isGameOver) {
			return;
		}

		_state = STATE.ANSWERED;

		if (isCorrect) {
			_countAnswerCorrect++;
			_resultScore += SCORE_CORRECT;
			ShowResultMark(_resultCorrectImage, "resultO");
		} else {
			_countAnswerWrong++;
			ShowResultMark(_resultWrongImage, "resultX");
		}
		UpdateQuizCount();

		DidAnswered(isCorrect);

		StartCoroutine(NextQuestion());
	}

	IEnumerator NextQuestion() {
		yield return new WaitForSeconds(NEXT_QUESTION_DELAY);

		while (_isPaused) {
			yield return null;
		}

		if (!_isGameOver) {
			GenerateQuestion();
		}
	}

	/// <summary>
	/// The time is up: the stage closes, the score is saved (with the right answers as neurons) and
	/// the result window shows; its close button goes back to MAIN.
	/// </summary>
	void TimeOver() {
		_isPlaying = false;
		_isGameOver = true;
		_state = STATE.RESULT;
		SetTimeLeft(0f);

		CloseState();

		GlobalSetting.setGameScore(_sceanLevel, _resultScore, _countAnswerCorrect);

		string TITLE = "Result";
		string RESULT_SCORE = string.Empty + _resultScore;
		string NURON_GAINED = "+" + _countAnswerCorrect + " Neuron";
		string CNT_CORRECT = ":" + _countAnswerCorrect;
		string CNT_WRONG = ":" + _countAnswerWrong;

		showResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
	}

	void Pause() {
		if (_isPaused || _isGameOver) {
			return;
		}

		_isPaused = true;
		_stateBackup = _state;
		_state = STATE.PAUSE;

		_butPause.Animate();
		ShowPausePanel();
	}

	void Resume() {
		if (!_isPaused) {
			return;
		}

		_isPaused = false;
		_state = _stateBackup;
	}

	void GotoMain() {
		SceneManager.LoadScene((int)GlobalSetting.SceanLevel.MAIN);
	}
	#endregion

	#region UI
	// The clock runs here; the top bar shows it.
	void SetTimeLeft(float timeLeft) {
		_timeLeft = timeLeft;
		if (_mGameTopUIMan != null) {
			_mGameTopUIMan.CurrentTime = timeLeft;
		}
	}

	// The top bar counts right answers out of answers given.
	void UpdateQuizCount() {
		if (_mGameTopUIMan != null) {
			_mGameTopUIMan.CurrentQuizCount = _countAnswerCorrect;
			_mGameTopUIMan.MaxQuizCount = _countAnswerCorrect + _countAnswerWrong;
		}
	}

	GameObject AddToCanvas(GameObject PREFAB, string NAME) {
		GameObject GO = (GameObject)Instantiate(PREFAB, Vector3.zero, Quaternion.identity);
		if (_canvasMain != null) {
			GO.transform.SetParent(_canvasMain.transform);
		}
		GO.transform.localScale = Vector3.one;
		GO.transform.localPosition = Vector3.zero;
		GO.name = NAME;
		return GO;
	}

	void ShowResultMark(GameObject PREFAB, string NAME) {
		if (PREFAB == null) {
			return;
		}

		GameObject MARK = AddToCanvas(PREFAB, NAME);
		GameEffectManager fx = MARK.GetComponent<GameEffectManager>();
		if (fx != null) {
			fx.ShowAndDestroy(0f, 0.5f, 0f);
		}
	}

	void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG) {
		GameObject resultWindow = AddToCanvas(_mGameResultWindow, "Result Window");

		MGameResultWindowUIManager resultWindowMan = resultWindow.GetComponent<MGameResultWindowUIManager>();
		resultWindowMan.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
		resultWindowMan._butClose.onClick.AddListener(() => {
			GotoMain();
		});
	}

	void ShowPausePanel() {
		GameObject pausePanel = AddToCanvas(_mGamePausePanel, "Pause panel");

		MGamePausePanelManager pausePanelMan = pausePanel.GetComponent<MGamePausePanelManager>();
		pausePanelMan._butStop.onClick.AddListener(() => {
			GotoMain();
		});
		pausePanelMan._butResume.onClick.AddListener(() => {
			Resume();
		});
	}
	#endregion
}
