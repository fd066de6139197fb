/*
 * Runs the daily statistics screen, which has three views: a main line graph of daily totals, a
 * "Measure" challenge of four random unlocked mini games, and a four-tab history view. Start wires
 * every button to SetState, SetHistoryState or ShowHistoryLineGraph, fills the global game list,
 * and draws the main graph. It then either jumps straight into a pending measure game or shows
 * queued notices: expired neurons, level-up and events. Shared data lives in GlobalSetting
 * statics, above all _miniGameBufferForMasure, which SetState fills and Start and StartChallenge
 * read. Update animates the two point counters toward targets that updateMyPointPanel sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StatisticsManager : MonoBehaviour
{
    /// <summary>
    /// The three top-level views; SetState turns on the panels for one of them and records it in
    /// _mainState.
    /// </summary>
    private enum MainState
    {
        GRAPH,
        CHALLENGE,
        HISTORY
    };

    /// <summary>
    /// The four history tabs; SetHistoryState uncovers the chosen tab button and shows the one
    /// panel among _panHistoryOne to _panHistoryFour that belongs to it.
    /// </summary>
    private enum HistoryState
    {
        WORLD,
        STATISTICS,
        BALANCE,
        FRIENDS
    };

    /// <summary>
    /// Which category the history line graph shows; ShowHistoryLineGraph maps each value to the
    /// matching GlobalDefine.Category.
    /// </summary>
    private enum HistoryLineGraphCategory
    {
        OBSERVATION,
        CALCULATION,
        CONSENTRATION,
        MEMORY
    };

    public GameObject _canMainUI;

    public GameObject _panGraphStatistics;
    // My Point    
    public GameObject _panMyPoint;
    /// <summary>
    /// Text that Update rewrites every frame with the animated brain-point count.
    /// </summary>
    public Text _panMyPoint_BrainPointValue;
    /// <summary>
    /// Text that Update rewrites every frame with the animated neuron count.
    /// </summary>
    public Text _panMyPoint_NuronValue;

    public GameObject _panChalenge;
    public GameObject _panHistory;
    public GameObject _panGameTutorial;

    public GameObject _panHistoryOne;
    public GameObject _panHistoryTwo;
    public GameObject _panHistoryThree;
    public GameObject _panHistoryFour;

    public Text _textTitle;
    public Text _textSelectedInfo;
    public GameObject _windowInfoBox;

    public ToggleButton _butChallenger;
    public ToggleButton _butChallengeStart;
    public ToggleButton _butBack;
    public ToggleButton _butBackToGraph;
    public ToggleButton _butGraphStatistics;
    public ToggleButton _butTraining;
    public ButtonGaugeCircular _butTrainingGauge;

    //History BUT
    public GameObject _butHistoryWorld;
    public GameObject _butHistoryStatistics;
    public GameObject _butHistoryBalance;
    public GameObject _butHistoryFriend;
    public GameObject _goGaugeCircularForHistoryWorld;
    public GameObject _goGaugeCircularForHistoryFriend;
    public GameObject _goHistoryFriendRankRows;
    public GameObject _goSimpleSpiderGraph;

    public ToggleButton _tbutHistoryObservation;
    public ToggleButton _tbutHistoryCalculation;
    public ToggleButton _tbutHistoryConsentration;
    public ToggleButton _tbutHistoryMemory;
    public GameObject _tbutHistoryCursor;

    /// <summary>
    /// The four game buttons on the challenge panel; SetState(CHALLENGE) fills entries 0 to 3 from
    /// the measure buffer, so this array needs at least four elements.
    /// </summary>
    public Button[] _butGame;

    public Sprite[] _imgConcentration;
    public Sprite[] _imgMath;
    public Sprite[] _imgMemory;
    public Sprite[] _imgObservation;
    /// <summary>
    /// Per-game icons, copied into GlobalSetting by initGameList and read by scene number in
    /// SetState(CHALLENGE).
    /// </summary>
    public Sprite[] _miniGameIcon;

    // Inner variable
    private string[] _gameName = { "Direction", "Master of Math", "Find twins", "Find Clone", "Memories path "
        , "Low or Hight", "Count Cell", "Remember Balls"
    };

    /// <summary>
    /// Category of each game, read by initGameList at the same index i as _gameName and
    /// _gameSceneID.
    /// </summary>
    private GlobalDefine.Category[] _gameCategory =
        { GlobalDefine.Category.CONSENTRATION, GlobalDefine.Category.CALCULATION, GlobalDefine.Category.OBSERVATION
            , GlobalDefine.Category.OBSERVATION, GlobalDefine.Category.MEMORY, GlobalDefine.Category.CALCULATION
            , GlobalDefine.Category.CONSENTRATION, GlobalDefine.Category.CONSENTRATION, GlobalDefine.Category.MEMORY
            , GlobalDefine.Category.CONSENTRATION, GlobalDefine.Category.CALCULATION, GlobalDefine.Category.OBSERVATION
            , GlobalDefine.Category.OBSERVATION, GlobalDefine.Category.OBSERVATION, GlobalDefine.Category.OBSERVATION
        };

    /// <summary>
    /// Scene enum for each game, read at the same index as _gameName; initGameList stores the int
    /// value as the game's scene number.
    /// </summary>
    private GlobalSetting.SceanLevel[] _gameSceneID =
        { GlobalSetting.SceanLevel.G01
        , GlobalSetting.SceanLevel.G02
        , GlobalSetting.SceanLevel.G03
        , GlobalSetting.SceanLevel.G04
        , GlobalSetting.SceanLevel.G05
        , GlobalSetting.SceanLevel.G06
        , GlobalSetting.SceanLevel.G07
        , GlobalSetting.SceanLevel.G08
        , GlobalSetting.SceanLevel.G09
        , GlobalSetting.SceanLevel.G10
        , GlobalSetting.SceanLevel.G11
        , GlobalSetting.SceanLevel.G12
        , GlobalSetting.SceanLevel.G13
        , GlobalSetting.SceanLevel.G14
        , GlobalSetting.SceanLevel.G15
        };

    /// <summary>
    /// Last view passed to SetState; FinishHideChallenege changes panels without updating it.
    /// </summary>
    private MainState _mainState;
    private HistoryState _historyState;

    /// <summary>
    /// Target brain points set by updateMyPointPanel; _currentBPoint is the value on screen, which
    /// Update steps toward this target.
    /// </summary>
    private int _BPoint;
    private int _currentBPoint;
    /// <summary>
    /// Target neuron total, with _currentNPoint as its displayed counterpart, paired the same way
    /// as the brain points.
    /// </summary>
    private int _NPoint;
    private int _currentNPoint;

    private GameObject _simpleSpiderGraphForHistory;

    private GameObject _selectedBut = null;

    /// <summary>
    /// Holds the friend-rank rows that SetHistoryState(FRIENDS) creates, so the next visit to that
    /// tab can destroy them before building new ones.
    /// </summary>
    private ArrayList _rowListBufferForHistoryRank = new ArrayList();

    private int[] _vList1 = { 1, 12, 45, 67, 89, 123, 234, 345 };
    private int[] _vList2 = { 3, 8, 60, 55, 89, 130, 250, 302 };
    private int[] _vList3 = { 6, 23, 45, 72, 94, 111, 211, 309 };
    private int[] _vList4 = { 11, 22, 45, 70, 97, 143, 390, 455 };

    void Start()
    {
        // Listeners are added once here; the training button's handlers are replaced further down,
        // once the training count is known.
        _butChallenger.onClick.AddListener(delegate { this.SetState(MainState.CHALLENGE); });
        _butBack.onClick.AddListener(delegate { this.FinishHideChallenege(); });
        _butBackToGraph.onClick.AddListener(delegate { this.SetState(MainState.GRAPH); });
        _butGraphStatistics.onClick.AddListener(delegate { this.SetState(MainState.HISTORY); });

        // History
        _butHistoryWorld.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.SetHistoryState(HistoryState.WORLD); });
        _butHistoryStatistics.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.SetHistoryState(HistoryState.STATISTICS); });
        _butHistoryBalance.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.SetHistoryState(HistoryState.BALANCE); });
        _butHistoryFriend.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.SetHistoryState(HistoryState.FRIENDS); });
        _tbutHistoryObservation.onClick.AddListener(delegate { this.ShowHistoryLineGraph(_tbutHistoryObservation, HistoryLineGraphCategory.OBSERVATION); });
        _tbutHistoryCalculation.onClick.AddListener(delegate { this.ShowHistoryLineGraph(_tbutHistoryCalculation, HistoryLineGraphCategory.CALCULATION); });
        _tbutHistoryConsentration.onClick.AddListener(delegate { this.ShowHistoryLineGraph(_tbutHistoryConsentration, HistoryLineGraphCategory.CONSENTRATION); });
        _tbutHistoryMemory.onClick.AddListener(delegate { this.ShowHistoryLineGraph(_tbutHistoryMemory, HistoryLineGraphCategory.MEMORY); });

        // Challenge
        _butTraining.onClick.AddListener(delegate { this.DoTraining(_butTraining); });
        _butTrainingGauge.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.DoTraining(_butTraining); });
        _butChallengeStart.onClick.AddListener(delegate { this.StartChallenge(_butChallengeStart); });

        // Sets the graph panel active and the challenge panel inactive before SetState runs, so
        // the screen starts on the graph view.
        _panGraphStatistics.SetActive(true);
        _panChalenge.SetActive(false);
        // initGameList must run before any code reads GlobalSetting._miniGameBuffer or
        // _miniGameIcon, which includes the challenge setup.
        initGameList();
        SetState(MainState.GRAPH);

        // Draws the main graph and, through updateMyPointPanel, sets the targets that the point
        // counters animate toward.
        DrawMainStatisticsGraph();

        // While the measure buffer holds entries, this screen loads the first one at once in
        // MEASURE mode and returns, which skips the training button setup, the notices and the
        // level check below.
        if (GlobalSetting._miniGameBufferForMasure.Count > 0)
        {
            GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.MEASURE;
            int nextLevel = (int)GlobalSetting._miniGameBufferForMasure[0];
            UnityEngine.SceneManagement.SceneManager.LoadScene(nextLevel);
            return;
        }

        ButtonTraining _buttonTraining = _butTraining.GetComponent<ButtonTraining>();

        // Replaces the listeners added at 155 and 156 according to progress: once the training
        // count reaches the maximum, both the button and its gauge open the challenge (label "Goto
        // Check"); otherwise both go to training (label "Practice").
        _buttonTraining.SetValue(GlobalSetting.GetTrainingMaxCount(), GlobalSetting.GetTrainingCount());
        if (GlobalSetting.GetTrainingCount() >= GlobalSetting.GetTrainingMaxCount())
        {
             _buttonTraining._textLabel.text = "Goto Check";
            // Clears the listeners added earlier so that each click runs only one handler.
            _butTraining.onClick.RemoveAllListeners();
            _butTraining.onClick.AddListener(delegate { this.DoChallenge(_butTraining); });
            _butTrainingGauge.GetComponent<ToggleButton>().onClick.RemoveAllListeners();
            _butTrainingGauge.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.DoChallenge(_butTraining); });
        }
        else
        {
            _buttonTraining._textLabel.text = "Practice";
            _butTraining.onClick.RemoveAllListeners();
            _butTraining.onClick.AddListener(delegate { this.DoTraining(_butTraining); });
            _butTrainingGauge.GetComponent<ToggleButton>().onClick.RemoveAllListeners();
            _butTrainingGauge.GetComponent<ToggleButton>().onClick.AddListener(delegate { this.DoTraining(_butTraining); });
        }

#region CHECK ExpiredNeuron
        int expiredNeuron = GlobalSetting.getExpiredNeuron();
        // A nonzero count means neurons were removed, so the notice shows the count as its badge
        // and the counter targets are read again to match the new total.
        if (expiredNeuron != 0)
        {
            showWindowInfoBox("Neurons destroyed", "\n\nDid not practice for a certain period of time, neurons have been destroyed.",
                                                    UIWindowInfoBox.IconType.NOTICE, string.Empty + expiredNeuron);
            updateMyPointPanel();
        }
        #endregion

        // Runs after the expired-neuron check, so a level-up window is created after that notice.
        checkLevelUP();

        //// SHOW EVENT*
        if (GlobalSetting._eventList.Count > 0)
        {
            // Empties the global event queue from the front, creating one info window per event;
            // only a positive value adds a "+value" badge. Because each entry is removed after it
            // is shown, the same event is not shown again on the next load.
            while (GlobalSetting._eventList.Count > 0)
            {
                EventDt _eventDt = GlobalSetting._eventList[0] as EventDt;
                if (_eventDt._value > 0)
                    showWindowInfoBox(_eventDt._title, _eventDt._message, _eventDt._iconType, "+" + _eventDt._value + string.Empty);
                else
                    showWindowInfoBox(_eventDt._title, _eventDt._message, _eventDt._iconType);
                GlobalSetting._eventList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Asks GlobalSetting to apply any level gain; a positive return is the new level and triggers
    /// a window that shows the current brain points and that level. Zero or less shows nothing.
    /// </summary>
    private void checkLevelUP()
    {
        int changedLevel = GlobalSetting.LevelUp();
        if (changedLevel > 0)
        {
            showWindowInfoBox("Level UP", "\n" + GlobalSetting._configData._brainPoint.ToString("#,#")
                + " point achieved \n Your Level is " + changedLevel + "."
                , UIWindowInfoBox.IconType.LEVEL_UP, changedLevel + string.Empty);
        }
    }

    /// <summary>
    /// Moves each displayed counter toward its target by the largest power of ten, from 100000 down
    /// to 1, that is still less than the gap, so large gaps close in a few frames. Example: from 0
    /// to 12345 the value goes 10000, 11000, 12000, 12100, 12200, 12300, 12310, 12320, 12330,
    /// 12340, then up by one each frame until 12345. The counters only count up, so a target below
    /// the displayed value leaves the display where it is.
    /// </summary>
    void Update()
    {
        if (_currentBPoint < _BPoint)
        {
            if (_BPoint - _currentBPoint > 100000)
                _currentBPoint += 100000;
            else if (_BPoint - _currentBPoint > 10000)
                _currentBPoint += 10000;
            else if (_BPoint - _currentBPoint > 1000)
                _currentBPoint += 1000;
            else if (_BPoint - _currentBPoint > 100)
                _currentBPoint += 100;
            else if (_BPoint - _currentBPoint > 10)
                _currentBPoint += 10;
            else
                _currentBPoint++;
        }
        // The "#,0" format adds group separators and still prints "0" for zero.
        _panMyPoint_BrainPointValue.text = string.Empty + _currentBPoint.ToString("#,0");

        if (_currentNPoint < _NPoint)
        {
            if (_NPoint - _currentNPoint > 100000)
                _currentNPoint += 100000;
            else if (_NPoint - _currentNPoint > 10000)
                _currentNPoint += 10000;
            else if (_NPoint - _currentNPoint > 1000)
                _currentNPoint += 1000;
            else if (_NPoint - _currentNPoint > 100)
                _currentNPoint += 100;
            else if (_NPoint - _currentNPoint > 10)
                _currentNPoint += 10;
            else
                _currentNPoint++;
        }
        _panMyPoint_NuronValue.text = string.Empty + _currentNPoint.ToString("#,0");
    }

    /// <summary>
    /// Builds one GameDt per name and appends it to the global buffer. The index i is shared across
    /// _gameName, _gameSceneID, _miniGameIcon and _gameCategory, so _miniGameIcon must hold at
    /// least as many sprites as there are names. Each call clears the buffer first, so loading the
    /// scene again does not append duplicates.
    /// </summary>
    private void initGameList()
    {
        GlobalSetting._miniGameIcon = _miniGameIcon;
        GlobalSetting._miniGameBuffer.Clear();
        for (int i = 0; i < _gameName.Length; i++)
        {
            GameDt _gameDt = ScriptableObject.CreateInstance<GameDt>();
            _gameDt.GameName = _gameName[i];
            _gameDt.SceanNumber = (int)_gameSceneID[i];
            _gameDt.Score = 0;
            _gameDt.Icon = _miniGameIcon[i];
            _gameDt.Category = _gameCategory[i];
            _gameDt.Access = GameDt.AccessType.UNLOCKED;
            GlobalSetting._miniGameBuffer.Add(_gameDt);
        }
    }

    /// <summary>
    /// Starts a training round on a random game. The int overload of Random.Range excludes its
    /// upper bound, so the index is 2 through 8. It sets TRAINING mode, fills the tutorial panel
    /// with that game's name and how-to text, and pops the panel open.
    /// </summary>
    private void DoShuffleTraining(ToggleButton TB)
    {
        TB.Animate();
        int gameIndex = UnityEngine.Random.Range(2, 9);

        GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.TRAINING;

        TutorialManager _tuto = _panGameTutorial.GetComponent<TutorialManager>();
        string htp = GlobalSetting.GameHowto[gameIndex];
        string extraName = GlobalSetting.GameName[gameIndex];
        _tuto.SetGameInfo(gameIndex, 5f, extraName, htp);

        // The zero-time tween and the direct scale set both put the panel at zero scale, so the
        // 0.3 second tween that follows always grows it from nothing to full size.
        iTween.ScaleTo(_panGameTutorial, iTween.Hash("x", 0, "y", 0, "time", 0f, "delay", 0, "easeType", iTween.EaseType.easeInOutBack));
        _panGameTutorial.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 1f);
        _panGameTutorial.SetActive(true);
        iTween.ScaleTo(_panGameTutorial, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "delay", 0f, "easeType", iTween.EaseType.easeInOutBack));
    }

    /// <summary>
    /// Animates the button and hands control to MainUIManager's status page; this class does
    /// nothing more for training.
    /// </summary>
    private void DoTraining(ToggleButton TB)
    {
        TB.Animate();
        _canMainUI.GetComponent<MainUIManager>().GotoStatusPage();
    }

    /// <summary>
    /// Only sets the counter targets, and only when config data exists; Update then animates the
    /// displayed values toward them.
    /// </summary>
    private void updateMyPointPanel()
    {
        if (GlobalSetting._configData != null)
        {
            _BPoint = (int)GlobalSetting._configData._brainPoint;
            _NPoint = GlobalSetting.getTotalNuron();
        }
    }

    /// <summary>
    /// Switches the top-level view by turning panels on and off, then records the view in
    /// _mainState. GRAPH shows the main menu, HISTORY hides it, and CHALLENGE leaves the menu as it
    /// is.
    /// </summary>
    private void SetState(MainState ST)
    {
        switch (ST)
        {
            case MainState.GRAPH:
                _canMainUI.GetComponent<MainUIManager>().ShowMainMenu();
                _textTitle.text = "Daily Check";

                _panGraphStatistics.SetActive(true);
                _panChalenge.SetActive(false);
                _panHistory.SetActive(false);
                _panMyPoint.SetActive(true);

                break;
            case MainState.CHALLENGE:

                _textTitle.text = "Measure";
                _panGraphStatistics.SetActive(false);
                _panChalenge.SetActive(true);
                _panHistory.SetActive(false);

                // The four measure games are picked only when the buffer is empty, so a partly
                // played set is kept. In that case the game buttons are not filled again here.
                if (GlobalSetting._miniGameBufferForMasure.Count == 0)
                {
                    ArrayList _arrOpenGame = new ArrayList();
                    // Collects each scene level from G01 up to the bound whose access is UNLOCKED,
                    // boxed as the enum.
                    for (GlobalSetting.SceanLevel level = GlobalSetting.SceanLevel.G01; (int)level < 16; level++)
                    {
                        if (GlobalSetting.getGameAccessable(level) == GameDt.AccessType.UNLOCKED)
                        {
                            _arrOpenGame.Add(level);
                        }
                    }

                    // The buffer is already empty on this branch, so Clear changes nothing here
                    // and only guarantees the picks below start from an empty list.
                    GlobalSetting._miniGameBufferForMasure.Clear();

                    int Index = 0;
                    // Draws at random until four distinct entries are collected, so it only
                    // finishes once at least four unlocked games exist. With three or fewer
                    // candidates the loop keeps spinning, and with none, the lookup of
                    // _arrOpenGame[randomIndex] throws.
                    while (Index < 4)
                    {
                        // The int overload of Random.Range excludes the upper bound, so randomIndex
                        // always lands within 0 .. Count-1.
                        int randomIndex = UnityEngine.Random.Range(0, _arrOpenGame.Count);
                        int sceneNumber = (int)_arrOpenGame[randomIndex];
                        // The buffer holds boxed ints while level was added as the enum, so (int)
                        // unboxes the enum value before the duplicate check and the add.
                        if (GlobalSetting._miniGameBufferForMasure.Contains(sceneNumber) == false)
                        {
                            GlobalSetting._miniGameBufferForMasure.Add(sceneNumber);
                            Index++;
                        }
                    }

                    // Loads the four picked games into the four buttons; the icon is read at the
                    // scene number minus two, so that value must be a valid index into
                    // _miniGameIcon.
                    for (int i = 0; i < 4; i++)
                    {
                        Index = (int)GlobalSetting._miniGameBufferForMasure[i];
                        GameDt _gameDt = GlobalSetting.getGameData(Index, _miniGameIcon[(Index - 2)]);
                        _butGame[i].GetComponent<GameButton>().setButton(_gameDt);
                    }
                }

                break;
            case MainState.HISTORY:

                _canMainUI.GetComponent<MainUIManager>().HideMainMenu();
                _textTitle.text = "My Status";
                _panGraphStatistics.SetActive(false);
                _panChalenge.SetActive(false);
                _panHistory.SetActive(true);
                _panMyPoint.SetActive(true);

                // Opening history always starts on the statistics tab with the observation line
                // graph, whatever tab was open before.
                SetHistoryState(HistoryState.STATISTICS);
                ShowHistoryLineGraph(_tbutHistoryObservation, HistoryLineGraphCategory.OBSERVATION);
                break;
        }
        _mainState = ST;
    }

    private void SetHistoryState(HistoryState HS)
    {
        // These two colours are not used by any branch below.
        Color32 normalColor = new Color32(236, 240, 241, 255);
        Color32 clickedColor = new Color32(164, 164, 164, 255);

        switch (HS)
        {
            // Shows the world panel and animates its circular gauge, setting its top fill to a
            // quarter.
            case HistoryState.WORLD:

                _butHistoryWorld.GetComponent<ButtonSlideCover>().IsCover = false;
                _butHistoryStatistics.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryBalance.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryFriend.GetComponent<ButtonSlideCover>().IsCover = true;

                _panHistoryOne.SetActive(true);
                _panHistoryTwo.SetActive(false);
                _panHistoryThree.SetActive(false);
                _panHistoryFour.SetActive(false);

                _goGaugeCircularForHistoryWorld.GetComponent<ToggleButton>().Animate();
                ButtonGaugeCircular _gaugeCircularForHistory = _goGaugeCircularForHistoryWorld.GetComponent<ButtonGaugeCircular>();
                _gaugeCircularForHistory.Name = "Gauge For History";
                _gaugeCircularForHistory.fillAmountForTop = 0.25f;
                break;

            case HistoryState.STATISTICS:
                _butHistoryWorld.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryStatistics.GetComponent<ButtonSlideCover>().IsCover = false;
                _butHistoryBalance.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryFriend.GetComponent<ButtonSlideCover>().IsCover = true;

                _panHistoryOne.SetActive(false);
                _panHistoryTwo.SetActive(true);
                _panHistoryThree.SetActive(false);
                _panHistoryFour.SetActive(false);

                // Plays the animation on all four category toggles together when the statistics
                // tab opens.
                _tbutHistoryObservation.GetComponent<ToggleButton>().Animate();
                _tbutHistoryCalculation.GetComponent<ToggleButton>().Animate();
                _tbutHistoryConsentration.GetComponent<ToggleButton>().Animate();
                _tbutHistoryMemory.GetComponent<ToggleButton>().Animate();

                break;
            case HistoryState.BALANCE:
                _butHistoryWorld.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryStatistics.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryBalance.GetComponent<ButtonSlideCover>().IsCover = false;
                _butHistoryFriend.GetComponent<ButtonSlideCover>().IsCover = true;

                _panHistoryOne.SetActive(false);
                _panHistoryTwo.SetActive(false);
                _panHistoryThree.SetActive(true);
                _panHistoryFour.SetActive(false);

                // Scales the four category values to percentages of the largest one. The maximum
                // starts at 1, which avoids division by zero and leaves values of 1 or less
                // unscaled beyond times 100. Example: observation 40, calculation 80,
                // concentration 20, memory 60 give a maximum of 80, so the values become 50, 100,
                // 25 and 75. If all four are 0.5, each becomes 50.
                float _maxVal = 1f;
                if (GlobalSetting.CategoryCalculationValue > _maxVal)
                    _maxVal = GlobalSetting.CategoryCalculationValue;
                if (GlobalSetting.CategoryConsentrationValue > _maxVal)
                    _maxVal = GlobalSetting.CategoryConsentrationValue;
                if (GlobalSetting.CategoryMemoryValue > _maxVal)
                    _maxVal = GlobalSetting.CategoryMemoryValue;
                if (GlobalSetting.CategoryObservationValue > _maxVal)
                    _maxVal = GlobalSetting.CategoryObservationValue;

                // The order of entries added here (observation, calculation, concentration,
                // memory) is the order the spider graph receives them in.
                ArrayList data = new ArrayList();

                Data da = new Data();
                da._value = (GlobalSetting.CategoryObservationValue / _maxVal) * 100f;
                da._name = "Observation";
                da._backgrounColor = new Color32(255, 150, 150, 255);
                da._textColor = new Color32(255, 255, 255, 80);
                data.Add(da);
                UnityEngine.Debug.Log("_data._value = " + da._value);
                Data da2 = new Data();
                da2._value = (GlobalSetting.CategoryCalculationValue / _maxVal) * 100f;
                da2._name = "Calculation";
                da2._backgrounColor = new Color32(255, 150, 150, 255);
                da2._textColor = new Color32(255, 255, 255, 80);
                data.Add(da2);
                UnityEngine.Debug.Log("_data2._value = " + da2._value);

                Data da3 = new Data();
                da3._value = (GlobalSetting.CategoryConsentrationValue / _maxVal) * 100f;
                da3._name = "Concentration";
                da3._backgrounColor = new Color32(255, 150, 150, 255);
                da3._textColor = new Color32(255, 255, 255, 80);
                data.Add(da3);
                UnityEngine.Debug.Log("_data3._value = " + da3._value);

                Data da4 = new Data();
                da4._value = (GlobalSetting.CategoryMemoryValue / _maxVal) * 100f;
                da4._name = "Memory";
                da4._backgrounColor = new Color32(255, 150, 150, 255);
                da4._textColor = new Color32(255, 255, 255, 80);
                data.Add(da4);
                UnityEngine.Debug.Log("_data4._value = " + da4._value);

                _goSimpleSpiderGraph.GetComponent<SimpleSpiderGraph>().setData(data);
                break;

            case HistoryState.FRIENDS:
                _butHistoryWorld.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryStatistics.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryBalance.GetComponent<ButtonSlideCover>().IsCover = true;
                _butHistoryFriend.GetComponent<ButtonSlideCover>().IsCover = false;

                _panHistoryOne.SetActive(false);
                _panHistoryTwo.SetActive(false);
                _panHistoryThree.SetActive(false);
                _panHistoryFour.SetActive(true);


                // Animates the friends gauge and sets its top fill to a quarter before the rank
                // rows are rebuilt.
                _goGaugeCircularForHistoryFriend.GetComponent<ToggleButton>().Animate();
                ButtonGaugeCircular _gaugeCircularForHistory2 = _goGaugeCircularForHistoryFriend.GetComponent<ButtonGaugeCircular>();
                _gaugeCircularForHistory2.fillAmountForTop = 0.25f;
                _gaugeCircularForHistory2.enabled = true;

                // Destroys the rows from any earlier visit so that opening the tab again does not
                // stack a second set.
                while (_rowListBufferForHistoryRank.Count > 0)
                {
                    GameObject _go = _rowListBufferForHistoryRank[0] as GameObject;
                    GameObject.Destroy(_go);
                    _rowListBufferForHistoryRank.Remove(_go);
                }
                _rowListBufferForHistoryRank.Clear();

                string[] playerName = { "Jordan", "Taylor", "Morgan", "Casey", "Riley" };
                int[] Points = { 2456, 2101, 1798, 1367, 800 };

                // Builds five fixed sample rows, ranked 1 to 5. Each row is placed in world space
                // 120 units right of the panel and starts 140 units above it, moving 60 units
                // lower per row; for example, row i=2 sits at the panel's y plus 20. Each row is
                // then parented to the panel at unit scale.
                for (int i = 0; i < 5; i++)
                {
                    Vector3 rowVector = new Vector3(_panHistoryFour.transform.position.x + 120f
                        , _panHistoryFour.transform.position.y + 140f - (i * 60), 0f);
                    GameObject oneRow = (GameObject)Instantiate(_goHistoryFriendRankRows, rowVector, Quaternion.AngleAxis(0, Vector3.zero));
                    oneRow.transform.SetParent(_panHistoryFour.transform);
                    oneRow.transform.localScale = Vector3.one;

                    oneRow.GetComponent<HistoryFriendRankRow>().setData(i + 1, playerName[i], Points[i]);
                    _rowListBufferForHistoryRank.Add(oneRow);
                }

                break;
        }

        _historyState = HS;
    }

    /// <summary>
    /// Slides the cursor under the chosen category toggle, then loads that category's daily history
    /// into the line graph on the history panel. A null history gives an empty list to setData.
    /// </summary>
    private void ShowHistoryLineGraph(ToggleButton TB, HistoryLineGraphCategory CAT )
    {
        TB.Animate();
        // The old position is read as a world x and the new one set as a local x, so the tween's
        // start point is in world coordinates.
        float fromX = _tbutHistoryCursor.transform.position.x;
        _tbutHistoryCursor.transform.localPosition = new Vector3(TB.transform.localPosition.x
            , _tbutHistoryCursor.transform.localPosition.y, 0f);
        // The cursor is placed at the button's x and then tweened from its old (world) x, so it
        // slides over from the previous tab.
        iTween.MoveFrom(_tbutHistoryCursor, iTween.Hash("x", fromX, "time", 0.5f, "delay", 0, "easeType", iTween.EaseType.easeOutBack));

        SimpleLineGraph _line = _panHistory.GetComponent<SimpleLineGraph>();
        _line.BackGroundColor = new Color32(31, 53, 69, 50);
        _line.ValueVisibility = true;

        int[] vals = null;
        switch(CAT)
        {
            case HistoryLineGraphCategory.OBSERVATION:
                vals = GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.OBSERVATION);
                break;
            case HistoryLineGraphCategory.CONSENTRATION:
                vals = GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.CONSENTRATION);
                break;
            case HistoryLineGraphCategory.CALCULATION:
                vals = GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.CALCULATION);
                break;
            case HistoryLineGraphCategory.MEMORY:
                vals = GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.MEMORY);
                break;
        }

        ArrayList data = new ArrayList();

        if (vals != null)
        {
            // Walks the history from the end and inserts each value at the front, which keeps the
            // original order. Example: {5, 7, 9} becomes [9], then [7, 9], then [5, 7, 9]. Each
            // point is stamped with the current time and has no label.
            for (int i = vals.Length - 1; i >= 0; i--)
            {
                Data _data = new Data();
                _data._value = vals[i];
                _data._name = string.Empty;
                _data._today = DateTime.Now;
                _data._backgrounColor = new Color32(255, 150, 150, 255);
                _data._textColor = new Color32(100, 211, 254, 255);
                data.Insert(0, _data);
            }
        }

        _line.setData(data);
    }

    /// <summary>
    /// Animates the clicked button and logs the game's name; it does nothing else.
    /// </summary>
    void ClickedGameListItem(GameButton BUT, GameDt ITEM)
    {
        BUT.GetComponent<GameButton>().Animate();
        Debug.Log(" Clicked game item = " + ITEM.GameName);
    }

    /// <summary>
    /// Returns from the challenge panel to the graph view with the title "Daily Check Result".
    /// Unlike SetState(GRAPH), it leaves _mainState and the main menu as they were.
    /// </summary>
    private void FinishHideChallenege()
    {
        _textTitle.text = "Daily Check Result";
        _panGraphStatistics.SetActive(true);
        _panChalenge.SetActive(false);
        _panHistory.SetActive(false);
        _panMyPoint.SetActive(true);

        _panChalenge.SetActive(false);
    }

    private void FinishHideGraph()
    {
        _panGraphStatistics.SetActive(false);
    }

    /// <summary>
    /// Fills the main line graph from the daily history, stamps today's date into the info text,
    /// moves the history button, and refreshes the counter targets.
    /// </summary>
    private void DrawMainStatisticsGraph()
    {
        StatisticsLineGraph _line = _panGraphStatistics.GetComponent<StatisticsLineGraph>();
        _line.ValueVisibility = true;

        _textSelectedInfo.text = DateTime.Now.ToString("yyyy.MM.dd");

        List<DairlyHistoryData> histData = GlobalSetting.getDailyHistoryData();
        ArrayList data = new ArrayList();

        if (histData != null)
        {
            // Reads forward but inserts each item at the front, so the graph gets the list in
            // reverse. Example: [a, b, c] becomes [c, b, a]. Each point is labeled with its day of
            // the month.
            for (int i = 0; i < histData.Count; i++)
            {
                Data _data = new Data();
                _data._value = histData[i]._valueTotal;
                _data._name = string.Empty + histData[i]._today.Day;
                _data._today = histData[i]._today;
                _data._backgrounColor = new Color32(255, 150, 150, 255);
                _data._textColor = new Color32(100, 211, 254, 255);
                data.Insert(0, _data);
            }
        }
        else
        {
            // With no history, two placeholder points with values 10 and 0 are drawn, both labeled
            // with today's day.
            Data _data = new Data();
            _data._value = 10f;
            _data._name = string.Empty + DateTime.Today.Day;
            _data._backgrounColor = new Color32(255, 150, 150, 255);
            _data._textColor = new Color32(100, 211, 254, 255);
            data.Add(_data);

            Data _data2 = new Data();
            _data2._value = 0f;
            _data2._name = string.Empty + DateTime.Today.Day;
            _data2._backgrounColor = new Color32(255, 150, 150, 255);
            _data2._textColor = new Color32(100, 211, 254, 255);
            data.Add(_data2);
        }

        _line.setData(data);

        // Puts the history button at local y = 0, keeps its x, and takes its z from the info text.
        _butGraphStatistics.transform.localPosition = new Vector3(_butGraphStatistics.transform.localPosition.x, 0,
                                                                    _textSelectedInfo.transform.localPosition.z);


        updateMyPointPanel();
    }

    /// <summary>
    /// Opens the challenge view; Start wires this to the training button and its gauge once the
    /// training count reaches the maximum.
    /// </summary>
    private void DoChallenge(ToggleButton TB)
    {
        TB.Animate();
        SetState(MainState.CHALLENGE);
    }

    /// <summary>
    /// Starts the first buffered measure game in MEASURE mode. It expects the buffer to hold at
    /// least one entry, which SetState(CHALLENGE) fills; indexing an empty ArrayList throws.
    /// </summary>
    private void StartChallenge(ToggleButton TB)
    {
        TB.Animate();

        GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.MEASURE;
        int nextLevel = (int) GlobalSetting._miniGameBufferForMasure[0];
        SceneManager.LoadScene(nextLevel);
    }

    /// <summary>
    /// Animates the button and writes a debug log; it changes no state.
    /// </summary>
    private void DoGraphStatistics(ToggleButton TB)
    {
        TB.Animate();
        Debug.Log("DoGraphStatistics");
    }

    /// <summary>
    /// Each call creates a new info window as a child of this object, centered at unit scale, with
    /// only a cancel button. Several calls in one frame, as Start can make, stack several windows.
    /// This overload also shows VALUE as a badge.
    /// </summary>
    public void showWindowInfoBox(string TITLE, string MESSAGE, UIWindowInfoBox.IconType ICONTYPE, string VALUE)
    {
        GameObject go = (GameObject)Instantiate(_windowInfoBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        go.transform.SetParent(gameObject.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<UIWindowInfoBox>().ShowWindow(TITLE, MESSAGE, ICONTYPE, VALUE, UIWindowInfoBox.ButtonType.CANCEL_ONLY);
    }

    /// <summary>
    /// Same as the overload above, but with no badge value.
    /// </summary>
    public void showWindowInfoBox(string TITLE, string MESSAGE, UIWindowInfoBox.IconType ICONTYPE)
    {
        GameObject go = (GameObject)Instantiate(_windowInfoBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        go.transform.SetParent(gameObject.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<UIWindowInfoBox>().ShowWindow(TITLE, MESSAGE, ICONTYPE, UIWindowInfoBox.ButtonType.CANCEL_ONLY);
    }
}
