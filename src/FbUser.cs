/// <summary>
/// A Facebook friend from the /me/friends reply, in GlobalSetting._fbFriendList.
/// </summary>
public class FbUser {
	public string Id = string.Empty;
	public string Name = string.Empty;
}
