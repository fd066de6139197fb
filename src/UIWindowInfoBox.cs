/*
 * A pop-up info box. Each ShowWindow overload fills the title, message, and optional icon and
 * value, picks the button footer, activates the box and scales it in. Every button only hides the
 * box, and hiding shrinks it to nothing and then destroys its GameObject, so each instance is
 * shown once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIWindowInfoBox : MonoBehaviour
{
	/// <summary>
	/// CANCEL_ONLY shows the centre footer; CANCEL_OK shows the left and right footers instead.
	/// </summary>
	public enum ButtonType
	{
		CANCEL_ONLY,
		CANCEL_OK
	}
	
	/// <summary>
	/// These values index _icons in declaration order, so the array needs six sprites in this
	/// order.
	/// </summary>
	public enum IconType
	{
		CAUTION,
		NOTICE,
		MESSAGE,
		GIFT,
		LEVEL_UP,
		UNLOCKGAME
	}
	public Text _title;
	public Text _message;
	public GameObject _icon;
	public Text _value;
	
	public GameObject _panTailCenter;
	public GameObject _panTailLeft;
	public GameObject _panTailRight;
	
	public ToggleButton _butClose;
	public Button _butOk;
	public Button _butCancel;
	
	/// <summary>
	/// Read through IconType's GetHashCode, which for an enum is its numeric value; for example,
	/// LEVEL_UP gives index 4.
	/// </summary>
	public Sprite[] _icons;
	//버튼 타입 정의
	public ButtonType _buttonType;	
	//아이콘 타입 정의
	public IconType _iconType;	
	
	// Use this for initialization
	void Start ()
	{
		// Added once in Start; none of the buttons does more than close the window here.
		_butClose.onClick.AddListener (() => {
			this.HideWindow ();
		});
		
		_butCancel.onClick.AddListener (() => {
			this.HideWindow ();
		});
		
		_butOk.onClick.AddListener (() => {
			this.HideWindow ();
		});
	}
	
	//입력없이 타이틀, 메시지만
	public void ShowWindow (string TITLE, string MESSAGE, ButtonType BTYPE)
	{	
		this._buttonType = BTYPE;
		this._title.text = TITLE;
		this._message.text = MESSAGE;
		this._value.text = string.Empty;
		// The text-only and value overloads hide the icon.
		this._icon.SetActive (false);
		if (BTYPE == ButtonType.CANCEL_ONLY) {
			this._panTailCenter.SetActive (true);
			this._panTailLeft.SetActive (false);
			this._panTailRight.SetActive (false);
		} else {
			this._panTailCenter.SetActive (false);
			this._panTailLeft.SetActive (true);
			this._panTailRight.SetActive (true);
		}
		this.gameObject.SetActive (true);
		// ScaleFrom grows the box from 0.8 of its current scale back to full size over 0.3 s with
		// a spring ease.
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}
	
	//아이콘만, 타이틀, 메시지
	public void ShowWindow (string TITLE, string MESSAGE, IconType ICONTYPE, ButtonType BTYPE)
	{	
		this._buttonType = BTYPE;
		this._title.text = TITLE;
		this._message.text = MESSAGE;
		this._value.text = string.Empty;
		Image ICON = this._icon.GetComponent<Image> ();
		// Out-of-range indexes throw if _icons holds fewer sprites than IconType has values.
		ICON.sprite = _icons [ICONTYPE.GetHashCode ()];
		if (BTYPE == ButtonType.CANCEL_ONLY) {
			this._panTailCenter.SetActive (true);
			this._panTailLeft.SetActive (false);
			this._panTailRight.SetActive (false);
		} else {
			this._panTailCenter.SetActive (false);
			this._panTailLeft.SetActive (true);
			this._panTailRight.SetActive (true);
		}
		this.gameObject.SetActive (true);
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}
	
	//타이틀, 메시지, 값
	public void ShowWindow (string TITLE, string MESSAGE, string VALUE, ButtonType BTYPE)
	{	
		this._buttonType = BTYPE;
		this._title.text = TITLE;
		this._message.text = MESSAGE;
		this._value.text = VALUE;
		this._icon.SetActive (false);
		if (BTYPE == ButtonType.CANCEL_ONLY) {
			this._panTailCenter.SetActive (true);
			this._panTailLeft.SetActive (false);
			this._panTailRight.SetActive (false);
		} else {
			this._panTailCenter.SetActive (false);
			this._panTailLeft.SetActive (true);
			this._panTailRight.SetActive (true);
		}
		this.gameObject.SetActive (true);
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}
	
	//전체 옵션
	public void ShowWindow (string TITLE, string MESSAGE, IconType ICONTYPE, string VALUE, ButtonType BTYPE)
	{	
		this._buttonType = BTYPE;
		this._title.text = TITLE;
		this._message.text = MESSAGE;
		this._value.text = VALUE;
		Image ICON = this._icon.GetComponent<Image> ();
		ICON.sprite = _icons [ICONTYPE.GetHashCode ()];
		if (BTYPE == ButtonType.CANCEL_ONLY) {
			this._panTailCenter.SetActive (true);
			this._panTailLeft.SetActive (false);
			this._panTailRight.SetActive (false);
		} else {
			this._panTailCenter.SetActive (false);
			this._panTailLeft.SetActive (true);
			this._panTailRight.SetActive (true);
		}
		this.gameObject.SetActive (true);
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}
	
	public void HideWindow ()
	{
		// When the 0.3 s shrink ends, iTween calls DistroyAfterHide by name on this GameObject, so
		// that string and the method name must stay in step.
		iTween.ScaleTo (this.gameObject, iTween.Hash ("y", 0.0f, "x", 0.0f, "easeType", iTween.EaseType.spring, "time", 0.3f, "oncomplete", "DistroyAfterHide", "oncompletetarget", this.gameObject ));
	}
	
	void DistroyAfterHide ()
	{
		// This removes the box for good; showing another one needs a new instance.
		Destroy (this.gameObject);
	}
}
