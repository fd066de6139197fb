/*
 * Shows one game's head-to-head row. Each setter writes its value straight into its UI element,
 * and the two score properties also keep the int, so reads return the number without parsing the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameRowForMatch : MonoBehaviour {
	public GameObject _gameIcon;
	public Text _textPlayerScore;
	public Text _textOpponentScore;
	public GameObject _nextIcon;
	private int _playerScore;
	private int _opponentScore;
	
	public Sprite GameIcon {
		set{
			this._gameIcon.GetComponent<Image>().sprite = value;
		}
	}
	public int PlayerScore {
		get{
			return this._playerScore;
		}
		set {
			this._textPlayerScore.text = string.Empty + value;
			this._playerScore = value;
		}
	}
	public int OpponentScore {
		get{
			return this._opponentScore;
		}
		
		set {
			this._textOpponentScore.text = string.Empty + value;
			this._opponentScore = value;
		}
	}
	
	/// <summary>
	/// Write-only: true shows the next-arrow object, and false hides it.
	/// </summary>
	public bool SetVisibilityNextIcon {
		set{
			this._nextIcon.SetActive(value);
		}
	}
}
