/*
 * Builds a vertical bar chart from Data entries as child objects. setData finds the largest value
 * and calls drawBarVertical. That method gives each entry an equal slot across _border and creates
 * a generated sprite bar scaled to the maximum, plus optional name and value labels cloned from
 * the text prefabs. Bars, labels and the whole canvas are animated with iTween.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class MUGraphTemp : MonoBehaviour {
	public GameObject _scrollViewContent;
	public Scrollbar _scrollVarHorizontal;
	public GameObject _canvas;
	public GameObject _textValue;
	public GameObject _textName;
	public GameObject _jointIcon;
	public GameObject _jointSelectedIcon;
	ArrayList _dataList;
	Rect _border;
	/// <summary>
	/// Largest value in the current list; that entry's bar reaches 80% of _border.height.
	/// </summary>
	float _maxValue;
	bool _valueVisibility = true;
	bool _categoryVisibility = true;
	public bool ValueVisibility {
		get {return _valueVisibility;}
		set {_valueVisibility = value;}
	}
	
	public bool CategoryVisibility {
		get {return _categoryVisibility;}
		set {_categoryVisibility = value;}
	}
	
	/// <summary>
	/// Each list is scaled against its own largest value.
	/// </summary>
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
			drawBarVertical();
		}
	}

	void drawBarVertical(){
		iTween.PunchScale(_canvas, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.2f));
		// Each entry gets an equal slot across the border width, and the 40-unit bar is centered
		// in its slot.
		float barWidth = _border.width / _dataList.Count;
		float thickOfBarVertical = 40f;
		for(int i=0;i<_dataList.Count;i++){
			Data data = _dataList[i] as Data;
			// Value 50, max 200, border height 400: 50*400/200 = 100, then 80 after the 0.8
			// factor.
			float thickness = data._value * _border.height / _maxValue;
			thickness *= 0.8f;
			Texture2D texture2D = new Texture2D(1 , 1);
			texture2D.Resize((int)thickOfBarVertical , (int)thickness);
			texture2D.Apply();
			// A pivot of (0.5, 0) and 1 pixel per unit make one pixel one unit, anchored at the
			// bottom center so the bar grows upward from its base.
			Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (int)thickOfBarVertical, texture2D.height), new Vector2(0.5f,0f), 1);
			GameObject go = new GameObject();
			go.name = "SimpleBar_" + data._name;
			go.transform.SetParent(transform);
			go.AddComponent<SpriteRenderer>();
			go.transform.localScale = new Vector3(1f,1f);
			go.transform.localPosition = new Vector3(-_border.width/2 +(barWidth/2-thickOfBarVertical/2) + (int)(i*barWidth) ,-_border.height/2 + _border.yMin + 30);
			go.GetComponent<Renderer>().sortingLayerName = "UI";
			// Order -1 on the UI sorting layer draws the bar under renderers at the default order
			// 0.
			go.GetComponent<Renderer>().sortingOrder = -1;
			SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
			spriteRenderer.sprite = sprite;
			spriteRenderer.color = data._backgrounColor;
			// Grows from zero height; the duration is i seconds, so the first bar appears at once
			// and later ones take longer.
			iTween.ScaleFrom(go, iTween.Hash("y", 0d , "time", 1f*i));
			//lable

			if(_categoryVisibility){
				GameObject go_text = (GameObject)Instantiate(_textName, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.down));
				go_text.SetActive(true);
				go_text.name = "name : " + data._name;
				go_text.transform.SetParent(transform);
				go_text.GetComponent<Text>().text = data._name;
				go_text.GetComponent<Text>().color = data._textColor;
				go_text.transform.localScale = new Vector3(1f,1f);
				// The name label shares the bar's x and sits 20 units below the bar's base at +30.
				go_text.transform.localPosition = new Vector3(-_border.width/2 +(barWidth/2-thickOfBarVertical/2) + (int)(i*barWidth) ,-_border.height/2 + _border.yMin + 10);
				iTween.PunchScale(go_text, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.6f*i));
			}
			
			if(_valueVisibility){
				GameObject go_text_value = (GameObject)Instantiate(_textValue, new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(0, Vector3.down));
				go_text_value.SetActive(true);
				go_text_value.name = "value : " + data._name + "/" + data._value;
				go_text_value.transform.SetParent(transform);
				go_text_value.GetComponent<Text>().text = string.Empty + data._value;
				go_text_value.GetComponent<Text>().color = data._textColor;
				go_text_value.transform.localScale = new Vector3(1f,1f);
				// The value label sits at the bar's top, thickness above the base.
				go_text_value.transform.localPosition = new Vector3(-_border.width/2 +(barWidth/2-thickOfBarVertical/2) + (int)(i*barWidth) ,-_border.height/2 + _border.yMin + thickness + 30);
				iTween.PunchScale(go_text_value, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.6f*i));
			}
		}
	}
}
