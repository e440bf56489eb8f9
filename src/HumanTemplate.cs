/*
 * Describes one computer player type from JSON: ID, name, info, an attribute block that stays null
 * unless "ba" is an object, and two lists of skill template IDs.
 */
using LitJson;

public class HumanTemplate : AbsJsonObject
{

	public int ID;
	public string Name;
	public string Info;
	public BaseAttribute BA;
	public int[] SkillTID;					// 技能列表
	public int[] SkillUpTID;					// 随机获得技能列表


	public HumanTemplate()
	{
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		ID = ReadInt("id",aData,-1);
		Name = ReadString("name",aData,null);
		Info = ReadString("info", aData, null);

		if(IsObject(aData["ba"]))
		{
			BA = new BaseAttribute();
			BA.ReadJson(aData["ba"]);
		}
		SkillTID = ReadArray<int[]>("skillTID", aData);
		SkillUpTID = ReadArray<int[]>("skillUpTID", aData);
	}
}
