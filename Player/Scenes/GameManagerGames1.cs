// Scenes 3 (G02 Calculation King), 12 (G11 Sequential calculation), 4 (G03 Make a pair) and 5 (G04 Check
// shape): a GameManager subclass on "@GM" with the game canvas, top bar, pause button, result window,
// pause panel and O / X marks. G02 and G11 have three quiz rows and a number pad (butNum0..butNum9,
// butBack); G03 and G04 instantiate their cards from a prefab with a collider, each card named by its
// slot (card0, card1, ...) once it starts.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static partial void G02() {
		G02GameManager gm = Games1Manager<G02GameManager>(out GameObject board);
		gm._quizBlock = new System.Collections.Generic.List<G02QuizBlock>();
		for (int i = 0; i < 3; i++) {
			GameObject row = Games1QuizRow("quizBlock" + i, board.transform, i, typeof(G02QuizBlock), typeof(G02QuizCell), out Text opr, out Text eq, out GameObject[] cells);
			G02QuizBlock b = row.GetComponent<G02QuizBlock>();
			b._operator = opr;
			b._equality = eq;
			b._operands = Array.ConvertAll(cells, c => { G02QuizCell q = c.GetComponent<G02QuizCell>(); q._text = c.GetComponentInChildren<Text>(); return q; });
			gm._quizBlock.Add(b);
		}
		gm._numButtons = Games1NumPad(board.transform, gm.OnClickNumButton);
	}

	static partial void G11() {
		G11GameManager gm = Games1Manager<G11GameManager>(out GameObject board);
		gm._quizBlock = new System.Collections.Generic.List<G11QuizBlock>();
		for (int i = 0; i < 3; i++) {
			GameObject row = Games1QuizRow("quizBlock" + i, board.transform, i, typeof(G11QuizBlock), typeof(G11QuizCell), out Text opr, out Text eq, out GameObject[] cells);
			G11QuizBlock b = row.GetComponent<G11QuizBlock>();
			b._operator = opr;
			b._equality = eq;
			b._operands = Array.ConvertAll(cells, c => { G11QuizCell q = c.GetComponent<G11QuizCell>(); q._text = c.GetComponentInChildren<Text>(); return q; });
			gm._quizBlock.Add(b);
		}
		gm._numButtons = Games1NumPad(board.transform, gm.OnClickNumButton);
	}

	static partial void G03() {
		G03GameManager gm = Games1Manager<G03GameManager>(out GameObject board);
		gm._exampleCardPref = Prefab("card", typeof(G03Card), typeof(BoxCollider2D), typeof(CardName));
		G03Card card = gm._exampleCardPref.GetComponent<G03Card>();
		card._backSide = Games1Sprite("backSide", card.transform);
		card._frontSide = Games1Sprite("frontSide", card.transform);
		card._checkMark = Games1Sprite("checkMark", card.transform);
		// Two pairs and four decoys take 6 pictures for 8 cards, four pairs and eight decoys 12 for 16.
		gm._level1CardImages = Blanks("picA", 8);
		gm._level2CardImages = Blanks("picB", 12);
		gm._cardParent = new GameObject("cardParent");
		gm._counterText = Text("textCounter", board.transform);
		gm._counterText.transform.localPosition = new Vector3(0f, 400f, 0f);
		gm._counterCanvas = gm._counterText.gameObject.AddComponent<CanvasGroup>();
	}

	static partial void G04() {
		G04GameManager gm = Games1Manager<G04GameManager>(out GameObject board);
		gm._correctCardPref = Games1Sprite("centerCard", null);
		gm._exampleCardPref = Games1Sprite("card", null);
		gm._exampleCardPref.AddComponent<G04Shape>();
		gm._exampleCardPref.AddComponent<BoxCollider2D>();
		gm._exampleCardPref.AddComponent<CardName>();
		// Every card of a question shows a different picture: levels 1 and 2 deal 2 and 4 cards, level 3 deals 8.
		gm._level1CardImages = Blanks("shapeA", 6);
		gm._level2CardImages = Blanks("shapeB", 10);
		gm._emptyCardImage = Blank("empty");
	}

	/// <summary>The manager on "@GM" with the parts GameManager uses, on the game canvas.</summary>
	static T Games1Manager<T>(out GameObject board) where T : GameManager {
		GameObject canvas = GameKit.Canvas(out board);
		T gm = new GameObject("@GM").AddComponent<T>();
		gm._canvasMain = canvas;
		gm._panUITop = GameKit.TopBar(canvas.transform);
		gm._butPause = GameKit.PauseButton(canvas.transform);
		gm._butPause.transform.localPosition = new Vector3(260f, 500f, 0f);
		gm._mGameResultWindow = GameKit.ResultWindow();
		gm._mGamePausePanel = GameKit.PausePanel();
		gm._resultCorrectImage = GameKit.Mark("resultO");
		gm._resultWrongImage = GameKit.Mark("resultX");
		return gm;
	}

	/// <summary>
	/// A quiz row at slot i (front 0, then higher, smaller and fainter): left, operator, right, "=", result.
	/// The operand cells carry the blank image shown on the cell that takes the typed digits.
	/// </summary>
	static GameObject Games1QuizRow(string name, Transform parent, int i, Type block, Type cell, out Text opr, out Text eq, out GameObject[] cells) {
		GameObject row = UI(name, parent, block, typeof(CanvasGroup));
		row.transform.localPosition = new Vector3(0f, new[] { 0f, 120f, 228f }[i], 0f);
		row.transform.localScale = Vector3.one * new[] { 1f, 0.9f, 0.8f }[i];
		row.GetComponent<CanvasGroup>().alpha = new[] { 1f, 0.6f, 0.2f }[i];
		cells = new GameObject[3];
		cells[0] = UI("left", row.transform, typeof(Image), cell);
		opr = Text("operator", row.transform);
		cells[1] = UI("right", row.transform, typeof(Image), cell);
		eq = Text("equality", row.transform);
		cells[2] = UI("result", row.transform, typeof(Image), cell);
		foreach (GameObject c in cells) {
			c.GetComponent<Image>().sprite = Blank("blank");
			Text("text", c.transform);
		}
		return row;
	}

	/// <summary>The digit buttons butNum0..butNum9 and butBack (-1), each calling press with its number.</summary>
	static Button[] Games1NumPad(Transform parent, Action<int> press) {
		Button[] buttons = new Button[11];
		for (int i = 0; i < buttons.Length; i++) {
			int n = i < 10 ? i : -1;
			buttons[i] = Button(n < 0 ? "butBack" : "butNum" + n, parent, n < 0 ? "<" : n.ToString());
			buttons[i].transform.localPosition = new Vector3(-160f + 160f * (i % 3), -200f - 100f * (i / 3), 0f);
			buttons[i].onClick.AddListener(() => press(n));
		}
		return buttons;
	}

	/// <summary>An object with a blank sprite; without a parent it is a prefab.</summary>
	static GameObject Games1Sprite(string name, Transform parent) {
		GameObject go = parent == null ? Prefab(name, typeof(SpriteRenderer)) : UI(name, parent, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Blank(name);
		return go;
	}
}

