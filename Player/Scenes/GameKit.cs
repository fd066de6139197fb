// The parts every mini game scene shares: the game canvas with its board, the top bar, and the
// prefabs of the chat box, result window, pause panel, O / X marks and the floating score.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameKit {
	/// <summary>The game's canvas ("GameCanvas") with a board panel; the camera comes with it.</summary>
	public static GameObject Canvas(out GameObject board) {
		Scenes.Camera();
		GameObject canvas = SceneKit.Canvas("GameCanvas");
		board = UI("panBoard", canvas.transform);
		((RectTransform)board.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		return canvas;
	}

	/// <summary>The top bar: time gauge and "current/max" count.</summary>
	public static GameObject TopBar(Transform parent) {
		GameObject top = UI("panUITop", parent);
		top.transform.localPosition = new Vector3(0f, 500f, 0f);
		MGameTopUIManager man = top.AddComponent<MGameTopUIManager>();
		man._imgTimeGauge = Image("imgTimeGauge", top.transform);
		man._textQuizCount = Text("textQuizCount", top.transform);
		return top;
	}

	public static ToggleButton PauseButton(Transform parent) { return Button<ToggleButton>("butPause", parent, "II"); }

	public static GameObject ChatBox() {
		return Prefab<ChatBoxManager>("ChatBox", (go, c) => c._textMessage = Text("textMessage", go.transform));
	}

	public static GameObject ResultWindow() {
		return Prefab<MGameResultWindowUIManager>("ResultWindow", (go, w) => {
			Image("imgBackground", go.transform);
			w._title = Text("textTitle", go.transform);
			w._resultScore = Text("textScore", go.transform);
			w._nuronGained = Text("textNeuron", go.transform);
			w._countCorrect = Text("textCorrect", go.transform);
			w._countWrong = Text("textWrong", go.transform);
			w._butClose = Button<ToggleButton>("butClose", go.transform, "Close");
		});
	}

	public static GameObject PausePanel() {
		return Prefab<MGamePausePanelManager>("PausePanel", (go, p) => {
			p._content = Text("textContent", go.transform, "Pause");
			p._butStop = Button<ToggleButton>("butStop", go.transform, "Stop");
			p._butResume = Button<ToggleButton>("butResume", go.transform, "Resume");
		});
	}

	/// <summary>The O or X mark shown for an answer.</summary>
	public static GameObject Mark(string name) {
		GameObject go = Prefab(name, typeof(Image), typeof(GameEffectManager));
		go.GetComponent<Image>().sprite = Blank(name);
		return go;
	}

	public static GameObject FlyingScore() { return Prefab("FlyingScore", typeof(Text), typeof(GameEffectManager)); }
}

// Names a dealt card by its place ("card3"; G04's by its shape, G12's by its cell "card12"), so a
// user can click or drag it by name.
public class CardName : MonoBehaviour {
	void Start() {
		G04Shape shape = GetComponent<G04Shape>();
		G12Card cell = GetComponent<G12Card>();
		name = "card" + (shape != null ? "" + shape._shapeNum : cell != null ? "" + cell._pos.x + cell._pos.y : "" + transform.GetSiblingIndex());
	}
}
