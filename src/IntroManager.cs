using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {

	public GameObject _logoTortaro;
	public GameObject _logoRenraren;
	public GameObject _logoSNIP;
	public GameObject _titleBG;
	public Text _textCopyright;

	// Use this for initialization
	void Start () {

		//SET PLATFORM

		if (SystemInfo.deviceType.Equals(DeviceType.Desktop))
		{
			GlobalSetting._device = GlobalDefine.Device.PC;
		}
		else
		{
			GlobalSetting._device = GlobalDefine.Device.Android;
		}

		//LOGO
		iTween.ScaleFrom(_logoTortaro, iTween.Hash("x", 1d, "y", 1d, "easyType", iTween.EaseType.easeOutCirc));
		// The logos start moving half a second in, and all three fade out from 1.5 s over one
		// second.
		iTween.MoveTo(_logoTortaro, iTween.Hash("x", -6d, "y", 0, "easyType", iTween.EaseType.easeOutCirc, "delay", 0.5));
		iTween.FadeTo(_logoTortaro, iTween.Hash("alpha", 0, "delay", 1.5, "time", 1));
		
		iTween.MoveTo(_logoSNIP, iTween.Hash("y", -6.1, "easyType", iTween.EaseType.easeOutCirc, "delay", 0.5));
		iTween.FadeTo(_logoSNIP, iTween.Hash("alpha", 0, "delay", 1.5, "time", 1));
		
		// This logo starts at local x 800 on the right and slides in toward x 6.
		_logoRenraren.transform.localPosition = new Vector3(800, 0, 0);
		iTween.MoveTo(_logoRenraren, iTween.Hash("x", 6d, "y", 0, "easyType", iTween.EaseType.easeOutCirc, "delay", 0.5));
		// Only this fade carries the callback, so OnComplete fires about 2.5 s after Start.
		iTween.FadeTo(_logoRenraren, iTween.Hash("alpha", 0, "delay", 1.5, "time", 1, "oncomplete", "OnComplete", "oncompletetarget", gameObject));

		//Copyright
		iTween.ScaleBy(_textCopyright.gameObject, iTween.Hash("x", 0.8, "y", 0.8, "delay", 0.5f, "time", 1));
	}

	void OnComplete() 
	{
		Camera.main.backgroundColor = new Color32(31, 49, 61, 255);
		iTween.MoveTo(_titleBG, iTween.Hash("x", 0, "y", 0, "easyType", iTween.EaseType.easeOutCirc, "delay", 0f, "time", 0f));
		// FadeFrom brings the title background in from transparent over one second. The following
		// FadeTo waits 3 s, fades it out and then triggers the scene load.
		iTween.FadeFrom(_titleBG, iTween.Hash("alpha", 0, "delay", 0d, "time", 1, "oncompletetarget", gameObject));
		
		iTween.FadeTo(_titleBG, iTween.Hash("alpha", 0, "delay", 3d, "time", 1, "oncomplete", "OnCompleteGotoMainUI", "oncompletetarget", gameObject));
	}

	void OnCompleteGotoMainUI()
	{
		// GetHashCode on the enum value yields its underlying integer, which is used as the
		// scene's build index.
		SceneManager.LoadScene(GlobalSetting.SceanLevel.MAIN.GetHashCode());
	}

}
