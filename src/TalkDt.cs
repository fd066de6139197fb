using UnityEngine;

/// <summary>
/// One chat post as UITalkListRow shows it. UserName, when not empty, is shown instead of UserId;
/// a UserPhoto longer than one character is downloaded as the profile picture.
/// </summary>
public class TalkDt {
	public Sprite UserIcon;
	public string UserId = string.Empty;
	public string UserName = string.Empty;
	public string WriteDate = string.Empty;
	public string Content = string.Empty;
	public string UserPhoto = string.Empty;
}
