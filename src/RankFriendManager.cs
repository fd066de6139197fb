/*
 * Each time it is enabled, fills the player's own row in the friend ranking with the rank, the
 * Facebook name (or the saved unique ID when the name is empty) and the Facebook photo when one is
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankFriendManager : MonoBehaviour {

	public GameObject _userPhoto;
	public Text _textUserName;
	public Text _textUserRank;
	
    void OnEnable(){
		if(_textUserRank != null && GlobalSetting._configData != null) {
			_textUserRank.text = GlobalSetting._myFriendRank + "";
		}

		if( GlobalSetting._configData != null){
            if (!GlobalSetting._fbUserName.Equals(string.Empty)) {
                _textUserName.text = GlobalSetting._fbUserName + "";
            }
            else {
                _textUserName.text = GlobalSetting._configData._uniqId;
            }
        }
			
		if(GlobalSetting._fbProfilePhoto != null){
			_userPhoto.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
		}
    }
}
