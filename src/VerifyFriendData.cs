/// <summary>
/// One entry of friend_list (VerifyFriendResult): a friend of the SNS list sent with
/// verifyFriends who is a registered player. Filled by JsonFx from the keys of the same name.
/// </summary>
public class VerifyFriendData
{
	public string uniqid = "";
	public string snsid = "";
}
