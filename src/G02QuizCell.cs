/*
 * One operand cell of a quiz block. SetValue sets its text and shows the Image background only for
 * BLOCK. Update widens the cell to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class G02QuizCell : MonoBehaviour {
	public enum QUIZBLOCK_TYPE {
		NONE = -1,
		NORMAL,
		BLOCK
	}

	public Text _text;
	public QUIZBLOCK_TYPE _type = QUIZBLOCK_TYPE.NONE;

	void Update() {
		if (_text.text.Length > 0) {
			// Width is 60 plus 30 per extra character, so "123" gives 120 by 64; empty text keeps
			// 60.
			GetComponent<RectTransform>().sizeDelta = new Vector2(60 + 30 * (_text.text.Length - 1), 64);
		} else {
			GetComponent<RectTransform>().sizeDelta = new Vector2(60, 64);
		}
	}

	public void SetType(QUIZBLOCK_TYPE type) {
		switch (type) {
			case QUIZBLOCK_TYPE.NORMAL : 
				GetComponent<Image>().enabled = false;
				break;

			case QUIZBLOCK_TYPE.BLOCK :
				GetComponent<Image>().enabled = true;
				break;

			case QUIZBLOCK_TYPE.NONE :
				GetComponent<Image>().enabled = false;
				break;
		}
	}

	public void SetValue (string strVal , QUIZBLOCK_TYPE type = QUIZBLOCK_TYPE.NORMAL) {
		SetType(type);

		if (strVal != null) {
			_text.text = strVal;
		} else {
			_text.text = string.Empty;
		}
	}
}
