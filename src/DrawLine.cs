/*
 * Makes a UI RectTransform act as a line between two objects: each frame Update stretches it to
 * their local distance, rotates it to their direction and moves it to _goA. init sets the
 * endpoints and thickness; DoAnimation only adds an iTween grow-in along x.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour {

	public GameObject _goA;
	public GameObject _goB;
	public float _delay;
	public float _lineDrawSpeed = 6f;
    private float counter;
	private float dist;
	private Vector3 _startV3;
	private Vector3 _destinationV3;
	private float _thick = 4f;
	public void init(GameObject A, GameObject B, float THICK){
		_goA = A;
		_goB = B;
		_thick = THICK;
	}
	public void DoAnimation(float TIME , float DELAY){
		// ScaleFrom starts x at 0 and tweens back to the current scale over TIME, after DELAY.
		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0f, "time", TIME, "delay", DELAY));
	}

    void Update()
    {
		if(_goA != null && _goB != null){
			float dist = Vector3.Distance(_goA.transform.localPosition, _goB.transform.localPosition);
            float angle = Vector3.Angle(_goA.transform.position, _goB.transform.position);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(dist, _thick);
            float _degree = getAngleBetweenTwoVector3(_goA.transform.localPosition, _goB.transform.localPosition);
            gameObject.GetComponent<RectTransform>().localRotation = new Quaternion(0f, 0, 0, 0);
            gameObject.GetComponent<RectTransform>().Rotate(new Vector3(0, 0f, _degree));
            this.dist = Vector3.Distance(_goA.transform.localPosition, _goB.transform.localPosition);
            transform.localPosition = _goA.transform.localPosition;
            _destinationV3 = _goB.transform.localPosition;
			_startV3 = _goA.transform.localPosition;
		}
    }

	float getAngleBetweenTwoVector3( Vector3 A , Vector3 B){
		// Atan2 of the offset, in degrees: A (0,0) and B (1,1) give 45, while B (-1,0) gives 180.
		return Mathf.Atan2(B.y - A.y ,B.x - A.x) *180 / Mathf.PI;
	}
}
