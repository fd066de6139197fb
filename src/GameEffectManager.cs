/*
 * 2D twin of the 3D effect helper: the same iTween show, fly and destroy steps, but it uses
 * Rigidbody2D for flight. It also clears drag, keeps z at 0 and uses a spring ease when flying up.
 */
using UnityEngine;
public class GameEffectManager : MonoBehaviour {
	float _delay;
	bool _isMoving;
	bool _SetFly;
	int _frame;
	
	public Vector3 userDirection = Vector3.right;
	public float force = 1000f;

	public static int movespeed = 50;
	public bool IsMoving
	{
		get
		{
			return _isMoving;
		}
		set
		{
			_isMoving = value;
		}
	}

	void Update()
	{
	}


	protected void OnCollisionEnter2D(Collision2D coll)
	{
	}
	public void FlyForward()
	{
		_SetFly = true;
		// The direction is drawn from -2 to 2 per axis and scaled by 80 to 99, with drag set to 0
		// so the speed holds.
		Vector3 dir = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);
		gameObject.GetComponent<Rigidbody2D>().drag = 0f;
		gameObject.GetComponent<Rigidbody2D>().velocity = dir * (float)Random.Range(80, 100);
	
	}

	public void FlyStop()
	{
		gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	public void FlyTo(float X, float Y, float TIME, float DELAY)
	{
		_isMoving = true;
		iTween.MoveAdd(gameObject, iTween.Hash("x", X, "y", Y, "easeType", iTween.EaseType.linear, "time", TIME, "delay", DELAY, "oncomplete", "OnCompleteFlyTo", "oncompletetarget", gameObject));
	}

	void OnCompleteFlyTo()
	{
		_isMoving = false;
	}

	/// <summary>
	/// Example with TimeOver's (0.5, 0.2, 0.5): the object appears over 0.5–0.7 s, grows from 0.9 s
	/// and is destroyed at 1.3 s.
	/// </summary>
	public void ShowAndDestroy(float SHOW_DELAY, float TIME, float HIDE_DELAY)
	{
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeInBounce, "time", 0.2f, "delay", SHOW_DELAY, "oncompletetarget", gameObject));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.4f, "delay", SHOW_DELAY + TIME + 0.2f, "oncomplete", "OnCompleteDestroy", "oncompletetarget", gameObject));

	}
	public void FlyUpAndDestroy(float AMOUNTY, float TIME, float DELAY)
	{
		iTween.MoveAdd(gameObject, iTween.Hash("y", AMOUNTY, "easeType", iTween.EaseType.spring, "time", TIME, "delay", DELAY, "oncomplete", "OnCompleteDestroy", "oncompletetarget", gameObject));
	}

	void OnCompleteDestroy() {
		Destroy(gameObject);
	}
}
