/*
 * Runs a round-based memory game on a Unity UI board. A few target balls appear tinted green, turn
 * white, and drift around while decoy balls are added. They then freeze, and the player must tap
 * only the targets. A State field drives the flow: SetState changes it and Update polls it each
 * frame. iTween completion callbacks, named by string (OnCompleteShowUI, OnCompleteLevelSetting,
 * OnCompleteGoToSetting and the like), move the game from one phase to the next. Three lists hold
 * the live targets, the decoys and the targets already picked; SetLevel clears them for each
 * round, CheckAnswer and TimeOver end one, and after MaxQuizCount rounds the result is shown and
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

/// <summary>
/// Public GameObject fields are prefabs or scene objects set in the Inspector. _panBoard is the
/// parent of the balls, icons, toasts and result window, so iTween.Pause on it with children
/// freezes their tweens together.
/// </summary>
public class G08MManager : MonoBehaviour {
  public GameObject _chatBox, _canvasMain;
  public GameObject _panUITop, _panBoard, _mGamePausePanel, _mGameResultWindow;
  /// <summary>
  /// Game totals: a round ending with all targets picked adds one correct, and each decoy tap or
  /// timeout adds one wrong. Both appear in the result window, and the correct count is also the
  /// neuron reward.
  /// </summary>
  int _countAnswerCorrect, _countAnswerWrong;
  public ToggleButton _butPause;
  MGameTopUIManager _mGameTopUIMan;
  public GameObject _flyingScore;
  public GameObject _resultCorrectImage;
  public GameObject _resultWrongImage;
  public GameObject _panIntroMessage;
  public Text _textIntroMessage;

  /// <summary>
  /// Selects the row of _ballsPerStep and lengthens the demo phase by that many seconds. It is read
  /// from GlobalSetting in Start and must be 1 to 3 to index the three rows.
  /// </summary>
  int _level = 1;

  int _step = 1;
  /// <summary>
  /// Target balls per round: row is _level - 1, column is _quizPerStepCount. Column 0 is never read
  /// because the step is raised before indexing. At level 2, one perfect round moves to column 1 (2
  /// targets), and eight reach column 8 (4 targets).
  /// </summary>
  readonly int[,] _ballsPerStep = {
    {1, 2, 2, 2, 3, 3, 3, 3, 3, 3 },
    {2, 2, 2, 3, 3, 3, 3, 3, 4, 4 },
    {2, 2, 3, 3, 3, 3, 3, 4, 4, 4 }
  };

  /// <summary>
  /// How many targets SetLevel places; the first round always uses this initial 1.
  /// </summary>
  int _objectCount = 1;
  int _quizPerStepMax = 1;

  Vector3 _vec3TopUi;
  RectTransform _panBoardRT;

  /// <summary>
  /// Targets of the current round. Its last element carries the shrink callback in HideAllBalls,
  /// and a round is complete when _objBufferSelected reaches the same count.
  /// </summary>
  readonly ArrayList _objBuffer = new ArrayList();
  /// <summary>
  /// Decoy balls spawned during the demo; tapping one counts as wrong.
  /// </summary>
  readonly ArrayList _objBufferFack = new ArrayList();
  readonly ArrayList _objBufferSelected = new ArrayList();

  /// <summary>
  /// Base demo length in seconds. Update adds _level to it as the decoy-spawning window and _level
  /// + 2 as the point where play starts.
  /// </summary>
  float _timeDefault = 5f;

  State _stateBackup;
  /// <summary>
  /// Update polls this each frame. PLAY_HOLDTIMER, PAUSE and RESULT have no per-frame work, so the
  /// timer stops in them, and CheckAnswer ignores taps outside PLAY.
  /// </summary>
  State _state;

  /// <summary>
  /// Sum of per-round scores; reset to 0 right after it is saved on entering RESULT.
  /// </summary>
  float _resultScore;
  /// <summary>
  /// Column into _ballsPerStep, raised only after a round with at least one pick and no wrong pick
  /// or timeout.
  /// </summary>
  int _quizPerStepCount;
  int _correctAnswer;
  /// <summary>
  /// Taps in the current round, targets and decoys alike; reset in SetLevel.
  /// </summary>
  int _slectedIndex;
  /// <summary>
  /// Wrong taps plus timeouts in the current round; any nonzero value ends the round and blocks the
  /// step advance.
  /// </summary>
  int _wrongSelectionPerQuiz;
  /// <summary>
  /// Seconds since the last decoy spawned; it is not reset between rounds, only after MakeFackBall.
  /// </summary>
  float _timeToCreateFackBall;
  /// <summary>
  /// Seconds spent in the current demo phase; reset on entering PLAY_SETTING.
  /// </summary>
  float _timeForPlayDemo;

  public GameObject _ballObject;

  /// <summary>
  /// Shows a toast near the bottom of the board, at y -290 in board space, and hands ChatBoxManager
  /// the message and the time value.
  /// </summary>
  public void showChatBox(string MESSAGE, float TIME) {
    var obj = (GameObject)
    Instantiate(_chatBox, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
    obj.transform.SetParent(_panBoard.gameObject.transform);
    obj.transform.localScale = Vector3.one; // Get weird scale  when adding a parent
    obj.transform.localPosition = new Vector3(0, -290, 0);
    obj.transform.name = "Toast";
    ChatBoxManager chatBoxManager = obj.GetComponent<ChatBoxManager>();
    chatBoxManager.SetChatBox(MESSAGE, TIME);
  }

  /// <summary>
  /// Builds the result window under the board from preformatted strings; its close button leaves
  /// the scene through GOTOMAIN.
  /// </summary>
  public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG) {
    var obj = (GameObject)Instantiate(_mGameResultWindow, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
    obj.transform.SetParent(_panBoard.gameObject.transform);
    obj.transform.localScale = Vector3.one; // Get weird scale  when adding a parent
    obj.transform.localPosition = Vector3.zero;
    obj.transform.name = "Result Window";

    MGameResultWindowUIManager resultWindowManager = obj.GetComponent<MGameResultWindowUIManager>();
    resultWindowManager.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
    resultWindowManager._butClose.onClick.AddListener(() => {
      SetState(State.GOTOMAIN);
    });
  }

  /// <summary>
  /// Opens the pause overlay on the main canvas rather than the board. Stop leaves to the main
  /// scene; Resume restarts the board tweens and assigns _state straight from _stateBackup.
  /// </summary>
  void ShowPausePanel() {
    var obj = (GameObject)
      Instantiate(_mGamePausePanel, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.zero));
    obj.transform.SetParent(_canvasMain.transform);
    obj.transform.localScale = Vector3.one; // Get weird scale  when adding a parent
    obj.transform.localPosition = Vector3.zero;
    obj.transform.name = "Pause panel";

    //pausePanelManager
    MGamePausePanelManager pausePanelManager = obj.GetComponent<MGamePausePanelManager>();
    pausePanelManager._butStop.onClick.AddListener(() => {
      SetState(State.GOTOMAIN);
    });
    pausePanelManager._butResume.onClick.AddListener(() => {
      iTween.Resume(_panBoard, true);
      _state = _stateBackup;
    });
  }

  /// <summary>
  /// Hooks the pause button and lifts the top bar 75 units above its layout position so ShowUI can
  /// slide it back in. It caches the board rect used for ball placement and sets a 10 second timer
  /// and 10 rounds for every level before starting the intro.
  /// </summary>
  void Start() {
    _butPause.onClick.AddListener(() => {
      SetState(State.PAUSE);
    });
    _vec3TopUi = _panUITop.transform.localPosition;
    _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y + 75, _vec3TopUi.z);
    _panBoardRT = _panBoard.GetComponent<RectTransform>();
    _mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
    _mGameTopUIMan.MaxTime = 10f;
    _mGameTopUIMan.CurrentTime = 10f;
    _level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G08); // Play 레벨
    switch (_level) {
      case 1: _mGameTopUIMan.MaxQuizCount = 10; break;
      case 2: _mGameTopUIMan.MaxQuizCount = 10; break;
      default: _mGameTopUIMan.MaxQuizCount = 10; break;
    }

    _mGameTopUIMan.CurrentQuizCount = 0;

    SetState(State.INTRO);
  }

  /// <summary>
  /// The top bar slides down 75 units in 0.6 s; after 0.5 s the intro message bounces. Each tween's
  /// completion calls back into this object by method name.
  /// </summary>
  void ShowUI() {
    var rt = _panUITop.GetComponent<RectTransform>();
    iTween.MoveBy(_panUITop, iTween.Hash("y", -75, "easeType", iTween.EaseType.easeOutExpo, "time", 0.6f, "oncomplete", "OnCompleteShowUI", "oncompletetarget", gameObject));
    iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "easeType", iTween.EaseType.spring, "time", 0.5f, "delay", 0.5f,
      "oncomplete", "OnCompleteIntroReady", "oncompletetarget", gameObject));
  }

  /// <summary>
  /// Shows the how-to text with a time of 2 and snaps the top bar exactly to the position saved in
  /// Start.
  /// </summary>
  void OnCompleteShowUI() {
    var msg = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G08); // Play 레벨
    showChatBox(msg, 2f);
    _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
  }

  /// <summary>
  /// Changes the intro text to START and bounces it again after 1.5 s. At 2 s it moves the message
  /// above the screen, and that move's completion begins the first round.
  /// </summary>
  void OnCompleteIntroReady() {
    _textIntroMessage.text = "START";
    iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "x", 0.5f, "easeType", iTween.EaseType.spring, "time", 0.5f, "delay", 1.5f, "oncompletetarget", gameObject));
    iTween.MoveTo(_panIntroMessage, iTween.Hash("y", Screen.height + 100, "easeType", iTween.EaseType.easeInQuart, "time", 0.5f, "delay", 2f, "oncomplete", "OnCompleteIntroStart", "oncompletetarget", gameObject));
  }

  void OnCompleteIntroStart() {
    SetState(State.PLAY_SETTING);
  }

  /// <summary>
  /// Prepares a round: stops the timer, advances the step if the previous round was perfect and
  /// destroys every ball from that round. It then places _objectCount new targets, which grow in;
  /// the others finish after 1 s, and the last one's callback fires after 0.5 + 1.5 = 2 s to start
  /// the demo.
  /// </summary>
  void SetLevel() {
    _mGameTopUIMan.CurrentTime = 0f; // Timer Off
    // On the first call _slectedIndex is 0, so the first round keeps one target.
    if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0) {
      _quizPerStepCount++;
      _objectCount = _ballsPerStep[_level - 1, _quizPerStepCount];
    }
    _slectedIndex = 0;
    _wrongSelectionPerQuiz = 0;
    for (int i = 0; i < _objBuffer.Count; i++) {
      var obj = _objBuffer[i] as GameObject;
      if (obj != null) Destroy(obj);
    }
    for (int i = 0; i < _objBufferFack.Count; i++) {
      var obj = _objBufferFack[i] as GameObject;
      if (obj != null) Destroy(obj);
    }
    for (int i = 0; i < _objBufferSelected.Count; i++) {
      var obj = _objBufferSelected[i] as GameObject;
      if (obj != null) Destroy(obj);
    }
    // Clearing after the destroy loops makes CheckAnswer's count comparison start from zero for
    // the new round.
    _objBuffer.Clear();
    _objBufferSelected.Clear();
    _objBufferFack.Clear();
    for (int i = 0; i < _objectCount; i++) {
      GameObject roundObj = null;
      var placed = false;
      // Retries random points at least 70 units inside each board edge until one is farther than
      // one ball width from every target placed so far; decoys are not part of this check.
      while (!placed) {
        var x = UnityEngine.Random.Range(_panBoardRT.rect.xMin + 70, _panBoardRT.rect.xMax - 70);
        var y = UnityEngine.Random.Range(_panBoardRT.rect.yMin + 70, _panBoardRT.rect.yMax - 70);
        var tooClose = false;
        for (int k = 0; k < _objBuffer.Count; k++) {
          var obj = _objBuffer[k] as GameObject;
          var dist = Vector3.Distance(obj.transform.localPosition, new Vector3(x, y, 0));
          if (dist <= _ballObject.GetComponent<RectTransform>().rect.width) { // 겹치는 부분 있을 경우
            tooClose = true;
          }
        }

        if (!tooClose) {
          roundObj = (GameObject)
          Instantiate(_ballObject, new Vector3(x, y, 0), Quaternion.AngleAxis(0, Vector3.one));
          roundObj.name = "roundObj_" + i;
          roundObj.transform.SetParent(_panBoard.transform);
          roundObj.transform.localPosition = new Vector3(x, y, 0);
          placed = true;
        }
      }
      // roundObj is declared inside the loop body, so each click listener reports its own ball to
      // CheckAnswer as a target.
      if (roundObj != null) {
        var roundButtonWithTextScript = roundObj.GetComponent<ButtonWithText>();
        roundButtonWithTextScript.buttonText = string.Empty;
        if (i == _objectCount - 1) {
          iTween.ScaleFrom(roundObj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutBack, "time", 1.5f, "delay", 0.5f, "oncomplete", "OnCompleteLevelSetting", "oncompletetarget", gameObject));
        } else {
          iTween.ScaleFrom(roundObj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 0.5f, "oncompletetarget", gameObject));
        }
        var effectScript = roundObj.GetComponent<GameEffectManager>();
        // Movement starts here and is stopped by StopAllBalls when play begins.
        effectScript.FlyForward();
        _objBuffer.Add(roundObj);
        var toggleButtonObjScript = roundObj.GetComponent<ToggleButton>();
        toggleButtonObjScript.onClick.AddListener(() => {
          // Add Event
          CheckAnswer(roundObj, true);
        });
      }
    }
    // Green marks the targets while they are shown; OnCompleteLevelSetting sets them white before
    // the demo.
    for (int i = 0; i < _objBuffer.Count; i++) {
      var obj = _objBuffer[i] as GameObject;
      var objImageScript = obj.GetComponent<Image>();
      objImageScript.color = new Color(0, 255, 0, 255);
    }
  }

  /// <summary>
  /// Adds one decoy at a random point inside the same 70 unit margin, with no overlap check. It
  /// grows in after a 1.5 s delay and, when tapped, is reported to CheckAnswer as not a target.
  /// Every decoy gets the name roundObj_0.
  /// </summary>
  void MakeFackBall() {
    int i = 0;
    var rt = _ballObject.GetComponent<RectTransform>();
    GameObject roundObj = null;
    var x = UnityEngine.Random.Range(_panBoardRT.rect.xMin + 70, _panBoardRT.rect.xMax - 70);
    var y = UnityEngine.Random.Range(_panBoardRT.rect.yMin + 70, _panBoardRT.rect.yMax - 70);

    roundObj = (GameObject)
        Instantiate(_ballObject, new Vector3(x, y, 0), Quaternion.AngleAxis(0, Vector3.one));
    roundObj.name = "roundObj_" + i;
    roundObj.transform.SetParent(_panBoard.transform);
    roundObj.transform.localPosition = new Vector3(x, y, 0);

    {
      var roundButtonWithTextScript = roundObj.GetComponent<ButtonWithText>();
      roundButtonWithTextScript.buttonText = string.Empty;
      iTween.ScaleFrom(roundObj, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 1.5f, "oncompletetarget", gameObject));
      var effectScript = roundObj.GetComponent<GameEffectManager>();
      effectScript.FlyForward();
      _objBufferFack.Add(roundObj);
      var toggleButtonObjScript = roundObj.GetComponent<ToggleButton>();
      toggleButtonObjScript.onClick.AddListener(() => {
        // Add Event
        CheckAnswer(roundObj, false);
      });
    }

  }

  /// <summary>
  /// Freezes targets and decoys when play begins, so the player picks from fixed positions.
  /// </summary>
  void StopAllBalls() {
    for (int i = 0; i < _objBuffer.Count; i++) {
      var obj = _objBuffer[i] as GameObject;
      var effectScript = obj.GetComponent<GameEffectManager>();
      effectScript.FlyStop();
    }
    for (int i = 0; i < _objBufferFack.Count; i++) {
      var obj = _objBufferFack[i] as GameObject;
      var effectScript = obj.GetComponent<GameEffectManager>();
      effectScript.FlyStop();
    }
  }

  /// <summary>
  /// Switches to PLAY_HOLDTIMER first so taps are ignored and the timer stops, then shrinks all
  /// balls with a 0.01 s stagger per index. Only the last target's tween carries a callback
  /// choosing the next round or the result; with 3 targets it fires after 0.12 + 0.5 = 0.62 s.
  /// Other GOTO_STATE values attach no callback.
  /// </summary>
  void HideAllBalls(State GOTO_STATE) {
    SetState(State.PLAY_HOLDTIMER);
    for (int i = 0; i < _objBufferFack.Count; i++) {
      var obj = _objBufferFack[i] as GameObject;
      iTween.ScaleTo(obj, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.linear, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncompletetarget", gameObject));
    }
    for (int i = 0; i < _objBuffer.Count; i++) {
      var obj = _objBuffer[i] as GameObject;
      if (i < _objBuffer.Count - 1) {
        iTween.ScaleTo(obj, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.linear, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncompletetarget", gameObject));
      } else {
        switch (GOTO_STATE) {
          case State.PLAY_SETTING:
            iTween.ScaleTo(obj, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.linear, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncomplete", "OnCompleteGoToSetting", "oncompletetarget", gameObject));
            break;
          case State.RESULT:
            iTween.ScaleTo(obj, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.linear, "time", 0.5f, "delay", 0.1f + (0.01f * i), "oncomplete", "OnCompleteGoToResult", "oncompletetarget", gameObject));
            break;
        }
      }
    }
  }

  /// <summary>
  /// Grow-in of the last target finished: targets are set white, ending the green marking, and the
  /// demo begins.
  /// </summary>
  void OnCompleteLevelSetting() {
    for (int i = 0; i < _objBuffer.Count; i++) {
      var obj = _objBuffer[i] as GameObject;
      var objImageScript = obj.GetComponent<Image>();
      objImageScript.color = new Color(255, 255, 255, 255);
    }
    SetState(State.PLAY_DEMO);
  }

  void OnCompleteBlockSelected() {
    SetState(State.PLAY);
  }

  /// <summary>
  /// Handles a tap on a target (ISANSWER true) or a decoy. Because taps outside PLAY return at
  /// once, nothing counts during the demo or while balls shrink.
  /// </summary>
  void CheckAnswer(GameObject GO, bool ISANSWER) {
    if (_state != State.PLAY) {
      return;
    }
    var goToggleButtonScript = GO.GetComponent<ToggleButton>();
    goToggleButtonScript.Animate();
    _slectedIndex++;
    if (ISANSWER) {
      _objBufferSelected.Add(GO);
      goToggleButtonScript.Pressed(new Color(0, 255, 0, 255));
      if (_objBuffer.Count == _objBufferSelected.Count) {
        _countAnswerCorrect++;
        var resultIcon = (GameObject)
          Instantiate(_resultCorrectImage, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
        resultIcon.name = "resultO";
        resultIcon.transform.SetParent(_panBoard.transform);
        resultIcon.transform.localPosition = new Vector3(0, 0, 0);
        var resulIconScript = resultIcon.GetComponent<GameEffectManager>();
        resulIconScript.ShowAndDestroy(0f, 0.5f, 0f);
        // Round score is 100 / MaxQuizCount scaled by the time left. With 10 rounds and 6 s left
        // of 10: 10 * 6 / 10 = 6 points, so ten rounds at full time would total 100.
        var score = (float)(100 / _mGameTopUIMan.MaxQuizCount) * _mGameTopUIMan.CurrentTime / _mGameTopUIMan.MaxTime;
        if (score < 0) score = 0;
        _resultScore += score;
        ShowFloatingScore(_panBoard.transform.localPosition, score);
      }
    } else {
      // A decoy tap ends the round at once, and the floating score shows +0.
      _countAnswerWrong++;
      _wrongSelectionPerQuiz++;
      var resultIcon = (GameObject)
        Instantiate(_resultWrongImage, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
      resultIcon.name = "resultX";
      resultIcon.transform.SetParent(_panBoard.transform);
      resultIcon.transform.localPosition = new Vector3(0, 0, 0);
      var resulIconScript = resultIcon.GetComponent<GameEffectManager>();
      resulIconScript.ShowAndDestroy(0f, 0.5f, 0f);
      ShowFloatingScore(_panBoard.transform.localPosition, 0);
    }
    // A quiz is counted when its round ends: every target picked or one wrong pick.
    var roundEnded = _objBuffer.Count == _objBufferSelected.Count || _wrongSelectionPerQuiz >= 1;
    if (roundEnded) {
      _mGameTopUIMan.CurrentQuizCount++;
    }
    if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
      if (roundEnded) {
        HideAllBalls(State.RESULT);
      }
    } else {
      // Before the next round, all targets are shown pressed in green, so the player sees which
      // balls were targets.
      if (roundEnded) {
        for (int i = 0; i < _objBuffer.Count; i++) {
          var obj = _objBuffer[i] as GameObject;
          var objToggleButtonScript = obj.GetComponent<ToggleButton>();
          objToggleButtonScript.Animate();
          objToggleButtonScript.Pressed(new Color(0, 255, 0, 255));
        }
        HideAllBalls(State.PLAY_SETTING);
      }
    }
  }

  /// <summary>
  /// Runs when the last target has shrunk. It refills the timer to 10 s; SetLevel then sets it to 0
  /// for the demo.
  /// </summary>
  void OnCompleteGoToSetting() {
    _mGameTopUIMan.MaxTime = 10f;
    _mGameTopUIMan.CurrentTime = 10f;
    SetState(State.PLAY_SETTING);
  }

  /// <summary>
  /// Opens the result through SetState, whose RESULT guard keeps it from repeating.
  /// </summary>
  void OnCompleteGoToResult() {
    SetState(State.RESULT);
  }

  /// <summary>
  /// Spawns a score label under the board that rises 100 units over 1.5 s and is destroyed. Values
  /// use no decimals: negatives are red with their minus sign, others teal with a plus.
  /// </summary>
  void ShowFloatingScore(Vector3 POSITION, float SCORE) {
    var flyingScoreObj = (GameObject)
      Instantiate(_flyingScore, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
    flyingScoreObj.name = "gainedScore_" + SCORE;
    flyingScoreObj.transform.SetParent(_panBoard.transform);
    flyingScoreObj.transform.localPosition = POSITION;
    var scoreText = flyingScoreObj.GetComponent<Text>();
    if (SCORE < 0) {
      scoreText.text = string.Empty + SCORE.ToString("f0");
      scoreText.color = new Color32(255, 0, 0, 255);
    } else {
      scoreText.text = "+" + SCORE.ToString("f0");
      scoreText.color = new Color32(20, 199, 174, 255);
    }
    var flyingScoreScript = flyingScoreObj.GetComponent<GameEffectManager>();
    flyingScoreScript.FlyUpAndDestroy(100f, 1.5f, 0f);
  }

  /// <summary>
  /// Timer ran out in PLAY: counts a wrong answer and marks the round as not perfect so the step
  /// does not advance. It then ends the round like a wrong tap, but without highlighting the
  /// targets.
  /// </summary>
  void TimeOver() {
    _countAnswerWrong++;
    _wrongSelectionPerQuiz++;
    var resultIcon = (GameObject)
      Instantiate(_resultWrongImage, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
    resultIcon.name = "resultX";
    resultIcon.transform.SetParent(_panBoard.transform);
    resultIcon.transform.localPosition = new Vector3(0, 0, 0);
    var resulIconScript = resultIcon.GetComponent<GameEffectManager>();
    resulIconScript.ShowAndDestroy(0.5f, 0.2f, 0.5f);

    _mGameTopUIMan.CurrentQuizCount++;
    if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
      HideAllBalls(State.RESULT);
    } else {
      HideAllBalls(State.PLAY_SETTING);
    }
  }

  /// <summary>
  /// Formats the totals for the result window; the neuron reward equals the correct round count.
  /// </summary>
  void GameOver() {
    var TITLE = "Result";
    var RESULT_SCORE = string.Empty + _resultScore.ToString("f0");
    var NURON_GAINED = "+" + _countAnswerCorrect + " Neuron";
    var CNT_CORRECT = ":" + _countAnswerCorrect.ToString("f0");
    var CNT_WRONG = ":" + _countAnswerWrong.ToString("f0");
    showResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
  }

  /// <summary>
  /// In PLAY_DEMO the top bar's time counts up from 0 while decoys spawn. In PLAY it counts down
  /// from MaxTime, and TimeOver fires at zero.
  /// </summary>
  void Update() {
    switch (_state) {
      case State.INTRO:
        break;
      case State.READY:
        break;
      case State.START:
        break;
      case State.PLAY_SETTING:
        break;
      case State.PLAY_DEMO:
        _mGameTopUIMan.CurrentTime += Time.deltaTime;
        // At level 1, decoys can spawn while the demo is under 6 s, one per 1.5 s or slightly
        // more, and play starts with a full timer once the demo passes 8 s.
        if (_timeForPlayDemo > _timeDefault + 2f + _level) { // 추가 2초 보기, 5초+뇽이만큼
          _mGameTopUIMan.CurrentTime = _mGameTopUIMan.MaxTime;
          StopAllBalls();
          SetState(State.PLAY);
        } else if (_timeForPlayDemo < (_timeDefault + _level) && _timeToCreateFackBall > 1.5f) {
          MakeFackBall();
          _timeToCreateFackBall = 0f;
        }
        _timeToCreateFackBall += Time.deltaTime;
        _timeForPlayDemo += Time.deltaTime;
        break;
      case State.PLAY:
        _mGameTopUIMan.CurrentTime -= Time.deltaTime;
        if (_mGameTopUIMan.CurrentTime <= 0f) {
          TimeOver();
        }
        break;
      case State.PAUSE:
        break;
      case State.RESULT:
        break;
    }
  }

  /// <summary>
  /// Runs the entry action for ST, then records the old and new state. PLAY_SETTING resets the demo
  /// clock and builds a round; PAUSE freezes board tweens and opens the pause panel. RESULT shows
  /// and saves the game once, and GOTOMAIN loads the main scene by its build index.
  /// </summary>
  void SetState(State ST) {
    switch (ST) {
      case State.INTRO:
        ShowUI();
        break;
      case State.READY:
        break;
      case State.START:
        break;
      case State.PLAY_SETTING:
        _timeForPlayDemo = 0f;
        SetLevel();
        break;
      case State.PLAY:
        break;
      case State.PAUSE:
        iTween.Pause(_panBoard, true);
        _butPause.Animate();
        ShowPausePanel();
        break;
      case State.RESUME:
        iTween.Resume(_panBoard, true);
        break;
      case State.RESULT:
        // Check Game result: shown and saved once, whatever the score
        if (_state != State.RESULT) {
          GameOver();
          // The score is saved truncated to an integer, together with the correct count.
          GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G08, (int)_resultScore, _countAnswerCorrect);
          _resultScore = 0;
        }
        break;
      case State.GOTOMAIN:
        SceneManager.LoadScene((int)GlobalSetting.SceanLevel.MAIN); //scene name
        break;
    }
    // The backup holds the state that was active before this call, so Resume from the pause panel
    // returns to it, for example PLAY, without running its entry action again.
    _stateBackup = _state;
    _state = ST;
  }

  /// <summary>
  /// Game phases. PLAY_HOLDTIMER covers the shrink animation between rounds; READY and START do
  /// nothing in either Update or SetState.
  /// </summary>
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

}
