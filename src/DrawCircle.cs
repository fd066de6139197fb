/*
 * Each frame, redraws the attached LineRenderer as a circle of radius around _center in the XY
 * plane.
 */
using UnityEngine;

public class DrawCircle : MonoBehaviour {
	int Size;
	public float ThetaScale = 0.005f;
	public float radius = 3f;
	LineRenderer LineDrawer;
	float Theta;
	public Vector2 _center = new Vector2(0,0);	

	void Start () {
		LineDrawer = GetComponent<LineRenderer>();	
	}
	void Update () {
		Theta = 0f;
		// ThetaScale is each step's fraction of a turn: 0.005 gives about 201 points, and the last
		// one overlaps the first to close the loop.
		Size = (int)((1f/ThetaScale)+1f);
		LineDrawer.SetVertexCount(Size);
		for(int i = 0; i < Size; i++) 
		{
			Theta += (2f * Mathf.PI * ThetaScale);
			float x = _center.x + radius * Mathf.Cos(Theta);
			float y = _center.y + radius * Mathf.Sin(Theta);
			LineDrawer.SetPosition(i, new Vector3(x,y,0));
		}	
	}
}
