/*
 * Represents one owned dragon, saved to and restored from JSON under matching keys, with its
 * species looked up as a DragonTemplate by ID. Age comes from the stored birthday and the
 * template's Grow, and attributes are computed on demand from the zoo template's growth table.
 * There are two level-up paths. Feeding removes other dragons from the zoo and turns them into
 * experience, while training raises level up to the current rate band's cap and then moves to the
 * next band. Deathed marks starvation and updates the attached UI.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// 巨龙.
/// </summary>
public class Dragon : AbsJsonObject
{


	public int UUID;							// ID
	public DragonTemplate DT;					// 模板
	public int Level;							// 等级
	public int Exp;								// 经验值
	public int Sex;								// 性别 0 女 1 男
	long Birthday;								// 召唤时间 -1 为未召唤
	public int Generation;						// 第几代ID
	public bool IsVariation;					// 是否变异龙
	BaseAttribute myBA;
	public bool IsHungerToDeath;				// 是否龙已经死亡
    public float Rate;                          // 个体差(0.1-1.9)
	public float AttributeGrow;                 // 属性成长差值

    /// <summary>
    /// Age is clamped to 0..DT.MaxAge. A template with Grow of zero or less counts as fully grown,
    /// and a starved dragon always reports 0 whatever its birthday.
    /// </summary>
    public int Age
    {
        get
        {
			int val;
			if(DT.Grow > 0)
			{
            	// Ticks / TicksPerSecond gives seconds, so Birthday must be stored in seconds; /60 gives
            	// minutes, /Grow gives years. With Grow 2 and 600 s elapsed, age is 5.
            	val = (int) ((System.DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond - Birthday) / 60 / DT.Grow);
			}
			else
			{
				val = DT.MaxAge;
			}
            if (IsHungerToDeath)
            {
                val = 0;
            }
            if (val < 0)
                return 0;
            if (val >= DT.MaxAge)
                return DT.MaxAge;
            return val;
        }
    }

    /// <summary>
    /// Recomputed on every read from the template's BA2S, this dragon's Rate and AttributeGrow at
    /// the current level; BA_Next does the same one level higher so the two can be compared.
    /// </summary>
    public BaseAttribute BA
    {
        get
        {
            return CommonData.GetZooTemplate().BAG.Grow(DT.BA2S, Rate,AttributeGrow, Level);
        }
    }

	public BaseAttribute BA_Next
	{
		get
		{
			return CommonData.GetZooTemplate().BAG.Grow(DT.BA2S, Rate,AttributeGrow, Level + 1);
		}
	}
	public int RateID;							// ☆ Rate区间索引ID

    public UIDragon iUI;						// ui
	public bool IsLock;

	/// <summary>
	/// Keys written here must match those read in ReadJson; the template is stored only by its ID
	/// and resolved again on load.
	/// </summary>
	public override string GetJsonBody()
	{
		string json = string.Empty;
		json = AddAttr(json, "UUID", UUID);
		json = AddAttr(json, "templateID", DT.ID);
        json = AddAttr(json, "level", Level);
		json = AddAttr(json, "exp", Exp);
        json = AddAttr(json, "sex", Sex);
        json = AddAttr(json, "birthday", Birthday);
        json = AddAttr(json, "generation", Generation);
        json = AddAttr(json, "isVariation", IsVariation);
        json = AddAttr(json, "isDeath", IsHungerToDeath);
        json = AddAttr(json, "rate", Rate);
        json = AddAttr(json, "attributeGrow", AttributeGrow);
		json = AddAttr(json, "isLock", IsLock);
		json = AddAttr(json, "rateID", RateID);
		return AddObjMark(json);
	}

	public override void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);
		UUID = ReadInt("UUID", aData, -1);
		int id = ReadInt("templateID", aData, -1);
		//最新可能新加小龙
		DT = CommonData.GetDragonTemplate(id);
		Level = ReadInt("level", aData, -1);
		Exp = ReadInt("exp", aData, -1);
		Sex = ReadInt("sex", aData, -1);
        Birthday = ReadLong("birthday", aData, -1);
        Generation = ReadInt("generation", aData, -1);
        IsVariation = ReadBool("isVariation", aData);
        IsHungerToDeath = ReadBool("isDeath", aData);
        Rate = ReadFloat("rate", aData, -1);
		AttributeGrow = ReadFloat("attributeGrow", aData, -1);
		IsLock = ReadBool("isLock", aData);
		RateID = ReadInt("rateID", aData, -1);
	}

	public void SetBirthday(long aTime)
	{
		Birthday = aTime;
	}

    public long GetBirthday()
    {
        return Birthday;
    }

    public bool IsMature()
    {
        if (Age >= DT.MaxAge)
            return true;
        return false;
    }

    /// <summary>
    /// 召唤消耗材料的巨龙升级
    /// </summary>
    /// <param name="aUUID"></param>
    public void LevelUp(int[] aUUID)
    {
        // Nothing happens once Level has reached the length of DT.Exp. Each listed UUID except
        // this dragon's own is removed from the zoo and its experience added, so the dragon never
        // consumes itself.
        if (Level < DT.Exp.Length)
        {
            for (int i = 0; i < aUUID.Length; i++)
            {
                if(aUUID[i] != UUID)
                {
                    Dragon temp = CommonData.myZoo.DelDragon(aUUID[i]);

                    // Gain is BaseExp × Rate × (1 + Level / 2) of the eaten dragon; with BaseExp
                    // 100, Rate 1.2 and Level 3 that is 100 × 1.2 × 2.5 = 300.
                    Exp += (int)(temp.DT.BaseExp * temp.Rate * (1 + temp.Level / 2.0f));

                    // The threshold DT.Exp[Level] × Rate³ must be strictly exceeded. For
                    // Exp[Level] 100 and Rate 1.1 it is (int)133.1 = 133, so 134 experience gives
                    // one level and leaves 1. One feed can grant several levels, stopping at the
                    // end of DT.Exp.
                    while (Level < DT.Exp.Length && Exp > (int)((float)DT.Exp[Level] * Rate * Rate * Rate))
                    {
                        Exp -= (int)((float)DT.Exp[Level] * Rate * Rate * Rate);
                        Level++;
                    }
                }
            }
        }
    }

	/// <summary>
	/// 培养巨龙升级
	/// </summary>
	public void LevelUp()
	{
		// Level rises until the current rate band's MaxLevel. After that each call moves RateID to
		// the next band instead. A call changes one of the two, and does nothing at the last
		// band's cap.
		if(Level < DT.Rate[RateID].MaxLevel)
		{
			Level++;
		}
		else if(RateID < DT.Rate.Length - 1)
		{
			RateID++;
		}
	}

    /// <summary>
    /// Only the flag and the UI state change here; Age reports 0 from now on.
    /// </summary>
    public void Deathed()
    {
        IsHungerToDeath = true;
        if (iUI != null)
            iUI.SetState(UIDragon.DragonState.Death);
    }
}
