using UnityEngine;

/// <summary>
/// One owned skill: a template reference plus the current level, which indexes the template's
/// LevelPrice table.
/// </summary>
public class Skill : AbsJsonObject
{
    /// <summary>
    /// 模板
    /// </summary>
    public SkillTemplate ST;
    public int Level;

    public override string GetJsonBody()
    {
        string tJson = string.Empty;
        tJson = AddAttr(tJson, "templateID", ST.ID);
        tJson = AddAttr(tJson, "level", Level);
        return AddObjMark(tJson);
    }

    public Skill()
    {
    }

    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        int tTemplateID = ReadInt("templateID", aData);
        ST = CommonData.GetSkillTemplate(tTemplateID);
        Level = ReadInt("level", aData);
    }

    /// <summary>
    /// 是否满级
    /// </summary>
    /// <returns></returns>
    public bool IsMax()
    {
        // Maxed once Level reaches the last price index; with 4 prices, Level 3 or higher counts
        // as max.
        if (Level >= ST.LevelPrice.Length - 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 升级
    /// < 0无法升级
    /// </summary>
    public int LevelUp()
    {
        // Returns -2 when already at the top of the table, -1 when coins fall short, 0 on success.
        if (Level >= ST.LevelPrice.Length - 1)
        {
            return -2;
        }

        // The price of the next level is LevelPrice[Level + 1].
        if (CommonData.Money() < ST.LevelPrice[Level + 1])
        {
            return -1;
        }

        // Level is raised before charging, so LevelPrice[Level] here is the same price checked
        // above.
        Level++;
        CommonData.SetMoney(CommonData.Money() - ST.LevelPrice[Level]);
        CommonData.AllSta().MoneyConsum += ST.LevelPrice[Level];
        CommonData.AllSta().SkillLevelUp++;
        return 0;
    }
}

public class SkillTemplate : AbsJsonObject
{
    public int ID;
    public string Name;
    public string Info;
    public int Info_more;
    public string icon;
    public int[] LevelPrice;
    public BaseAttribute[] BA;

    public SkillTemplate()
    {
    }

    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        ID = ReadInt("id", aData);
        Name = ReadString("name", aData);
        Info = ReadString("info", aData);
        Info_more = ReadInt("info_more", aData);
        icon = ReadString("icon", aData);

        // The ba array must be present; BA stays null when it is empty.
        if (aData["ba"].Count > 0)
        {
            BA = new BaseAttribute[aData["ba"].Count];
            for (int i = 0; i < aData["ba"].Count; i++)
            {
                BA[i] = new BaseAttribute();
                BA[i].ReadJson(aData["ba"][i]);
            }
        }


        LevelPrice = ReadArray<int[]>("levelPrice", aData);
    }
}
