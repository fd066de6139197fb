/*
 * Runs a counting quiz: a 3x3x3 group of cubes is built, a random number of them shrink away, and
 * the player picks the missing count from four numbered buttons against a ten-second timer.
 * Control moves through SetState and through iTween completion callbacks, which iTween calls by
 * method name on this GameObject. The intro tweens lead to PLAY_SETTING, SetLevel builds the quiz,
 * and the last hiding tween switches to PLAY. Update counts the timer down only in PLAY. An answer
 * or a time-out calls hideBlocks, whose last tween leads to the next quiz or, after ten quizzes,
 * to RESULT, which shows and saves the score.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// All quiz state lives in fields shared by the state handlers, the tween callbacks and the button
/// listeners, and _state decides which of them may act at a given moment.
/// </summary>
public class G13MManager : MonoBehaviour
{
    public GameObject _chatBox;
    public GameObject _canvasMain;
    public GameObject _panUITop;
    public GameObject _panUIBotton;
    public GameObject _panBoard;
    public GameObject _mGamePausePanel;
    public GameObject _mGameResultWindow;

    /// <summary>
    /// Each correct click adds one here; the total is shown by GameOver and saved alongside the
    /// score.
    /// </summary>
    int _countAnswerCorrect  = 0;
    /// <summary>
    /// Counts wrong clicks and time-outs alike, because CheckAnswer and TimeOver both increment it;
    /// it is only displayed, not saved.
    /// </summary>
    int _countAnswerWrong = 0;

    /// <summary>
    /// Clicking it enters PAUSE, which pauses the tweens and opens a new pause panel.
    /// </summary>
    public ToggleButton _butPause;
    public GameObject _flyingScore;
    public GameObject _resultCorrectImage;
    public GameObject _resultWrongImage;

    /// <summary>
    /// Taken from _panUITop in Start, it holds the timer (MaxTime, CurrentTime) and the quiz
    /// counter that decides when the game ends.
    /// </summary>
    MGameTopUIManager _mGameTopUIMan;

    public GameObject _panIntroMessage;
    public Text _textIntroMessage;


    public GameObject _answerObject;

    /// <summary>
    /// Prefab cloned 27 times for every quiz, since SetLevel always asks CreateBlocks for 3 by 3 by
    /// 3.
    /// </summary>
    public GameObject _cubeBlock;

    public GameObject _panelBody;

    /// <summary>
    /// Empty GameObject made in Start and cloned by CreateBlocks to act as the parent of each new
    /// group of cubes.
    /// </summary>
    GameObject _blockObjDummy;
    /// <summary>
    /// Parent of the current cubes; Update rotates it, and the pause and resume code pause and
    /// resume its tweens. It is destroyed and rebuilt for every quiz.
    /// </summary>
    GameObject _blockObj;
    GameObject _blockObj2;

    /// <summary>
    /// Resting local position of the top panel, saved before Start lifts the panel by 75 so that
    /// ShowUI can slide it back down.
    /// </summary>
    Vector3 _vec3TopUi;

    /// <summary>
    /// Read from GlobalSetting in Start; a higher level makes the missing-block range grow faster
    /// in SetLevel.
    /// </summary>
    int _level = 1;
    /// <summary>
    /// Raised once every _quizPerStepMax first-try correct answers; it also scales how much
    /// _rangeMax grows.
    /// </summary>
    int _step = 1;

    /// <summary>
    /// Not a count of cubes. It is the multiplier in the time penalty of the score, growing by one
    /// per step up to _objectCountMax.
    /// </summary>
    int _objectCount = 4;
    int _objectCountMax = 14;

    /// <summary>
    /// Bounds for UnityEngine.Random.Range on ints, whose upper bound is exclusive. With 3 and 5,
    /// each quiz hides 3 or 4 cubes.
    /// </summary>
    int _rangeMin = 3;
    int _rangeMax = 5;

    /// <summary>
    /// Number of first-try correct answers needed before SetLevel raises _step.
    /// </summary>
    int _quizPerStepMax = 3;

    /// <summary>
    /// Number of answer buttons, and also the number of equal slices the screen width is cut into
    /// to place them.
    /// </summary>
    const int _answerGridCount = 4;

    /// <summary>
    /// Set by SetState to the state that was active before the last change; the resume button
    /// copies it back into _state.
    /// </summary>
    State _stateBackup;
    State _state;

    // Current score of the current Quiz.
    float _resultScore = 0f;
    
    /// <summary>
    /// First-try correct answers since the last step increase, reset to zero when a step is gained.
    /// </summary>
    int _quizPerStepCount = 0;

    /// <summary>
    /// Slot index of the right button (0 to 3), not the number shown on it. The wrong-answer branch
    /// uses it to leave that button visible.
    /// </summary>
    int _correctAnswer;
    /// <summary>
    /// Clicks accepted in the current quiz. It stays zero after a time-out, so SetLevel does not
    /// count that quiz towards a step.
    /// </summary>
    int _slectedIndex = 0;
    /// <summary>
    /// Non-zero means this quiz was answered wrongly or timed out, which keeps SetLevel from
    /// counting it.
    /// </summary>
    int _wrongSelectionPerQuiz = 0;

    // I pull a list thinking that the number of objects will change and I will erase it by recycling it when I die.
    ArrayList _blockBuffer = new ArrayList();
    /// <summary>
    /// Cubes picked to vanish this quiz; the Contains check in CreateBlocks stops the same cube
    /// being picked twice.
    /// </summary>
    ArrayList _blockToKillBuffer = new ArrayList();
    ArrayList _objBuffer = new ArrayList();
    ArrayList _objBufferSelected = new ArrayList();
    /// <summary>
    /// The four buttons of the current quiz, destroyed at the start of each SetLevel.
    /// </summary>
    ArrayList _answerButtonBuffer = new ArrayList();

    /// <summary>
    /// The order matters: the top panel is raised by 75 here so that ShowUI's MoveBy of -75 brings
    /// it back to rest. SetState(INTRO) runs last, once the timer and quiz counter are set to 10
    /// seconds and 0 of 10.
    /// </summary>
    void Start()
    {
        _blockObjDummy = new GameObject();

        _butPause.onClick.AddListener(() => { SetState(State.PAUSE); });
        
        _vec3TopUi = _panUITop.transform.localPosition;
        _panUITop.transform.localPosition =  new Vector3(_vec3TopUi.x, _vec3TopUi.y +75f, _vec3TopUi.z);

        _mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();

        _mGameTopUIMan.MaxTime = 10f;
        _mGameTopUIMan.CurrentTime = 10f;
       
        _level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G13);

        _mGameTopUIMan.CurrentQuizCount = 0;

        _mGameTopUIMan.MaxQuizCount = 10;

        SetState(State.INTRO);
    }

    /// <summary>
    /// Starts two tweens at once: the top panel slides in over 0.6s and ends in OnCompleteShowUI,
    /// while the intro message is punched after 0.5s and ends in OnCompleteIntroReady, which
    /// carries the intro on.
    /// </summary>
    void ShowUI()
    {
        RectTransform _rtTopUI = _panUITop.GetComponent<RectTransform>();

        iTween.MoveBy(_panUITop, iTween.Hash(
                "y", -75f,
                "easeType", iTween.EaseType.easeOutCirc,
                "time", 0.6f, 
                "oncomplete", "OnCompleteShowUI",
                "oncompletetarget", this.gameObject
                ));

        iTween.PunchPosition(_panIntroMessage, iTween.Hash(
                "y", 0.5f,
                "easeType", iTween.EaseType.punch, 
                "time", 0.5f, 
                "delay", 0.5f,
                "oncomplete", "OnCompleteIntroReady",
                "oncompletetarget", this.gameObject
                ));
    }

    /// <summary>
    /// Shows the how-to text as a toast, then puts the top panel exactly on its saved position so
    /// it ends there whatever the tween left.
    /// </summary>
    void OnCompleteShowUI()
    {
        string _howto = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G13);
        showChatBox(_howto);

        _panUITop.transform.localPosition =  new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
    }

    /// <summary>
    /// Changes the intro text to START and punches it at 1.5s. The second tween moves it to a y of
    /// Screen.height plus 100 at 2s, and its completion enters PLAY_SETTING.
    /// </summary>
    void OnCompleteIntroReady()
    {
        _textIntroMessage.text = "START";
        iTween.PunchPosition(_panIntroMessage, iTween.Hash(
                "y", 0.5f,
                "x", 0.5f,
                "easeType", iTween.EaseType.punch,
                "time", 0.5f, 
                "delay", 1.5f,
                "oncompletetarget", this.gameObject
                ));

         iTween.MoveTo(_panIntroMessage, iTween.Hash(
                "y", Screen.height + 100,
                "easeType", iTween.EaseType.easeInBack,
                "time", 0.5f, 
                "delay", 2f,
                "oncomplete", "OnCompleteIntroStart",
                "oncompletetarget", this.gameObject
                ));
    }

    void OnCompleteIntroStart()
    {
        SetState(State.PLAY_SETTING);
    }


    //! create blocks
    void CreateBlocks(int WIDTH, int HIGHT, int TALL, int MISSING_BLOCKS)
    {
        int SIZE_WIDTH = WIDTH;
        int SIZE_HIGHT = HIGHT;
        int SIZE_TALL = TALL;
        // Spacing between cube centres; a side of 3 cubes spans 300 units.
        float SIZE_OUTLINE = 100;

        // initialize
        Destroy(_blockObj);
        for (int k = 0; k < _blockToKillBuffer.Count; k++)
        {
            GameObject go = (GameObject)_blockToKillBuffer[k];

            Destroy(go);
        }

        _blockToKillBuffer.Clear();
        
        for (int k = 0; k < _blockBuffer.Count; k++)
        {
            GameObject go = (GameObject)_blockBuffer[k];

            Destroy(go);
        }

        _blockBuffer.Clear();
        
        // AngleAxis with an angle of 0 is the identity rotation, so the new parent starts
        // unrotated at z 900 with scale 1.
        _blockObj = (GameObject)Instantiate(_blockObjDummy, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
        _blockObj.transform.localPosition = new Vector3(0f, 0f, 900f);
        _blockObj.transform.localScale = new Vector3(1f, 1f, 1f);

        float LENGTH_Z = SIZE_OUTLINE * SIZE_HIGHT;
        float LENGTH_X = SIZE_OUTLINE * SIZE_WIDTH;
        float LENGTH_Y = SIZE_OUTLINE * SIZE_TALL;

        int countCreated = 0;
        
        // The loop order (y, then x, then z innermost) fixes each cube's creation number, and with
        // it its pop-in delay and colour.
        for (int y = 0; y < SIZE_TALL; y++)
        {
            for (int x = 0; x < SIZE_WIDTH; x++)
            {
                for (int z = 0; z < SIZE_HIGHT; z++)
                {
                    GameObject square = (GameObject)Instantiate(_cubeBlock, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
                    // Each block is centred on the group. For a width of 3, LENGTH_X is 300, so x
                    // = 0 gives 150 - 0 - 50 = 100 and x = 2 gives 150 - 200 - 50 = -100. The same
                    // applies on y, and on z around 900.
                    square.transform.localPosition = new Vector3((LENGTH_X/2)-(SIZE_OUTLINE * x)-(SIZE_OUTLINE/2),
                                                                (LENGTH_Y/2)-(SIZE_OUTLINE * y)-(SIZE_OUTLINE/2),
                                                                900f+(LENGTH_Z/2)-(SIZE_OUTLINE * z)-(SIZE_OUTLINE/2)
                                                                );
                    
                    // Blocks start at zero scale and pop in one after another. countCreated adds
                    // 0.01s per block, so the 27th block starts at 0.76s.
                    square.transform.localScale = new Vector3(0f, 0f, 0f);
                    // Assigning transform.parent keeps the world position set above. Each cube
                    // therefore sits within 100 units of the parent's pivot at z 900 and turns
                    // with it.
                    square.transform.parent = _blockObj.transform;

                    _blockBuffer.Add(square);

                    iTween.ScaleTo(square, iTween.Hash(
                            "x", 1f,
                            "y", 1f,
                            "z", 1f,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0.5f, 
                            "delay", 0.5f + (0.01f * countCreated++),
                            "oncompletetarget", this.gameObject
                            ));

                    // countCreated has already been incremented by the delay expression above, so
                    // the first block has countCreated 1 and gets red. The colours then cycle red,
                    // green, blue.
                    if (countCreated % 3 == 0)
                    {
                        iTween.ColorTo(square, iTween.Hash(
                            "color", Color.blue,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0f, 
                            "delay", 0f,
                            "oncompletetarget", this.gameObject
                            ));
                    }
                    else if (countCreated % 3 == 1)
                    {
                        iTween.ColorTo(square, iTween.Hash(
                            "color", Color.red,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0f, 
                            "delay", 0.1f,
                            "oncompletetarget", this.gameObject
                            ));    
                    }
                    else
                    {
                        iTween.ColorTo(square, iTween.Hash(
                            "color", Color.green,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0f, 
                            "delay", 0.1f,
                            "oncompletetarget", this.gameObject
                            ));     
                    }

                }
            }
        } //!< end for

        // Starts at 1, so the first hidden cube shrinks at 1.1s and the n-th at 1 + 0.1n. With 5
        // missing, that is 1.1s up to 1.5s.
        int countHidden = 1;
        GameObject blockToKill = null;

        
        
        for (int i = 0; i < MISSING_BLOCKS; i++)
        {

            //! Generate block to Hide 
            int rand = UnityEngine.Random.Range(0, _blockBuffer.Count);
            blockToKill = (GameObject)_blockBuffer[rand];

            // re선택
            while(_blockToKillBuffer.Contains(blockToKill))
            {
                rand = UnityEngine.Random.Range(0, _blockBuffer.Count);
                blockToKill = (GameObject)_blockBuffer[rand];
            }


            _blockToKillBuffer.Add(blockToKill); 

            if (blockToKill != null)
            {
                // Only the last hidden block carries OnCompleteBlockSelected. Its delay, 1 + 0.1 *
                // countHidden, is the largest, so play and the timer start once every hidden
                // block has vanished. Zero missing blocks would never reach PLAY.
                if(i < (MISSING_BLOCKS-1))
                {
                    iTween.ScaleTo(blockToKill, iTween.Hash(
                        "x", 0f,
                        "y", 0f,
                        "z", 0f,
                        "easeType", iTween.EaseType.easeOutElastic,
                        "time", 0.5f, 
                        "delay", 1f + (0.1f * countHidden),
                        "oncompletetarget", this.gameObject
                        ));
                }
                else
                {
                    iTween.ScaleTo(blockToKill, iTween.Hash(
                        "x", 0f,
                        "y", 0f,
                        "z", 0f,
                        "easeType", iTween.EaseType.easeOutElastic,
                        "time", 0.5f, 
                        "delay", 1f + (0.1f * countHidden),
                        "oncomplete", "OnCompleteBlockSelected",
                        "oncompletetarget", this.gameObject
                        ));

                }
                

                countHidden++;
            }
        }

        // Set after all cubes are attached, so the whole group is raised by 80, tilted 45 degrees
        // about the (1,1,1) axis and shrunk to 0.6, showing three faces at once.
        _blockObj.transform.localPosition = new Vector3(0f, 80f, 900f);
        _blockObj.transform.rotation = Quaternion.AngleAxis(45f, Vector3.one);
        _blockObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
    }

    /// <summary>
    /// Called when the last hidden cube has finished shrinking. The timer is refilled to 10 seconds
    /// only now, so build time is not charged to the player before PLAY lets Update count down.
    /// </summary>
    void OnCompleteBlockSelected()
    {
        _mGameTopUIMan.MaxTime = 10f;
        _mGameTopUIMan.CurrentTime = 10f;    
        SetState(State.PLAY);
    }



    /// <summary>
    /// Runs on each entry to PLAY_SETTING. It first scores the quiz just finished, then builds the
    /// next cubes and buttons. On the first call both counters are zero, so nothing changes.
    /// </summary>
    void SetLevel()
    {
        // 정답시에 Level up
        if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0)
        {
            _quizPerStepCount++;

            // 3문제 푼 후 level step을 올림.
            if (_quizPerStepCount >= _quizPerStepMax)
            {
                _quizPerStepCount = 0;

                _step++;

                //INIT values
                _rangeMin = 3;
                // With level 1 and _rangeMax 5, reaching step 2 gives 5 + 2*2 = 9 and step 3 gives
                // 9 + 6 = 15. Step 4 gives 23, and step 5 gives 33, capped to 28.
                _rangeMax = Mathf.Min(_rangeMax + (1+_level) * _step, 28); // draws stay within the 27 blocks
                _objectCount++;

                
                if (_objectCount > _objectCountMax)
                {
                    _objectCount = _objectCountMax;
                }
            }
        }


        // The per-quiz counters are cleared only after they were read above; clearing them first
        // would stop every step increase.
        _slectedIndex = 0;
        _wrongSelectionPerQuiz = 0;

        // Remove old buttons.
        for (int k = 0; k <_answerButtonBuffer.Count; k++)
        {
            GameObject go = _answerButtonBuffer[k] as GameObject;

            if (go != null)
            {
                Destroy(go);
            }
        }

        _answerButtonBuffer.Clear();

        // create a random value in Range.
        int missingCount = UnityEngine.Random.Range(_rangeMin, _rangeMax);

        CreateBlocks(3, 3, 3, missingCount);


        // create three numbers that one of them is a right answer.
        RectTransform _rtBottonUi = _panUIBotton.GetComponent<RectTransform>();
        RectTransform _rtObj = _answerObject.GetComponent<RectTransform>();

        int _answerIndex = UnityEngine.Random.Range(0, _answerGridCount);

        // The four buttons show consecutive numbers, with the real count at _answerIndex. For
        // example, missingCount 5 at index 2 shows 3, 4, 5, 6. Because missingCount is at least 3
        // and the index at most 3, _lower never drops below 0.
        int _lower = missingCount - (_answerIndex);

        if (_lower <= 0)
        {
            _lower = 0;
        }

        for (int i=0; i < _answerGridCount; i++)
        {
            // Screen.width is an int, so the division is whole-number. On a 1080-wide screen each
            // slice is 270 and the centres are 135, 405, 675 and 945.
            float _offset = ((Screen.width/_answerGridCount) * i) + (Screen.width/_answerGridCount/2);
            
            GameObject _answerObj = (GameObject)Instantiate(_answerObject, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
            ToggleButton _butAnswer = _answerObj.GetComponent<ToggleButton>();
            
            // _lower equals missingCount on the correct slot, so every button is named after the
            // number it shows.
            _answerObj.name = "answerObj_" + _lower;
            _answerObj.transform.SetParent(_panUIBotton.transform);
            // Each button starts at the panel's origin and slides out to its slot in the MoveTo
            // below.
            _answerObj.transform.localPosition =  new Vector3(0f, 0f, 0f);
            _answerObj.transform.localScale = new Vector3(1f, 1f, 1f);

            _answerButtonBuffer.Add(_answerObj);


            if (i == _answerIndex)
            {   
                // Stores the slot index, which is what the wrong-answer branch compares button
                // positions against.
                _correctAnswer = i;
                _butAnswer.GetComponent<ButtonWithText>().buttonText = "" + missingCount;
                // _butAnswer is declared inside the loop, so each listener captures its own
                // button, not the last one made.
                _butAnswer.onClick.AddListener(() => { CheckAnswer(_butAnswer, true); });    
            }
            else
            {
                _butAnswer.GetComponent<ButtonWithText>().buttonText = "" + _lower;
                _butAnswer.onClick.AddListener(() => { CheckAnswer(_butAnswer, false); });       
            }
            

            iTween.MoveTo(_answerObj, iTween.Hash(
                        "x", _offset,
                        "easeType", iTween.EaseType.easeOutBack,
                        "time", 0.2f, 
                        "delay", 0.03f * _lower,
                        "oncompletetarget", this.gameObject
                        ));

            // _lower also advances on the correct slot, so the numbers shown stay consecutive
            // around missingCount.
            _lower++;
        }
    }

    /// <summary>
    /// Handles a click on an answer button: shows the right or wrong mark, adds the score, hides
    /// buttons, counts the quiz, and starts hideBlocks towards the next quiz or the result. BUTTON
    /// is the clicked button and ISANSWER says whether it showed the missing count.
    /// </summary>
    void CheckAnswer(ToggleButton BUTTON, bool ISANSWER)
    {
        // 버튼 한번만 동작 하도록 static으로 lock을 걸려 했지만
        // 상태체크로 refactoring
        if (_state != State.PLAY)
        {
            // hideBlocks switches to PLAY_HOLDTIMER at once, and a pause leaves PLAY too, so only
            // the first click of a quiz and no click during a pause gets past this check.
            return;
        }

        BUTTON.Animate();

        // Marks the quiz as answered so SetLevel may count it towards the next step.
        _slectedIndex++;

        if (ISANSWER)
        {
            _countAnswerCorrect++;

            GameObject _resultO = (GameObject)Instantiate(_resultCorrectImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
            _resultO.name = "resultO";
            _resultO.transform.SetParent(_panBoard.transform);
             _resultO.transform.localPosition =  new Vector3(0f, 0f, 0f);
            GameEffectManager _ge = _resultO.GetComponent<GameEffectManager>();
            _ge.ShowAndDestroy(0.5f, 0.2f, 1.5f);

            // Calculate score
            // Each block have -0.1f
            // There for the amount the score will be decreased is calculated by the time used multiply number of blocks and -0.1f
            float _score = _mGameTopUIMan.MaxTime - ((_mGameTopUIMan.MaxTime - _mGameTopUIMan.CurrentTime) * _objectCount * (0.1f));

            if (_score < 0)
            {
                _score = 0;
            }

            // Add the value to Result score
            _resultScore += _score;

            ShowFloatingScore(_panBoard.transform.localPosition, _score);

            // Every button but the clicked one shrinks away, leaving the chosen correct number on
            // screen.
            for (int k = 0; k <_answerButtonBuffer.Count; k++)
            {
                GameObject go = _answerButtonBuffer[k] as GameObject;

                ToggleButton _tb = go.GetComponent<ToggleButton>();

                if (_tb != BUTTON)
                {
                    _tb.HideScale();
                }
            }
        }
        else 
        {
            _countAnswerWrong++;

            _wrongSelectionPerQuiz++;

            GameObject _resultX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
            _resultX.name = "resultX";
            _resultX.transform.SetParent(_panBoard.transform);
            _resultX.transform.localPosition =  new Vector3(0f, 0f, 0f);
            GameEffectManager _ge = _resultX.GetComponent<GameEffectManager>();
            _ge.ShowAndDestroy(0.5f, 0.2f, 1.5f);

            // A wrong answer shows a floating +0, since ShowFloatingScore prefixes any score that
            // is not negative with a plus.
            ShowFloatingScore(_panBoard.transform.localPosition, 0);

            for (int k = 0; k <_answerButtonBuffer.Count; k++)
            {
                GameObject go = _answerButtonBuffer[k] as GameObject;

                ToggleButton _tb = go.GetComponent<ToggleButton>();
                
                // Compares the slot index, not the clicked button, so the correct button stays
                // visible and the clicked wrong one is hidden with the rest.
                if (k != _correctAnswer)
                {
                    _tb.HideScale();
                }
            }
        }
        

        // Counted once per quiz; at MaxQuizCount (10 from Start) the blocks hide and the game ends
        // instead of building another quiz.
        _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;

        // game finished!
        if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
        {
            hideBlocks(State.RESULT);
        }
        else
        {
            // 새 설정
            hideBlocks(State.PLAY_SETTING);
        }
    }

    /// <summary>
    /// Completion callback for the last cube in hideBlocks when another quiz follows.
    /// </summary>
    void OnCompleteGoToSetting()
    {
        SetState(State.PLAY_SETTING);
    }

    /// <summary>
    /// Completion callback for the last cube in hideBlocks on the tenth quiz.
    /// </summary>
    void OnCompleteGoToResult()
    {
        SetState(State.RESULT);
    }

    /// <summary>
    /// Creates a floating score text under _panBoard at V3. A negative SCORE is shown in red as is,
    /// and any other in teal with a plus sign. The f0 format rounds, so 8.8 shows as +9.
    /// </summary>
    void ShowFloatingScore(Vector3 V3, float SCORE)
    {
        GameObject _goScore = (GameObject)Instantiate(_flyingScore, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
        _goScore.name = "gainedScore_" + SCORE;
        _goScore.transform.SetParent(_panBoard.transform);
        _goScore.transform.localPosition =  V3;
        
        Text _textScore = _goScore.GetComponent<Text>();

        if(SCORE < 0)
        {
            _textScore.text = "" + SCORE.ToString("f0");    
            _textScore.color = new Color32(255, 0, 0, 255);
        }
        else
        {
            _textScore.text = "+" + SCORE.ToString("f0");    
            _textScore.color = new Color32(20, 199, 174, 255);
        }
        

        GameEffectManager _ge = _goScore.GetComponent<GameEffectManager>();
        _ge.FlyUpAndDestroy(100, 1.5f, 0f);
    }

    /// <summary>
    /// Stays 1 on touch devices; Update sets it to 5 on desktop.
    /// </summary>
    float rotationSpeed = 1.0f;
    public float Speed;
    /// <summary>
    /// Touch positions kept between frames so that a drag can turn the cubes.
    /// </summary>
    public Vector2 nowPos = new Vector2();
    public Vector2 prePos = new Vector2();
    public Vector3 movePos = new Vector3();

    /// <summary>
    /// Turns the cube group by mouse drag on desktop or by one-finger drag elsewhere, and spins it
    /// slowly when idle. In PLAY it also counts the timer down and calls TimeOver when the timer
    /// runs out. The rotation runs in every state.
    /// </summary>
    void Update()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            rotationSpeed = 5.0f;

            if (Input.GetMouseButton(0))
            {
                float mouseY = Input.GetAxis("Mouse Y");
                float mouseX = Input.GetAxis("Mouse X");

                if (_blockObj != null)
                {
                    // RotateAround with world axes turns the group about its own centre:
                    // horizontal motion turns it about world Y and vertical motion about world X.
                    _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(0f, 1f, 0f), -mouseX * rotationSpeed);
                    _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(1f, 0f, 0f), mouseY * rotationSpeed);
                }
            }
            else
            {
                 if (_blockObj != null)
                {
                    // Idle spin of -0.1 times rotationSpeed degrees each frame, that is -0.5 on
                    // desktop and -0.1 on touch.
                    _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(0f, 1f, 0f), (-1f * 0.1f) * rotationSpeed);
                }
                
            }
        }
        else
        {
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    // Seeds prePos when a touch begins so that the first Moved frame has something
                    // to subtract from.
                    prePos = touch.position - touch.deltaPosition;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    nowPos = touch.position - touch.deltaPosition;
                    movePos = prePos - nowPos;

                    if (_blockObj != null)
                    {
                        // movePos.x turns the group about world Y, and the sign-flipped movePos.y
                        // turns it about world X.
                        _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(0f, 1f, 0f), movePos.x * rotationSpeed);
                        _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(1f, 0f, 0f), -movePos.y * rotationSpeed);
                    }

                    prePos = touch.position - touch.deltaPosition;
                }
                else if (touch.phase == TouchPhase.Ended)
                {

                }   
            }
            else
            {
                if (_blockObj != null)
                {
                    _blockObj.transform.RotateAround(_blockObj.transform.position, new Vector3(0f, 1f, 0f), (-1f * 0.1f) * rotationSpeed);
                }
            }

            
        }

        // Only PLAY runs the timer; PAUSE and PLAY_HOLDTIMER leave CurrentTime frozen.
        switch (_state)
        {
            case State.PLAY:
            _mGameTopUIMan.CurrentTime -= Time.deltaTime;

            // you lose ==> 틀린 문제에 대한 저장을 한다, 넘어간다.
            if(_mGameTopUIMan.CurrentTime <= 0)
            {
                // TimeOver leads to hideBlocks, which leaves PLAY at once, so this is called only
                // once per quiz.
                TimeOver();
            }
            break;
        }

        
    }

    /// <summary>
    /// The switch runs before _state is overwritten, so _stateBackup ends up holding the state that
    /// was active before ST. Pausing from PLAY therefore stores PLAY, and resuming restores it
    /// without running its entry action again.
    /// </summary>
    void SetState(State ST)
    {
        // Only INTRO, PLAY_SETTING, PAUSE, RESULT and GOTOMAIN have entry actions. The other
        // states, including PLAY_HOLDTIMER, which has no case, only change _state.
        switch (ST)
		{
            case State.INTRO:
                ShowUI();
            break;

            case State.READY:
            break;

            case State.START:
            break;

            case State.PLAY_SETTING:
                SetLevel();
            break;

            case State.PLAY:
            break;

            case State.PAUSE:
                // The intro's and the blocks' tweens wait with the timer, so their callbacks do not
                // move the game on under the pause panel.
                iTween.Pause(_panIntroMessage, true);
                if (_blockObj != null)
                {
                    iTween.Pause(_blockObj, true);
                }
                _butPause.Animate();
                ShowPausePanel();
            break;

            case State.RESUME:
            break;

            case State.RESULT:
                
                // The score is shown and saved once, zero included; a second RESULT entry finds
                // _state already at RESULT.
                if (_state != State.RESULT) // for some error handling.
                {
                    GameOver();

                    // GameOver reads _resultScore before it is reset here. The saved score is
                    // truncated by the int cast, so 87.6 is saved as 87.
                    GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G13, (int)_resultScore, _countAnswerCorrect);

                    _resultScore = 0;    
                }
                
            break;

            case State.GOTOMAIN:
                // GetHashCode on this enum gives its underlying number, which is used as the build
                // index of the scene to load.
                SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
            break;
        }

        _stateBackup = _state;
        _state = ST;
	}

    /// <summary>
    /// Treats running out of time as a wrong answer: it counts it, shows the wrong mark briefly,
    /// and moves on like CheckAnswer. It gives no floating score and hides no buttons, and since
    /// _slectedIndex stays 0, SetLevel does not count the quiz.
    /// </summary>
    void TimeOver()
    {
        _countAnswerWrong++;

        _wrongSelectionPerQuiz++;

        GameObject _resultX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.one));
        _resultX.name = "resultX";
        _resultX.transform.SetParent(_panBoard.transform);
         _resultX.transform.localPosition =  new Vector3(0f, 0f, 0f);
        GameEffectManager _ge = _resultX.GetComponent<GameEffectManager>();
        _ge.ShowAndDestroy(0.5f, 0.2f, 0.5f);

        _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;

        // game finished!
        if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
        {
             hideBlocks(State.RESULT);
        }
        else
        {
            // 새 설정
            hideBlocks(State.PLAY_SETTING);   
        }
    }

    /// <summary>
    /// First enters PLAY_HOLDTIMER to stop the timer and refuse clicks. It then shrinks the cubes
    /// one by one, 0.01s apart, and only the last cube's tween carries the callback that enters
    /// GOTO_STATE. With 27 cubes that last one starts at 0.1 + 0.26 = 0.36s, the latest of all.
    /// </summary>
    void hideBlocks(State GOTO_STATE)
    {
        SetState(State.PLAY_HOLDTIMER);

        for (int k = 0; k < _blockBuffer.Count; k++)
        {
            GameObject go = (GameObject)_blockBuffer[k];


            if (k < _blockBuffer.Count - 1)
            {
                iTween.ScaleTo(go, iTween.Hash(
                    "x", 0f,
                    "y", 0f,
                    "z", 0f,
                    "easeType", iTween.EaseType.easeOutElastic,
                    "time", 0.5f, 
                    "delay", 0.1f + (0.01f * k),
                    "oncompletetarget", this.gameObject
                    ));
            }
            else
            {
                 // 다 끝냈으면 
                switch(GOTO_STATE)
                {
                    case State.PLAY_SETTING:
                        iTween.ScaleTo(go, iTween.Hash(
                            "x", 0f,
                            "y", 0f,
                            "z", 0f,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0.5f, 
                            "delay", 0.1f + (0.01f * k),
                            "oncomplete", "OnCompleteGoToSetting",
                            "oncompletetarget", this.gameObject
                            ));
                        break;
                    case State.RESULT:
                        iTween.ScaleTo(go, iTween.Hash(
                            "x", 0f,
                            "y", 0f,
                            "z", 0f,
                            "easeType", iTween.EaseType.easeOutElastic,
                            "time", 0.5f, 
                            "delay", 0.1f + (0.01f * k),
                            "oncomplete", "OnCompleteGoToResult",
                            "oncompletetarget", this.gameObject
                            ));
                        break;
                }    
            }
        }
    }

    //! Show result image that visualize user result result.
    void GameOver()
    {
        _panBoard.SetActive(false);

        string _title = "Result";
        string _score = "" + _resultScore.ToString("f0");
        string _neuron = "+" + _countAnswerCorrect + " Neuron";

        string _success = ":" + _countAnswerCorrect.ToString("f0");
        string _failure = ":" + _countAnswerWrong.ToString("f0");

        showResultWindow(_title, _score, _neuron, _success, _failure);
    }

    /// <summary>
    /// Places a toast under _panBoard at y -290 and hands it the message and the display time, 2
    /// seconds unless TIME is given.
    /// </summary>
    public void showChatBox(string MESSAGE, float TIME = 2.0f)
    {
        GameObject goToast = (GameObject)Instantiate(_chatBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.zero));
        goToast.transform.SetParent(_panBoard.gameObject.transform);
        goToast.transform.localScale = Vector3.one;
        goToast.transform.localPosition = new Vector3(0f, -290f, 0f);

        goToast.transform.name = "Toast";
        ChatBoxManager _chatBoxMan = goToast.GetComponent<ChatBoxManager>();
        _chatBoxMan.SetChatBox(MESSAGE, TIME);
    }

    /// <summary>
    /// Builds a new result window on the main canvas and passes the strings through to it. Its
    /// close button leads to GOTOMAIN, which loads the main scene.
    /// </summary>
    public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG)
    {
        GameObject _goResultWindow = (GameObject)Instantiate(_mGameResultWindow, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.zero));
        _goResultWindow.transform.SetParent(_canvasMain.gameObject.transform);
        _goResultWindow.transform.localScale = Vector3.one;
        _goResultWindow.transform.localPosition = Vector3.zero;

        _goResultWindow.transform.name = "Result Window";
        MGameResultWindowUIManager _mGameResultWindowMan = _goResultWindow.GetComponent<MGameResultWindowUIManager>();
        _mGameResultWindowMan.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);

        _mGameResultWindowMan._butClose.onClick.AddListener(() => { SetState(State.GOTOMAIN); });
    }

    /// <summary>
    /// A new pause panel is created on each pause. Its stop button loads the main scene, and its
    /// resume button is wired below.
    /// </summary>
    void ShowPausePanel()
    {
        GameObject _goPausePanel = (GameObject)Instantiate(_mGamePausePanel, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0f, Vector3.zero));
        _goPausePanel.transform.SetParent(_canvasMain.transform);
        _goPausePanel.transform.localScale = Vector3.one;
        _goPausePanel.transform.localPosition = Vector3.zero;

        _goPausePanel.transform.name = "Pause panel";
        MGamePausePanelManager _mGamePausePanelMan = _goPausePanel.GetComponent<MGamePausePanelManager>();
        _mGamePausePanelMan._butStop.onClick.AddListener(() => { SetState(State.GOTOMAIN); });
        // Resume goes back to whatever state was active before the pause, without its entry
        // action, and lets the paused tweens run on.
        _mGamePausePanelMan._butResume.onClick.AddListener(() => {
            iTween.Resume(_panIntroMessage, true);
            if (_blockObj != null)
            {
                iTween.Resume(_blockObj, true);
            }
            _state = _stateBackup;
        });
    }
    
    /// <summary>
    /// PLAY is the only state in which the timer runs and clicks count; PLAY_HOLDTIMER covers the
    /// time while cubes shrink between quizzes.
    /// </summary>
    enum State
    {
        INTRO,
        READY,
        START,
        PLAY_SETTING,
        PLAY,
        PLAY_HOLDTIMER,
        PAUSE,
        RESUME,
        RESULT,
        GOTOMAIN
    }
}
