/*
 * Shows a game's name, icon and instructions, then loads that game's scene when the play button is
 * clicked or when the countdown set by SetGameInfo runs out, with the button's circular gauge
 * showing the time left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;


public class TutorialManager : MonoBehaviour {

	public Text _textHowToPlay;
	public GameObject _tbutPlay;	//	PENTING tbutPlay 
	public Text _textGameName;
	public GameObject _gameIcon;

	private ToggleButton _toggleButPlay;
	private ButtonGaugeCircular _toggleButPlayGauge;

	/// <summary>
	/// Starts at 99 so auto-play waits until SetGameInfo sets the real delay.
	/// </summary>
	private float _timer = 99;
	private float _maxDelay = 5;

	private int _gameID;
	private int _frame;
	
	void Start () {

		_toggleButPlay = _tbutPlay.GetComponent<ToggleButton>();
		_toggleButPlay.onClick.AddListener(() => { DoPlay(_toggleButPlay); });
		_toggleButPlayGauge = _tbutPlay.GetComponent<ButtonGaugeCircular>();
	}

	void Update () {

		// DoPlay is called on each frame while the timer is below zero.
		if(_timer < 0)
		{
			DoPlay(_toggleButPlay);
		}		
		_timer -= Time.deltaTime;
		_frame++;
		// Pulses the button once every 100 frames.
		if(_frame % 100 == 0)
		{
			_toggleButPlay.Animate();
		}
		// Fraction of time left, e.g. 2.5 of 5 seconds gives 0.5; it goes negative once time is
		// up.
		_toggleButPlayGauge.initAmount = _timer/_maxDelay;
		
	}

	public void SetGameInfo(int GAMEID, float GOAFTER, string GAMENAME, string HOWTOPLAY)
	{
		_gameID = GAMEID;
		_timer = GOAFTER;
		_maxDelay = GOAFTER;

		_textHowToPlay.text  = "Howto : \n" + HOWTOPLAY;
		_textGameName.text 	 = "" + GAMENAME;
	}

	public void SetGameInfo(int GAMEID, float GOAFTER, Sprite ICON, string GAMENAME, string HOWTOPLAY)
	{
		_gameID = GAMEID;
		_timer = GOAFTER;
		_maxDelay = GOAFTER;

		_textHowToPlay.text  = "Howto : \n" + HOWTOPLAY;
		_textGameName.text 	 = "" + GAMENAME;
		_gameIcon.GetComponent<Image>().sprite = ICON;
	}

	public void SetGameInfo(int GAMEID, int LEVEL, float GOAFTER, Sprite ICON, string GAMENAME, string HOWTOPLAY)
	{
		_gameID = GAMEID;
		_timer = GOAFTER;
		_maxDelay = GOAFTER;

		_textHowToPlay.text  = "Howto : \n" + HOWTOPLAY;
		_textGameName.text 	 = "" + GAMENAME;
		_gameIcon.GetComponent<Image>().sprite = ICON;
	}

	private void DoPlay(ToggleButton BUT)
	{
		BUT.Animate();
		
		// _gameID is used both as the training game enum value and as the build index of the scene
		// to load.
		GlobalSetting.SetTrainingGame((GlobalSetting.SceanLevel)_gameID);
		SceneManager.LoadScene(_gameID);
	}

}
