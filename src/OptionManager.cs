/*
 * Runs the options panel, with Facebook connect, sound, music and push toggles and a more-games
 * link. Each toggle's pressed state is the setting itself; a tap flips the button, writes the new
 * state into GlobalSetting._configData and saves. Start moves the panel one screen width off to
 * the left, and init copies the saved settings onto the buttons on the tenth frame. Update polls a
 * global flag to refresh the Facebook photo and greeting and keeps the ID and version labels
 * current.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour {

	public ToggleButton _butConnectFacebook;
	public ToggleButton _butSound;
	public ToggleButton _butMusic;
	public ToggleButton _butPush;
    public ToggleButton _butMoreGames;
    public Text _txtConnectionMessage;
    public Text _txtPlayerID;
    public Text _txtVerion;

	private int _frame;

    void Start () {
		_butConnectFacebook._isAnimationOn = true;
		_butSound._isAnimationOn = true;
		_butMusic._isAnimationOn = true;
		_butPush._isAnimationOn = true;
		_butMoreGames._isAnimationOn = true;

		_butConnectFacebook.onClick.AddListener(delegate(){
			ConnectFacebook();
		});

		_butSound.onClick.AddListener(delegate(){
			SoundOnOff();
		});

		_butMusic.onClick.AddListener(delegate(){
			MusicOnOff();
		});

		_butPush.onClick.AddListener(delegate(){
			PushOnOff();
		});

        _butMoreGames.onClick.AddListener(delegate () {
            ShowMoreGames();
        });

        // Zero time moves the panel off screen to the left at once.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", -Screen.width, "y", Screen.height / 2, "time", 0f, "easeType", iTween.EaseType.easeOutSine,
            "oncompletetarget", this.gameObject));
    }    

    void init() {
		SetSound(GlobalSetting._configData._isSoundOn);
		SetMusic(GlobalSetting._configData._isMusicOn);
		SetPush(GlobalSetting._configData._isPushNotificationOn);
        
		if(GlobalSetting._fbProfilePhoto != null){
			_butConnectFacebook.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
		}
	}
	
	void Update () {
		// Runs only once, because _frame keeps counting past 10.
		if(_frame == 10){
			init();
		}
		_frame ++;
		// The flag is cleared after one refresh, so each time it is set the photo and greeting are
		// updated once.
		if(GlobalSetting._refrashFacebook){
			if(GlobalSetting._fbProfilePhoto != null){
				_butConnectFacebook.GetComponent<Image>().sprite = GlobalSetting._fbProfilePhoto;
			}
			GlobalSetting._refrashFacebook = false;
			if(GlobalSetting._isLoginDone){
				_txtConnectionMessage.text = "Welcome " + GlobalSetting._fbUserName + "";
			}else{
				_txtConnectionMessage.text = "Please connect";
			}

		}

		// Escape slides this panel off to the left over 0.5 s.
		if( Input.GetKeyUp(KeyCode.Escape)) {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", -Screen.width, "y", Screen.height / 2, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine,
                "oncompletetarget", this.gameObject));
		}

		_txtPlayerID.text = "ID : " + GlobalSetting._configData._uniqId;
		_txtVerion.text = "v" + GlobalSetting._appVersion;
	}
	static public void refrash(){
	}
	
	void ConnectFacebook(){
		// The pressed look serves as the login flag: pressed means connected, so a tap on a
		// pressed button logs out.
		if(_butConnectFacebook._isPressedDown){
			_butConnectFacebook.Released();
			_txtConnectionMessage.text = "로그아웃";
			MainManager.FBLogout();
		}else{
			_butConnectFacebook.Pressed();
			MainManager.FBLogin();
		}
	}

	void SetSound(bool TF){
		if(TF){
			_butSound.Pressed();
		}else{
			_butSound.Released();
		}
	}

	/// <summary>
	/// Flips the button first and then stores its new pressed state, so the button and the saved
	/// setting agree after each tap.
	/// </summary>
	void SoundOnOff(){
		if(_butSound._isPressedDown){
			_butSound.Released();
		}else{
			_butSound.Pressed();
		}

		GlobalSetting._configData._isSoundOn = _butSound._isPressedDown;
		GlobalSetting.saveConfigData("OptionManager");

	}

	void SetMusic(bool TF){
		if(TF){
			_butMusic.Pressed();
		}else{
			_butMusic.Released();
		}
	}

	void MusicOnOff(){
		if(_butMusic._isPressedDown){
			_butMusic.Released();
		}else{
			_butMusic.Pressed();
		}

		GlobalSetting._configData._isMusicOn = _butMusic._isPressedDown;
		GlobalSetting.saveConfigData("OptionManager");
	}

	void SetPush(bool TF){
		if(TF){
			_butPush.Pressed();
		}else{
			_butPush.Released();
		}
	}

	void PushOnOff(){
		if(_butPush._isPressedDown){
			_butPush.Released();
		}else{
			_butPush.Pressed();
		}

		GlobalSetting._configData._isPushNotificationOn = _butPush._isPressedDown;
		GlobalSetting.saveConfigData("OptionManager");
	}

    void ShowMoreGames() {
        _butMoreGames.Animate();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=1234567890123456789");
    }
}
