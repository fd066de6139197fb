/*
 * Shows one ranking row. The seven-argument setRowData stores the score as a target, and Update
 * counts the shown score up to it frame by frame. The profile photo comes from ImageDownloader
 * when it has one; otherwise a coroutine downloads it, crops it and hands the sprite back to
 * ImageDownloader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIRankingTable : MonoBehaviour
{
	public GameObject _imageBackground;
	public GameObject _imageUserProfileIcon;
	public Text _textRank;
	public Text _textUserName;
	public GameObject _imgCountry;
	public Text _textScore;
	public Text _textLevel;
	public Sprite _imageUserProfileIconDefault;
	private int _myScore;
	/// <summary>
	/// The value currently displayed while counting toward _myScore.
	/// </summary>
	private int _myScoreCurrent;
	private string _unit = "P";
	
	void start ()
	{
		_imageUserProfileIconDefault = _imageUserProfileIcon.GetComponent<Image> ().sprite;
	}
	
	void Update ()
	{
		// Each frame adds the largest step (100000, 10000, 1000, 100, 10 or 1) that is strictly
		// smaller than the gap, so the count never overshoots. From 0 to 123456 it takes
		// 1+2+3+4+5+6 = 21 frames and ends exactly at 123456. A target lower than the current
		// count changes nothing.
		if (_myScoreCurrent < _myScore) {
			if (_myScore - _myScoreCurrent > 100000) {
				_myScoreCurrent += 100000;
			} else if (_myScore - _myScoreCurrent > 10000) {
				_myScoreCurrent += 10000;
			} else if (_myScore - _myScoreCurrent > 1000) {
				_myScoreCurrent += 1000;
			} else if (_myScore - _myScoreCurrent > 100) {
				_myScoreCurrent += 100;
			} else if (_myScore - _myScoreCurrent > 10) {
				_myScoreCurrent += 10;
			} else {
				_myScoreCurrent += 1;
			}
			// Written only while counting, so the score text of the four-string setRowData stays.
			this._textScore.text = string.Empty + _myScoreCurrent.ToString ("#,0") + this._unit;
		}
	}
	//UI length
	public float getHeight ()
	{
		RectTransform RT = (RectTransform)this._imageBackground.gameObject.transform;
		return RT.rect.height;
	}
	
	public void SetBackgroundColor (Color COL)
	{
		this._imageBackground.GetComponent<Image> ().color = COL;
	}
	
	public void setRowData (string RANK, string USERNAME, string SCORE, string LEVEL)
	{
		this._textRank.text = string.Empty + RANK;
		this._textUserName.text = string.Empty + USERNAME;
		this._textScore.text = string.Empty + SCORE;
		this._textLevel.text = string.Empty + LEVEL;
	}
	
	public void setRowData (string RANK, Sprite FLAG, string USERNAME, string SCORE, string UNIT, string LEVEL, string PHOTO_URL)
	{
		this._textRank.text = string.Empty + RANK;
		if (FLAG != null) {
			Image[] IconImage = _imgCountry.GetComponentsInChildren<Image> ();
			IconImage [0].sprite = FLAG;
		}
		
		this._textUserName.text = string.Empty + USERNAME;
		// int.Parse throws on text that isn't a plain whole number, such as "1,234".
		// _myScoreCurrent is not reset here, so a second call counts on from the value already
		// shown.
		this._myScore = int.Parse (SCORE);
		this._textScore.text = "0" + UNIT;
		this._unit = UNIT;
		this._textLevel.text = string.Empty + LEVEL;	

		// Empty or one-character URLs skip the photo and keep the current icon.
		if (PHOTO_URL.Length > 1) {			
			Sprite SPR = ImageDownloader.getImage (PHOTO_URL);
			if (SPR != null) {
				this._imageUserProfileIcon.GetComponent<Image> ().sprite = SPR;
			} else if(PHOTO_URL.Equals(string.Empty)) {
				this._imageUserProfileIcon.GetComponent<Image> ().sprite = this._imageUserProfileIconDefault;
			}else {
				StartCoroutine (setImage (PHOTO_URL));
			}
		}
	}
	
	
	IEnumerator setImage (string URL)
	{		
		Texture2D texture = new Texture2D (120, 120);
		
		// The width parameter is appended with "&", so the URL is expected to carry a query string
		// already.
		WWW www = new WWW (URL+"&width=240");
		yield return www;
		// LoadImageIntoTexture resizes the texture to the downloaded image, so 120x120 is only a
		// starting size.
		www.LoadImageIntoTexture (texture);
		if (www.error != null) {
			texture = null;
		}
		www.Dispose ();
		www = null;
		if (texture != null) {
			// The crop is centred on the image; for example, a 240x240 image gives a centre of
			// (120, 120), with 120 as the third argument.
			Texture2D _circleTexture = ImageDownloader.CalculateTexture (texture.width, texture.height, 120f, texture.width / 2, texture.height / 2, texture);
			Sprite _sprUserPhoto = Sprite.Create (_circleTexture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
			this._imageUserProfileIcon.GetComponent<Image> ().sprite = _sprUserPhoto;
			// The sprite is registered under the URL without the width suffix, the same key that
			// getImage is called with.
			ImageDownloader.setImage (URL, _sprUserPhoto);
		} else {
			// On a download error, the default sprite is put back.
			this._imageUserProfileIcon.GetComponent<Image> ().sprite = _imageUserProfileIconDefault;
		}
	}
}
