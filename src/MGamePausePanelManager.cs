/*
 * Pause window that is sized to the screen and springs in from 0.8 scale. Its resume button
 * shrinks it to zero and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGamePausePanelManager : MonoBehaviour {

	#region Inspector Variables
	public Text _content;
	public ToggleButton _butStop;
	public ToggleButton _butResume;
	#endregion


	#region MonoBehaviour Functions
	void Start() {
		//Button
		_butResume.onClick.AddListener(new UnityEngine.Events.UnityAction(() => {
			HideWindow();	
		}));

		GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		iTween.ScaleFrom(gameObject, iTween.Hash("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}
	#endregion	

	#region Public Functions
	/// <summary>
	/// Destruction waits for the shrink tween, whose callback iTween calls by name.
	/// </summary>
	public void HideWindow(){
		iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "x", 0f, "easeType", iTween.EaseType.spring, "time", 0.3f,
			"oncomplete", "DistroyAfterHide", "oncompletetarget", gameObject));	
	}
	#endregion

	#region Private Functions
	void DistroyAfterHide() {
		Destroy(gameObject);
	}
	#endregion
}
