/*
 * Runs a counting quiz round by round: a 5 by 5 grid of tiles is built, some tiles become matching
 * cards, and the player picks the card count from four consecutive number buttons before a 10
 * second timer runs out. Control moves through SetState and a chain of iTween completion
 * callbacks. PLAY_SETTING builds the board in SetLevel, the last tile's tween reveals the cards,
 * and the last card's tween starts PLAY. An answer or a timeout then calls hideBlocks, which leads
 * back to PLAY_SETTING or on to RESULT. Update only counts the timer down in PLAY, so every other
 * state freezes it. Scores, answer totals and difficulty fields live on this one component across
 * rounds, and the result is saved once when RESULT is entered.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class G07MManager : MonoBehaviour {

	private enum State{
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

	public GameObject _chatBox;
	public GameObject _canvasMain;
	public GameObject _panUITop;
	public GameObject _panUIBotton;
	public GameObject _panBoard;
	public GameObject _mGamePausePanel;
	public GameObject _mGameResultWindow;

	/// <summary>
	/// Totals for the whole game, shown in the result window; a timeout counts as wrong.
	/// </summary>
	private int _countAnswerCorrect;
	private int _countAnswerWrong;
	public ToggleButton _butPause;
	private MGameTopUIManager _mGameTopUIMan;

	public GameObject _flyingScore;
	public GameObject _resultCorrectImage;
	public GameObject _resultWrongImage;

	public GameObject _panIntroMessage;
	public Text _textIntroMessage;

	public GameObject _blockObject;
	public GameObject _answerObject;

	/// <summary>
	/// Difficulty state: _level comes from the saved setting in Start, while _step and _objectCount
	/// rise together in SetLevel, and _objectCount sets how many cards a round shows.
	/// </summary>
	int _level			    =	1;
	int _step			    =	1;
	int _objectCount		=	4;
	int _objectCountMax		=	14;
	int _rangeMin;
	int _rangeMax			=	10;
	/// <summary>
	/// Counts correct rounds since the last step-up; on reaching _quizPerStepMax it resets and the
	/// step rises.
	/// </summary>
	int _quizPerStepCount;
	int _quizPerStepMax		=	3;

	/// <summary>
	/// _correctAnswer is the index (0 to 3) of the correct button, not the count itself.
	/// _slectedIndex counts clicks in the current round and _wrongSelectionPerQuiz its misses;
	/// SetLevel reads both, then resets them.
	/// </summary>
	int _correctAnswer;
	int _slectedIndex;
	int _wrongSelectionPerQuiz;

	/// <summary>
	/// _objBuffer holds the 25 grid tiles in creation order, _objBufferSelected the distinct tiles
	/// turned into cards this round, and _answerButtonBuffer the four answer buttons.
	/// </summary>
	ArrayList _objBuffer = new ArrayList();
	ArrayList _objBufferSelected = new ArrayList();
	ArrayList _answerButtonBuffer = new ArrayList();

	private Sprite[] _cardSprites;

	private RectTransform _panBoardRT;

	Vector3 _vec3TopUi;
	/// <summary>
	/// The state before the latest SetState call; the resume button restores it.
	/// </summary>
	State _stateBackup;
	State _state;
	float _resultScore;

	// Use this for initialization
	void Start () {
		
		// Wired once here, so the pause button can fire in any state.
		_butPause.onClick.AddListener (() => {
			this.SetState (State.PAUSE);
		});
		
		_vec3TopUi = _panUITop.transform.localPosition;
		// Shifts the top panel up 75 units so the -75 MoveBy in ShowUI slides it back to its
		// stored position.
		_panUITop.transform.localPosition = new Vector3 (_vec3TopUi.x, _vec3TopUi.y + 75f, _vec3TopUi.z);
		_panBoardRT = _panBoard.GetComponent<RectTransform>();

		_mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
		// OnCompleteBlockSelected refills both values to 10 before each round starts.
		_mGameTopUIMan.MaxTime = 10f;
		_mGameTopUIMan.CurrentTime = 10f;

		_level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G07);
		// Every branch sets 10 quizzes, so the game ends after 10 answered or timed-out rounds at
		// any level.
		switch(_level){
		case 1 :
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
		case 2 :
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
		default :
			_mGameTopUIMan.MaxQuizCount = 10;
			break;
		}
		_mGameTopUIMan.CurrentQuizCount = 0;

		// Sprites must be loaded before the first round, since OnCompleteLevelSetting draws from
		// _cardSprites.
		this.LoadResources ();
		SetState (State.INTRO);
	}

	void ShowUI(){
		RectTransform rt = _panUITop.GetComponent<RectTransform>();

		// Two tween chains run at once: the top bar slides in over 0.6 s, and the intro label
		// punches after a 0.5 s delay, its completion leading to the START label and then the
		// first round.
		iTween.MoveBy (_panUITop, iTween.Hash (
			"y", -75f,
			"easeType", iTween.EaseType.linear, 
			"time", 0.6f, 
			"oncomplete", "OnCompleteShowUI", 
			"oncompletetarget", this.gameObject)
		);

		iTween.PunchPosition (_panIntroMessage, iTween.Hash (
			"y", 0.5f,
			"easeType", iTween.EaseType.easeInBounce, 
			"time", 0.5f, 
			"delay", 0.5f,     
			"oncomplete", "OnCompleteIntroReady", 
			"oncompletetarget", this.gameObject)
		);
	}

	void OnCompleteShowUI(){

		string howToDesc = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G07);
		showChatBox(howToDesc, 2.0f);

		// Snaps the bar to the stored position so it ends exactly where it began, whatever point
		// the relative move left it at.
		_panUITop.transform.localPosition = new Vector3 (_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
	}

	void OnCompleteIntroReady(){
		_textIntroMessage.text = "START";
		// Timed from this call: the START punch begins at 1.5 s, and the move off screen begins at
		// 2 s and lasts 0.5 s, so PLAY_SETTING is entered about 2.5 s later.
		iTween.PunchPosition (_panIntroMessage, iTween.Hash (
			"y", 0.5f,
			"x", 0.5f,
			"easeType", iTween.EaseType.easeInBounce, 
			"time", 0.5f, 
			"delay", 1.5f,  
			"oncompletetarget", this.gameObject)
		);

		// Hide the Intro Label
		iTween.MoveTo (_panIntroMessage, iTween.Hash (
			"y", Screen.height + 100,
			"easeType", iTween.EaseType.easeInBack, 
			"time", 0.5f, 
			"delay", 2f,     
			"oncomplete", "OnCompleteIntroStart", 
			"oncompletetarget", this.gameObject)
		);
	}

	void OnCompleteIntroStart(){
		SetState (State.PLAY_SETTING);
	}

	void SetLevel(){

		// Only a round answered correctly with no wrong pick counts toward the next step. A
		// timeout leaves _slectedIndex at 0 and a miss raises _wrongSelectionPerQuiz, so neither
		// counts. Correct rounds need not be in a row, since a miss does not reset
		// _quizPerStepCount.
		if(_slectedIndex > 0 && _wrongSelectionPerQuiz <= 0){
			_quizPerStepCount++;
			if(_quizPerStepCount >= _quizPerStepMax){
				_quizPerStepCount = 0;
				_step++;
				_rangeMin = 0;
				_rangeMax += (_level+3) * _step;
				// One more card per step, capped at 14; for example, from 4, three step-ups give
				// 7.
				_objectCount++;
				if(_objectCount >_objectCountMax){
					_objectCount = _objectCountMax;
				}
			}
		}

		_slectedIndex = 0;
		_wrongSelectionPerQuiz = 0;
		// Last round's tiles and buttons are destroyed here rather than in hideBlocks, so the
		// answer buttons stay on screen until the next board is built.
		for (int i = 0; i < _objBuffer.Count; i++) {
			GameObject go = _objBuffer [i] as GameObject;
			if(go != null){
				Destroy (go);
			}
		}

		for(int i = 0; i < _answerButtonBuffer.Count; i++){
			GameObject go = _answerButtonBuffer [i] as GameObject;
			if(go != null){
				Destroy (go);
			}
		}

		_objBuffer.Clear ();
		_answerButtonBuffer.Clear ();
		RectTransform blockRT = _blockObject.GetComponent<RectTransform>();

		int number = 0;
		// Builds the grid from the board's lower-left corner. For example, with tiles 100 wide and
		// rect.xMin = -250, column 0 is centred at -250 + 0 + 50 + 5 = -195 and column 1 at -95.
		for(int x=0; x<5; x++){
			for(int y=0; y<5; y++){
				float tileX = _panBoardRT.rect.xMin + x * blockRT.sizeDelta.x + blockRT.sizeDelta.x / 2 + 5f;
				float tileY = _panBoardRT.rect.yMin + y * blockRT.sizeDelta.y + blockRT.sizeDelta.y / 2 + 5f;

				GameObject go = (GameObject) Instantiate (_blockObject, new Vector3 (tileX, tileY, 0f), Quaternion.AngleAxis (0, Vector3.one));
				go.name = "numberObj_"+ number++;
				go.transform.SetParent (_panBoard.transform);
				// The local position is set again after SetParent, which by default keeps the
				// world position.
				go.transform.localPosition = new Vector3 (tileX, tileY, 0f);
				go.transform.localScale = new Vector3 (1f, 1f, 1f);

				// number was already incremented in the name above, so it reaches 25 only on the last
				// tile. Only that tile's tween calls OnCompleteLevelSetting, and it starts after
				// 0.75 s.
				if (number == 25) {
					iTween.ScaleFrom (go, iTween.Hash (
						"x", 0f,
						"y", 0f,
						"easeType", iTween.EaseType.easeOutExpo, 
						"time", 0.5f, 
						"delay", 0.03f*number,     
						"oncomplete", "OnCompleteLevelSetting", 
						"oncompletetarget", this.gameObject)
					);
				} else {
					iTween.ScaleFrom (go, iTween.Hash (
						"x", 0f,
						"y", 0f,
						"easeType", iTween.EaseType.easeOutExpo, 
						"time", 0.2f, 
						"delay", 0.03f*number,     
						"oncompletetarget", this.gameObject)
					);
				}
				_objBuffer.Add(go);
			}
		}

		int selectedCount = 0;
		_objBufferSelected.Clear ();

		// Random.Range with ints excludes the upper bound, so the offset is 0 to 1 below step 2, 0
		// to 2 below step 4, and 0 to 4 after that. Later steps let the card count stray further
		// from _objectCount.
		int countOffset = 0;
		if(_step < 2){
			countOffset = UnityEngine.Random.Range (0, 2);
		}else if(_step < 4) {
			countOffset = UnityEngine.Random.Range (0, 3);
		}else{
			countOffset = UnityEngine.Random.Range (0, 5);
		}

		// The `<=` picks _objectCount - countOffset + 1 distinct tiles. For example, 4 objects with
		// countOffset 1 picks 4 tiles. Duplicate draws are retried, so this loop only ends if the
		// target is 25 or less.
		while (selectedCount <= _objectCount - countOffset) {
			int tileIndex = UnityEngine.Random.Range (0, 25);
			GameObject tile = _objBuffer [tileIndex] as GameObject;
			if(!_objBufferSelected.Contains(tile)){
				_objBufferSelected.Add(tile);
				selectedCount++;
			}
		}

		RectTransform rtUIBottom = _panUIBotton.GetComponent<RectTransform>();
		RectTransform rtRefAnswer = _answerObject.GetComponent<RectTransform>();

		int rVal = UnityEngine.Random.Range (selectedCount-4, selectedCount);
		// Chooses which of the four buttons holds the right count.
		int correctIndex = UnityEngine.Random.Range (0, 4);
		// The buttons show consecutive numbers starting at selectedCount - correctIndex. Button
		// correctIndex then lands exactly on selectedCount. For example, with a count of 5 and
		// correctIndex = 2, the buttons read 3, 4, 5, 6.
		number = selectedCount - correctIndex;
		for (int m = 0; m < 4; m++) {
			// Each button starts at local zero and MoveBy slides it by answerX. With buttons 100
			// wide, the four offsets are -200, -60, 80 and 220.
			float answerX = -rtRefAnswer.rect.width * 2 + m * rtRefAnswer.sizeDelta.x + m * 40;
			GameObject answerObj = (GameObject) Instantiate (_answerObject, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.one));
			answerObj.name = "answerObj_"+ number;
			answerObj.transform.SetParent (_panUIBotton.transform);
			answerObj.transform.localPosition = new Vector3 (0, 0, 0);
			answerObj.transform.localScale = new Vector3 (1f, 1f, 1f);

			_answerButtonBuffer.Add (answerObj );

			// Declared inside the loop, so each listener closure captures its own button.
			ToggleButton _butAnswer = answerObj.GetComponent<ToggleButton>();

			if (m == correctIndex) {
				_correctAnswer = m;
				_butAnswer.GetComponent<ButtonWithText>().buttonText = "" + selectedCount;
				_butAnswer.onClick.AddListener (() => {
					CheckAnswer (_butAnswer, true);
				});
			} else {
				_butAnswer.GetComponent<ButtonWithText>().buttonText = "" + number;
				_butAnswer.onClick.AddListener (() => {
					CheckAnswer (_butAnswer, false);
				});
			}
			iTween.MoveBy (answerObj, iTween.Hash (
				"x", answerX,
				"easeType", iTween.EaseType.easeOutExpo, 
				"time", 0.2f, 
				"delay", 0.03f*number,     
				"oncompletetarget", this.gameObject)
			);
			number++;
		}
	}

	void hideBlocks(State GOTO_STATE){
		// Entering PLAY_HOLDTIMER first stops the Update timer and makes CheckAnswer ignore
		// further clicks while the tiles shrink.
		SetState( State.PLAY_HOLDTIMER );

		for(int i = 0; i < _objBuffer.Count; i++){
			GameObject go = _objBuffer[i] as GameObject;
			// Only the last tile's tween has a completion callback. Its delay is 0.1 + 0.01*24 =
			// 0.34 s and it lasts 0.5 s, so the next state is set about 0.84 s after the call. For
			// a target other than PLAY_SETTING or RESULT, the last tile gets no tween and no
			// callback.
			if(i < _objBuffer.Count - 1){
				iTween.ScaleTo (go, iTween.Hash (
					"x", 0f,
					"y", 0f,
					"z", 0f,
					"easeType", iTween.EaseType.easeOutExpo, 
					"time", 0.5f, 
					"delay", 0.1f+0.01f*i,     
					"oncompletetarget", this.gameObject)
				);
			}else{
				switch(GOTO_STATE){
				case State.PLAY_SETTING :
					iTween.ScaleTo (go, iTween.Hash (
						"x", 0f,
						"y", 0f,
						"z", 0f,
						"easeType", iTween.EaseType.easeOutExpo, 
						"time", 0.5f, 
						"delay", 0.1f+0.01f*i,     
						"oncomplete", "OnCompleteGoToSetting", 
						"oncompletetarget", this.gameObject)
					);
					break;
				case State.RESULT :
					iTween.ScaleTo (go, iTween.Hash (
						"x", 0f,
						"y", 0f,
						"z", 0f,
						"easeType", iTween.EaseType.easeOutExpo, 
						"time", 0.5f, 
						"delay", 0.1f+0.01f*i,     
						"oncomplete", "OnCompleteGoToResult", 
						"oncompletetarget", this.gameObject)
					);
					break;
				}
			}
		}
	}

	void OnCompleteGoToSetting(){
		SetState (State.PLAY_SETTING);
	}

	void OnCompleteGoToResult(){
		SetState (State.RESULT);
	}

	void OnCompleteLevelSetting(){
		// All cards in a round share one random sprite. Opaque white leaves the sprite untinted.
		Sprite cardSprite = GetSpriteByRandom (_cardSprites);
		for (int i = 0; i < _objBufferSelected.Count; i++) {
			GameObject go = _objBufferSelected [i] as GameObject;

			go.GetComponent<Image>().color = new Color32 (255, 255, 255, 255);
			go.GetComponent<Image>().sprite = cardSprite;

			// Only the last card's tween starts the round, about 0.01 * (count - 1) + 0.1 s after
			// this call.
			if (i == _objBufferSelected.Count - 1) {
				iTween.ScaleFrom (go, iTween.Hash (
					"x", 0f,
					"y", 0f,
					"easeType", iTween.EaseType.easeOutExpo, 
					"time", 0.1f, 
					"delay", 0.01f*i,
					"oncomplete", "OnCompleteBlockSelected", 
					"oncompletetarget", this.gameObject)
				);
			}else{
				iTween.ScaleFrom (go, iTween.Hash (
					"x", 0f,
					"y", 0f,
					"easeType", iTween.EaseType.easeOutExpo, 
					"time", 0.1f, 
					"delay", 0.01f*i,     
					"oncompletetarget", this.gameObject)
				);
			}
		}
	}

	void OnCompleteBlockSelected(){
		// The countdown is refilled only now, so the board build and the card reveal take none of
		// the player's time.
		_mGameTopUIMan.MaxTime = 10f;
		_mGameTopUIMan.CurrentTime = 10f;
		SetState (State.PLAY);
	}
		
	void CheckAnswer(ToggleButton BUTTON, bool ISANSWER){

		// Drops clicks made while the board builds or hides, or while paused.
		if (_state != State.PLAY) {
			return;
		}

		BUTTON.Animate ();
		_slectedIndex++;

		if (ISANSWER) {
			_countAnswerCorrect++;
			GameObject go = (GameObject) Instantiate (_resultCorrectImage, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.one));
			go.name = "resultO";
			go.transform.SetParent (_panBoard.transform);
			go.transform.localPosition = new Vector3 (0, 0, 0);

			GameEffectManager gM = go.GetComponent<GameEffectManager>();
			gM.ShowAndDestroy (0f, 0.5f, 0f);

			// For example, with MaxTime 10, CurrentTime 6 (4 seconds used) and 5 objects, the round
			// scores 10 - 4*5*0.1 = 8. A negative result is clamped to 0.
			float score = (_mGameTopUIMan.MaxTime - ((_mGameTopUIMan.MaxTime - _mGameTopUIMan.CurrentTime)*_objectCount*0.1f));
			if (score < 0) {
				score = 0f;
			}
			_resultScore += score;
			ShowFloatingScore (_panBoard.transform.localPosition, score);

			// Leaves only the clicked button visible.
			for (int i = 0; i < _answerButtonBuffer.Count; i++) {
				GameObject answerObj = _answerButtonBuffer [i] as GameObject;
				ToggleButton _tb = answerObj.GetComponent<ToggleButton> ();
				if (_tb != BUTTON) {
					_tb.HideScale ();
				}
			}
		} else {
			_countAnswerWrong++;
			_wrongSelectionPerQuiz++;
			GameObject go = (GameObject) Instantiate (_resultWrongImage, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.one));
			go.name = "resultX";
			go.transform.SetParent (_panBoard.transform);
			go.transform.localPosition = new Vector3 (0, 0, 0);

			GameEffectManager gM = go.GetComponent<GameEffectManager>();
			gM.ShowAndDestroy (0f, 0.5f, 0f);

			ShowFloatingScore (_panBoard.transform.localPosition, 0);

			// On a miss the correct button stays visible, so the player sees the right count.
			for (int i = 0; i < _answerButtonBuffer.Count; i++) {
				GameObject answerObj = _answerButtonBuffer [i] as GameObject;
				ToggleButton _tb = answerObj.GetComponent<ToggleButton> ();
				if (i != _correctAnswer) {
					_tb.HideScale ();
				}
			}
		}
		// Both outcomes count; reaching MaxQuizCount sends the board to RESULT instead of a new
		// round.
		_mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount+1;
		if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
			hideBlocks(State.RESULT);
		} else {
			hideBlocks(State.PLAY_SETTING);
		}
	}

	void ShowFloatingScore(Vector3 POSITION, float SCORE){
		GameObject go = (GameObject) Instantiate (_flyingScore, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.one));
		go.name = "gainedScore_" + SCORE;
		go.transform.SetParent (_panBoard.transform);
		go.transform.localPosition = POSITION;

		Text _textScore = go.GetComponent<Text> ();

		// "f0" rounds to a whole number. A negative value would show red without a plus.
		// CheckAnswer clamps at 0 and passes 0 for a miss, so a miss shows "+0".
		if (SCORE < 0) {
			_textScore.text = "" + SCORE.ToString ("f0");
			_textScore.color = new Color32 (255, 0, 0, 255);
		} else {
			_textScore.text = "+" + SCORE.ToString ("f0");
			_textScore.color = new Color32 (20, 199, 174, 255);
		}

		GameEffectManager gM = go.GetComponent<GameEffectManager>();
		gM.FlyUpAndDestroy (100f, 1.5f, 0f);
	}

	void TimeOver(){
		// Update calls this once CurrentTime reaches 0 or below. hideBlocks moves the state off
		// PLAY, so it runs once per round. Since _slectedIndex stays 0, the round never counts
		// toward a step.
		_countAnswerWrong++;
		_wrongSelectionPerQuiz++;
		GameObject go = (GameObject) Instantiate (_resultWrongImage, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.one));
		go.name = "resultX";
		go.transform.SetParent (_panBoard.transform);
		go.transform.localPosition = new Vector3 (0, 0, 0);

		GameEffectManager gM = go.GetComponent<GameEffectManager>();
		gM.ShowAndDestroy (0.5f, 0.2f, 0.5f);

		_mGameTopUIMan.CurrentQuizCount = _mGameTopUIMan.CurrentQuizCount+1;
		if (_mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount) {
			hideBlocks(State.RESULT);
		} else {
			hideBlocks(State.PLAY_SETTING);
		}
	}

	void GameOver(){
		// Formats the totals for the result window; the neuron line repeats the correct-answer
		// count.
		string TITLE = "Result";
		string RESULT_SCORE = "" + _resultScore.ToString("f0");
		string NURON_GAINED = "+" + _countAnswerCorrect + " Neuron";
		string CNT_CORRECT = ":" + _countAnswerCorrect.ToString("f0");
		string CNT_WRONG = ":" + ( _countAnswerWrong ).ToString("f0");

		showResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
	}

	// Update is called once per frame
	void Update () {
		switch(_state){
		case State.INTRO : 
			break;
		case State.READY : 
			break;
		case State.START : 
			break;
		case State.PLAY_SETTING : 
			break;
		case State.PLAY : 
			// Time.deltaTime makes the countdown follow real seconds at any frame rate; pausing
			// moves _state off PLAY, which stops it.
			_mGameTopUIMan.CurrentTime -= Time.deltaTime;
			if (_mGameTopUIMan.CurrentTime <= 0f) {
				TimeOver ();
			}
			break;
		case State.PAUSE : 
			break;
		case State.RESULT : 
			break;
		default : 
			break;
		}
	}

	/// <summary>
	/// The previous state is recorded after the entry action runs. Resume sets it back directly,
	/// so that state's entry action is not repeated.
	/// </summary>
	void SetState(State ST){
		switch(ST){
		case State.INTRO : 
			ShowUI ();
			break;
		case State.READY : 
			break;
		case State.START : 
			break;
		case State.PLAY_SETTING : 
			SetLevel ();
			break;
		case State.PLAY : 
			break;
		case State.PAUSE : 
			// Pauses tweens on the board and, with true, on its children. The pause panel is
			// parented to the canvas, outside the board, so this does not reach it.
			iTween.Pause (this._panBoard, true);
			_butPause.Animate ();
			ShowPausePanel ();
			break;
		case State.RESUME : 
			// The resume button in ShowPausePanel restores _state itself and does not pass through
			// here.
			iTween.Resume (this._panBoard, true);
			break;
		case State.RESULT : 
			// The result window and score save happen once, whatever the score; a repeated RESULT
			// finds _state already at RESULT.
			if (_state != State.RESULT) {
				GameOver ();
				GlobalSetting.setGameScore (GlobalSetting.SceanLevel.G07, (int)_resultScore, _countAnswerCorrect);
				_resultScore = 0;
			}
			break;
		case State.GOTOMAIN :
			// Uses the MAIN value's GetHashCode as the scene build index.
			SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
			break;
		default : 
			break;
		}
		_stateBackup = _state;
		_state = ST;
	}

	void LoadResources(){
		string pathForCardSprites = "uiCards";
		// Loads every sprite found under the "uiCards" Resources path.
		_cardSprites = Resources.LoadAll<Sprite> (pathForCardSprites);
	}

	public Sprite GetSpriteByName(string SPRNAME, Sprite[] SPRARRAY){
		for (int i = 0; i < SPRARRAY.Length; i++) {
			// Returns the first sprite whose name matches exactly, or null if none does.
			if (SPRARRAY [i].name.Equals (SPRNAME)) {
				return SPRARRAY [i];
			}
		}
		return null;
	}
	public Sprite GetSpriteByRandom(Sprite[] SPRARRAY){
		// The int overload of Random.Range excludes the upper bound, so every index is valid. An
		// empty array gives index 0, and the lookup throws.
		int index = UnityEngine.Random.Range (0, SPRARRAY.Length);
		return SPRARRAY [index];
	}

	public void showChatBox(string MESSAGE, float TIME){
		// The toast is parented to the board at a fixed offset of 290 units below its centre;
		// ChatBoxManager receives the message and the display time.
		GameObject _toastObj = (GameObject) Instantiate (_chatBox, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.zero));
		_toastObj.transform.SetParent(this._panBoard.gameObject.transform);
		_toastObj.transform.localScale = Vector3.one;
		_toastObj.transform.localPosition = new Vector3 (0f, -290f, 0f);
		_toastObj.transform.name = "Toast";
		ChatBoxManager _ChatBoxManager = _toastObj.GetComponent<ChatBoxManager>();
		_ChatBoxManager.SetChatBox(MESSAGE, TIME);
	}

	public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG){

		GameObject _resultObj = (GameObject) Instantiate (_mGameResultWindow, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.zero));
		_resultObj.transform.SetParent(this._panBoard.gameObject.transform);
		_resultObj.transform.localScale = Vector3.one;
		_resultObj.transform.localPosition = Vector3.zero;
		_resultObj.transform.name = "Result Window";
		MGameResultWindowUIManager _MGameResultWindowUIManager = _resultObj.GetComponent<MGameResultWindowUIManager>();
		_MGameResultWindowUIManager.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
		// Closing the result window loads the main scene.
		_MGameResultWindowUIManager._butClose.onClick.AddListener (() => {
			this.SetState (State.GOTOMAIN);
		});
	}

	void ShowPausePanel(){
		GameObject _pausePanelObj = (GameObject) Instantiate (_mGamePausePanel, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.zero));
		_pausePanelObj.transform.SetParent(this._canvasMain.gameObject.transform);
		_pausePanelObj.transform.localScale = Vector3.one;
		_pausePanelObj.transform.localPosition = Vector3.zero;
		_pausePanelObj.transform.name = "Pause panel";
		MGamePausePanelManager _MGamePausePanelManager = _pausePanelObj.GetComponent<MGamePausePanelManager>();
		// Stopping from the pause panel loads the main scene directly, without passing through
		// RESULT, so no score is saved.
		_MGamePausePanelManager._butStop.onClick.AddListener (() => {
			this.SetState (State.GOTOMAIN);
		});
		_MGamePausePanelManager._butResume.onClick.AddListener (() => {
			// Resuming goes back to whatever state was current when pause was pressed, without
			// running its entry action again, so a board being built is not built anew.
			iTween.Resume (this._panBoard, true);
			this._state = this._stateBackup;
		});
	}
}
