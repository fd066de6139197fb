/*
 * A card in a pair-matching game that flips by squashing one side's X scale to zero and then
 * growing the other side. Clicking toggles a check mark. It passes the card to
 * G03GameManager.OnClickShape on select, and null on deselect.
 */
using UnityEngine;
using DG.Tweening;

public class G03Card : MonoBehaviour {
	public int _tagNum = 0;
	public GameObject _checkMark = null;
	public GameObject _backSide = null;
	public GameObject _frontSide = null;

	private G03GameManager _gameManager;
	private G03OnClickDelegate onClickShape;

	// Use this for initialization
	void Start () {
		_gameManager = GameObject.Find("@GM").GetComponent<G03GameManager>();
		onClickShape = new G03OnClickDelegate(_gameManager.OnClickShape);

		SetSelected(false);
		ShowCardFrontSide(false);
	}

	void OnMouseDown () {
		if (!_checkMark.activeInHierarchy) {
			SetSelected(true);
			onClickShape(this);
		} else {
			SetSelected(false);
			onClickShape(null);
		}
	}

	public void SetCardImage(Sprite image) {
		_frontSide.GetComponent<SpriteRenderer>().sprite = image;
		ShowCardFrontSide(true);
	}

	public void SetSelected(bool active) {
		_checkMark.SetActive(active);
	}

	/// <summary>
	/// The collider is on only while the front is shown, so face-down cards ignore clicks between
	/// rounds.
	/// </summary>
	void ShowCardFrontSide(bool show) {
		if (show) {
			Sequence mySequence = DOTween.Sequence();

			mySequence.Append(_backSide.transform.DOScaleX(0, 0.2f));
			mySequence.Append(_frontSide.transform.DOScaleX(1, 0.2f));

			GetComponent<BoxCollider2D>().enabled = true;
		} else {
			Sequence mySequence = DOTween.Sequence();
			
			mySequence.Append(_frontSide.transform.DOScaleX(0, 0.2f));
			mySequence.Append(_backSide.transform.DOScaleX(1, 0.2f));

			GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void ResetCard() {
		gameObject.SetActive(true);
		ShowCardFrontSide(false);
		SetSelected(false);
	}

	public void HideCard() {
		// The card is deactivated after 0.2 s; ResetCard reactivates it for the next question.
		DOVirtual.DelayedCall(0.2f, ()=> {
			gameObject.SetActive(false);
		}, true);
	}
}
