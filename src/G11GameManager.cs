/*
 * Runs a chained arithmetic drill on a stack of quiz blocks. Block 0 is the one answered through
 * the number buttons; the others preview upcoming quizzes. Each new quiz takes the previous result
 * as its left operand when there is one, so answers chain. A wrong answer clears that result, and
 * the next GenerateQuestion resets and refills every block from fresh numbers. After a correct
 * answer the front block rotates to the back with tweens and only that block gets a new quiz.
 * Level selects operators and operand ranges, and buttons work only while the state is IDLE.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class G11GameManager : GameManager
{
    /// <summary>
    /// Keys of the dictionary each operand helper returns. SetQuizWithIndex reads all three.
    /// </summary>
    private const string LEFTOPERAND = "leftoperand";
    private const string RIGHTOPERAND = "rightoperand";
    private const string RESULTOPERAND = "resultoperand";

    public List<G11QuizBlock> _quizBlock;
    public Button[] _numButtons;

    /// <summary>
    /// Result of the most recently generated quiz. Null means no chain, so helpers draw a fresh
    /// left operand.
    /// </summary>
    private int? _lastResult;

    /// <summary>
    /// Per-slot layout for the stack, slot 0 in front. ChangeQuizBlockPos indexes these by list
    /// position, so each block needs an entry.
    /// </summary>
    private readonly float[] _quizBlockYPos = { 0f, 120f, 228f };
    private readonly float[] _quizBlockScale = { 1f, 0.9f, 0.8f };
    private readonly float[] _quizBlockOpacity = { 1f, 0.6f, 0.2f };
    
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Re-applied every frame, so buttons follow the state as soon as it changes.
        if (_state == STATE.IDLE)
        {
            foreach (var button in _numButtons)
            {
                button.enabled = true;
            }
        }
        else
        {
            foreach (var button in _numButtons)
            {
                button.enabled = false;
            }
        }
    }

    protected override void DidAnswered(bool isCorrect)
    {
        if (!isCorrect)
        {
            // Breaking the chain here makes the next GenerateQuestion rebuild all blocks instead
            // of rotating.
            _lastResult = null;
        }
    }

    protected override void OpenStage(int gameLevel)
    {

    }

    protected override void CloseState()
    {
        
    }

    protected override void GenerateQuestion()
    {
        if (_lastResult != null)
        {
            ChangeQuizBlockPos();
            // After rotation the former front block sits last. It gets a quiz chained from
            // _lastResult, which holds the result of the block previously at the end of the stack.
            SetQuizWithIndex(_quizBlock.Count - 1, false);
        }
        else
        {
            for (int i = 0; i < _quizBlock.Count; i++)
            {
                // During a fresh fill _lastResult is null for block 0 only. Each later block
                // chains from the block before it, because SetQuizWithIndex updates _lastResult.
                _quizBlock[i].ResetQuiz();
            }

            for (int i = 0; i < _quizBlock.Count; i++)
            {
                SetQuizWithIndex(i, (i == 0 ? true : false));
            }
        }
    }

    void MakeQuestion()
    {
        
    }

    void SetQuizWithIndex(int index, bool isFirstQuiz)
    {
        // The operand helpers read _lastResult, so it must be overwritten only after they run.
        G11QuizBlock.OPERATOR_TYPE randomOprType = RandQuizOprType(_gameLevel);
        Dictionary<string, int> operands = new Dictionary<string, int>();
        
        switch (randomOprType)
        {
            case G11QuizBlock.OPERATOR_TYPE.PLUS:
                operands = RandQuizPlus(_gameLevel);
                break;
            case G11QuizBlock.OPERATOR_TYPE.MINUS:
                operands = RandQuizMinus(_gameLevel);
                break;
            case G11QuizBlock.OPERATOR_TYPE.MULTIPLY:
                operands = RandQuizMulityply(_gameLevel);
                break;
            case G11QuizBlock.OPERATOR_TYPE.DIVIDE:
                operands = RandQuizDivide(_gameLevel);
                break;
        }

        string[] newOperands = {operands[LEFTOPERAND].ToString(), operands[RIGHTOPERAND].ToString(), operands[RESULTOPERAND].ToString()};

        _lastResult = operands[RESULTOPERAND];
        _quizBlock[index].SetQuiz(randomOprType, newOperands, isFirstQuiz);
        
        // With three blocks, the rotation tween lasts 0.2 + 3 × 0.1 = 0.5 s, so input reopens as
        // it ends.
        DOVirtual.DelayedCall(0.5f, () => {
            _state = STATE.IDLE;
        });
    }

    private int RandBlankIndex(int level)
    {
        int rand;
        
        // Level 0 always gives 2, level 1 gives 0 to 2 and level 2 gives 0 or 1; other levels fall
        // back to 2.
        switch (level)
        {
            case 0:
                rand = 2;
                break;
            case 1:
                rand = Random.Range(0, 3);
                break;
            case 2:
                rand = Random.Range(0, 2);
                break;
            default:
                rand = 2;
                break;
        }

        return rand;
    }
    
    private G11QuizBlock.OPERATOR_TYPE RandQuizOprType(int level)
    {
        G11QuizBlock.OPERATOR_TYPE opr;

        switch (level)
        {
            case 0:
                opr = G11QuizBlock.OPERATOR_TYPE.PLUS;
                break;
            case 1:
                // Integer Random.Range excludes its max, so level 1 casts 0, 1 or 2 and level 2
                // casts 2 or 3 to OPERATOR_TYPE.
                opr = (G11QuizBlock.OPERATOR_TYPE)Random.Range(0, 3);
                break;
            case 2:
                opr = (G11QuizBlock.OPERATOR_TYPE)Random.Range(2, 4);
                break;
            default:
                opr = G11QuizBlock.OPERATOR_TYPE.PLUS;
                break;
        }

        return opr;
    }
    
    private Dictionary<string, int> RandQuizPlus(int level)
    {
        int leftOperand = 0;
        int rightOperand = 0;
        int resultOperand;

        switch (level)
        {
            case 0:
                // When chaining, only the right operand is new. Example at level 0: previous
                // result 30 plus a fresh 20 gives 50, which leads the next quiz.
                leftOperand = _lastResult ?? Random.Range(2, 50);
                rightOperand = Random.Range(2, 50);
                break;
            case 1:
                leftOperand = _lastResult ?? Random.Range(0, 10);
                rightOperand = Random.Range (0, 10);
                break;
			case 2:
				leftOperand = _lastResult ?? Random.Range(0, 499) ;
				rightOperand = Random.Range(0, 499);
					break;
        }
        
        resultOperand = leftOperand + rightOperand;

        Dictionary<string, int> retVal = new Dictionary<string, int>();
        
        retVal.Add(LEFTOPERAND, leftOperand);
        retVal.Add(RIGHTOPERAND, rightOperand);
        retVal.Add(RESULTOPERAND, resultOperand);
        
        return retVal;
    }

    private Dictionary<string, int> RandQuizMinus(int level)
    {
        int leftOperand = 0;
        int rightOperand = 0;
        int resultOperand = 0;

        switch (level)
        {
            case 0:
                leftOperand = _lastResult ?? Random.Range(1, 9);
                rightOperand = Random.Range (1, 9);
                break;
            case 1:
                leftOperand = _lastResult ?? Random.Range(0, 10);
                rightOperand = Random.Range (0, 10);
                break;
            case 2:
				leftOperand = _lastResult ?? Random.Range(0, 999);
				rightOperand = Random.Range(0, 999);
				break;
        }

        // The swap keeps the result non-negative, but it can move the chained value to the right
        // side. Example: previous result 3 and fresh 7 become 7 - 3 = 4.
        if (rightOperand > leftOperand)
        {
            int temp = leftOperand; 
            leftOperand = rightOperand;
            rightOperand = temp;
        }
        
        resultOperand = leftOperand - rightOperand;
        
        Dictionary<string, int> retVal = new Dictionary<string, int>();
        
        retVal.Add(LEFTOPERAND, leftOperand);
        retVal.Add(RIGHTOPERAND, rightOperand);
        retVal.Add(RESULTOPERAND, resultOperand);
        
        return retVal;
    }
    
    private Dictionary<string, int> RandQuizMulityply(int level)
    {
        int leftOperand = 0;
        int rightOperand = 0;
        int resultOperand;
        
        switch (level)
        {
            case 0:
                leftOperand = _lastResult ?? Random.Range(1, 4);
                rightOperand = Random.Range(1, 4);
                break;
            case 1:
                leftOperand = _lastResult ?? Random.Range(1, 8);
                rightOperand = Random.Range(1, 8);
                break;
            case 2:
                // A chained product keeps growing: at level 2 each step can multiply by up to 30.
                leftOperand = _lastResult ?? Random.Range(1, 31);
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

    private Dictionary<string, int> RandQuizDivide(int level)
    {
        int leftOperand = 0;
        int rightOperand = 0;
        int resultOperand;
        int remaining = 0;
        int factor = 2;
        List<int> primeFactors = new List<int>();
        
        switch (level)
        {
            case 0:
                leftOperand = _lastResult ?? Random.Range(2, 5);
                break;
            case 1:
                leftOperand = _lastResult ?? Random.Range(3, 7);
                break;
            case 2:
                leftOperand = _lastResult ?? Random.Range(50, 100);
                break;
        }

        // Trial division collects prime factors in ascending order with repeats. Example: 60 gives
        // 2, 2, 3, 5. A left operand of 0 or 1 gives no factors.
        remaining = leftOperand;
        while (remaining > 1)
        {
            if (remaining % factor == 0)
            {
                remaining /= factor;
                primeFactors.Add(factor);
            }
            else
            {
                factor++;
            }
        }

        if (primeFactors.Count > 0)
        {
            // The divisor is a product of the first randCount factors, so it always divides
            // exactly. randCount never reaches Count, so the full product is never used. Example:
            // 60 with randCount 2 gives 60 / 4 = 15; randCount 0 gives 60 / 1.
            int randCount = Random.Range(0, primeFactors.Count);
            rightOperand = 1;
            for (int i = 0; i < randCount; i++)
            {
                rightOperand *= primeFactors[i];
            }
        }
        else
        {
            // No factors, as for a left operand of 0 or 1, means dividing by 1.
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
    /// Moves the front block to the end of the list and resets it. The block drops and fades out
    /// over 0.2 s, then jumps at once to the last slot at scale 0.1. After that, each block in turn
    /// eases to its slot's y, scale and opacity in 0.1 s steps.
    /// </summary>
    private void ChangeQuizBlockPos()
    {
        
        G11QuizBlock quizBlock = _quizBlock[0];
        _quizBlock.RemoveAt(0);
        _quizBlock.Add(quizBlock);
        
        quizBlock.ResetQuiz();
        
        Sequence s = DOTween.Sequence();
        RectTransform firstTf = quizBlock.GetComponent<RectTransform>();
        s.Append(firstTf.DOAnchorPosY(-200f, 0.1f));
        s.Join(quizBlock.GetComponent<CanvasGroup>().DOFade(0f, 0.2f));
        s.Append(firstTf.DOAnchorPosY(_quizBlockYPos[_quizBlockYPos.Length-1], 0f));
        s.Join(firstTf.DOScale(0.1f, 0f));
        
        for (int i = 0; i < _quizBlock.Count; i++)
        {
            RectTransform rt = _quizBlock[i].GetComponent<RectTransform>();
            s.Append(rt.DOAnchorPosY(_quizBlockYPos[i], 0.1f));
            s.Join(rt.DOScale(_quizBlockScale[i], 0.1f));
            s.Join(_quizBlock[i].GetComponent<CanvasGroup>().DOFade(_quizBlockOpacity[i], 0.1f));
        }
    }
    
    public void OnClickNumButton(int buttonIndex)
    {
        // -1 removes a digit from the front block; any other index is passed to it as digit text.
        if (buttonIndex == -1)
        {
            _quizBlock[0].RemoveNumber();
        }
        else
        {
            _quizBlock[0].SetNumber(buttonIndex.ToString());
        }
    }
    
    /// <summary>
    /// Public entry that forwards a judged answer to the base IsCorrect.
    /// </summary>
    public void isCorrectAnwser(bool isCorrect)
    {
        IsCorrect(isCorrect);
    }
}
