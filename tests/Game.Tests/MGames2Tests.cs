using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// G13 Count empty cube, G14 Find different cube, G15 Memorize and rotation: played as a user would,
// the right answer read from the manager's state.
public class MGames2Tests : GameTest {
	MonoBehaviour gm;
	MGameTopUIManager top;

	void Start(int scene, int level = 1) {
		NewPlayerInTraining()._gLevel[scene] = level;
		Host.Start(log, scene);
		gm = GameObject.Find("@GM").GetComponents<MonoBehaviour>()[0];
		top = GameObject.Find("panUITop").GetComponent<MGameTopUIManager>();
	}
	object F(string name) { return gm.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gm); }
	string State { get { return F("_state").ToString(); } }
	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	static string Floating() { return GameObject.Find("panBoard").GetComponentsInChildren<Text>().Last(t => t.name.StartsWith("gainedScore_")).text; }

	// The third round left to run out: the timer holds, the X mark shows and the round counts.
	void TimeOutOfTheThirdRoundIsWrong() {
		WaitFor("PLAY");
		Host.Exec("wait 10.1");
		Assert.Equal("PLAY_HOLDTIMER", State);
		Assert.NotNull(GameObject.Find("resultX"));
		Assert.Equal("3/10", TextOf("textQuizCount"));
	}

	void WaitFor(string state, float max = 12f) {
		for (float t = 0f; State != state; t += 0.1f) {
			Assert.True(t < max, "still " + State + ", waiting for " + state);
			Host.Exec("wait 0.1");
		}
	}

	// The intro ("START"), the how-to in the chat box, then the first round with the timer running.
	void IntroAndFirstRound(GlobalSetting.SceanLevel game) {
		Host.Exec("wait 1.2");
		Assert.Equal("START", TextOf("textIntroMessage"));
		Assert.Equal(GlobalSetting.getGameHowto(game), GameObject.Find("Toast").GetComponent<ChatBoxManager>()._textMessage.text);
		WaitFor("PLAY");
		float t = top.CurrentTime;
		Host.Exec("wait 0.5");
		Assert.True(top.CurrentTime < t);
		Assert.Equal("0/10", TextOf("textQuizCount"));
	}

	// Pause stops the timer behind the pause panel; resume goes on with it.
	void PauseAndResume() {
		Host.Exec("click butPause");
		Assert.Equal("PAUSE", State);
		Assert.NotNull(GameObject.Find("Pause panel"));
		float t = top.CurrentTime;
		Host.Exec("wait 1");
		Assert.Equal(t, top.CurrentTime);
		Host.Exec("click butResume");
		Host.Exec("wait 0.2");
		Assert.Equal("PLAY", State);
		Assert.True(top.CurrentTime < t);
	}

	// The result window's score and counts, the score saved (training mode), and closing to MAIN.
	void ResultSavedAndClose(GlobalSetting.SceanLevel game, float score, int correct, int wrong, float max = 12f) {
		WaitFor("RESULT", max);
		Assert.NotNull(GameObject.Find("Result Window"));
		Assert.Equal(score.ToString("f0"), TextOf("textScore"));
		Assert.Equal(":" + correct, TextOf("textCorrect"));
		Assert.Equal(":" + wrong, TextOf("textWrong"));
		Assert.Equal("+" + correct + " Neuron", TextOf("textNeuron"));
		GlobalSetting._configData = null;
		GlobalSetting.loadConfigData();
		Assert.Equal((int)score, GlobalSetting._configData._gHiScore[(int)game]);
		Assert.Equal(correct, GlobalSetting._configData._neuronTotal);
		Assert.DoesNotContain("Exception", log.ToString());
		Host.Exec("click butClose");
		Host.Exec("wait 0.1");
		Assert.Equal(1, Engine.activeScene);
	}

	// G13 / G14: the answer button a user would pick (the manager's right one, or the next one).
	GameObject Answer(bool right) {
		ArrayList buttons = (ArrayList)F("_answerButtonBuffer");
		int i = (int)F("_correctAnswer");
		return (GameObject)buttons[right ? i : (i + 1) % 4];
	}
	static string Label(GameObject answer) { return answer.GetComponent<ButtonWithText>().buttonText; }
	static float Tilt(Transform t) { return Mathf.Abs((t.eulerAngles.z % 360f + 540f) % 360f - 180f); }  // degrees off upright, about z
	static int Hidden(GameObject cluster) { return cluster.transform.Cast<Transform>().Count(c => c.localScale == Vector3.zero); }

	// Right, wrong (only the right button stays), time-out, then right to the end: returns the score.
	float PlayCubeGame(System.Func<float> scoreOfAnswer) {
		GameObject right = Answer(true);
		Host.Exec("click " + right.name);
		float total = scoreOfAnswer();
		Assert.NotNull(GameObject.Find("resultO"));
		Assert.Equal("+" + total.ToString("f0"), Floating());
		Assert.Equal("1/10", TextOf("textQuizCount"));

		WaitFor("PLAY");
		right = Answer(true);
		GameObject wrong = Answer(false);
		Host.Exec("click " + wrong.name);
		Assert.NotNull(GameObject.Find("resultX"));
		Assert.Equal("+0", Floating());
		Host.Exec("wait 0.6");
		Assert.Equal(1f, right.transform.localScale.x);
		Assert.Equal(0f, wrong.transform.localScale.x);

		TimeOutOfTheThirdRoundIsWrong();

		for (int round = 3; round < 10; round++) {
			WaitFor("PLAY");
			Host.Exec("click " + Answer(true).name);
			total += scoreOfAnswer();
		}
		return total;
	}

	[Fact]
	public void CountEmptyCube_PlaysTenRoundsToTheSavedResult() {
		Start(14);
		IntroAndFirstRound(GlobalSetting.SceanLevel.G13);
		GameObject cube = (GameObject)F("_blockObj");
		Assert.Equal(Hidden(cube).ToString(), Label(Answer(true)));
		Assert.Equal(4, ((ArrayList)F("_answerButtonBuffer")).Cast<GameObject>().Select(Label).Distinct().Count());

		float up = cube.transform.up.y;  // the idle spin turns about y only; a vertical drag tips the cube
		Host.Exec("drag panBoard panUITop");
		Assert.NotEqual(up, cube.transform.up.y, 2);
		PauseAndResume();

		// Score: the time used times the cubes on the level, taken from 10, so a quick answer scores most.
		float score = PlayCubeGame(() => System.Math.Max(0f, top.MaxTime - ((top.MaxTime - top.CurrentTime) * (int)F("_objectCount") * (0.1f))));
		ResultSavedAndClose(GlobalSetting.SceanLevel.G13, score, 8, 2);
	}

	// Difficulty 3 widens the range of missing blocks after every three right answers; after nine it
	// ends at all 27 blocks of the cube (the range's max is exclusive), so the draw always finds them.
	[Fact]
	public void CountEmptyCube_NineRightAnswersAtDifficultyThreeKeepTheMissingBlocksWithinTheCube() {
		UnityEngine.Random.InitState(3);
		Start(14, 3);
		for (int round = 0; round < 9; round++) {
			WaitFor("PLAY");
			Host.Exec("click " + Answer(true).name);
		}
		WaitFor("PLAY");
		Assert.Equal(28, (int)F("_rangeMax"));
		Assert.Equal(Hidden((GameObject)F("_blockObj")).ToString(), Label(Answer(true)));
	}

	[Fact]
	public void FindDifferentCube_PlaysTenRoundsToTheSavedResult() {
		Start(15);
		IntroAndFirstRound(GlobalSetting.SceanLevel.G14);
		// The cluster whose missing cubes differ from the other three is the one the right button names.
		GameObject[] clusters = (GameObject[])F("_blockObj");
		string[] missing = clusters.Select(c => string.Join(",", c.transform.Cast<Transform>().Where(t => t.localScale == Vector3.zero).Select(t => t.name))).ToArray();
		int odd = Enumerable.Range(0, 4).Single(n => missing.Count(m => m == missing[n]) == 1);
		Assert.Equal((odd + 1).ToString(), Label(Answer(true)));
		Assert.Equal(new[] { "1", "2", "3", "4" }, ((ArrayList)F("_answerButtonBuffer")).Cast<GameObject>().Select(Label));

		float up = clusters[0].transform.up.y;
		Host.Exec("drag panBoard panUITop");
		Assert.NotEqual(up, clusters[0].transform.up.y, 2);
		PauseAndResume();

		// Score: 10 times the time left over the bar's 15 seconds.
		Assert.Equal(15f, top.MaxTime);
		float score = PlayCubeGame(() => 10.0f * top.CurrentTime / top.MaxTime);
		ResultSavedAndClose(GlobalSetting.SceanLevel.G14, score, 8, 2);
	}

	// G15: the pulsed cards, in their order.
	GameObject[] Pulsed() { return ((ArrayList)F("_objBufferSelected")).Cast<GameObject>().ToArray(); }

	[Fact]
	public void MemorizeAndRotation_PlaysTenRoundsToTheSavedResult() {
		Start(16);
		IntroAndFirstRound(GlobalSetting.SceanLevel.G15);
		Assert.Equal(9, ((ArrayList)F("_objBuffer")).Count);  // level 1, step 1: two cards pulse on a 3x3 grid
		GameObject[] pulsed = Pulsed();
		Assert.Equal(2, pulsed.Length);
		Host.Exec("wait 1.1");
		Assert.Equal(90f, Tilt(GameObject.Find("panBoard").transform), 1);
		Assert.Equal(0f, Tilt(pulsed[0].transform), 1);  // the faces stay upright
		PauseAndResume();

		// Right: the first tap only moves on; the last scores the time left.
		Host.Exec("click " + pulsed[0].name);
		Assert.Null(GameObject.Find("resultO"));
		Assert.Equal("PLAY", State);
		Host.Exec("click " + pulsed[1].name);
		float score = 10.0f * top.CurrentTime / top.MaxTime;
		Assert.NotNull(GameObject.Find("resultO"));
		Assert.Equal("+" + score.ToString("f0"), Floating());
		Assert.Equal("1/10", TextOf("textQuizCount"));

		// Wrong: a card out of order ends the round with an X and one point.
		WaitFor("PLAY");
		pulsed = Pulsed();
		Host.Exec("click " + pulsed[1].name);
		Assert.NotNull(GameObject.Find("resultX"));
		Assert.Equal("+1", Floating());
		score += 1f;

		TimeOutOfTheThirdRoundIsWrong();

		for (int round = 3; round < 10; round++) {
			WaitFor("PLAY");
			foreach (GameObject card in Pulsed()) Host.Exec("click " + card.name);
			score += 10.0f * top.CurrentTime / top.MaxTime;
		}
		ResultSavedAndClose(GlobalSetting.SceanLevel.G15, score, 8, 2);
	}

	// The mend: PAUSE stops the board's tweens, and resume starts them again.
	[Fact]
	public void MemorizeAndRotation_ResumeDuringTheBoardsTweensGoesOn() {
		Start(16);
		WaitFor("PLAY");
		Transform board = GameObject.Find("panBoard").transform;
		Host.Exec("wait 0.3");
		Host.Exec("click butPause");
		float turned = board.eulerAngles.z;
		Host.Exec("wait 2");
		Assert.Equal(turned, board.eulerAngles.z);
		Host.Exec("click butResume");
		Host.Exec("wait 1.5");
		Assert.Equal(90f, Tilt(board), 1);

		GameObject[] pulsed = Pulsed();
		Host.Exec("click " + pulsed[1].name);  // wrong: the cards shrink away before the next round
		Host.Exec("click butPause");
		Host.Exec("wait 2");
		Assert.Equal("PAUSE", State);
		Assert.NotEqual(Vector3.zero, pulsed[0].transform.localScale);
		Host.Exec("click butResume");
		WaitFor("PLAY");
		Assert.Equal("1/10", TextOf("textQuizCount"));
		Assert.True(pulsed[0] == null);
	}

	// Paused in the intro, while the board is built and while it hides: nothing goes on under the
	// pause panel, and resume goes on from there with the same board.
	[Theory]
	[InlineData(14)]
	[InlineData(15)]
	[InlineData(16)]
	public void PauseInTheIntroTheBuildAndTheHidingHoldsTheRound(int scene) {
		Start(scene);
		ArrayList board = (ArrayList)F(scene == 16 ? "_objBuffer" : "_answerButtonBuffer");  // refilled by each build
		Host.Exec("wait 0.5");
		foreach (string state in new[] { "INTRO", "PLAY_SETTING", "PLAY_HOLDTIMER" }) {
			if (state == "PLAY_SETTING") { WaitFor(state); Host.Exec("wait 0.3"); }
			if (state == "PLAY_HOLDTIMER") { WaitFor("PLAY"); Host.Exec("wait 10.1"); }
			object first = board.Count > 0 ? board[0] : null;
			Host.Exec("click butPause");
			Host.Exec("wait 6");
			Assert.Equal("PAUSE", State);
			Host.Exec("click butResume");
			Assert.Equal(state, State);
			if (state == "PLAY_SETTING") { WaitFor("PLAY"); Assert.Same(first, board[0]); }
		}
		WaitFor("PLAY");
		Assert.Equal("1/10", TextOf("textQuizCount"));
	}

	// Every round left to run out: the result window shows the zero total, saved as a play.
	[Theory]
	[InlineData(14, GlobalSetting.SceanLevel.G13)]
	[InlineData(15, GlobalSetting.SceanLevel.G14)]
	[InlineData(16, GlobalSetting.SceanLevel.G15)]
	public void AllRoundsTimedOutShowAndSaveTheZeroResult(int scene, GlobalSetting.SceanLevel game) {
		Start(scene);
		ResultSavedAndClose(game, 0f, 0, 10, 250f);
		Assert.Equal(1, GlobalSetting._configData._observationPlayCount + GlobalSetting._configData._memoryPlayCount);
	}

	[Theory]
	[InlineData(14)]
	[InlineData(15)]
	[InlineData(16)]
	public void StopOnThePausePanelReturnsToMain(int scene) {
		Start(scene);
		WaitFor("PLAY");
		Host.Exec("click butPause");
		Assert.NotNull(GameObject.Find("Pause panel"));
		Host.Exec("click butStop");
		Host.Exec("wait 0.1");
		Assert.Equal(1, Engine.activeScene);
	}
}
