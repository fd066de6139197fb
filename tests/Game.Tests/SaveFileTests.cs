/*
 * Round-trips the config data through the save file and checks that the stored text does not hold
 * the saved number in plain form. It also checks that a garbage save file still lets scene 0 start
 * without an exception and with a new id.
 */
using System;
using System.IO;
using Xunit;

public class SaveFileTests : GameTest {
	[Fact]
	public void ConfigDataRoundTripsThroughTheEncryptedSaveFile() {
		GlobalSetting._configData = new ConfigData();
		GlobalSetting.initDairlyHistory();
		GlobalSetting._configData._neuronTotal = 1234;
		GlobalSetting._configData._gAccess[5] = GameDt.AccessType.UNLOCKED;
		// Index 2 of the daily history is the entry for two days ago, as the date check after
		// loading shows.
		GlobalSetting._configData._dairlyHistoryData[2]._valueMemory = 77.5f;
		GlobalSetting.saveConfigData();

		Assert.DoesNotContain("1234", File.ReadAllText(GlobalSetting._configSaveFile));
		GlobalSetting._configData = null;
		GlobalSetting.loadConfigData();

		ConfigData loaded = GlobalSetting._configData;
		Assert.Equal(1234, loaded._neuronTotal);
		Assert.Equal(GameDt.AccessType.UNLOCKED, loaded._gAccess[5]);
		Assert.Equal(30, loaded._dairlyHistoryData.Count);
		Assert.Equal(77.5f, loaded._dairlyHistoryData[2]._valueMemory);
		Assert.Equal(DateTime.Now.AddDays(-2).Date, loaded._dairlyHistoryData[2]._today.Date);
		Assert.True(loaded._isSoundOn);
	}

	[Fact]
	public void AnUnreadableSaveFileStartsAFreshGame() {
		File.WriteAllText(GlobalSetting._configSaveFile, "not a save file");
		Host.Start(log, 0);
		Host.Exec("wait 1");
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.NotEqual("", GlobalSetting._configData._uniqId);
	}
}
