/*
 * Draws a scrollable line graph of dated values with one clickable joint per Data item. setData
 * finds the largest value and calls initGraph. initGraph clears the previous joints and lines,
 * lays out new joints evenly along the content, tweens each one up in proportion to its value, and
 * joins neighbours with line objects. The last joint starts out selected. ObjectClicked moves the
 * selection by swapping sprites and repositioning the info text, and it keeps _goSelectedJointIcon
 * in step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook;
using JsonFx.Json;
using Facebook.MiniJSON;

public class StatisticsLineGraph : MonoBehaviour {

	public GameObject _scrollViewContent;
	public Scrollbar _scrollVarHorizontal;
	public GameObject _canvas;
	public GameObject _jointIcon;
	public GameObject _jointSelectedIcon;
	public GameObject _lineImage;
	public Text _textSelectedInfo;
	public ToggleButton _butDailryStatistics;
	
	ArrayList _dataList;
	Rect _border;		// 아웃라인(경계선) 영역
	float _maxValue;	// 데이터들 중 제일 큰 값
	float[] _valueList;	// 데이터값을 안전하게 갖고 있기 위한 개체
	ArrayList _linePathList;
	ArrayList _lineList = new ArrayList();
	GameObject _goSelectedJointIcon = null;

	bool _valueVisibility;
	public bool ValueVisibility {
		set {
			_valueVisibility = value;
		}
		get {
			return _valueVisibility;
		}
	}
	
	public StatisticsLineGraph() {
		_valueVisibility = true;
	}
	
	/// <summary>
	/// A null list leaves the graph unbuilt. Each list is scaled against its own largest value.
	/// </summary>
	public void setData(ArrayList DATALIST) {
		_dataList = DATALIST;
		if(_dataList != null) {
			// _maxValue starts at 0, so it stays 0 when no value is positive. The zero check in
			// initGraph keeps a zero value from being divided by it.
			_maxValue = 0;
			for(int i=0; i<_dataList.Count; i++) {
				Data data = _dataList[i] as Data;
				if(_maxValue < data._value) {
					_maxValue = data._value;
				}
			}
			initGraph();
		}
	}
	
	void initGraph() {
		_canvas.transform.localPosition = new Vector3(0, 0);

		// The content is 100 units wide per point, so 30 points give 3000. _border is read from
		// the resized rect, so joint spacing follows the point count.
		_scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(_dataList.Count * 100, _scrollViewContent.GetComponent<RectTransform>().sizeDelta.y);
		_border = _scrollViewContent.GetComponent<RectTransform>().rect;
		_scrollViewContent.transform.localPosition = new Vector3(0, 0);
		_scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(_scrollViewContent.GetComponent<RectTransform>().sizeDelta.x, _scrollViewContent.GetComponent<RectTransform>().sizeDelta.y);
		
		// Value 1 shows the end of the content, where the last, selected joint sits.
		_scrollVarHorizontal.value = 1;
		// Joints and lines from any previous call are destroyed and both lists reset before
		// rebuilding.
		if(_linePathList != null) {
			for(int i=0; i<_linePathList.Count; i++) {
				Destroy(_linePathList[i] as GameObject);
			}
		}
		for(int i=0; i<_lineList.Count; i++) {
			Destroy(_lineList[i] as GameObject);
		}
		_lineList.Clear();
		_goSelectedJointIcon = null;
		_linePathList = new ArrayList();
		
		
		// The width is split into count + 2 slots. Joints fill the first count slots, which leaves
		// about two empty slots on the right.
		float amountWidth = _border.width / (_dataList.Count + 2);
		float calibrationWidth = 20f;

		for(int i=0; i<_dataList.Count; i++) {
			GameObject sprGameObj;
			
			Data _data = _dataList[i] as Data;
			
			float amountHeight = 0f;
			
			if(_data._value == 0) {
				amountHeight = 0f;
			} else {
				// Height is value / max × 80% of the border height. For example, 40 of max 80 in a
				// 300-high border rises 120 units from yMin over 2 seconds.
				amountHeight = _data._value * _border.height / _maxValue * 0.8f;
			}
			
			// When values are visible, only the last joint starts with its value and date shown.
			// Earlier joints get both set but hidden until they are clicked.
			if(i == _dataList.Count - 1) {
				sprGameObj = (GameObject)Instantiate(_jointSelectedIcon, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
				sprGameObj.name = "SimpleBar_" + i;
				sprGameObj.transform.localScale = new Vector3(1, 1);
				sprGameObj.transform.SetParent(_scrollViewContent.transform);

				_goSelectedJointIcon = sprGameObj;

				JointPoint jointPoint = sprGameObj.GetComponent<JointPoint>();
				if(_valueVisibility) {
					jointPoint.showValue();
					jointPoint.setValue(_data._value);
					jointPoint.setToday(_data._today.ToString("yyyy.MM.dd"));
				} else {
					jointPoint.hideValue();
				}
			} else {
				sprGameObj = (GameObject)Instantiate(_jointIcon, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
				sprGameObj.name = "SimpleBar_" + i;
				sprGameObj.transform.localScale = new Vector3(1, 1);
				sprGameObj.transform.SetParent(_scrollViewContent.transform);

				JointPoint jointPoint = sprGameObj.GetComponent<JointPoint>();
				if(_valueVisibility) {
					jointPoint.hideValue();
					jointPoint.setValue(_data._value);
					jointPoint.setToday(_data._today.ToString("yyyy.MM.dd"));
				} else {
					jointPoint.hideValue();
				}
			}
			
			// i*amountWidth is truncated to an int. For a width of 500 and 5 points, amountWidth
			// is about 71.43, so joint 0 is at x ≈ -250 + 35.71 - 10 = -224.29, and joint 1 is 71
			// to its right.
			sprGameObj.transform.localPosition = new Vector3(-(_border.width/2) + ((amountWidth/2) - (calibrationWidth/2)) + (int)(i*amountWidth), _border.yMin, 3);

			// 애니메이션
			iTween.MoveBy(sprGameObj, iTween.Hash(
				"y", amountHeight,
				"time", 2f,
				"easeType", iTween.EaseType.easeInOutExpo,
				"oncompletetarget", this.gameObject));
			
			// 99 is greater than 1, so ObjectClicked never moves the scrollbar for these joints.
			float amountScroll = 99f;
			
			ToggleButton toggleButton = sprGameObj.GetComponent<ToggleButton>();
			// sprGameObj and _data are declared inside the loop body, so each listener captures
			// its own joint and data.
			toggleButton.onClick.AddListener(() => ObjectClicked(sprGameObj, _data, amountScroll));
			_linePathList.Add(sprGameObj);
		}
		_lineImage.GetComponent<Image>().color = new Color32(250, 172, 71, 255);
		// Line i joins joint i to joint i + 1, so n joints get n - 1 lines. SetSiblingIndex(i)
		// places each line before the new joints, so the UI draws the joints on top.
		for(int i=0; i<_linePathList.Count - 1; i++) {
			GameObject drawLineLink;
			drawLineLink = (GameObject)Instantiate(_lineImage, new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.one));
			drawLineLink.transform.SetParent (_scrollViewContent.transform);
			drawLineLink.transform.localScale = new Vector3 (1, 1);
			
			drawLineLink.transform.SetSiblingIndex (i);
			
			GameObject fromJoint = _linePathList[i] as GameObject;
			GameObject toJoint = _linePathList[i + 1] as GameObject;
			
			if (fromJoint != null) {
				var drawLine = drawLineLink.GetComponent<DrawLine> ();
				drawLine._goA = fromJoint;
				drawLine._goB = toJoint;
				drawLine.init (fromJoint, toJoint, 10);
			}
			_lineList.Add(drawLineLink);
		}
		
		// The last item sets _goSelectedJointIcon. An empty list leaves it null, and the text and
		// button stay where they are.
		if(_goSelectedJointIcon == null) {
			return;
		}
		// The joint's y is read before its rise tween has moved it, so the text sits 50 units
		// below yMin. The button is aligned to the same y.
		_textSelectedInfo.transform.localPosition = new Vector3(_goSelectedJointIcon.transform.localPosition.x, 
		                                                        _goSelectedJointIcon.transform.localPosition.y - 50, 
		                                                        _textSelectedInfo.transform.localPosition.z);
		_butDailryStatistics.transform.localPosition = new Vector3(_butDailryStatistics.transform.localPosition.x, 
		                                                        _goSelectedJointIcon.transform.localPosition.y, 
		                                                        _butDailryStatistics.transform.localPosition.z);
	}
	
	/// <summary>
	/// Choosing a different joint hides the old joint's value. The old joint then takes the clicked
	/// joint's normal sprite, and the clicked joint takes the selected sprite. Choosing the current
	/// joint skips the swap but still places the text 35 units below the joint's current position.
	/// </summary>
	void ObjectClicked(GameObject OBJ, Data DATA, float SCROLLTO) {
		if(OBJ != _goSelectedJointIcon) {
			ToggleButton toggleButton = OBJ.GetComponent<ToggleButton>();
			toggleButton.Animate();
			
			JointPoint jointPoint = OBJ.GetComponent<JointPoint>();
			if(_valueVisibility) {
				jointPoint.showValue();
			} else {
				jointPoint.hideValue();
			}
			
			_goSelectedJointIcon.GetComponent<JointPoint> ().hideValue ();
			_goSelectedJointIcon.GetComponent<Image> ().sprite = OBJ.GetComponent<Image> ().sprite;
			OBJ.GetComponent<Image> ().sprite = _jointSelectedIcon.GetComponent<Image> ().sprite;
			
			_goSelectedJointIcon = OBJ;
		}
		
		if(SCROLLTO <= 1) {
			_scrollVarHorizontal.value = SCROLLTO;
		}
		
		_textSelectedInfo.transform.localPosition = new Vector3(OBJ.transform.localPosition.x, 
		                                                        OBJ.transform.localPosition.y - 35, 
		                                                        _textSelectedInfo.transform.localPosition.z);
	}
}
