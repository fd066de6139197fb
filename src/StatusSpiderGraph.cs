/*
 * Draws a radar-style chart. Each Data item gets a name label on a circle, a value label, and a
 * vertex of a filled UIPolygon. setData finds the largest value and calls initGraph. initGraph
 * stores each value / max in _valueList, places labels around the canvas, and punches the whole
 * graph. Update then grows each polygon vertex toward its _valueList target a step at a time.
 * _spiderCategoryIcon is indexed by item, so it needs an entry for every item.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatusSpiderGraph : MonoBehaviour {

	public GameObject _canvas;
	public GameObject _textTitle;
	public GameObject _textName;
	public GameObject _lineImage;
	public GameObject _filledPolygon;
	public GameObject[] _spiderCategoryIcon;	// 카테고리의 아이콘.. 원점의 단위벡터변환 후 위치 변경 그대로 적용..

	ArrayList _dataList;
	Rect _border;		// 아웃라인(경계선) 영역
	float _maxValue;	// 데이터들 중 제일 큰 값

	float[] _valueList;	// 데이터값을 안전하게 갖고 있기 위한 개체
	int _frame;

	bool _valueVisibility = true;
	bool _categoryVisibility = true;

	public bool ValueVisibility {
		set {
			_valueVisibility = value;
		}
		get {
			return _valueVisibility;
		}
	}
	
	public bool CategoryVisibility {
		set {
			_categoryVisibility = value;
		}
		get {
			return _categoryVisibility;
		}
	}
	
	public string GraphTitle {
		set {
			// The title is hidden first. A null or empty value leaves it hidden; any other value
			// shows the text and scales it in from zero over one second.
			_textTitle.SetActive(false);
			if (value == null) {
				return;
			}

			if(value.Equals(string.Empty)) {
				return;
			}
			
			_textTitle.SetActive(true);
			_textTitle.GetComponent<Text>().text = value;
			
			iTween.ScaleFrom(_textTitle, iTween.Hash("x", 0f, "y", 0f, "time", 1f));
		}
	}
	
	// ------------------------------------------------------
	// 양수 값의 데이터에 대한 메소드
	// ------------------------------------------------------
	public void setData(ArrayList DATALIST) {
		_dataList = DATALIST;
		if(_dataList != null) {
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
		// Targets run from 0 to 1; for example, 30 of max 60 gives 0.5.
		_valueList = new float[_dataList.Count];
		_border = _canvas.GetComponent<RectTransform>().rect;
		
		// basePoint is 80% of the first icon's distance from the origin, so an icon at (0, 100)
		// gives 80.
		float basePoint;	// 배높이 + 외곽선 가로세로 길이 구하기
		{
			// 최대값의 높이 갖는 모양을 기준으로 크기를 정한다. 
			basePoint = Vector3.Distance(new Vector3(0, 0, 0), _spiderCategoryIcon[0].transform.localPosition) * 0.8f;
		}
		
		// 360 / Count is integer division done before the result becomes a float. 4 items give 90,
		// but 7 items give 51 rather than 51.43.
		float angleStep = 360 / _dataList.Count;
		
		for(int i=0, ix = _dataList.Count; i<ix; i++) {
			Data data = _dataList[i] as Data;
			
			// Both lengths are taken from the canvas height that the labels are placed on.
			float amountWidth = (data._value) * _border.height / _maxValue * 0.3f;
			// (_maxValue - 0) / _maxValue cancels out, so every name label sits on a circle of
			// radius 0.4 × height, which is 120 for a 300-high canvas.
			float amountHeight = (_maxValue - 0) * _border.height / _maxValue * 0.4f;

			// 기본 대각선 원점의 위치 (float 형)
			double radianAngle = System.Math.PI / 180 * ((int)(angleStep * i) % 360);
			
			Vector3 linePos = new Vector3((float)System.Math.Cos(radianAngle) * amountWidth, (float)System.Math.Sin(radianAngle) * amountWidth, 5);
			Vector3 textPos = new Vector3((float)System.Math.Cos(radianAngle) * amountHeight, (float)System.Math.Sin(radianAngle) * amountHeight, 5);
			
			float lineDistance = Vector3.Distance(new Vector3(0, 0, 0), linePos);
			float amountValue = data._value / 100;
			
			// 배열에 실제 Polygon 백분율 적용할 값. 0~1 배열로 최대값 1..
			_valueList[i] = data._value / _maxValue;
			
			// The first four items replace the polar position with an axis point: left, down,
			// right, then up. The distance is basePoint × value / 100, so value 50 with a
			// basePoint of 80 puts item 0 at (-40, 0). Items from index 4 on keep the polar
			// position.
			switch(i) {
			case 0:
				// 위치 옮기기
				linePos = new Vector3(-basePoint * amountValue, 0, 5);
				break;
			case 1:
				// 위치 옮기기
				linePos = new Vector3(0, -basePoint * amountValue, 5);
				break;
			case 2:
				// 위치 옮기기
				linePos = new Vector3(basePoint * amountValue, 0, 5);
				break;
			case 3:
				// 위치 옮기기
				linePos = new Vector3(0, basePoint * amountValue, 5);
				break;
			}

			// The icon's button text is set even when category labels are hidden.
			ButtonWithText buttonText = _spiderCategoryIcon[i].GetComponent<ButtonWithText> ();
			if (buttonText != null) {
				buttonText.buttonText = string.Empty + data._name;
			}
			
			// The punch duration is 0.6 × index seconds, so item 3 punches for 1.8 s and item 0
			// for zero.
			if (_categoryVisibility) {
				// 텍스트
				GameObject textName;
				textName = (GameObject)Instantiate (_textName, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.down));
				textName.SetActive (true);
				
				textName.name = "name : " + data._name;
				
				textName.transform.SetParent (_canvas.transform);
				
				textName.GetComponent<Text> ().text = data._name;
				textName.GetComponent<Text> ().color = data._textColor;
				textName.transform.localScale = new Vector3 (1, 1);
				
				textName.transform.localPosition = textPos;
				
				//이펙트
				iTween.PunchScale (textName, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.6f * i));
			}
			
			if (_valueVisibility) {
				// 텍스트
				GameObject textValue;
				textValue = (GameObject)Instantiate (_textName, new Vector3 (0, 0, 0), Quaternion.AngleAxis (0, Vector3.down));
				textValue.SetActive (true);
				
				textValue.name = "value : " + data._name + "/" + data._value;
				
				textValue.transform.SetParent (_canvas.transform);
				
				// The value is truncated to an int, so 72.9 shows as 72. The label goes at
				// linePos.
				textValue.GetComponent<Text> ().text = string.Empty + (int)data._value;
				textValue.GetComponent<Text> ().color = data._textColor;
				textValue.transform.localScale = new Vector3 (1, 1);
				
				textValue.transform.localPosition = linePos;
				
				//이펙트
				iTween.PunchScale (textValue, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.6f * i));
			}
		}
		
		// 전체 사이즈 변경 효과
		iTween.PunchScale(this.gameObject, iTween.Hash("x", -0.5, "y", -0.5, "time", 0.1f, "delay", 0f, "oncomplete", "OnCompleteGoToSetting", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Runs when the whole-graph punch ends and widens the canvas and the polygon by 0.1 each.
	/// </summary>
	void OnCompleteGoToSetting() {
		RectTransform canvasRect = _canvas.GetComponent<RectTransform>();
		canvasRect.sizeDelta = new Vector2 (canvasRect.sizeDelta.x + 0.1f, canvasRect.sizeDelta.y + 0.1f);

		RectTransform polygonRect = _filledPolygon.GetComponent<RectTransform>();
		polygonRect.sizeDelta = new Vector2 (polygonRect.sizeDelta.x + 0.1f, polygonRect.sizeDelta.y + 0.1f);
	}
	
	void Update() {
		// 그래프 이펙트 애니메이션
		// 각 모양의 점을 지정한 값까지 점점 키운다.
		if(_valueList != null) {
			bool isChanged = false;
			
			for(int i=0, ix=_valueList.Length; i<ix; i++) {
				// 지정된 값까지 더 작을 경우에만
				if(_filledPolygon.GetComponent<UIPolygon>().VerticesDistances[i] < _valueList[i]) {
					_filledPolygon.GetComponent<UIPolygon>().VerticesDistances[i] += 0.05f;
					isChanged = true;
				}
			}
			
			// 이펙트를 준다.
			if(isChanged) {
				RectTransform rectTrans = _filledPolygon.GetComponent<RectTransform>();
				// While any vertex is growing, the polygon size alternates +0.1 and -0.1 on even
				// and odd frames. When growth stops, it ends at most 0.1 from its starting size.
				if(_frame % 2 == 0) {
					rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x + 0.1f, rectTrans.sizeDelta.y + 0.1f);
				} else {
					rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x - 0.1f, rectTrans.sizeDelta.y - 0.1f);
				}
			}
		}
		
		_frame++;
	}
	
}
