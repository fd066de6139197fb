/*
 * Shows progress as done/max text and passes the ratio to a circular gauge. For example, 3 of 10
 * gives "3/10" and a target of 0.3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTraining : MonoBehaviour {

	public Text _textLabel;
	public Text _textValue;
	public GameObject _butGauge;

	public void SetValue(int MAX, int TRAING)
	{
		_textValue.text = TRAING+"/"+MAX;
		_butGauge.GetComponent<ButtonGaugeCircular>().fillAmountFornormal = (float)TRAING / (float)MAX;
	}
}
