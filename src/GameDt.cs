using UnityEngine;

/// <summary>
/// One mini game as the menus show it: GlobalSetting.getGameData fills it from the saved progress,
/// StatisticsManager builds the training list with it. SceanNumber is the scene's build index.
/// </summary>
public class GameDt : ScriptableObject {
	/// <summary>
	/// Saved per game in ConfigData._gAccess by its value, so LOCKED must stay 0 (the value of a new
	/// save file).
	/// </summary>
	public enum AccessType {
		LOCKED = 0,
		UNLOCKED
	}

	public GlobalSetting.SceanLevel SceanLevel;
	public int SceanNumber;
	public string GameName = string.Empty;
	public int GameLevel;
	public int GameExpLevel;
	public int Score;
	public int GameExpScore;
	public int GameExpMaxScore;
	public float _levelUpGauge;
	public Sprite Icon;
	public AccessType Access = AccessType.LOCKED;
	public GlobalDefine.Category Category;
	public int GameId;
}
