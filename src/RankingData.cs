/// <summary>
/// One row of rank_list (RankingListResult), filled by JsonFx from the keys of the same name.
/// RankingManager shows the name unless it is empty (then the uniqid), and the Facebook picture of
/// photo_url unless it is empty.
/// </summary>
public class RankingData
{
	public string uniqid = "";
	public string name = "";
	public string photo_url = "";
	public string country = "";
	public int rank = 0;
	public long score = 0;
	public int level = 0;
}
