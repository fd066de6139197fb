/*
 * Shows a finished match's score with a play button that counts down to the next battle.
 * setGameInfo sets the score text and the countdown, and Update drains the timer each frame and
 * fills the button's circular gauge. DoPlay runs on tap or once the timer drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchResultManager : MonoBehaviour {

	public Text _textScore;
	public GameObject _tbutPlay;

	private ToggleButton _toggleButPlay;
	private ButtonGaugeCircular _toggleButPlayGauge;
	private int _gameID;
	private int _frame;
	private float _timer = 99;
	private float _maxDelay = 5;

	// Use this for initialization
	void Start () {
		_toggleButPlay = _tbutPlay.GetComponent<ToggleButton>();
		_toggleButPlay.onClick.AddListener(delegate(){
			DoPlay(_toggleButPlay);
		});

		_toggleButPlayGauge = _tbutPlay.GetComponent<ButtonGaugeCircular>();
	}
	
	// Update is called once per frame
	void Update () {
		if(_timer < 0){
			DoPlay(_toggleButPlay);
		}

		_timer -= Time.deltaTime;
		_frame ++;
		if(_frame % 100 == 0){
			_toggleButPlay.Animate();
		}
		// Gauge fill is time left over total: with a 5 s duration and 2 s left it shows 0.4.
		_toggleButPlayGauge.initAmount = _timer / _maxDelay;
	}

	public void setGameInfo(int GAMEID, float DURATION, string SCORE){
		_gameID = GAMEID;
		_timer = DURATION;
		_maxDelay = DURATION;
		_textScore.text = "" + SCORE;
	} 

	void DoPlay( ToggleButton BUT ){
		BUT.Animate();

        if (!GlobalSetting.GotoNextBattle() ) {
            base.gameObject.SetActive(false);
        }

    }
}
