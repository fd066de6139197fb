/*
 * Result window that shows five ready-formatted strings. It is activated and springs in from 0.8
 * scale. Its close button shrinks the window to zero and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGameResultWindowUIManager : MonoBehaviour {

	#region Inspector Variables
	public Text _title;
	public Text _resultScore;
	public Text _nuronGained;
	public Text _countCorrect;
	public Text _countWrong;
	public ToggleButton _butClose;
	#endregion


	#region MonoBehaviour Functions
	void Start() {
		//Button
		_butClose.onClick.AddListener(new UnityEngine.Events.UnityAction(() => {
			HideWindow();	
		}));

	}
	#endregion	

	#region Public Functions
	///<summary>
	///게임종료 후 결과창을 보여줍니다.
	///</summary>
	///<param name="TITLE">타이틀.</param>
	///<param name="RESULT_SCORE">결과 스코어.</param>
	///<param name="NURON_GAINED">획득한 뇌(신경) 갯수.</param>
	///<param name="CNT_CORRECT">맞춘 문제 수 </param>
	///<param name="CNT_WRONG">틀린 문제 수 </param>
	public void ShowResultWindow(string TITLE, string RESULT_SCORE, string NURON_GAINED, string CNT_CORRECT, string CNT_WRONG){
		_title.text = TITLE;
		_resultScore.text = RESULT_SCORE;
		_nuronGained.text = NURON_GAINED;
		_countCorrect.text = CNT_CORRECT;
		_countWrong.text = CNT_WRONG;
		// Activated before the scale tween so the tween can run on a visible object.
		this.gameObject.SetActive(true);
		iTween.ScaleFrom(gameObject, iTween.Hash("y", 0.8f, "x", 0.8f, "easeType", iTween.EaseType.spring, "time", 0.3f));
	}

	/// <summary>
	/// Destroys the window only when the shrink tween ends, so showing it again needs a new
	/// instance.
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
