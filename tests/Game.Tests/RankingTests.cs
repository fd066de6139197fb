using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using L = GlobalSetting.SceanLevel;

// The ranking panel of scene 1, reached as a player does (intro, start-up, main menu, Ranking tab):
// world and friend rankings, my rank, the VS (match) panel, and the four-game match.
public class RankingTests : GameTest {
	class Server : PlusDefine { public string Url { get { return SERVER_MOBILE_URL; } } }

	static Text TextOf(string path) { return GameObject.Find(path).GetComponent<Text>(); }
	static Sprite SpriteOf(GameObject go, string child) { return SceneKit.Child(go, child).GetComponent<Image>().sprite; }
	static GameObject[] Rows(string content) { return GameObject.Find(content).transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }
	static UIGameRowForMatch[] MatchRows() { return GameObject.Find("panMatch").GetComponentsInChildren<UIGameRowForMatch>(); }

	// Another player's score, as their game posts it.
	static void Post(string id, string name, string photo, string country, int point, int level) {
		PlusServer.Handle(new Server().Url + "postScore?uniqid=" + id + "&period=20&keyword=score_point&point=" + point + "&level=" + level
			+ "&name=" + name + "&photo_url=" + photo + "&country=" + country);
	}

	void SignIn() {
		string file = Path.Combine(dir, "account.json");
		File.WriteAllText(file, "{\"id\":\"fb42\",\"name\":\"Mina\",\"friends\":[{\"id\":\"fb7\",\"name\":\"Jun\"},{\"id\":\"fb8\",\"name\":\"Ara\"}]}");
		Environment.SetEnvironmentVariable(FB.AccountFileVariable, file);
	}

	// A returning player (id 777) starts the game; the intro hands over to the main menu.
	void Play(ConfigData config, Action others = null) {
		config._uniqId = "777";
		GlobalSetting._configData = config;
		GlobalSetting.saveConfigData();
		GlobalSetting._configData = null;
		Host.Start(log, 0);
		others?.Invoke();
		Host.Exec("wait 8");
		Assert.Equal(1, Engine.activeScene);
	}

	static void Until(Func<bool> done) {
		for (int i = 0; !done(); i++) {
			Assert.True(i < 300);
			Engine.Step(Host.FrameTime);
		}
	}

	// A round photo: the picture host's blank square, cut round by ImageDownloader.
	static void AssertRound(Sprite photo) {
		Texture2D tex = photo.texture;
		Assert.Equal(240, tex.width);
		Assert.Equal(0f, tex.GetPixel(0, 0).a);
		Assert.Equal(1f, tex.GetPixel(120, 120).a);
	}

