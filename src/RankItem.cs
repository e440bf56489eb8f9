/*
 * Maps one leaderboard row from JSON, taking RankID from the id key, IconUrl from icon and RTime
 * from time.
 */
using LitJson;

public class RankItem : AbsJsonObject
{
	public int RankID;
	public bool IsMy;
	public string Name;
	public string IconUrl;
	public string Recoder;
	public string RTime;
	
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		RankID = ReadInt("id", aData);
		IsMy = ReadBool("ismy", aData);
		Name = ReadString("name", aData);
		IconUrl = ReadString("icon", aData);
		Recoder = ReadString("recoder", aData);
		RTime = ReadString("time", aData);
	}
}
