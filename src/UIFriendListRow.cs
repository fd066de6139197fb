/*
 * Fills one friend-list row with name, level, score and profile picture, and raises onClicked when
 * pressed. A photo is taken from ImageDownloader's cache when present; otherwise setImage
 * downloads it, shapes it with CalculateTexture, shows it and caches it by URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using JsonFx.Json;

using DG.Tweening;

public class UIFriendListRow : Button {

	public delegate void ClickAction();  
	public event ClickAction onClicked;  

	public GameObject _imageBackground;
	public GameObject _imageUserProfileIcon;
	public Text _userName;
	public Text _userLevel;
	public Text _userScore;

	private void OnMouseDown()
	{
		if (onClicked != null) {
			
			Debug.Log(" HAS CLICK");
			onClicked();
			
		} else {
			Debug.Log("NO CLICKLISTENER");
		}
	}

	public float getHeight()
	{
		// Height is read from the background image's RectTransform, so that child sets the row
		// height.
		RectTransform _RT = (RectTransform)_imageBackground.gameObject.transform;
		return _RT.rect.height;
	}

	public void setRowData(string USERNAME, string LEVEL, string SCORE)
	{
		_userName.text 	 =	""+USERNAME;
		_userLevel.text  = 	""+LEVEL;
		_userScore.text  = 	""+SCORE;
	}

	public void setRowData(string UPROFILE, string USERNAME, string LEVEL, string SCORE)
	{
		_userName.text 	 =	""+USERNAME;
		_userLevel.text  = 	""+LEVEL;
		_userScore.text  = 	""+SCORE;

		// Paths of length 0 or 1 are skipped and leave the current icon.
		if(UPROFILE.Length > 1)
		{
			Sprite spr_profile = ImageDownloader.getImage(UPROFILE);
			if(spr_profile != null)
			{
				_imageUserProfileIcon.GetComponent<Image>().sprite = spr_profile;
			}else{
				StartCoroutine(setImage(UPROFILE));
			}
		}
	}

	public void SetRowData(FriendDt GD)
	{
		if (GD.Icon != null) {
			Image[] _iconImages = 	_imageUserProfileIcon.GetComponentsInChildren<Image>();
			_iconImages[0].sprite  = GD.Icon;
		}

		_userName.text 	 =	""+GD.Id;
		_userLevel.text  = 	"Level "+GD.Level;
		// The "#,#" format groups thousands, e.g. 1234567 gives "1,234,567"; a score of 0 gives an
		// empty string.
		_userScore.text  = 	""+GD.Score.ToString("#,#");
				
		if(GD.UserPhoto.Length > 1)
		{
			Sprite spr_profile = ImageDownloader.getImage(GD.UserPhoto);
			if(spr_profile != null)
			{
				_imageUserProfileIcon.GetComponent<Image>().sprite = spr_profile;
			}else{
				StartCoroutine(setImage(GD.UserPhoto));
			}
		}
	}

	/*******************************************
	 *	Animation and Tweening 
	****************************************/
	public void Animate(){
		iTween.PunchScale(this.gameObject, iTween.Hash("x", 0.05, "y", 0.05,"time", 0.5f));
	}

	private IEnumerator setImage(string URL)
	{
		Texture2D texture = new Texture2D(120, 120);
		// The width parameter is appended with &, so URL should already contain a query string.
		WWW www = new WWW( URL + "&width=240");
		
		yield return www;
		
		www.LoadImageIntoTexture(texture);
		// On a download error the texture is dropped and nothing is shown or cached.
		if(www.error != null)
		{
			texture = null;
		}
		www.Dispose();
        www = null;
		
		if(texture != null)
		{
			Texture2D _circleTexture = ImageDownloader.CalculateTexture(texture.width, texture.height, 120.0f, texture.width/2, texture.height/2, texture);
			Sprite _sprUserPhoto = Sprite.Create(_circleTexture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(.5f, .5f));
			
			_imageUserProfileIcon.GetComponent<Image>().sprite = _sprUserPhoto;
			// Cached under the URL without "&width=240", the key that later getImage calls with
			// the same URL use.
			ImageDownloader.setImage(URL, _sprUserPhoto);
		}
	}
} 
