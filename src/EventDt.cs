/// <summary>
/// A notice queued in GlobalSetting._eventList (neurons gained, level up, game unlocked);
/// StatisticsManager shows each in an info box, with a "+N" badge when _value is above 0.
/// </summary>
public class EventDt {
	public UIWindowInfoBox.IconType _iconType;
	public string _title = string.Empty;
	public string _message = string.Empty;
	public int _value;
}
