/*
 * Shows the world-rank panel on enable: the stored world rank, the player's name with the unique
 * id as fallback, and the profile photo. Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RankWorldManager : MonoBehaviour {

	public GameObject _userPhoto;
	public Text _textUserName;
	public Text _textRankValue;
	public Text _remaineTimeLabel;
	public Text _remaineTimer;

	void Update () {
		
	}


	void OnEnable(){
		
		if( _textRankValue != null && GlobalSetting._configData != null ){
			
			_textRankValue.text = GlobalSetting._myWorldRank +""; 
		}
		if( GlobalSetting._configData != null ){
			if( !GlobalSetting._fbUserName.Equals(string.Empty)){
				_textUserName.text = GlobalSetting._fbUserName + "";
			}else{
				
				_textUserName.text = GlobalSetting._configData._uniqId;
			}
		}

		// profile photo load
		if(GlobalSetting._fbProfilePhoto != null){
			_userPhoto.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
		}
    }
}
