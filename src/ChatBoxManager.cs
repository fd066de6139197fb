/*
 * Shows a self-destroying chat bubble. The message pops in from 0.8 scale with a bounce, stays for
 * the given duration, fades out over one second and is then destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatBoxManager : MonoBehaviour {

	public Text _textMessage;

	public void SetChatBox(string MESSAGE, float DURATION)
	{
		_textMessage.text = MESSAGE;
		
		//TWEEN START
		iTween.ScaleFrom(gameObject, iTween.Hash("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.easeOutBounce, 
		                                         "time", 0.3f, "oncompletetarget", gameObject));

		// iTween calls OncompleteDestroy by its name string, so renaming that method stops the
		// bubble from being destroyed.
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.clear, "delay", DURATION, "time", 1f, 
		                                          "oncomplete", "OncompleteDestroy", "oncompletetarget", gameObject));
	}

	void OncompleteDestroy()
	{
		Destroy(gameObject);
	}

	
}
