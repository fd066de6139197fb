// Scene 1's ranking panel: RankingManager under the ranking canvas with its tabs (VS, World, Friends,
// Me) and cursor; the world canvas (RankWorldManager: my name, photo, rank and the reset countdown;
// keyword and class buttons; the rows' scroll content), the friend canvas (RankFriendManager; the
// invite buttons), the me canvas (RankMeManager: level, points, next level-up; the match button), the
// VS canvas (its tab has no listener in the code, so nothing opens it); the match panel (RankMatchManager
// and RankVSManager: the player and opponent profiles, the countdown and victory points, attack and
// back) and the match result canvas (MatchResultManager: score and the play button with its gauge).
// Prefabs: the world row (UIRankingTable), the friend row (UIFriendListRow), the match game row
// (UIGameRowForMatch), the rank info box (UIWindowInfoBox); the toast is MainUIManager's.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes {
	static partial void RankingPanel(MainUIManager main) {
		RankingManager r = UI<RankingManager>("Ranking", main._canvasRanking.transform);
		Transform t = r.transform;
		r._canMainUI = main.gameObject;
		r._panToast = main._panToast;
		r._butRankMainVS = RankKit.Tab("butRankMainVS", t, -240f, "VS");
		r._butRankMainWorld = RankKit.Tab("butRankMainWorld", t, -80f, "World");
		r._butRankMainFriend = RankKit.Tab("butRankMainFriend", t, 80f, "Friends");
		r._butRankMainMe = RankKit.Tab("butRankMainMe", t, 240f, "Me");
		r._imgCursor = Image("imgRankCursor", t).gameObject;
		r._imgCursor.transform.localPosition = new Vector3(-80f, 440f, 0f);
		r._butRankFloting = Button<ToggleButton>("butRankFloting", t, "Fight");
		r._RankingTableRow = RankKit.WorldRow();
		r._friendTableRow = RankKit.FriendRow();
		r._gameRowForMatch = RankKit.GameRow();
		r._windowInfoBox = InfoBox();

		// The VS page: its tab has no listener, so it only ever gets hidden.
		r._canvasVS = RankKit.Page("canvasVS", t);

		// World: my rank, name and photo with the countdown; the keyword and class buttons (no
		// listener picks a class); the rows' content.
		r._canvasWorld = RankKit.Page("canvasWorld", t);
		Transform w = r._canvasWorld.transform;
		RankWorldManager world = r._canvasWorld.gameObject.AddComponent<RankWorldManager>();
		world._userPhoto = Image("imgWorldUserPhoto", w).gameObject;
		world._textUserName = Text("textWorldUserName", w);
		world._textRankValue = Text("textWorldRankValue", w);
		world._remaineTimeLabel = Text("textWorldRemainingLabel", w, "Time left");
		world._remaineTimer = Text("textWorldRemainingTime", w);
		r._butWorldBrainP = Button<ToggleButton>("butWorldBrainP", w, "Neurons");
		r._butWorldNuron = Button<ToggleButton>("butWorldNuron", w, "Brain points");
		r._butWorldClassS = Button<ToggleButton>("butWorldClassS", w, "S");
		r._butWorldClassA = Button<ToggleButton>("butWorldClassA", w, "A");
		r._butWorldClassB = Button<ToggleButton>("butWorldClassB", w, "B");
		r._butWorldClassC = Button<ToggleButton>("butWorldClassC", w, "C");
		r._scrollViewContentWorld = RankKit.Content("contentWorld", w);

		// Friends: my rank, name and photo; the invite buttons; the rows' content.
		r._canvasFriend = RankKit.Page("canvasFriend", t);
		Transform f = r._canvasFriend.transform;
		RankFriendManager friend = r._canvasFriend.gameObject.AddComponent<RankFriendManager>();
		friend._userPhoto = Image("imgFriendUserPhoto", f).gameObject;
		friend._textUserName = Text("textFriendUserName", f);
		friend._textUserRank = Text("textFriendUserRank", f);
		r._butRankInviteFacebook = Button<ToggleButton>("butRankInviteFacebook", f, "Invite (Facebook)");
		r._butRankInviteGooglePlus = Button<ToggleButton>("butRankInviteGooglePlus", f, "Invite (Google+)");
		r._scrollViewContentFriend = RankKit.Content("contentFriend", f);

		// Me: level, brain points, neurons, next level-up, name and photo; the match button.
		r._canvasMe = RankKit.Page("canvasMe", t);
		Transform m = r._canvasMe.transform;
		RankMeManager me = r._canvasMe.gameObject.AddComponent<RankMeManager>();
		me._userPhoto = Image("imgMeUserPhoto", m).gameObject;
		me._textUserName = Text("textMeUserName", m);
		me._textUserLevel = Text("textMeUserLevel", m);
		me._textUserBrainPoint = Text("textMeBrainPoint", m);
		me._textUserNeuronPoint = Text("textMeNeuronPoint", m);
		me._textNextLevelUpValue = Text("textMeNextLevelUp", m);
		r._butRankMeMatch = Button<ToggleButton>("butRankMeMatch", m, "Match");

		// The match panel (the VS screen): both profiles, the countdown and victory points, attack
		// (its label set through ButtonWithText) and back; the game rows are put on it.
		r._panMatch = UI("panMatch", t);
		Transform p = r._panMatch.transform;
		r._matchProfileOfPlayer = RankKit.Profile("panMatchPlayer", p, -160f);
		r._matchProfileOfEnemy = RankKit.Profile("panMatchEnemy", p, 160f);
		RankMatchManager match = r._panMatch.AddComponent<RankMatchManager>();
		match._playerProfile = r._matchProfileOfPlayer;
		match._opponentProfile = r._matchProfileOfEnemy;
		RankVSManager vs = r._panMatch.AddComponent<RankVSManager>();
		UIUserProfilePanel player = r._matchProfileOfPlayer.GetComponent<UIUserProfilePanel>();
		vs._userPhoto = player._imageProfile;
		vs._textUserName = player._textUserName;
		vs._textRemainingTime = Text("textVSRemainingTime", p);
		vs._textVictoryPointValue = Text("textVSVictoryPoint", p);
		r._butMatchAttack = Button<ToggleButton>("butMatchAttack", p, "Attack");
		r._butMatchAttack.transform.localPosition = new Vector3(0f, -400f, 0f);
		r._butMatchAttack.gameObject.AddComponent<ButtonWithText>()._textName = r._butMatchAttack.GetComponentInChildren<Text>();
		r._butMatchBack = Button<ToggleButton>("butMatchBack", p, "Back");
		r._butMatchBack.transform.localPosition = new Vector3(-250f, 480f, 0f);
		r._panMatch.SetActive(false);
		Fill(r);

		// The match result: no script shows it, so the scene shows it when MAIN opens during a match;
		// its countdown or play button goes to the next game of the match, or hides it when none is next.
		main._canvasMatchResult.SetActive(GlobalSetting.CurrentGameMode == GlobalDefine.GameMode.MATCH_ATTACK);
		MatchResultManager result = UI<MatchResultManager>("MatchResult", main._canvasMatchResult.transform);
		result._textScore = Text("textMatchScore", result.transform);
		ButtonGaugeCircular gauge = Button<ToggleButton>("butMatchPlay", result.transform, "Play").gameObject.AddComponent<ButtonGaugeCircular>();
		gauge._circularSlider = gauge.GetComponent<Image>();
		result._tbutPlay = gauge.gameObject;
	}

	static class RankKit {
		public static ToggleButton Tab(string name, Transform parent, float x, string label) {
			ToggleButton b = Button<ToggleButton>(name, parent, label);
			b.transform.localPosition = new Vector3(x, 480f, 0f);
			b.spriteState = new SpriteState { pressedSprite = Blank(name + "Pressed") };
			return b;
		}

		public static Canvas Page(string name, Transform parent) {
			return UI<Canvas>(name, parent);
		}

		public static GameObject Content(string name, Transform parent) {
			GameObject go = UI(name, parent);
			((RectTransform)go.transform).sizeDelta = new Vector2(600f, 800f);
			return go;
		}

		/// <summary>A world row: background (its height is the row height), rank, flag, photo, name, score, level.</summary>
		public static GameObject WorldRow() {
			return Prefab<UIRankingTable>("rankRow", (go, row) => {
				Transform t = go.transform;
				row._imageBackground = Image("imgRowBackground", t).gameObject;
				((RectTransform)row._imageBackground.transform).sizeDelta = new Vector2(600f, 100f);
				row._textRank = Text("textRowRank", t);
				row._imgCountry = Image("imgRowFlag", t).gameObject;
				row._imageUserProfileIcon = Image("imgRowPhoto", t).gameObject;
				row._imageUserProfileIconDefault = row._imageUserProfileIcon.GetComponent<Image>().sprite;
				row._textUserName = Text("textRowName", t);
				row._textScore = Text("textRowScore", t);
				row._textLevel = Text("textRowLevel", t);
			});
		}

		/// <summary>A friend row: background, photo, name, level, score.</summary>
		public static GameObject FriendRow() {
			return Prefab<UIFriendListRow>("friendRow", (go, row) => {
				Transform t = go.transform;
				row._imageBackground = Image("imgRowBackground", t).gameObject;
				((RectTransform)row._imageBackground.transform).sizeDelta = new Vector2(600f, 100f);
				row._imageUserProfileIcon = Image("imgRowPhoto", t).gameObject;
				row._userName = Text("textRowName", t);
				row._userLevel = Text("textRowLevel", t);
				row._userScore = Text("textRowScore", t);
			});
		}

		/// <summary>A match game row: the game's icon, both scores, the arrow to the next game.</summary>
		public static GameObject GameRow() {
			return Prefab<UIGameRowForMatch>("matchGameRow", (go, row) => {
				Transform t = go.transform;
				row._gameIcon = Image("imgGameIcon", t).gameObject;
				row._textPlayerScore = Text("textPlayerScore", t);
				row._textOpponentScore = Text("textOpponentScore", t);
				row._nextIcon = Image("imgNextIcon", t).gameObject;
			});
		}

		/// <summary>A profile: the loading spinner, photo, name, country and flag.</summary>
		public static GameObject Profile(string name, Transform parent, float x) {
			UIUserProfilePanel panel = UI<UIUserProfilePanel>(name, parent);
			Transform t = panel.transform;
			t.localPosition = new Vector3(x, 250f, 0f);
			panel._imageProgress = Image("imgProgress", t).gameObject;
			panel._imageProfile = Image("imgProfile", t).gameObject;
			panel._textUserName = Text("textProfileName", t);
			panel._textUserCountry = Text("textProfileCountry", t);
			panel._imageCountry = Image("imgProfileFlag", t).gameObject;
			return panel.gameObject;
		}
	}
}
