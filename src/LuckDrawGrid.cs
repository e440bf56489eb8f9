/*
 * One lottery grid: a draw weight and the shop IDs from which one is picked at random when the
 * pool refreshes.
 */
using LitJson;

/// <summary>
/// Luck draw grid.三格为一组,随机 
/// </summary>
public class LuckDrawGrid : AbsJsonObject
{

	public int Weight;
	public int[] ShopIDs;

	public LuckDrawGrid()
	{
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
        Weight = ReadInt("weight", aData, -1);
        ShopIDs = ReadArray<int[]>("shopIDs", aData);
	}
}
