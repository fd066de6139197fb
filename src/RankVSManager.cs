/*
 * Shows the versus-rank panel. OnEnable fills in victory points, the name with a fixed fallback,
 * and the photo. Update counts the shared GlobalSetting._rankRemainingTime down once per second
 * and redraws it as days and clock time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RankVSManager : MonoBehaviour {
	
	public Text _textRemainingTime;

	public GameObject _userPhoto;
	public Text _textUserName;

	public Text _textVictoryPointValue;


	float _time;
	
	void Update () {


		// remainingTime
		_time = _time + Time.deltaTime;
		// Once more than a second has built up, one second is taken off and the accumulator is
		// reset to zero, so the fractional remainder is dropped. The count stops at zero.
		if( _time > 1 && GlobalSetting._rankRemainingTime > 0 ){
			GlobalSetting._rankRemainingTime -= 1;
			_time = 0;
		}
		
		// For example, 90061 seconds displays as "01Days 01:01:01".
		TimeSpan t = TimeSpan.FromSeconds( GlobalSetting._rankRemainingTime);
		_textRemainingTime.text = string.Format("{0:D2}Days {1:D2}:{2:D2}:{3:D2}", 
		                                        t.Days, 			
		                                        t.Hours, 
		                                        t.Minutes, 
		                                        t.Seconds);

	}

	void OnEnable(){

		if( _textVictoryPointValue != null && GlobalSetting._configData != null ){

			_textVictoryPointValue.text = GlobalSetting._configData._victoryPoint +""; 


			if( !GlobalSetting._fbUserName.Equals(string.Empty)){
				_textUserName.text = GlobalSetting._fbUserName + "";
			}else{
				
				_textUserName.text = "Tortaro";
			}

			// Update writes its own format to this label on the next frame.
			System.DateTime date = System.DateTime.FromBinary( GlobalSetting._rankRemainingTime );
			_textRemainingTime.text = string.Empty + date.Day +" "+ date.Hour +":"+ date.Minute +":"+ date.Second;

			if( GlobalSetting._fbProfilePhoto != null ){
				_userPhoto.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
			}
		}
	}
}
