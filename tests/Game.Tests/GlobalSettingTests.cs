/*
 * Checks GlobalSetting's bookkeeping directly, without a scene. Each test starts from a fresh
 * ConfigData and daily history, plays rounds through setGameScore in a chosen mode, and reads the
 * results from GlobalSetting._configData and the event list. Train sets TRAINING before every
 * round, because setGameScore behaves differently in MEASURE and a measure ends with the mode at
 * NONE. Calls to loadConfigData after a change show that the values were saved and survive a
 * reload.
 */
using System;
using System.Linq;
using Xunit;
using L = GlobalSetting.SceanLevel;

// The rules in GlobalSetting the statistics and status panels rest on: a finished round in training
// and in the measure, the level and neuron rules, ranks, hearts and the daily history.
public class GlobalSettingTests : GameTest {
	static ConfigData C { get { return GlobalSetting._configData; } }
	static string[] Events { get { return GlobalSetting._eventList.Cast<EventDt>().Select(e => e._message).ToArray(); } }
	static string[] LevelUps { get { return Events.Where(m => m.Contains("levelup")).ToArray(); } }

	public GlobalSettingTests() {
		// GlobalSetting keeps its state in static fields, so every test replaces the config and
		// rebuilds the 30-day history instead of carrying values over from another test.
		GlobalSetting._configData = new ConfigData();
		GlobalSetting.initDairlyHistory();
	}

	static void Train(L game, int score, int neurons = 0) {
		GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.TRAINING;
		GlobalSetting.setGameScore(game, score, neurons);
	}

	// The category total, today's history and the play count a category keeps.
	static float[] Category(GlobalDefine.Category cat) {
		DairlyHistoryData d = C._dairlyHistoryData[0];
		switch (cat) {
			case GlobalDefine.Category.MEMORY: return new[] { C._memory, d._valueMemory, C._memoryPlayCount };
			case GlobalDefine.Category.OBSERVATION: return new[] { C._observation, d._valueObservation, C._observationPlayCount };
			case GlobalDefine.Category.CALCULATION: return new[] { C._calcuation, d._valueCalculation, C._calcuationPlayCount };
			default: return new[] { C._consentration, d._valueConsentration, C._consentrationPlayCount };
		}
	}

	[Theory]
	[InlineData(L.G01, GlobalDefine.Category.CONSENTRATION)] [InlineData(L.G02, GlobalDefine.Category.CALCULATION)]
	[InlineData(L.G03, GlobalDefine.Category.MEMORY)] [InlineData(L.G04, GlobalDefine.Category.OBSERVATION)]
	[InlineData(L.G05, GlobalDefine.Category.MEMORY)] [InlineData(L.G06, GlobalDefine.Category.CALCULATION)]
	[InlineData(L.G07, GlobalDefine.Category.OBSERVATION)] [InlineData(L.G08, GlobalDefine.Category.CONSENTRATION)]
	[InlineData(L.G09, GlobalDefine.Category.MEMORY)] [InlineData(L.G10, GlobalDefine.Category.CONSENTRATION)]
	[InlineData(L.G11, GlobalDefine.Category.CALCULATION)] [InlineData(L.G12, GlobalDefine.Category.OBSERVATION)]
	[InlineData(L.G13, GlobalDefine.Category.OBSERVATION)] [InlineData(L.G14, GlobalDefine.Category.OBSERVATION)]
	[InlineData(L.G15, GlobalDefine.Category.MEMORY)]
	public void TrainingRoundFeedsTheGameItsCategoryTodayAndTheBrainPoints(L game, GlobalDefine.Category cat) {
		// The gain time is set five hours back so the check below can tell that the round with
		// neurons moved it to now.
		long old = C._lastTimeNeuronGained = DateTime.Now.AddHours(-5).Ticks;
		Train(game, 40, 3);
		Train(game, 25);
		Assert.Equal(40, C._gHiScore[(int)game]);   // the high score only rises
		Assert.Equal(65, C._gScore[(int)game]);
		Assert.Equal(3, C._neuronTotal);
		Assert.True(C._lastTimeNeuronGained > old);
		Assert.Equal(new[] { "\nYou have gained neurons" }, Events);   // none for a round without neurons
		Assert.Equal(3, ((EventDt)GlobalSetting._eventList[0])._value);
		// Both rounds add up: 40 + 25 = 65 in the category total and in today's entry, with two
		// plays counted.
		Assert.Equal(new[] { 65f, 65f, 2f }, Category(cat));
		foreach (GlobalDefine.Category other in Enum.GetValues(typeof(GlobalDefine.Category)))
			if (other != cat) Assert.Equal(new[] { 0f, 0f, 0f }, Category(other));
		Assert.Equal(2, C._trainingCount);
		Assert.Equal(65f, C._brainPoint);
		GlobalSetting.loadConfigData();
		Assert.Equal(65, C._gScore[(int)game]);
		Assert.Equal(65f, C._brainPoint);
	}

