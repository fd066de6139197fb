/// <summary>
/// One entry of mail_list (MailListResult), filled by JsonFx from the keys of the same name, which
/// are those sendMail sends. mail_no is the number checkMail sends back.
/// </summary>
public class MailData
{
	public int mail_no = 0;
	public string sender_id = "";
	public string sender_name = "";
	public string title = "";
	public string message = "";
	public int item_id = 0;
	public int item_count = 0;
}
