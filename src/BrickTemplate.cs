/*
 * Loads a brick template from a JSON object: type ID, buff time, a rush-break flag and an array of
 * base attributes, each read by its own ReadJson.
 */
using LitJson;

/// <summary>
/// 金砖模板.
/// </summary>
public class BrickTemplate : AbsJsonObject
{
    public int TypeID;
    public BaseAttribute[] BA;
    public int BuffTime;
    public bool RushBreak;

	public BrickTemplate():base()
	{

	}
	
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		TypeID = ReadInt("TypeID", aData, -1);
		BuffTime = ReadInt("BuffTime", aData, -1);
        RushBreak = ReadBool("RushBreak", aData);
        // BA stays null when the "ba" array is empty; otherwise each element becomes a new
        // BaseAttribute read from its own JSON object, in file order.
        if (aData["ba"].Count > 0)
        {
            BA = new BaseAttribute[aData["ba"].Count];
            for (int i = 0; i < aData["ba"].Count; i++)
            {
                BA[i] = new BaseAttribute();
                BA[i].ReadJson(aData["ba"][i]);
            }
        }
	}
}
