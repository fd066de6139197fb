using UnityEngine;
using UnityEngine.UI;
using System;
public class RankMatchManager : MonoBehaviour {

	private UIUserProfilePanel _userP;

	public GameObject _playerProfile;
	public GameObject _opponentProfile;
	
    /// <summary>
    /// Fills the player profile each time the panel is shown, with a fixed name when there is no
    /// Facebook name.
    /// </summary>
    void OnEnable(){
		_userP = _playerProfile.GetComponent<UIUserProfilePanel>();

		if(GlobalSetting._fbProfilePhoto != null){
			_userP.UserProfileImage = GlobalSetting._fbProfilePhoto;
			_userP.IsLoading = false;
		}
		if(!GlobalSetting._fbUserName.Equals(string.Empty)) {
			_userP.UserName = GlobalSetting._fbUserName + "";
		}else{
			_userP.UserName = "Tortaro";
		}   
	}
}
