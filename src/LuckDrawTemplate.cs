/*
 * Lottery settings read from JSON: Free, Consume, a cash flag, RefreshTime (which LuckDrawPool
 * treats as hours), animation speeds and the grid list.
 */
using LitJson;

/// <summary>
/// Luck draw template.
/// </summary>
public class LuckDrawTemplate : AbsJsonObject
{
	public int Free;
	public int Consume;
    public bool IsCash;
	public float RefreshTime;
	public int[] AnimaSpeed;
	public LuckDrawGrid[] DrawGrids;

	public LuckDrawTemplate()
	{
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		Free = ReadInt("free", aData, -1);
		Consume = ReadInt("consume", aData, -1);

        IsCash = ReadBool("isCash", aData);
		RefreshTime = ReadFloat("refreshTime", aData, -1);
		AnimaSpeed = ReadArray<int[]>("animaSpeed", aData);
		// luckDrawGrid must be present. Each element becomes a LuckDrawGrid in file order, and
		// that order is what LuckDrawPool indexes.
		DrawGrids = new LuckDrawGrid[aData["luckDrawGrid"].Count];
		for (int i = 0; i < aData["luckDrawGrid"].Count; i++)
		{
			DrawGrids[i] = new LuckDrawGrid();
			DrawGrids[i].ReadJson(aData["luckDrawGrid"][i]);
		}
        
	}
}