	[Fact]
	public void ExperienceLevelRisesOncePerRoundAndStepsTheDifficultyUpLeavingLevelsThreeAndSix() {
		Train(L.G02, 499);
		Assert.Equal(1, C._gExpLevel[(int)L.G02]);
		Assert.Empty(LevelUps);
		Train(L.G02, 20000);   // far past several thresholds: one level
		Assert.Equal(2, C._gExpLevel[(int)L.G02]);
		// Reaching level 2 leaves the difficulty _gLevel at 0. Only leaving levels 3 and 6 raises
		// it, as the three cases below show.
		Assert.Equal(0, C._gLevel[(int)L.G02]);
		Assert.Equal("\n\n'Calculation King' game levelup. Next level up is 1000 Point.\n", LevelUps[0]);

		C._gExpLevel[(int)L.G03] = 3; C._gScore[(int)L.G03] = 1000;
		Train(L.G03, 1000);
		C._gExpLevel[(int)L.G04] = 6; C._gScore[(int)L.G04] = 5000;
		Train(L.G04, 2000);
		C._gExpLevel[(int)L.G05] = 5; C._gScore[(int)L.G05] = 3500;
		Train(L.G05, 1500);
		// Indexes 4, 5 and 6 are G03, G04 and G05. G03 climbs from 3 to 4 at 2000 points with
		// difficulty 2, G04 climbs from 6 to 7 at 7000 with difficulty 3, and G05 climbs from 5 to
		// 6 at 5000 with difficulty still 0.
		Assert.Equal(new[] { 4, 2, 7, 3, 6, 0 }, new[] { C._gExpLevel[4], C._gLevel[4], C._gExpLevel[5], C._gLevel[5], C._gExpLevel[6], C._gLevel[6] });
		Assert.Equal("\n\n'Make a pair' game levelup. Next level up is 3500 Point.\nLevel of difficulty increased", LevelUps[1]);
		Assert.EndsWith("Next level up is 9500 Point.\nLevel of difficulty increased", LevelUps[2]);
		Assert.EndsWith("Next level up is 7000 Point.\n", LevelUps[3]);
	}

	[Fact]
	public void ExperienceLevelStopsAtEightWhereTheTableEnds() {
		C._gExpLevel[(int)L.G06] = 8; C._gScore[(int)L.G06] = 12000;
		// At level 8 there is no next threshold, so the level and the event list stay as they
		// were, while the 600 points still add to the saved score.
		Train(L.G06, 600);
		Assert.Equal(8, C._gExpLevel[(int)L.G06]);
		Assert.Empty(LevelUps);
		GlobalSetting.loadConfigData();
		Assert.Equal(12600, C._gScore[(int)L.G06]);
	}

