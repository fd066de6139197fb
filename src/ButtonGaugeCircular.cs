/*
 * Animates a radial Image toward a target fill and shows the unfilled remainder as a whole-number
 * percentage. Callers set the target in one of three ways: directly, inverted, or immediately,
 * which also jumps the image to that fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonGaugeCircular : MonoBehaviour {

    private string _name;
	public Image _circularSlider;
	public Text _textValue;
	private float _amountValue;

	// Use this for initialization
	void Start () 
	{	
		_circularSlider.fillAmount = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// The fill only rises, at one unit per second, so a full sweep takes about a second. A
		// target below the current fill leaves the image where it is.
		if (_circularSlider.fillAmount < _amountValue)
		{	
			_circularSlider.fillAmount += Time.deltaTime;
			
			if (_textValue != null)
			{
				// While the fill is rising, the text counts down from the live fill. For a target
				// of 0.3 it falls from 100 and settles at 70.
				_textValue.text = string.Empty + (int)(100 - (_circularSlider.fillAmount * 100));
			}
		}else
		{
			if (_textValue != null)
			{
				_textValue.text = string.Empty + (int)(100 - (_amountValue * 100));
			}
		}
	}

    public string Name
    {
        set { this._name = value; }
        get { return this._name; }
    }

	public float fillAmountForTop
	{	
		// Stores the complement. Setting 0.25 makes the gauge fill to 0.75 while the text shows
		// 25.
		set { this._amountValue = 1 - value; }
        get { return 1 - this._amountValue; }

	}

	public float fillAmountFornormal
	{	
		set {this._amountValue = value; }
        get { return this._amountValue; }
	}

    public float initAmount
    {
        // Sets the fill and the target together, so Update has nothing left to animate.
        set { this._amountValue = value; this._circularSlider.fillAmount = value;}
        get { return this._amountValue; }
    }

   
}
