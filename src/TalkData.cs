/// <summary>
/// One entry of talk_list (TalkListResult), filled by JsonFx from the keys of the same name, which
/// are those postTalk sends; write_date is set by the server.
/// </summary>
public class TalkData
{
	public int talk_no = 0;
	public int group_no = 0;
	public string user_id = "";
	public string user_name = "";
	public string user_photo = "";
	public string title = "";
	public string content = "";
	public string write_date = "";
}
