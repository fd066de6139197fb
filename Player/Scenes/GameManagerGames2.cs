// Scenes 2 (G01 Check direction), 10 (G09 Flip the card), 11 (G10 Color and meaning) and 13 (G12 Link
// cards): GameManager games.
// Cards the games instantiate get a CardName, which names each by its place ("card3", "card12") so a
// user can click or drag it by name.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	// The arrow is a text (↑ → ↓ ← in blue or red); invisible areas around it give a push its way.
	static partial void G01() {
		GameObject canvas = GameKit.Canvas(out GameObject board);
		G01GameManager gm = canvas.AddComponent<G01GameManager>();
		Games2.Wire(gm, canvas);
		gm._arrowText = Text("arrow", board.transform);
		gm._arrowText.transform.localPosition = new Vector3(0f, -100f, 0f);
		Games2.Area("up", board.transform, 0f, 120f);
		Games2.Area("down", board.transform, 0f, -320f);
		Games2.Area("left", board.transform, -220f);
		Games2.Area("right", board.transform, 220f);
		Games2.Drags(gm._arrowText.gameObject.AddComponent<EventTrigger>(), gm, (EventTriggerType.BeginDrag, "StartDrag"), (EventTriggerType.EndDrag, "EndDrag"));
	}

	static partial void G09() {
		G09GameManager gm = new GameObject("@GM").AddComponent<G09GameManager>();
		GameObject canvas = Games2.Wire(gm, null);
		gm._counterCanvas = UI<CanvasGroup>("panCounter", canvas.transform);
		gm._counterText = Text("textCounter", gm._counterCanvas.transform);
		gm._cardParent = new GameObject("cards");
		gm._exampleCardPref = Prefab("card", typeof(G09Card), typeof(BoxCollider2D), typeof(CardName));
		G09Card card = gm._exampleCardPref.GetComponent<G09Card>();
		card._frontSide = Games2.Sprite("front", card.transform);
		card._backSide = Games2.Sprite("back", card.transform);
		card._backSide.transform.localScale = new Vector3(0f, 1f, 1f);
		card._checkMark = Games2.Sprite("check", card.transform);
		card._checkMark.SetActive(false);
	}

	static partial void G10() {
		GameObject canvas = GameKit.Canvas(out GameObject board);
		G10GameManager gm = canvas.AddComponent<G10GameManager>();
		Games2.Wire(gm, canvas);
		gm._centerArea = Games2.Area("center", board.transform, 0f);
		gm._leftArea = Games2.Area("left", board.transform, -220f);
		gm._rightArea = Games2.Area("right", board.transform, 220f);
		gm.cardPrefab = Prefab("card", typeof(Image), typeof(G10Card), typeof(EventTrigger));
		G10Card card = gm.cardPrefab.GetComponent<G10Card>();
		gm.cardPrefab.GetComponent<Image>().sprite = Blank("card");
		card._cardText = Text("textWord", card.transform);
		Games2.Drags(gm.cardPrefab.GetComponent<EventTrigger>(), card, (EventTriggerType.BeginDrag, "StartDrag"), (EventTriggerType.Drag, "Drag"), (EventTriggerType.EndDrag, "EndDrag"));
	}

	static partial void G12() {
		G12GameManager gm = new GameObject("@GM").AddComponent<G12GameManager>();
		Games2.Wire(gm, null);
		gm._exampleCardPref = Prefab("card", typeof(G12Card), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CardName));
		G12Card card = gm._exampleCardPref.GetComponent<G12Card>();
		card._cardImage = card.GetComponent<SpriteRenderer>();
		card._normalImage = card._cardImage.sprite = Blank("cell");
		card._blockImage = Blank("block");
		card._selectImage1 = Blank("pathA");
		card._selectImage2 = Blank("pathB");
		card._text = UI("number", card.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		gm._connectLineA = Games2.Sprite("lineA", null);
		gm._connectLineB = Games2.Sprite("lineB", null);
		gm._stageDataText_1 = Games2.Stages("level0");
		gm._stageDataText_2 = Games2.Stages("level1");
		gm._stageDataText_3 = Games2.Stages("level2");
		Fill(gm);
	}
}

static class Games2 {
	/// <summary>The parts every GameManager game has: canvas (made unless given), top bar, pause button, prefabs.</summary>
	public static GameObject Wire(GameManager gm, GameObject canvas) {
		if (canvas == null) canvas = GameKit.Canvas(out _);
		gm._canvasMain = canvas;
		gm._panUITop = GameKit.TopBar(canvas.transform);
		gm._butPause = GameKit.PauseButton(canvas.transform);
		gm._mGameResultWindow = GameKit.ResultWindow();
		gm._mGamePausePanel = GameKit.PausePanel();
		gm._resultCorrectImage = GameKit.Mark("resultO");
		gm._resultWrongImage = GameKit.Mark("resultX");
		return canvas;
	}

	/// <summary>A sprite object under parent, or a prefab when parent is null.</summary>
	public static GameObject Sprite(string name, Transform parent) {
		GameObject go = parent == null ? SceneKit.Prefab(name, typeof(SpriteRenderer)) : SceneKit.UI(name, parent, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Blank(name);
		return go;
	}

	/// <summary>An invisible drop area on the board, at x, y pixels from its centre.</summary>
	public static GameObject Area(string name, Transform board, float x, float y = -100f) {
		GameObject go = SceneKit.UI(name, board);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>Wires the trigger's drag events to target's methods by name, as the inspector does.</summary>
	public static void Drags(EventTrigger trigger, MonoBehaviour target, params (EventTriggerType id, string method)[] entries) {
		foreach (var (id, method) in entries) {
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
			entry.callback.AddPersistentListener(target, method);
			trigger.triggers.Add(entry);
		}
	}

	/// <summary>G12's stage files of a level (Assets/G12/LEVEL_*.txt) as TextAssets.</summary>
	public static TextAsset[] Stages(string level) {
		string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "G12");
		return Directory.GetFiles(dir, level + "_*.txt").OrderBy(f => f, StringComparer.Ordinal)
			.Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
	}
}