	[Fact]
	public void WorldRankingFillsTheRowsMarksMineShowsRankChangesAndCountsDown() {
		Play(new ConfigData { _neuronTotal = 1500, _level = 2 }, () => {
			Post("2001", "Ara", "fb8", "kr", 5000, 7);
			Post("2002", "", "", "xx", 100, 1);
		});
		Host.Exec("click butMainRanking");
		Until(() => Rows("contentWorld").Length == 3);
		GameObject[] rows = Rows("contentWorld");
		Assert.NotEqual("5,000", TextOf("contentWorld/rankRow(Clone)/textRowScore").text);
		Host.Exec("wait 2");
		rows = Rows("contentWorld");
		Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.GetComponent<UIRankingTable>()._textRank.text));
		Assert.Equal(new[] { "Ara", "777", "2002" }, rows.Select(r => r.GetComponent<UIRankingTable>()._textUserName.text));
		Assert.Equal(new[] { "5,000", "1,500", "100" }, rows.Select(r => r.GetComponent<UIRankingTable>()._textScore.text));
		Assert.Equal("Level : 7", rows[0].GetComponent<UIRankingTable>()._textLevel.text);
		// The flag by the country code; a code without a flag keeps the row's own.
		Assert.Equal("kr", SpriteOf(rows[0], "imgRowFlag").name);
		Assert.Equal("imgRowFlag", SpriteOf(rows[2], "imgRowFlag").name);
		AssertRound(SpriteOf(rows[0], "imgRowPhoto"));
		Assert.Equal("imgRowPhoto", SpriteOf(rows[1], "imgRowPhoto").name);
		// My row is shaded, my rank shown.
		Assert.Equal(0.3f, SceneKit.Child(rows[1], "imgRowBackground").GetComponent<Image>().color.a, 3);
		Assert.Equal(1f, SceneKit.Child(rows[0], "imgRowBackground").GetComponent<Image>().color.a);
		Assert.Equal("2", TextOf("textWorldRankValue").text);
		Assert.Equal("777", TextOf("textWorldUserName").text);

		// The first rank stored opens nothing.
		Assert.Null(GameObject.Find("rankInfoBox(Clone)"));
		// Someone passes me: the list asked again shows the drop.
		Post("2003", "Bo", "", "jp", 9000, 9);
		Host.Exec("click butWorldBrainP");
		Host.Exec("wait 1");
		Assert.Equal("Rank decreased", TextOf("textInfoTitle").text);
		Assert.EndsWith("my rank decreased(+1)", TextOf("textInfoMessage").text);
		Assert.Equal("3", TextOf("textWorldRankValue").text);
		Assert.Equal(3, GlobalSetting._configData._neuronPointRank);
		Assert.Equal(4, Rows("contentWorld").Length);

		// The reset countdown: shown as hh:mm:ss under a day.
		GlobalSetting._rankRemainingTime = 3700;
		Host.Exec("wait 3");
		Assert.InRange(GlobalSetting._rankRemainingTime, 3697, 3698);
		double shown = TimeSpan.Parse(TextOf("textWorldRemainingTime").text).TotalSeconds;
		Assert.Equal(GlobalSetting._rankRemainingTime, shown);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FriendRankingHasARowPerFacebookFriendOnlyWhenSignedIn(bool signedIn) {
		if (signedIn) SignIn();
		Play(new ConfigData());
		Host.Exec("click butMainRanking");
		Host.Exec("click butRankMainFriend");
		Host.Exec("wait 1");
		GameObject[] rows = Rows("contentFriend");
		if (signedIn) {
			Assert.Equal(new[] { "Jun", "Ara" }, rows.Select(r => r.GetComponent<UIFriendListRow>()._userName.text));
			foreach (GameObject row in rows) AssertRound(SpriteOf(row, "imgRowPhoto"));
			Assert.Equal("Mina", TextOf("textFriendUserName").text);
			Assert.Same(GlobalSetting._fbProfilePhoto, GameObject.Find("imgFriendUserPhoto").GetComponent<Image>().sprite);
		} else {
			Assert.Empty(rows);
			Assert.Equal("777", TextOf("textFriendUserName").text);
		}
		Host.Exec("click butRankInviteFacebook");
		Host.Exec("click butRankInviteGooglePlus");
		Assert.Equal("Google+ does not support yet.", GameObject.Find("Ranking/Toast(Clone)").GetComponent<ToastManager>()._textMessage.text);
		Host.Exec("wait 3");
		Assert.Null(GameObject.Find("Toast(Clone)"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void MyRankCountsUpThePointsAndTheVSPanelShowsMeAndTheCountdown() {
		SignIn();
		Play(new ConfigData { _level = 2, _brainPoint = 12345, _neuronTotal = 1500, _victoryPoint = 7 });
		Host.Exec("click butMainRanking");
		Host.Exec("click butRankMainMe");
		Assert.NotEqual("12,345", TextOf("textMeBrainPoint").text);
		Host.Exec("wait 1");
		Assert.Equal("12,345", TextOf("textMeBrainPoint").text);
		Assert.Equal("1,500", TextOf("textMeNeuronPoint").text);
		Assert.Equal("2", TextOf("textMeUserLevel").text);
		Assert.Equal("15,000", TextOf("textMeNextLevelUp").text);
		Assert.Equal("Mina", TextOf("textMeUserName").text);
		Assert.Same(GlobalSetting._fbProfilePhoto, GameObject.Find("imgMeUserPhoto").GetComponent<Image>().sprite);

		Host.Exec("click butRankMeMatch");
		Assert.Equal("7", TextOf("textVSVictoryPoint").text);
		Assert.Equal("Mina", TextOf("panMatchPlayer/textProfileName").text);
		Assert.Same(GlobalSetting._fbProfilePhoto, GameObject.Find("panMatchPlayer/imgProfile").GetComponent<Image>().sprite);
		long before = GlobalSetting._rankRemainingTime;
		Host.Exec("wait 3");
		Assert.True(GlobalSetting._rankRemainingTime < before - 1);
		TimeSpan t = TimeSpan.FromSeconds(GlobalSetting._rankRemainingTime);
		Assert.Equal(string.Format("{0:D2}Days {1:D2}:{2:D2}:{3:D2}", t.Days, t.Hours, t.Minutes, t.Seconds), TextOf("textVSRemainingTime").text);
		// Back closes the panel and its rows, and shows my rank again.
		Host.Exec("click butMatchBack");
		Host.Exec("wait 0.1");
		Assert.Null(GameObject.Find("panMatch"));
		Assert.Null(SceneKit.Child(GameObject.Find("Ranking"), "matchGameRow(Clone)"));
		Assert.NotNull(GameObject.Find("canvasMe"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void RowFilledWithFourStringsKeepsItsScore() {
		Play(new ConfigData());
		Host.Exec("click butMainRanking");
		UIRankingTable row = GameObject.Instantiate(GameObject.Find("Ranking").GetComponent<RankingManager>()._RankingTableRow).GetComponent<UIRankingTable>();
		row.setRowData("1", "Ara", "5,000", "Level : 7");
		Host.Exec("wait 1");
		Assert.Equal("5,000", row._textScore.text);
	}

	// What a finished mini game does in a match: the result records the score (setGameScore) and
	// its close goes back to MAIN.
	static void FinishGame(L game, int score) {
		Host.Exec("wait 1");
		Assert.Equal((int)game, Engine.activeScene);
		GlobalSetting.setGameScore(game, score, 3);
		SceneManager.LoadScene((int)L.MAIN);
		Host.Exec("wait 1");
		Assert.Equal(1, Engine.activeScene);
		Assert.NotNull(GameObject.Find("canvasRanking"));
	}

	static void OpenMatch() {
		Host.Exec("click butRankMainMe");
		Host.Exec("click butRankMeMatch");
		Host.Exec("wait 1");
	}

	[Fact]
	public void MatchPlaysFourGamesRecordsEachScoreAndEnds() {
		Play(new ConfigData());
		Host.Exec("click butMainRanking");
		OpenMatch();
		UIGameRowForMatch[] rows = MatchRows();
		Assert.Equal(4, rows.Length);
		Assert.Equal(Enumerable.Range(4, 4).Select(i => ((GameDt)GlobalSetting._miniGameBuffer[i]).Icon), rows.Select(r => r._gameIcon.GetComponent<Image>().sprite));
		Assert.All(rows, r => Assert.Equal("0", r._textPlayerScore.text));
		Assert.Equal(new[] { true, true, true, false }, rows.Select(r => r._nextIcon.activeSelf));
		Assert.Equal("도전 상대를 기다리는 중입니다.", TextOf("butMatchAttackText").text);
		// The first attack ends the wait for an opponent, the second starts the first game.
		Host.Exec("click butMatchAttack");
		Assert.Equal("도전하기", TextOf("butMatchAttackText").text);
		Assert.Equal(1, Engine.activeScene);
		Host.Exec("wait 1");
		Assert.Equal(4, MatchRows().Length);
		Host.Exec("click butMatchAttack");
		Assert.Equal(GlobalDefine.GameMode.MATCH_ATTACK, GlobalSetting.CurrentGameMode);
		FinishGame(L.G05, 120);

		// Back on the ranking panel: the score is in its row; the match result's play button goes on.
		OpenMatch();
		Assert.Equal(new[] { "120", "0", "0", "0" }, MatchRows().Select(r => r._textPlayerScore.text));
		Assert.Equal("다음 게임 시작하기", TextOf("butMatchAttackText").text);
		Host.Exec("click butMatchPlay");
		FinishGame(L.G06, 80);
		// Its countdown goes on by itself.
		Host.Exec("wait 99");
		FinishGame(L.G07, 60);
		// So does the attack button.
		OpenMatch();
		Host.Exec("click butMatchAttack");
		FinishGame(L.G08, 40);

		// All four played: the match result closes, the match panel hands the result in.
		Host.Exec("click butMatchPlay");
		Host.Exec("wait 1");
		Assert.Equal(1, Engine.activeScene);
		Assert.Null(GameObject.Find("MatchResult"));
		OpenMatch();
		Assert.Equal(new[] { "120", "80", "60", "40" }, MatchRows().Select(r => r._textPlayerScore.text));
		Assert.Equal("결과가 전달 되었습니다.", TextOf("butMatchAttackText").text);
		Host.Exec("click butMatchAttack");
		Assert.Equal(GlobalDefine.GameMode.NONE, GlobalSetting.CurrentGameMode);
		Assert.Null(GameObject.Find("panMatch"));
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
