/*
 * Defines plain response classes for the Plus web API, each a set of public snake_case fields with
 * defaults. Most repeat the same header of result code, message, server time, process time and
 * uniqid, then add list or score fields; AdResult alone departs from that header. None shares a
 * base class, so a change to the common header must be made in every class.
 */
using UnityEngine;

#region === result define ===

/// <summary>
/// These defaults mean a field that is never set reads as 0 or an empty string, not null.
/// </summary>
public class DefaultResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
}

public class LoginResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
}

public class UserDataResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public string data = "";
}

public class VerifyFriendResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public long remaining_time = 0;
	public int my_rank = 0;
	public int my_point = 0;
	public string uniqid = "";
	public string local = "";
	/// <summary>
	/// Arrays default to null rather than empty, so code reading a response with no list must check
	/// for null before iterating.
	/// </summary>
	public VerifyFriendData[] friend_list = null;
}

public class PostScoreResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public int my_score = 0;
	public int my_worldrank = 0;
}

public class RankingListResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public string local = "";
	public long remaining_time = 0;
	public int my_rank = 0;
	/// <summary>
	/// my_point is long here but int in VerifyFriendResult and GiftItemListResult, so copying it
	/// into those needs a cast that can overflow above the int range.
	/// </summary>
	public long my_point = 0;
	public RankingData[] rank_list = null;
}

/// <summary>
/// Internal, so visible only inside this assembly; result is a double, the message appears as both
/// result_message and resultMessage, and there is no server_time, process_time or uniqid.
/// </summary>
internal class AdResult
{
	public string result_message = "";
	public double result = 0;
	public string resultMessage = "";
	public string command = "";
	public AdData[] ad_list = null;
}

public class GiftItemListResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public string local = "";
	public long remaining_time = 0;
	public int my_rank = 0;
	public int my_point = 0;
	public GiftItemData[] gift_list = null;
}

public class GiftItemLogResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
}

public class NoticeListResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public NoticeInfoData[] notice_list = null;
}

public class NoticeLogResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public int notice_no = 0;
}

public class MailListResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public MailData[] mail_list = null;
}

public class MailCheckedResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public int mail_no = 0;
}

public class TalkListResult
{
	public int result = 0;
	public string result_message = "";
	public long server_time = 0;
	public long process_time = 0;
	public string uniqid = "";
	public TalkData[] talk_list = null;
}
#endregion
