/// <summary>
/// Names the market code sent with every request. The game is published on Google Play, market
/// code 20 (0x14), the value PlusConnector and MainManager set.
/// </summary>
public class MarketCodeToName {

	public string getMarketName (int MARKET_CODE) {
		switch (MARKET_CODE) {
			case 20:
				return "Google Play";
			default:
				return "";
		}
	}
}
