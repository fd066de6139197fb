/*
 * Drives a status screen, a four-axis graph of category scores, and a game-list canvas that slides
 * in when a category button is pressed. Start wires every button and draws the graph once, using
 * the GlobalSetting values at that moment. SetCategory moves the canvas in and calls
 * InitCategoryGameList, which destroys the rows from the previous build and clones one row per
 * game. Clicking a row loads the game's scene, or shows an info box for a locked game. Shuffle
 * training picks a random unlocked level and scales up a tutorial panel; Awake runs before Start,
 * so the click sound source is ready before any listener can fire.
 */
using UnityEngine;
using System;
using System.ComponentModel;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JsonFx.Json;
using System.Collections.Generic;

public class StatusManager : MonoBehaviour
{
    /// <summary>
    /// Object carrying the MainUIManager, whose main menu is hidden when a category opens and shown
    /// again on back.
    /// </summary>
    public GameObject _canMainUI;

    public GameObject _panGraphStatus;
    public GameObject _panGameTutorial;

    /// <summary>
    /// Category toggles; SetCategory also copies each button's Image sprite into the header icon.
    /// </summary>
    public ToggleButton _butMemory;
    public ToggleButton _butConcentration;
    public ToggleButton _butCalculation;
    public ToggleButton _butObservation;
    public ToggleButton _butShuffleTraining;

    /// <summary>
    /// Template row that is cloned once per game; its UIGameListTable height sets both the content
    /// size and the row spacing.
    /// </summary>
    public GameObject _GameListTableRow;
    public GameObject _scrollView;
    public GameObject _scrollViewContent;

    /// <summary>
    /// Canvas that slides in from off-screen left; it is also the parent of the info boxes.
    /// </summary>
    public GameObject _canvasGameCategory;

    public ToggleButton _butBackGameCategory;

    public Text _headerTitle;
    public Image _headerIcon;

    public GameObject _windowInfoBox;

    /// <summary>
    /// Sprites are matched to levels by index, so the arrays need at least 4 (memory), 3
    /// (concentration), 3 (calculation) and 5 (observation) entries, or Start and
    /// InitCategoryGameList go out of range.
    /// </summary>
    public Sprite[] _sprIconMemory;
    public Sprite[] _sprIconConcentration;
    public Sprite[] _sprIconCalculation;
    public Sprite[] _sprIconObservation;

    public AudioClip _clickSound;
    private AudioSource source;

    /// <summary>
    /// Holds the rows made by the last InitCategoryGameList call, so the next call can destroy them
    /// first.
    /// </summary>
    ArrayList _rowListBuffer = new ArrayList();
    /// <summary>
    /// GameDt entries for the category on screen, rebuilt on each call; DoShuffleTraining declares
    /// a local with the same name that hides this field.
    /// </summary>
    ArrayList GAMELIST = new ArrayList();

    void Start()
    {
        transform.localScale = new Vector3(1f, 1f);

        // Each category button passes its own enum value to SetCategory, so the switch there picks
        // the header, the sprites and the game set.
        _butMemory.onClick.AddListener(() => {
            SetCategory(_butMemory, GlobalDefine.Category.MEMORY);
        });

        _butConcentration.onClick.AddListener(() => {
            SetCategory(_butConcentration, GlobalDefine.Category.CONSENTRATION);
        });

        _butCalculation.onClick.AddListener(() => {
            SetCategory(_butCalculation, GlobalDefine.Category.CALCULATION);
        });

        _butObservation.onClick.AddListener(() => {
            SetCategory(_butObservation, GlobalDefine.Category.OBSERVATION);
        });

        _butShuffleTraining.onClick.AddListener(() => {
            DoShuffleTraining(_butShuffleTraining);
        });

        _butBackGameCategory.onClick.AddListener(() => {
            DoBackToStatusHome(_butBackGameCategory);
        });

        // The graph is drawn only here, so it shows the category values as they were at startup.
        DrawMainStatusGraph();

        //Memory
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G03, _sprIconMemory[0]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G05, _sprIconMemory[1]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G09, _sprIconMemory[2]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G15, _sprIconMemory[3]);

