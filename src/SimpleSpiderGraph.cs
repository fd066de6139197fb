/*
 * Animates a UIPolygon into a radar chart. setData normalizes each value by the list maximum.
 * initGraph zeroes the polygon's vertex distances and punches the object's scale. Update then
 * raises each distance toward its target every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SimpleSpiderGraph : MonoBehaviour {

	public GameObject _filledPolygon;
	ArrayList _dataList;
	float _maxValue;
	float[] _valueList;
	int _frame;
	
	void Update () {
		if(_valueList != null){
			bool refreshOn = false;
			for(int i=0;i<_valueList.Length;i++){
				if(_filledPolygon.GetComponent<UIPolygon>().VerticesDistances[i] < _valueList[i]){
					// Rises 0.05 per frame: a target of 0.5 takes 10 frames and may overshoot by
					// less than one step.
					_filledPolygon.GetComponent<UIPolygon>().VerticesDistances[i] += 0.05f;
					refreshOn = true;
				}
			}
			if(refreshOn){
				RectTransform rect = _filledPolygon.GetComponent<RectTransform>();
				// While any vertex grows, the size alternates +0.1 and -0.1 on even and odd
				// frames, netting zero every two frames.
				if(_frame%2==0){
					rect.sizeDelta = new Vector2(rect.sizeDelta.x+0.1f , rect.sizeDelta.y+0.1f);
				}else{
					rect.sizeDelta = new Vector2(rect.sizeDelta.x-0.1f , rect.sizeDelta.y-0.1f);
				}
			}
		}
		_frame++;
	}

	public void setData(ArrayList DATALIST){
		_dataList = DATALIST;
		if(_dataList != null){
			_maxValue = 0;
			for(int i=0;i<_dataList.Count;i++){
				Data data = _dataList[i] as Data;
				if(_maxValue < data._value){
					_maxValue = data._value;
				}
			}
			initGraph();
		}
	}

	void initGraph(){
		_valueList = new float[_dataList.Count];
		for(int i=0;i<_dataList.Count;i++){
			Data data = _dataList[i] as Data;
			// The largest entry maps to 1; with non-negative values all targets lie in 0..1.
			_valueList[i] = data._value / _maxValue;
			// VerticesDistances must be at least as long as the list.
			_filledPolygon.GetComponent<UIPolygon>().VerticesDistances[i] = 0f;
		}
		iTween.PunchScale(gameObject, iTween.Hash("x", -0.5, "y", -0.5, "time", 0.1f, "delay", 0f, "easeType", iTween.EaseType.easeOutSine , "oncomplete" , "OnCompleteGoToSetting", "oncompletetarget" , gameObject));
	}

	void OnCompleteGoToSetting(){
		RectTransform rect = gameObject.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.sizeDelta.x+0.1f , rect.sizeDelta.y+0.1f);
	}
}
