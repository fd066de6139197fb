/*
 * Keeps the game's shared state in static fields and saves the player's progress, held in one
 * ConfigData object, to an encrypted JSON file. Most methods read or change _configData and then
 * call saveConfigData, which serializes the whole object, encrypts it and rewrites the file, so
 * _configData has to be loaded by loadConfigData before they run. setGameScore is the main path
 * for a finished mini-game. Depending on CurrentGameMode, it feeds a measurement average, updates
 * training scores, levels, category totals and unlocks, or records a match result. Fixed tables
 * indexed by SceanLevel supply each game's names, instructions, unlock texts and level thresholds,
 * and notices for the player are queued in _eventList. Heart refill and neuron expiry are computed
 * from stored tick timestamps whenever their methods are called.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using JsonFx.Json;

//Global Variable & function
public class GlobalSetting : MonoBehaviour
{
	public static IFirebase firebase = null;

	/// <summary>
	/// Write stream used only inside saveConfigData, where it is opened, written, closed and reset
	/// to null within one call, so it is null between saves.
	/// </summary>
	private static System.IO.FileStream _fileStream = null;

	/// <summary>
	/// Seconds accumulated by Update toward the next one-second decrement of _rankRemainingTime.
	/// </summary>
	private float _time;

	public static Sprite[] _miniGameIcon;


	/// <summary>
	/// Each value doubles as an index into GameName, GameHowto, GameOpenCondition and their _Ko
	/// twins, and into the per-game arrays of ConfigData. Through GameDt.SceanNumber it is also the
	/// build index that GotoNextBattle passes to SceneManager.LoadScene. INTRO and MAIN take slots
	/// 0 and 1, so G01 is 2.
	/// </summary>
	public enum SceanLevel {
		INTRO = 0,
		MAIN = 1,
				G01 = 2,
		G02 = 3,
		G03 = 4,
		G04 = 5,
		G05 = 6,
		G06 = 7,
		G07 = 8,
		G08 = 9,
		G09 = 10,
		G10 = 11,
		G11 = 12,
		G12 = 13,
		G13 = 14,
		G14 = 15,
		G15 = 16
	}
	/// <summary>
	/// Indexed by SceanLevel value, with slots 0 and 1 left empty for INTRO and MAIN. Used for
	/// GameDt names and inside the text of level-up and unlock notices.
	/// </summary>
	public static string[] GameName = new string[] {string.Empty,
		string.Empty,
		"Check direction",
		"Calculation King",
		"Make a pair",
		"Check shape",
		"Memorize order",
		"High or low",
		"Count card",
		"Track the ball",
		"Flip the card",
		"Color and meaning",
		"Sequential calculation",
		"Link cards",
		"Count empty cube",
		"Find different cube",
		"Memorize and rotation"
	};
	/// <summary>
	/// Parallel to GameName, entry for entry, by the same index.
	/// </summary>
	public static string[] GameName_Ko = new string[] {
		string.Empty,
		string.Empty,
		"방향 맞추기",
		"사직연산의 왕",
		"짝 맞추기",
		"모양 맞추기",
		"순서 외우기",
		"위아래",
		"블록개수",
		"공 추적1",
		"블록 뒤집기",
		"색과 의미",
		"연속 계산",
		"연결하기",
		"큐브 공간 찾기",
		"다른 큐브 찾기",
		"기억과 회전 "
	};
	/// <summary>
	/// Instruction text returned by getGameHowto, indexed by SceanLevel value.
	/// </summary>
	public static string[] GameHowto = new string[] {string.Empty,
		string.Empty,
		"If the blue push in the direction shown and if red push it to the opposite direction.",
		"Please calculate the arithmetic given.",
		"Select card to make pairs.",
		"Select the same card shown.",
		"Make sure to match the order of appearance of the ball.",
		"Add all numbers shown and select if it is high or low.",
		"Count card shown and select the number below.",
		"Find the green balls shown are th beginning",
		"Remember to turn over again the card upside down.",
		"If the meaning with same color push right and wrong then push left.",
		"Calculate by connecting the given formula.",
		"Please fill the tile with the number shown on the red and blue cards.",
		"Find the empty space in the cube shown and select the number below.",
		"Find a different cube between shown 4 cubes and select the number below.",
		"Please remember the card showing and select it in the order. The board will rotate."
	};
	public static string[] GameHowto_Ko = new string[] {
		string.Empty,
		string.Empty,
		"제시된 방향에 따라서 밀어주세요.",
		"주어진 사직연산을 계산하세요.",
		"같은 블럭의 짝을 맞춰보세요.",
		"중앙에 보이는 블록을 찾아보세요.",
		"공의 등장 순서를 맞추세요.",
		"숫자들의 합이 하단에 제시된 값보다 큰지 작은지를 선택하세요.",
		"표시된 블럭의 개수를 하단의 보기에서 선택해주세요.",
		"처음에 등장한 녹색공을 찾아주세요.",
		"뒤집힌 블록을 기억해서 뒤집어 주세요.",
		"색과 의미가 같다면 오른쪽으로 틀리다면 왼쪽으로 밀어주세요.",
		"주어지는 계산식을 연결해서 계산하세요.",
		"붉은색과 파란색 타일에 표시된 숫자만큼 타일을 칠해주세요.",
		"제시된 큐브의 공간을 세시요. 화면을 터치하면 큐브를 회전시킬 수 있습니다.",
		"제시된 4가지의 큐브중 다른 모양을 찾으세요. 화면을 터치하면 큐브를 회전시킬 수 있습니다.",
		"움직인 카드 순서를 기억했다 그데로 따라하세요. 판이 회전합니다."
	};
	
	/// <summary>
	/// Text returned by getGameUnlockCondition; the rules actually applied are the checks near the
	/// end of the training branch in setGameScore.
	/// </summary>
	private static string[] GameOpenCondition = new string[] {string.Empty,
		string.Empty,
		"Opened.",
		"Opened",
		"Opened",
		"Opened",
		"\nTo unlock need to achieve 'Make a pair' Level 2 and hi-score 30 points.",
		"\nTo unlock need to achieve 'Calculation King' Level 2 and hi-score 30 point",
		"\nTo unlock need to achieve 'Check shape' Level 2 and hi-score 30 point",
		"\nTo unlock need to achieve 'Check direction' Level 2 and hi-score 30 point",
		"\nTo unlock need to achieve 'Memorize order' Level 3 and 'Make a pair' Level 4",
		"\nTo unlock need to achieve 'Track the ball' Level 3 and 'Check direction' Level 4",
		"\nTo unlock need to achieve 'High or low' Level 3 and 'Calculation King' Level 4",
		"\nTo unlock need to achieve 'Count card' Level 3 and 'Check shape' Level 4",
		"\nTo unlock need to achieve 'Link cards' Level 3 and 'Count card' Level 4",
		"\nTo unlock need to achieve 'Count empty cube' Level 3 and 'Link cards' Level 4",
		"\nTo unlock need to achieve 'Flip the card' Level 2 and 'Memorize order' Level 5"
	};
	private static string[] GameOpenCondition_Ko = new string[] {string.Empty,
		string.Empty,
		"기본을 열려있습니다.",
		"기본을 열려있습니다.",
		"기본을 열려있습니다.",
		"기본을 열려있습니다.",
		"\n'짝 맞추기' 게임의 Level 2이상 최고점수 30점 이상 달성하시면 잠김이 풀립니다.",
		"\n'사칙연산의 왕' 게임의 Level 2이상 최고점수 30점 이상 달성하시면 잠김이 풀립니다.",
		"\n'모양 맞추기' 게임의 Level 2이상 최고점수 30점 이상 달성하시면 잠김이 풀립니다.",
		"\n'방향 맞추기' 게임의 Level 2이상 최고점수 30점 이상 달성하시면 잠김이 풀립니다.",
		"\n'순서 외우기' 게임의 Level 3이상 그리고 '짝 맞추기' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'공 추적1' 게임의 Level 3이상 그리고 '방향 맞추기' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'위아래' 게임의 Level 3이상 그리고 '사칙연산의 왕' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'블럭 개수'게임의 Level 3이상 그리고 '모양 맞추기' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'연결하기' 게임의 Level 3이상 그리고 '블럭 개수' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'큐브 공간 찾기' 게임의 Level 3이상 그리고 '연결하기' Level 4이상 달성하시면 잠김이 풀립니다.",
		"\n'블록 뒤집기' Level 2이상 그리고 '순서 외우기' Level 5이상 달성하시면 잠김이 풀립니다."
	};

	/// <summary>
	/// Chooses which branch of setGameScore runs; the measurement branch sets it back to NONE after
	/// its last game.
	/// </summary>
	private static GlobalDefine.GameMode _currentGameMode = GlobalDefine.GameMode.NONE;
	public  static bool _isDebugMode = false;
	/// <summary>
	/// Selects where loadConfigData and saveConfigData place the save file.
	/// </summary>
	public static GlobalDefine.Device _device = GlobalDefine.Device.PC;

	public static GlobalDefine.GameMode CurrentGameMode {get{ return _currentGameMode;}set{_currentGameMode = value;}}
	/*
	 * Application Setting Follows 
	 */
	public static int _appId = 111;
	public static string _appVersion = "1.0.0";
	public static int _appVersionCode = 1;
	/*
	 * Heart Setting Follows 
	 */
	public static int MAX_HEART = 5;
	/// <summary>
	/// Minutes per heart refill; getRemainTimeForRefillHeartString multiplies it by 60 to compare
	/// with elapsed seconds.
	/// </summary>
	public static int HEART_REGENTIME = 15;
	/// <summary>
	/// Set whenever a heart is added and cleared by the first isHeartUIUpdated call that sees it.
	/// </summary>
	private static bool _isHeartUpdated = false;

	public static Texture picFBProfile = null;
	public static string _fbProfileUrl = string.Empty;
	public static Sprite _fbProfilePhoto = null;
	public static string _fbUserName = string.Empty;
	public static string _fbUserId = string.Empty;
	public static bool _refrashFacebook = false;
	public static ArrayList _fbFriendList = new ArrayList ();

	/*
	 * clm3 belows
	 */
	public static string _configSaveFile = "CLMConfigData";

	/// <summary>
	/// All persisted progress. It is null until loadConfigData runs, and most static methods here
	/// dereference it without a check.
	/// </summary>
	public static ConfigData _configData = null;
	
	public static string userId = string.Empty;
		
	/// <summary>
	/// Seconds left, decremented once per second by Update while above zero.
	/// </summary>
	public static long _rankRemainingTime = 0L;
	public static int _myWorldRank = 0;
	public static int _myFriendRank = 0;

	public static bool _isLoginDone = false;
	/// <summary>
	/// Pending notices (neurons gained, level-ups, unlocks) appended by setGameScore and
	/// setGameAccessable; nothing in this class removes them.
	/// </summary>
	public static ArrayList _eventList = new ArrayList();

	/// <summary>
	/// Measurement queue of boxed int scene values. setGameScore removes the head on each result
	/// and keeps the scores in the results list until the queue is empty.
	/// </summary>
	public static ArrayList _miniGameBufferForMasure = new ArrayList();
	public static ArrayList _miniGameBufferForMasureResult = new ArrayList();

	public static ArrayList _miniGameBuffer = new ArrayList();

	/// <summary>
	/// Match queue of GameDt entries, paired by position with _miniGameBufferForMatchDone: the done
	/// count is the index of the next game to play.
	/// </summary>
	public static ArrayList _miniGameBufferForMatch = new ArrayList();
	public static ArrayList _miniGameBufferForMatchDone = new ArrayList();

	/// <summary>
	/// Length of the daily history window in days; entry 0 is the newest day.
	/// </summary>
	private static int _dairlyHistoryMaxDay = 30;

	/// <summary>
	/// Last in, first out: GetTrainingGame returns the most recently pushed game first.
	/// </summary>
	private static Stack<SceanLevel> _trainingGameBuffer = new Stack<SceanLevel>();

	/// <summary>
	/// Cumulative per-game score needed to reach each experience level, indexed by level. Level 1
	/// starts at 0, so reaching level 2 takes 500. getGameData and setGameScore read entry level+1
	/// as the next threshold.
	/// </summary>
	private static int[] _expLevelUpPoint = new int[] {
		0,
		0,
		500,
		1000,
		2000,
		3500,
		5000,
		7000,
		9500,
		12500
	};

	/// <summary>
	/// Icon cache indexed by SceanLevel value, filled by getGameData and read by getGameIcon; slots
	/// not yet filled are null.
	/// </summary>
	private static Sprite[] _sceanLevelIcon = new Sprite[100];

	/// <summary>
	/// Brain points needed for each player level, indexed by level; LevelUp and getNextLevelUPPoint
	/// read entry level+1.
	/// </summary>
	private static int[] _levelUpPoint = new int[] {
		0,
		5000,
		10000,
		15000,
		30000,
		50000,
		75000,
		100000,
		130000,
		165000,
		200000,
		240000,
		270000,
		300000,
		330000,
		370000,
		410000,
		450000,
		500000,
		550000,
		600000
	};

	//url
	public static string URI_RATE = "market://details?id=com.example.brainapp.android";
	public static string URI_FACEBOOK_ILIKE = "fb://page/YOUR_FACEBOOK_PAGE_ID";
	public static string URI_FACEBOOK_ID = "YOUR_FACEBOOK_PAGE_ID";
		public static string URI_HOMEPAGE = "http://www.gamestudio.example";
		public static string URI_GOOGLEPLUS_PAGE = "google.com/+GameStudio";
		public static string URI_GOOGLEPLUS_PAGE_ID = "YOUR_GOOGLEPLUS_PAGE_ID";


	/*
	 * Function Follows 
	 */
	void Update ()
	{
		// Frame-rate independent countdown: deltaTime is summed, and one second comes off once the
		// sum passes 1.0. The sum then restarts at zero, so any time beyond that second is
		// dropped.
		if(_rankRemainingTime > 0) {
			_time = _time + Time.deltaTime;

			if(_time >1.0f) {
				_rankRemainingTime --;
				_time = 0f;
			}
		}
		
		Debug.Log("_rankRemainingTime = " + _rankRemainingTime);
	}
	
	public static int getUserHeart ()
	{
		return _configData._heartCount;
	}
	
	/// <summary>
	/// No lower bound is applied here; canIPlay is the check that the count is above zero.
	/// </summary>
	public static void useHeart ()
	{
		_configData._heartCount--;
		saveConfigData ();
	}
	
	/// <summary>
	/// Used by the timed refill: stamping _lastTimeHeartGained with now restarts the refill
	/// countdown from this moment.
	/// </summary>
	public static void gainHeart ()
	{
		_isHeartUpdated = true;
		_configData._heartCount++;
		_configData._lastTimeHeartGained = System.DateTime.Now.Ticks;
		saveConfigData ();
	}
	
	/// <summary>
	/// Unlike gainHeart, this leaves _lastTimeHeartGained as it is, so a refill countdown already
	/// running is not restarted.
	/// </summary>
	public static void gainHeartInShop ()
	{
		_isHeartUpdated = true;
		_configData._heartCount++;
		saveConfigData ();
	}
	
	public static bool canIPlay ()
	{
		if (_configData._heartCount > 0)
			return true;
		return false;
	}
	
	/// <summary>
	/// Read and clear: returns true once after one or more heart changes, then false until the next
	/// change.
	/// </summary>
	public static bool isHeartUIUpdated ()
	{
		bool wasUpdated = _isHeartUpdated;
		if (_isHeartUpdated)
			_isHeartUpdated = false;
		
		return wasUpdated;
	}
	
	/// <summary>
	/// Polled for the refill label. Once a full period has passed it grants the heart itself and
	/// returns an empty string for that call.
	/// </summary>
	public static string getRemainTimeForRefillHeartString ()
	{
		long timeDifferentByTicks = System.DateTime.Now.Ticks - _configData._lastTimeHeartGained;
		// Counting runs while the count is below MAX_HEART. From there up, the timestamp is held at
		// now, so counting restarts fresh once the count drops.
		if (_configData._heartCount < MAX_HEART) {
			
			if (TimeSpan.FromTicks (timeDifferentByTicks).TotalSeconds < HEART_REGENTIME * 60) {
				// Counts down from 14:59 using the elapsed minutes and seconds. Example: 3 min 20
				// s elapsed gives 14-3=11 and 59-20=39, shown as +11:39.
				int minute = (14 - TimeSpan.FromTicks (timeDifferentByTicks).Minutes);
				int seconds = (59 - TimeSpan.FromTicks (timeDifferentByTicks).Seconds);
				return "+" + string.Format ("{0}:{1}", minute.ToString ().PadLeft (2, '0'), seconds.ToString ().PadLeft (2, '0'));
			} else { // give heart to user.
				GlobalSetting.gainHeart ();
			}
		} else {
			_configData._lastTimeHeartGained = System.DateTime.Now.Ticks;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Takes one neuron per whole hour since the last neuron gain. Example: 2.7 hours elapsed gives
	/// hourPast 2. The total drops by 2 but not below 0, the method returns -2, and the timestamp
	/// moves to now, so the 0.7 hour is not carried over. Under one hour nothing changes and 0 is
	/// returned.
	/// </summary>
	public static int getExpiredNeuron () //Remove neuron
	{
		int value = 0;
		
		long timeDifferentByTicks = System.DateTime.Now.Ticks - _configData._lastTimeNeuronGained;
		int hourPast = (int)TimeSpan.FromTicks (timeDifferentByTicks).TotalHours;
		
		if (hourPast > 0) {
			_configData._neuronTotal = _configData._neuronTotal - hourPast;
			if (_configData._neuronTotal < 0) {
				_configData._neuronTotal = 0;
			}
			
			value = -hourPast;
			
			_configData._lastTimeNeuronGained = System.DateTime.Now.Ticks;
			saveConfigData ();
		}
		return value;
	}
	/*
	 * clm3 belows
	 */
	
	public static void SetTrainingGame(SceanLevel SL)
	{
		// There is no duplicate check, so a game pushed twice is popped twice.
		_trainingGameBuffer.Push (SL);
	}
	public static SceanLevel GetTrainingGame()
	{
		// An empty stack yields MAIN rather than throwing.
		if (_trainingGameBuffer.Count > 0) {
			return _trainingGameBuffer.Pop ();
		}
		return SceanLevel.MAIN; 
	}
	public static void ResetTrainingGameBuffer()
	{
		_trainingGameBuffer.Clear ();
	}
	public static int GetTrainingCount()
	{
		return _configData._trainingCount; 
	}
	public static int GetTrainingMaxCount()
	{
		return 16; 
	}
	/// <summary>
	/// Each call saves the whole config file.
	/// </summary>
	public static void IncreaseTrainingCount(int NUM)
	{
		_configData._trainingCount += NUM; 
		GlobalSetting.saveConfigData ();
	}
	/// <summary>
	/// Builds a display record from saved progress. The gauge is progress within the current
	/// experience level: at level 2 with a total score of 700, (700-500)/(1000-500) gives 0.4. The
	/// level getters may write a default of 1 into _configData, and the icon is cached for
	/// getGameIcon.
	/// </summary>
	public static GameDt getGameData(SceanLevel SL, Sprite ICON)
	{
		GameDt GD = ScriptableObject.CreateInstance<GameDt>();
		
		GD.SceanLevel = SL;
		GD.SceanNumber = (int)SL;
		GD.GameName = GameName[GD.SceanNumber];
		GD.GameLevel = getGameLevel (SL);	
		GD.GameExpLevel = getGameExpLevel (SL);	
		GD.Score = getGameHiScore(SL);
		GD.GameExpScore = getGameScore (SL);	
		GD.GameExpMaxScore = _expLevelUpPoint [getGameExpLevel (SL) + 1];
		int gscore = getGameScore(SL);
		double per = (gscore - _expLevelUpPoint[GD.GameExpLevel]) / (double)(_expLevelUpPoint [getGameExpLevel (SL) + 1] - _expLevelUpPoint [getGameExpLevel (SL)]);
		GD._levelUpGauge = (float)per;

		GD.Icon = ICON;
		
		GD.Access = getGameAccessable (SL);
		
		_sceanLevelIcon [(int)SL] = ICON;
			
		return GD;
	}
	/// <summary>
	/// Lighter form that takes a raw index. It fills only the number, name and icon, leaves level,
	/// score and access unset, and also caches the icon.
	/// </summary>
	public static GameDt getGameData(int SL, Sprite ICON)
	{
		GameDt GD = ScriptableObject.CreateInstance<GameDt>();
		
		GD.SceanNumber = SL;
		GD.GameName = GameName[GD.SceanNumber];

		GD.Icon = ICON;
		
		_sceanLevelIcon [SL] = ICON;
			
		return GD;
	}
	public static Sprite getGameIcon(int SL)
	{
		return _sceanLevelIcon [SL];
	}
	
	public static int getBrainPointRank()
	{
		return _configData._brainPointRank;
	}
	
	/// <summary>
	/// A stored -1 marks no rank yet, so the first call stores the rank and returns 0. After that
	/// the result is the size of the change with no sign, so both 10 to 7 and 7 to 10 return 3. An
	/// unchanged rank returns 0 without saving.
	/// </summary>
	public static int setBrainPointRank(int BRANK)
	{
		if (_configData._brainPointRank == -1) {
			_configData._brainPointRank = BRANK;
			saveConfigData ();
			return 0;
			
		} else if (_configData._brainPointRank != BRANK) {
			
			int lastRank = _configData._brainPointRank;
			if (lastRank > BRANK) {
				_configData._brainPointRank = BRANK;
				saveConfigData ();
				return (lastRank - BRANK); 
			} else if (lastRank < BRANK) {
				_configData._brainPointRank = BRANK;
				saveConfigData ();
				return (BRANK - lastRank); 
			}
			
		}
		return 0;
	}
	
	public static int getNeuronPointRank()
	{
		return _configData._neuronPointRank;
	}
	
	/// <summary>
	/// Like setBrainPointRank, this returns 0 on the first store; otherwise a signed change:
	/// NEWRANK - lastRank, so 10 to 7 returns -3.
	/// </summary>
	public static int setNeuronPointRank(int NEWRANK)
	{
		if (_configData._neuronPointRank == -1) { //init
			_configData._neuronPointRank = NEWRANK;
			saveConfigData ();
			return 0;
			
		} else if (_configData._neuronPointRank != NEWRANK) {
			
			int lastRank = _configData._neuronPointRank;
			
			if (lastRank > NEWRANK) {
				_configData._neuronPointRank = NEWRANK;
				saveConfigData ();
				return (NEWRANK - lastRank); 
			} else if (lastRank < NEWRANK) {
				_configData._neuronPointRank = NEWRANK;
				saveConfigData ();
				return (NEWRANK - lastRank);
			}
		}
		return 0;
	}

	
	/// <summary>
	/// Sum of all training rounds of the game, not a single round; setGameScore adds each round to
	/// it.
	/// </summary>
	public static int getGameScore(SceanLevel SCENELEVEL)
	{	
		return _configData._gScore [(int)SCENELEVEL];
	}
	
	public static int getGameHiScore(SceanLevel SCENELEVEL)
	{	
		return _configData._gHiScore [(int)SCENELEVEL];
	}
	public static int getTotalNuron()
	{	
		return _configData._neuronTotal;
	}
	public static void setGameScore(SceanLevel SCENELEVEL, int SCORE)
	{
		setGameScore(SCENELEVEL, SCORE, 0);
	}
	/// <summary>
	/// Handles one finished round according to CurrentGameMode and saves at the end, even when no
	/// branch ran.
	/// </summary>
	public static void setGameScore(SceanLevel SCENELEVEL, int SCORE, int NURON)
	{
		DateTime today = _configData._dairlyHistoryData[0]._today;
				
		string gameName = string.Empty + GameName[(int)SCENELEVEL];
		
	        	Debug.Log("SceanLevel."+ SCENELEVEL + " : GameMode.MEASURE2");
		if (CurrentGameMode == GlobalDefine.GameMode.MEASURE) {
						
			Debug.Log("SceanLevel."+ SCENELEVEL + " : GameMode.MEASURE");
			
			// The head of the measurement queue is dropped; its value is not used further here.
			int scene = (int)_miniGameBufferForMasure [0];
			
			_miniGameBufferForMasure.RemoveAt (0);
			
			_miniGameBufferForMasureResult.Add(SCORE);
			
			// After the last queued game, the first four results are averaged with integer
			// division into today's total. For example, 40, 50, 60 and 71 give 221/4 = 55. Reading
			// four results needs at least four games queued when measuring starts.
			if(_miniGameBufferForMasure.Count == 0){
				int total = 0;
				for(int i=0;i<4;i++)
				{
					total += (int)_miniGameBufferForMasureResult[i];
				}
				_configData._dairlyHistoryData[0]._valueTotal = total/4;
				_miniGameBufferForMasureResult.Clear();
				
				// Ending a measurement resets the training counter and leaves measurement mode.
				_configData._trainingCount = 0;
				CurrentGameMode = GlobalDefine.GameMode.NONE; 
			}
		}
		
		
		
		else if (CurrentGameMode == GlobalDefine.GameMode.TRAINING) {
			
			Debug.Log("SceanLevel."+ SCENELEVEL + " : GameMode.TRAINING");
				// Training branch: the hi-score keeps the best single round, while _gScore further
				// down sums all rounds.
				if(_configData._gHiScore[(int)SCENELEVEL] < SCORE)
				{
					_configData._gHiScore[(int)SCENELEVEL] = SCORE;
				}
				_configData._neuronTotal += NURON;
				// The neuron timestamp is refreshed on every training round, even one with zero
				// neurons, which restarts the hourly expiry in getExpiredNeuron.
				_configData._lastTimeNeuronGained = System.DateTime.Now.Ticks;
				
				if(NURON > 0)
				{
					EventDt eventDt = new EventDt();
					eventDt._iconType = UIWindowInfoBox.IconType.NOTICE;
					eventDt._title = "Congratulation.";
					eventDt._message = "\nYou have gained neurons";
					eventDt._value = NURON;
					_eventList.Add(eventDt);
				}
				
				_configData._gScore[(int)SCENELEVEL] += SCORE;
				
				
				
				// Maps each game to one of four categories. The score is added to the lifetime
				// category total and to today's history entry (index 0), and one play is counted.
				// G01, G08 and G10 are concentration; G02, G06 and G11 calculation; G03, G05, G09
				// and G15 memory; G04, G07, G12, G13 and G14 observation.
				switch(SCENELEVEL)
				{
				case SceanLevel.G01:
					
					CategoryConsentrationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueConsentration += SCORE;
					_configData._consentrationPlayCount += 1;
					break;
				case SceanLevel.G02:
					
					CategoryCalculationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueCalculation += SCORE;
					_configData._calcuationPlayCount += 1;
					break;
				case SceanLevel.G03:
					
					CategoryMemoryValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueMemory += SCORE;
					_configData._memoryPlayCount += 1;
					break;
				case SceanLevel.G04:
					
					CategoryObservationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueObservation += SCORE;
					_configData._observationPlayCount += 1;
					break;
				case SceanLevel.G05:
					
					CategoryMemoryValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueMemory += SCORE;
					_configData._memoryPlayCount += 1;
					break;
				case SceanLevel.G06:
					
					CategoryCalculationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueCalculation += SCORE;
					_configData._calcuationPlayCount += 1;
					break;
				case SceanLevel.G07:
					
					CategoryObservationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueObservation += SCORE;
					_configData._observationPlayCount += 1;
					break;
				case SceanLevel.G08:
					
					CategoryConsentrationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueConsentration += SCORE;
					_configData._consentrationPlayCount += 1;
					break;
				case SceanLevel.G09:
					
					CategoryMemoryValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueMemory += SCORE;
					_configData._memoryPlayCount += 1;
					break;
				case SceanLevel.G10:
					
					CategoryConsentrationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueConsentration += SCORE;
					_configData._consentrationPlayCount += 1;
					break;
				case SceanLevel.G11:
					
					CategoryCalculationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueCalculation += SCORE;
					_configData._calcuationPlayCount += 1;
					break;
				case SceanLevel.G12:
					
					CategoryObservationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueObservation += SCORE;
					_configData._observationPlayCount += 1;
					break;
				case SceanLevel.G13:
					
					CategoryObservationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueObservation += SCORE;
					_configData._observationPlayCount += 1;
					break;
				case SceanLevel.G14:
					
					CategoryObservationValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueObservation += SCORE;
					_configData._observationPlayCount += 1;
					break;
				case SceanLevel.G15:
					
					CategoryMemoryValue += SCORE;
					
					_configData._dairlyHistoryData[0]._valueMemory += SCORE;
					_configData._memoryPlayCount += 1;
					break;
				}
				
				int gscore = getGameScore(SCENELEVEL);
				// At most one experience level is gained per round, even if the score jumps past
				// several thresholds, and none past level 8, where the table ends.
				if(getGameExpLevel(SCENELEVEL) < 8 && gscore >= _expLevelUpPoint[getGameExpLevel(SCENELEVEL)+1] )	
				{
					string difSt = string.Empty;
					// Difficulty rises when leaving experience level 3 (to difficulty 2) and when
					// leaving level 6 (to 3); the check reads the level before the increment
					// below.
					if(_configData._gExpLevel[(int)SCENELEVEL] == 3){
						_configData._gLevel[(int)SCENELEVEL] = 2;
						difSt = "Level of difficulty increased";
					}else if(_configData._gExpLevel[(int)SCENELEVEL] == 6){
						_configData._gLevel[(int)SCENELEVEL] = 3;
						difSt = "Level of difficulty increased";
					}
					
					_configData._gExpLevel[(int)SCENELEVEL] ++;

					EventDt eventDt = new EventDt();
					eventDt._iconType = UIWindowInfoBox.IconType.LEVEL_UP;
					eventDt._title = "Congratulation.";
					// Read after the increment, so going from level 1 to 2 announces the level 3
					// threshold of 1000.
					eventDt._message = "\n\n'" + gameName + "' game levelup. Next level up is " 
						+ _expLevelUpPoint[getGameExpLevel(SCENELEVEL)+1] + " Point.\n" + difSt;
					_eventList.Add(eventDt);
				}
				
				// unlock contidions
				
				if(getGameAccessable (SceanLevel.G05) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G05-2] >= 2 && _configData._gHiScore[(int)SceanLevel.G05-2] > 30))
				{
					setGameAccessable(SceanLevel.G05, GameDt.AccessType.UNLOCKED);
				}
				// Each unlock check finds its prerequisite by subtracting from the locked game's
				// index. G05 is 6, so G05-2 is slot 4, G03; G06 is 7, so G06-4 is slot 3, G02.
				// Hi-score checks need more than 30. Testing LOCKED first keeps an open game from
				// being announced again.
				if(getGameAccessable (SceanLevel.G06) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G06-4] >= 2 && _configData._gHiScore[(int)SceanLevel.G06-4] > 30))
				{
					setGameAccessable(SceanLevel.G06, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G07) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G07-3] >= 2 && _configData._gHiScore[(int)SceanLevel.G07-3] > 30))
				{
					setGameAccessable(SceanLevel.G07, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G08) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G08-7] >= 2 && _configData._gHiScore[(int)SceanLevel.G08-7] > 30))
				{
					setGameAccessable(SceanLevel.G08, GameDt.AccessType.UNLOCKED);
				}
				// From here the conditions need two experience levels instead of a hi-score. For
				// example, G09 (10) needs slot 6, G05, at 3 or more and slot 4, G03, at 4 or more.
				if(getGameAccessable (SceanLevel.G09) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G09-4] >= 3 && _configData._gExpLevel[(int)SceanLevel.G09-6] >= 4))
				{
					setGameAccessable(SceanLevel.G09, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G10) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G10-2] >= 3 && _configData._gExpLevel[(int)SceanLevel.G10-9] >= 4))
				{
					setGameAccessable(SceanLevel.G10, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G11) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G11-5] >= 3 && _configData._gExpLevel[(int)SceanLevel.G11-9] >= 4))
				{
					setGameAccessable(SceanLevel.G11, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G12) == GameDt.AccessType.LOCKED && (_configData._gExpLevel[(int)SceanLevel.G12-5] >= 3 && _configData._gExpLevel[(int)SceanLevel.G12-8] >= 4))
				{
					setGameAccessable(SceanLevel.G12, GameDt.AccessType.UNLOCKED);
				}
				
				
				if(getGameAccessable (SceanLevel.G13) == GameDt.AccessType.LOCKED 
				   && (_configData._gExpLevel[(int)SceanLevel.G13-1] >= 3 && _configData._gExpLevel[(int)SceanLevel.G13-6] >= 4))
				{
					setGameAccessable(SceanLevel.G13, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G14) == GameDt.AccessType.LOCKED 
				   && (_configData._gExpLevel[(int)SceanLevel.G14-1] >= 3 && _configData._gExpLevel[(int)SceanLevel.G14-2] >= 4))
				{
					setGameAccessable(SceanLevel.G14, GameDt.AccessType.UNLOCKED);
				}
				if(getGameAccessable (SceanLevel.G15) == GameDt.AccessType.LOCKED 
				   && (_configData._gExpLevel[(int)SceanLevel.G15-6] >= 2 && _configData._gExpLevel[(int)SceanLevel.G15-10] >= 5))
				{
					setGameAccessable(SceanLevel.G15, GameDt.AccessType.UNLOCKED);
				}

				// This saves once here; the brain points added next are saved by the final
				// saveConfigData.
				IncreaseTrainingCount(1);
				
				//brain point
				_configData._brainPoint += SCORE;		
		}else if (CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK) {
			
			// The done count is the index of the game just played, so results line up with the
			// match queue in play order. An entry that is not a GameDt records nothing.
			GameDt gd = _miniGameBufferForMatch[_miniGameBufferForMatchDone.Count] as GameDt;
			if(gd != null)
			{
				MatchDt mt = new MatchDt();
				mt.GameId = gd.GameId;
				mt.PlayerScore = SCORE;
				_miniGameBufferForMatchDone.Add(mt);
			}
		}
		
		saveConfigData();
	}

	/// <summary>
	/// Brain points must strictly exceed the next threshold, and at most one level is gained per
	/// call. Example: at level 1 with 10001 points, 10001 &gt; 10000 raises the level to 2 and
	/// returns 2; with exactly 10000 it returns 0.
	/// </summary>
	public static int LevelUp()
	{
		if(_configData._brainPoint > _levelUpPoint[_configData._level+1])
		{
			_configData._level ++;
			int newLevel = _configData._level;
			saveConfigData();
			return newLevel;
		}
		return 0;
	}
	
	public static int getNextLevelUPPoint()
	{	
		return _levelUpPoint [_configData._level + 1];
	}
	
	/// <summary>
	/// A stored 0 or less is treated as 1 and written back into _configData; the write is only
	/// persisted by a later save.
	/// </summary>
	public static int getGameLevel(SceanLevel SCENELEVEL)
	{
		int retLevel =  _configData._gLevel[(int)SCENELEVEL];
		if(retLevel <= 0)
		{
			_configData._gLevel[(int)SCENELEVEL] = 1;
			retLevel = 1;
		}
		return retLevel;
	}
	
	/// <summary>
	/// Same defaulting to 1 as getGameLevel, applied to the experience level.
	/// </summary>
	public static int getGameExpLevel(SceanLevel SCENELEVEL)
	{
		int retLevel =  _configData._gExpLevel[(int)SCENELEVEL];
		if(retLevel <= 0)
		{
			_configData._gExpLevel[(int)SCENELEVEL] = 1;
			retLevel = 1;
		}
		return retLevel;
	}
	
	/// <summary>
	/// The first four games are forced open on every call, so their stored entries never stay
	/// locked; the requested entry is read after that.
	/// </summary>
	public static GameDt.AccessType getGameAccessable(SceanLevel SCENELEVEL)
	{
		_configData._gAccess [(int)SceanLevel.G01] = GameDt.AccessType.UNLOCKED;
		_configData._gAccess [(int)SceanLevel.G02] = GameDt.AccessType.UNLOCKED;
		_configData._gAccess [(int)SceanLevel.G03] = GameDt.AccessType.UNLOCKED;
		_configData._gAccess [(int)SceanLevel.G04] = GameDt.AccessType.UNLOCKED;
		
		return _configData._gAccess [(int)SCENELEVEL];
	}
	
	/// <summary>
	/// Queues an unlock notice whatever ACCTYPE is, then stores the value and saves.
	/// </summary>
	public static void setGameAccessable(SceanLevel SCENELEVEL, GameDt.AccessType ACCTYPE)
	{
		string gameName = string.Empty + GameName[(int)SCENELEVEL];
		
		EventDt eventDt = new EventDt();
		eventDt._iconType = UIWindowInfoBox.IconType.UNLOCKGAME;
		eventDt._title = "Congratulation.";
		eventDt._message = "'" + gameName + "' has unlocked.";
		_eventList.Add(eventDt);
				
		_configData._gAccess [(int)SCENELEVEL] = ACCTYPE;
		
		saveConfigData();
	}
	
	public static string getGameUnlockCondition(SceanLevel SCENELEVEL)
	{
		return GameOpenCondition[(int)SCENELEVEL];
	}
	
	
	public static string getGameHowto(SceanLevel SCENELEVEL)
	{	
		return GameHowto[(int)SCENELEVEL];
	}

	/// <summary>
	/// This and the next three category properties read and write totals held in _configData, so
	/// their changes are persisted by the next save.
	/// </summary>
	public static float CategoryMemoryValue
	{
		get{return _configData._memory;}
		set{_configData._memory = value;}
	}

	public static float CategoryConsentrationValue
	{
		get{return _configData._consentration;}
		set{_configData._consentration = value;}
	}

	public static float CategoryObservationValue
	{
		get{return _configData._observation;}
		set{_configData._observation = value;}
	}

	public static float CategoryCalculationValue
	{
		get{return _configData._calcuation;}
		set{_configData._calcuation = value;}
	}

	public static bool GotoNextBattle()
	{
		// A match needs more than three queued games, one of them not yet played, before the next
		// one can be loaded.
		if (_miniGameBufferForMatch.Count > 3 && _miniGameBufferForMatchDone.Count < _miniGameBufferForMatch.Count) {
			// The next game sits at the index equal to the number already played; its SceanNumber
			// is passed as a scene build index.
			GameDt gd = GlobalSetting._miniGameBufferForMatch [_miniGameBufferForMatchDone.Count] as GameDt;
			SceneManager.LoadScene (gd.SceanNumber);
			
			return true;
		}
		
		return false;
	}
	

	/// <summary>
	/// Loads the config if needed and creates 30 blank days on first use. It then pads the list
	/// with blank days up to today and trims it to 30, so the loop below can read 30 entries.
	/// </summary>
	public static List<DairlyHistoryData> getDailyHistoryData()
	{
		if (_configData == null){
			loadConfigData();
		}
		
		if (_configData._dairlyHistoryData.Count == 0) {
			initDairlyHistory ();
		}
		
		insertEmptyDays ();
		
		for (int i = 0; i < _dairlyHistoryMaxDay; i++) {
			float memory = _configData._dairlyHistoryData[i]._valueMemory;
			float consentration = _configData._dairlyHistoryData[i]._valueConsentration;
			float calculation = _configData._dairlyHistoryData[i]._valueCalculation;
			float observation = _configData._dairlyHistoryData[i]._valueObservation;
			Debug.Log("_value(" +i + ") = " + memory + "/" + consentration + "/" + calculation + "/" + observation);
		}
		
		return _configData._dairlyHistoryData;
	}
	
	
	/// <summary>
	/// Returns the last seven days oldest first: entry 0 (newest) goes to temp[6] and entry 6 to
	/// temp[0]. Values are truncated to int, and an unknown category returns seven zeros.
	/// </summary>
	public static int[] getDairlyHistoryOfCategory(GlobalDefine.Category CAT)
	{
		int tempIndex = 6; 
		int[] temp = new int[7];
		switch(CAT)
		{
		case GlobalDefine.Category.MEMORY:
			for (int index = 0; index < temp.Length; index++) {
				temp [tempIndex--] = (int)(_configData._dairlyHistoryData [index]._valueMemory);
			}
			break;
		case GlobalDefine.Category.CONSENTRATION:
			for (int index = 0; index < temp.Length; index++) {
				temp [tempIndex--] = (int)(_configData._dairlyHistoryData [index]._valueConsentration);
			}
			break;
		case GlobalDefine.Category.CALCULATION:
			for (int index = 0; index < temp.Length; index++) {
				temp [tempIndex--] = (int)(_configData._dairlyHistoryData [index]._valueCalculation);
			}
			break;
		case GlobalDefine.Category.OBSERVATION:
			for (int index = 0; index < temp.Length; index++) {
				temp [tempIndex--] = (int)(_configData._dairlyHistoryData [index]._valueObservation);
			}
			break;
		default:
			break;
		}
		return temp;
	}

	/// <summary>
	/// Entry 0 is dated now and entry d is d days earlier. The file is saved even when the list
	/// already had entries and nothing was added.
	/// </summary>
	public static void initDairlyHistory()
	{
		if (_configData._dairlyHistoryData.Count == 0) {
			for (int day = 0; day < _dairlyHistoryMaxDay; day++) {
				DairlyHistoryData dailyHistoryData = new DairlyHistoryData();
				dailyHistoryData._today = DateTime.Now.AddDays(- day);
				dailyHistoryData._valueTotal = 0;
				dailyHistoryData._valueMemory = 0;
				dailyHistoryData._valueCalculation = 0;
				dailyHistoryData._valueConsentration = 0;
				dailyHistoryData._valueObservation = 0;
				
				_configData._dairlyHistoryData.Add(dailyHistoryData);
			}
		}
		saveConfigData();
	}

	/// <summary>
	/// Counts whole days since the newest entry, truncated so 1.9 days is 1, and inserts that many
	/// blank days at the front.
	/// </summary>
	private static void insertEmptyDays()
	{
		DateTime today = _configData._dairlyHistoryData [0]._today;
		int DayAfterLastPlay = (int)((DateTime.Now - today).TotalDays);

		for (int i = 0; i < DayAfterLastPlay; i++) {
			
			DairlyHistoryData dailyHistoryData = new DairlyHistoryData();
			
			// Each insert goes to index 0, so the newest date ends on top. Example: with 3 days
			// elapsed, entries dated +1, +2 and +3 are inserted in that order and +3 ends at index
			// 0.
			dailyHistoryData._today = today.AddDays(i+1);
			dailyHistoryData._valueTotal = 0;
			dailyHistoryData._valueMemory = 0;
			dailyHistoryData._valueCalculation = 0;
			dailyHistoryData._valueConsentration = 0;
			dailyHistoryData._valueObservation = 0;
			
			_configData._dairlyHistoryData.Insert(0, dailyHistoryData);
		}
		
		// Removing index 30 repeatedly drops the oldest extra entries. With 33 entries the loop
		// runs for i = 33, 32 and 31, three removals, leaving 30.
		if(_configData._dairlyHistoryData.Count > _dairlyHistoryMaxDay){
			for(int i = _configData._dairlyHistoryData.Count; i > _dairlyHistoryMaxDay;i--) {
				_configData._dairlyHistoryData.RemoveAt(_dairlyHistoryMaxDay);
			}
		}
		saveConfigData();
	}

	
	
	// load from jsonfile 
	public static void loadConfigData(string KEYWORD)
	{
		// The keyword is only logged.
		Debug.Log("loadConfigData : " + KEYWORD);
		loadConfigData();
	}
	/// <summary>
	/// Android keeps the file under persistentDataPath; PC uses the bare file name, relative to the
	/// working directory.
	/// </summary>
	public static void loadConfigData()
	{
		string readJson = ""; 
		FileInfo finfo = null;

		switch (_device)
		{
			case GlobalDefine.Device.Android:
			{
				string filePath = Application.persistentDataPath;
				finfo = new FileInfo (filePath + "/" + _configSaveFile);
				break;
			}
			case GlobalDefine.Device.PC:
			{
				finfo = new FileInfo (_configSaveFile);
				break;
			}
		}

		if (finfo.Exists) 
		{ 
			StreamReader reader = finfo.OpenText ();
			string encryptedJson = reader.ReadToEnd();
			reader.Close ();
			
			// The file holds encrypted text, which SecureIO turns back into JSON before JsonFx
			// deserializes it.
			readJson = SecureIO.DecryptString(encryptedJson);

			// A file that does not decrypt (null) leaves the fresh ConfigData.
			_configData = new ConfigData();
			if (readJson != null)
				_configData = (ConfigData)JsonReader.Deserialize(readJson, typeof(ConfigData));
		}
		else 
		{
			_configData = new ConfigData();
		}

		finfo = null;
	}
	
	// save to jsonFile
	public static void saveConfigData(string KEYWORD)
	{
		// The keyword is only logged.
		Debug.Log("saveConfigData : " + KEYWORD);
		saveConfigData();
	}
	
	/// <summary>
	/// Rewrites the whole file each time by deleting the existing file and creating a new one.
	/// </summary>
	public static void saveConfigData()
	{
		string writeJson = JsonWriter.Serialize(_configData);
		string filePath = string.Empty;
		FileInfo finfo = null;

		//File info check
		switch (_device)
		{
			case GlobalDefine.Device.Android:
			{
				filePath = Application.persistentDataPath;
				finfo = new FileInfo(filePath + "/" + _configSaveFile);
				// On Android any failure here is swallowed and _fileStream stays null, so nothing
				// is written in that call.
				try
				{
					if (finfo.Exists)
					{
						finfo.Delete();
					}
					_fileStream = new FileStream(filePath + "/" + _configSaveFile, FileMode.CreateNew, FileAccess.Write);
				}
				catch(Exception)
				{
				}
				break;
			}
			case GlobalDefine.Device.PC:
			{
				finfo = new FileInfo(_configSaveFile);
				
				try
				{
					if (finfo.Exists)
					{
						finfo.Delete();
					}
					
					_fileStream = new FileStream(_configSaveFile, FileMode.CreateNew , FileAccess.Write);
				}
				catch(Exception)
				{
					// If delete-and-create fails on PC, the existing file is opened for writing
					// instead.
					_fileStream = new FileStream(_configSaveFile, FileMode.Open , FileAccess.Write);                
				}
				break;
			}
		}

		// Writes the ASCII bytes of the encrypted text, then flushes and closes; the stream is
		// reset to null for the next call.
		if(_fileStream != null)
		{
			string encryptedJson = SecureIO.EncryptString(writeJson);
			byte[] data = ToByteArray(encryptedJson);
			_fileStream.Write(data, 0, data.Length);
			_fileStream.Flush();
			_fileStream.Close();
			_fileStream = null;
		}
	}

	/// <summary>
	/// ASCIIEncoding writes any character outside 7-bit ASCII as '?', so the bytes match the text
	/// only when it is all ASCII.
	/// </summary>
	public static byte[] ToByteArray(string str)
	{
		ASCIIEncoding encoding = new ASCIIEncoding();
		return encoding.GetBytes(str);
	}

}
