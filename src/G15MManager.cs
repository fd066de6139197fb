/*
 * Runs a card memory round: cards are dealt on a grid, a few flash in order, the board turns a
 * quarter turn, and the player must click the flashed cards in that order before a ten-second
 * timer runs out. Start loads the level and sprites and enters INTRO. From there, iTween
 * oncomplete callbacks, named as strings and sent to this GameObject, call SetState to move each
 * step on. PLAY_SETTING deals a grid through SetLevel, OnCompleteLevelSetting flashes the
 * sequence, and OnCompleteBlockSelected rotates the board and enters PLAY. CheckAnswer or TimeOver
 * ends each quiz through hideBlocks, and after MaxQuizCount quizzes RESULT shows and saves the
 * score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The tween callbacks share the round's state through fields, and each callback is named by a
/// string in an iTween hash, so renaming any On... method must be matched in those hashes.
/// </summary>
public class G15MManager : MonoBehaviour
{
	/// <summary>
	/// Update acts only in PLAY, and CheckAnswer accepts clicks only in PLAY, so PLAY_HOLDTIMER
	/// freezes both the timer and input while tweens finish.
	/// </summary>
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
		
	}
	
	public GameObject _chatBox;
	public GameObject _canvasMain;
	public GameObject _panUITop;
	public GameObject _panUIBotton;
	public GameObject _panBoard;
	public GameObject _mGamePausePanel;
	public GameObject _mGameResultWindow;
	/// <summary>
	/// Each ended quiz adds one to exactly one of these two counters.
	/// </summary>
	int _countAnswerCorrect;
	int _countAnswerWrong;
	
	public ToggleButton _butPause;
	
	MGameTopUIManager _mGameTopUIMan;
	
	public GameObject _flyingScore;
	public GameObject _resultCorrectImage;
	public GameObject _resultWrongImage;

	public GameObject _panIntroMessage;
	public Text _textIntroMessage;
	
	public GameObject _blockObject;
	public GameObject _answerObject;
	Sprite[] _cardSprites;
	
	RectTransform _panBoardRT;
	
	int _level = 1;
	int _step = 1;
	
	/// <summary>
	/// The row is _level-1 and the column is _step-1, so _level must be 1 to 3 and _step 1 to 10;
	/// the value is how many cards flash, e.g. level 2, step 7 gives 4 cards on a 5x5 grid.
	/// </summary>
	int[,] _answersPerStep = new int[3,10]
	{
		{2,2,2,3,3,3,3,4,4,4},
		{2,2,3,3,3,3,4,4,4,5},
		{2,3,3,3,3,4,4,4,5,5}
	};
	
	/// <summary>
	/// Every card on the grid in creation order, column by column; SetLevel empties and refills it.
	/// </summary>
	ArrayList _objBuffer = new ArrayList();
	/// <summary>
	/// The flashed cards, a subset of _objBuffer with no repeats, in the order the player must
	/// click them.
	/// </summary>
	ArrayList _objBufferSelected = new ArrayList();

	
	/// <summary>
	/// The top panel's resting local position, saved before Start lifts the panel by 75 so that
	/// ShowUI can slide it back.
	/// </summary>
	Vector3 _vec3TopUi;
	/// <summary>
	/// The state held before the last SetState; the pause panel's resume button restores it.
	/// </summary>
	State _stateBackup;
	State _state;
	
	float _resultScore;
	int _correctAnswer;
	/// <summary>
	/// Position in _objBufferSelected of the card the player must click next.
	/// </summary>
	int _slectedIndex;
	int _wrongSelectionPerQuiz;
	
	// Use this for initialization
	void Start () 
	{
		_butPause.onClick.AddListener(() => { SetState(State.PAUSE); });
		_vec3TopUi = _panUITop.transform.localPosition;
		// Lifted by 75 so that the 75-unit downward move in ShowUI ends at the saved position.
		_panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y+75.0f, _vec3TopUi.z);
		_panBoardRT = _panBoard.GetComponent<RectTransform>();
		_mGameTopUIMan = _panUITop.GetComponent<MGameTopUIManager>();
		// OnCompleteBlockSelected sets both values to 10 again before every PLAY.
		_mGameTopUIMan.MaxTime = 10.0f;
		_mGameTopUIMan.CurrentTime = 10.0f;
		
		_level = GlobalSetting.getGameLevel(GlobalSetting.SceanLevel.G15); //전역 매니져에서 현재 게임의 최고 기록 레벨을 가져온다.
		switch(_level)
		{
			case 1: _mGameTopUIMan.MaxQuizCount = 10; break;
			case 2: _mGameTopUIMan.MaxQuizCount = 10; break;
			default: _mGameTopUIMan.MaxQuizCount = 10; break;
		}
		_mGameTopUIMan.CurrentQuizCount = 0;

		// Sprites must be loaded before INTRO, because the intro chain ends in SetLevel, which
		// draws from _cardSprites.
		LoadResources();
		
		SetState(State.INTRO);
	}
	
	
	//게임 설명 출력
	void ShowUI()
	{
		RectTransform pan_topUiRT = _panUITop.GetComponent<RectTransform>();
		// Two tweens run side by side: the top panel slides down over 0.6 s, and the intro message
		// punches after 0.5 s. Only the second chain leads on to play.
		iTween.MoveBy(_panUITop, iTween.Hash(
												"y", -75.0f,
												"easeType", iTween.EaseType.linear,
												"time", 0.6f,
												"oncomplete", "OnCompleteShowUI",
												"oncompletetarget", this.gameObject));
		
		iTween.PunchPosition(_panIntroMessage, iTween.Hash(
												"y", 0.5f,
												"easeType", iTween.EaseType.easeInBounce ,
												"time", 0.5f,
												"delay", 0.5f,
		                                        "oncomplete", "OnCompleteIntroReady",
		                                        "oncompletetarget", this.gameObject));


	}
	
	void OnCompleteShowUI()
	{
		string howto = GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G15);
		showChatBox(howto, 2.0f);
		// Places the panel exactly on the saved position once the relative move ends.
		_panUITop.transform.localPosition = new Vector3(_vec3TopUi.x, _vec3TopUi.y, _vec3TopUi.z);
	}
	
	void OnCompleteIntroReady()
	{
		_textIntroMessage.text = "START";
		iTween.PunchPosition(_panIntroMessage, iTween.Hash(
												"y", 0.5f,
											    "x", 0.5f, 
												"easeType", iTween.EaseType.easeInBounce ,
												"time", 0.5f,
												"delay", 1.5f,
												"oncompletetarget", this.gameObject));
		
		// Moves the message above the screen after a 2 s delay, following the punch that starts at
		// 1.5 s; its completion starts the first quiz.
		iTween.MoveTo(	_panIntroMessage, 
						iTween.Hash( "y", Screen.height + 100,
											"easeType", iTween.EaseType.easeInBack,
											"time", 0.5f,
											"delay",2.0f,
											"oncomplete", "OnCompleteIntroStart",
											"oncompletetarget", this.gameObject));

	}
	
	void OnCompleteIntroStart()
	{
		SetState(State.PLAY_SETTING);
	}
	//_pan_board의 모든 게임오브젝트를 지우고 난후에서
	//새로운 src를 세팅한다.
	void SetLevel()
	{
		// Deals a new quiz: it destroys the previous cards, lays out a square grid sized by the
		// answer count, and picks the sequence. The grow-in tween of the last card calls
		// OnCompleteLevelSetting.
		int cntX = 3;
		int cntY = 3;

		//스탭에 따라서 위치를 cntX,cntY에 세팅한 후
		//_answersPerStep배열의 _level-1의 행을 숫자 스텝만큼 진행하고 난후
		//스탭에 배정 되어있는 숫자 만큼 가로,세로 선형으로 배치한다.
		int cntAns = _answersPerStep[_level-1, _step-1];
		// Two answers use 3x3, three use 4x4, and four or five use 5x5, so the grid always has
		// more cells than answers and the pick loop below can finish.
		if(cntAns < 3)
		{
			cntX = 3;
			cntY = 3;
		}
		else if(cntAns < 4)
		{
			cntX = 4;
			cntY = 4;
		}
		else
		{
			cntX = 5;
			cntY = 5;
		}		
		
		// Both buffers are emptied after their objects are destroyed, so the pick loop and
		// CheckAnswer see only the new grid.
		for(int idx1=0; idx1 < _objBuffer.Count; idx1++)
		{
			GameObject obj = _objBuffer[idx1] as GameObject;
			if(obj != null)
			{
				Object.Destroy(obj);	
			}
		}
		for(int idx1=0; idx1 < _objBufferSelected.Count; idx1++)
		{
			GameObject obj = _objBufferSelected[idx1] as GameObject;
			
			if(obj != null)
			{
				Object.Destroy(obj);	
			}
		}
		_objBuffer.Clear();
		_objBufferSelected.Clear();
		
		// The prefab's sizeDelta is the cell size; cards sit edge to edge from the board's
		// lower-left corner with a 5-unit margin.
		RectTransform rect = _blockObject.GetComponent<RectTransform>();
		int cntResult = 0;
		for(int x=0; x<cntX; x++)
		{
			for(int y =0; y<cntY; y++)
			{
				// For x = 0 the centre is xMin plus half a card plus 5; each further column adds
				// one card width.
				float pos_x = _panBoardRT.rect.xMin + (x * rect.sizeDelta.x)  + (rect.sizeDelta.x/2) + 5.0f;
				float pos_y = _panBoardRT.rect.yMin + (y * rect.sizeDelta.y) + (rect.sizeDelta.y/2) + 5.0f;
				// This centres a smaller grid in the 5x5 area. For example, cntX = 3 shifts every
				// card by (5-3)/2 = one card width.
				pos_x += (5-cntX) * rect.sizeDelta.x/2;
				pos_y += (5-cntY) * rect.sizeDelta.y/2;
				GameObject _blockObj = (GameObject)Instantiate(_blockObject, 
				                                               new Vector3(pos_x, pos_y, 0), 
				                                               Quaternion.AngleAxis(0, Vector3.one));
				Sprite spr = GetSpriteByRandom(_cardSprites);
				 
				_blockObj.GetComponent<Image>().sprite = spr;
				// cntResult counts the cards made so far, so names run from numberObj_0 upward and
				// the check below finds the last card.
				_blockObj.name = "numberObj_" + cntResult++;
				_blockObj.transform.SetParent(_panBoard.transform);
				_blockObj.transform.localPosition = new Vector3(pos_x, pos_y, 0);
				_blockObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				// The last card has the longest delay and a 0.5 s tween against 0.2 s for the
				// others, so it finishes last: on 3x3 it ends at 0.27 + 0.5 = 0.77 s, while the
				// eighth card ends at 0.24 + 0.2 = 0.44 s.
				if(cntResult == cntX*cntY)
				{
					iTween.ScaleFrom(_blockObj, 
					                 iTween.Hash( "x", 0.0f,
					            				"y", 0.0f,
		        								"easeType", iTween.EaseType.easeOutExpo,
								                "time", 0.5f,
								                "delay", 0.03f*cntResult,
	                    						"oncomplete", "OnCompleteLevelSetting",
	                    						"oncompletetarget", this.gameObject));
				}
				else
				{
					iTween.ScaleFrom(_blockObj, 
					                 iTween.Hash("x", 0.0f,
					            				"y", 0.0f,
		        								"easeType", iTween.EaseType.easeOutExpo,
								                "time", 0.2f,
								                "delay", 0.03f*cntResult,
	                    						"oncompletetarget", this.gameObject));
				}
				
				//버튼 초기화
				ToggleButton _butAnswer = _blockObj.GetComponent<ToggleButton>();
				// _butAnswer and _blockObj are declared inside the loop, so each listener reports
				// its own card.
				_butAnswer.onClick.AddListener(() => { CheckAnswer(_butAnswer, _blockObj); });
				_objBuffer.Add(_blockObj);
			}
		}
		
		//설정된 위치에 포함된 숫자만 선택함
		for(int idx=0; idx<cntAns;)
		{
			// Draws random cells until cntAns different cards are taken; a repeated draw does not
			// advance idx, so the order of first draws becomes the click order.
			int rdx = Random.Range(0, cntX*cntY);
			GameObject res = _objBuffer[rdx] as GameObject;
			if(!_objBufferSelected.Contains(res))
			{
				_objBufferSelected.Add(res);
				idx++;
			}
		}
		//선택된 결과중 몇번째 인덱스를 몇번 클릭하면 정답인지 알려줌
		_slectedIndex = 0;
	}
	
	//_pan_board의 모든 게임오브젝트를 숨김
	void hideBlocks(State GOTO_STATE)
	{
		// Switching to PLAY_HOLDTIMER first stops the countdown in Update and makes CheckAnswer
		// ignore clicks while the cards shrink.
		SetState(State.PLAY_HOLDTIMER);
		for(int idx1=0; idx1 < _objBuffer.Count; idx1++)
		{
			GameObject obj = _objBuffer[idx1] as GameObject;
			// Every card shrinks over 0.5 s with a delay that grows with its index, so the last
			// card finishes last. Only that card carries the callback that moves on, and a target
			// other than PLAY_SETTING or RESULT gets no callback.
			if(idx1 < _objBuffer.Count - 1)
			{
				iTween.ScaleTo(obj, 
				               iTween.Hash( "x", 0.0f,
				               				"y", 0.0f,
				                			"z", 0.0f,
				                			"easeType", iTween.EaseType.easeOutExpo,
	                                		"time", 0.5f,
				                			"delay",0.1f + 0.01f * idx1,
	                    					"oncompletetarget", this.gameObject));
			}
			else
			{
				switch(GOTO_STATE) 
				{
				case State.PLAY_SETTING: 
					iTween.ScaleTo(obj, 
					               iTween.Hash( "x", 0.0f,
					                            	"y", 0.0f,
					                            	"z", 0.0f,
					                            	"easeType", iTween.EaseType.easeOutExpo,
					                            	"time", 0.5f,
					                            	"delay",0.1f + 0.01f * idx1,
					                            "oncomplete", "OnCompleteGoToSetting",
					                            "oncompletetarget", this.gameObject));
					break;
				case State.RESULT: 
					iTween.ScaleTo(obj, 
					               iTween.Hash( "x", 0.0f,
					                            	"y", 0.0f,
					                            	"z", 0.0f,
					                            	"easeType", iTween.EaseType.easeOutExpo,
					                            	"time", 0.5f,
					                            	"delay",0.1f + 0.01f * idx1,
					                            "oncomplete", "OnCompleteGoToResult",
					                            "oncompletetarget", this.gameObject));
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
	
	void OnCompleteLevelSetting()
	{
		// Flashes the selected cards one second apart in click order, then starts the quiz when
		// the last flash completes; e.g. three answers flash at 0, 1 and 2 s, and play begins at
		// about 3 s.
		int cntDelay = 0;
		Sprite spr = GetSpriteByRandom(_cardSprites);
		for(int idx=0; idx<_objBufferSelected.Count; idx++)
		{
			GameObject obj = _objBufferSelected[idx] as GameObject;
			
			if(idx == _objBufferSelected.Count-1)
			{
				iTween.PunchScale(obj, 
				                  iTween.Hash(	"x", -1.1f,
				                  				"y", -1.1f,
				                  				"easeType", iTween.EaseType.easeOutExpo,
			                  					"time", 1.0f,
				                  				"delay",1.0f * cntDelay++,
									            "oncomplete", "OnCompleteBlockSelected", 
									            "oncompletetarget", this.gameObject));
			}
			else
			{
				iTween.PunchScale(obj, 
				                  iTween.Hash("x", -1.1f,
				                  				"y", -1.1f,
				                  				"easeType", iTween.EaseType.easeOutExpo,
			                  					"time", 1.0f,
				                  				"delay",1.0f * cntDelay++,
									            "oncompletetarget", this.gameObject));
			}
		}
	}
	
	//모든 블럭들이 사라지고 n초 뒤에
	void OnCompleteBlockSelected()
	{
		//전체 화면을 Z로 rondom(90, -90) 만큼 돌림
		//주어진 시간은 초기화 됨.
		_mGameTopUIMan.MaxTime = 10.0f;
		// The timer restarts and PLAY begins before the rotation, so the 1.5 s turn counts against
		// the ten seconds.
		_mGameTopUIMan.CurrentTime = 10.0f;
		SetState(State.PLAY);
		
		int plus = 1;
		if(Random.Range(0, 100) < 50) // 0~49 : -90도, 50~99 : 90도
		{
			plus = -1;
		}

		// The board turns a quarter turn while each card turns back by the same angle, so card
		// faces stay upright but their grid positions are rotated.
		iTween.RotateAdd(_panBoard, iTween.Hash("z", 90 * plus, //90도 시계방향
		                                          "easeType", iTween.EaseType.easeOutExpo,
				                  				 "time", 1.5f,
				                 				  "delay",0.0f,
							                    "oncompletetarget", this.gameObject));
		
		
		for(int idx=0; idx<_objBuffer.Count; idx++)
		{
			GameObject obj = _objBuffer[idx] as GameObject;
			iTween.RotateAdd(obj, iTween.Hash("z", -90 * plus,  // -90도 시계방향 = 원위치 됨.
			                                      "easeType", iTween.EaseType.easeOutExpo,
					                              "time", 1.5f,
					                              "delay",0.0f,
								                "oncompletetarget", this.gameObject));
		}
	}
	
	/// <summary>
	/// Handles a card click. A correct card that is not the last one only advances _slectedIndex;
	/// the last correct card or any wrong card ends the quiz.
	/// </summary>
	void CheckAnswer(ToggleButton BUTTON, GameObject GAMEOBJ)
	{
		if(_state != State.PLAY) return;

		iTween.PunchScale(GAMEOBJ, 
		                  iTween.Hash("x", -1.1f,
		                  				"y", -1.1f,
		                  				"easeType", iTween.EaseType.easeOutExpo,
	                  					"time", 1.0f,
		                  				"delay",0.0f,
							            "oncompletetarget", this.gameObject));
		
		// The card expected now. Once a quiz ends, the state leaves PLAY until SetLevel resets the
		// index, so the guard above stops reads past the end.
		GameObject obj = _objBufferSelected[_slectedIndex] as GameObject;
		
		if(obj == GAMEOBJ)
		{
			
			Debug.Log("_slectedIndex("+ _slectedIndex+ ") = _objBufferSelected.Count("+_objBufferSelected.Count+")");
			if(_slectedIndex == _objBufferSelected.Count-1)
			{
				//정답임
				_countAnswerCorrect++;
				GameObject effectO = (GameObject)Instantiate(_resultCorrectImage, new Vector3(0,0,0), Quaternion.AngleAxis(0, Vector3.one));
				effectO.name = "resultO";
				effectO.transform.SetParent(_panBoard.transform);
				effectO.transform.localPosition = new Vector3(0,0,0);
				GameEffectManager ge = effectO.GetComponent<GameEffectManager>();
				ge.ShowAndDestroy(0.0f, 0.5f, 0.0f);
				
				// The score scales with the time left: 6.5 s of 10 gives 6.5 points. A negative
				// result is raised to zero.
				float score = 10.0f*_mGameTopUIMan.CurrentTime/ _mGameTopUIMan.MaxTime;
				if(score < 0.0f)
				{
					score = 0.0f;
				}
				_resultScore += score;
				ShowFloatingScore(_panBoard.transform.localPosition, score);
				
				// _step advances once per ended quiz, moving to the next column of
				// _answersPerStep.
				_step++;
				
				_mGameTopUIMan.CurrentQuizCount += 1;
				// Reaching MaxQuizCount leads to RESULT instead of a new grid.
				if( _mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
				{
					
					Debug.Log("State.RESULT");
					hideBlocks(State.RESULT);
				}
				else
				{
					Debug.Log("State.PLAY_SETTING)");
					hideBlocks(State.PLAY_SETTING);
				}
			}
		}
		else
		{
			//오답임
			_countAnswerWrong++;
			GameObject effectX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0,0,0), Quaternion.AngleAxis(0, Vector3.one));
			effectX.name = "resultX";
			effectX.transform.SetParent(_panBoard.transform);
			effectX.transform.localPosition = new Vector3(0,0,0);
			GameEffectManager ge = effectX.GetComponent<GameEffectManager>();
			ge.ShowAndDestroy(0.0f, 0.5f, 0.0f);
			
			// A wrong click still adds 1 point to the total and shows +1.
			float score = 1.0f;
			_resultScore += score;
			ShowFloatingScore(_panBoard.transform.localPosition, score);
			
			_step++;
			_mGameTopUIMan.CurrentQuizCount += 1;
			if( _mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
			{
				hideBlocks(State.RESULT);
			}
			else
			{
				hideBlocks(State.PLAY_SETTING);
			}
		}
		
		// This runs on every accepted click, including the one that ends the quiz.
		_slectedIndex++;
	}
	
	/// <summary>
	/// Creates a rising score label on the board at V3. A negative score shows in red with its own
	/// minus sign, and any other score gets a plus; f0 rounds, so 7.3 shows as +7.
	/// </summary>
	void ShowFloatingScore(Vector3 V3, float SCORE)
	{
		//SCORE는 결과값만큼 증감해야함.
		GameObject flyingScore = (GameObject)Instantiate(_flyingScore, new Vector3(0,0,0), Quaternion.AngleAxis(0, Vector3.one));
		flyingScore.name = "gainedScore_"+SCORE;
		flyingScore.transform.SetParent(_panBoard.transform);
		flyingScore.transform.localPosition = V3;
		
		Text txtFS = flyingScore.GetComponent<Text>();
		if(SCORE<0)
		{
			txtFS.text = "" + SCORE.ToString("f0");
			txtFS.color = new Color32(255, 0, 0, 255);
		}
		else
		{
			txtFS.text = "+" + SCORE.ToString("f0");
			txtFS.color = new Color32(20, 199, 174, 255);
		}

		GameEffectManager ge = flyingScore.GetComponent<GameEffectManager>();
		ge.FlyUpAndDestroy(200.0f, 1.5f, 0.0f);
		
	}
	
	/// <summary>
	/// Update calls this once the timer reaches zero in PLAY. hideBlocks switches to PLAY_HOLDTIMER
	/// at once, so it runs once per quiz, scores nothing and counts as a wrong answer.
	/// </summary>
	void TimeOver()
	{
		_countAnswerWrong++;
		_wrongSelectionPerQuiz++;
		
		GameObject effectX = (GameObject)Instantiate(_resultWrongImage, new Vector3(0,0,0), Quaternion.AngleAxis(0, Vector3.one));
		effectX.name = "resultX";
		effectX.transform.SetParent(_panBoard.transform);
		effectX.transform.localPosition = new Vector3(0,0,0);
		GameEffectManager ge = effectX.GetComponent<GameEffectManager>();
		ge.ShowAndDestroy(0.5f, 0.2f, 0.5f);
				
		_step++;
		_mGameTopUIMan.CurrentQuizCount += 1;
		if( _mGameTopUIMan.CurrentQuizCount >= _mGameTopUIMan.MaxQuizCount)
		{
			hideBlocks(State.RESULT);
		}
		else
		{
			hideBlocks(State.PLAY_SETTING);
		}
	}
	
	/// <summary>
	/// Formats the totals for the result window; the neuron gain shown equals the number of correct
	/// answers.
	/// </summary>
	void GameOver()
	{
		string title = "Result"; 
		string resultScore = "" + _resultScore.ToString("f0");
		string neuronGained = "+" +_countAnswerCorrect+" Neuron";
		string cntCorrect = ":" + _countAnswerCorrect.ToString("f0");
		string cntWrong = ":" + _countAnswerWrong.ToString("f0");

		showResultWindow(title, resultScore, neuronGained, cntCorrect, cntWrong);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Only PLAY does work each frame, lowering the timer by the frame time, so the timer
		// stands still in PAUSE and every other state.
		switch(_state) 
		{
			case State.INTRO: //게임 모드 설명
							break;
			case State.READY: //게임 모드 설명
							break;
			case State.START: 
							break;
			
			case State.PLAY_SETTING:
							break;
			case State.PLAY:
							_mGameTopUIMan.CurrentTime -= Time.deltaTime;
							if( _mGameTopUIMan.CurrentTime <= 0.0f)
							{
								//타임오버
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
	/// Runs the entry action for ST while _state still holds the old state, then moves the old
	/// state to _stateBackup and stores ST.
	/// </summary>
	void SetState(State ST)
	{
		switch(ST)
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
							// Only tweens on the board and its children, and the intro's, are paused.
							// Update counts down only in PLAY, so the timer stops while PAUSE is active.
							iTween.Pause(_panBoard, true);
							iTween.Pause(_panIntroMessage, true);
							_butPause.Animate();
							ShowPausePanel();
							break;
			case State.RESUME:
							iTween.Resume(_panBoard, true);
							break;
			case State.RESULT:

							// The result window is shown and the score is saved for any total, zero
							// included, once: a second RESULT entry finds _state already at RESULT.
							if(_state != State.RESULT)
							{
								GameOver();
								GlobalSetting.setGameScore(GlobalSetting.SceanLevel.G15, (int)_resultScore, _countAnswerCorrect); //서버에 게임 결과를 보냄
								_resultScore = 0.0f; //혹시모를 버그때문에 미리 0해줌
							}
							break;	
			
			// GetHashCode on an enum value gives its underlying integer, which serves here as the
			// scene build index.
			case State.GOTOMAIN: SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());  break;
				
		}
		
		//이전 상태 저장
		_stateBackup = _state;
		_state = ST;
	}
	
	//게임에서 사용되는 텍스쳐 이미지들을 로딩함.
	void LoadResources()
	{
		// Every sprite under the Resources path uiCards becomes a card face.
		string path = "uiCards";
		_cardSprites = Resources.LoadAll<Sprite>(path); //모든 이미지를 로드
	}
	
	/// <summary>
	/// A linear search that returns the first sprite whose name matches exactly, or null when none
	/// does.
	/// </summary>
	public Sprite GetSpriteByName(string SPRNAME, Sprite[] SPRARRAY)
	{
		for(int idx=0; idx<SPRARRAY.Length; idx++)
		{
			if(SPRARRAY[idx].name.Equals(SPRNAME))
			{
				return SPRARRAY[idx];
			}
		}
		return null;
	}
	
	public Sprite GetSpriteByRandom(Sprite[] SPRARRAY)
	{
		// The integer Random.Range excludes its upper bound, so idx lies in 0..Length-1; the array
		// must not be empty.
		int idx = UnityEngine.Random.Range(0, SPRARRAY.Length);
		return SPRARRAY[idx];
	}
	
	//게임에 도움되는 채팅창이 필요한 경우 사용
	public void showChatBox(string MESSAGE, float TIME) 
	{
		//새로운 채팅창을 생성함
		GameObject chatBoxToast = (GameObject)Instantiate(_chatBox, new Vector3(0,0,0), Quaternion.AngleAxis(0,Vector3.zero));
		//컨테이너(parent) 인 _panBoard 의 하위로 넣어줌
		chatBoxToast.transform.SetParent(_panBoard.gameObject.transform);
		//_panBoard의 위치를 다시 세팅 안해주면 _chatBox 가 보드판에 중앙정렬 되지 않고 따루 놀게됨.
		//원래 스케일로 되돌림....그러지 않으면 _chatBox의 스케일이 _panBoard의 비율에 누적되어 계산됨.
		chatBoxToast.transform.localScale = Vector3.one;
		// 290 units below the board centre.
		chatBoxToast.transform.localPosition = new Vector3(0.0f, -290.0f, 0.0f);
		chatBoxToast.transform.name = "Toast";
		
		ChatBoxManager cBoxMan = chatBoxToast.GetComponent<ChatBoxManager>();
		cBoxMan.SetChatBox(MESSAGE, TIME);
	}
	
	/// <summary>
	/// Places the result window at the board centre; its close button leaves for the main scene
	/// through GOTOMAIN.
	/// </summary>
	public void showResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG)
	{
		GameObject resultWindow = (GameObject)Instantiate(_mGameResultWindow, new Vector3(0,0,0), Quaternion.AngleAxis(0,Vector3.zero));
		//컨테이너(parent) 인 _panBoard 의 하위로 넣어줌
		resultWindow.transform.SetParent(_panBoard.gameObject.transform);
		resultWindow.transform.localScale = Vector3.one;
		resultWindow.transform.localPosition = Vector3.zero;
		resultWindow.transform.name = "Result Window";
		
		MGameResultWindowUIManager resultMan = resultWindow.GetComponent<MGameResultWindowUIManager>();
		resultMan.ShowResultWindow(TITLE, RESULT_SCORE, NURON_GAINED, CNT_CORRECT, CNT_WRONG);
		
		resultMan._butClose.onClick.AddListener(() => {  SetState(State.GOTOMAIN); });
		
	}
	
	private void ShowPausePanel()
	{
		GameObject pausePanel = (GameObject)Instantiate(_mGamePausePanel, new Vector3(0,0,0), Quaternion.AngleAxis(0,Vector3.zero));
		// Parented to the main canvas rather than the board, so the board's rotation does not turn
		// it.
		pausePanel.transform.SetParent(_canvasMain.transform);
		pausePanel.transform.localScale = Vector3.one;
		pausePanel.transform.localPosition = Vector3.zero;
		pausePanel.transform.name = "Pause panel";
		
		MGamePausePanelManager pausePanelMan = pausePanel.GetComponent<MGamePausePanelManager>();
		
		pausePanelMan._butStop.onClick.AddListener(() => {  SetState(State.GOTOMAIN); });
		// Resume returns to the state saved when the pause began, without its entry action, so play
		// or a pending transition continues from there.
		pausePanelMan._butResume.onClick.AddListener(() => {  iTween.Resume(_panBoard, true); iTween.Resume(_panIntroMessage, true); _state = _stateBackup; });
		
	}
}
