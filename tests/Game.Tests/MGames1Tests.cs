using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The MManager mini games G05 Memorize order (scene 6), G06 High or low (7), G07 Count card (8) and
// G08 Track the ball (9): intro, rounds, right / wrong answers, time-out, result and save, pause.
public class MGames1Tests : GameTest {
	MonoBehaviour gm;

	void Start(int scene, int level = 0) {
		NewPlayerInTraining()._gLevel[scene] = level;
		Host.Start(log, scene);
		gm = GameObject.Find("@GM").GetComponents<MonoBehaviour>()[0];
	}

	T F<T>(string field) { return (T)gm.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(gm); }
	string State { get { return F<object>("_state").ToString(); } }
	GameObject[] Buffer(string field) { return F<ArrayList>(field).Cast<GameObject>().ToArray(); }
	MGameTopUIManager Top { get { return GameObject.Find("panUITop").GetComponent<MGameTopUIManager>(); } }
	static string TextOf(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static int Count(string name) { return GameObject.Find("panBoard").GetComponentsInChildren<Transform>().Count(t => t.name == name); }

	void Until(string state, float max = 40f) {
		for (float t = 0f; State != state; t += Host.FrameTime) {
			Assert.True(t < max, "still " + State + ", waiting for " + state);
			Engine.Step(Host.FrameTime);
		}
	}

	void NextRound() { Until("PLAY_SETTING"); Until("PLAY"); }

	// The right answer of the round on the board, as the game's rules have it.
	void Right(int scene) {
		switch (scene) {
			case 6: foreach (GameObject c in Buffer("_objBuffer")) Host.Click(c); break;
			case 7: Host.Click(GameObject.Find(F<int>("_calcurationResult") < F<int>("_suggectingNumber") ? "butAnswerLeft" : "butAnswerRight")); break;
			case 8: Host.Click(Buffer("_answerButtonBuffer")[F<int>("_correctAnswer")]); break;
			case 9: foreach (GameObject b in Buffer("_objBuffer")) Host.Click(b); break;
		}
	}
	void Wrong(int scene) {
		switch (scene) {
			case 7: Host.Click(GameObject.Find(F<int>("_calcurationResult") < F<int>("_suggectingNumber") ? "butAnswerRight" : "butAnswerLeft")); break;
			case 8: Host.Click(Buffer("_answerButtonBuffer")[(F<int>("_correctAnswer") + 1) % 4]); break;
			case 9: Host.Click(Buffer("_objBufferFack")[0]); break;
		}
	}

	// Waits for the result (the score as the game summed it), then checks the window, the save and the close.
	void EndsWithResult(GlobalSetting.SceanLevel game, int correct, int wrong) {
		Until("PLAY_HOLDTIMER");
		float score = F<float>("_resultScore");
		Until("RESULT");
		Host.Exec("wait 0.5");
		Assert.Equal(score.ToString("f0"), TextOf("Result Window/textScore"));
		Assert.Equal("+" + correct + " Neuron", TextOf("Result Window/textNeuron"));
		Assert.Equal(":" + correct, TextOf("Result Window/textCorrect"));
		Assert.Equal(":" + wrong, TextOf("Result Window/textWrong"));
		Assert.Equal((int)score, GlobalSetting._configData._gHiScore[(int)game]);
		GlobalSetting._configData = null;
		GlobalSetting.loadConfigData();
		Assert.Equal((int)score, GlobalSetting._configData._gHiScore[(int)game]);
		Host.Exec("click butClose");
		Host.Exec("wait 0.5");
		Assert.Equal(1, Engine.activeScene);
	}

	[Fact]
	public void G05IntroRoundsWrongTapTimeOutAndResult() {
		Start(6);
		Host.Exec("wait 1.2");
		Assert.Equal("START", TextOf("textIntroMessage"));
		Assert.Equal(GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G05), TextOf("Toast/textMessage"));
		Assert.Equal("0/10", TextOf("textQuizCount"));
		Until("PLAY_SETTING");
		Host.Exec("wait 2.5");
		Assert.Equal("2", TextOf("roundObj_1/textName"));
		NextRound();
		Assert.Equal("", TextOf("roundObj_1/textName"));
		Host.Exec("wait 1");
		Assert.InRange(GameObject.Find("imgTimeGauge").GetComponent<Image>().fillAmount, 0.9f, 0.98f);

		// A tap out of order: X and -1, the round goes on; then the order: O and 3 - 1.
		Host.Exec("click roundObj_1");
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("-1", TextOf("gainedScore_-1"));
		Assert.Equal("PLAY", State);
		Host.Exec("click roundObj_0");
		Assert.Equal("1", TextOf("roundObj_0/textName"));
		Host.Exec("click roundObj_1");
		Host.Exec("click roundObj_2");
		Assert.Equal(1, Count("resultO"));
		Assert.Equal("+2", TextOf("gainedScore_2"));
		Assert.Equal("1/10", TextOf("textQuizCount"));

		// A time-out counts as wrong; the count of circles stays after a round with a mistake.
		NextRound();
		Assert.Equal(3, Buffer("_objBuffer").Length);
		Host.Exec("wait 30.2");
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("2/10", TextOf("textQuizCount"));
		// Clean rounds add a circle each: 3, 4 ... 10.
		for (int round = 3; round <= 10; round++) {
			NextRound();
			Assert.Equal(round, Buffer("_objBuffer").Length);
			Right(6);
		}
		EndsWithResult(GlobalSetting.SceanLevel.G05, 9, 1);
		Assert.Equal(54, GlobalSetting._configData._gHiScore[(int)GlobalSetting.SceanLevel.G05]);
	}

