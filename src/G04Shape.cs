using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class G04Shape : MonoBehaviour {
	public int _shapeNum = 0;

	private G04GameManager _gameManager;
	private OnClickDelegate onClickShape;

	// Use this for initialization
	void Start () {
		// The manager is looked up by the scene name "@GM"; clicks report this card's slot index.
		_gameManager = GameObject.Find("@GM").GetComponent<G04GameManager>();
		onClickShape = new OnClickDelegate(_gameManager.OnClickShape);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown () {
		onClickShape(_shapeNum);
	}
}
