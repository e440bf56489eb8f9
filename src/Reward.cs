/*
 * Reads two parallel int arrays: shop item IDs from shopItem and amounts from count.
 */
using LitJson;

/// <summary>
/// 首次通过奖励模板
/// </summary>
public class Reward : AbsJsonObject
{
	public int[] SIID;	
	public int[] Count;
	
	public Reward() { }
	
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		SIID = ReadArray<int[]>("shopItem", aData);
		Count = ReadArray<int[]>("count", aData);
	}
}
