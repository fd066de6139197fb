/// <summary>
/// The player's score for one finished game of a match, in GlobalSetting._miniGameBufferForMatchDone.
/// </summary>
public class MatchDt {
	public int GameId;
	public int PlayerScore;
}
