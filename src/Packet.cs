/*
 * Keeps an inventory as a list of Goods keyed by TID and reads it from, and writes it to, a JSON
 * array. Every lookup scans the list in order and uses the first match. SetGoods adds a missing
 * entry, but AddGoods and AddGoodsFreeCount only change entries that already exist.
 */
using System;
using System.Collections.Generic;

public class Packet : AbsJsonObject
{
    List<Goods> iList = new List<Goods>();

    public Packet() { }

    public int Count()
    {
        return iList.Count;
    }

    public Goods GetGoods(int aIndex)
    {
        return iList[aIndex];
    }

    /// <summary>
    /// Overwrites the count of the first entry with this TID, or appends a new entry holding it.
    /// </summary>
    public void SetGoods(int aTID, int aCount)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TID == aTID)
            {
                iList[i].Count = aCount;
                return;
            }
        }

        Goods lre_goods = new Goods();
        lre_goods.TID = aTID;
        lre_goods.Count = aCount;
        iList.Add(lre_goods);
    }

    /// <summary>
    /// An unknown TID changes nothing. A negative aCount subtracts with no lower bound.
    /// </summary>
    public void AddGoods(int aTID, int aCount)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TID == aTID)
            {
                iList[i].Count += aCount;
                return;
            }
        }
    }

    public void AddGoodsFreeCount(int aTID, int aFCount)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TID == aTID)
            {
                iList[i].FreeCount += aFCount;
                return;
            }
        }
    }

    public override string GetJsonBody()
    {
        string lre_build = string.Empty;

        lre_build = AddArrayAttr(lre_build, null, iList.ToArray());

        return lre_build;
    }

    /// <summary>
    /// Replaces the list with one new Goods per element of aData. A null or empty aData leaves the
    /// list empty.
    /// </summary>
    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);

        if (iList == null)
        {
            iList = new List<Goods>();
        }
        iList.Clear();
        if (aData != null && aData.Count > 0)
        {
            for (int i = 0; i < aData.Count; i++)
            {
                Goods lre_goods = new Goods();
                lre_goods.ReadJson(aData[i]);
                iList.Add(lre_goods);
            }
        }
    }

    public int OwnCount(int aTID, int aType)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            // An aTID of -1 acts as a wildcard and returns the count of the first entry of that
            // type. Other negative ids match nothing. && binds tighter than ||, so the two
            // conditions are separate alternatives.
            if(aTID>=0 && iList[i].TID == aTID && iList[i].TT.Type == aType ||
                aTID==-1 && iList[i].TT.Type == aType)
            {
                return iList[i].Count;
            }
        }
        return 0;
    }

    public int OwnCount(int aTID)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TID == aTID)
            {
                return iList[i].Count;
            }
        }
        return 0;
    }

    public int OwnFreeCount(int aTID)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TID == aTID)
            {
                return iList[i].FreeCount;
            }
        }
        return 0;
    }
    /// <summary>
    /// 取得物品
    /// </summary>
    public Goods[] GetGoodsByType(int typeID)
    {
        // Collects the entries of this type, in list order, into a new array. The result is empty
        // when none match.
        List<Goods> list = new List<Goods>();
        for (int i = 0; i < iList.Count; i++)
        {
            if (iList[i].TT.Type == typeID)
            {
                list.Add(iList[i]);
            }
        }
        return list.ToArray();
    }
}
