/*
 * Holds a rate entry read from JSON: a base value and range, a weight, an info string, a relevance
 * array and level data (a max level, a need array and a full-level need), read through the
 * inherited helpers.
 */
using LitJson;

public class BaseRate : AbsJsonObject
{
	public float BaseValue;
	public float BaseRange;
	public int Weight;
	public string Info;
	public int[] Relevance;

	public int MaxLevel;
	public int[] Need;
	public int LevelFullNeed;

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);

		BaseValue = ReadFloat("value", aData, -1);
		BaseRange = ReadFloat("range", aData, -1);
		Weight = ReadInt("weight", aData, -1);
		Info = ReadString("info", aData, null);
		Relevance = ReadArray<int[]>("relevance", aData);
		MaxLevel = ReadInt("maxLevel", aData, -1);
		Need = ReadArray<int[]>("need", aData);
		LevelFullNeed = ReadInt("levelFullNeed", aData, -1);
	}
}
