using LitJson;

/// <summary>
/// Replay信息记录.
/// 记录信息格式如下
/// type^1^fc^1
/// type : 按键类型 0 空格/冲刺 1 方向/换路
/// fc : 时间
/// </summary>
public class InputRecoder:AbsJsonObject
{
	public enum InputType{
		Jump = 0,				// 跳跃
		Rush,					// 冲刺
		Swith,					// 换路
		Rebirth,				// 重生
		Over					// replay结束
	}

	/// <summary>
	/// Frame count at which the input happened.
	/// </summary>
	public long iFrameCount;
	public InputType iType;

	public override void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);
		// The stored int is cast straight to InputType; -1 or out-of-range values are kept as-is.
		iType = (InputType)ReadInt("type", aData, -1);
		iFrameCount = ReadLong("fc", aData, -1);
	}
}
