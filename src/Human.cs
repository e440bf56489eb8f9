/*
 * Holds a computer-controlled player's state: a HumanTemplate resolved by ID on load and a
 * skill-up index. Only these two values are saved, and MS is neither written nor read here.
 */
using LitJson;

/// <summary>
/// 人机信息类.
/// </summary>
public class Human : AbsJsonObject
{
	public HumanTemplate HT;
	public Skill[] MS;
	public int SkillUpIndex;

	public Human()
	{
	}

	public override string GetJsonBody()
	{
		string json = string.Empty;
		json = AddAttr(json, "templateID", HT.ID);
		json = AddAttr(json, "skillUpIndex", SkillUpIndex);
		return AddObjMark(json);
	}
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		int id = ReadInt("templateID", aData, -1);
		HT = CommonData.GetHumanTemplate(id);
		SkillUpIndex = ReadInt("skillUpIndex", aData, -1);
	}
}