	// Plays a scoreless round of G01 (which touches none of the conditions) and says whether the game got unlocked.
	static bool UnlockedAfterARound(L target) {
		GlobalSetting._eventList.Clear();
		Train(L.G01, 0);
		return GlobalSetting.getGameAccessable(target) == GameDt.AccessType.UNLOCKED;
	}

	static void Opens(L target) {
		Assert.True(UnlockedAfterARound(target));
		Assert.Equal(new[] { "'" + GlobalSetting.GameName[(int)target] + "' has unlocked." }, Events);
		UnlockedAfterARound(target);
		Assert.Empty(Events);   // once open, no second notice
	}

	[Theory]
	[InlineData(L.G05, L.G03)] [InlineData(L.G06, L.G02)] [InlineData(L.G07, L.G04)] [InlineData(L.G08, L.G01)]
	public void GameOpensAtLevelTwoWithAHighScoreAboveThirtyInTheGameItsConditionNames(L target, L game) {
		Assert.Contains("'" + GlobalSetting.GameName[(int)game] + "' Level 2 and hi-score 30", GlobalSetting.getGameUnlockCondition(target));
		// Level 1 with a high score of 31 fails, and level 2 with 20 fails. Only level 2 with 31
		// opens the game.
		C._gExpLevel[(int)game] = 1; C._gHiScore[(int)game] = 31;
		Assert.False(UnlockedAfterARound(target));
		C._gExpLevel[(int)game] = 2; C._gHiScore[(int)game] = 20;
		Assert.False(UnlockedAfterARound(target));
		C._gHiScore[(int)game] = 31;
		Opens(target);
	}

	[Theory]
	[InlineData(L.G09, L.G05, 3, L.G03, 4)] [InlineData(L.G10, L.G08, 3, L.G01, 4)] [InlineData(L.G11, L.G06, 3, L.G02, 4)]
	[InlineData(L.G12, L.G07, 3, L.G04, 4)] [InlineData(L.G13, L.G12, 3, L.G07, 4)] [InlineData(L.G14, L.G13, 3, L.G12, 4)]
	[InlineData(L.G15, L.G09, 2, L.G05, 5)]
	public void GameOpensWhenBothGamesItsConditionNamesReachTheirLevels(L target, L a, int la, L b, int lb) {
		Assert.Contains("'" + GlobalSetting.GameName[(int)a] + "' Level " + la + " and '" + GlobalSetting.GameName[(int)b] + "' Level " + lb, GlobalSetting.getGameUnlockCondition(target));
		// Each game is set one level short in turn while the other meets its level. Both must hold
		// before the game opens.
		C._gExpLevel[(int)a] = la - 1; C._gExpLevel[(int)b] = lb;
		Assert.False(UnlockedAfterARound(target));
		C._gExpLevel[(int)a] = la; C._gExpLevel[(int)b] = lb - 1;
		Assert.False(UnlockedAfterARound(target));
		C._gExpLevel[(int)b] = lb;
		Opens(target);
	}

	[Fact]
	public void MeasureAveragesItsFourScoresIntoTodayAndResetsTheTrainingCount() {
		C._trainingCount = 16;
		GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.MEASURE;
		// Four entries are queued, and each setGameScore in MEASURE removes the first one: 3 goes,
		// leaving 4, 5, 6.
		GlobalSetting._miniGameBufferForMasure.AddRange(new object[] { 3, 4, 5, 6 });
		GlobalSetting.setGameScore(L.G02, 10);
		Assert.Equal(new object[] { 4, 5, 6 }, GlobalSetting._miniGameBufferForMasure.ToArray());
		GlobalSetting.setGameScore(L.G03, 20);
		GlobalSetting.setGameScore(L.G04, 30);
		Assert.Equal(0f, C._dairlyHistoryData[0]._valueTotal);
		Assert.Equal(GlobalDefine.GameMode.MEASURE, GlobalSetting.CurrentGameMode);
		GlobalSetting.setGameScore(L.G05, 41);
		Assert.Equal(25f, C._dairlyHistoryData[0]._valueTotal);   // 101 / 4, whole points
		Assert.Equal(0, C._trainingCount);
		// The fourth score ends the measure: the training count is reset and the mode goes back to
		// NONE, so the next round needs its mode set again.
		Assert.Equal(GlobalDefine.GameMode.NONE, GlobalSetting.CurrentGameMode);
		Assert.Equal(0, C._gHiScore[(int)L.G02] + C._gScore[(int)L.G05]);
		Assert.Equal(0f, C._brainPoint + C._calcuation);

		// A second measure averages its own four scores only.
		GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.MEASURE;
		GlobalSetting._miniGameBufferForMasure.AddRange(new object[] { 7, 8, 9, 10 });
		foreach (L g in new[] { L.G06, L.G07, L.G08, L.G09 }) GlobalSetting.setGameScore(g, 100);
		// Four scores of 100 average to 100, so nothing of the first measure's 101 is mixed in.
		Assert.Equal(100f, C._dairlyHistoryData[0]._valueTotal);
	}

