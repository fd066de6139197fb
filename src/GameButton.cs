/*
 * Fills a game button's icon and name, either from separate values or from a GameDt. A null icon
 * keeps the current sprite, and Animate plays a punch.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameButton : MonoBehaviour {

	public Image _imgIcon;
	public Text _textName;

	public void setButton(Sprite ICON, string NAME)
	{	
		//set icon

		if (ICON != null)
		{
			_imgIcon.sprite = ICON;	
		}
		
		//set text name
		_textName.text = NAME;
	}


	public void setButton(GameDt DATA)
	{	
		//set icon
		if (DATA.Icon != null)
		{
			_imgIcon.sprite = DATA.Icon;	
		}
		
		//set text name
		_textName.text = DATA.GameName;
	}

	public void Animate()
	{
		//ANIMATION 1
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.05, "y", 0.05, "time", 0.5f , "oncompletetarget", gameObject));

		//ANIMATION 2
		iTween.PunchScale(_imgIcon.gameObject, iTween.Hash("x", -0.1, "y", -0.1, "time", 1f , "delay" , 0.1f, "oncompletetarget", gameObject));
	}
    
}
