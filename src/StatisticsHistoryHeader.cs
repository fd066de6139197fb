using UnityEngine;

/// <summary>
/// Shows the brain point value. It is refreshed in Awake, Start and OnEnable; Start and OnEnable
/// add the " p" suffix.
/// </summary>
public class StatisticsHistoryHeader : MonoBehaviour
{
	public UnityEngine.UI.Text _textBrainPointValue;

	void Start()
	{
		if (_textBrainPointValue != null && GlobalSetting._configData != null)
		{
			_textBrainPointValue.text = GlobalSetting._configData._brainPoint + " p";
		}
	}

	void Awake()
	{
		if (_textBrainPointValue != null && GlobalSetting._configData != null)
		{
			_textBrainPointValue.text = GlobalSetting._configData._brainPoint + "";
		}
	}

	void Update()
	{

	}

	void OnEnable()
	{
		if (_textBrainPointValue != null && GlobalSetting._configData != null)
		{
			_textBrainPointValue.text = GlobalSetting._configData._brainPoint + " p";
		}
	}
}
