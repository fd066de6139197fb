using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// G01 Check direction (scene 2), G09 Flip the card (10), G10 Color and meaning (11), G12 Link cards (13),
// played through GameManager: questions, right and wrong answers, the time limit, the result, the save.
public class GameManagerGames2Tests : GameTest {
	// Opens the scene directly at the player's level (1..3) in TRAINING mode, with a fixed seed.
	void Open(int scene, int level, int seed) {
		NewPlayerInTraining()._gLevel[scene] = level;
		UnityEngine.Random.InitState(seed);
		Host.Start(log, scene);
		Host.Exec("wait 0.5");
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static string Count() { return Text("GameCanvas/panUITop/textQuizCount"); }
	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	// Runs out the clock: the result window shows score and counts, the score is saved, closing loads MAIN.
	void Finish(int scene, int correct, int wrong) {
		Host.Exec("wait 61");
		Assert.Equal("Result", Text("Result Window/textTitle"));
		Assert.Equal((correct * 10).ToString(), Text("Result Window/textScore"));
		Assert.Equal("+" + correct + " Neuron", Text("Result Window/textNeuron"));
		Assert.Equal(":" + correct, Text("Result Window/textCorrect"));
		Assert.Equal(":" + wrong, Text("Result Window/textWrong"));
		Assert.Equal(correct * 10, GlobalSetting._configData._gHiScore[scene]);
		Assert.Equal(correct * 10, GlobalSetting._configData._gScore[scene]);
		Assert.Equal(correct, GlobalSetting._configData._neuronTotal);
		Assert.DoesNotContain("Exception", log.ToString());
		Host.Exec("click butClose");
		Host.Exec("wait 1");
		Assert.Equal(1, Engine.activeScene);
	}

	// ---- G01 Check direction ----

	static Text Arrow() { return GameObject.Find("arrow").GetComponent<Text>(); }
	// Pushes the arrow on show its way (turn 0) or the opposite way (turn 2), then waits for the next one.
	static void Push(int turn) {
		string[] ways = { "up", "right", "down", "left" };
		Host.Exec("drag arrow " + ways[("↑→↓←".IndexOf(Arrow().text) + turn) % 4]);
		Host.Exec("wait 0.6");
	}

	[Fact]
	public void G01_BlueIsPushedItsWay_RedTheOpposite_TheScoreCountsForConcentrationAndUnlocksTrackTheBall() {
		Open(2, 2, 18);  // level 2: five red arrows in nine
		GlobalSetting._configData._gExpLevel[2] = 2;  // at Exp. Lv. 2 a hi-score over 30 opens Track the ball
		Assert.Equal(Color.blue, Arrow().color);
		Push(0);
		Assert.Equal("1/1", Count());
		Assert.Equal(Color.red, Arrow().color);
		Push(0);
		Assert.Equal("1/2", Count());
		Assert.Equal(Color.red, Arrow().color);
		Push(2);
		Assert.Equal("2/3", Count());
		Push(Arrow().color.Equals(Color.red) ? 2 : 0);
		Push(Arrow().color.Equals(Color.red) ? 2 : 0);
		Finish(2, 4, 1);
		Assert.Equal(40f, GlobalSetting._configData._dairlyHistoryData[0]._valueConsentration);
		Assert.Equal(GameDt.AccessType.UNLOCKED, GlobalSetting.getGameAccessable(GlobalSetting.SceanLevel.G08));
	}

	// ---- G09 Flip the card ----

	static bool Shows(GameObject side) { return side.transform.localScale.x == 1f; }

	[Fact]
	public void G09_TheTurnedCardsTappedAfterTheRevealAreRight_AnUnturnedOneIsWrong() {
		Open(10, 3, 1);
		G09Card[] cards = All<G09Card>();
		Assert.Equal(16, cards.Length);  // level 3: 4x4
		G09Card[] turned = cards.Where(c => Shows(c._backSide)).ToArray();
		Assert.Equal(8, turned.Length);
		Assert.All(turned, c => Assert.Equal(1, c._tagNum));
		Assert.All(cards.Except(turned), c => Assert.True(Shows(c._frontSide)));

		Host.Exec("wait 2.5");  // turned back, taps open
		Assert.All(cards, c => Assert.True(Shows(c._frontSide) && !Shows(c._backSide)));
		foreach (G09Card c in turned) Host.Exec("click " + c.name);
		Assert.Equal("1/1", Count());
		Assert.NotNull(GameObject.Find("GameCanvas/resultO"));

		Host.Exec("wait 0.6");  // the next question: marks cleared, a new half turned
		Assert.All(cards, c => Assert.False(c._checkMark.activeSelf));
		Assert.Equal(8, cards.Count(c => c._tagNum == 1));
		Host.Exec("wait 2.5");
		Host.Exec("click " + cards.First(c => c._tagNum == -1).name);
		Assert.Equal("1/2", Count());
		Assert.NotNull(GameObject.Find("GameCanvas/resultX"));
		Finish(10, 1, 1);
	}

	[Fact]
	public void G09_TapsWaitForTheReveal_HitsCountDown_AnUntickGivesItsHitBack_OneMissEndsTheRound() {
		Open(10, 2, 2);
		G09Card[] cards = All<G09Card>();
		Assert.Equal(9, cards.Length);  // level 2: 3x3, four to find (level 1: 2x2)
		G09Card[] turned = cards.Where(c => c._tagNum == 1).ToArray();
		Assert.Equal(4, turned.Length);
		Assert.Equal("4", Text("panCounter/textCounter"));

		Host.Click(cards.First(c => c._tagNum == -1).gameObject);  // during the reveal: ignored
		Assert.All(cards, c => Assert.False(c._checkMark.activeSelf));
		Assert.Equal("0/0", Count());

		Host.Exec("wait 2.5");
		Host.Exec("click " + turned[0].name);
		Host.Exec("click " + turned[1].name);
		Assert.True(turned[0]._checkMark.activeSelf);
		Assert.Equal("2", Text("panCounter/textCounter"));
		Host.Exec("click " + turned[1].name);
		Assert.False(turned[1]._checkMark.activeSelf);
		Assert.Equal("3", Text("panCounter/textCounter"));
		Assert.Equal("0/0", Count());
		Host.Exec("click " + cards.First(c => c._tagNum == -1).name);
		Assert.Equal("0/1", Count());
	}

	// ---- G10 Color and meaning ----

	static readonly Dictionary<string, Color> Ink = new Dictionary<string, Color> {
		{ "빨간색", Color.red }, { "파란색", Color.blue }, { "초록색", Color.green } };
	// The card on top: the oldest (each new card goes beneath).
	static G10Card Top() { return All<G10Card>()[0]; }
	static bool Matches(G10Card card) { return Ink[card._cardText.text].Equals(card._cardText.color); }

	[Fact]
	public void G10_RightWhenWordAndInkMatch_LeftWhenNot_AWrongSideIsWrong() {
		Open(11, 1, 3);
		Assert.Equal(2, All<G10Card>().Length);  // one card waits beneath the one on top
		G10Card card = Top();
		Assert.Equal(card._isCorrectCard, Matches(card));
		Host.Exec("drag card(Clone) " + (Matches(card) ? "right" : "left"));
		Host.Exec("wait 0.1");
		Assert.True(card == null);
		Assert.Equal("1/1", Count());

		Host.Exec("wait 0.6");
		Assert.Equal(2, All<G10Card>().Length);
		card = Top();
		Assert.Equal(card._isCorrectCard, Matches(card));
		Host.Exec("drag card(Clone) " + (Matches(card) ? "left" : "right"));
		Host.Exec("wait 0.1");
		Assert.Equal("1/2", Count());
		Finish(11, 1, 1);
	}

	[Fact]
	public void G10_ACardLetGoNearTheCentreGlidesBack_AMismatchDroppedLeftIsRight() {
		Open(11, 3, 4);
		G10Card card = Top();
		Assert.False(Matches(card));  // level 3 deals mostly mismatches
		GameObject board = GameObject.Find("panBoard"), near = new GameObject("near");
		near.transform.SetParent(board.transform, false);
		near.transform.localPosition = new Vector3(55f, -100f, 0f);
		float centre = GameObject.Find("center").transform.position.x;
		Host.Drag(new[] { card.gameObject, near });
		Assert.InRange(card.transform.position.x - centre, 1f, 54f);  // on its way back
		Assert.Equal(1f - (card.transform.position.x - centre) / 220f, card.GetComponent<Image>().color.a, 3);  // faded towards the side
		Host.Exec("wait 1");
		Assert.Equal(centre, card.transform.position.x, 1);
		Assert.Equal(1f, card.GetComponent<Image>().color.a, 2);
		Assert.Equal("0/0", Count());

		Host.Drag(new[] { card.gameObject, GameObject.Find("left") });
		Host.Exec("wait 0.1");
		Assert.Equal("1/1", Count());
	}

	// ---- G12 Link cards ----

	static G12Card Start(G12Card.CARD_TYPE type) { return All<G12Card>().Single(c => c._cardType == type && c._cardState == G12Card.CARD_STATE.FIX); }
	static int Left(G12Card c) { return int.Parse(c._text.text); }
	static void Drag(IEnumerable<G12Card> path) { Host.Exec("drag " + string.Join(" ", path.Select(c => c.name))); }

	// Finds both paths for the board on show: each from its start through empty neighbours, as long as its number says.
	static List<G12Card>[] Solve() {
		Dictionary<(int, int), G12Card> grid = All<G12Card>().ToDictionary(c => (c._pos.x, c._pos.y));
		G12Card a = Start(G12Card.CARD_TYPE.TYPE1), b = Start(G12Card.CARD_TYPE.TYPE2);
		List<G12Card> pa = new List<G12Card> { a }, pb = new List<G12Card> { b };
		Assert.True(Walk(pa, Left(a) + 1, grid, pa, () => Walk(pb, Left(b) + 1, grid, pa, () => true)));
		return new[] { pa, pb };
	}
	static bool Walk(List<G12Card> path, int length, Dictionary<(int, int), G12Card> grid, List<G12Card> other, Func<bool> then) {
		if (path.Count == length) return then();
		G12Card end = path[path.Count - 1];
		foreach ((int dx, int dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) }) {
			if (!grid.TryGetValue((end._pos.x + dx, end._pos.y + dy), out G12Card next) || next._cardType != G12Card.CARD_TYPE.NONE || path.Contains(next) || other.Contains(next)) continue;
			path.Add(next);
			if (Walk(path, length, grid, other, then)) return true;
			path.RemoveAt(path.Count - 1);
		}
		return false;
	}

