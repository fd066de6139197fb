// Scenes 6..9: the mini games G05 Memorize order, G06 High or low, G07 Count card and G08 Track the
// ball, each an MManager on "@GM" with the game canvas (board, top bar, pause button), the intro
// message on the board (so a pause freezes it with the board's tweens) and the prefabs it instantiates.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	/// <summary>The parts every MManager game shares, set on its fields of the same names.</summary>
	static T MGame<T>(out GameObject canvas, out GameObject board) where T : MonoBehaviour {
		canvas = GameKit.Canvas(out board);
		T man = new GameObject("@GM").AddComponent<T>();
		GameObject intro = UI("panIntroMessage", board.transform);
		Set(man, "_chatBox", GameKit.ChatBox());
		Set(man, "_canvasMain", canvas);
		Set(man, "_panBoard", board);
		Set(man, "_panUITop", GameKit.TopBar(canvas.transform));
		ToggleButton pause = GameKit.PauseButton(canvas.transform);
		pause.transform.localPosition = new Vector3(270f, 500f, 0f);
		Set(man, "_butPause", pause);
		Set(man, "_mGameResultWindow", GameKit.ResultWindow());
		Set(man, "_mGamePausePanel", GameKit.PausePanel());
		Set(man, "_flyingScore", GameKit.FlyingScore());
		Set(man, "_resultCorrectImage", GameKit.Mark("resultCorrect"));
		Set(man, "_resultWrongImage", GameKit.Mark("resultWrong"));
		Set(man, "_panIntroMessage", intro);
		Set(man, "_textIntroMessage", Text("textIntroMessage", intro.transform, "READY"));
		return man;
	}
	static void Set(object man, string field, object value) { man.GetType().GetField(field).SetValue(man, value); }

	/// <summary>A round button prefab: image, ToggleButton and a ButtonWithText label; extra components added.</summary>
	static GameObject RoundPrefab(string name, float size, params Type[] extra) {
		GameObject go = Prefab(name, typeof(Image));
		go.GetComponent<Image>().sprite = Blank(name);
		((RectTransform)go.transform).sizeDelta = new Vector2(size, size);
		go.AddComponent<ToggleButton>().targetGraphic = go.GetComponent<Image>();
		go.AddComponent<ButtonWithText>()._textName = Text("textName", go.transform);
		foreach (Type t in extra) go.AddComponent(t);
		return go;
	}

	static partial void G05() {
		G05MManager m = MGame<G05MManager>(out _, out _);
		m._roundObject = RoundPrefab("roundObject", 100f);
		m._lineImage = Prefab("lineImage", typeof(Image), typeof(DrawLine));
	}

	static partial void G06() {
		G06MManager m = MGame<G06MManager>(out GameObject canvas, out _);
		m._textSuggectingNumber = Text("textSuggectingNumber", canvas.transform);
		m._textSuggectingNumber.transform.localPosition = new Vector3(0f, 400f, 0f);
		m._butAnswerLeft = Button<ToggleButton>("butAnswerLeft", canvas.transform, "?");
		m._butAnswerLeft.transform.localPosition = new Vector3(-160f, -480f, 0f);
		m._textAnswerNumberLeft = m._butAnswerLeft.GetComponentInChildren<Text>();
		m._butAnswerRight = Button<ToggleButton>("butAnswerRight", canvas.transform, "?");
		m._butAnswerRight.transform.localPosition = new Vector3(160f, -480f, 0f);
		m._textAnswerNumberRight = m._butAnswerRight.GetComponentInChildren<Text>();
		m._roundObject = RoundPrefab("roundObject", 100f);
		Fill(m);
	}

	static partial void G07() {
		G07MManager m = MGame<G07MManager>(out GameObject canvas, out GameObject board);
		((RectTransform)board.transform).sizeDelta = new Vector2(610f, 610f);
		m._panUIBotton = UI("panUIBottom", canvas.transform);
		m._panUIBotton.transform.localPosition = new Vector3(0f, -450f, 0f);
		m._blockObject = Prefab("blockObject", typeof(Image));
		m._blockObject.GetComponent<Image>().sprite = Blank("blockObject");
		m._blockObject.GetComponent<Image>().color = Color.gray;
		((RectTransform)m._blockObject.transform).sizeDelta = new Vector2(120f, 120f);
		m._answerObject = RoundPrefab("answerObject", 100f);
	}

	static partial void G08() {
		G08MManager m = MGame<G08MManager>(out _, out _);
		m._ballObject = RoundPrefab("ballObject", 80f, typeof(Rigidbody2D), typeof(GameEffectManager));
	}
}
