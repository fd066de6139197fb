/*
 * Shows a graph point's value and date labels. setValue restarts a count-up from zero that Update
 * advances each frame until it reaches the target; it then writes the exact value and stops. The
 * date label is rewritten every frame from _today.
 */
using UnityEngine;
using UnityEngine.UI;

public class JointPoint : MonoBehaviour {
	
	public GameObject _textValue;
	public GameObject _textToday;
	float _value;
	float _valueShown;
	bool _isRefrashOn;
	string _today = string.Empty;

	void Update () {
		if(_textValue != null && _isRefrashOn == true){
			if(_valueShown < _value){
				// Steps by a thirtieth of the target: 300 rises by 10 per frame and is done in
				// about 30 frames.
				_valueShown += _value / 30f;
				_textValue.GetComponent<Text>().text = string.Empty + _valueShown.ToString("n0");
			}else{
				_isRefrashOn = false;
				_textValue.GetComponent<Text>().text = string.Empty + _value.ToString("n0");
			}
		}
		if(_textToday != null){
			_textToday.GetComponent<Text>().text = string.Empty + _today;
		}
	}
	public void setValue(float VALUE){
		_value = VALUE;
		_valueShown = 0;
		_isRefrashOn = true;
		
	}
	public void setToday(string TODAY){
		_today = TODAY;
	}
	public void hideValue(){
		_textValue.SetActive(false);
		if(_textToday != null){
			_textToday.SetActive(false);
		}
	}
	public void showValue(){
		_textValue.SetActive(true);
		if(_textToday != null){
			_textToday.SetActive(true);
		}
	}

}
