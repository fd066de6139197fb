// Scene 0 (INTRO): the logos and the title (IntroManager), and the start-up manager (MainManager).
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static void Intro() {
	}
}
