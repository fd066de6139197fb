/// <summary>
/// One mail as UIMailListRow shows it. An empty MailTitle shows MailContent instead.
/// </summary>
public class MailDt {
	public enum MType {
		MESSAGE_TEXT,
		MESSAGE_ITEM,
		NOTICE
	}

	public MType MailType = MType.MESSAGE_TEXT;
	public string SenderId = string.Empty;
	public string SenderName = string.Empty;
	public string MailTitle = string.Empty;
	public string MailContent = string.Empty;
}
