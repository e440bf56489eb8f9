/*
 * Holds one kind of goods read from JSON: ID, a numeric type, name, info, icon, a recharge time
 * and an optional attribute block.
 */
using System;
using LitJson;

public class GoodsTemplate:AbsJsonObject
{
    /// <summary>
    /// Values start at 0 in declared order. Type below is stored as a plain int, so comparing it
    /// with these values needs a cast.
    /// </summary>
    public enum GoodsType
    {
        Launch_Futou = 0,
        Launch_Shield,
        Launch_Reincarnation,
        Buff,
        Forever
    }

    public int ID;                          // id
    public int Type;                        // 类型
    public string Name;                     // 名字
    public string Info;                     // 描述
    public string Icon;                     // 图标
    public float CDTime;                    // CD.充能时间
    public BaseAttribute BA;

    public GoodsTemplate():base()
    {

    }

    public override void ReadJson(JsonData aData)
    {
        base.ReadJson(aData);
        ID = ReadInt("id",aData,-1);
        Type = ReadInt("type",aData,-1);
		Name = ReadString("name",aData,null);
		Info = ReadString("info",aData,null);
		Icon = ReadString("icon",aData,null);
		CDTime = ReadFloat("CDTime",aData,-1);
        // BA is created only when "ba" holds a JSON object and stays null otherwise.
        if (IsObject(aData["ba"]))
		{
			BA = new BaseAttribute();
            BA.ReadJson(aData["ba"]);
		}
    }
}
