/*
 * Describes one dragon species loaded from JSON: display text, four optional attribute sets,
 * growth and age limits, an experience curve, rate and growth bands, and unlock data. Dragon
 * instances use Grow and MaxAge for age, BaseExp and Exp for feeding, and the Rate bands for
 * training. The lookup methods map a dragon's rate or growth value onto the band that contains it.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Dragon模板类.描述Dragon的类型
/// </summary>
public class DragonTemplate : AbsJsonObject
{

	public int ID;					// dragon的TypeID
    public string Name;				// dragon名字
	public string Info;				// dragon信息
    public BaseAttribute BA;		// 资料1
    public BaseAttribute BAS;		// 资料2
	public BaseAttribute BA2;		// 最终属性1
	public BaseAttribute BA2S;		// 最终属性2
	public float Grow;				// 每分钟成长1岁
	public int MaxAge;				// 最大年龄
	public BaseRate[] Rate;			// 个体差
	public BaseRate[] AttributeGrow;// 属性成长差
    public int BaseExp;             // ☆ 通用基础经验
    public int[] Exp;				// 经验线,存5级即可
	public int Egg;					// 生蛋时间 
	public int HungerTime;			// 饿死时间
	public int[] UnLock;			// 解锁条件.小时
    public List<int[]> LevelNeed;   // ☆ 召唤双数需求ID

	public DragonTemplate()
    {

    }

	public override void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);
		ID = ReadInt("id",aData,-1);
		Name = ReadString("name",aData,null);
		Info = ReadString("info", aData, null);

		// Each attribute set is created only when its key holds a JSON object, so any of BA, BAS,
		// BA2 and BA2S can stay null.
		if(IsObject(aData["ba"]))
		{
			BA = new BaseAttribute();
			BA.ReadJson(aData["ba"]);
		}
        if (IsObject(aData["bas"]))
        {
            BAS = new BaseAttribute();
            BAS.ReadJson(aData["bas"]);
        }
        if (IsObject(aData["ba2"]))
        {
            BA2 = new BaseAttribute();
            BA2.ReadJson(aData["ba2"]);
        }
        if (IsObject(aData["ba2s"]))
        {
            BA2S = new BaseAttribute();
            BA2S.ReadJson(aData["ba2s"]);
        }
		Grow = ReadFloat("grow", aData, -1);
        BaseExp = ReadInt("baseExp", aData, -1);
        Exp = ReadArray<int[]>("exp", aData);
		// rate and attributeGrow are read as BaseRate arrays in file order; that order is the
		// index that RateID and GetRateID refer to.
		Rate = new BaseRate[aData["rate"].Count];
        for (int i = 0; i < aData["rate"].Count; i++)
        {
            Rate[i] = new BaseRate();
            Rate[i].ReadJson(aData["rate"][i]);
        }
		AttributeGrow = new BaseRate[aData["attributeGrow"].Count];
		for (int i = 0; i < aData["attributeGrow"].Count; i++)
		{
			AttributeGrow[i] = new BaseRate();
			AttributeGrow[i].ReadJson(aData["attributeGrow"][i]);
		}
		MaxAge = ReadInt("maxAge", aData, -1);
		Egg = ReadInt("egg", aData, -1);
		HungerTime = ReadInt("hungerTime", aData, -1);
        UnLock = ReadArray<int[]>("unLock", aData);

        // levelNeed, when present, is a list of objects that each hold an int array under "level";
        // the arrays keep their file order.
        if (aData["levelNeed"] != null)
        {
            LevelNeed = new List<int[]>();
            for (int i = 0; i < aData["levelNeed"].Count; i++)
            {
                LevelNeed.Add(ReadArray<int[]>("level", aData["levelNeed"][i]));
            }

        }
	}

	public void CreatDragon ()
	{
	}

	/// <summary>
	/// Bands are half-open, [BaseValue, BaseValue + BaseRange), and the first band that contains
	/// aRate wins. A value outside every band falls back to band 0's info. Example: bands starting
	/// at 0.1 and 1.0 with range 0.9 put 1.0 in the second band.
	/// </summary>
	public string GetRateInfo(float aRate)
	{
		for (int i = 0; i < Rate.Length; i++ )
		{
			if(aRate >= Rate[i].BaseValue && aRate < Rate[i].BaseValue + Rate[i].BaseRange)
			{
				return Rate[i].Info;
			}
		}
		return Rate[0].Info;
	}

	/// <summary>
	/// Uses the same band test as GetRateInfo but returns the index; 0 is also the fallback, so a
	/// miss looks the same as a match in the first band.
	/// </summary>
	public int GetRateID(float aRate)
	{
		for (int i = 0; i < Rate.Length; i++)
		{
			if (aRate >= Rate[i].BaseValue && aRate < Rate[i].BaseValue + Rate[i].BaseRange)
			{
				return i; 
			}
		}
		return 0;
	}

	/// <summary>
	/// Uses the same half-open test over the AttributeGrow bands, falling back to the first band's
	/// info.
	/// </summary>
	public string GetGrowInfo(float aGrow)
	{
		for (int i = 0; i < AttributeGrow.Length; i++ )
		{
			if(aGrow >= AttributeGrow[i].BaseValue && aGrow < AttributeGrow[i].BaseValue + AttributeGrow[i].BaseRange)
			{
				return AttributeGrow[i].Info;
			}
		}
		return AttributeGrow[0].Info;
	}
}
