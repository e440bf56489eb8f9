/*
 * Ties an owned count and a free count to a goods template; it saves the template ID and looks the
 * template up again on load.
 */
using LitJson;

public class Goods :AbsJsonObject
{
	public GoodsTemplate TT;
	public int Count;
    public int FreeCount;

    /// <summary>
    /// Setting TID replaces TT with the template from CommonData, which is how ReadJson resolves
    /// it; getting TID needs TT to be set.
    /// </summary>
    public int TID 
    {
        get { return TT.ID; }
        set { TT = CommonData.GetGoodsTemplate(value);}
    }

	public override string GetJsonBody()
	{
		string json = string.Empty;
		json = AddAttr(json, "id", TID);
		json = AddAttr(json, "count", Count);
		json = AddAttr(json, "freeCount", FreeCount);
		return AddObjMark(json);
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		TID = ReadInt("id", aData, -1);
        Count = ReadInt("count", aData, -1);
        FreeCount = ReadInt("freeCount", aData, -1);
	}
}
