/*
 * Holds one challenge mode's settings read from JSON: its ID, name, description, icon, a consume
 * value, and two int arrays of usable goods IDs and their use prices.
 */
using LitJson;

/// <summary>
/// 挑战玩法信息.
/// </summary>
public class ChallengeTemplate:AbsJsonObject{

    public enum CHALLENGE_TYPE
    {
        NORMAL,
        DISTANCE,
        TIME,
        DESIGN,
        ALL,
    }

    public int typeID;                              // ☆ 挑战模式的ID
    public string Name;                             // ☆ 名字
    public string Description;                      // ☆ 描述
    public string Icon;                             // ☆ 图标
    public int Consume;                             // 消耗
    public int[] GoodsTID;                          // 可使用物品
    public int[] GoodsUsePrice;                     // 可使用物品的使用价格


    public ChallengeTemplate()
    {

    }

    public override void ReadJson(JsonData aData)
    {
        base.ReadJson(aData);
        // The JSON key is "ID" although the field is typeID. Missing numbers fall back to -1 and
        // missing strings to null, the defaults passed to each Read call.
        typeID = ReadInt("ID", aData, -1);
        Name = ReadString("Name", aData, null);
        Description = ReadString("Description", aData, null);
        Icon = ReadString("Icon", aData, null);
        Consume = ReadInt("Consume", aData, -1);
        // Both arrays are read independently, so their lengths come straight from the data.
        GoodsTID = ReadArray<int[]>("GoodsTID", aData);
        GoodsUsePrice = ReadArray<int[]>("GoodsUsePrice", aData);
    }

}
