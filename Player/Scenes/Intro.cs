// Scene 0 (INTRO): the logos and the title (IntroManager), and the start-up manager (MainManager).
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static void Intro() {
		Camera();
		IntroManager intro = new GameObject("IntroManager").AddComponent<IntroManager>();
		intro._logoTortaro = Logo("logoTortaro");
		intro._logoRenraren = Logo("logoRenraren");
		intro._logoSNIP = Logo("logoSNIP");
		intro._titleBG = Logo("titleBG");
		// New objects start at the origin, so this moves only the title background 20 units above
		// the three logos.
		intro._titleBG.transform.position = new Vector3(0f, 20f, 0f);
		GameObject canvas = Canvas("Canvas");
		intro._textCopyright = Text("textCopyright", canvas.transform, "(c) Brain training");
		new GameObject("MainManager").AddComponent<MainManager>();
	}

	static GameObject Logo(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<SpriteRenderer>().sprite = Blank(name);
		return go;
	}
}
