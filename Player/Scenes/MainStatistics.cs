// Scene 1's statistics panel (StatisticsManager: the daily graph with the point counters and the
// training button, the measure challenge, the history tabs) and status panel (StatusManager: the
// category graph, the game category canvas's list, the shuffle training with the tutorial), with the
// prefabs they instantiate: graph joints and lines, the info box, history rank rows, game list rows.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static partial void StatisticsPanel(MainUIManager main) {
		StatisticsManager s = UI<StatisticsManager>("Statistics", main._canvasStatistics.transform);
		Transform t = s.transform;
		s._canMainUI = main.gameObject;
		s._textTitle = At(Text("textTitle", t), 0f, 480f);
		s._panMyPoint = At(UI("panMyPoint", t).transform, 0f, 380f).gameObject;
		s._panMyPoint_BrainPointValue = Text("textBrainPoint", s._panMyPoint.transform);
		s._panMyPoint_NuronValue = Text("textNeuron", s._panMyPoint.transform);
		s._windowInfoBox = InfoBox();
		s._miniGameIcon = Icons(2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16);
		s._panGameTutorial = Tutorial();

		// The daily graph: joints on a scrolling content, the selected day under the last joint, the
		// button to the history beside it; the measure and training buttons below.
		s._panGraphStatistics = UI("panGraphStatistics", t);
		Transform g = s._panGraphStatistics.transform;
		StatisticsLineGraph graph = s._panGraphStatistics.AddComponent<StatisticsLineGraph>();
		graph._canvas = UI("graphCanvas", g);
		graph._scrollViewContent = Content("graphContent", graph._canvas.transform, 400f);
		graph._scrollVarHorizontal = UI<Scrollbar>("graphScrollbar", g);
		graph._jointIcon = Joint("jointIcon");
		graph._jointSelectedIcon = Joint("jointSelectedIcon");
		graph._lineImage = Prefab("lineImage", typeof(Image), typeof(DrawLine));
		graph._textSelectedInfo = s._textSelectedInfo = Text("textSelectedInfo", graph._scrollViewContent.transform);
		graph._butDailryStatistics = s._butGraphStatistics = Button<ToggleButton>("butGraphStatistics", graph._scrollViewContent.transform, "My Status");
		s._butChallenger = At(Button<ToggleButton>("butChallenger", g, "Measure"), -150f, -330f);
		s._butTraining = At(Button<ToggleButton>("butTraining", g, "Practice"), 150f, -330f);
		s._butTrainingGauge = Gauge("butTrainingGauge", s._butTraining.transform, "");
		ButtonTraining training = s._butTraining.gameObject.AddComponent<ButtonTraining>();
		training._textLabel = s._butTraining.GetComponentInChildren<Text>();
		training._textValue = Text("textTrainingValue", s._butTraining.transform);
		training._butGauge = s._butTrainingGauge.gameObject;

		// The measure: four game buttons, start and back.
		s._panChalenge = UI("panChalenge", t);
		Transform c = s._panChalenge.transform;
		s._butGame = new Button[4];
		for (int i = 0; i < 4; i++) {
			s._butGame[i] = At(Button("butGame" + i, c), -240f + i * 160f, 100f);
			GameButton gb = s._butGame[i].gameObject.AddComponent<GameButton>();
			gb._imgIcon = Image("imgIcon", s._butGame[i].transform);
			gb._textName = s._butGame[i].GetComponentInChildren<Text>();
		}
		s._butChallengeStart = At(Button<ToggleButton>("butChallengeStart", c, "Start"), 0f, -200f);
		s._butBack = At(Button<ToggleButton>("butChallengeBack", c, "Back"), 0f, -330f);

		// The history ("My Status"): four tabs with sliding covers over four panels; the statistics
		// panel's week graph (SimpleLineGraph on the history panel), the balance spider graph, the
		// friends' rank rows.
		s._panHistory = UI("panHistory", t, typeof(Image));
		Transform h = s._panHistory.transform;
		s._butBackToGraph = At(Button<ToggleButton>("butBackToGraph", h, "Back"), -250f, 420f);
		s._butHistoryWorld = HistoryTab("butHistoryWorld", h, "World", -240f);
		s._butHistoryStatistics = HistoryTab("butHistoryStatistics", h, "Statistics", -80f);
		s._butHistoryBalance = HistoryTab("butHistoryBalance", h, "Balance", 80f);
		s._butHistoryFriend = HistoryTab("butHistoryFriend", h, "Friends", 240f);
		s._panHistoryOne = UI("panHistoryWorld", h);
		s._goGaugeCircularForHistoryWorld = Gauge("gaugeHistoryWorld", s._panHistoryOne.transform).gameObject;
		s._panHistoryTwo = UI("panHistoryStatistics", h);
		Transform two = s._panHistoryTwo.transform;
		s._tbutHistoryObservation = At(Button<ToggleButton>("tbutHistoryObservation", two, "Observation"), -210f, 200f);
		s._tbutHistoryCalculation = At(Button<ToggleButton>("tbutHistoryCalculation", two, "Calculation"), -70f, 200f);
		s._tbutHistoryConsentration = At(Button<ToggleButton>("tbutHistoryConsentration", two, "Concentration"), 70f, 200f);
		s._tbutHistoryMemory = At(Button<ToggleButton>("tbutHistoryMemory", two, "Memory"), 210f, 200f);
		s._tbutHistoryCursor = Image("historyCursor", two).gameObject;
		s._tbutHistoryCursor.transform.localPosition = new Vector3(-210f, 160f, 0f);
		SimpleLineGraph week = s._panHistory.AddComponent<SimpleLineGraph>();
		week._canvas = UI("weekCanvas", two);
		week._scrollViewContent = Content("weekContent", week._canvas.transform, 300f);
		week._scrollVarHorizontal = UI<Scrollbar>("weekScrollbar", two);
		week._jointIcon = week._jointSelectedIcon = Joint("weekJoint");
		week._lineImage = Prefab("weekLine", typeof(Image), typeof(DrawLine));
		s._panHistoryThree = UI("panHistoryBalance", h);
		SimpleSpiderGraph spider = UI<SimpleSpiderGraph>("spiderGraph", s._panHistoryThree.transform);
		spider._filledPolygon = Polygon(spider.transform);
		s._goSimpleSpiderGraph = spider.gameObject;
		s._panHistoryFour = UI("panHistoryFriends", h);
		s._goGaugeCircularForHistoryFriend = Gauge("gaugeHistoryFriend", s._panHistoryFour.transform).gameObject;
		s._goHistoryFriendRankRows = Prefab<HistoryFriendRankRow>("historyFriendRankRow", (go, row) => {
			row._rank = Text("textRank", go.transform);
			row._name = Text("textName", go.transform);
			row._score = Text("textScore", go.transform);
		});
		Fill(s);
	}

	static partial void StatusPanel(MainUIManager main) {
		StatusManager s = UI("Status", main._canvasStatus.transform, typeof(AudioSource)).AddComponent<StatusManager>();
		Transform t = s.transform;
		s._canMainUI = main.gameObject;
		s._windowInfoBox = InfoBox();
		s._panGameTutorial = Tutorial();

		// The four-category spider graph, its category buttons around it, and the shuffle training.
		s._panGraphStatus = UI("panGraphStatus", t);
		StatusSpiderGraph spider = s._panGraphStatus.AddComponent<StatusSpiderGraph>();
		spider._canvas = UI("spiderCanvas", spider.transform);
		spider._textTitle = Text("textGraphTitle", spider.transform).gameObject;
		spider._textName = Prefab("spiderText", typeof(Text));
		spider._filledPolygon = Polygon(spider.transform);
		string[] names = { "Observation", "Calculation", "Concentration", "Memory" };
		Vector3[] at = { new Vector3(-200f, 0f, 0f), new Vector3(0f, -200f, 0f), new Vector3(200f, 0f, 0f), new Vector3(0f, 200f, 0f) };
		spider._spiderCategoryIcon = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject icon = Image("spiderIcon" + names[i], spider.transform).gameObject;
			icon.transform.localPosition = at[i];
			icon.AddComponent<ButtonWithText>()._textName = Text("text", icon.transform);
			spider._spiderCategoryIcon[i] = icon;
		}
		s._butObservation = At(Button<ToggleButton>("butObservation", t, "Observation"), -220f, 250f);
		s._butCalculation = At(Button<ToggleButton>("butCalculation", t, "Calculation"), -220f, -250f);
		s._butConcentration = At(Button<ToggleButton>("butConcentration", t, "Concentration"), 220f, -250f);
		s._butMemory = At(Button<ToggleButton>("butMemory", t, "Memory"), 220f, 250f);
		s._butShuffleTraining = At(Button<ToggleButton>("butShuffleTraining", t, "Shuffle"), 0f, -380f);
		s._sprIconMemory = Icons(4, 6, 10, 16);
		s._sprIconConcentration = Icons(2, 9, 11);
		s._sprIconCalculation = Icons(3, 7, 12);
		s._sprIconObservation = Icons(5, 8, 13, 14, 15);
		s._clickSound = new AudioClip();

		// The game category canvas: header, the list's scroll view, and its back button (the one
		// MainUIManager closes the canvas with).
		Transform cat = main._canvasGameCategory.transform;
		s._canvasGameCategory = cat.gameObject;
		s._butBackGameCategory = main._butGameCategoryClose;
		s._headerTitle = At(Text("textCategoryTitle", cat), 0f, 480f);
		s._headerIcon = At(Image("imgCategoryIcon", cat), -250f, 480f);
		s._scrollView = UI("gameListScrollView", cat);
		s._scrollViewContent = Content("gameListContent", s._scrollView.transform, 500f);
		s._GameListTableRow = Prefab<UIGameListTable>("gameListRow", (go, row) => {
			Transform r = go.transform;
			row.targetGraphic = go.AddComponent<Image>();
			row._imageBackground = Image("imageBackground", r).gameObject;
			((RectTransform)r).sizeDelta = ((RectTransform)row._imageBackground.transform).sizeDelta = new Vector2(600f, 100f);
			row._imageGameIcon = Image("imageGameIcon", r).gameObject;
			row._imageGameIconLocked = Image("imageGameIconLocked", r).gameObject;
			row._imageCategory = Image("imageCategory", r).gameObject;
			row._textGameName = Text("textGameName", r).gameObject;
			row._textGameLevel = Text("textGameLevel", r).gameObject;
			row._textUserScore = Text("textUserScore", r).gameObject;
			row._textLabelScore = Text("textLabelScore", r, "Score").gameObject;
			row._textLabelLocked = Text("textLabelLocked", r, "Locked").gameObject;
			row._levelUpGaugeValue = Image("levelUpGauge", r).gameObject;
			row._levelUpExpValue = Text("levelUpExp", r).gameObject;
		});
		Fill(s);
	}

	static T At<T>(T c, float x, float y) where T : Component {
		c.transform.localPosition = new Vector3(x, y, 0f);
		return c;
	}

	/// <summary>Blank icons named by the games' scene numbers.</summary>
	static Sprite[] Icons(params int[] scenes) {
		Sprite[] list = new Sprite[scenes.Length];
		for (int i = 0; i < list.Length; i++) list[i] = Blank("icon" + (GlobalSetting.SceanLevel)scenes[i]);
		return list;
	}

	/// <summary>A graph's scroll view content of the given height (its width follows the data).</summary>
	static GameObject Content(string name, Transform parent, float height) {
		GameObject go = UI(name, parent);
		((RectTransform)go.transform).sizeDelta = new Vector2(600f, height);
		return go;
	}

	/// <summary>A graph joint prefab: a toggle button with the value and day texts.</summary>
	static GameObject Joint(string name) {
		GameObject go = Prefab(name, typeof(Image));
		go.GetComponent<Image>().sprite = Blank(name);
		go.AddComponent<ToggleButton>().targetGraphic = go.GetComponent<Image>();
		JointPoint jp = go.AddComponent<JointPoint>();
		jp._textValue = Text("textValue", go.transform).gameObject;
		jp._textToday = Text("textToday", go.transform).gameObject;
		return go;
	}

	/// <summary>A circular gauge button: its image fills; a percent gauge's text counts.</summary>
	static ButtonGaugeCircular Gauge(string name, Transform parent, string label = null) {
		ButtonGaugeCircular gauge = Button<ToggleButton>(name, parent, label ?? "").gameObject.AddComponent<ButtonGaugeCircular>();
		gauge._circularSlider = gauge.GetComponent<Image>();
		if (label == null) gauge._textValue = gauge.GetComponentInChildren<Text>();
		return gauge;
	}

	static GameObject HistoryTab(string name, Transform parent, string label, float x) {
		ToggleButton b = At(Button<ToggleButton>(name, parent, label), x, 330f);
		b.gameObject.AddComponent<ButtonSlideCover>()._imageCover = Image("cover", b.transform).gameObject;
		return b.gameObject;
	}

	/// <summary>The filled polygon of a four-category spider graph: one vertex distance per category.</summary>
	static GameObject Polygon(Transform parent) {
		UIPolygon polygon = UI<UIPolygon>("filledPolygon", parent);
		polygon.VerticesDistances = new float[4];
		((RectTransform)polygon.transform).sizeDelta = new Vector2(400f, 400f);
		return polygon.gameObject;
	}

	/// <summary>The info box prefab: title, message, icon with its value badge, and the footers with their buttons.</summary>
	static GameObject InfoBox() {
		return Prefab<UIWindowInfoBox>("windowInfoBox", (go, box) => {
			Transform b = go.transform;
			box._title = Text("textInfoTitle", b);
			box._message = Text("textInfoMessage", b);
			box._icon = Image("imgInfoIcon", b).gameObject;
			box._value = Text("textInfoValue", box._icon.transform);
			box._icons = Blanks("infoIcon", 6);
			box._panTailCenter = UI("panTailCenter", b);
			box._butClose = Button<ToggleButton>("butInfoClose", box._panTailCenter.transform, "Close");
			box._panTailLeft = UI("panTailLeft", b);
			box._butCancel = Button("butInfoCancel", box._panTailLeft.transform, "Cancel");
			box._panTailRight = UI("panTailRight", b);
			box._butOk = Button("butInfoOk", box._panTailRight.transform, "OK");
		});
	}

	/// <summary>The tutorial (shared by both panels): a canvas with the hidden panel showing the game's name, how-to and icon, and the play button whose gauge counts down.</summary>
	static GameObject Tutorial() {
		GameObject canvas = GameObject.Find("canvasTutorial");
		if (canvas != null) return Child(canvas, "panGameTutorial");
		canvas = Canvas("canvasTutorial");
		TutorialManager tut = UI<TutorialManager>("panGameTutorial", canvas.transform);
		Transform p = tut.transform;
		tut._textGameName = At(Text("textTutorialGameName", p), 0f, 300f);
		tut._gameIcon = At(Image("imgTutorialIcon", p), 0f, 150f).gameObject;
		tut._textHowToPlay = Text("textHowToPlay", p);
		tut._tbutPlay = At(Gauge("butTutorialPlay", p, "Play"), 0f, -300f).gameObject;
		tut.gameObject.SetActive(false);
		return tut.gameObject;
	}
}
