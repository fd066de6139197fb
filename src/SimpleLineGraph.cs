/*
 * Builds a line graph inside a scroll view. setData finds the largest value, and initGraph
 * rebuilds the graph from scratch. It destroys earlier joints and lines, widens the content and
 * spawns one joint per entry that tweens up to its scaled height. It then links each neighbouring
 * pair with a line that follows them through DrawLine. The last entry uses the selected-joint
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SimpleLineGraph : MonoBehaviour {
	public GameObject _scrollViewContent;
	public Scrollbar _scrollVarHorizontal;
	public GameObject _canvas;
	public GameObject _jointIcon;
	public GameObject _jointSelectedIcon;
	public GameObject _lineImage;
	ArrayList _dataList;
	ArrayList _lineList = new ArrayList ();
	/// <summary>
	/// Joints in data order; lines are built from consecutive pairs of this list.
	/// </summary>
	ArrayList _linePathListSimple = new ArrayList();
	Rect _border;
	float _maxValue;
	float[] _valueList;
	GameObject _goSelectedJointIcon;

	bool _valueVisibility = true;

	public Color32 BackGroundColor {
		get
		{
			return GetComponent<Image> ().color;
		}
		set
		{
			GetComponent<Image> ().color = value;
		}
	}
	public bool ValueVisibility {
		get {return _valueVisibility;}
		set {_valueVisibility = value;}
	}

	/// <summary>
	/// Each list is scaled against its own largest value.
	/// </summary>
	public void setData (ArrayList DATALIST) {
		_dataList = DATALIST;
		if (_dataList != null)
		{
			_maxValue = 0;
			for (int i = 0; i < _dataList.Count; i++)
			{
				Data data = _dataList[i] as Data;
				if (_maxValue < data._value)
				{
					_maxValue = data._value;
				}
			}
			initGraph ();
		}
	}

	void initGraph () {
		// Destroy the previous graph's objects before clearing the lists, or they would stay in
		// the scene untracked.
		for (int i = 0; i < _lineList.Count; i++)
		{
			Destroy (_lineList[i] as GameObject);
		}
		for (int i = 0; i < _linePathListSimple.Count; i++)
		{
			Destroy (_linePathListSimple[i] as GameObject);
		}
		_linePathListSimple.Clear ();
		_lineList.Clear ();
		Destroy (_goSelectedJointIcon);
		RectTransform contentRT = _scrollViewContent.GetComponent<RectTransform> ();
		// 80 units per entry, so 10 entries make the content 800 wide; _border is read after this
		// resize.
		contentRT.sizeDelta = new Vector2 (_dataList.Count * 80, contentRT.sizeDelta.y);
		_border = _scrollViewContent.GetComponent<RectTransform> ().rect;
		_scrollViewContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (contentRT.sizeDelta.x, contentRT.sizeDelta.y);
		// A value of 1 scrolls to the right end, where the newest entry sits.
		_scrollVarHorizontal.value = 1f;
		float barWidth = _border.width / _dataList.Count;
		float dist = 20f;
		for (int i = 0; i < _dataList.Count; i++)
		{
			Data data = _dataList[i] as Data;
			// A zero value short-circuits to height 0, which also avoids 0/0 when every value is
			// zero.
			float thickness = data._value == 0 ? 0f : data._value * _border.height / _maxValue;
			thickness *= 0.8f;
			GameObject go;
			if (i == _dataList.Count - 1)
			{
				go = (GameObject)Instantiate (_jointSelectedIcon, new Vector3 (0f, 0f, 0f), Quaternion.AngleAxis (0, Vector3.one));
				go.name = "SimpleBar_" + i;
				go.transform.localScale = new Vector3 (0.6f, 0.6f);
				go.transform.SetParent (_scrollViewContent.transform);
				//how to show value
				JointPoint jp = go.GetComponent<JointPoint>();
				if(jp != null){
					if(_valueVisibility){
						jp.setValue(data._value);
					}else{
						jp.hideValue();
					}
				}
			} else
			{
				go = (GameObject)Instantiate (_jointIcon, new Vector3 (0f, 0f, 0f), Quaternion.AngleAxis (0, Vector3.one));
				go.name = "SimpleBar_" + i;
				go.transform.localScale = new Vector3 (0.6f, 0.6f);
				go.transform.SetParent (_scrollViewContent.transform);
				//how to show value
				JointPoint jp = go.GetComponent<JointPoint>();
				if(jp != null){
					if(_valueVisibility){
						jp.setValue(data._value);
					}else{
						jp.hideValue();
					}
				}
			}
			// Joints start on the border's bottom edge and rise by thickness over one second.
			go.transform.localPosition = new Vector3 (-_border.width / 2 + (barWidth / 2 - dist / 2) + (int)(i * barWidth), _border.yMin, 3);
			iTween.MoveBy (go, iTween.Hash ("y", thickness, "time", 1f, "easeType", iTween.EaseType.easeInOutExpo));
			_linePathListSimple.Add(go);
		}
		
		// Every cloned segment inherits this white tint from the prefab.
		_lineImage.GetComponent<Image>().color = new Color32 (255, 255, 255, 255);
		// n joints give n-1 segments.
		for (int i = 0; i < _linePathListSimple.Count - 1; i++)
		{
			GameObject _go_line = (GameObject)Instantiate (_lineImage, new Vector3 (0f, 0f, 0f), Quaternion.AngleAxis (0, Vector3.one));
			_go_line.transform.SetParent (_scrollViewContent.transform);
			_go_line.transform.localScale = new Vector3 (1f, 1f);
			// Low sibling indices put the segments before the joints in draw order, so lines
			// render behind them.
			_go_line.transform.SetSiblingIndex (i);
			GameObject _goStart = _linePathListSimple[i] as GameObject;
			GameObject _goEnd = _linePathListSimple[i + 1] as GameObject;
			if(_goStart != null){
				DrawLine drawLine = _go_line.GetComponent<DrawLine>();
				// DrawLine re-reads both joints every frame, so the segment tracks them while they
				// rise.
				drawLine.init(_goStart , _goEnd , 4f);
			}
			_lineList.Add (_go_line);
		}
	}
}
