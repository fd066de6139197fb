/// <summary>
/// The player's identity on the game server, shared by every PlusConnector (PlusConnector.Instance
/// binds m_UserData to Instance). The uniqid is sent with every request.
/// </summary>
public class UserData {

	private static UserData current = null;

	public string m_UniqID = "";
	public string m_UserID = "";
	public string m_Email = "";

	/// <summary>
	/// 싱글톤 인스턴스
	/// </summary>
	public static UserData Instance {
		get {
			if (current == null) {
				current = new UserData();
			}
			return current;
		}
	}
}
