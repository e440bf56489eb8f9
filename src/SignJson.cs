/*
 * Reads a sign-in reply from JSON: a result flag, notice and channel text, the sign-in count and
 * whether another sign-in is allowed, user details, and a list of shop IDs taken from the shopID
 * key.
 */
using LitJson;

public class SignJson: AbsJsonObject 
{
	//是否存在
	public bool result;
	//签到说明
	public string notice;
	//渠道号区分
	public string channel;

	//已经签到次数
	public int punchInTimes;
	//是否可以签到
	public bool ifCanPunchIn;

	//userid签到
	public int userId;
	//用户名称
	public string userName;
	//用户密码
	public string pwd;
	
	//传过去道具的id
	public int[] SID;
	
	public SignJson() { }
	
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		result = ReadBool("result", aData);
		notice = ReadString("notice", aData);
		channel = ReadString("channel", aData);

		punchInTimes = ReadInt("punchInTimes", aData);
		ifCanPunchIn = ReadBool("ifCanPunchIn", aData);

		userId = ReadInt("userId", aData);
		userName = ReadString("userName", aData);
		pwd = ReadString("pwd", aData);

		SID = ReadArray<int[]>("shopID", aData);
	}
}
