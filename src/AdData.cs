/// <summary>
/// One entry of ad_list (AdResult), filled by JsonFx from the keys of the same name.
/// </summary>
public class AdData
{
	/// <summary>
	/// Sent as the adtype of a getAdList request, as its underlying value (0, 1, 2).
	/// </summary>
	public enum AdType
	{
		EXIT_WINDOW,
		NEWS_BANNER,
		ADMOB
	}

	public int ad_no = 0;
	public string ad_banner_url = "";
	public string ad_link_url = "";
}