	[Fact]
	public void LevelUpNeedsMoreThanTheNextLevelsPointsAndClimbsOneLevelPerCall() {
		C._brainPoint = 5000;
		// LevelUp returns 0 while the points do not pass the next level's threshold. With enough
		// points it returns the new level.
		Assert.Equal(0, GlobalSetting.LevelUp());
		C._brainPoint = 10001;
		Assert.Equal(2, GlobalSetting.LevelUp());
		C._brainPoint = 200000;
		// 200000 points pass several thresholds, yet each call climbs only one level: first 3,
		// then 4.
		Assert.Equal(3, GlobalSetting.LevelUp());
		Assert.Equal(4, GlobalSetting.LevelUp());
		Assert.Equal(50000, GlobalSetting.getNextLevelUPPoint());
	}

	[Fact]
	public void NeuronsExpireOnePerWholeHourDownToZero() {
		C._neuronTotal = 10;
		C._lastTimeNeuronGained = DateTime.Now.AddMinutes(-59).Ticks;
		// 59 minutes is less than a whole hour, so nothing expires.
		Assert.Equal(0, GlobalSetting.getExpiredNeuron());
		C._lastTimeNeuronGained = DateTime.Now.AddMinutes(-170).Ticks;
		// 170 minutes is 2 hours 50 minutes. Two neurons expire, 10 becomes 8, and the return
		// value is the count as a negative number.
		Assert.Equal(-2, GlobalSetting.getExpiredNeuron());
		Assert.Equal(8, C._neuronTotal);
		Assert.Equal(0, GlobalSetting.getExpiredNeuron());   // the clock restarted now: the 50 minutes are gone
		C._lastTimeNeuronGained = DateTime.Now.AddHours(-9.5).Ticks;
		// 9.5 hours gives -9 even though only 8 neurons remain, and the total stops at 0.
		Assert.Equal(-9, GlobalSetting.getExpiredNeuron());
		Assert.Equal(0, C._neuronTotal);
	}

	[Fact]
	public void RanksAreStoredFirstThenReportTheirChange() {
		Assert.Equal(new[] { 0, 3, 3, 0 }, new[] { 10, 7, 10, 10 }.Select(GlobalSetting.setBrainPointRank));
		Assert.Equal(10, GlobalSetting.getBrainPointRank());
		// For neuron ranks the change is the new rank minus the old: 10 to 7 gives -3, 7 to 10
		// gives 3, and 10 to 10 gives 0.
		Assert.Equal(new[] { 0, -3, 3, 0 }, new[] { 10, 7, 10, 10 }.Select(GlobalSetting.setNeuronPointRank));
		Assert.Equal(10, GlobalSetting.getNeuronPointRank());
	}

