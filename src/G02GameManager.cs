/*
 * Runs an arithmetic fill-in-the-blank quiz shown as a stack of quiz blocks. The block at index 0
 * of _quizBlock is the one the number buttons type into. OpenStage fills every block. Each
 * GenerateQuestion rotates the front block to the back, animates the stack into its slots and
 * fills only the new back block. A question is an operator chosen for the level, operands from the
 * matching RandQuiz method, keyed by the three operand constants, and a blank position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class G02GameManager : GameManager {
	private const string LEFTOPERAND = "leftoperand";
	private const string RIGHTOPERAND = "rightoperand";
	private const string RESULTOPERAND = "resultoperand";

	/// <summary>
	/// Order matters: index 0 is the front block that receives input, and each later index sits one
	/// slot further back. ChangeQuizBlockPos keeps rotating this list.
	/// </summary>
	public List<G02QuizBlock> _quizBlock;
	public Button[] _numButtons;

	/// <summary>
	/// Per-slot layout, indexed by position in _quizBlock: slot 0 is lowest, largest and opaque,
	/// slot 2 highest, smallest and faintest. Each array has three entries, so the list can hold at
	/// most three blocks.
	/// </summary>
	private readonly float[] _quizBlockYPos = {0, 120, 228};
	private readonly float[] _quizBlockScale = {1, 0.9f, 0.8f};
	private readonly float[] _quizBlockOpacity = {1.0f, 0.6f, 0.2f};

	// Use this for initialization
	protected override void Start () {
		base.Start();
		
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

		// Input Active
		if (_state == STATE.IDLE) {
			foreach (Button button in _numButtons) {
				button.enabled = true;
			}
		} else {
			foreach (Button button in _numButtons) {
				button.enabled = false;
			}
		}
	}

	override protected void OpenStage(int gameLevel) {
		for (int i = 0; i < _quizBlock.Count; ++i) {
			SetQuizWithIndex(i);
		}
	}

	override protected void CloseState() {

	}

	override protected void GenerateQuestion() {
		// The rotation must run first, because MakeQuestion fills whichever block is last after
		// the move, which is the one just cleared.
		ChangeQuizBlockPos();

		MakeQuestion();

	}

	private void MakeQuestion() {
		SetQuizWithIndex(_quizBlock.Count - 1);
	}

	private void SetQuizWithIndex(int index) {
		// The operator and the operands are drawn for the same _gameLevel. strVal then holds left,
		// right and result in that order, which is the cell order SetQuiz uses for the blank
		// index.
		G02QuizBlock.OPERATOR_TYPE opr = RandQuizOprType(_gameLevel);
		Dictionary<string, int> quizNums = new Dictionary<string, int>();
		switch (opr) {
			// PLUS
			case G02QuizBlock.OPERATOR_TYPE.PLUS:
				quizNums = RandQuizPlus(_gameLevel);
				break;

			// MINUS
			case G02QuizBlock.OPERATOR_TYPE.MINUS:
				quizNums = RandQuizMinus(_gameLevel);
				break;

			// MUL
			case G02QuizBlock.OPERATOR_TYPE.MULTIPLY:
				quizNums = RandQuizMulityply(_gameLevel);
				break;

			// DIVID
			case G02QuizBlock.OPERATOR_TYPE.DIVIDE:
				quizNums = RandQuizDivide(_gameLevel);
				break;
		}

		string[] strVal = {quizNums[LEFTOPERAND].ToString(), quizNums[RIGHTOPERAND].ToString(), quizNums[RESULTOPERAND].ToString()};

		Debug.Log(quizNums[LEFTOPERAND].ToString() + " " + opr.ToString() + " " + quizNums[RIGHTOPERAND].ToString() + " = " + quizNums[RESULTOPERAND].ToString());

		_quizBlock[index].SetQuiz(opr, strVal, RandBlankIndex(_gameLevel));

		// The true argument makes the delay ignore time scale, so input returns after half a real
		// second even if the game's time scale changes.
		DOVirtual.DelayedCall(0.5f, ()=> {
			_state = STATE.IDLE;
		}, true);
	}

	/// <summary>
	/// Index into left, right, result: level 0 always hides the result, level 1 any of the three,
	/// and level 2 only an operand. Any other level hides the left operand.
	/// </summary>
	private int RandBlankIndex(int level) {
		int ret = 0;
		switch (level) {
			case 0:
				ret = 2;
				break;

			case 1:
				ret = Random.Range(0, 3);
				break;

			case 2:
				ret = Random.Range(0, 2);
				break;
		}
		return ret;
	}

	/// <summary>
	/// The casts rely on OPERATOR_TYPE numbering PLUS to DIVIDE as 0 to 3, and on Random.Range
	/// excluding its upper bound. Level 1 yields plus, minus or multiply, and level 2 multiply or
	/// divide.
	/// </summary>
	private G02QuizBlock.OPERATOR_TYPE RandQuizOprType(int level) {
		G02QuizBlock.OPERATOR_TYPE opr;
		switch (level) {
			case 0:
				opr = G02QuizBlock.OPERATOR_TYPE.PLUS;
				break;

			case 1:
				opr = (G02QuizBlock.OPERATOR_TYPE)Random.Range(0, 3);
				break;

			case 2:
				opr = (G02QuizBlock.OPERATOR_TYPE)Random.Range(2, 4);
				break;

			default:
				opr = G02QuizBlock.OPERATOR_TYPE.PLUS;
				break;
		}
		return opr;
	}

	/// <summary>
	/// Operands per level are 1 to 9, 2 to 49 and 1 to 498, so the largest sum is 498 + 498 = 996,
	/// still within the three-digit input limit.
	/// </summary>
	private Dictionary<string, int> RandQuizPlus (int level) {
		int leftOperand = 0, rightOperand = 0;

		switch (level) {
			// Level 1
			case 0 : 
				leftOperand = Random.Range(1, 10);
				rightOperand = Random.Range(1, 10);
				break;


			// Level 2
			case 1 : 
				leftOperand = Random.Range(2, 50);
				rightOperand = Random.Range(2, 50);
				break;


			// Level 3
			case 2 : 
				leftOperand = Random.Range(1, 499);
				rightOperand = Random.Range(1, 499);
				break;
		}

		int resultOperand = leftOperand + rightOperand;
		Dictionary<string, int> retVal = new Dictionary<string, int>();
		retVal.Add(LEFTOPERAND, leftOperand);
		retVal.Add(RIGHTOPERAND, rightOperand);
		retVal.Add(RESULTOPERAND, resultOperand);

		return retVal;
	}

	private Dictionary<string, int> RandQuizMinus (int level) {
		int leftOperand = 0, rightOperand = 0, resultOperand = 0;

		switch (level) {
			// Level 1
			case 0 : 
				leftOperand = Random.Range(1, 9);
				rightOperand = Random.Range(1, 9);
				break;


			// Level 2
			case 1 : 
				leftOperand = Random.Range(0, 10);
				rightOperand = Random.Range(0, 10);
				break;


			// Level 3
			case 3 : 
				leftOperand = Random.Range(0, 999);
				rightOperand = Random.Range(0, 999);
				break;
		}

		// The larger operand goes on the left so the result is never negative: drawing 3 and 7
		// gives 7 - 3 = 4.
		if (rightOperand > leftOperand) {
			int tmp = leftOperand;
			leftOperand = rightOperand;
			rightOperand = tmp;
		}

		resultOperand = leftOperand - rightOperand;
		Dictionary<string, int> retVal = new Dictionary<string, int>();
		retVal.Add(LEFTOPERAND, leftOperand);
		retVal.Add(RIGHTOPERAND, rightOperand);
		retVal.Add(RESULTOPERAND, resultOperand);
		
		return retVal;
	}

	/// <summary>
	/// Operands per level are 1 to 3, 1 to 7 and 1 to 30, so the largest product is 30 × 30 = 900.
	/// </summary>
	private Dictionary<string, int> RandQuizMulityply (int level) {
		int leftOperand = 0, rightOperand = 0, resultOperand = 0;

		switch (level) {
			// Level 1
			case 0 : 
				leftOperand = Random.Range(1, 4);
				rightOperand = Random.Range(1, 4);
				break;


			// Level 2
			case 1 : 
				leftOperand = Random.Range(1, 8);
				rightOperand = Random.Range(1, 8);
				break;


			// Level 3
			case 2 : 
				leftOperand = Random.Range(1, 31);
				rightOperand = Random.Range(1, 31);
				break;
		}

		resultOperand = leftOperand * rightOperand;
		Dictionary<string, int> retVal = new Dictionary<string, int>();
		retVal.Add(LEFTOPERAND, leftOperand);
		retVal.Add(RIGHTOPERAND, rightOperand);
		retVal.Add(RESULTOPERAND, resultOperand);
		
		return retVal;
	}

	/// <summary>
	/// The dividend is 2 to 4, 3 to 6 or 50 to 99 by level. A level with no case leaves it at 0,
	/// which yields no prime factors and so gives 0 / 1 = 0.
	/// </summary>
	private Dictionary<string, int> RandQuizDivide (int level) {
		int leftOperand = 0, rightOperand = 0, resultOperand = 0;

		switch (level) {
			// Level 1
			case 0 : 
				leftOperand = Random.Range(2, 5);
				break;


			// Level 2
			case 1 : 
				leftOperand = Random.Range(3, 7);
				break;


			// Level 3
			case 2 : 
				leftOperand = Random.Range(50, 100);
				break;
		}

		// The divisor is built from prime factors of the left operand, so the division is always
		// exact. Example: 60 factors to [2, 2, 3, 5]; randCount = 2 gives 2*2 = 4, and 60 / 4 = 15.
		int factor, j;
		int remaining = leftOperand;

		List<int> primeFactors = new List<int>();

		//初期値設定
		factor = 2;

		//素因数分解
		while (remaining > 1) 
			if (remaining % factor == 0) {
				remaining /= factor;
				primeFactors.Add (factor);
			} else
				factor++;

		if (primeFactors.Count > 0) {
			// randCount is below the factor count, so the last prime factor is never used and the
			// divisor is always smaller than the dividend; randCount = 0 gives divisor 1.
			int randCount = Random.Range(0, primeFactors.Count);
			rightOperand = 1;
			// Only the leading randCount factors are multiplied, so a prime dividend such as 53
			// has one factor and always gets divisor 1.
			for (j = 0; j < randCount; ++j) {
				rightOperand *= primeFactors[j];
			}
		} else {
			rightOperand = 1;
		}

		resultOperand = leftOperand / rightOperand;


		Dictionary<string, int> retVal = new Dictionary<string, int>();
		retVal.Add(LEFTOPERAND, leftOperand);
		retVal.Add(RIGHTOPERAND, rightOperand);
		retVal.Add(RESULTOPERAND, resultOperand);
		
		return retVal;
	}


	/// <summary>
	/// Moves the front block to the end of the list and clears it. It then drops that block 200
	/// units while fading it out and snaps it to the back slot at scale 0.1. Each block then tweens
	/// in list order, one after another, to the position, scale and opacity of its new index, so
	/// the moved block settles last.
	/// </summary>
	private void ChangeQuizBlockPos() {
		G02QuizBlock quizBlock = _quizBlock[0];
		_quizBlock.RemoveAt(0);
		_quizBlock.Add(quizBlock);
		quizBlock.ResetQuiz();

		Sequence mySequence = DOTween.Sequence ();

		// 0 ==> 맨뒤로
		RectTransform firstTf = quizBlock.GetComponent<RectTransform>();
		mySequence.Append (firstTf.DOAnchorPosY(-200, 0.1f));
		mySequence.Join (quizBlock.GetComponent<CanvasGroup>().DOFade(0, 0.2f));

		mySequence.Append(firstTf.DOAnchorPosY(_quizBlockYPos[_quizBlockYPos.Length - 1], 0));
		mySequence.Join(firstTf.DOScale(0.1f, 0));

		// 1 ==> 앞
		// 2 ==> 중앙
		for (int i = 0; i < _quizBlock.Count; ++i) {
			RectTransform tr = _quizBlock[i].GetComponent<RectTransform>();
			mySequence.Append (tr.DOAnchorPosY(_quizBlockYPos[i], 0.1f));
			mySequence.Join (tr.DOScale(_quizBlockScale[i], 0.1f));
			mySequence.Join (_quizBlock[i].GetComponent<CanvasGroup>().DOFade(_quizBlockOpacity[i], 0.1f));
		}
	}

	/// <summary>
	/// Index -1 deletes the last digit; any other index is appended to the front block as its
	/// digit.
	/// </summary>
	public void OnClickNumButton(int buttonIndex) {
		if (buttonIndex == -1) 
			_quizBlock[0].RemoveNumber();
		else
			_quizBlock[0].SetNumber(buttonIndex.ToString());
	}

	public void isCorrectAnwser(bool isCorrect) {
		IsCorrect(isCorrect);
	}
}
