/*
 * Shows a toast text that bounces in, waits DURATION seconds, slides away and then destroys its
 * own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastManager : MonoBehaviour {

	public Text _textMessage;
	
	public ToastManager () {}
	
	public void SetToast(string MESSAGE, float DURATION)
	{
		_textMessage.text = MESSAGE;

		iTween.ScaleFrom(gameObject, iTween.Hash(
			"y", 0.8f, "x", 0.8f,
			"easeType", iTween.EaseType.easeOutBounce,
			"time", 0.3f
		));
		iTween.MoveTo(gameObject, iTween.Hash(
			"y", -5,
			"delay", DURATION,
			"time", 1f,
			"oncomplete", "OncompleteDestroy",
			"oncompletetarget", gameObject
		));
	}

	/// <summary>
	/// Reached by name through iTween's oncomplete, so renaming it stops the destroy.
	/// </summary>
	private void OncompleteDestroy()
	{
		Destroy(gameObject);
	}
}
