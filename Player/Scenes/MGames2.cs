// Scenes 14..16: G13 "Count empty cube", G14 "Find different cube" (G13MManager / G14MManager: 3x3x3
// cube clusters turned by mouse drag, four answer buttons in the bottom panel) and G15 "Memorize and
// rotation" (G15MManager: a grid of card buttons on the board, faces from Resources/uiCards). The
// three managers share their inspector field names; each sits on "@GM".
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static partial void G13() { MGames2.Cube(MGames2.Build<G13MManager>()); }
	static partial void G14() { MGames2.Cube(MGames2.Build<G14MManager>()); }

	static partial void G15() {
		G15MManager gm = MGames2.Build<G15MManager>();
		((RectTransform)gm._panBoard.transform).sizeDelta = new Vector2(640f, 640f);  // the square the cards turn in
		gm._blockObject = Prefab("card", typeof(Image), typeof(ToggleButton));
		((RectTransform)gm._blockObject.transform).sizeDelta = new Vector2(120f, 120f);
		gm._blockObject.GetComponent<ToggleButton>().targetGraphic = gm._blockObject.GetComponent<Image>();
		Fill(gm);
	}

	static class MGames2 {
		/// <summary>The parts the three managers share: canvas and board, top bar, bottom panel, pause button, intro message, prefabs.</summary>
		public static T Build<T>() where T : MonoBehaviour {
			GameObject canvas = GameKit.Canvas(out GameObject board);
			T gm = new GameObject("@GM").AddComponent<T>();
			Set(gm, "_canvasMain", canvas);
			Set(gm, "_panBoard", board);
			Set(gm, "_panUITop", GameKit.TopBar(canvas.transform));
			GameObject bottom = UI("panUIBotton", canvas.transform);
			bottom.transform.localPosition = new Vector3(0f, -420f, 0f);
			Set(gm, "_panUIBotton", bottom);
			ToggleButton pause = GameKit.PauseButton(canvas.transform);
			pause.transform.localPosition = new Vector3(270f, 500f, 0f);
			Set(gm, "_butPause", pause);
			GameObject intro = UI("panIntroMessage", canvas.transform);
			Set(gm, "_panIntroMessage", intro);
			Set(gm, "_textIntroMessage", Text("textIntroMessage", intro.transform, "READY"));
			Set(gm, "_chatBox", GameKit.ChatBox());
			Set(gm, "_mGamePausePanel", GameKit.PausePanel());
			Set(gm, "_mGameResultWindow", GameKit.ResultWindow());
			Set(gm, "_flyingScore", GameKit.FlyingScore());
			Set(gm, "_resultCorrectImage", GameKit.Mark("markO"));
			Set(gm, "_resultWrongImage", GameKit.Mark("markX"));
			return gm;
		}

		/// <summary>G13 / G14: the cube block and the answer button (its label through ButtonWithText).</summary>
		public static void Cube(MonoBehaviour gm) {
			Set(gm, "_cubeBlock", Prefab("cubeBlock"));
			GameObject answer = Prefab("answerObj", typeof(Image), typeof(ToggleButton), typeof(ButtonWithText));
			answer.GetComponent<Image>().sprite = Blank("answerObj");
			answer.GetComponent<ToggleButton>().targetGraphic = answer.GetComponent<Image>();
			answer.GetComponent<ButtonWithText>()._textName = Text("textAnswer", answer.transform);
			Set(gm, "_answerObject", answer);
			Fill(gm);
		}

		static void Set(object gm, string field, object value) { gm.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public).SetValue(gm, value); }
	}
}
