/// <summary>
/// The checkUpdate reply, filled by JsonFx from the keys of the same name. A negative result means
/// there is no newer version. update_type 20 is a forced update; any other value lets the player
/// close the notice.
/// </summary>
public class VersionControlData
{
	public int result = 0;
	public string info = "";
	public int update_type = 0;

	public string getMessage () {
		return "result : " + result + ", update_type : " + update_type + ", info : " + info;
	}
}
