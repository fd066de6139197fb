/*
 * Runs a memory round. It lays out 4, 9 or 16 cards by level and turns half of them, rounded down,
 * to their back for two seconds. It then shows every front and reopens input. The player must tick
 * exactly the cards that were turned. Each tick reaches OnClickShape, which counts _correctNum
 * down and reports success at zero, or failure on any wrong card. OpenStage must build
 * _exampleCards before GenerateQuestion uses them. Game state, level and IsCorrect come from the
 * GameManager base.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class G09GameManager : GameManager
{
    public GameObject _exampleCardPref;
    public GameObject _cardParent;
    public Text _counterText;
    public CanvasGroup _counterCanvas;

    private GameObject[] _exampleCards;
    /// <summary>
    /// Correct cards still to tick. It is shown in _counterText every frame, so the counter rises
    /// again when a correct card is unticked.
    /// </summary>
    private int _correctNum;

    private CARD_TYPE _cardType;
    /// <summary>
    /// Each value is the card count for that layout. It is cast to int to size the card array and
    /// the spawn loop.
    /// </summary>
    private enum CARD_TYPE { 
        TYPE2X2 = 4,
        TYPE3X3 = 9,
        TYPE4X4 = 16
    }
    
    /// <summary>
    /// Indexed by card index. The 2x2 table uses ±0.7, giving 1.4 spacing that matches the 3x3
    /// table. The 4x4 table adds an outer ring at ±2.1. The order is not row by row, and the 3x3
    /// table starts at the centre.
    /// </summary>
    private static readonly Vector3[] _cardPosType2x2 =
    {
	    new Vector3(-0.7f, 0.7f, 0),
	    new Vector3(0.7f, -0.7f, 0),
	    new Vector3(0.7f, 0.7f, 0),
	    new Vector3(-0.7f, -0.7f, 0),
    };

    private static readonly Vector3[] _cardPosType3x3 =
    {
        new Vector3(0f, 0f, 0),
        new Vector3(-1.4f, -1.4f, 0),
        new Vector3(0f, -1.4f, 0),
        new Vector3(1.4f, -1.4f, 0),
        new Vector3(-1.4f, 0f, 0),
        new Vector3(1.4f, 0f, 0),
        new Vector3(-1.4f, 1.4f, 0),
        new Vector3(0f, 1.4f, 0),
        new Vector3(1.4f, 1.4f, 0)

    };
    
    private static readonly Vector3[] _cardPosType4x4 =
    {
	    new Vector3(-0.7f, 0.7f, 0),
	    new Vector3(0.7f, -0.7f, 0),
	    new Vector3(0.7f, 0.7f, 0),
	    new Vector3(-0.7f, -0.7f, 0),
	    new Vector3(-2.1f, 0.7f, 0),
	    new Vector3(2.1f, -0.7f, 0),
	    new Vector3(2.1f, 0.7f, 0),
	    new Vector3(-2.1f, -0.7f, 0),
	    new Vector3(-0.7f, 2.1f, 0),
	    new Vector3(0.7f, -2.1f, 0),
	    new Vector3(0.7f, 2.1f, 0),
	    new Vector3(-0.7f, -2.1f, 0),
	    new Vector3(-2.1f, 2.1f, 0),
	    new Vector3(2.1f, -2.1f, 0),
	    new Vector3(2.1f, 2.1f, 0),
	    new Vector3(-2.1f, -2.1f, 0),
    };

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        _counterText.text = _correctNum.ToString();
    }

    protected override void OpenStage(int gameLevel)
    {
        // Builds from the inherited _gameLevel field; the gameLevel argument is not read.
        SetCards(_gameLevel);
    }

    protected override void CloseState()
    {
        
    }

    protected override void GenerateQuestion()
    {
        // Clears ticks left from the previous round before dealing again.
        for (int i = 0; i < _exampleCards.Length; i++)
        {
            _exampleCards[i].GetComponent<G09Card>().Unselect();
        }
        
        // Half rounded down: 9 cards give 4 to tick and 5 to leave.
        int tapCount = _exampleCards.Length / 2;
			
        List<GameObject> cards = new List<GameObject>();
        cards.AddRange(_exampleCards);

        //탭해야할 수
        for (int i = 0; i < tapCount; i++)
        {
            // Integer Random.Range excludes its max, so this picks among the cards not yet chosen.
            // RemoveAt keeps a card from being picked twice.
            int index = UnityEngine.Random.Range(0, cards.Count);
            cards[index].GetComponent<G09Card>().CardBack();
            cards[index].GetComponent<G09Card>()._tagNum = 1;
            cards.RemoveAt(index);
        }
			
        //탭하지 않아야할 수
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetComponent<G09Card>().CardFront();
            cards[i].GetComponent<G09Card>()._tagNum = -1;
        }

        _correctNum = tapCount;
        
        // The turned cards stay visible for 2 s before ResetCards hides which ones they were.
        DOVirtual.DelayedCall(2f, ResetCards);
    }

    void ResetCards()
    {
        for (int i = 0; i < _exampleCards.Length; i++)
        {
            // Cards already showing their front don't visibly change, since their back is already
            // at zero width.
            _exampleCards[i].GetComponent<G09Card>().CardFront();
        }
		
        // Input reopens 0.5 s later, after the 0.4 s flip has finished.
        DOVirtual.DelayedCall(0.5f, () => {
            _state = STATE.IDLE;
        });
    }

    /// <summary>
    /// Deals the same way as GenerateQuestion, but without clearing ticks or scheduling the reveal.
    /// </summary>
    void MakeQuestion()
    {
        int tapCount = _exampleCards.Length / 2;
			
        List<GameObject> cards = new List<GameObject>();
        cards.AddRange(_exampleCards);

        //탭해야할 수
        for (int i = 0; i < tapCount; i++)
        {
            int index = UnityEngine.Random.Range(0, cards.Count);
            cards[index].GetComponent<G09Card>().CardBack();
            cards[index].GetComponent<G09Card>()._tagNum = 1;
            cards.RemoveAt(index);
        }
			
        //탭하지 않아야할 수
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetComponent<G09Card>().CardFront();
            cards[i].GetComponent<G09Card>()._tagNum = -1;
        }

        _correctNum = tapCount;
    }

    private void SetCards(int gameLevel)
    {
        // Levels other than 0 to 2 leave _cardType unchanged.
        switch (gameLevel)
        {
            case 0:
                _cardType = CARD_TYPE.TYPE2X2;
                break;
            case 1:
                _cardType = CARD_TYPE.TYPE3X3;
                break;
            case 2:
                _cardType = CARD_TYPE.TYPE4X4;
                break;
        }

        _exampleCards = new GameObject[(int)_cardType];

        for (int i = 0; i < (int)_cardType; i++)
        {
            // GetCardPosition reads _cardType, so the switch above must run first.
            _exampleCards[i] = Instantiate(_exampleCardPref, GetCardPosition(i), Quaternion.identity) as GameObject;
            // Assigning transform.parent keeps each card's world position. Moving the parent to y
            // = -1 afterwards then carries every card with it.
            _exampleCards[i].transform.parent = _cardParent.transform;
        }
        
        _cardParent.transform.position = new Vector3(0, -1.0f, 0);
    }
    
    private Vector3 GetCardPosition(int cardIndex)
    {
        Vector3 result;
		switch (_cardType)
		{
			case CARD_TYPE.TYPE2X2:
				result = _cardPosType2x2[cardIndex];
				break;
			case CARD_TYPE.TYPE3X3:
				result = _cardPosType3x3[cardIndex];
				break;
			case CARD_TYPE.TYPE4X4:
				result = _cardPosType4x4[cardIndex];
				break;
			default :
				result = new Vector3(0,0,0);
				break;
		}
		return result;
    }

    void ClearCardSelectedMark()
    {
        for (var i = 0; i < _exampleCards.Length; i++)
        {
            _exampleCards[i].GetComponent<G09Card>().SetSelected(false);
        }
    }
    
    public void OnClickShape(G09Card card)
    {
        // Null is handled before _tagNum is read. Example: 2x2 gives a count of 2. Ticking both
        // right cards goes 2 → 1 → 0 and reports correct. Any card tagged -1 reports wrong at
        // once.
        Debug.Log("OnClickShape");

        // Null comes from a card being unticked (only a right card can be): its count is given back.
        if (!card)
        {
            _correctNum++;
            return;
        }

        if (card._tagNum == 1)
        {
            _correctNum--;
            if (_correctNum == 0)
            {
                IsCorrect(true);
            }
        }
        else
        {
            IsCorrect(false);
        }
    }
}
