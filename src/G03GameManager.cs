/*
 * Runs a pair-finding game: the level picks the card count and sprite set, and the cards are
 * created once on a fixed grid. Each question deals a random sprite to every card, so some cards
 * form pairs and the rest are single decoys. _tagNum marks a card's pair, or -1 for a decoy, and
 * _correctNum counts unmatched pairs. OnClickShape compares each two selections and hides matched
 * pairs. When the count reaches zero, the round is reported correct.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class G03GameManager : GameManager {
	public GameObject _exampleCardPref;
	public Sprite[] _level1CardImages;
	public Sprite[] _level2CardImages;

	public GameObject _cardParent;

	public Text _counterText;
	public CanvasGroup _counterCanvas;

	private GameObject[] _exampleCards;
	private Sprite[] _cardImages;

	/// <summary>
	/// Pairs still to find; Update writes it to _counterText every frame.
	/// </summary>
	private int _correctNum;

	private G03Card _lastSelectedCard;

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

		_counterText.text = _correctNum.ToString();
	}


	override protected void OpenStage (int gameLevel) {
		SetCards(_gameLevel);
	}

	override protected void CloseState () {

	}

	override protected void GenerateQuestion () {
		for (int i = 0; i < _exampleCards.Length; ++i) {
			_exampleCards[i].GetComponent<G03Card>().ResetCard();
		}

		// The one-second delay starts dealing after the 0.4 s flip back to face-down has run.
		DOVirtual.DelayedCall(1, MakeQuestion, true);
	}

	void MakeQuestion() {
		// A quarter of the cards become pairs: 8 cards give 2 pairs and 4 decoys, and 16 give 4
		// pairs and 8 decoys. Sprites are drawn without replacement, so every pair and decoy gets
		// its own image, and the sprite set needs at least 6 or 12 entries.
		int cardCount = _exampleCards.Length / 2;
		int correctCount = cardCount / 2;

		// sprite 
		List<Sprite> cardImageList = new List<Sprite>();
		cardImageList.AddRange(_cardImages);

		// card 
		List<GameObject> exampleCardList = new List<GameObject>();
		exampleCardList.AddRange(_exampleCards);

		for (int i = 0; i < correctCount; ++i) {
			// set image
			Sprite sprite;
			int randIndex = Random.Range(0, cardImageList.Count);
			sprite = cardImageList[randIndex];
			cardImageList.RemoveAt(randIndex);

			// set tag num
			randIndex = Random.Range(0, exampleCardList.Count);
			exampleCardList[randIndex].GetComponent<G03Card>().SetCardImage(sprite);
			exampleCardList[randIndex].GetComponent<G03Card>()._tagNum = i;
			exampleCardList.RemoveAt(randIndex);

			randIndex = Random.Range(0, exampleCardList.Count);
			exampleCardList[randIndex].GetComponent<G03Card>().SetCardImage(sprite);
			exampleCardList[randIndex].GetComponent<G03Card>()._tagNum = i;
			exampleCardList.RemoveAt(randIndex);
		}

		// 가짜 놈
		for (int i = 0; i < exampleCardList.Count; ++i) {
			int randIndex = Random.Range(0, cardImageList.Count);
			
			// set image
			exampleCardList[i].GetComponent<G03Card>().SetCardImage(cardImageList[randIndex]);
			cardImageList.RemoveAt(randIndex);

			// set tag num
			exampleCardList[i].GetComponent<G03Card>()._tagNum = -1;
		}

		_correctNum = correctCount;

		DOVirtual.DelayedCall(0.5f, ()=> {
			_state = STATE.IDLE;
		}, true);
	}

	private void SetCards(int gameLevel) {
		int shapeCount = 0;
		switch (gameLevel) {
			case 0 :
				shapeCount = 8;
				_cardImages = _level1CardImages;
				break;

			case 1 :
				shapeCount = 8;
				_cardImages = _level2CardImages;
				break;

			case 2 :
				shapeCount = 16;
				_cardImages = _level2CardImages;
				break;
		}

		_exampleCards = new GameObject[shapeCount];

		// make quiz, answer shapes
		for (int i = 0; i < shapeCount; i++) {
			_exampleCards[i] = Instantiate(_exampleCardPref, GetCardPosition(i), Quaternion.identity) as GameObject;
			// Parenting after creation keeps each card's world position, so moving _cardParent
			// below shifts the whole grid down one unit.
			_exampleCards[i].transform.parent = _cardParent.transform;
		}

		_cardParent.transform.position = new Vector3(0, -1, 0);
	}

	/// <summary>
	/// Cells are 1.4 units apart on a 4 by 4 grid. Indices 0 to 7 fill the two middle rows and 8 to
	/// 15 the outer rows, so an 8-card level uses a 4 by 2 block.
	/// </summary>
	private Vector3 GetCardPosition(int cardIndex) {
		Vector3 retVal;
		switch (cardIndex) {
			case 0: retVal = new Vector3(-0.7f, 0.7f, 0); break;
			case 1: retVal = new Vector3(0.7f, -0.7f, 0); break;
			case 2: retVal = new Vector3(0.7f, 0.7f, 0); break;
			case 3: retVal = new Vector3(-0.7f, -0.7f, 0); break;

			case 4: retVal = new Vector3(-2.1f, 0.7f, 0); break;
			case 5: retVal = new Vector3(2.1f, -0.7f, 0); break;
			case 6: retVal = new Vector3(2.1f, 0.7f, 0); break;
			case 7: retVal = new Vector3(-2.1f, -0.7f, 0); break;

			case 8: retVal = new Vector3(-0.7f, 2.1f, 0); break;
			case 9: retVal = new Vector3(0.7f, -2.1f, 0); break;
			case 10: retVal = new Vector3(0.7f, 2.1f, 0); break;
			case 11: retVal = new Vector3(-0.7f, -2.1f, 0); break;

			case 12: retVal = new Vector3(-2.1f, 2.1f, 0); break;
			case 13: retVal = new Vector3(2.1f, -2.1f, 0); break;
			case 14: retVal = new Vector3(2.1f, 2.1f, 0); break;
			case 15: retVal = new Vector3(-2.1f, -2.1f, 0); break;
			default: retVal = new Vector3(0, 0, 0); break;
		}
		return retVal;
	}

	private void ClearCardSelectedMark() {
		for (int i = 0; i < _exampleCards.Length; ++i) {
			_exampleCards[i].GetComponent<G03Card>().SetSelected(false);
		}
	}

	public void OnClickShape(G03Card card) {
		Debug.Log("OnClickShape");

		// Null means the player deselected a card, so the pending first selection is dropped.
		if (!card) {
			_lastSelectedCard = null;
			return;
		}

		// 선택된 놈
		if (_lastSelectedCard) {
			// A match needs equal tags and at least one non-decoy, which together mean both cards
			// belong to the same pair. Two decoys share -1 and are rejected here.
			if (_lastSelectedCard._tagNum != -1 || card._tagNum != -1) {
				if (_lastSelectedCard._tagNum == card._tagNum) {
					_correctNum--;
					_lastSelectedCard.HideCard();
					card.HideCard();
				} else {
					_lastSelectedCard.SetSelected(false);
					card.SetSelected(false);
				}
			} else {
				_lastSelectedCard.SetSelected(false);
				card.SetSelected(false);
			}

			_lastSelectedCard = null;
		} else {
			_lastSelectedCard = card;
		}

		// The count is checked after every click, so the round ends as soon as the last pair is
		// hidden.
		if (_correctNum == 0) {
			Debug.Log("@@@");
			IsCorrect(true);
		}
	}
}
