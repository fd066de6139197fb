/*
 * Fills a mail list row from a MailDt. It picks the type icon and item badge by mail type, then
 * shows the title, or the body when the title is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMailListRow : Button
{
	public GameObject _imageBackground;
	public GameObject _imageMailTypeIcon;
	public Text _sender;
	public Text _mailTitle;
	public GameObject _itemIcon;
	/// <summary>
	/// Indexed 0, 1 and 2 for text, item and notice mail, so it needs at least three sprites.
	/// </summary>
	public Sprite[] _typeIcon;
	//UI length
	public float getHeight ()
	{
		RectTransform RT = (RectTransform)this._imageBackground.gameObject.transform;
		return RT.rect.height;
	}
	
	public void SetRowData (MailDt ITEMDATA)
	{
		// A mail type not listed here leaves the icon and item badge as they were.
		switch (ITEMDATA.MailType) {
		case MailDt.MType.MESSAGE_TEXT:
			this._imageMailTypeIcon.GetComponent<Image> ().sprite = _typeIcon [0];
			this._itemIcon.SetActive (false);
			break;
		case MailDt.MType.MESSAGE_ITEM:
			this._imageMailTypeIcon.GetComponent<Image> ().sprite = _typeIcon [1];
			this._itemIcon.SetActive (true);
			break;
		// Notices have no sender line, so the title is widened to 480 by 80 and moved to (120,
		// -50) to take its place.
		case MailDt.MType.NOTICE:
			this._imageMailTypeIcon.GetComponent<Image> ().sprite = _typeIcon [2];
			this._itemIcon.SetActive (false);
			this._sender.enabled = false;
			RectTransform RT = _mailTitle.GetComponent<RectTransform> ();
			RT.sizeDelta = new Vector3 (480f, 80f);
			RT.localPosition = new Vector3 (120f, -50);
			break;
		}
		this._sender.text = "From:" + ITEMDATA.SenderId + "(" + ITEMDATA.SenderName + ")";
		this._mailTitle.text = string.Empty + ITEMDATA.MailTitle;
		// A mail with an empty title shows its content in the title field instead.
		if (ITEMDATA.MailTitle.Equals (string.Empty))
			this._mailTitle.text = string.Empty + ITEMDATA.MailContent;
	}
	
	public void Animate ()
	{
		iTween.PunchScale (this.gameObject, iTween.Hash ("x", 0.05, "y", 0.05, "time", 0.5f));
	}
}
