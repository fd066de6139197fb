/*
 * Shows one arithmetic question as an operator, an equals sign and three operand cells, one of
 * them left blank for typing. SetQuiz records the hidden string as the answer and the blank cell
 * as the input target. SetNumber and RemoveNumber edit the typed string, and once it is as long as
 * the answer it is compared and reported to the G02GameManager on the object named "@GM".
 */
using UnityEngine;
using UnityEngine.UI;

public class G02QuizBlock : MonoBehaviour {
	/// <summary>
	/// PLUS to DIVIDE are numbered 0 to 3 because G02GameManager casts random integers straight to
	/// this type.
	/// </summary>
	public enum OPERATOR_TYPE {
		NONE = -1,
		PLUS = 0,
		MINUS = 1,
		MULTIPLY = 2,
		DIVIDE = 3
	};

	public Text _operator;
	public Text _equality;
	public G02QuizCell[] _operands;

	// 정답
	public string _correctAnswerStr = null;		// 정답 스트링
	public string _inputNumStr = null;				// 입력된 스트링
	public G02QuizCell _inputOperand = null;			// 인풋 오퍼랜드

	// 게임 매니저
	G02GameManager _gameManager = null;

	// Use this for initialization
	void Start () {
		_gameManager = GameObject.Find("@GM").GetComponent<G02GameManager>();
	}
	
	public void ResetQuiz() {
		for (int i = 0; i < _operands.Length; ++i) {
			_operands[i].SetValue(null, G02QuizCell.QUIZBLOCK_TYPE.NORMAL);
		}
		_operator.text = string.Empty;
	}

	public void SetQuiz(OPERATOR_TYPE oprType, string[] strVal, int blankIndex) {
		_inputNumStr = null;
		_inputOperand = null;

		// set operator
		switch (oprType) {
			case OPERATOR_TYPE.DIVIDE : 
				_operator.text = "÷";
				break;

			case OPERATOR_TYPE.MULTIPLY : 
				_operator.text = "×";
				break;

			case OPERATOR_TYPE.MINUS : 
				_operator.text = "-";
				break;

			case OPERATOR_TYPE.PLUS : 
				_operator.text = "+";
				break;
		}

		// set equality
		_equality.text = "=";

		// set operands
		for (int i = 0; i < strVal.Length; ++i) {
			// bank
			if (i == blankIndex) {
				_operands[i].SetValue (null, G02QuizCell.QUIZBLOCK_TYPE.BLOCK);
				_correctAnswerStr = strVal[i];
				_inputOperand = _operands[i];
				continue;
			}

			// not blank
			_operands[i].SetValue(strVal[i], G02QuizCell.QUIZBLOCK_TYPE.NORMAL);
		}
	}

	public void RemoveNumber() {
		// Null means nothing has been typed since SetQuiz, so there is nothing to delete.
		if (_inputNumStr == null)
			return;
		
		if (_inputNumStr.Length > 0) {
			_inputNumStr = _inputNumStr.Remove(_inputNumStr.Length - 1);
			_inputOperand.SetValue(_inputNumStr, G02QuizCell.QUIZBLOCK_TYPE.BLOCK);
		}
	}

	public void SetNumber(string numStr) {
		string tmpStr = _inputNumStr;
		// Appending to a null string yields just the new digit; a fourth digit is ignored.
		tmpStr += numStr;
		if (tmpStr.Length > 3)
			return;

		_inputNumStr = tmpStr;
		_inputOperand.SetValue(_inputNumStr, G02QuizCell.QUIZBLOCK_TYPE.BLOCK);

		// The comparison runs only at the answer's length: for answer 12, typing 1 waits, and
		// typing 2 then compares 12 with 12.
		if (_correctAnswerStr.Length == _inputNumStr.Length) {
			if (int.Parse(_correctAnswerStr) == int.Parse(_inputNumStr))
				_gameManager.isCorrectAnwser(true);
			else
				_gameManager.isCorrectAnwser(false);
		}
	}
}
