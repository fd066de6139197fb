/*
 * Fills a talk list row from a TalkDt with name, date, text and icon. It then replaces the icon
 * with the user's photo, taken from ImageDownloader or from a download coroutine that crops the
 * photo and registers it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITalkListRow : Button
{
	public GameObject _imageBackground;
	public GameObject _imageUserProfileIcon;
	public Text _userName;	
	public Text _writeDate;	
	public Text _contents;
	//UI length
	public float getHeight ()
	{
		RectTransform RT = (RectTransform)this._imageBackground.transform;
		return RT.rect.height;
	}
	
	public void SetRowData (TalkDt GD)
	{
		if (GD.UserIcon != null) {
			this._imageUserProfileIcon.GetComponent<Image> ().sprite = GD.UserIcon;
		}

		// The user id is shown unless a non-empty UserName replaces it.
		_userName.text = string.Empty + GD.UserId;
		if(!GD.UserName.Equals(string.Empty))
			_userName.text = string.Empty + GD.UserName;
		
		_writeDate.text = GD.WriteDate;
		// Dates containing a colon, such as a time like "14:05", are drawn red at alpha 155 of
		// 255.
		if(GD.WriteDate.Contains(":"))
			_writeDate.color = new Color32((byte)255,(byte)0,(byte)0,(byte)155);
		
		_contents.text = GD.Content;
		
		// Photo strings of length 0 or 1 are skipped, which leaves UserIcon or the previous
		// sprite.
		if (GD.UserPhoto.Length > 1) {			
			Sprite SPR = ImageDownloader.getImage (GD.UserPhoto);
			if (SPR != null) {
				this._imageUserProfileIcon.GetComponent<Image> ().sprite = SPR;
			} else {
				StartCoroutine (setImage (GD.UserPhoto));
			}
		}
	}
	
	public void Animate ()
	{
		iTween.PunchScale (this.gameObject, iTween.Hash ("x", 0.05, "y", 0.05, "time", 0.5f));
	}
	
	
	IEnumerator setImage (string URL)
	{		
		Texture2D texture = new Texture2D (120, 120);
		
		WWW www = new WWW (URL+"&width=240");
		yield return www;
		www.LoadImageIntoTexture (texture);
		// On a download error the texture is dropped and the icon stays as SetRowData left it.
		if (www.error != null) {
			texture = null;
		}
		www.Dispose ();
		www = null;
		if (texture != null) {
			// This is the same centred crop as the ranking row; a 240x240 photo is centred at
			// (120, 120).
			Texture2D _circleTexture = ImageDownloader.CalculateTexture (texture.width, texture.height, 120f, texture.width / 2, texture.height / 2, texture);
			Sprite _sprUserPhoto = Sprite.Create (_circleTexture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
			this._imageUserProfileIcon.GetComponent<Image> ().sprite = _sprUserPhoto;
			ImageDownloader.setImage (URL, _sprUserPhoto);
		}
	}
}
