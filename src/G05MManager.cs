/*
 * Runs a timed game on a UI board where the player taps scattered balls in a set order, driven by
 * a small state machine that SetState enters and Update polls. Start moves the top bar out of
 * place, then a chain of iTween oncomplete callbacks plays the intro and enters PLAY_SETTING.
 * There SetLevel scatters numbered balls and previews their order with lines, and
 * OnCompleteLevelSetting blanks the numbers and starts a 30-second countdown in PLAY. Taps go to
 * ObjectClicked, which expects the balls in list order. Both a cleared round and TimeOver go
 * through HideAllBalls, whose last tween callback either builds the next round or enters RESULT.
 * Score, clear count and timeout count carry across rounds in fields until GameOver shows them and
 * RESULT saves them.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class G05MManager : MonoBehaviour
{
    public GameObject _chatBox;
    public GameObject _canvasMain;
    public GameObject _panUITop;
    public GameObject _panBoard;
    public ToggleButton _butPause;
    /// <summary>
    /// Fetched from the top panel in Start; holds the countdown and round counters that Update,
    /// TimeOver and the clear path read and write.
    /// </summary>
    MGameTopUIManager _mGameTopUIMan;
    public GameObject _mGameResultWindow;
    public GameObject _mGamePausePanel;
    /// <summary>
    /// Rounds cleared by tapping every ball in order; the result window also shows this number as
    /// the Neuron amount.
    /// </summary>
    int _countAnswerCorrect;
    /// <summary>
    /// Counts only rounds lost to the timer; wrong taps within a round do not add to it.
    /// </summary>
    int _countAnswerWrong;

    public GameObject _flyingScore;

    public GameObject _resultCorrectImage;
    public GameObject _resultWrongImage;
    public GameObject _lineImage;

    public GameObject _panIntroMessage;
    public Text _textIntroMessage;

    public GameObject _roundObject;

    RectTransform _panBoardRT;
    /// <summary>
    /// Rest position of the top panel, stored before Start pushes the panel 75 units up, so
    /// OnCompleteShowUI can put it back exactly.
    /// </summary>
    Vector3 _vec3TopUi;

    int _level = 1;
    /// <summary>
    /// Balls per round: starts at 3, grows by one after each round cleared without a mistake, and
    /// is capped at _objectCountMax.
    /// </summary>
    int _objectCount = 3;
    int _objectCountMax = 13;

    enum State
    {
        INTRO = 0, READY, START, PLAY_SETTING, PLAY, PLAY_HOLDTIMER, PAUSE, RESUME, RESULT, GOTOMAIN
    }
    /// <summary>
    /// _stateBackup holds the state that was current before the latest SetState call; the pause
    /// panel's resume button restores it.
    /// </summary>
    State _stateBackup, _state = State.INTRO;
    /// <summary>
    /// Running total over all rounds; it grows only when a round is cleared and is reset to 0 once
    /// RESULT saves it.
    /// </summary>
    float _resultScore;

    /// <summary>
    /// Balls of the current round in the order they must be tapped; the ball at index i carries the
    /// label i+1 during the preview.
    /// </summary>
    ArrayList _objBuffer = new ArrayList();
    ArrayList _lineBuffer = new ArrayList();

    /// <summary>
    /// Index of the next ball expected, which also equals the number of correct taps so far this
    /// round.
    /// </summary>
    int _slectedIndex;
    /// <summary>
    /// Wrong taps in the current round, plus one if the timer ran out; SetLevel resets it.
    /// </summary>
    int _wrongSelectionPerQuiz;

    // Use this for initialization
    void Start()
    {
        // Pausing is allowed in any state; SetState(PAUSE) records the current state so that
        // resume can return to it.
        _butPause.onClick.AddListener(() =>
        {
            SetState(State.PAUSE);
        });

        _vec3TopUi = _panUITop.transform.localPosition;
        // The panel starts 75 units above its rest position so that ShowUI can slide it down by
        // the same amount.
        _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y + 75f, _vec3TopUi.z);

        _panBoardRT = _panBoard.GetComponent<RectTransform>();
        _mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
        // These values only cover the intro; OnCompleteLevelSetting sets the timer back to 30 at
        // the start of each round.
        _mGameTopUIMan.MaxTime = 30;
        _mGameTopUIMan.CurrentTime = 30;

        _level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G05);
        // All three branches give ten rounds, so the level read here does not change the round
        // count.
        switch(_level)
        {
            case 1: _mGameTopUIMan.MaxQuizCount = 10; break;
            case 2: _mGameTopUIMan.MaxQuizCount = 10; break;
            default: _mGameTopUIMan.MaxQuizCount = 10; break;
        }
        _mGameTopUIMan.CurrentQuizCount = 0;
        _countAnswerCorrect = 0;
        _countAnswerWrong = 0;

        // Starts the intro chain; no round exists until the tweens reach OnCompleteIntroStart.
        SetState(State.INTRO);
    }

    void ShowUI()
    {
        RectTransform AA_RT = _panUITop.GetComponent<RectTransform>();

        // The 0.6-second slide ends in OnCompleteShowUI, which shows the how-to chat box; the
        // intro message punch runs alongside it from 0.5 seconds.
        iTween.MoveBy(_panUITop, iTween.Hash("y", -75f, "easeType", iTween.EaseType.linear, "time", 0.6f, "oncomplete", "OnCompleteShowUI", "oncompletetarget", gameObject));

        //Intro message
        iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 0.5f
            , "oncomplete", "OnCompleteIntroReady", "oncompletetarget", gameObject));
    }

    void OnCompleteShowUI()
    {
        string MESSAGE = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G05);
        this.showChatBox(MESSAGE, 2f);

        // Sets the stored rest position directly, so the panel ends exactly where it was in the
        // scene whatever position MoveBy stopped at.
        _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
    }

    void OnCompleteIntroReady()
    {
        _textIntroMessage.text = "START";

        // This punch has no callback. The MoveTo below starts at 2 seconds, after the 1.5-second
        // delay plus the 0.5-second punch, and its completion begins the first round.
        iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "x", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 1.5f
            , "oncompletetarget", gameObject));

        iTween.MoveTo(_panIntroMessage, iTween.Hash("y", Screen.height+100, "easeType", iTween.EaseType.easeInBack
            , "time", 0.5f, "delay", 2f
            , "oncomplete", "OnCompleteIntroStart", "oncompletetarget", gameObject));
    }

    void OnCompleteIntroStart()
    {
        SetState(State.PLAY_SETTING);
    }

    /// <summary>
    /// Builds a new round: it adjusts difficulty from the round just finished, clears the previous
    /// balls and lines, then places _objectCount balls at random spots that keep apart, with a
    /// staggered pop-in preview.
    /// </summary>
    void SetLevel()
    {
        // The count grows only if the last round had at least one correct tap and no mistakes. The
        // first call sees _slectedIndex 0 and keeps 3 balls. Example: a clean clear at 12 balls
        // gives 13, and the next clean clear stays at 13.
        if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0)
        {
            _level++;
            _objectCount++;
            if (_objectCount > _objectCountMax)
            {
                _objectCount = _objectCountMax;
            }
        }
        _slectedIndex = 0;
        _wrongSelectionPerQuiz = 0;

        // Balls from the previous round stay on the board, scaled to zero by HideAllBalls, until
        // they are destroyed here.
        for(int i=0; i<_objBuffer.Count; i++)
        {
            GameObject OBJ = _objBuffer[i] as GameObject;
            if(OBJ != null)
            {
                GameObject.Destroy(OBJ);
            }
        }

        for (int i = 0; i < _lineBuffer.Count; i++)
        {
            GameObject OBJ = _lineBuffer[i] as GameObject;
            if (OBJ != null)
            {
                GameObject.Destroy(OBJ);
            }
        }

        _objBuffer.Clear();
        _lineBuffer.Clear();

        int cnt = 0;
        RectTransform RT = _roundObject.GetComponent<RectTransform>();
        while (cnt < _objectCount)
        {
            GameObject roundObj = null;
            bool PLACED = false;
            // Tries random points in the board rect until one is farther than the template ball's
            // width from every ball already placed.
            while (PLACED == false)
            {
                float TARGET_X = UnityEngine.Random.Range(_panBoardRT.rect.xMin, _panBoardRT.rect.xMax);
                float TARGET_Y = UnityEngine.Random.Range(_panBoardRT.rect.yMin, _panBoardRT.rect.yMax);
                bool TOO_CLOSE = false;
                for(int i=0; i<_objBuffer.Count; i++)
                {
                    GameObject placedObj = _objBuffer[i] as GameObject;
                    float DISTANCE = Vector3.Distance(placedObj.transform.localPosition, new Vector3(TARGET_X, TARGET_Y, 0));
                    // Comparing centre distance with one ball width keeps the centres of any two
                    // balls more than that width apart.
                    if (DISTANCE <= RT.rect.width)
                    {
                        TOO_CLOSE = true;
                    }
                }

                if(TOO_CLOSE == false)
                {
                    roundObj = (GameObject)GameObject.Instantiate(_roundObject, new Vector3(TARGET_X, TARGET_Y, 0f), Quaternion.AngleAxis(0, Vector3.one));
                    roundObj.name = "roundObj_" + cnt;
                    roundObj.transform.SetParent(_panBoard.gameObject.transform);
                    // The position is set again after parenting so that the random point is taken
                    // in the board's local space, the same space that the rect bounds and the
                    // distance check use.
                    roundObj.transform.localPosition = new Vector3(TARGET_X, TARGET_Y, 0f);
                    PLACED = true;
                }
            }
            

            // cnt goes up here, so the name above is 0-based while the label and delay below are
            // 1-based.
            cnt++;

            if (roundObj != null)
            {
                ButtonWithText buttonWithText = roundObj.GetComponent<ButtonWithText>();
                buttonWithText.buttonText = cnt + string.Empty;

                // Ball n pops in after n seconds; only the last ball, which appears last, carries
                // the callback that starts play. Example: with 4 balls, OnCompleteLevelSetting
                // runs about 4.5 seconds after this call.
                if (cnt == _objectCount)
                {
                    iTween.ScaleFrom(roundObj, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f, "delay", 1f*cnt
                        , "oncomplete", "OnCompleteLevelSetting", "oncompletetarget", gameObject));
                }
                else
                {
                    iTween.ScaleFrom(roundObj, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f, "delay", 1f*cnt
                        , "oncompletetarget", gameObject));
                }

                if (cnt > 1)
                {
                    // cnt is already 1-based, so cnt-2 is the previous ball, still last in
                    // _objBuffer because this one is added below. The line uses the new ball's
                    // delay so both appear together.
                    GameObject PREV_OBJ = _objBuffer[cnt-2] as GameObject;
                    DrawLine(PREV_OBJ, roundObj, 1f * cnt);
                }

                _objBuffer.Add(roundObj);

                ToggleButton roundButton = roundObj.GetComponent<ToggleButton>();
                // The lambda captures this iteration's roundObj, so each button reports its own
                // ball.
                roundButton.onClick.AddListener(() =>
                {
                    ObjectClicked(roundObj);
				});
            }
        }
    }

    /// <summary>
    /// Ends a round: it stops the countdown, removes the lines and shrinks every ball; GOTO_STATE
    /// picks which callback the last ball's tween fires.
    /// </summary>
    void HideAllBalls(State GOTO_STATE)
    {
        // Leaving PLAY first matters: otherwise Update would call TimeOver again on every frame
        // while the time stays at or below zero.
        SetState(State.PLAY_HOLDTIMER);
        for (int i = 0; i < _lineBuffer.Count; i++ )
        {
            GameObject OBJ = _lineBuffer[i] as GameObject;
            if (OBJ != null)
            {
                GameObject.Destroy(OBJ);
            }
        }

        for (int i = 0; i < _objBuffer.Count; i++)
        {
            GameObject OBJ = _objBuffer[i] as GameObject;

            // Delays grow by 0.01 second per index, so the last ball finishes last and only its
            // tween carries the callback. A GOTO_STATE other than PLAY_SETTING or RESULT fires no
            // callback.
            if (i < _objBuffer.Count - 1)
            {
                iTween.ScaleTo(OBJ, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.5f + (0.01f * i)
                    , "oncompletetarget", gameObject));
            }
            else
            {
                switch(GOTO_STATE)
                {
                    case State.PLAY_SETTING:
                        iTween.ScaleTo(OBJ, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.5f + (0.01f * i)
                        , "oncomplete", "OnCompleteGoToSetting", "oncompletetarget", gameObject));
                        break;
                    case State.RESULT:
                        iTween.ScaleTo(OBJ, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.5f + (0.01f * i)
                        , "oncomplete", "OnCompleteGoToResult", "oncompletetarget", gameObject));
                        break;
                }
                
            }
        }
    }

    void OnCompleteGoToSetting()
    {
        SetState(State.PLAY_SETTING);
    }

    void OnCompleteGoToResult()
    {
        SetState(State.RESULT);
    }

    /// <summary>
    /// Runs when the last ball's pop-in ends: it hides the order by blanking all labels and
    /// deleting the preview lines, marks the first ball and starts the 30-second round.
    /// </summary>
    void OnCompleteLevelSetting()
    {
        //Init object's number
        for (int i = 0; i < _objBuffer.Count; i++)
        {
            GameObject OBJ = _objBuffer[i] as GameObject;
            if (OBJ != null)
            {
                ButtonWithText buttonWithText = OBJ.GetComponent<ButtonWithText>();
                buttonWithText.buttonText = string.Empty;
            }

            if (i == 0)
            {
                // The first ball is shown pressed in a darker green than correct taps use, so the
                // starting ball stays marked after the labels are cleared.
                ToggleButton buttonAnimation = OBJ.GetComponent<ToggleButton>();
                buttonAnimation.Pressed(new Color32(0, 180, 0, 255));
            }
        }

        for (int i = 0; i < _lineBuffer.Count; i++)
        {
            GameObject OBJ = _lineBuffer[i] as GameObject;
            if (OBJ != null)
            {
                GameObject.Destroy(OBJ);
            }
        }

        //timer reset;
        _mGameTopUIMan.MaxTime = 30;
        _mGameTopUIMan.CurrentTime = 30;

        SetState(State.PLAY);
    }

    /// <summary>
    /// Checks a tapped ball against the expected order; taps outside PLAY, including during the
    /// preview, a pause and the round-end animations, are ignored.
    /// </summary>
    void ObjectClicked(GameObject GO)
    {
        if (_state != State.PLAY)
        {
            return;
        }
       
        bool CORRECTED_CLICKED_OBJECT = false;
        for (int i = 0; i < _objBuffer.Count; i++)
        {
            GameObject OBJ = _objBuffer[i] as GameObject;

            if (GO == OBJ)
            {
                ToggleButton buttonAnimation = GO.GetComponent<ToggleButton>();
                buttonAnimation.Animate();

                // A ball is correct only at its own index in _objBuffer. Example: after balls 0
                // and 1 were tapped, _slectedIndex is 2, so tapping ball 0 again counts as wrong.
                if (_slectedIndex == i)//Correct object
                {
                    CORRECTED_CLICKED_OBJECT = true;
                    _slectedIndex = _slectedIndex + 1;
                    buttonAnimation.Pressed(new Color32(0, 255, 0, 255));
                    ButtonWithText buttonWithText = GO.GetComponent<ButtonWithText>();
                    // The label shows the ball's 1-based place in the order.
                    buttonWithText.buttonText = _slectedIndex + string.Empty;

                    //Line
                    if (i > 0)
                    {
                        GameObject PREV_OBJ = _objBuffer[i - 1] as GameObject;
                        // Delay 0 draws the line from the previous ball in the order at once.
                        DrawLine(PREV_OBJ, OBJ, 0);
                    }
                }
                else
                {
                    // Wrong taps lower this round's score when the round is cleared; the -1 shown
                    // below is display only, and _resultScore does not change here.
                    _wrongSelectionPerQuiz = _wrongSelectionPerQuiz + 1;
                    GameObject WRONG_MARK = (GameObject)GameObject.Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
                    WRONG_MARK.name = "resultX";
                    WRONG_MARK.transform.SetParent(_panBoard.gameObject.transform);
                    WRONG_MARK.transform.localPosition = new Vector3(0f, 0f, 0f);

                    GameEffectManager fx = WRONG_MARK.GetComponent<GameEffectManager>();
                    fx.ShowAndDestroy(0f, 0.5f, 0f);

                    buttonAnimation.Pressed(new Color32(255, 0, 0, 255));
                    buttonAnimation.ReleaseTimer(1f);

                    //Show Score
                    ShowFloatingScore(GO.transform.localPosition, -1f);
                }
            }
        }

        // The round is cleared by the correct tap that brings _slectedIndex up to the ball count.
        if (CORRECTED_CLICKED_OBJECT == true && _slectedIndex >= _objBuffer.Count)//Quiz Clear
        {
			_countAnswerCorrect = _countAnswerCorrect + 1;
            GameObject RESULT_MARK = (GameObject)GameObject.Instantiate(_resultCorrectImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
            RESULT_MARK.name = "resultO";
            RESULT_MARK.transform.SetParent(_panBoard.gameObject.transform);
            RESULT_MARK.transform.localPosition = new Vector3(0f, 0f, 0f);
            GameEffectManager fx = RESULT_MARK.GetComponent<GameEffectManager>();
            fx.ShowAndDestroy(0f, 0.5f, 0f);

            _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
            // The round is over: the countdown stops and taps are ignored during the punch.
            SetState(State.PLAY_HOLDTIMER);

            iTween.PunchPosition(GO, iTween.Hash("x", 0f, "y", 0f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f, "delay", 0.5f
                    , "oncomplete", "OnCompleteCorrectSelected", "oncompletetarget", gameObject));

            
            //결과값
            float SCORE = _objectCount - _wrongSelectionPerQuiz;
            // Score is the ball count minus mistakes, with a floor of zero. Example: 6 balls with
            // 2 wrong taps adds 4; 3 balls with 5 wrong taps adds 0.
            if (SCORE < 0) SCORE = 0;
            _resultScore += SCORE;
            //Show Score
            ShowFloatingScore(GO.transform.localPosition, SCORE);
        }
    }

    /// <summary>
    /// Runs after the clear punch. ObjectClicked has already raised the round count, so at 10 of 10
    /// the game ends.
    /// </summary>
    void OnCompleteCorrectSelected()
    {
        if (_mGameTopUIMan.CurrentQuizCount < _mGameTopUIMan.MaxQuizCount)
        {
            HideAllBalls(State.PLAY_SETTING);
        }
        else
        {
            HideAllBalls(State.RESULT);
        }
    }


    /// <summary>
    /// Spawns a rising label at a board-local position: negative values show in red with their own
    /// minus sign, others show in teal with a plus sign.
    /// </summary>
    void ShowFloatingScore(Vector3 POSITION, float SCORE)
    {
        GameObject FLYING_TEXT = (GameObject)GameObject.Instantiate(_flyingScore, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
        FLYING_TEXT.name = "gainedScore_" + SCORE;
        FLYING_TEXT.transform.SetParent(_panBoard.gameObject.transform);
        FLYING_TEXT.transform.localPosition = POSITION;
        Text FLYING_TEXT_TEXT = FLYING_TEXT.GetComponent<Text>();
        if(SCORE < 0)
        {
            FLYING_TEXT_TEXT.text = string.Empty + SCORE;
            FLYING_TEXT_TEXT.color = new Color32(255, 0, 0, 255);
        }
        else
        {
            FLYING_TEXT_TEXT.text = "+" + SCORE;
            FLYING_TEXT_TEXT.color = new Color32(20, 199, 174, 255);
        }
        GameEffectManager fx = FLYING_TEXT.GetComponent<GameEffectManager>();
        fx.FlyUpAndDestroy(100f, 1.5f, 0f);
    }

    /// <summary>
    /// Runs when the countdown reaches zero in PLAY; the round counts as played and lost but adds
    /// nothing to the score.
    /// </summary>
    void TimeOver()
    {
        _countAnswerWrong = _countAnswerWrong + 1;
        // Recording a mistake here keeps SetLevel from adding a ball for the next round even if
        // some taps were correct.
        _wrongSelectionPerQuiz = _wrongSelectionPerQuiz + 1;
        
        GameObject WRONG_MARK = (GameObject)GameObject.Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.one));
        WRONG_MARK.name = "resultX";
        WRONG_MARK.transform.SetParent(_panBoard.gameObject.transform);
        WRONG_MARK.transform.localPosition = new Vector3(0f, 0f, 0f);

        GameEffectManager fx = WRONG_MARK.GetComponent<GameEffectManager>();
        fx.ShowAndDestroy(0.5f, 0.2f, 0.5f);
        

        //퀴즈 순환
        _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
        // This >= test matches the < test in OnCompleteCorrectSelected, so both paths end the game
        // after the same number of rounds.
        if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
        {
            HideAllBalls(State.RESULT);
        }
        else
        {
            HideAllBalls(State.PLAY_SETTING);
        }
    }

    /// <summary>
    /// Formats the totals for the result window; f0 prints the score without decimals. Example: a
    /// _resultScore of 37 shows as 37, and a _countAnswerCorrect of 8 gives +8 Neuron.
    /// </summary>
    void GameOver()
    {
        string TITLE = "Result";
        string RESULT_SCORE = string.Empty + _resultScore.ToString("f0");
        string NURON_GAINED = "+" + _countAnswerCorrect + " Neuron";
        string CNT_CORRECT = ":" + _countAnswerCorrect.ToString("f0");
        string CNT_WRONG = ":" + _countAnswerWrong.ToString("f0");

        this.showResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
    }

    /// <summary>
    /// Creates a line from GO_S to GO_E on the board and keeps it in _lineBuffer so it can be
    /// removed later; with a null GO_S the line is still added but not sized or turned.
    /// </summary>
    void DrawLine(GameObject GO_S, GameObject GO_E, float DELAY)
    {
        GameObject DRAW_LINE = (GameObject)GameObject.Instantiate(_lineImage, new Vector3(0f, 0, 0f), Quaternion.AngleAxis(0, Vector3.one));
        DRAW_LINE.transform.SetParent(_panBoard.transform);
        DRAW_LINE.transform.localScale = new Vector3(1.0f, 1.0f);
        // Sibling index 0 draws the line first, behind the balls on the board.
        DRAW_LINE.transform.SetSiblingIndex(0);

        if (GO_S != null)
        {
            DrawLine drawLineComponent = DRAW_LINE.GetComponent<DrawLine>();
            drawLineComponent._delay = DELAY;
            drawLineComponent._goA = GO_S;
            drawLineComponent._goB = GO_E;

            float fDist = Vector3.Distance(GO_S.transform.localPosition, GO_E.transform.localPosition);
            float angle = Vector3.Angle(GO_S.transform.position, GO_E.transform.position);

            // The length equals the local centre distance and the thickness is 10, so once rotated
            // the line spans from one ball centre to the other.
            DRAW_LINE.GetComponent<RectTransform>().sizeDelta = new Vector2(fDist, 10);

            drawLineComponent.DoAnimation(0.5f, DELAY);

            //Angle
            float x1 = GO_S.transform.localPosition.x;
            float y1 = GO_S.transform.localPosition.y;

            float x2 = GO_E.transform.localPosition.x;
            float y2 = GO_E.transform.localPosition.y;

            // Atan2 of the local difference gives the heading in degrees. Example: from (0,0) to
            // (100,100) gives 45; to (-100,0) gives 180.
            float rotation_degrees = (float)(Mathf.Atan2((y2 - y1), (x2 - x1)) * 180 / Math.PI);
            DRAW_LINE.GetComponent<RectTransform>().Rotate(new Vector3(0.0f, 0.0f, rotation_degrees));

            drawLineComponent.init(GO_S, GO_E, 10);
        }

        _lineBuffer.Add(DRAW_LINE);
    }

    // Update is called once per frame
    void Update()
    {
        // Only PLAY does work on each frame, so the countdown stops in every other state,
        // including PAUSE and PLAY_HOLDTIMER.
        switch (_state)
        {
            case State.INTRO:
                break;
            case State.READY:
                break;
            case State.START:
                break;
            case State.PLAY_SETTING:
                break;
            case State.PLAY:
                //Time over
                _mGameTopUIMan.CurrentTime -= Time.deltaTime;
                if (_mGameTopUIMan.CurrentTime <= 0)
                {
                    TimeOver();
                }
                break;
            case State.PAUSE:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the entry action of ST before _state changes, so each action still finds the old state
    /// in _state. Entering a state again runs its action again, except for RESULT.
    /// </summary>
    void SetState(State ST)
    {
        switch (ST)
        {
            case State.INTRO:
                {
                    ShowUI();
                }
                break;
            case State.READY:
                break;
            case State.START:
                break;
            case State.PLAY_SETTING:
                {
                    // Builds a round; play starts later, from the callback of the last pop-in
                    // tween.
                    SetLevel();
                }
                break;
            case State.PLAY:
                break;
            case State.PAUSE:
				// Pauses the tweens of the board and its children, so the pop-in, shrink and line
				// animations hold; the countdown holds because _state leaves PLAY.
				iTween.Pause(_panBoard,true);
                _butPause.Animate();
                ShowPausePanel();
                break;
            case State.RESUME:
				// Resuming through this state leaves _state at RESUME, where Update does no work.
				iTween.Resume(_panBoard, true);
                break;
            case State.RESULT:
                // A result is saved and shown once, whatever the score; a second entry finds
                // _state already at RESULT.
                if (_state != State.RESULT)
                {
                    GameOver();
                    // The score is cut to an int when saved, then reset so that a later save
                    // starts from zero.
                    GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G05, (int)_resultScore, _countAnswerCorrect);
                    _resultScore = 0;
                }
                break;
            case State.GOTOMAIN:
                // The scene build index comes from the GetHashCode of the MAIN value.
                SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
                break;
            default:
                break;
        }

        _stateBackup = _state;
        _state = ST;
    }

    /// <summary>
    /// Both listed game modes go back to the main scene; any other mode leaves the state as it is.
    /// </summary>
    void DoAfterResultOk()
    {
        if (GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.TRAINING)
        {
            SetState(State.GOTOMAIN);
        }
        else if (GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK)
        {
            SetState(State.GOTOMAIN);
        }
    }

    public void showChatBox(string MESSAGE, float TIME)
    {
        GameObject toast = (GameObject)GameObject.Instantiate(_chatBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        toast.transform.SetParent(_panBoard.gameObject.transform);
        toast.transform.localScale = Vector3.one;
        // The toast sits 290 units below the board centre and is given TIME seconds.
        toast.transform.localPosition = new Vector3(0f, -290f, 0f);
        toast.transform.name = "Toast";

        ChatBoxManager chatBoxMan = toast.GetComponent<ChatBoxManager>();
        chatBoxMan.SetChatBox(MESSAGE, TIME);
    }

    public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG)
    {
        GameObject resultWindow = (GameObject)GameObject.Instantiate(_mGameResultWindow, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        resultWindow.transform.SetParent(_panBoard.gameObject.transform);
        resultWindow.transform.localScale = Vector3.one;
        resultWindow.transform.localPosition = Vector3.zero;
        resultWindow.transform.name = "Result Window";

        MGameResultWindowUIManager resultWindowMan = resultWindow.GetComponent<MGameResultWindowUIManager>();
        resultWindowMan.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
        // Closing the result window loads the main scene.
        resultWindowMan._butClose.onClick.AddListener(() =>
        {
            SetState(State.GOTOMAIN);
        });
    }

    void ShowPausePanel()
    {
        GameObject pausePanel = (GameObject)GameObject.Instantiate(_mGamePausePanel, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        pausePanel.transform.SetParent(_canvasMain.transform);
        pausePanel.transform.localScale = Vector3.one;
        pausePanel.transform.localPosition = Vector3.zero;
        pausePanel.transform.name = "Pause panel";

        MGamePausePanelManager pausePanelMan = pausePanel.GetComponent<MGamePausePanelManager>();
        // The stop button leaves for the main scene; the resume button below restarts the board's
        // tweens.
        pausePanelMan._butStop.onClick.AddListener(() =>
        {
            SetState(State.GOTOMAIN);
        });

        pausePanelMan._butResume.onClick.AddListener(() =>
        {
            iTween.Resume(_panBoard, true);
            // This returns to the pre-pause state without running its entry action again, so an
            // intro or a round being built goes on where it was paused.
            _state = _stateBackup;
        });
    }
}
