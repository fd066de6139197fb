/*
 * Plays four mini-games through the host with the clicks a player makes, and reads the results
 * from on-screen text and GameManager fields. Open puts a training player at the chosen level and
 * waits for the first question. Type and Wrong turn an answer into number-pad clicks, one right
 * and one deliberately wrong. Finish runs out the clock, checks the result window and closes it,
 * after which the saved scores are read from GlobalSetting._configData.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// G02 Calculation King (scene 3), G11 Sequential calculation (12), G03 Make a pair (4), G04 Check shape (5),
// played through GameManager: questions, right and wrong answers, the time limit, the result, the save.
public class GameManagerGames1Tests : GameTest {
	// Opens the scene directly at the player's level (1..3) in TRAINING mode and runs it until a question is ready.
	T Open<T>(int scene, int level) where T : GameManager {
		// The level goes into the new player's config before Host.Start, so it is in place when
		// the scene starts. The scene number serves as the index into _gLevel.
		NewPlayerInTraining()._gLevel[scene] = level;
		Host.Start(log, scene);
		Host.Exec("wait 2");
		return GameObject.Find("@GM").GetComponent<T>();
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	// The top bar counts right answers out of answers given.
	static string Count() { return Text("GameCanvas/panUITop/textQuizCount"); }
	/// <summary>
	/// Each character becomes one click on its pad key, so "12" clicks butNum1 then butNum2. The
	/// answer is judged as the digits arrive, with no submit click.
	/// </summary>
	static void Type(string digits) { foreach (char c in digits) Host.Exec("click butNum" + c); }
	/// <summary>
	/// Keeps the length and replaces only the last digit with the next one, wrapping 9 to 0, so
	/// "47" gives "48" and "39" gives "30". The result always differs from the right answer.
	/// </summary>
	static string Wrong(string answer) { return answer.Substring(0, answer.Length - 1) + (char)('0' + (answer[answer.Length - 1] - '0' + 1) % 10); }

	// Runs out the clock: the result window shows score and counts (no exception logged on the way), closing it loads MAIN.
	void Finish(string score, string correct, string wrong) {
		Host.Exec("wait 60");
		Assert.Equal("Result", Text("Result Window/textTitle"));
		Assert.Equal(score, Text("Result Window/textScore"));
		Assert.Equal("+" + correct + " Neuron", Text("Result Window/textNeuron"));
		Assert.Equal(":" + correct, Text("Result Window/textCorrect"));
		Assert.Equal(":" + wrong, Text("Result Window/textWrong"));
		Assert.DoesNotContain("Exception", log.ToString());
		Host.Exec("click butClose");
		Host.Exec("wait 1");
		Assert.Equal(1, Engine.activeScene);
	}

	[Fact]
	public void G02_TypedAnswersAreJudgedAndTheScoreIsSavedAtTheEnd() {
		Random.InitState(1);  // the second question's answer has two digits
		G02GameManager gm = Open<G02GameManager>(3, 1);
		G02QuizBlock front = gm._quizBlock[0];
		Assert.Equal("+", front._operator.text);
		// At level 1 the hidden operand is index 2, the result, rather than one side of the
		// operator as at level 3.
		Assert.Same(front._operands[2], front._inputOperand);
		Assert.Equal("0/0", Count());

		string answer = front._correctAnswerStr;
		Type(answer);
		// The answer is judged once the typed digits reach its length, with no extra key, and the
		// resultO mark shows it was right.
		Assert.Equal("1/1", Count());
		Assert.NotNull(GameObject.Find("GameCanvas/resultO"));
		Host.Exec("click butNum1");  // the pad is off until the next question is ready
		Assert.Equal(answer, front._inputNumStr);

		Host.Exec("wait 1.2");
		// After 1.2 seconds the blocks have moved on. The answered front block is now last, at
		// index 2, so the three blocks are reused in turn.
		Assert.NotSame(front, gm._quizBlock[0]);
		Assert.Same(front, gm._quizBlock[2]);
		front = gm._quizBlock[0];
		Assert.Equal(2, front._correctAnswerStr.Length);
		Type(front._correctAnswerStr.Substring(0, 1));
		Assert.Equal(front._correctAnswerStr.Substring(0, 1), front._inputOperand._text.text);
		Host.Exec("click butBack");
		Assert.Equal("", front._inputOperand._text.text);
		Type(Wrong(front._correctAnswerStr));
		Assert.Equal("1/2", Count());
		Assert.NotNull(GameObject.Find("GameCanvas/resultX"));

		Finish("10", "1", "1");
		// One right answer scores 10. As the only round it is both the high score and the running
		// total, and it brings one neuron.
		Assert.Equal(10, GlobalSetting._configData._gHiScore[3]);
		Assert.Equal(10, GlobalSetting._configData._gScore[3]);
		Assert.Equal(1, GlobalSetting._configData._neuronTotal);
	}

	[Fact]
	public void G02_Level3HidesAnOperandOfAMultiplicationOrDivision() {
		G02GameManager gm = Open<G02GameManager>(3, 3);
		G02QuizBlock front = gm._quizBlock[0];
		Assert.Contains(front._operator.text, new[] { "×", "÷" });
		// Level 3 hides index 0 or 1, an operand on either side of the operator, so the player
		// must work back from the result.
		Assert.Contains(System.Array.IndexOf(front._operands, front._inputOperand), new[] { 0, 1 });
		Type(front._correctAnswerStr);
		Assert.Equal("1/1", Count());
	}

	[Fact]
	public void G11_ARightAnswerCarriesItsResultOnAndAWrongOneStartsAFreshChain() {
		G11GameManager gm = Open<G11GameManager>(12, 1);
		G11QuizBlock front = gm._quizBlock[0];
		Assert.NotEqual("", front._operands[0]._text.text);
		Assert.Equal("", gm._quizBlock[1]._operands[0]._text.text);

		string answer = front._correctAnswerStr;
		Type(answer);
		Assert.Equal("1/1", Count());
		Host.Exec("wait 1.2");
		front = gm._quizBlock[0];
		// The left operand is the last result, kept hidden: the answer is that result plus the right one.
		Assert.Equal("", front._operands[0]._text.text);
		Assert.Equal(int.Parse(answer) + int.Parse(front._operands[1]._text.text), int.Parse(front._correctAnswerStr));

		Type(Wrong(front._correctAnswerStr));
		Assert.Equal("1/2", Count());
		Host.Exec("wait 1.2");
		front = gm._quizBlock[0];
		// After a wrong answer the chain starts again: the left operand is shown once more, and
		// the answer is the sum of the two visible numbers.
		Assert.Equal(int.Parse(front._operands[0]._text.text) + int.Parse(front._operands[1]._text.text), int.Parse(front._correctAnswerStr));

		Finish("10", "1", "1");
		Assert.Equal(10, GlobalSetting._configData._gHiScore[12]);
	}

	static G03Card[] Cards03() { return GameObject.Find("cardParent").GetComponentsInChildren<G03Card>(); }

	[Fact]
	public void G03_MatchingEveryPairScoresAndAMismatchIsOnlyUnselected() {
		Open<G03GameManager>(4, 3);
		G03Card[] cards = Cards03();
		Assert.Equal(16, cards.Length);
		Assert.All(cards, c => Assert.StartsWith("picB", c._frontSide.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal("4", Text("textCounter"));

		// Cards with _tagNum -1 are decoys. The rest come in groups of two sharing a tag, and
		// clicking both cards of every group clears the board as one right answer.
		foreach (IGrouping<int, G03Card> pair in cards.Where(c => c._tagNum >= 0).GroupBy(c => c._tagNum)) {
			Host.Exec("click " + pair.First().name);
			Host.Exec("click " + pair.Last().name);
		}
		Assert.Equal("1/1", Count());
		Host.Exec("wait 0.3");
		// GetComponentsInChildren counts only active cards, so the count falls to 8 once the
		// matched cards are gone and returns to 16 at the next deal.
		Assert.Equal(8, Cards03().Length);

		Host.Exec("wait 2");
		Assert.Equal(16, Cards03().Length);
		Assert.Equal("4", Text("textCounter"));
		// This reuses the first deal's array, so it depends on the new deal showing the same card
		// objects again.
		G03Card decoy = cards.First(c => c._tagNum == -1), paired = cards.First(c => c._tagNum >= 0);
		Host.Exec("click " + decoy.name);
		Assert.True(decoy._checkMark.activeSelf);
		Host.Exec("click " + paired.name);
		Assert.False(decoy._checkMark.activeSelf);
		Assert.False(paired._checkMark.activeSelf);
		Assert.Equal("4", Text("textCounter"));
		Assert.Equal("1/1", Count());

		Finish("10", "1", "0");
		Assert.Equal(10, GlobalSetting._configData._gHiScore[4]);
	}

	[Fact]
	public void G03_FaceDownCardsCannotBeTapped() {
		Open<G03GameManager>(4, 1);
		G03Card[] cards = Cards03();
		Assert.Equal(8, cards.Length);
		foreach (IGrouping<int, G03Card> pair in cards.Where(c => c._tagNum >= 0).GroupBy(c => c._tagNum)) {
			Host.Exec("click " + pair.First().name);
			Host.Exec("click " + pair.Last().name);
		}
		Host.Exec("wait 1");  // the cards lie face down until the next deal
		Host.Exec("click " + cards[0].name);
		Assert.False(cards[0]._checkMark.activeSelf);
	}

	static GameObject RightCard04() {
		// The right card is the shape whose sprite is the very object the centre card shows,
		// compared by reference.
		Sprite centre = GameObject.Find("centerCard(Clone)").GetComponent<SpriteRenderer>().sprite;
		return Object.FindObjectsOfType<G04Shape>().First(s => s.GetComponent<SpriteRenderer>().sprite == centre).gameObject;
	}

	[Fact]
	public void G04_TheCardMatchingTheCentreOneIsRightAnyOtherWrong() {
		Open<G04GameManager>(5, 2);
		Assert.NotNull(GameObject.Find("card3"));
		Assert.Null(GameObject.Find("card4"));

		Host.Exec("click " + RightCard04().name);
		Assert.Equal("1/1", Count());
		Host.Exec("wait 1.5");
		GameObject right = RightCard04();
		Host.Exec("click " + Object.FindObjectsOfType<G04Shape>().First(s => s.gameObject != right).name);
		Assert.Equal("1/2", Count());

		Finish("10", "1", "1");
		Assert.Equal(10, GlobalSetting._configData._gHiScore[5]);
		Assert.Equal(10, GlobalSetting._configData._dairlyHistoryData[0]._valueObservation);
	}

	[Fact]
	public void PauseStopsTheClockAndAnswersUntilResumedAndStopGoesToMain() {
		Open<G04GameManager>(5, 1);
		Image gauge = GameObject.Find("GameCanvas/panUITop/imgTimeGauge").GetComponent<Image>();
		Host.Exec("click butPause");
		float fill = gauge.fillAmount;
		Host.Exec("wait 3");
		Host.Exec("click " + RightCard04().name);
		// Three seconds of pause leave the gauge where it was, and the answer click is not judged.
		Assert.Equal(fill, gauge.fillAmount);
		Assert.Equal("0/0", Count());

		Host.Exec("click butResume");
		Host.Exec("click " + RightCard04().name);
		Assert.Equal("1/1", Count());
		Assert.True(gauge.fillAmount < fill);

		Host.Exec("wait 0.5");  // the first pause panel shrinks away
		Host.Exec("click butPause");
		Host.Exec("click butStop");
		Assert.Equal(1, Engine.activeScene);
	}

	[Fact]
	public void AGameWithoutARightAnswerShowsItsResultAndCountsAsPlayed() {
		Open<G04GameManager>(5, 1);
		Finish("0", "0", "0");
		Assert.Equal(0, GlobalSetting._configData._gScore[5]);
		Assert.Equal(1, GlobalSetting._configData._observationPlayCount);
	}
}
