/*
 * Fills one game-list row, either from plain strings or from a GameDt record, and animates it on
 * request. Only the GameDt overload stores the record, fills the level gauge and switches between
 * the unlocked and locked layouts. Animate reads that stored record to choose a punch or a shake,
 * so it does nothing until SetRowData(GameDt) has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameListTable : Button
{
	public GameObject _imageBackground;
	public GameObject _imageGameIcon;
	public GameObject _imageGameIconLocked;
	public GameObject _imageCategory;
	public GameObject _textGameName;
	public GameObject _textGameLevel;
	public GameObject _textUserScore;
	public GameObject _textLabelScore;
	public GameObject _textLabelLocked;
	public GameObject _levelUpGaugeValue;
	public GameObject _levelUpExpValue;
	public GameObject bannerView;
	/// <summary>
	/// Stays null until SetRowData(GameDt) is called, because the string overloads leave it
	/// unchanged.
	/// </summary>
	private GameDt _gameData;
	//UI length
	public float getHeight ()
	{
		// The row height is the background's rect height, so the background must span the whole
		// row for list spacing to add up.
		RectTransform RT = (RectTransform)this._imageBackground.gameObject.transform;
		return RT.rect.height;
	}
	
	public void setRowData (string GAMENAME, string SCORE)
	{
		this._textGameName.GetComponent<Text> ().text = string.Empty + GAMENAME;
		this._textUserScore.GetComponent<Text> ().text = string.Empty + SCORE;
	}
	
	public void setRowData (Sprite ICON, string GAMENAME, string SCORE, int LEVEL)
	{
		if (ICON != null) {
			// GetComponentsInChildren also returns an Image on _imageGameIcon itself, so if that
			// object has one it is element 0. A null ICON leaves the previous sprite in place.
			Image[] IconImage = _imageGameIcon.GetComponentsInChildren<Image> ();
			IconImage [0].sprite = ICON;
		}
		this._textGameName.GetComponent<Text> ().text = string.Empty + GAMENAME;
		this._textUserScore.GetComponent<Text> ().text = string.Empty + SCORE;
		// A LEVEL of 7 shows "Exp. Lv. 7".
		this._textGameLevel.GetComponent<Text> ().text = "Exp. Lv. " + LEVEL;
	}
	public void SetRowData (GameDt GD)
	{
		this._gameData = GD;
		if (GD.Icon != null) {
			Image[] IconImage = _imageGameIcon.GetComponentsInChildren<Image> ();
			IconImage [0].sprite = GD.Icon;
		}
		this._textGameName.GetComponent<Text> ().text = string.Empty + GD.GameName;
		this._textGameLevel.GetComponent<Text> ().text = "Exp. Lv. " + GD.GameExpLevel;
		
		// Image clamps fillAmount to 0..1, so _levelUpGauge is read as a fraction; for example,
		// 0.25 shows a quarter-full gauge.
		_levelUpGaugeValue.GetComponent<Image> ().fillAmount = GD._levelUpGauge;
				
		if (GD.Access == GameDt.AccessType.UNLOCKED) {
			// The "#,0" format shows a score of 0 as "0", and 12345 as "12,345".
			this._textUserScore.GetComponent<Text> ().text = string.Empty + GD.Score.ToString ("#,0");
			// With GameExpScore 1200 and GameExpMaxScore 5000, this reads "1,200/5,000".
			this._levelUpExpValue.GetComponent<Text> ().text = GD.GameExpScore.ToString ("#,0") + "/" + GD.GameExpMaxScore.ToString ("#,0");
			this._textLabelScore.SetActive(true);
			this._textLabelLocked.SetActive(false);
			_imageGameIconLocked.SetActive (false);
		} else {
			// 잠김 상태의 데이터에 대한 처리
			this._levelUpExpValue.GetComponent<Text> ().text = string.Empty;
			this._textLabelScore.SetActive(false);
			this._textUserScore.SetActive(false);
			this._textLabelLocked.SetActive(true);
			_imageGameIconLocked.SetActive (true); 
		}
		
	}
	
	public void Animate ()
	{
		if (_gameData != null) {
			if (_gameData.Access == GameDt.AccessType.UNLOCKED) {
				// Unlocked rows pulse: the row grows briefly while the icon shrinks, starting 0.1
				// s later.
				iTween.PunchScale (this.gameObject, iTween.Hash ("x", 0.05, "y", 0.05, "time", 0.5f));
				iTween.PunchScale (this._imageGameIcon.gameObject, iTween.Hash ("x", -0.1, "y", -0.1, "time", 1f, "delay", 0.1f));
			} else {
				// Locked rows shake sideways instead, and the icon follows after 0.3 s.
				iTween.ShakePosition (this.gameObject, iTween.Hash ("x", 0.05, "time", 0.3f));
				iTween.ShakePosition (this._imageGameIcon.gameObject, iTween.Hash ("x", -0.1, "y", -0.1, "time", 0.5f, "delay", 0.3f));
			}
		}
	}
}
