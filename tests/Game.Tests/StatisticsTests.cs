/*
 * Builds a fresh config with the 30-day history, lets a test change it, then starts at scene 1 and
 * drives the statistics and status panels with clicks, waits and key presses. Graph checks read
 * the local y of the SimpleBar joints, which are scaled against the largest value shown. Polygon
 * checks read vertex distances as fractions of the largest category. Fixed random seeds make the
 * measure draw and the shuffle pick repeatable. Every test ends by checking that nothing logged an
 * exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 1's statistics panel (daily check, history, measure) and status panel (category graph, game
// list, shuffle training with the tutorial), driven from the main menu.
public class StatisticsTests : GameTest {
	static ConfigData Config { get { return GlobalSetting._configData; } }
	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	static float Y(string name) { return GameObject.Find(name).transform.localPosition.y; }

	/// <summary>
	/// The setup runs after the history exists and before the host starts, so the panels read the
	/// changed values when scene 1 opens.
	/// </summary>
	void Start(Action<ConfigData> setup = null) {
		GlobalSetting._configData = new ConfigData();
		GlobalSetting.initDairlyHistory();
		setup?.Invoke(Config);
		Host.Start(log, 1);
		Host.Exec("wait 1");
	}

	void NoException() { Assert.DoesNotContain("Exception", log.ToString()); }

	[Fact]
	public void DailyCheckDrawsTheTotalsCountsThePointsAndShowsEachNotice() {
		Start(c => {
			// Index 0 is today and shows as SimpleBar_29, the last bar; index 1 is yesterday, so
			// the bars run from oldest to newest.
			c._dairlyHistoryData[0]._valueTotal = 120;
			c._dairlyHistoryData[1]._valueTotal = 60;
			c._brainPoint = 12345;
			c._neuronTotal = 30;
			// Three and a half hours since the last neuron gain is expected to cost 3 neurons,
			// leaving 27 of the 30.
			c._lastTimeNeuronGained = DateTime.Now.AddHours(-3.5).Ticks;
			c._trainingCount = 5;
			GlobalSetting._eventList.Add(new EventDt { _title = "Congratulation.", _message = "\nYou have gained neurons", _value = 4 });
			GlobalSetting._eventList.Add(new EventDt { _title = "Congratulation.", _message = "'Memorize order' has unlocked." });
		});
		Host.Exec("wait 2");
		Assert.Equal("Daily Check", TextOf("textTitle"));
		Assert.Equal(29, GameObject.Find("graphContent").GetComponentsInChildren<DrawLine>().Length);   // joining the 30 days
		float bottom = -200f;   // the content's bottom edge: the joints rise from it to 80% of its 400 height for the largest
		// So today's 120, the largest, sits at -200 + 320, and yesterday's 60 rises half as far.
		Assert.Equal(bottom + 320f, Y("SimpleBar_29"), 1);
		Assert.Equal(bottom + 160f, Y("SimpleBar_28"), 1);
		Assert.Equal(bottom, Y("SimpleBar_0"), 1);
		Assert.Equal("120", TextOf("SimpleBar_29/textValue"));
		Assert.Equal(DateTime.Now.ToString("yyyy.MM.dd"), TextOf("textSelectedInfo"));
		Assert.Equal("12,345", TextOf("textBrainPoint"));
		Assert.Equal("27", TextOf("textNeuron"));
		// Five of 16 trainings are done, so the button still offers practice; at 16 it offers the
		// check instead.
		Assert.Equal("5/16", TextOf("textTrainingValue"));
		Assert.Equal("Practice", TextOf("butTrainingText"));

		// Neurons lost, the level up (12,345 points pass level 2's 10,000 in one step), then the queued events.
		UIWindowInfoBox[] boxes = GameObject.Find("Statistics").GetComponentsInChildren<UIWindowInfoBox>();
		Assert.Equal(new[] { "Neurons destroyed", "Level UP", "Congratulation.", "Congratulation." }, boxes.Select(b => b._title.text));
		// An event without _value shows an empty value text, and the event queue is emptied once
		// the events are shown.
		Assert.Equal(new[] { "-3", "2", "+4", "" }, boxes.Select(b => b._value.text));
		Assert.Equal("\n12,345 point achieved \n Your Level is 2.", boxes[1]._message.text);
		Assert.Empty(GlobalSetting._eventList);
		Assert.Equal(2, Config._level);
		Host.Exec("click butInfoClose");
		Host.Exec("wait 0.5");
		// Closing removes one box, leaving three.
		Assert.Equal(3, GameObject.Find("Statistics").GetComponentsInChildren<UIWindowInfoBox>().Length);

		Host.Exec("click butTraining");
		Assert.True(GameObject.Find("canvasStatus") != null && GameObject.Find("canvasStatistics") == null);
		NoException();
	}

	[Fact]
	public void HistoryShowsTheWeekPerCategoryTheBalanceAndTheFriends() {
		Start(c => {
			c._dairlyHistoryData[0]._valueCalculation = 40;
			c._dairlyHistoryData[3]._valueCalculation = 20;
			c._dairlyHistoryData[7]._valueCalculation = 99;   // eight days ago: out of the week
			c._dairlyHistoryData[0]._valueMemory = 10;
			c._observation = 50; c._calcuation = 200; c._consentration = 100;
		});
		Host.Exec("click butGraphStatistics");
		Host.Exec("wait 1.5");
		Assert.Equal("My Status", TextOf("textTitle"));
		Assert.Null(GameObject.Find("panGraphStatistics"));
		Assert.NotNull(GameObject.Find("panHistoryStatistics"));
		// A new week of observation is all zeros: the joints stay on the bottom edge.
		float bottom = -150f;
		for (int i = 0; i < 7; i++) Assert.Equal(bottom, Y("weekContent/SimpleBar_" + i), 1);

		Host.Exec("click tbutHistoryCalculation");
		Host.Exec("wait 1.5");
		Assert.Equal(7, GameObject.Find("weekContent").GetComponentsInChildren<JointPoint>().Length);
		// Calculation's week puts today's 40 at index 6 and the value from three days ago, 20, at
		// index 3. The 40 is the largest and rises 240, the 20 rises 120, and the 99 at index 7
		// falls outside the week.
		Assert.Equal(bottom + 240f, Y("weekContent/SimpleBar_6"), 1);
		Assert.Equal(bottom + 120f, Y("weekContent/SimpleBar_3"), 1);
		Assert.Equal(bottom, Y("weekContent/SimpleBar_0"), 1);
		Assert.Equal("40", TextOf("weekContent/SimpleBar_6/textValue"));
		// The cursor follows the chosen tab's x.
		Assert.Equal(GameObject.Find("tbutHistoryCalculation").transform.localPosition.x, GameObject.Find("historyCursor").transform.localPosition.x, 1);
		Host.Exec("click tbutHistoryMemory");  // scaled against its own largest value, not the last category's
		Host.Exec("wait 1.5");
		// Memory's only value, 10 today, is its own largest and so also rises 240.
		Assert.Equal(bottom + 240f, Y("weekContent/SimpleBar_6"), 1);

		// Balance: each category against the largest, on the order observation, calculation, concentration, memory.
		Host.Exec("click butHistoryBalance");
		Host.Exec("wait 2");
		Assert.NotNull(GameObject.Find("panHistoryBalance"));
		Assert.Null(GameObject.Find("panHistoryStatistics"));
		float[] dist = GameObject.Find("spiderGraph/filledPolygon").GetComponent<UIPolygon>().VerticesDistances;
		// Calculation's 200 is the largest, so observation's 50 gives 0.25, concentration's 100
		// gives 0.5 and memory, never set, gives 0.
		float[] want = { 0.25f, 1f, 0.5f, 0f };
		for (int i = 0; i < 4; i++) Assert.InRange(dist[i], want[i], want[i] + 0.05f);
		// The balance button loses its cover while the world button keeps it.
		Assert.True(GameObject.Find("butHistoryBalance").GetComponent<ButtonSlideCover>().IsCover == false
			&& GameObject.Find("butHistoryWorld").GetComponent<ButtonSlideCover>().IsCover);

		Host.Exec("click butHistoryFriend");
		Host.Exec("click butHistoryFriend");
		Host.Exec("wait 0.5");
		// After two clicks, the friend panel is expected to list five ranked rows, led by a score
		// of 2,456.
		HistoryFriendRankRow[] rows = GameObject.Find("panHistoryFriends").GetComponentsInChildren<HistoryFriendRankRow>();
		Assert.Equal(new[] { "1.", "2.", "3.", "4.", "5." }, rows.Select(r => r._rank.text));
		Assert.Equal("Jordan", rows[0]._name.text);
		Assert.Equal("2,456", rows[0]._score.text);

		Host.Exec("click butHistoryWorld");
		Host.Exec("wait 1.5");
		Assert.Equal("25", TextOf("gaugeHistoryWorldText"));

		Host.Exec("click butBackToGraph");
		Assert.Equal("Daily Check", TextOf("textTitle"));
		Assert.NotNull(GameObject.Find("panGraphStatistics"));
		Assert.Null(GameObject.Find("panHistory"));
		NoException();
	}

	[Fact]
	public void MeasurePlaysFourUnlockedGamesInTurnAndAveragesThemIntoToday() {
		// Sixteen finished trainings turn the button into the check, and unlocking games 6 to 9
		// brings the open games to eight.
		Start(c => { c._trainingCount = 16; for (int i = 6; i <= 9; i++) c._gAccess[i] = GameDt.AccessType.UNLOCKED; });
		Assert.Equal("Goto Check", TextOf("butTrainingText"));
		Assert.Equal("16/16", TextOf("textTrainingValue"));
		// Seed 5 makes the draw of four games repeatable as 4, 9, 6, 5.
		UnityEngine.Random.InitState(5);
		Host.Exec("click butTraining");
		Assert.Equal("Measure", TextOf("textTitle"));
		int[] draw = GlobalSetting._miniGameBufferForMasure.Cast<int>().ToArray();
		Assert.Equal(new[] { 4, 9, 6, 5 }, draw);   // four of the eight open games
		Assert.Equal(draw.Select(g => GlobalSetting.GameName[g]), Enumerable.Range(0, 4).Select(i => TextOf("butGame" + i + "Text")));
		Assert.Equal("iconG08", GameObject.Find("butGame1/imgIcon").GetComponent<Image>().sprite.name);

		// Each game is loaded in turn; each ends as a finished game does: its score, then back to the menu.
		Host.Exec("click butChallengeStart");
		int[] scores = { 10, 20, 30, 41 };
		for (int i = 0; i < 4; i++) {
			Assert.Equal(draw[i], Engine.activeScene);
			Assert.Equal(GlobalDefine.GameMode.MEASURE, GlobalSetting.CurrentGameMode);
			GlobalSetting.setGameScore((GlobalSetting.SceanLevel)draw[i], scores[i], 5);
			Host.Exec("scene 1");
			Host.Exec("wait 0.1");
		}
		Assert.Equal(1, Engine.activeScene);
		Assert.Equal(GlobalDefine.GameMode.NONE, GlobalSetting.CurrentGameMode);
		// The four scores 10, 20, 30 and 41 sum to 101, which averages to 25.25 and is stored as
		// 25. After that the mode returns to NONE and the training count resets to 0.
		Assert.Equal(25f, Config._dairlyHistoryData[0]._valueTotal);
		Assert.Equal(0, Config._trainingCount);
		Host.Exec("wait 2");
		Assert.Equal("25", TextOf("SimpleBar_29/textValue"));
		Assert.Equal("0/16", TextOf("textTrainingValue"));
		Assert.Equal("Practice", TextOf("butTrainingText"));
		NoException();
	}

	[Fact]
	public void StatusListsACategorysGamesShowsALockedGamesConditionAndGoesBack() {
		// Observation 40 against the largest, 40, gives 1, calculation 10 gives 0.25, and the
		// unset categories give 0. Game 4's high score, score and experience level show on the
		// first memory row.
		Start(c => { c._observation = 40; c._calcuation = 10; c._gHiScore[4] = 1234; c._gScore[4] = 750; c._gExpLevel[4] = 2; });
		Host.Exec("click butMainStatus");
		Host.Exec("wait 2");
		// Observation, calculation, concentration, memory against the largest.
		float[] dist = GameObject.Find("panGraphStatus/filledPolygon").GetComponent<UIPolygon>().VerticesDistances;
		float[] want = { 1f, 0.25f, 0f, 0f };
		for (int i = 0; i < 4; i++) Assert.InRange(dist[i], want[i], want[i] + 0.05f);
		float tabs = Y("butMainStatus");

		Host.Exec("click butMemory");
		Host.Exec("wait 1");
		Assert.Equal("MEMORY GAMES", TextOf("textCategoryTitle"));
		// Opening a category centres its canvas on the screen and lowers the tab bar; closing
		// moves the canvas to negative x and puts the tabs back.
		Assert.Equal(Screen.width / 2f, GameObject.Find("canvasGameCategory").transform.position.x, 1);
		Assert.True(Y("butMainStatus") < tabs);
		UIGameListTable[] rows = GameObject.Find("gameListContent").GetComponentsInChildren<UIGameListTable>();
		Assert.Equal(new[] { "Make a pair", "Memorize order", "Flip the card", "Memorize and rotation" }, rows.Select(r => r._textGameName.GetComponent<Text>().text));
		Assert.Equal(new[] { "Exp. Lv. 2", "1,234", "750/1,000" }, new[] { rows[0]._textGameLevel, rows[0]._textUserScore, rows[0]._levelUpExpValue }.Select(t => t.GetComponent<Text>().text));
		Assert.Equal(0.5f, rows[0]._levelUpGaugeValue.GetComponent<Image>().fillAmount, 3);
		// Only the first memory game is open by default. Each locked row shows the lock label and
		// icon and hides the score.
		Assert.Equal(new[] { false, true, true, true }, rows.Select(r => r._textLabelLocked.activeSelf && r._imageGameIconLocked.activeSelf && !r._textUserScore.activeSelf));

		// Clicking a locked game opens a Locked box naming its unlock condition and keeps scene 1
		// active.
		Host.Click(rows[2].gameObject);
		Host.Exec("wait 0.5");
		UIWindowInfoBox box = GameObject.Find("canvasGameCategory").GetComponentInChildren<UIWindowInfoBox>();
		Assert.Equal("Locked", box._title.text);
		Assert.Equal("\nTo unlock need to achieve 'Memorize order' Level 3 and 'Make a pair' Level 4", box._message.text);
		Assert.Equal(1, Engine.activeScene);
		Host.Exec("click butInfoClose");
		Host.Exec("wait 0.5");
		Assert.Null(GameObject.Find("windowInfoBox(Clone)"));

		Host.Exec("click butGameCategoryClose");
		Host.Exec("wait 1");
		Assert.True(GameObject.Find("canvasGameCategory").transform.position.x < 0f);
		Assert.Equal(tabs, Y("butMainStatus"), 1);
		Assert.NotNull(GameObject.Find("canvasStatus"));

		Host.Exec("click butCalculation");
		Host.Exec("wait 1");
		rows = GameObject.Find("gameListContent").GetComponentsInChildren<UIGameListTable>();
		Assert.Equal(new[] { "Calculation King", "High or low", "Sequential calculation" }, rows.Select(r => r._textGameName.GetComponent<Text>().text));
		// Clicking an open game in the list loads its scene at once in TRAINING mode.
		Host.Click(rows[0].gameObject);
		Assert.Equal((int)GlobalSetting.SceanLevel.G02, Engine.activeScene);
		Assert.Equal(GlobalDefine.GameMode.TRAINING, GlobalSetting.CurrentGameMode);
		NoException();
	}

	[Fact]
	public void ShuffleTrainingShowsARandomOpenGamesTutorialAndStartsIt() {
		Start(c => { for (int i = 6; i <= 9; i++) c._gAccess[i] = GameDt.AccessType.UNLOCKED; });
		Host.Exec("click butMainStatus");
		// Seed 7 is expected to pick High or low, game 6.
		UnityEngine.Random.InitState(7);
		Host.Exec("click butShuffleTraining");
		Host.Exec("wait 0.5");
		Assert.Equal("High or low", TextOf("textTutorialGameName"));
		Assert.Equal("Howto : \nAdd all numbers shown and select if it is high or low.", TextOf("textHowToPlay"));
		Assert.Equal("iconG06", GameObject.Find("imgTutorialIcon").GetComponent<Image>().sprite.name);
		Assert.Equal(GlobalDefine.GameMode.TRAINING, GlobalSetting.CurrentGameMode);
		Assert.InRange(GameObject.Find("butTutorialPlay").GetComponent<Image>().fillAmount, 0.8f, 0.95f);   // the countdown's part left
		// The game loads on its own between 4.5 and 5.5 seconds after the tutorial opens, and
		// GetTrainingGame reports the game that was picked.
		Host.Exec("wait 4");
		Assert.Equal(1, Engine.activeScene);
		Host.Exec("wait 1");
		Assert.Equal((int)GlobalSetting.SceanLevel.G06, Engine.activeScene);
		Assert.Equal(GlobalSetting.SceanLevel.G06, GlobalSetting.GetTrainingGame());

		// Play starts the game at once.
		Host.Exec("scene 1");
		Host.Exec("click butMainStatus");
		Host.Exec("click butShuffleTraining");
		string name = TextOf("textTutorialGameName");
		// Play skips the countdown, and the scene loaded is the one whose GameName matches the
		// tutorial's name.
		Host.Exec("click butTutorialPlay");
		Assert.Equal(name, GlobalSetting.GameName[Engine.activeScene]);
		NoException();
	}
}
