/*
 * Keeps the player's dragons in a Hashtable keyed by UUID, together with a feeding timer and the
 * template of the dragon offered for exchange, and saves and loads them as JSON. All times are
 * whole seconds taken from DateTime.UtcNow ticks. ReadJson must run before dragons are created,
 * because it sets NewUUID past every loaded UUID, and Hashtable.Add throws on a duplicate key.
 * Creating, exchanging, selling and breeding update counters through CommonData.AllSta() and
 * refresh missions through StartController.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zoo : AbsJsonObject
{
    /// <summary>
    /// Maps a dragon's int UUID to the Dragon. GetDragon, DelDragon and the Add calls all key on
    /// that int, so UUIDs must be unique.
    /// </summary>
    public Hashtable iDragonH = new Hashtable();

    /// <summary>
    /// 进食剩余时间
    /// </summary>
    public long FoodTime;

    /// <summary>
    /// 进食剩余最大时间
    /// </summary>
    public long FoodTimeMax;

    /// <summary>
    /// 上次进食时间
    /// </summary>
    public long FeedTime;

    public int Level;

    /// <summary>
    /// 兑换模板ID
    /// </summary>
    public int ExchangeDragonTID;

    /// <summary>
    /// Holds the next UUID to hand out. It is not saved: it is rebuilt from the dragon list on load
    /// and incremented by CreatDragon after each use.
    /// </summary>
    int NewUUID;

    /// <summary>
    /// 繁殖数量
    /// </summary>
    public int MatureCount;

    public override string GetJsonBody()
    {
        string tJson = string.Empty;

        tJson = AddAttr(tJson, "foodTime", FoodTime);
        tJson = AddAttr(tJson, "foodTimeMax", FoodTimeMax);
        tJson = AddAttr(tJson, "feedTime", FeedTime);
        tJson = AddAttr(tJson, "level", Level);
        Dragon[] drgs = new Dragon[iDragonH.Count];
        int i = 0;
        foreach (DictionaryEntry de in iDragonH)
        {
            drgs[i] = (Dragon)de.Value;
            i++;
        }
        tJson = AddArrayAttr(tJson, "dragon", drgs);
        tJson = AddAttr(tJson, "ED", ExchangeDragonTID);
        tJson = AddAttr(tJson, "MC", MatureCount);
        tJson = AddObjMark(tJson);
        return tJson;
    }

    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        FoodTime = ReadLong("foodTime", aData);
        FoodTimeMax = ReadLong("foodTimeMax", aData);
        FeedTime = ReadLong("feedTime", aData);
        Level = ReadInt("level", aData);

        if (iDragonH == null)
        {
            iDragonH = new Hashtable();
        }
        // Clearing first makes a reload replace the current dragons instead of adding duplicates,
        // which Hashtable.Add would reject.
        iDragonH.Clear();

        if (aData["dragon"] != null && aData["dragon"].Count > 0)
        {
            for (int j = 0; j < aData["dragon"].Count; j++)
            {
                if (IsObject(aData["dragon"][j]))
                {
                    Dragon d = new Dragon();
                    d.ReadJson(aData["dragon"][j]);
                    iDragonH.Add(d.UUID, d);

                    // Loading UUIDs 4, 9 and 2 leaves NewUUID at 10. It is not reset before the
                    // loop, so it never falls below its earlier value.
                    if (d.UUID >= NewUUID)
                    {
                        NewUUID = d.UUID + 1;
                    }
                }
            }
        }
        ExchangeDragonTID = ReadInt("ED", aData);
        MatureCount = ReadInt("MC", aData);
    }

    /// <summary>
    /// 检测死亡
    /// </summary>
    public void CheckDragon()
    {
        long ltime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;

        // Nothing happens while food remains; a dragon is at risk only once the seconds since
        // FeedTime exceed FoodTime.
        if (iDragonH.Count > 0 && ltime - FeedTime > FoodTime)
        {
            foreach (DictionaryEntry de in iDragonH)
            {
                Dragon tDragon = (Dragon)de.Value;
                // A dragon dies only if it is neither mature nor already starved, and both the
                // time since the food ran out and its own age exceed HungerTime minutes. For
                // example, with HungerTime 30 both must pass 1800 s: fed at 0 with 600 s of food,
                // the time since the food ran out passes 1800 s after 2400.
                if (ltime - FeedTime - FoodTime > tDragon.DT.HungerTime * 60
                    && ltime - tDragon.GetBirthday() > (tDragon.DT.HungerTime * 60)
                    && tDragon.IsMature() == false
                    && tDragon.IsHungerToDeath == false)
                {
                    tDragon.Deathed();
                }
            }
        }
    }
    void CheckFeed()
    {
    }

    /// <summary>
    /// 是否可以进食
    /// </summary>
    /// <param name="aItem"></param>
    /// <returns></returns>
    public bool IsFeed(ShopItem aItem)
    {
        // Count[0] of the item is taken as minutes of food. Feeding is refused when the item would
        // give less than the time still left; for example, a 10-minute item (600 s) with 700 s
        // remaining returns false.
        if ((aItem.Count[0] * 60) < CurrFoodTime())
        {
            return false;
        }

        if (iDragonH.Count <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 进食
    /// </summary>
    /// <param name="aItem"></param>
    /// <returns>返回是否支付成功</returns>
    public bool Feed(ShopItem aItem)
    {
        long ltime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        if ((aItem.Count[0] * 60) < CurrFoodTime())
        {
            return false;
        }

        if (iDragonH.Count <= 0)
        {
            return false;
        }

        // Feeding restarts the timer rather than adding to it. The remaining time becomes the
        // item's full duration, and FoodTimeMax records that duration.
        FeedTime = ltime;
        FoodTime = aItem.Count[0] * 60;
        FoodTimeMax = FoodTime;
        CommonData.AllSta().FeedCount++;

        CommonData.Save(true, false);
        return true;
    }

    /// <summary>
    /// 当前剩余食品时间
    /// </summary>
    /// <returns></returns>
    public long CurrFoodTime()
    {
        long LTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        // Returns the seconds left, or 0 once expired. Fed at 1000 with FoodTime 600, it returns
        // 200 at 1400 and 0 at 1700.
        if (LTime - FeedTime > FoodTime)
        {
            return 0;
        }
        return FoodTime + FeedTime - LTime;
    }

    /// <summary>
    /// 创建龙
    /// </summary>
    /// <returns></returns>
    public Dragon CreatDragon(DragonTemplate aDT, bool aIsMature = false)
    {
        Dragon d = new Dragon();
        d.UUID = NewUUID;
        d.Sex = UnityEngine.Random.Range(0, 2);
        d.DT = aDT;
        if (aIsMature)
        {
            // A mature dragon's birthday is backdated by Grow * 60 * MaxAge seconds; for example,
            // Grow 2 and MaxAge 5 place it 600 s in the past.
            d.SetBirthday(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond - (long)(aDT.Grow * 60 * aDT.MaxAge));
        }
        else
        {
            d.SetBirthday(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond);
        }
        d.Exp = 0;
        d.Generation = 2;
        d.IsVariation = true;

        int[] eggR = new int[aDT.Rate.Length];
        for (int i = 0; i < aDT.Rate.Length; i++)
        {
            eggR[i] = aDT.Rate[i].Weight;
        }

        d.RateID = 0;
        BaseRate rateI = aDT.Rate[d.RateID];
        d.Rate = UnityEngine.Random.Range(rateI.BaseValue, rateI.BaseValue + rateI.BaseRange);

        // The AttributeGrow entries listed in the rate's Relevance supply the weights.
        // RandomWeight.ToRandom picks an index into Relevance, and that entry in turn indexes
        // AttributeGrow.
        eggR = new int[rateI.Relevance.Length];
        for (int i = 0; i < rateI.Relevance.Length; i++)
        {
            eggR[i] = aDT.AttributeGrow[rateI.Relevance[i]].Weight;
        }

        BaseRate atgI = aDT.AttributeGrow[rateI.Relevance[RandomWeight.ToRandom(eggR)]];
        d.AttributeGrow = UnityEngine.Random.Range(atgI.BaseValue, atgI.BaseValue + atgI.BaseRange);

        d.IsLock = true;
        iDragonH.Add(d.UUID, d);
        NewUUID++;
        if (aIsMature)
        {
            CommonData.AllSta().MDragon++;
        }
        else
        {
            CommonData.AllSta().IMDragon++;
        }
        StartController.Controller().RefreshMission();
        return d;
    }

    /// <summary>
    /// 获得龙
    /// </summary>
    /// <param name="aUUID"></param>
    /// <returns></returns>
    public Dragon GetDragon(int aUUID)
    {
        return (Dragon)iDragonH[aUUID];
    }

    /// <summary>
    /// 获得成熟的龙
    /// </summary>
    /// <returns></returns>
    public Dragon[] GetMatureDragon()
    {
        List<Dragon> tList = new List<Dragon>();
        foreach (DictionaryEntry de in iDragonH)
        {
            Dragon tDragon = (Dragon)de.Value;
            if (tDragon.IsMature())
            {
                tList.Add(tDragon);
            }
        }
        return tList.ToArray();
    }

    /// <summary>
    /// 当前兑换结算
    /// </summary>
    /// <returns></returns>
    public int ExchangeCount()
    {
        return CommonData.GetDragonTemplate(ExchangeDragonTID).Egg;
    }

    /// <summary>
    /// 兑换
    /// </summary>
    /// <returns></returns>
    public Dragon Exchange()
    {
        Dragon dg = null;

        DragonTemplate dt = CommonData.GetDragonTemplate(ExchangeDragonTID);
        // Fragments are deducted and a dragon created only when enough are held; otherwise the
        // result is null. After a successful exchange, the next target is drawn using the zoo
        // template's EDWeight.
        if (dt.Egg <= CommonData.EggFragments())
        {
            CommonData.SetEggFragments(CommonData.EggFragments() - dt.Egg);
            dg = CreatDragon(CommonData.GetDragonTemplate(ExchangeDragonTID));
            ExchangeDragonTID = RandomWeight.ToRandom(CommonData.GetZooTemplate().EDWeight);

            CommonData.AllSta().ExchangeCount++;
            StartController.Controller().RefreshMission();
        }
        return dg;
    }

    /// <summary>
    /// 卖掉
    /// </summary>
    /// <param name="aUUID"></param>
    /// <returns></returns>
    public void SellDragon(int[] aUUID)
    {
        // Each UUID is removed through CommonData.myZoo's DelDragon and adds one to SellCount;
        // missions refresh once after the loop.
        for (int i = 0; i < aUUID.Length; i++)
        {
            CommonData.myZoo.DelDragon(aUUID[i]);
            CommonData.AllSta().SellCount++;
        }
        StartController.Controller().RefreshMission();
    }

    /// <summary>
    /// 繁殖
    /// </summary>
    /// <param name="aUUIDM"></param>
    /// <param name="aUUIDF"></param>
    /// <returns></returns>
    public Dragon Breed(int aUUIDM, int aUUIDF)
    {
        Dragon dM = CommonData.myZoo.GetDragon(aUUIDM);
        Dragon dF = CommonData.myZoo.GetDragon(aUUIDF);
        Dragon dR = null;

        // Both parents must exist and share a template. The child takes that template, and both
        // parents are then removed, so breeding uses them up.
        if (dM != null && dF != null && dM.DT.Equals(dF.DT))
        {
            dR = CreatDragon(CommonData.GetDragonTemplate(dM.DT.ID));
            dR.Generation = 2;

            CommonData.AllSta().BreedCount++;
            StartController.Controller().RefreshMission();

            DelDragon(dM.UUID);
            DelDragon(dF.UUID);
        }
        return dR;
    }

    /// <summary>
    /// 销毁龙
    /// </summary>
    /// <param name="aUUID"></param>
    /// <returns></returns>
    public Dragon DelDragon(int aUUID)
    {
        Dragon d = (Dragon)iDragonH[aUUID];
        if (d != null)
        {
            // Any UI attached to the dragon, its zoo path object and its UI object, is destroyed
            // before the entry is removed. The method returns the removed Dragon, or null when the
            // UUID is unknown.
            if (d.iUI != null)
            {
                UnityEngine.GameObject.Destroy(d.iUI.iZooPath);
                UnityEngine.GameObject.Destroy(d.iUI.gameObject);
            }
            iDragonH.Remove(aUUID);
        }
        return d;
    }
}

/// <summary>
/// Holds zoo settings read from JSON; EDWeight drives Exchange's choice of the next target.
/// </summary>
public class ZooTemplate : AbsJsonObject
{
    public Vector3 Pos;

    public Vector2 Range;
    /// <summary>
    /// density
    /// </summary>
    public float Size;

    /// <summary>
    /// 二级动物园人数
    /// </summary>
    public int[] LevelMax;

    /// <summary>
    /// 升级价格
    /// </summary>
    public int[] LevelPrice;

    public int ED;

    /// <summary>
    /// 兑换权值
    /// </summary>
    public int[] EDWeight;

    public int BreedPrice;

    public int SellPrice;

    public int IntensifyPrice;

    public BaseAttributeGrow BAG;

    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        // BAG stays a default instance when the "bag" entry is not an object.
        BAG = new BaseAttributeGrow();
        if (IsObject(aData["bag"]))
        {
            BAG.ReadJson(aData["bag"]);
        }
        Pos = ParseVector3(aData["pos"]);
        Range = ParseVector2(aData["range"]);
        Size = ReadFloat("size", aData);
        LevelMax = ReadArray<int[]>("levelMax", aData);
        LevelPrice = ReadArray<int[]>("levelPrice", aData);
        ED = ReadInt("ED", aData);
        EDWeight = ReadArray<int[]>("EDWeight", aData);
        // BreedPrice is read from the key spelled "breadPrice", so data files must use that
        // spelling.
        BreedPrice = ReadInt("breadPrice", aData);
        SellPrice = ReadInt("sellPrice", aData);
        IntensifyPrice = ReadInt("intensifyPrice", aData);
    }
}
