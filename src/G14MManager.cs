/*
 * Runs a timed spatial quiz. Four 3×3×3 clusters of cubes are built, and the same random cubes are
 * scaled away from three of them while a different, equally sized set goes from the fourth. The
 * player then clicks the button whose index matches the odd cluster before the countdown ends.
 * Control moves through SetState: Start enters INTRO, whose iTween callback chain ends in
 * PLAY_SETTING, and SetLevel rebuilds the clusters and buttons there. The cube-removal tweens'
 * callback then enters PLAY, where Update counts the timer down. A click or a timeout scores the
 * quiz and calls hideBlocks, whose tween callback returns to PLAY_SETTING or, after the tenth
 * quiz, enters RESULT.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using JsonFx.Json;

//==================================================================================================================================================
public class G14MManager : MonoBehaviour
{
    [SerializeField] public GameObject _chatBox;
    [SerializeField] public GameObject _canvasMain;

    [SerializeField] public GameObject _panUITop;
    [SerializeField] public GameObject _panUIBotton;
    [SerializeField] public GameObject _panBoard;
    [SerializeField] public GameObject _mGamePausePanel;
    [SerializeField] public GameObject _mGameResultWindow;
    /// <summary>
    /// Totals across the whole game; a timeout adds to the wrong count just as a wrong click does.
    /// </summary>
    private int _countAnswerCorrect = 0;
    private int _countAnswerWrong = 0;
    [SerializeField] public ToggleButton _butPause;

    [SerializeField] public GameObject _flyingScore;
    [SerializeField] public GameObject _resultCorrectImage;
    [SerializeField] public GameObject _resultWrongImage;
    private MGameTopUIManager _mGameTopUIMan;

    [SerializeField] public GameObject _panIntroMessage;
    [SerializeField] public Text _textIntroMessage;

    [SerializeField] public GameObject _answerObject;
    [SerializeField] public GameObject _cubeBlock;

    [SerializeField] public GameObject _panelBody;
    
    /// <summary>
    /// Empty GameObject made in Start and cloned as each cluster's root; CreateBlocks parents cubes
    /// to the clones and destroys only the clones.
    /// </summary>
    private GameObject _blockObjDummy;
    /// <summary>
    /// The four cluster roots; Update turns every non-null entry each frame, whatever the state.
    /// </summary>
    private GameObject[] _blockObj;
    private GameObject _blockObj2;
    
    /// <summary>
    /// Rest position of the top panel, saved before Start lifts it 75 units so that ShowUI can
    /// slide it back down.
    /// </summary>
    private Vector3 _vec3TopUi;

    private enum State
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
    };

    /// <summary>
    /// State in force before the latest SetState call; the pause panel's resume button restores it.
    /// </summary>
    private State _stateBackup;
    private State _state;

    /// <summary>
    /// Sum of the per-quiz scores; it is saved and zeroed when RESULT is first entered.
    /// </summary>
    private float _resultScore;
    /// <summary>
    /// Counts quizzes answered right with no wrong click; every _quizPerStepMax of them raises
    /// _step in SetLevel.
    /// </summary>
    private int _quizPerStepCount;

    /// <summary>
    /// _answer is the odd cluster's index and _correctAnswer the matching button's index; both come
    /// from the same positionOfAnswer in SetLevel, so they are equal.
    /// </summary>
    private int _answer;
    private int _correctAnswer;
    /// <summary>
    /// Clicks made in CheckAnswer during the current quiz; SetLevel reads it with
    /// _wrongSelectionPerQuiz to judge the quiz just finished, then resets both.
    /// </summary>
    private int _slectedIndex;

    private int _wrongSelectionPerQuiz;

    private int _level = 1;
    private int _step = 1;

    private int _objectCount = 4;
    private int _objectCountMax = 14;

    /// <summary>
    /// Bounds on the number of removed cubes, passed to Random.Range(int, int), whose upper bound
    /// is exclusive: 3 and 5 give 3 or 4.
    /// </summary>
    private int _rangeMin = 3;
    private int _rangeMax = 5;

    private int _quizPerStepMax = 3;

    /// <summary>
    /// One list per cluster holding every cube in creation order, so a list index equals the number
    /// in that cube's name.
    /// </summary>
    private ArrayList[] _blockBuffer           = new ArrayList[4];
    /// <summary>
    /// Cubes scaled away from the clusters; the next CreateBlocks destroys them.
    /// </summary>
    private ArrayList _blockToKillBuffer       = new ArrayList();
    /// <summary>
    /// Cube indices removed from each of the three matching clusters.
    /// </summary>
    private ArrayList _blockMissingIndexBuffer = new ArrayList();
    /// <summary>
    /// Cube indices removed from the odd cluster; this list is kept disjoint from the one above, so
    /// its removed set never overlaps theirs.
    /// </summary>
    private ArrayList _blockMissingIndexBuffer2 = new ArrayList();
    private ArrayList _objBuffer               = new ArrayList();
    private ArrayList _objBufferSelected       = new ArrayList();

    /// <summary>
    /// Answer buttons of the current quiz, destroyed and rebuilt by each SetLevel.
    /// </summary>
    private ArrayList _answerButtonBuffer      = new ArrayList();
    private float rotationSpeed = 1.0F;

    //==============================================================================================================================================
    void Start()
    {
        _blockObjDummy = new GameObject();
        _blockObj      = new GameObject[4];
        // The pause button can enter PAUSE from any state; SetState records the state it leaves in
        // _stateBackup for resume.
        _butPause.onClick.AddListener(() => { this.SetState(State.PAUSE); });

        // The panel is lifted 75 units out of place here; ShowUI moves it back by the same amount.
        _vec3TopUi = _panUITop.transform.localPosition;
        _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y + 75.0F, _vec3TopUi.z);
        _mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
        // The bar's maximum is 15 seconds, but each quiz starts at 10, so an instant right answer
        // scores at most 10 × 10 / 15 ≈ 6.67, shown as +7.
        _mGameTopUIMan.MaxTime = 15.0f;
        _mGameTopUIMan.CurrentTime = 10.0f;

        this._level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G14);

        // Ten quizzes per game: CheckAnswer and TimeOver both head to RESULT once CurrentQuizCount
        // reaches MaxQuizCount.
        _mGameTopUIMan.CurrentQuizCount = 0;
        _mGameTopUIMan.MaxQuizCount = 10;

        // INTRO's entry action, ShowUI, starts the tween chain that leads to the first quiz.
        SetState(State.INTRO);
    }

    //==============================================================================================================================================
    private void ShowUI() {
        // Two tweens start together. The top panel slides down 75 units over 0.6 s, and after a
        // 0.5 s delay the intro message bounces; that bounce's completion chains to
        // OnCompleteIntroReady.
        RectTransform rectTrans_panLeftTop = _panUITop.GetComponent<RectTransform>();
        iTween.MoveBy(_panUITop, iTween.Hash("y", -75.0F, "easeType", iTween.EaseType.linear, "time", 0.6f, "oncomplete", "OnCompleteShowUI", "oncompletetarget", this.gameObject));
        iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 0.5f, "oncomplete", "OnCompleteIntroReady", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// Runs when the top panel's slide ends: it shows the game's how-to text for 2 seconds and sets
    /// the panel exactly to the position saved in Start.
    /// </summary>
    private void OnCompleteShowUI() {
        string str_Message = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G14);
        showChatBox(str_Message, 2.0F);
        _panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
    }

    /// <summary>
    /// Second intro step: it relabels the message, bounces it again after 1.5 s and moves it above
    /// the top of the screen after 2 s; that move's completion starts the first quiz.
    /// </summary>
    private void OnCompleteIntroReady() {
        _textIntroMessage.text = "START";
        iTween.PunchPosition(_panIntroMessage, iTween.Hash("y", 0.5f, "x", 0.5f, "easeType", iTween.EaseType.easeInBounce, "time", 0.5f, "delay", 1.5f, "oncompletetarget", this.gameObject));
        iTween.MoveTo(_panIntroMessage, iTween.Hash("y", Screen.height + 100, "easeType", iTween.EaseType.spring, "time", 0.5f, "delay", 2f, "oncomplete", "OnCompleteIntroStart", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// Last intro step; PLAY_SETTING runs SetLevel, which builds the first quiz.
    /// </summary>
    private void OnCompleteIntroStart() {
        SetState(State.PLAY_SETTING);
    }
    //==============================================================================================================================================

    void CreateBlocks(int WIDTH, int HIGHT, int TALL, int MISSING_BLOCKS, int ANSWER)
    {
        // Builds four WIDTH×HIGHT×TALL clusters and removes MISSING_BLOCKS cubes from each.
        // Clusters other than ANSWER lose the same indices, while ANSWER loses indices none of
        // them lose. The selection loops below can only finish when 2 × MISSING_BLOCKS + 1
        // distinct indices exist among WIDTH × HIGHT × TALL.
        _answer = ANSWER;
        int width  = WIDTH;
        int hight  = HIGHT;
        int tall   = TALL;
        float scale = 100.0F;
        // Destroying an old root also destroys the cubes parented under it.
        for  (int m = 0; m < _blockObj.Length; m++ ) {
            if (_blockObj[m] != null) {
                Destroy(_blockObj[m]);
            }
        }
        for  (int n = 0; n < _blockToKillBuffer.Count; n++ ) {
            GameObject obj = (GameObject)_blockToKillBuffer[n];
            Destroy(obj);
        }
        _blockToKillBuffer.Clear();
        
        // Each cluster gets a fresh, empty cube list.
        for (int n = 0; n < 4; n++)
        {
            _blockBuffer[n] = new ArrayList();
            for  (int x = 0; x < _blockBuffer[n].Count; x++ ) {
                GameObject obj = (GameObject)_blockBuffer[n][x];
                Destroy(obj);
            }
        _blockBuffer[n].Clear();
        }
        
        
        _blockMissingIndexBuffer.Clear();
        int idxMissingCube = 0;
        if (_blockMissingIndexBuffer.Count == 0)
        {
            // Draws random indices until MISSING_BLOCKS distinct ones are found; a repeat is
            // simply drawn again.
            while (idxMissingCube < MISSING_BLOCKS)
            {
                int findCubeNum = UnityEngine.Random.Range(0, width * hight * tall);
                if (_blockMissingIndexBuffer.Contains(findCubeNum) == false)
                {
                    _blockMissingIndexBuffer.Add(findCubeNum);
                    idxMissingCube++;
                }
            }
        }

        _blockMissingIndexBuffer2.Clear();
        idxMissingCube = 0;
        if (_blockMissingIndexBuffer2.Count == 0)
        {
            // Draws one more index than the odd cluster uses, each outside both lists; only the
            // first MISSING_BLOCKS entries are read below.
            while (idxMissingCube < MISSING_BLOCKS + 1)
            {
                int findCubeNum = UnityEngine.Random.Range(0, width * hight * tall);
                if (_blockMissingIndexBuffer2.Contains(findCubeNum) == false && _blockMissingIndexBuffer.Contains(findCubeNum) == false)
                {
                    _blockMissingIndexBuffer2.Add(findCubeNum);
                    idxMissingCube++;
                }
            }
        }

        int turnOffset = UnityEngine.Random.Range(0, 10);
        for (int n = 0; n < 4; n++)
        {
            // Each cluster root is a clone of the empty dummy, placed at z 900 like the centre of
            // the cubes.
            _blockObj[n] = (GameObject)Instantiate(_blockObjDummy, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
            _blockObj[n].transform.localPosition = new Vector3(0.0F, 0.0F, 900F);
            _blockObj[n].transform.localScale    = new Vector3(1.0F, 1.0F, 1.0F);

            float lengthZ = scale * hight;
            float lengthX = scale * width;
            float lengthY = scale * tall;

            int idxCountCubeObj = 0;
			// Cubes are made with j (TALL) outermost and k (HIGHT) innermost, so in a 3×3×3
			// cluster the cube at j, i, k has index j × 9 + i × 3 + k in both the buffer and its
			// name.
			for (int j = 0; j < tall; j++) {
				for (int i = 0; i < width; i++) {
					for (int k = 0; k < hight; k++) {
                        GameObject objCube = (GameObject)Instantiate(_cubeBlock, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
                        // These positions centre the cluster on the root. With scale 100 and width
                        // 3, x is 150 − 100i − 50, giving 100, 0 and −100; the 900 added to z
                        // matches the root's z.
                        objCube.transform.localPosition = new Vector3(lengthX / 2 - scale * i - scale / 2, lengthY / 2 - scale * j - scale / 2, 900  + (lengthZ / 2 - scale * k - scale / 2));
                        objCube.transform.localScale    = new Vector3( 0, 0, 0);
                        // Setting parent keeps the world position, so each cube keeps its offset
                        // from the root's centre and then follows the root's move, turn and half
                        // scale.
                        objCube.transform.parent = _blockObj[n].transform;
                        objCube.name = "subCube_" + idxCountCubeObj;

                        _blockBuffer[n].Add(objCube);

                        // Each cube grows from scale 0 to 1, staggered 0.01 s per cube after 0.5
                        // s; the post-increment here runs before the colour test below.
                        iTween.ScaleTo(objCube, iTween.Hash("x", 1f, "y", 1f, "z", 1F, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 0.5f + 0.01f * idxCountCubeObj++, "oncompletetarget", this.gameObject));
                    
                        // The test sees the index already incremented, so cube 0 gets red, cube 1
                        // green and cube 2 blue, repeating every three cubes.
                        if (idxCountCubeObj % 3 == 0)      { iTween.ColorTo(objCube, iTween.Hash("color", Color.blue,  "easeType", iTween.EaseType.easeOutExpo, "time", 0.0f, "delay", 0.0f, "oncompletetarget", this.gameObject)); }
                        else if (idxCountCubeObj % 3 == 1) { iTween.ColorTo(objCube, iTween.Hash("color", Color.red,   "easeType", iTween.EaseType.easeOutExpo, "time", 0.0f, "delay", 0.1f, "oncompletetarget", this.gameObject)); }
                        else                               { iTween.ColorTo(objCube, iTween.Hash("color", Color.green, "easeType", iTween.EaseType.easeOutExpo, "time", 0.0f, "delay", 0.1f, "oncompletetarget", this.gameObject)); }

                    }
				}
			}

            int idxCountSub = 1;
            GameObject objSubCube = null;

            // Scales MISSING_BLOCKS cubes of this cluster to zero, 0.1 s apart after 1 s; these
            // cubes stay in _blockBuffer and are also queued in _blockToKillBuffer.
            for (int j = 0; j < MISSING_BLOCKS; j++)
            {
                int idxSubCube = 0;
                // The odd cluster reads its own index list; the other three read the shared list
                // and so lose the same cubes.
                if (n == ANSWER)
                {
                    idxSubCube = (int)_blockMissingIndexBuffer2[j];
                    
                }
                else
                {
                    idxSubCube = (int)_blockMissingIndexBuffer[j];
                    
                }

                objSubCube = (GameObject)_blockBuffer[n][idxSubCube];
                _blockToKillBuffer.Add(objSubCube);
                if (objSubCube != null) {
                    // Only each cluster's last removal carries the callback, so
                    // OnCompleteBlockSelected runs four times, once per cluster, all at the same
                    // delay. With 4 missing cubes, that last removal starts at 1.4 s and ends at
                    // 1.9 s.
                    if (j < MISSING_BLOCKS - 1) {
                        iTween.ScaleTo(objSubCube, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 1.0F + (0.1F * idxCountSub), "oncompletetarget", this.gameObject));
                    }
                    else {
                        iTween.ScaleTo(objSubCube, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 1.0F + (0.1F * idxCountSub), "oncomplete", "OnCompleteBlockSelected", "oncompletetarget", this.gameObject));
                    }
                    idxCountSub++;
                }
            }

            // The four roots form a 2×2 grid 320 units apart: 0 is top-left, 1 top-right, 2
            // bottom-left and 3 bottom-right.
            if      (n == 0) { _blockObj[n].transform.localPosition = new Vector3(-160, 160, 900); }
            else if (n == 1) { _blockObj[n].transform.localPosition = new Vector3(160, 160, 900); }
            else if (n == 2) { _blockObj[n].transform.localPosition = new Vector3(-160, -160, 900); }
            else if (n == 3) { _blockObj[n].transform.localPosition = new Vector3(160, -160, 900); }

            // Cluster n is turned 45 + (n + turnOffset) × 90 degrees about (1,1,1), so
            // neighbouring clusters differ by 90 degrees and the random offset varies the set
            // between quizzes; with turnOffset 2, cluster 0 is turned 225 degrees.
            _blockObj[n].transform.rotation = UnityEngine.Quaternion.AngleAxis(45 + (n+ turnOffset) * 90, Vector3.one);

            // Half scale on the root halves the 300-unit cube spacing of a 3-wide cluster to 150
            // units.
            _blockObj[n].transform.localScale = new Vector3( 0.5F, 0.5F, 0.5F);
        }
        
    }

    //==============================================================================================================================================
    private void OnCompleteBlockSelected() {
        // Restarts the countdown at 10 of 15 seconds and opens the quiz to clicks; the four calls
        // from the four clusters arrive together, so the timer is reset only at the start.
        _mGameTopUIMan.MaxTime = 15.0f;
        _mGameTopUIMan.CurrentTime = 10.0f;
        SetState(State.PLAY);
    }

    private void SetLevel()
    {

        // A quiz counts only if a button was clicked and none of the clicks was wrong; a timeout
        // leaves _slectedIndex at 0. SetLevel runs at the start of each quiz, so it judges the
        // quiz just finished.
        if (_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0)　// 問題に対して正答できたらレベルを上げる。
        {
                _quizPerStepCount++;
                // Every third counted quiz raises _step and widens rangeMax by the new step, so 5
                // becomes 7, then 10, then 14. In ten quizzes, step-ups can happen only before
                // quizzes 4, 7 and 10, so missingCount peaks at 13. That needs 27 distinct
                // indices, exactly the cubes of a 3×3×3 cluster.
                if ( _quizPerStepCount >= _quizPerStepMax)
                {
                    _quizPerStepCount = 0;
                    ++this._step;
                    this._rangeMin = 3;
                    this._rangeMax = this._rangeMax + (1 * this._step);

                    this._objectCount = this._objectCount + (1);
                    if (_objectCount > _objectCountMax)
                    {
                        _objectCount = _objectCountMax;
                    }
                }
        }

        this._slectedIndex = 0;
        this._wrongSelectionPerQuiz = 0;

        // Old buttons go before new ones are made; on the first quiz the list is empty.
        for (int i = 0; i < _answerButtonBuffer.Count; i++)
        {
            GameObject obj = _answerButtonBuffer[i] as GameObject;
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        _answerButtonBuffer.Clear();
        
        // The upper bound is exclusive, so the first quizzes remove 3 or 4 cubes.
        int missingCount = Random.Range(this._rangeMin, this._rangeMax);

        RectTransform rectTrans_panRightBot = this._panUIBotton.GetComponent<RectTransform>();
        RectTransform rectAnswerObj = this._answerObject.GetComponent<RectTransform>();

        // One random position serves as both the odd cluster's index and the correct button's
        // index.
        int positionOfAnswer = Random.Range(0, 4);
        // オブジェクト生成
        CreateBlocks(3, 3, 3, missingCount, positionOfAnswer);

        int answerValue = (missingCount - positionOfAnswer);
        answerValue = 1;
        // Labels the buttons 1 to 4 from left to right; only the one at positionOfAnswer reports a
        // right answer.
        for (int i = 0; i < 4; i++)
        {

            // Centre of one of four equal columns, in integer pixels: on a 1080-wide screen that
            // gives 135, 405, 675 and 945.
            float tempXPos = Screen.width / 4 * i + Screen.width / 4 / 2;

            //---------------------------------
            GameObject answerObj = (GameObject)Instantiate(_answerObject, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
            answerObj.name = "answerObj_" + answerValue;
            answerObj.transform.SetParent(_panUIBotton.transform);
            answerObj.transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
            answerObj.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
            _answerButtonBuffer.Add(answerObj);

            ToggleButton _butAnswer = answerObj.GetComponent<ToggleButton>();
            // 今回の解答である組合番号を生成
            if (i == positionOfAnswer)
            {
                _correctAnswer = i;
                _butAnswer.GetComponent<ButtonWithText>().buttonText = string.Empty + answerValue;
                // The lambda captures this iteration's _butAnswer, declared inside the loop, so
                // each button passes itself.
                _butAnswer.onClick.AddListener(() => { CheckAnswer(_butAnswer, true); });
            }
            else
            {
                _butAnswer.GetComponent<ButtonWithText>().buttonText = string.Empty + answerValue;
                _butAnswer.onClick.AddListener(() => { CheckAnswer(_butAnswer, false); });
            }

            iTween.MoveTo(answerObj, iTween.Hash("x", tempXPos, "easeType", iTween.EaseType.spring, "time", 0.2f, "delay", 0.03f * answerValue, "oncompletetarget", this.gameObject));

            answerValue++;

        }
    
    }

    private void CheckAnswer(ToggleButton BUTTON, bool ISANSWER)
    {
        // Clicks outside PLAY are ignored, which covers the build-up, the hold after an answer and
        // pause, so one click decides each quiz.
        if (_state != State.PLAY)
        {
            return;
        }
        BUTTON.Animate();

        _slectedIndex++;
        if (ISANSWER == true)
        {
            _countAnswerCorrect = _countAnswerCorrect + 1;
            GameObject _resultO = (GameObject)Instantiate(_resultCorrectImage, new Vector3(0.0F, 0.0F, 0.0F),
                                     Quaternion.AngleAxis(0.0f, Vector3.one));
            _resultO.name = "resultO";
            _resultO.transform.SetParent(_panBoard.transform);
            _resultO.transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
            GameEffectManager _GameEffectManager = _resultO.GetComponent<GameEffectManager>();
            _GameEffectManager.ShowAndDestroy(0.5F, 0.2F, 1.5F);

            // The score falls linearly with time used: at 7.5 of 15 s left it is 5, and the clamp
            // keeps it at zero if the timer has gone below zero.
            float score = 10.0f * _mGameTopUIMan.CurrentTime / _mGameTopUIMan.MaxTime;
            if (score < 0)
            {
                score = 0;
            }
            _resultScore += score;

            ShowFloatingScore(_panBoard.transform.localPosition, score);
            // After a right answer only the clicked button stays visible.
            for (int i = 0; i < _answerButtonBuffer.Count; i++)
            {
                GameObject answerObj   = _answerButtonBuffer[i] as GameObject;
                ToggleButton _butAnswer = answerObj.GetComponent<ToggleButton>();
                
                if (_butAnswer != BUTTON)
                {
                    _butAnswer.HideScale();
                }
            }

        }
        else
        {
            _countAnswerWrong++;
            _wrongSelectionPerQuiz++;

            GameObject _resultX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
            _resultX.name = "resultX";
            _resultX.transform.SetParent(_panBoard.transform);
            _resultX.transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
            GameEffectManager _GameEffectManager = _resultX.GetComponent<GameEffectManager>();
            _GameEffectManager.ShowAndDestroy(0.5F, 0.2F, 1.5F);

            ShowFloatingScore(_panBoard.transform.localPosition, 0.0f);
            // After a wrong answer only the correct button stays visible, showing the player which
            // one it was.
            for (int i = 0; i < _answerButtonBuffer.Count; i++)
            {
                GameObject answerObj   = _answerButtonBuffer[i] as GameObject;
                ToggleButton _butAnswer = answerObj.GetComponent<ToggleButton>();
                
                if (i != _correctAnswer)
                {
                    _butAnswer.HideScale();
                }
            }

        }

        // The tenth answered or timed-out quiz ends the game; either way hideBlocks runs, and its
        // tween callback enters the next state.
        _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
        if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
        {
            hideBlocks(State.RESULT);
            return;
        }

        hideBlocks(State.PLAY_SETTING);

    }

    //==============================================================================================================================================
    private void OnCompleteGoToSetting() {
        // Callbacks named in hideBlocks; they fire only once the odd cluster's last cube has
        // shrunk.
        SetState(State.PLAY_SETTING);
    }
    private void OnCompleteGoToResult() {
        SetState(State.RESULT);
    }

    //==============================================================================================================================================
    private void ShowFloatingScore(Vector3 V3, float SCORE)
    {
        // Places a score label on the board at V3 and hands it to FlyUpAndDestroy; negative scores
        // show red without a plus sign, others teal with one, rounded to whole numbers.
        GameObject flyingScore = (GameObject)Instantiate(_flyingScore, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
        flyingScore.name = "gainedScore_" + SCORE;
        flyingScore.transform.SetParent(_panBoard.transform);
        flyingScore.transform.localPosition = V3;

        Text scoreText = flyingScore.GetComponent<Text>();
        if (SCORE < 0) {
            scoreText.text = string.Empty + SCORE.ToString("f0");
            scoreText.color = new Color32(255, 0,   0,   255);
        }
        else {
            scoreText.text = "+" + SCORE.ToString("f0");
            scoreText.color = new Color32(20,  199, 174, 255);
        }

        GameEffectManager _GameEffectManager = flyingScore.GetComponent<GameEffectManager>();
        _GameEffectManager.FlyUpAndDestroy(100.0F, 1.5F, 0.0F);
    }

    //==============================================================================================================================================

    public float Speed = 0f;
    public Vector2 nowPos;     // タッチ位置
    public Vector2 prePos;     // 前回のタッチ位置
    public Vector3 movePos = new Vector3();  //誌方向

    void Update()
    {
        // Each root turns about its own centre, so the 2×2 layout stays in place while the
        // clusters spin.
        if (_blockObj != null) {
            // 2014/7/9シュミレート用

            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                // On desktop, dragging with the left mouse button turns all four clusters
                // together, 8 degrees per unit of mouse axis; otherwise they drift 0.8 degrees per
                // frame about the world y axis.
                rotationSpeed = 8.0F;
                if (Input.GetMouseButton(0)){  
                    float dirY = Input.GetAxis("Mouse Y"); //マウスのYの移動量取得  
                    float dirX = Input.GetAxis("Mouse X"); //マウスのXの移動量取得  
                    for (int i = 0; i < _blockObj.Length; i++)
                    {
                        if (_blockObj[i] != null) {
                            _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(0, 1, 0), -dirX * rotationSpeed);
                            _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(1, 0, 0), dirY * rotationSpeed);
                        }
                    }  
                }
                else {
                    for (int i = 0; i < _blockObj.Length; i++)
                    {
                        if (_blockObj[i] != null) {
                            _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(0, 1, 0), -0.1f * rotationSpeed);
                        }
                    }    
                }  
            }
            else {

                // On other devices rotationSpeed stays at 1. A one-finger drag turns the clusters
                // by the difference between the stored and the current touch positions, and with
                // no single touch they drift 0.1 degrees per frame.
                if (Input.touchCount == 1)
                {
                    // タッチされている指の数だけ取得
                    Touch t = Input.GetTouch(0);
                    // Touchのphaseで場合分けすることで更に多彩なタッチ情報取得出来ます
                    if (t.phase == TouchPhase.Began)
                    {
                        //タップした
                        prePos = t.position - t.deltaPosition;
                    }
                    else if (t.phase == TouchPhase.Moved)
                    {
                        //タップしたまま指が動いた
                        // タップされた位置と移動した距離を元に位置を取得
                        nowPos = t.position - t.deltaPosition;
                        // 方向を決める
                        movePos = prePos - nowPos;
                        for (int i = 0; i < _blockObj.Length; i++)
                        {
                            if (_blockObj[i] != null) {
                                _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(0, 1, 0), movePos.x * rotationSpeed);
                                _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(1, 0, 0), -movePos.y * rotationSpeed);
                            }
                        }
                        // 位置を保存
                        prePos = t.position - t.deltaPosition;
                    }
                    else if (t.phase == TouchPhase.Ended)
                    {
                        //タップが終わった
                    }
                }
                else
                {
                    for (int i = 0; i < _blockObj.Length; i++)
                    {
                        if (_blockObj[i] != null) {
                            _blockObj[i].transform.RotateAround(_blockObj[i].transform.position, new Vector3(0, 1, 0), -0.1f * rotationSpeed);
                        }
                    }
                }
            }
        }


        switch (_state)
        {
            case State.PLAY:
                // Only PLAY counts down; PLAY_HOLDTIMER and PAUSE hold the bar still.
                _mGameTopUIMan.CurrentTime = _mGameTopUIMan.CurrentTime - Time.deltaTime;
                // TimeOver calls hideBlocks, which leaves PLAY, so this fires once per quiz.
                if (_mGameTopUIMan.CurrentTime <= 0)
                {
                    TimeOver();
                }
                break;
        }

    }

    //==============================================================================================================================================
    private void SetState(State ST)
    {
        // Entry actions run before _state changes, so a handler still sees the previous state, and
        // the assignment at the end stores that state in _stateBackup.
        switch (ST) {
                case State.INTRO:
                    ShowUI();
                    break;
        case State.READY:
                    break;
                case State.START:
                    break;
                case State.PLAY_SETTING:
                    // Each PLAY_SETTING builds a new quiz; clicks stay ignored until the removal
                    // tweens call OnCompleteBlockSelected.
                    SetLevel();
                    break;
                case State.PLAY:
                    break;
                case State.PAUSE:
                    // The intro's and the clusters' tweens wait with the timer, so their callbacks do
                    // not move the game on under the pause panel.
                    iTween.Pause(_panIntroMessage, true);
                    for (int n = 0; n < _blockObj.Length; n++) {
                        if (_blockObj[n] != null) { iTween.Pause(_blockObj[n], true); }
                    }
                    _butPause.Animate();
                    ShowPausePanel();
                    break;
                case State.RESUME:
                    break;
                case State.RESULT:
                    // Any total, zero included, opens the result window and saves the score, once:
                    // a second RESULT call finds _state already at RESULT.
                    if (_state != State.RESULT)
                    {
                        GameOver();
                        GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G14, (int)_resultScore, _countAnswerCorrect);
                        _resultScore = 0.0f;
                    }

                    break;
                case State.GOTOMAIN:
                    // Loads the scene whose build index is the value of MAIN's GetHashCode.
                    SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
                    break;
        }
        _stateBackup = _state;
        _state = ST;
    }

    //==============================================================================================================================================
    
    private void TimeOver()
    {
        // A timeout counts as a wrong answer, so SetLevel will not credit the quiz toward a
        // step-up; no score label appears and the buttons are left as they were.
        _countAnswerWrong++;
        _wrongSelectionPerQuiz++;

        GameObject _resultX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.one));
        _resultX.name = "resultX";
        _resultX.transform.SetParent(_panBoard.transform);
        _resultX.transform.localPosition = new Vector3(0.0F, 0.0F, 0.0F);
        GameEffectManager _GameEffectManager = _resultX.GetComponent<GameEffectManager>();
        _GameEffectManager.ShowAndDestroy(0.5F, 0.2F, 0.5F);

        _mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount + 1;
        if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
        {
            hideBlocks(State.RESULT);
            return;
        }

        hideBlocks(State.PLAY_SETTING);

    }

    //==============================================================================================================================================
    private void hideBlocks(State GOTO_STATE)
    {
        // Entering PLAY_HOLDTIMER stops the countdown and makes CheckAnswer ignore clicks while
        // the cubes shrink.
        SetState(State.PLAY_HOLDTIMER);
        for (int n = 0; n < 4; n++)
        {
            // The odd cluster shrinks 0.5 s after the others. With 27 cubes its last cube starts
            // at 0.1 + 0.26 + 0.5 = 0.86 s and ends at 1.36 s, while the other clusters finish by
            // 0.86 s.
            float delay = 0f;
            if (n == _answer)
                delay = 0.5f;

            for (int x = 0; x < _blockBuffer[n].Count; x++)
            {
                GameObject obj = (GameObject)_blockBuffer[n][x];

                // Only the odd cluster's last cube, the last one on screen, carries the callback
                // that moves on to the next quiz or to the result.
                if (x < _blockBuffer[n].Count - 1 || n != _answer) {
                    iTween.ScaleTo(obj, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo,
                        "time", 0.5f, "delay", 0.1f + 0.01f * x + delay, "oncompletetarget", this.gameObject));
                }
                else {
                    // Only PLAY_SETTING and RESULT are handled; the callback chosen here decides
                    // what follows the shrink.
                    switch (GOTO_STATE) {
                        case State.PLAY_SETTING:
                            iTween.ScaleTo(obj, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo,
                                "time", 0.5f, "delay", 0.1f + 0.01f * x + delay, "oncomplete", "OnCompleteGoToSetting", "oncompletetarget", this.gameObject));
                            break;
                        case State.RESULT:
                            iTween.ScaleTo(obj, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "easeType", iTween.EaseType.easeOutExpo,
                                "time", 0.5f, "delay", 0.1f + 0.01f * x + delay, "oncomplete", "OnCompleteGoToResult", "oncompletetarget", this.gameObject));
                            break;
                    }
                }
            }

        }
    
    }

    //==============================================================================================================================================
    private void GameOver()
    {
        // Hides the board and fills the result window from this game's totals; this runs before
        // SetState zeroes _resultScore. The f0 format rounds, so a total of 43.6 shows as 44.
        _panBoard.SetActive(false);

        string str_Title       = "Result";
        string str_ResultScore = string.Empty + _resultScore.ToString("f0");
        string str_NuronGained = "+" + _countAnswerCorrect + " Neuron";
        string str_CorrectNum  = ":" + _countAnswerCorrect.ToString("f0");
        string str_MistakeNum  = ":" + _countAnswerWrong.ToString("f0");
        showResultWindow(str_Title, str_ResultScore, str_NuronGained, str_CorrectNum, str_MistakeNum);
    }

    //==============================================================================================================================================
    public void showChatBox(string MESSAGE, float TIME)
    {
        // A toast placed near the bottom of the board at y −290; ChatBoxManager receives the
        // message and TIME.
        GameObject chatBox = (GameObject)Instantiate(_chatBox, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.zero));
        chatBox.transform.SetParent(_panBoard.gameObject.transform);
        chatBox.transform.localScale = Vector3.one;
        chatBox.transform.localPosition = new Vector3(0.0f, -290.0f, 0.0f);
        chatBox.transform.name = "Toast";

        ChatBoxManager chatBoxMan = chatBox.GetComponent<ChatBoxManager>();
        chatBoxMan.SetChatBox(MESSAGE, TIME);
    }

    //----------------------------------------------
    public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG)
    {
        // Opened on the main canvas; its close button goes to the main scene through GOTOMAIN.
        GameObject _resultWindow = (GameObject)Instantiate(_mGameResultWindow, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.zero));
        _resultWindow.transform.SetParent(_canvasMain.gameObject.transform);
        _resultWindow.transform.localScale = Vector3.one;
        _resultWindow.transform.localPosition = Vector3.zero;
        _resultWindow.transform.name = "Result Window";

        MGameResultWindowUIManager _resultWindowMan = _resultWindow.GetComponent<MGameResultWindowUIManager>();
        _resultWindowMan.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);

        _resultWindowMan._butClose.onClick.AddListener(() => { SetState(State.GOTOMAIN); });
    }

    //----------------------------------------------
    private void ShowPausePanel()
    {
        // A new panel is made on each pause; its stop button leaves for the main scene, and its
        // resume button undoes the iTween pauses set in SetState.
        GameObject _pausePanel = (GameObject)Instantiate(_mGamePausePanel, new Vector3(0.0F, 0.0F, 0.0F), Quaternion.AngleAxis(0.0f, Vector3.zero));
        _pausePanel.transform.SetParent(_canvasMain.transform);
        _pausePanel.transform.localScale =  Vector3.one;
        _pausePanel.transform.localPosition = Vector3.zero;
        _pausePanel.transform.name = "Pause panel";

        MGamePausePanelManager _pausePanelMan = _pausePanel.GetComponent<MGamePausePanelManager>();
        _pausePanelMan._butStop.onClick.AddListener(() => { SetState(State.GOTOMAIN); });
        // Resume restores the state saved before PAUSE, which is normally PLAY, without its entry
        // action, so the countdown or the paused tweens continue where they stopped.
        _pausePanelMan._butResume.onClick.AddListener(() => {
            iTween.Resume(_panIntroMessage, true);
            for (int n = 0; n < _blockObj.Length; n++) {
                if (_blockObj[n] != null) { iTween.Resume(_blockObj[n], true); }
            }
            _state = _stateBackup;
        });
    }
}
