// The scenes, built in code as Unity's loader would read the scene files: build index 0 INTRO, 1 MAIN,
// 2..16 the mini games G01..G15 (GlobalSetting.SceanLevel). Each builder lives in its own file.
using UnityEngine;

public static partial class Scenes {
	public static void Build(int index) {
		switch (index) {
			case 0: Intro(); break;
			case 1: MainMenu(); break;
			case 2: G01(); break;
			case 3: G02(); break;
			case 4: G03(); break;
			case 5: G04(); break;
			case 6: G05(); break;
			case 7: G06(); break;
			case 8: G07(); break;
			case 9: G08(); break;
			case 10: G09(); break;
			case 11: G10(); break;
			case 12: G11(); break;
			case 13: G12(); break;
			case 14: G13(); break;
			case 15: G14(); break;
			case 16: G15(); break;
		}
	}

	static partial void G01();
	static partial void G02();
	static partial void G03();
	static partial void G04();
	static partial void G05();
	static partial void G06();
	static partial void G07();
	static partial void G08();
	static partial void G09();
	static partial void G10();
	static partial void G11();
	static partial void G12();
	static partial void G13();
	static partial void G14();
	static partial void G15();

	/// <summary>The camera every scene has.</summary>
	public static Camera Camera() {
		GameObject go = new GameObject("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		return go.GetComponent<Camera>();
	}
}