        //Concentration
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G01, _sprIconConcentration[0]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G08, _sprIconConcentration[1]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G10, _sprIconConcentration[2]);

        //Calculation
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G02, _sprIconCalculation[0]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G06, _sprIconCalculation[1]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G11, _sprIconCalculation[2]);

        //Observation
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G04, _sprIconObservation[0]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G07, _sprIconObservation[1]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G12, _sprIconObservation[2]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G13, _sprIconObservation[3]);
        GlobalSetting.getGameData(GlobalSetting.SceanLevel.G14, _sprIconObservation[4]);

    }

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Scales each category to a percentage of the largest one. With Memory 40, Calculation 20 and
    /// the others 10, max is 40, which gives Memory 100, Calculation 50 and the others 25. Because
    /// max starts at 1, all-zero scores yield 0 without dividing by zero, and scores below 1 are
    /// not stretched up to 100.
    /// </summary>
    void DrawMainStatusGraph()
    {
        StatusSpiderGraph GV = _panGraphStatus.GetComponent<StatusSpiderGraph>();
        // Hides the value and category labels, so only the shape of the graph is shown.
        GV.ValueVisibility = false;
        GV.CategoryVisibility = false;

        float max = 1;
        if (GlobalSetting.CategoryCalculationValue > max)
            max = GlobalSetting.CategoryCalculationValue;
        if (GlobalSetting.CategoryConsentrationValue > max)
            max = GlobalSetting.CategoryConsentrationValue;
        if (GlobalSetting.CategoryMemoryValue > max)
            max = GlobalSetting.CategoryMemoryValue;
        if (GlobalSetting.CategoryObservationValue > max)
            max = GlobalSetting.CategoryObservationValue;

        // The order of adding (Observation, Calculation, Concentration, Memory) is the order in
        // which the entries reach setData.
        ArrayList TAGS = new ArrayList();

        Data DT1 = new Data();
        DT1._value = (GlobalSetting.CategoryObservationValue / max) * 100f;
        DT1._name = "Observation";
        DT1._backgrounColor = new Color32(255, 150, 150, 255);    // Tag BG Color
        DT1._textColor = new Color32(255, 255, 255, 80);         // Tag Text Color
        TAGS.Add(DT1);

        Data DT2 = new Data();
        DT2._value = (GlobalSetting.CategoryCalculationValue / max) * 100f;
        DT2._name = "Calculation";
        DT2._backgrounColor = new Color32(255, 150, 150, 255);    // Tag BG Color
        DT2._textColor = new Color32(255, 255, 255, 80);         // Tag Text Color
        TAGS.Add(DT2);

        Data DT3 = new Data();
        DT3._value = (GlobalSetting.CategoryConsentrationValue / max) * 100f;
        DT3._name = "Concentration";
        DT3._backgrounColor = new Color32(255, 150, 150, 255);    // Tag BG Color
        DT3._textColor = new Color32(255, 255, 255, 80);         // Tag Text Color
        TAGS.Add(DT3);

        Data DT4 = new Data();
        DT4._value = (GlobalSetting.CategoryMemoryValue / max) * 100f;
        DT4._name = "Memory";
        DT4._backgrounColor = new Color32(255, 150, 150, 255);    // Tag BG Color
        DT4._textColor = new Color32(255, 255, 255, 80);         // Tag Text Color
        TAGS.Add(DT4);

        // Logs the scaled value, the raw value and the play count for each category.
        Debug.Log("GlobalSetting.CategoryObservationValue(" + DT1._value + ") = " + GlobalSetting.CategoryObservationValue + " /" + GlobalSetting._configData._observationPlayCount);
        Debug.Log("GlobalSetting.CategoryCalculationValue(" + DT2._value + ") = " + GlobalSetting.CategoryCalculationValue + " /" + GlobalSetting._configData._calcuationPlayCount);
        Debug.Log("GlobalSetting.CategoryConsentrationValue(" + DT3._value + ") = " + GlobalSetting.CategoryConsentrationValue + " /" + GlobalSetting._configData._consentrationPlayCount);
        Debug.Log("GlobalSetting.CategoryMemoryValue(" + DT4._value + ") = " + GlobalSetting.CategoryMemoryValue + " /" + GlobalSetting._configData._memoryPlayCount);

        GV.setData(TAGS);
    }

    /// <summary>
    /// Switches to training mode, hides the main menu and slides the category canvas in over 0.5
    /// seconds while its list is being filled. A category not handled by the switch still shows the
    /// canvas at the left offset, with no list, and TB still animates.
    /// </summary>
    void SetCategory(ToggleButton TB, GlobalDefine.Category CAT)
    {
        GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.TRAINING;

        // Placed one screen width to the left before it is activated, so the tween slides it in
        // from the edge instead of jumping.
        _canvasGameCategory.gameObject.transform.localPosition = new Vector3(-Screen.width, 0f, 0f);

        _canvasGameCategory.gameObject.SetActive(true);
        _canMainUI.GetComponent<MainUIManager>().HideMainMenu();

        switch (CAT)
        {
            case GlobalDefine.Category.MEMORY :
                MainUIManager.SetGameListState();
                // The tween goes to x = Screen.width / 2, and on completion it calls
                // FinishShowGameCategory on this object, which has an empty body.
                iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", Screen.width / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishShowGameCategory", "oncompletetarget", this.gameObject));

                _headerTitle.text = "MEMORY GAMES";
                _headerIcon.sprite = _butMemory.GetComponent<Image>().sprite;

                // The rows are built at once, while the slide-in tween is still running.
                InitCategoryGameList(GlobalDefine.Category.MEMORY);
                break;
            case GlobalDefine.Category.CONSENTRATION:
                MainUIManager.SetGameListState();
                iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", Screen.width / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishShowGameCategory", "oncompletetarget", this.gameObject));

                _headerTitle.text = "CONCENTRATION GAMES";
                _headerIcon.sprite = _butConcentration.GetComponent<Image>().sprite;

                InitCategoryGameList(GlobalDefine.Category.CONSENTRATION);
                break;
            case GlobalDefine.Category.CALCULATION:
                MainUIManager.SetGameListState();
                iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", Screen.width / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishShowGameCategory", "oncompletetarget", this.gameObject));

                _headerTitle.text = "CACULATION GAMES";
                _headerIcon.sprite = _butCalculation.GetComponent<Image>().sprite;

                InitCategoryGameList(GlobalDefine.Category.CALCULATION);
                break;
            case GlobalDefine.Category.OBSERVATION:
                MainUIManager.SetGameListState();
                iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", Screen.width / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishShowGameCategory", "oncompletetarget", this.gameObject));

                _headerTitle.text = "OBSERVATION GAMES";
                _headerIcon.sprite = _butObservation.GetComponent<Image>().sprite;

                InitCategoryGameList(GlobalDefine.Category.OBSERVATION);
                break;
        }

        TB.Animate();
    }

    void FinishShowGameCategory()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Clears the old rows, fills GAMELIST for CAT, sizes the scroll content and places one
    /// clickable row per game.
    /// </summary>
    void InitCategoryGameList(GlobalDefine.Category CAT)
    {
        //DELETE CLEAR
        int j = 0;
        // j never changes, so each pass destroys and removes element 0 until the buffer is empty.
        // Destroy takes effect later, but the buffer entry is removed right away.
        while (_rowListBuffer.Count > 0)
        {
            GameObject O = _rowListBuffer[j] as GameObject;
            Destroy(O);
            _rowListBuffer.Remove(O);
        }

        _rowListBuffer.Clear();

        //CREATE
        GAMELIST.Clear();
        switch (CAT)
        {
            case GlobalDefine.Category.MEMORY :
                //Memory Games
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G03, _sprIconMemory[0]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G05, _sprIconMemory[1]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G09, _sprIconMemory[2]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G15, _sprIconMemory[3]));
                break;
            case GlobalDefine.Category.CONSENTRATION:
                //Concentration
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G01,_sprIconConcentration[0]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G08, _sprIconConcentration[1]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G10, _sprIconConcentration[2]));
                break;
            case GlobalDefine.Category.CALCULATION:
                //Calculation
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G02, _sprIconCalculation[0]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G06, _sprIconCalculation[1]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G11, _sprIconCalculation[2]));
                break;
            case GlobalDefine.Category.OBSERVATION:
                //Observation
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G04, _sprIconObservation[0]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G07, _sprIconObservation[1]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G12, _sprIconObservation[2]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G13, _sprIconObservation[3]));
                GAMELIST.Add(GlobalSetting.getGameData(GlobalSetting.SceanLevel.G14, _sprIconObservation[4]));
                break;
        }

        UIGameListTable ROW = _GameListTableRow.GetComponent<UIGameListTable>();

        float H = ROW.getHeight();

        RectTransform RT = (RectTransform)_scrollViewContent.transform;
        // Content height is (count + 1) row heights plus 10; four games with a 100-unit row give
        // 510.
        RT.sizeDelta = new Vector2(RT.sizeDelta.x, ((GAMELIST.Count + 1) * H) + 10f);
        // Converts the row height in pixels to a fraction of the screen height and multiplies it
        // by 8 to get the vertical step in world position. A 100-pixel row on an 800-pixel-high
        // screen gives 0.125 * 8 = 1.0.
        Vector3 VIEWPORT = Camera.main.ScreenToViewportPoint(new Vector3(0, H, 0));
        H = VIEWPORT.y * 8f;

        int I = 0;
        for( int i=0; i<GAMELIST.Count; i++ )
        {
            GameDt RD = GAMELIST[i] as GameDt;

            I++;

            // The clone is created at world y = content y - 0.4 - I*H. It is then parented, its
            // scale is reset to one, and its position is set again with z forced to 0.
            GameObject NEWROW = (GameObject)Instantiate(_GameListTableRow, new Vector3(0f, _scrollViewContent.transform.position.y - 0.4f - (I * H ), 0f), Quaternion.AngleAxis(0, Vector3.zero));
            NEWROW.transform.SetParent(_scrollViewContent.transform);
            NEWROW.transform.localScale = Vector3.one;

            _rowListBuffer.Add(NEWROW);

            RectTransform RTRANS = (RectTransform)NEWROW.transform;
            RTRANS.position = new Vector3(RTRANS.position.x, _scrollViewContent.transform.position.y - 0.4f - (I * H), 0f);

            UIGameListTable uiGameListTableRow = NEWROW.GetComponent<UIGameListTable>();

            // Leaves the row with a single listener. RD is declared inside the loop, so each
            // lambda captures its own game.
            uiGameListTableRow.onClick.RemoveAllListeners();
            uiGameListTableRow.onClick.AddListener(() => {
                ClickedGameListItem(uiGameListTableRow, RD);
            });

            uiGameListTableRow.SetRowData(RD);
            
            // Tweens the row toward content y - 0.55 - i*H in 0.01 seconds. With content y 0 and H
            // 1, row 0 is created at -1.4 and moves up to -0.55.
            iTween.MoveUpdate(NEWROW, iTween.Hash("y", _scrollViewContent.transform.position.y - 0.55f - (i * H), "z", 0f, "time", 0.01f, "easeType", iTween.EaseType.easeInOutExpo, "delay", (i * 0.0f)));
        }
    }

    /// <summary>
    /// Any failure in playing the click sound is swallowed, so the row animation and the navigation
    /// still run.
    /// </summary>
    private void ClickedGameListItem(UIGameListTable UIITEM, GameDt ITEM)
    {
        try
        {
            source.PlayOneShot(_clickSound);
        } catch (Exception)
        {}

        UIITEM.Animate();

        // A SceanNumber of zero or less only animates the row; a positive number loads that scene
        // index if the game is unlocked, and otherwise shows a caution box with the game's unlock
        // condition.
        if (ITEM.SceanNumber > 0)
        {
            if (ITEM.Access == GameDt.AccessType.UNLOCKED)
                SceneManager.LoadScene(ITEM.SceanNumber);
            else
            {
                string title = "Locked";
                string message = GlobalSetting.getGameUnlockCondition(ITEM.SceanLevel);
                UIWindowInfoBox.IconType iconType = UIWindowInfoBox.IconType.CAUTION;
                showWindowInfoBox(title, message, iconType);
            }
        }
    }

    /// <summary>
    /// Reverses SetCategory by tweening the canvas back to -Screen.width and showing the main menu
    /// again; the canvas stays active, because the completion callback is empty.
    /// </summary>
    void DoBackToStatusHome(ToggleButton TB)
    {
        TB.Animate();

        MainUIManager.doBack();
        iTween.MoveTo(_canvasGameCategory.gameObject, iTween.Hash("x", -Screen.width, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishShowGameCategory", "oncompletetarget", this.gameObject));
        _canMainUI.GetComponent<MainUIManager>().ShowMainMenu();
    }

    /// <summary>
    /// Deactivates the category canvas at once and shows the main menu.
    /// </summary>
    void HideCanvas()
    {
        _canvasGameCategory.SetActive(false);
        _canMainUI.GetComponent<MainUIManager>().ShowMainMenu();
    }

    void ActiveFalseAfterAnimation()
    {
        _canvasGameCategory.gameObject.SetActive(false);
    }

    void DoChallenge(ToggleButton TB)
    {
        TB.Animate();
    }

    /// <summary>
    /// Collects every level whose int value is below 16 and whose access is UNLOCKED, then picks
    /// one at random. At least one level has to be unlocked, because index 0 is read even when the
    /// list is empty.
    /// </summary>
    void DoShuffleTraining(ToggleButton TB)
    {
        TB.Animate();

        ArrayList GAMELIST = new ArrayList();

        for (GlobalSetting.SceanLevel i = GlobalSetting.SceanLevel.G01; (int)i < 16; i++)
        {
            if (GlobalSetting.getGameAccessable(i) == GameDt.AccessType.UNLOCKED)
            {
                GAMELIST.Add(i);
            }
        }

        // Random.Range with ints excludes its upper bound, so the index falls between 0 and Count
        // - 1. LEVEL then indexes GameHowto, GameName, _gLevel and the icon lookup.
        int LEVEL = (int)GAMELIST[UnityEngine.Random.Range(0, GAMELIST.Count)];

        GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.TRAINING;

        TutorialManager SCRIPT = _panGameTutorial.GetComponent<TutorialManager>();

        string GAMEMESSAGE = GlobalSetting.GameHowto[LEVEL];
        string GAMENAME = GlobalSetting.GameName[LEVEL];
        int GLEVEL = GlobalSetting._configData._gLevel[LEVEL];
        Sprite GAMEICON = GlobalSetting.getGameIcon(LEVEL);

        // Passes the level, its stored g-level, the icon, the name and the how-to text to the
        // tutorial panel before it is shown.
        SCRIPT.SetGameInfo(LEVEL, GLEVEL, 5f, GAMEICON, GAMENAME, GAMEMESSAGE);

        // The zero-time tween and the direct scale of 0 make the panel start collapsed before it
        // is activated, so the 0.3-second tween below grows it from nothing to full size.
        iTween.ScaleTo(_panGameTutorial, iTween.Hash("x", 0, "y", 0, "time", 0f, "delay", 0, "easeType", iTween.EaseType.easeInOutBack));
        _panGameTutorial.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 1f);

        _panGameTutorial.SetActive(true);

        iTween.ScaleTo(_panGameTutorial, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "delay", 0f, "easeType", iTween.EaseType.easeInOutBack));
    }

    /// <summary>
    /// Clones the info box under the category canvas and centres it by resetting its local scale
    /// and position. The box has only a cancel button.
    /// </summary>
    public void showWindowInfoBox(string TITLE, string MESSAGE, UIWindowInfoBox.IconType ICONTYPE)
    {
        GameObject BOX = (GameObject)Instantiate(_windowInfoBox, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.zero));
        BOX.transform.SetParent(_canvasGameCategory.gameObject.transform);
        BOX.transform.localScale = Vector3.one;
        BOX.transform.localPosition = Vector3.zero;

        BOX.GetComponent<UIWindowInfoBox>().ShowWindow(TITLE, MESSAGE, ICONTYPE, UIWindowInfoBox.ButtonType.CANCEL_ONLY);
    }
}
