/*
 * Runs a find-the-match game: one large card shows a sprite, and the player must click the example
 * card that shows the same sprite. GenerateQuestion pulls every example card to the centre.
 * MakeQuestion then assigns sprites, records the matching card's index in _correctNum and springs
 * the cards out to fixed positions. Each card's G04Shape holds its creation index as _shapeNum,
 * which OnClickShape compares with _correctNum.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class G04GameManager : GameManager {
	public GameObject _correctCardPref;
	public GameObject _exampleCardPref;
	public Sprite[] _level1CardImages;
	public Sprite[] _level2CardImages;

	public Sprite _emptyCardImage;

	private GameObject _correctCard;
	private GameObject[] _exampleCards;
	private Sprite[] _cardImages;

	// 정답
	private int _correctNum = -1;

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

	}


	override protected void OpenStage (int gameLevel) {
		SetCards(_gameLevel);
	}

	override protected void CloseState () {

	}

	override protected void GenerateQuestion () {
		for (int i = 0; i < _exampleCards.Length; ++i) {
			_exampleCards[i].transform.DOMove(Vector3.zero, 0.2f);
		}

		// The delay equals the 0.2 s gather tween, so sprites change while the cards are stacked
		// at the centre.
		DOVirtual.DelayedCall(0.2f, MakeQuestion, true);
	}

	void MakeQuestion() {
		// 스프라이트 리스트 복사
		List<Sprite> sprList = new List<Sprite>();
		sprList.AddRange(_cardImages);

		// 큰 스프라이트
		int randIndex = Random.Range(0, sprList.Count);
		Sprite correctSpr = sprList[randIndex];
		sprList.RemoveAt(randIndex);

		_correctCard.GetComponent<SpriteRenderer>().sprite = correctSpr;

		// One random card gets the large card's sprite. Every other card takes a sprite removed
		// from the list, so no decoy repeats another sprite, and the set needs one more sprite
		// than there are cards: 3, 5 or 9.
		randIndex = Random.Range(0, _exampleCards.Length);
		for (int i = 0; i < _exampleCards.Length; ++i) {
			if (i == randIndex) {
				_exampleCards[i].GetComponent<SpriteRenderer>().sprite = correctSpr;
				continue;
			}

			// 하나 랜덤하게 뽑기
			int decoyIndex = Random.Range(0, sprList.Count);
			Sprite decoySpr = sprList[decoyIndex];
			sprList.RemoveAt(decoyIndex);

			_exampleCards[i].GetComponent<SpriteRenderer>().sprite = decoySpr;
		}

		_correctNum = randIndex;


		for (int i = 0; i < _exampleCards.Length; ++i) {
			_exampleCards[i].transform.DOMove(GetCardPosition(i), 0.5f).SetEase(Ease.OutElastic);
		}

		DOVirtual.DelayedCall(0.5f, ()=> {
			_state = STATE.IDLE;
		}, true);
	}

	private void SetCards(int gameLevel) {
		int shapeCount = 0;
		switch (gameLevel) {
			case 0 :
				shapeCount = 2;
				_cardImages = _level1CardImages;
				break;

			case 1 :
				shapeCount = 4;
				_cardImages = _level1CardImages;
				break;

			case 2 :
				shapeCount = 8;
				_cardImages = _level2CardImages;
				break;
		}

		_correctCard = Instantiate(_correctCardPref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		_exampleCards = new GameObject[shapeCount];

		// make quiz, answer shapes
		for (int i = 0; i < shapeCount; i++) {
			_exampleCards[i] = Instantiate(_exampleCardPref, Vector3.zero, Quaternion.identity) as GameObject;
			_exampleCards[i].GetComponent<G04Shape>()._shapeNum = i;
		}
	}

	/// <summary>
	/// Indices 0 to 3 form a cross 2 units from the centre and 4 to 7 the corners, so two cards sit
	/// left and right, and four form the cross.
	/// </summary>
	private Vector3 GetCardPosition(int cardIndex) {
		Vector3 retVal;
		switch (cardIndex) {
			case 0: retVal = new Vector3(-2, 0, 0); break;
			case 1: retVal = new Vector3(2, 0, 0); break;
			case 2: retVal = new Vector3(0, 2, 0); break;
			case 3: retVal = new Vector3(0, -2, 0); break;
			
			case 4: retVal = new Vector3(-2, 2, 0); break;
			case 5: retVal = new Vector3(2, -2, 0); break;
			case 6: retVal = new Vector3(2, 2, 0); break;
			case 7: retVal = new Vector3(-2, -2, 0); break;
			default: retVal = new Vector3(0, 0, 0); break;
		}
		return retVal;
	}

	public void OnClickShape(int shapeNum) {
		if (_correctNum == shapeNum) {
			IsCorrect(true);
		} else {
			IsCorrect(false);
		}
	}

	/// <summary>
	/// Rotates a random example card by -90 degrees at level-dependent intervals until the
	/// coroutine is stopped. The rotations are blendable, so overlapping turns on the same card add
	/// up.
	/// </summary>
	IEnumerator GenerateTrap() {
		float waitTime = 0.0f, delayTime = 5.0f;

		// Each branch takes its own range of levels, so higher levels wait less. At level 3 or
		// below, waitTime stays 0 and no rotation starts.
		if (_gameLevel > 3 && _gameLevel <= 5) {
			waitTime = 5.0f; delayTime = 3f;
		} else if (_gameLevel > 5 && _gameLevel <= 7) {
			waitTime = 3.0f; delayTime = 2.0f;
		} else if (_gameLevel > 7 && _gameLevel <= 8) {
			waitTime = 2.0f; delayTime = 1.0f;
		} else if (_gameLevel > 8) {
			waitTime = 1.0f; delayTime = 0.0f;
		}

		if (waitTime > 0.0f) {
			yield return new WaitForSeconds(waitTime);

			while (true) {
				yield return new WaitForSeconds(delayTime);

				int trapShapeIndex = Random.Range(0, _exampleCards.Length);
				_exampleCards[trapShapeIndex].transform.DOBlendableRotateBy(new Vector3(0, 0, -90), 1.0f);
			}
		}
	}
}
