// Scene 1 (MAIN): MainUIManager with its tabs and panels, the option canvas, the exit and update
// dialogs, the game category canvas, and GlobalSetting.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static void MainMenu() {
	}
}
