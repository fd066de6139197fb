/// <summary>
/// One entry of notice_list (NoticeListResult), filled by JsonFx from the keys of the same name.
/// notice_no is the number setNoticeLog sends back.
/// </summary>
public class NoticeInfoData
{
	public int notice_no = 0;
	public string title = "";
	public string content = "";
}
