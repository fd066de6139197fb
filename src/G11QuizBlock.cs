/*
 * Shows one arithmetic question as operand, operator, operand, '=' and an answer cell, and checks
 * what the player types into the answer cell. SetQuiz fills the operator and second operand, shows
 * or blanks the first, and makes the third cell the input target; SetNumber and RemoveNumber then
 * edit the typed digits. Once the typed text is as long as _correctAnswerStr, the verdict goes to
 * the G11GameManager that Start finds on "@GM".
 */
using UnityEngine;
using UnityEngine.UI;

public class G11QuizBlock : MonoBehaviour
{
    public enum OPERATOR_TYPE { NONE = -1, PLUS, MINUS, MULTIPLY, DIVIDE };
    public Text _operator;
    public Text _equality;

    public G11QuizCell[] _operands;

    public string _correctAnswerStr;

    public string _inputNumStr;
    public G11QuizCell _inputOperand;

    private G11GameManager _gameManager;

    void Start()
    {
        _gameManager = GameObject.Find("@GM").GetComponent<G11GameManager>();
    }

    public void ResetQuiz()
    {
        for (int i = 0; i < _operands.Length; i++)
        {
            _operands[i].SetValue(null, G11QuizCell.QUIZBLOCK_TYPE.NORMAL);
        }
        _operator.text = string.Empty;
        _equality.text = string.Empty;
    }

    // Set quiz element.
    public void SetQuiz(OPERATOR_TYPE oprType, string[] strVal, bool isFirst)
    {
        // strVal needs at least three entries: the two operands and, at index 2, the expected
        // answer.
        Debug.Log(strVal[0] + "-" + strVal[1] + "-" + strVal[2]);


        _inputNumStr = null;
        _inputOperand = null;

        switch (oprType)
        {
            case OPERATOR_TYPE.DIVIDE:
                _operator.text = "÷";
                break;
            case OPERATOR_TYPE.MULTIPLY:
                _operator.text = "×";
                break;
            case OPERATOR_TYPE.MINUS:
                _operator.text = "-";
                break;
            case OPERATOR_TYPE.PLUS:
                _operator.text = "+";
                break;
        }
        _equality.text = "=";

        // first arithmetic element print.
        if(isFirst == true)
        {
            _operands[0].SetValue(strVal[0], G11QuizCell.QUIZBLOCK_TYPE.NORMAL);

            Debug.Log("True");
        }
        else
        {
            _operands[0].SetValue(string.Empty, G11QuizCell.QUIZBLOCK_TYPE.NORMAL);
            Debug.Log("False");
        }
        _operands[1].SetValue(strVal[1], G11QuizCell.QUIZBLOCK_TYPE.NORMAL);
        _operands[2].SetValue(null, G11QuizCell.QUIZBLOCK_TYPE.BLOCK);
        // Kept as a string so SetNumber can wait until the same number of characters has been
        // typed.
        _correctAnswerStr = strVal[2];

        _inputOperand = _operands[2];
    }

    // input number.
    public void RemoveNumber()
    {
        if (_inputNumStr == null)
        {
            return;
        }
        if (_inputNumStr.Length > 0)
        {
            // Drops the last character, e.g. "12" becomes "1"; an empty string is left as it is.
            _inputNumStr = _inputNumStr.Remove(_inputNumStr.Length - 1);
            _inputOperand.SetValue(_inputNumStr, G11QuizCell.QUIZBLOCK_TYPE.BLOCK);
        }
    }

    public void SetNumber(string numStr)
    {
        // Appending to a null _inputNumStr yields just numStr, so the first digit after SetQuiz
        // needs no initialised string.
        string newStr = _inputNumStr;
        newStr += numStr;
        // At most three characters are kept; a fourth is dropped and nothing else changes.
        if (newStr.Length > 3)
        {
            return;
        }
        _inputNumStr = newStr;

        _inputOperand.SetValue(_inputNumStr, G11QuizCell.QUIZBLOCK_TYPE.BLOCK);
        
        // input answer correct or wrong message.
        if (_correctAnswerStr.Length == _inputNumStr.Length)
        {
            // Example: with answer "12", typing "1" reports nothing, then "3" makes "13" and
            // reports false.
            if (int.Parse(_correctAnswerStr) == int.Parse(_inputNumStr))
            {
                
                _gameManager.isCorrectAnwser(true);
            }
            else
            {
                _gameManager.isCorrectAnwser(false);
            }

        }
    }

}
