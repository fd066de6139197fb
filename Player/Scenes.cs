// The scenes, built in code as Unity's loader would read the scene files: build index 0 INTRO, 1 MAIN,
// 2..16 the mini games G01..G15 (GlobalSetting.SceanLevel). Sprites are blank placeholders.
using UnityEngine;

public static partial class Scenes {
	public static void Build(int index) {
	}
}
