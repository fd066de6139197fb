/*
 * On each enable, fills the player's profile panel with the Facebook photo, clearing its loading
 * flag, and the Facebook name, falling back to a fixed name when the name is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class RankMatchManager : MonoBehaviour {

	private UIUserProfilePanel _playerProfilePanel;

	public GameObject _playerProfile;
	public GameObject _opponentProfile;
	
    void OnEnable(){
		_playerProfilePanel = _playerProfile.GetComponent<UIUserProfilePanel>();

		if(GlobalSetting._fbProfilePhoto != null){
			_playerProfilePanel.UserProfileImage = GlobalSetting._fbProfilePhoto;
			_playerProfilePanel.IsLoading = false;
		}
		if(!GlobalSetting._fbUserName.Equals(string.Empty)) {
			_playerProfilePanel.UserName = GlobalSetting._fbUserName + "";
		}else{
			_playerProfilePanel.UserName = "Tortaro";
		}   
	}
}
