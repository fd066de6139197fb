/*
 * Extends the UI Button with a manually driven pressed/released state that swaps the Image's
 * sprite or colour, plus iTween scale and move animations. Start captures the normal sprite, the
 * original colour and the Button's pressed sprite, so the state methods rely on Start having run.
 * ReleaseTimer restores the colour captured there after its delayed punch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleButton : Button {

	/// <summary>
	/// Tracks the logical pressed state set by the Pressed and Released overloads, independently of
	/// the Button's own pointer state.
	/// </summary>
	public bool _isPressedDown;
	/// <summary>
	/// When true, the parameterless Pressed and Released also play a punch scale.
	/// </summary>
	public bool _isAnimationOn;

	private Sprite _sprNormal;
	private Sprite _sprPressed;

	private Image _image;

	/// <summary>
	/// Opaque white until Start copies the Image's colour.
	/// </summary>
	private Color32 _color = new Color32(255,255,255,255);

	protected override void Start()
	{
		// Reuses an existing Image or adds one, so _image is set once Start has run.
		_image = GetComponent<Image>();

		if (_image == null)
		{
			_image = gameObject.AddComponent<Image>();
		}

		if (_image != null)
		{
			_sprNormal = _image.sprite;
			_color = _image.color;
		}

		// Taken from the Button's sprite state, so it is whatever is configured for the pressed
		// transition.
		_sprPressed = spriteState.pressedSprite;
	}


	public void HideScale()
	{
		//animate
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, 
		                                       "time", 0.5f, "delay" , 0,
		                                       "easeType", iTween.EaseType.easeOutBounce
		               ));
	}


	public void ShowScale()
	{
		//animate
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, 
		                                       "time", 0.5f, "delay" , 0,
		                                       "easeType", iTween.EaseType.easeOutBounce
		               ));
	}

	public void Pressed()
	{
		_isPressedDown = true;

		// Any exception while changing the look is logged and swallowed, so the pressed flag is
		// still set and the animation still plays.
		try 
		{
			if (_image != null)
			{
				_image.sprite = _sprPressed;
			}else
			{
				_image.color = new Color32(29,49,63, 255);
			}
		}catch(System.Exception e)
		{
			Debug.Log("ERROR:"+e);
		}

		// Pressing punches the button inward, and releasing punches it outward.
		if (_isAnimationOn)
		{
			//implement animation
			iTween.PunchScale(gameObject, iTween.Hash("x", -0.1 , "y" ,-0.1, "time", 0.5f , "oncompletetarget", gameObject));
		}
	}

	/// <summary>
	/// The overloads that take a sprite or colour set the same flag but apply the given look and
	/// play no animation.
	/// </summary>
	public void Pressed(Sprite SPR)
	{
		_isPressedDown = true;
		
		if (_image != null)
		{
			_image.sprite = SPR;	
		}
	}

	public void Pressed(Color32 COL)
	{
		_isPressedDown = true;
		
		try 
		{
			if (_image != null)
			{
				_image.color = COL;
			}
		}catch(System.Exception e)
		{
			Debug.Log("ERROR:"+e);
		}
	}

	/// <summary>
	/// Uses the Button's colour block rather than the Image's stored colour, and does not change
	/// _isPressedDown.
	/// </summary>
	public void SetToPressedColor()
	{
		if (_image != null)
		{
			_image.color = colors.pressedColor;
		}
	}

	public void SetToReleaseColor()
	{
		if (_image != null)
		{
			_image.color = colors.normalColor;
		}
	}

	public void Released()
	{
		_isPressedDown = false;
		
		if (_image != null)
		{
			_image.sprite = _sprNormal;	
		}

		if (_isAnimationOn)
		{
			//implement animation
			iTween.PunchScale(gameObject, iTween.Hash("x", 0.1 , "y" ,0.1, "time", 0.5f , "oncompletetarget", gameObject));
		}
	}

	public void Released(Sprite SPR)
	{
		_isPressedDown = false;
		
		if (_image != null)
		{
			_image.sprite = SPR;	
		}
	}


	public void Released(Color32 COL)
	{
		_isPressedDown = false;
		
		if (_image != null)
		{
			_image.color = COL;	
		}
	}

	
	public void Animate()
	{
		//ANIMATION 1
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.05, "y", 0.05, "time", 0.5f , "oncompletetarget", gameObject));
	}

	public void AnimateTouchDown()
	{
		// The second move starts after the first one's 0.3 s, so the button dips to y -5 and
		// returns to y 0 in about 0.6 s.
		iTween.MoveTo(gameObject, iTween.Hash("y", -5d, "time", 0.3f));
		iTween.MoveTo(gameObject, iTween.Hash("y", 0d, "time", 0.3f, "delay" , 0.3f, "oncompletetarget", gameObject));
	}

	public void AnimateTouchUp()
	{
		// Mirror of AnimateTouchDown: the button moves up to y 5, then back to y 0.
		iTween.MoveTo(gameObject, iTween.Hash("y", 5d, "time", 0.3f, "oncompletetarget", gameObject));
		iTween.MoveTo(gameObject, iTween.Hash("y", 0d, "time", 0.3f, "delay" , 0.3f, "oncompletetarget", gameObject));
	}


	
	/// <summary>
	/// Only scales to full size or to zero; the GameObject itself stays active.
	/// </summary>
	public void SetActive(bool TF)
	{
		//ENABLE & DISABLE
		if (TF)
		{	
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1d, "y" ,1d, "time", 0.5 , "oncompletetarget", gameObject));
		}else
		{
			iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y" ,0, "time", 0.5 , "oncompletetarget", gameObject));
		}
	}

	
	
	/// <summary>
	/// After DELAY seconds, plays a small punch. Its completion then restores the colour captured
	/// in Start, undoing a colour set by Pressed(Color32) or SetToPressedColor.
	/// </summary>
	public void ReleaseTimer(float DELAY)
	{
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.05, "y", 0.05, 
		                                          "time", 0.5f , "delay", DELAY,
		                                          "oncomplete", "OnCompleteReleaseAfter", 
		                                          "oncompletetarget", gameObject));
	}

	void OnCompleteReleaseAfter()
	{	
		// Only the colour is reset here; the sprite and _isPressedDown stay as they are.
		_image.color = _color;			
	}
}
