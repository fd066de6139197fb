/*
 * Exposes a button's label as a property that tolerates an unassigned Text: reads return an empty
 * string and writes are ignored.
 */
using UnityEngine;

using UnityEngine.UI;

public class ButtonWithText : MonoBehaviour {

	public Text _textName;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	public string buttonText
	{
		set 
		{
			if (_textName != null)
			{
				_textName.text = value;	
			}
		}
		get
		{
			if (_textName != null)
			{
				return _textName.text;	
			}
			return string.Empty;
		}
	}
}
