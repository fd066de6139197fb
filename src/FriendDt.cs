using UnityEngine;

/// <summary>
/// One friend as UIFriendListRow shows it. A UserPhoto longer than one character is downloaded as
/// the profile picture.
/// </summary>
public class FriendDt {
	public Sprite Icon;
	public string Id = string.Empty;
	public int Level;
	public int Score;
	public string UserPhoto = string.Empty;
}
