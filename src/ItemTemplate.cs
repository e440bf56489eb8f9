/*
 * Reads an item's type, buff time, challenge time, dragon fragment count and attribute block from
 * JSON.
 */
using LitJson;

/// <summary>
/// 道具信息.
/// </summary>
public class ItemTemplate : AbsJsonObject
{
	public int TypeID;
	public BaseAttribute BA;
	public int BuffTime;
	public float ChallengeTime;
    public int DragonFragment;

	public ItemTemplate()
	{
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		TypeID = ReadInt("TypeID", aData, -1);
		BuffTime = ReadInt("BuffTime", aData, -1);
		ChallengeTime = ReadFloat("ChallengeTime", aData, -1);
        DragonFragment = ReadInt("DragonFragment", aData, -1);
        // This checks only that "ba" is not null, not that it is an object as the other templates
        // do.
        if (aData["ba"] != null)
		{
			BA = new BaseAttribute();
			BA.ReadJson(aData["ba"]);
		}
	}
}
