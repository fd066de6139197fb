/*
 * Shows the player's own rank panel. On enable it copies the level, name, photo and next level-up
 * points from GlobalSetting, and stores the brain and neuron point totals as targets. Each frame,
 * Update raises the displayed counters toward those targets, so the numbers count up instead of
 * jumping.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RankMeManager : MonoBehaviour {
	public GameObject _userPhoto;
	public Text _textUserName;
	public Text _textUserLevel;
	public Text _textUserBrainPoint;
	public Text _textUserNeuronPoint;
	public Text _textUserLeague;
	public Text _textRemainingTime;
	public Text _textNextLevelUpValue;

	/// <summary>
	/// These are the targets set in OnEnable. The _current fields hold what is shown and are never
	/// reset, so re-enabling counts up from the last shown value.
	/// </summary>
	int _BPoint;
	int _currentBPoint;
	int _NPoint;
	int _currentNPoint;

	void Update () {
	
		if( _currentBPoint < _BPoint ){
			
			// Adds the largest power of ten strictly below the gap. For a gap of 12345 the steps
			// are +10000, +1000, +1000, +100 and so on, and a gap of exactly 100000 adds 10000.
			// Counters only rise, so a lower target leaves the display unchanged.
			if( (_BPoint - _currentBPoint) > 100000 )
				_currentBPoint += 100000;
			else if( (_BPoint - _currentBPoint) > 10000 )
				_currentBPoint += 10000;
			else if( (_BPoint - _currentBPoint) > 1000 )
				_currentBPoint += 1000;
			else if( (_BPoint - _currentBPoint) > 100 )
				_currentBPoint += 100;
			else if( (_BPoint - _currentBPoint) > 10 )
				_currentBPoint += 10;
			else
				_currentBPoint++;
		}
		_textUserBrainPoint.text = string.Empty + _currentBPoint.ToString("#,0");
		
		if( _currentNPoint < _NPoint ){
			
			if( (_NPoint - _currentNPoint) > 100000 )
				_currentNPoint += 100000;
			else if( (_NPoint - _currentNPoint) > 10000 )
				_currentNPoint += 10000;
			else if( (_NPoint - _currentNPoint) > 1000 )
				_currentNPoint += 1000;
			else if( (_NPoint - _currentNPoint) > 100 )
				_currentNPoint += 100;
			else if( (_NPoint - _currentNPoint) > 10 )
				_currentNPoint += 10;
			else
				_currentNPoint++;
		}
		_textUserNeuronPoint.text = string.Empty + _currentNPoint.ToString("#,0");
	}
	
	void OnEnable(){
		
		if( _textUserBrainPoint != null && GlobalSetting._configData != null ){
			
			_textUserLevel.text = GlobalSetting._configData._level +""; 
			_BPoint = (int)GlobalSetting._configData._brainPoint;
			_NPoint = GlobalSetting._configData._neuronTotal;

			_textNextLevelUpValue.text = GlobalSetting.getNextLevelUPPoint().ToString("#,#");

			// Uses the unique id as the name when _fbUserName is empty.
			if( !GlobalSetting._fbUserName.Equals(string.Empty)){
				_textUserName.text = GlobalSetting._fbUserName + "";
			}else{

				_textUserName.text = GlobalSetting._configData._uniqId;
			}

			// profile photo load
			if(GlobalSetting._fbProfilePhoto != null){
				_userPhoto.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
			}
		}
	}
}
