/*
 * Helper for spawned effect objects that moves them with iTween, or with a 3D Rigidbody velocity.
 * ShowAndDestroy scales the object in from zero, later grows it to 1.2 and destroys it.
 * FlyUpAndDestroy moves it up linearly, then destroys it. FlyTo sets IsMoving while its move runs.
 */
using UnityEngine;

public class GameEffect3DManager : MonoBehaviour {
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

	protected void OnCollisionEnter(UnityEngine.Collision coll)
	{
	}

	public void FlyForward()
	{
		_SetFly = true;
		// Each axis is drawn from -20 to 20 and scaled by 80 to 99, so a draw of (10, 0, 0) times
		// 90 gives velocity (900, 0, 0); the object needs a Rigidbody.
		Vector3 dir = new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), Random.Range(-20f, 20f));
		gameObject.GetComponent<Rigidbody>().velocity = dir * (float)Random.Range(80, 100);
	
	}

	public void FlyStop()
	{
		// Vector2.zero converts implicitly to a zero Vector3.
		gameObject.GetComponent<Rigidbody>().velocity = Vector2.zero;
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
	/// Example with (0, 0.5, 0): the object scales in over 0–0.2 s, grows from 0.7 s and is
	/// destroyed at 1.1 s.
	/// </summary>
	public void ShowAndDestroy(float SHOW_DELAY, float TIME, float HIDE_DELAY)
	{
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeInBounce, "time", 0.2f, "delay", SHOW_DELAY, "oncompletetarget", gameObject));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.easeOutBounce, "time", 0.4f, "delay", SHOW_DELAY + TIME + 0.2f, "oncomplete", "OnCompleteDestroy", "oncompletetarget", gameObject));
	}
	public void FlyUpAndDestroy(float AMOUNTY, float TIME, float DELAY)
	{
		iTween.MoveAdd(gameObject, iTween.Hash("y", AMOUNTY, "easeType", iTween.EaseType.linear, "time", TIME, "delay", DELAY, "oncomplete", "OnCompleteDestroy", "oncompletetarget", gameObject));
	}

	void OnCompleteDestroy() {
		Destroy(gameObject);
	}
}