	[Fact]
	public void HeartsAreUsedGainedAndRefilledEveryFifteenMinutes() {
		for (int i = 0; i < 5; i++) { Assert.True(GlobalSetting.canIPlay()); GlobalSetting.useHeart(); }
		Assert.False(GlobalSetting.canIPlay());
		GlobalSetting.loadConfigData();
		Assert.Equal(0, GlobalSetting.getUserHeart());
		Assert.False(GlobalSetting.isHeartUIUpdated());
		long old = C._lastTimeHeartGained = DateTime.Now.AddMinutes(-5).Ticks;
		GlobalSetting.gainHeartInShop();   // keeps the refill clock
		Assert.Equal(old, C._lastTimeHeartGained);
		// isHeartUIUpdated is true once after a gain and false on the next call.
		Assert.True(GlobalSetting.isHeartUIUpdated());
		Assert.False(GlobalSetting.isHeartUIUpdated());
		GlobalSetting.gainHeart();   // restarts it
		Assert.True(C._lastTimeHeartGained > old);
		Assert.True(GlobalSetting.isHeartUIUpdated());
		// One heart from the shop and one from gainHeart take the count from 0 to 2.
		Assert.Equal(2, GlobalSetting.getUserHeart());

		C._lastTimeHeartGained = DateTime.Now.AddSeconds(-200).Ticks;
		// 15 minutes is 900 seconds. A little over 200 seconds have passed by the call, leaving
		// just under 700, which shows as 11:39 rather than 11:40.
		Assert.Equal("+11:39", GlobalSetting.getRemainTimeForRefillHeartString());
		C._lastTimeHeartGained = DateTime.Now.AddMinutes(-16).Ticks;
		// Sixteen minutes covers one refill: the string is empty, hearts go from 2 to 3, and the
		// clock restarts, so the next wait starts at 14 minutes.
		Assert.Equal("", GlobalSetting.getRemainTimeForRefillHeartString());
		Assert.Equal(3, GlobalSetting.getUserHeart());
		Assert.StartsWith("+14:", GlobalSetting.getRemainTimeForRefillHeartString());
		C._heartCount = 6;   // above the most: the clock is held at now
		C._lastTimeHeartGained = DateTime.Now.AddMinutes(-16).Ticks;
		Assert.Equal("", GlobalSetting.getRemainTimeForRefillHeartString());
		Assert.Equal(6, GlobalSetting.getUserHeart());
		Assert.True(DateTime.Now.Ticks - C._lastTimeHeartGained < TimeSpan.TicksPerMinute);
	}

	[Fact]
	public void DailyHistoryFillsTheMissedDaysKeepsThirtyAndGivesAWeekPerCategory() {
		for (int i = 0; i < 30; i++) {
			// Every stored day is moved two days into the past and given memory value i, so index
			// 0 holds 0 and index 29 holds 29.
			C._dairlyHistoryData[i]._today = C._dairlyHistoryData[i]._today.AddDays(-2);
			C._dairlyHistoryData[i]._valueMemory = i;
		}
		DateTime last = C._dairlyHistoryData[0]._today;
		GlobalSetting.initDairlyHistory();   // keeps what is there
		Assert.Equal(last, GlobalSetting.getDailyHistoryData()[2]._today);
		Assert.Equal(30, C._dairlyHistoryData.Count);
		// One new day is added in front for each missed day, and the two oldest drop off to keep
		// 30. The old index 0 is now index 2, and index 29 holds the old 27.
		Assert.Equal(new[] { last.AddDays(2), last.AddDays(1) }, C._dairlyHistoryData.Take(2).Select(d => d._today));
		Assert.Equal(27f, C._dairlyHistoryData[29]._valueMemory);
		// The week is the seven newest entries, oldest first. The two new days hold 0, then old
		// days 0 to 4 follow, which reverses to 4, 3, 2, 1, 0, 0, 0.
		Assert.Equal(new[] { 4, 3, 2, 1, 0, 0, 0 }, GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.MEMORY));
		Assert.Equal(new int[7], GlobalSetting.getDairlyHistoryOfCategory(GlobalDefine.Category.OBSERVATION));
	}
}
