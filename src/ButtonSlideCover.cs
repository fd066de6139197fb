/*
 * Sweeps a cover image's fill toward 1 while IsCover is true and back toward 0 otherwise, at 10
 * units per second. A full sweep takes about a tenth of a second.
 */
using UnityEngine;

public class ButtonSlideCover : MonoBehaviour {

	public GameObject _imageCover;
	
	private bool _isCover;
	
	// Update is called once per frame
	void Update () 
	{
		if (_isCover)
		{
			if (_imageCover.GetComponent<UnityEngine.UI.Image>().fillAmount < 1)
			{
				_imageCover.GetComponent<UnityEngine.UI.Image>().fillAmount += Time.deltaTime * 10;  
			}
		}else
		{
			if (_imageCover.GetComponent<UnityEngine.UI.Image>().fillAmount > 0)
			{
				_imageCover.GetComponent<UnityEngine.UI.Image>().fillAmount -= Time.deltaTime * 10;  
			}
		}
	}

	public bool IsCover
	{	
		set { this._isCover = value; }
		get { return this._isCover; }
	}
}
