/*
 * Plain record for one chart entry; the graph scripts read its value, name and colors.
 */
using UnityEngine;

public class Data {
	public int _no;
	public string _name = string.Empty;
	public float _value;
	public Color32 _backgrounColor = new Color32(255,255,255,255);
	public Color32 _textColor = new Color32(255,0,0,255);
	public System.DateTime _today;
}