	[Fact]
	public void G06SumAgainstTheSuggestedNumberRightWrongTimeOutAndResult() {
		Start(7, 2);
		Host.Exec("wait 1.2");
		Assert.Equal(2, F<int>("_level"));  // its own level, not G05's
		Assert.Equal("START", TextOf("textIntroMessage"));
		Assert.Equal(GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G06), TextOf("Toast/textMessage"));
		NextRound();
		GameObject[] balls = Buffer("_objBuffer");
		int sum = balls.Sum(b => int.Parse(b.GetComponent<ButtonWithText>().buttonText));
		Assert.Equal(sum, F<int>("_calcurationResult"));
		Assert.Equal(F<int>("_suggectingNumber").ToString(), TextOf("textSuggectingNumber"));
		Assert.NotEqual(sum, F<int>("_suggectingNumber"));
		Host.Exec("wait 1");
		Assert.Equal(0.9f, Top.CurrentTime / Top.MaxTime, 1);

		// Right: O, a score for the time used, the sum shown on the chosen side.
		bool small = sum < F<int>("_suggectingNumber");
		Host.Exec(small ? "click butAnswerLeft" : "click butAnswerRight");
		Assert.Equal(1, Count("resultO"));
		Assert.InRange(F<float>("_resultScore"), 9.5f, 10f);  // 1 s used of 10: nearly full points
		Assert.Equal(sum.ToString(), TextOf(small ? "butAnswerLeftText" : "butAnswerRightText"));
		Assert.Equal("1/10", TextOf("textQuizCount"));
		// Wrong: X and +0; the sum shows on the other side.
		NextRound();
		sum = F<int>("_calcurationResult");
		small = sum < F<int>("_suggectingNumber");
		Host.Exec(small ? "click butAnswerRight" : "click butAnswerLeft");
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("+0", TextOf("gainedScore_0"));
		Assert.Equal(sum.ToString(), TextOf(small ? "butAnswerLeftText" : "butAnswerRightText"));
		// Time-out: X.
		NextRound();
		Host.Exec("wait 10.2");
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("3/10", TextOf("textQuizCount"));
		for (int round = 4; round <= 10; round++) {
			NextRound();
			Right(7);
		}
		EndsWithResult(GlobalSetting.SceanLevel.G06, 8, 2);
	}

	[Fact]
	public void G07CountOfMarkedTilesRightWrongTimeOutAndResult() {
		Start(8);
		Host.Exec("wait 1.2");
		Assert.Equal("START", TextOf("textIntroMessage"));
		Assert.Equal(GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G07), TextOf("Toast/textMessage"));
		NextRound();
		// The marked tiles carry a card from Resources/uiCards; the right button shows their count.
		GameObject[] tiles = Buffer("_objBuffer");
		Assert.Equal(25, tiles.Length);
		int marked = tiles.Count(t => t.GetComponent<Image>().sprite.name.StartsWith("card"));
		Assert.Equal(Buffer("_objBufferSelected").Length, marked);
		Assert.Equal(4, Buffer("_answerButtonBuffer").Length);
		Host.Exec("click answerObj_" + marked);
		Assert.Equal(1, Count("resultO"));
		Assert.InRange(F<float>("_resultScore"), 9.5f, 10f);  // answered at once: nearly full points
		Assert.Equal("1/10", TextOf("textQuizCount"));

		NextRound();
		GameObject right = Buffer("_answerButtonBuffer")[F<int>("_correctAnswer")];
		Wrong(8);
		Assert.Equal(1, Count("resultX"));
		Host.Exec("wait 0.6");
		Assert.Equal(Vector3.one, right.transform.localScale);
		Assert.Equal(3, Buffer("_answerButtonBuffer").Count(b => b.transform.localScale.x < 0.01f));

		NextRound();
		Host.Exec("wait 10.2");
		Assert.Equal(1, Count("resultX"));
		for (int round = 4; round <= 10; round++) {
			NextRound();
			Right(8);
		}
		EndsWithResult(GlobalSetting.SceanLevel.G07, 8, 2);
	}

	[Fact]
	public void G08TargetsFlyDecoysJoinRightWrongTimeOutAndResult() {
		Start(9);
		Host.Exec("wait 1.2");
		Assert.Equal("START", TextOf("textIntroMessage"));
		Assert.Equal(GlobalSetting.getGameHowto(GlobalSetting.SceanLevel.G08), TextOf("Toast/textMessage"));
		Until("PLAY_DEMO");
		GameObject target = Buffer("_objBuffer").Single();
		Vector3 at = target.transform.position;
		Until("PLAY");
		Assert.NotEqual(at, target.transform.position);
		Assert.NotEmpty(Buffer("_objBufferFack"));
		Assert.Equal(1f, Top.CurrentTime / Top.MaxTime);
		Right(9);
		Assert.Equal(1, Count("resultO"));
		Assert.Equal("1/10", TextOf("textQuizCount"));

		// A decoy: X, and the round ends with the targets shown.
		NextRound();
		GameObject[] targets = Buffer("_objBuffer");
		Assert.Equal(2, targets.Length);
		Wrong(9);
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("PLAY_HOLDTIMER", State);
		Assert.All(targets, t => Assert.Equal(Color.green, t.GetComponent<Image>().color));
		// Time-out.
		NextRound();
		Host.Exec("wait 10.2");
		Assert.Equal(1, Count("resultX"));
		Assert.Equal("3/10", TextOf("textQuizCount"));
		// Each round counts one quiz, however many targets; a wrong pick on the last quiz ends the game.
		int round = 4;
		foreach (int n in new[] { 2, 2, 2, 3, 3, 3, 3 }) {
			NextRound();
			Assert.Equal(n, Buffer("_objBuffer").Length);
			if (round == 10) Wrong(9); else Right(9);
			Assert.Equal(round++ + "/10", TextOf("textQuizCount"));
		}
		EndsWithResult(GlobalSetting.SceanLevel.G08, 7, 3);
	}

	// Pause during the board's tweens (the shrink after an answer): the panel opens, time and tweens
	// stand; resume goes on to the next round; stop returns to MAIN.
	[Theory]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(9)]
	public void PauseDuringTheBoardTweensResumesAndStopReturnsToMain(int scene) {
		Start(scene);
		NextRound();
		Right(scene);
		Until("PLAY_HOLDTIMER");
		Host.Exec("click butPause");
		Assert.Equal("PAUSE", State);
		Assert.NotNull(GameObject.Find("Pause panel/butResume"));
		GameObject first = Buffer("_objBuffer")[0];
		Vector3 scale = first.transform.localScale;
		Host.Exec("wait 3");
		Assert.Equal(scale, first.transform.localScale);
		Host.Exec("click butResume");
		Until("PLAY", 15f);
		Assert.True(first == null);
		Assert.Equal("1/10", TextOf("textQuizCount"));
		Assert.Null(GameObject.Find("Pause panel"));

		Host.Exec("click butPause");
		float time = Top.CurrentTime;
		Host.Exec("wait 2");
		Assert.Equal(time, Top.CurrentTime);
		Host.Exec("click butStop");
		Host.Exec("wait 0.1");
		Assert.Equal(1, Engine.activeScene);
	}

	// Every round timed out: the result window still shows, with a score of 0, and leads back to MAIN.
	[Theory]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(9)]
	public void AllRoundsTimedOutEndWithTheResult(int scene) {
		Start(scene);
		for (int i = 0; i < 9; i++) { NextRound(); Until("PLAY_HOLDTIMER"); }
		EndsWithResult((GlobalSetting.SceanLevel)scene, 0, 10);
	}

	// Pause in the intro and while the board is built: resume goes on from there, with the intro
	// not played again and the board not built anew.
	[Theory]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(9)]
	public void PauseInTheIntroAndTheBuildResumesWhereItWas(int scene) {
		Start(scene);
		Host.Exec("wait 0.3");
		Host.Exec("click butPause");
		Host.Exec("wait 1");
		Host.Exec("click butResume");
		Host.Exec("wait 1.5");
		Assert.Equal(1, Count("Toast"));
		Until("PLAY_SETTING");
		GameObject first = Buffer("_objBuffer")[0];
		Host.Exec("click butPause");
		Host.Exec("wait 1");
		Host.Exec("click butResume");
		Until("PLAY");
		Assert.True(first != null);
	}
}
