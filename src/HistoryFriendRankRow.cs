/*
 * Fills one friend-ranking row's three labels: the rank gets a trailing dot, and the score gets
 * group separators, so 1234567 shows as 1,234,567.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryFriendRankRow : MonoBehaviour {

	public Text _rank;
	public Text _name;
	public Text _score;

	public void setData(int RANK, string NAME, int SCORE) {
		_rank.text = RANK + ".";
		_name.text = NAME + string.Empty;
		_score.text = SCORE.ToString("#,#");
	}
}
