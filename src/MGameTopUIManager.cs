using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar of a mini game: the time left as a gauge (CurrentTime / MaxTime, clamped to 0..1)
/// and the round count as "current/max". It only shows the values its game sets; it does not count
/// down or move itself (the game slides it in with iTween).
/// </summary>
public class MGameTopUIManager : MonoBehaviour {

	#region Inspector Variables
	public Image _imgTimeGauge;
	public Text _textQuizCount;
	#endregion

	private float _maxTime;
	private float _currentTime;
	private int _maxQuizCount;
	private int _currentQuizCount;

	#region Properties
	public float MaxTime {
		get{
			return this._maxTime;
		}
		set{
			this._maxTime = value;
			UpdateTimeGauge();
		}
	}

	public float CurrentTime {
		get{
			return this._currentTime;
		}
		set{
			this._currentTime = value;
			UpdateTimeGauge();
		}
	}

	public int MaxQuizCount {
		get{
			return this._maxQuizCount;
		}
		set{
			this._maxQuizCount = value;
			UpdateQuizCount();
		}
	}

	public int CurrentQuizCount {
		get{
			return this._currentQuizCount;
		}
		set{
			this._currentQuizCount = value;
			UpdateQuizCount();
		}
	}
	#endregion

	#region MonoBehaviour Functions
	void Start() {
		UpdateTimeGauge();
		UpdateQuizCount();
	}
	#endregion

	#region Private Functions
	/// <summary>
	/// A MaxTime of 0 or below shows an empty gauge. G08 counts CurrentTime up past MaxTime during
	/// its demo, so the fill is clamped.
	/// </summary>
	void UpdateTimeGauge() {
		if (_imgTimeGauge == null) {
			return;
		}

		float fill = 0f;
		if (_maxTime > 0f) {
			fill = _currentTime / _maxTime;
		}
		if (fill < 0f) {
			fill = 0f;
		} else if (fill > 1f) {
			fill = 1f;
		}
		_imgTimeGauge.fillAmount = fill;
	}

	void UpdateQuizCount() {
		if (_textQuizCount == null) {
			return;
		}

		_textQuizCount.text = _currentQuizCount + "/" + _maxQuizCount;
	}
	#endregion
}
