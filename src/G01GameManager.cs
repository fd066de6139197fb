using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Push game: a blue arrow is pushed the way it points and a red arrow the opposite way; the push's
/// direction is the larger axis of the move from where the drag began to where it ended.
/// </summary>
public class G01GameManager : GameManager
{
	// Shows the arrow as one of _arrowTexts, in blue or red.
	public Text _arrowText;

	// Up, right, down, left: the opposite of a direction is two steps round.
	private string[] _arrowTexts = { "↑", "→", "↓", "←" };

	private Vector3 _dragStartPosition;
	private int _arrowDirection;
	private bool _isRedArrow;

	private int _redRatio;

	void SetNewArrow()
	{
		// A red arrow appears when the roll is below _redRatio, so the chance is _redRatio out of
		// 9; ratio 5 gives 5/9.
		int redRandomByNine = Random.Range(0, 9); //0~8

		_isRedArrow = redRandomByNine < _redRatio;
		_arrowDirection = Random.Range(0, 4);

		_arrowText.text = _arrowTexts[_arrowDirection];
		_arrowText.color = _isRedArrow ? Color.red : Color.blue;

		_state = STATE.IDLE;
	}

	protected override void OpenStage(int gameLevel)
	{
		switch (gameLevel)
		{
			case 0:
				_redRatio = 1;
				break;
			case 1:
				_redRatio = 5;
				break;
			case 2:
				_redRatio = 8;
				break;
		}
	}

	protected override void CloseState()
	{

	}

	protected override void GenerateQuestion()
	{
		SetNewArrow();
	}

	public void StartDrag()
	{
		_dragStartPosition = Input.mousePosition;
	}

	public void EndDrag()
	{
		// The arrow need not follow the finger: only the move from the drag's start counts.
		Vector3 move = Input.mousePosition - _dragStartPosition;

		int pushDirection;
		if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
		{
			pushDirection = move.x > 0 ? 1 : 3;
		}
		else
		{
			pushDirection = move.y > 0 ? 0 : 2;
		}

		if (_isRedArrow)
		{
			IsCorrect(pushDirection == (_arrowDirection + 2) % 4);
		}
		else
		{
			IsCorrect(pushDirection == _arrowDirection);
		}
	}
}
