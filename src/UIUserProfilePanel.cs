/*
 * Holds the profile panel's name, country, photo and flag as pass-through properties on the UI
 * elements. It spins a progress image each frame while IsLoading is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUserProfilePanel : MonoBehaviour
{
	public GameObject _imageProgress;
	public GameObject _imageProfile;
	public Text _textUserName;
	public Text _textUserCountry;
	public GameObject _imageCountry;
	private bool _isLoading;
	
	void Update ()
	{
		if (_isLoading) {
			// fillAmount grows by the frame time, so one full sweep takes about a second before it
			// wraps back to 0.
			_imageProgress.GetComponent<Image> ().fillAmount += Time.deltaTime;
			if (_imageProgress.GetComponent<Image> ().fillAmount >= 1) {
				_imageProgress.GetComponent<Image> ().fillAmount = 0;
			}
		}
	}
	
	public bool IsLoading {
		set {
			this._isLoading = value;
			// Setting the flag either way empties the progress image, so a new load starts from
			// zero and the image stays empty once loading stops.
			this._imageProgress.GetComponent<Image> ().fillAmount = 0;
		}
		get {
			return this._isLoading;
		}
	}
	
	
	public string UserName {
		get {
			return _textUserName.text;
		}
		set {
			_textUserName.text = value;
		}
	}
	public string UserCountry {
		get {
			return _textUserCountry.text;
		}
		set {
			_textUserCountry.text = value;
		}
	}
	public Sprite UserProfileImage {
		set {
			_imageProfile.GetComponent<Image> ().sprite = value;
		}
	}
	public Sprite UserCountryFlag {
		set {
			this._imageCountry.GetComponent<Image> ().sprite = value;
		}
	}
}
