// Scene 1 (MAIN): MainUIManager with its tabs and panels, the option canvas (OptionManager), the exit
// and update dialogs, the game category canvas, the tutorial, and GlobalSetting. Each panel's own
// managers are built by its Panel method (in their own files).
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	/// <summary>
	/// Everything is created and wired in this one call: the panel builders below add their own
	/// managers, and Fill(main) is called only after all fields here and the panels are set.
	/// </summary>
	static void MainMenu() {
		Camera();
		new GameObject("GlobalSetting").AddComponent<GlobalSetting>();
		// The tabs come before MainUIManager, so their Start (which finds their image) runs before its.
		Transform ui = Canvas("MainUI").transform;
		// The x positions -240, -80, 80 and 240 are 160 apart and each tab is 150 wide (set in
		// Tab), which leaves 10-unit gaps in a row centred on x = 0.
		ToggleButton[] tabs = { Tab("butMainStatistics", ui, -240f, "Statistics"), Tab("butMainStatus", ui, -80f, "Status"), Tab("butMainRanking", ui, 80f, "Ranking"), Tab("butMainFriends", ui, 240f, "Friends") };
		MainUIManager main = ui.gameObject.AddComponent<MainUIManager>();

		main._canvasStatistics = Canvas("canvasStatistics");
		main._canvasStatus = Canvas("canvasStatus");
		main._canvasRanking = Canvas("canvasRanking");
		main._canvasCommunity = Canvas("canvasCommunity");
		main._canvasMatchResult = Canvas("canvasMatchResult");
		// Unlike the four tab canvases, the match-result canvas starts hidden.
		main._canvasMatchResult.SetActive(false);
		// This field holds the Canvas component rather than its GameObject, so its close button is
		// parented through the component's transform.
		main._canvasGameCategory = Canvas("canvasGameCategory").GetComponent<Canvas>();
		main._butGameCategoryClose = Button<ToggleButton>("butGameCategoryClose", main._canvasGameCategory.transform, "Back");

		main._butMainStatistics = tabs[0];
		main._butMainStatus = tabs[1];
		main._butMainRanking = tabs[2];
		main._butMainFriends = tabs[3];
		main._butOption = Button<ToggleButton>("butOption", ui, "Option");
		// (260, 520) puts the option button at the opposite edge from the tab row, which sits at y
		// = -520.
		main._butOption.transform.localPosition = new Vector3(260f, 520f, 0f);

		// Each dialog is built while active and deactivated only after its children are added, so
		// it starts hidden.
		main._panExit = UI("panExit", ui);
		Text("textExit", main._panExit.transform, "Quit the game?");
		main._butExitAd = Button("butExitAd", main._panExit.transform);
		main._butExitClose = Button("butExitClose", main._panExit.transform, "Cancel");
		main._butExitOk = Button("butExitOk", main._panExit.transform, "OK");
		main._panExit.SetActive(false);

		main._panDownloadNewVersion = UI("panDownloadNewVersion", ui);
		Text("textNewVersionTitle", main._panDownloadNewVersion.transform, "New version");
		// The field keeps the Text's GameObject, not the Text component, and the body starts
		// without a label.
		main._textNewVersionBody = Text("textNewVersionBody", main._panDownloadNewVersion.transform).gameObject;
		main._butNewVersionClose = Button("butNewVersionClose", main._panDownloadNewVersion.transform, "Later");
		main._butNewVersionOk = Button("butNewVersionOk", main._panDownloadNewVersion.transform, "Update");
		main._panDownloadNewVersion.SetActive(false);

		main._canvasOption = Canvas("canvasOption");
		OptionManager option = main._canvasOption.AddComponent<OptionManager>();
		Transform op = option.transform;
		// The close button lives under the option canvas but is stored on MainUIManager, not on
		// OptionManager.
		main._butOptionClose = Button<ToggleButton>("butOptionClose", op, "Close");
		option._butConnectFacebook = Button<ToggleButton>("butConnectFacebook", op, "Facebook");
		option._txtConnectionMessage = Text("txtConnectionMessage", op);
		option._butSound = Button<ToggleButton>("butSound", op, "Sound");
		option._butMusic = Button<ToggleButton>("butMusic", op, "Music");
		option._butPush = Button<ToggleButton>("butPush", op, "Push");
		option._butMoreGames = Button<ToggleButton>("butMoreGames", op, "More games");
		option._txtPlayerID = Text("txtPlayerID", op);
		option._txtVerion = Text("txtVerion", op);
		// Runs after every option button exists, including butOptionClose; passing true also
		// reaches inactive children. Each gets a pressed sprite named after it, for example
		// butSound gets "butSoundPressed".
		foreach (ToggleButton b in op.GetComponentsInChildren<ToggleButton>(true)) b.spriteState = new SpriteState { pressedSprite = Blank(b.name + "Pressed") };

		main._panToast = Prefab("Toast", typeof(Image), typeof(ToastManager));
		Fill(main._panToast.GetComponent<ToastManager>());

		StatisticsPanel(main);
		StatusPanel(main);
		RankingPanel(main);
		Fill(main);
	}

	// The panels' managers, each built in its own file.
	static partial void StatisticsPanel(MainUIManager main);
	static partial void StatusPanel(MainUIManager main);
	static partial void RankingPanel(MainUIManager main);

	/// <summary>
	/// Every tab sits on the bottom row at y = -520, is sized 150 by 90, and gets a pressed sprite
	/// named after the tab plus "Pressed".
	/// </summary>
	static ToggleButton Tab(string name, Transform parent, float x, string label) {
		ToggleButton b = Button<ToggleButton>(name, parent, label);
		b.transform.localPosition = new Vector3(x, -520f, 0f);
		((RectTransform)b.transform).sizeDelta = new Vector2(150f, 90f);
		b.spriteState = new SpriteState { pressedSprite = Blank(name + "Pressed") };
		return b;
	}
}