	static GameObject[] Lines(string name) { return All<SpriteRenderer>().Select(r => r.gameObject).Where(g => g.name == name + "(Clone)").ToArray(); }

	[Fact]
	public void G12_BothPathsAtTheirLengthsClearTheBoard_LinesLieMidway_AJumpIsRefused() {
		Open(13, 2, 5);
		G12Card[] cells = All<G12Card>();
		Assert.Equal(12, cells.Length);  // level 2: 3x4 boards
		List<G12Card>[] paths = Solve();
		Drag(paths[0]);
		Assert.Equal(0, Left(paths[0].Last()));
		Assert.All(paths[0].Skip(1), c => Assert.Equal(G12Card.CARD_TYPE.TYPE1, c._cardType));
		GameObject[] lines = Lines("lineA");
		Assert.Equal(paths[0].Count - 1, lines.Length);
		for (int i = 0; i < lines.Length; i++)
			Assert.Equal((paths[0][i].transform.position + paths[0][i + 1].transform.position) / 2f, lines[i].transform.position);
		Assert.Equal("0/0", Count());
		Drag(paths[1]);
		Assert.Equal("1/1", Count());
		Assert.Equal(paths[1].Count - 1, Lines("lineB").Length);

		Host.Exec("wait 0.6");  // the next stage on a fresh board
		Assert.True(cells.All(c => c == null));
		Assert.Empty(Lines("lineA"));
		G12Card a = Start(G12Card.CARD_TYPE.TYPE1);
		G12Card far = All<G12Card>().First(c => c._cardType == G12Card.CARD_TYPE.NONE && Math.Abs(c._pos.x - a._pos.x) + Math.Abs(c._pos.y - a._pos.y) > 1);
		Drag(new[] { a, far });
		Assert.Equal(G12Card.CARD_TYPE.NONE, far._cardType);
		Assert.Contains("Unavailable-2", log.ToString());
		Assert.Equal("1/1", Count());  // never judged wrong
		Finish(13, 1, 0);
	}

	[Fact]
	public void G12_DragsGoOnFromThePathEnd_StopAtATakenCell_AndATapCutsThePathBack() {
		Open(13, 3, 6);
		Assert.Equal(16, All<G12Card>().Length);  // level 3: 4x4 boards
		List<G12Card>[] both = Solve().OrderByDescending(p => p.Count).ToArray();
		List<G12Card> path = both[0];
		G12Card a = path[0];
		int length = Left(a) + 1;
		Assert.True(length >= 4);

		Drag(path.Take(2));
		Drag(path.Skip(1).Take(2));  // on from the new end
		Assert.Equal(length - 3, Left(path[2]));
		Assert.Equal("", path[1]._text.text);
		Drag(new[] { a, path[3] });  // the start is no longer the end: nothing
		Assert.Equal(G12Card.CARD_TYPE.NONE, path[3]._cardType);

		Drag(new[] { path[2], both[1][0], path[3] });  // entering the other path ends the drag
		Assert.Equal(G12Card.CARD_TYPE.NONE, path[3]._cardType);

		Host.Exec("click " + path[1].name);  // cut back to before the tapped card
		Assert.Equal(G12Card.CARD_TYPE.NONE, path[1]._cardType);
		Assert.Equal(G12Card.CARD_TYPE.NONE, path[2]._cardType);
		Assert.Equal("", path[2]._text.text);
		Assert.Equal(length - 1, Left(a));
		Assert.Empty(Lines(a._cardType == G12Card.CARD_TYPE.TYPE1 ? "lineA" : "lineB"));
		Assert.Equal("0/0", Count());
	}
}
