/*
 * Holds the player's running counters and best records, saves them to JSON and reads them back
 * through the AbsJsonObject helpers, and merges two sets with the + operator. GetJsonBody and
 * ReadJson must use the same keys, since a value written under one key is read back only under
 * that key. The + operator keeps the larger MaxLength and the best time and score in each slot,
 * and sums every other stored field, with AddArray lining up arrays of unequal length. Raceway,
 * Dragon and SkillMax are worked out on each read from CommonData or other fields and are not
 * saved.
 */
using System.Collections.Generic;

public class Statistics : AbsJsonObject
{
    /// <summary>
    /// 最长距离
    /// </summary>
    public int MaxLength;

    /// <summary>
    /// 总长
    /// </summary>
    public long Length;

    /// <summary>
    /// 最佳时间
    /// </summary>
    public float[] MaxTime = new float[128];


    /// <summary>
    /// 最佳分数
    /// </summary>
    public float[] MaxScore = new float[128];

    /// <summary>
    /// 计时
    /// </summary>
    public float Timer;

    /// <summary>
    /// 纪录
    /// </summary>
    public int Record;

    /// <summary>
    /// 赤足
    /// </summary>
    public int Barefoot;

    /// <summary>
    /// 次数
    /// </summary>
    public int Count;

    /// <summary>
    /// 使用跳跃次数
    /// </summary>
    public long Jump;

    /// <summary>
    /// 二连跳
    /// </summary>
    public long JumpTwo;

    /// <summary>
    /// 冲刺次数
    /// </summary>
    public long Rush;

    /// <summary>
    /// 减速
    /// </summary>
    public long Switch;

    /// <summary>
    /// 减速应用时间
    /// </summary>
    public int[] ESpeed = new int[10];

    /// <summary>
    /// 道具使用
    /// </summary>
    public int[] Item = new int[13];

    /// <summary>
    /// 物品使用
    /// </summary>
    public int[] Goods = new int[12];

    /// <summary>
    /// 砖块获得数量
    /// </summary>
    public int[] Brick = new int[7];

    /// <summary>
    /// 砖块破碎
    /// </summary>
    public int[] BrickBreak = new int[7];

    /// <summary>
    /// 梦幻
    /// </summary>
    public long Dream;

    /// <summary>
    /// 飞行
    /// </summary>
    public long Fly;

    /// <summary>
    /// 复活
    /// </summary>
    public long Rebirth;

    /// <summary>
    /// 未成年get
    /// </summary>
    public int IMDragon;

    /// <summary>
    /// 成年龙
    /// </summary>
    public int MDragon;

    public int Raceway
    {
        get
        {
            // The count is fetched from CommonData each time it is read, so it reflects the
            // current open-path data rather than a saved value.
            return CommonData.GetOpenPathDataCoutn();
        }
    }

    public int Dragon
    {
        get
        {
            // This is the sum of the immature and mature counters, so IMDragon 3 and MDragon 2
            // give 5. Zoo.CreatDragon increments one or the other each time it makes a dragon.
            return IMDragon + MDragon;
        }
    }

    /// <summary>
    /// 满级技能数
    /// </summary>
    public int SkillMax
    {
        get
        {
            // The count is recomputed on every read by walking the player's skill list. A skill
            // counts when Skill.IsMax finds its Level at or past the last LevelPrice index, so
            // skills at levels 3, 1 and 3 with four-price tables give 2.
            int tMax = 0;
            List<Skill> tMySkll = CommonData.GetMySkill();
            for (int i = 0; i < tMySkll.Count; i++)
            {
                if (tMySkll[i].IsMax())
                {
                    tMax++;
                }
            }
            return tMax;
        }
    }

    /// <summary>
    /// 进食次数
    /// </summary>
    public int FeedCount;

    /// <summary>
    /// 繁殖次数
    /// </summary>
    public int BreedCount;

    /// <summary>
    /// 销售次数
    /// </summary>
    public int SellCount;

    /// <summary>
    /// 兑换次数
    /// </summary>
    public int ExchangeCount;

    /// <summary>
    /// 技能升级次数
    /// </summary>
    public int SkillLevelUp;

    /// <summary>
    /// 任务完成数
    /// </summary>
    public int Mission;

    /// <summary>
    /// 成就完成数
    /// </summary>
    public int Achievement;

    //订单
    /// <summary>
    /// 购买次数
    /// </summary>
    public int[] ShopItem = new int[256];

    /// <summary>
    /// 订单购买次数
    /// </summary>
    public int BuyCount;

    /// <summary>
    /// 订单定阅次数
    /// </summary>
    public int FeeCount;

    /// <summary>
    /// 钻石
    /// </summary>
    public long Cash;

    /// <summary>
    /// 消费钻石
    /// </summary>
    public long CashConsum;

    /// <summary>
    /// 消费游戏币
    /// </summary>
    public long MoneyConsum;

    /// <summary>
    /// 签到
    /// </summary>
    public int SignIn;

    /// <summary>
    /// Writes the stored fields under short keys in a fixed order and leaves out the computed
    /// properties. Every key here must match the one ReadJson reads; for example, Timer is saved as
    /// "time" and read back from "time".
    /// </summary>
    public override string GetJsonBody()
    {
        string tJson = string.Empty;
        tJson = AddAttr(tJson, "maxLength", MaxLength);
        tJson = AddAttr(tJson, "length", Length);
        tJson = AddArrayAttr(tJson, "maxTime", MaxTime);
        tJson = AddArrayAttr(tJson, "maxScore", MaxScore);
        tJson = AddAttr(tJson, "time", Timer);
        tJson = AddAttr(tJson, "record", Record);
        tJson = AddAttr(tJson, "barefoot", Barefoot);
        tJson = AddAttr(tJson, "count", Count);
        tJson = AddAttr(tJson, "jump", Jump);
        tJson = AddAttr(tJson, "jumpTwo", JumpTwo);
        tJson = AddAttr(tJson, "rush", Rush);
        tJson = AddAttr(tJson, "switch", Switch);
        tJson = AddArrayAttr(tJson, "es", ESpeed);
        tJson = AddAttr(tJson, "fly", Fly);
        tJson = AddAttr(tJson, "dream", Dream);
        tJson = AddAttr(tJson, "rebirth", Rebirth);
        tJson = AddArrayAttr(tJson, "item", Item);
        tJson = AddArrayAttr(tJson, "goods", Goods);
        tJson = AddArrayAttr(tJson, "brick", Brick);
        tJson = AddArrayAttr(tJson, "brickBreak", BrickBreak);
        tJson = AddAttr(tJson, "imDragon", IMDragon);
        tJson = AddAttr(tJson, "mDragon", MDragon);
        tJson = AddAttr(tJson, "feed", FeedCount);
        tJson = AddAttr(tJson, "breed", BreedCount);
        tJson = AddAttr(tJson, "sell", SellCount);
        tJson = AddAttr(tJson, "exchange", ExchangeCount);
        tJson = AddAttr(tJson, "skill", SkillLevelUp);
        tJson = AddAttr(tJson, "mission", Mission);
        tJson = AddAttr(tJson, "achievement", Achievement);
        tJson = AddArrayAttr(tJson, "shop", ShopItem);
        tJson = AddAttr(tJson, "buy", BuyCount);
        tJson = AddAttr(tJson, "fee", FeeCount);
        tJson = AddAttr(tJson, "cash", Cash);
        tJson = AddAttr(tJson, "cashC", CashConsum);
        tJson = AddAttr(tJson, "moneyC", MoneyConsum);
        tJson = AddAttr(tJson, "sign", SignIn);
        return AddObjMark(tJson);
    }

    /// <summary>
    /// Arrays take the saved lengths, which can differ from the defaults above; a shorter best-time or
    /// best-score array is padded with 0 (nothing recorded) to the 128 slots the merge reads.
    /// </summary>
    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        MaxLength = ReadInt("maxLength", aData);
        Length = ReadLong("length", aData);
        // ReadArray replaces the default arrays with whatever length was saved.
        MaxTime = ReadArray<float[]>("maxTime", aData);
        MaxScore = ReadArray<float[]>("maxScore", aData);
        // Math.Max keeps a longer saved array intact and only grows a shorter one. Without this
        // resize, the + operator, which indexes both operands across 128 slots, would run past the
        // end of a short array.
        System.Array.Resize(ref MaxTime, System.Math.Max(MaxTime.Length, 128));
        System.Array.Resize(ref MaxScore, System.Math.Max(MaxScore.Length, 128));
        Timer = ReadFloat("time", aData);
        Record = ReadInt("record", aData);
        Barefoot = ReadInt("barefoot", aData);
        Count = ReadInt("count", aData);
        Jump = ReadLong("jump", aData);
        JumpTwo = ReadLong("jumpTwo", aData);
        Rush = ReadLong("rush", aData);
        Switch = ReadLong("switch", aData);
        // ESpeed, Item, Goods, Brick, BrickBreak and ShopItem are not resized, so they keep their
        // saved lengths. AddArray in the + operator copes with operands of different lengths.
        ESpeed = ReadArray<int[]>("es", aData);
        Fly = ReadLong("fly", aData);
        Dream = ReadLong("dream", aData);
        Rebirth = ReadLong("rebirth", aData);
        Item = ReadArray<int[]>("item", aData);
        Goods = ReadArray<int[]>("goods", aData);
        Brick = ReadArray<int[]>("brick", aData);
        BrickBreak = ReadArray<int[]>("brickBreak", aData);
        IMDragon = ReadInt("imDragon", aData);
        MDragon = ReadInt("mDragon", aData);
        FeedCount = ReadInt("feed", aData);
        BreedCount = ReadInt("breed", aData);
        SellCount = ReadInt("sell", aData);
        ExchangeCount = ReadInt("exchange", aData);
        SkillLevelUp = ReadInt("skill", aData);
        Mission = ReadInt("mission", aData);
        Achievement = ReadInt("achievement", aData);
        ShopItem = ReadArray<int[]>("shop", aData);
        BuyCount = ReadInt("buy", aData);
        FeeCount = ReadInt("fee", aData);
        Cash = ReadLong("cash", aData);
        CashConsum = ReadLong("cashC", aData);
        MoneyConsum = ReadLong("moneyC", aData);
        SignIn = ReadInt("sign", aData);
    }

    /// <summary>
    /// Element-wise sum over the longer array; the shorter one counts as 0 past its end.
    /// </summary>
    static int[] AddArray(int[] a, int[] b)
    {
        // When a is shorter than b, tR stays null and the call repeats with the operands swapped,
        // so the loop always walks the longer array. For example, a = [1, 2] and b = [3, 4, 5]
        // recurse as (b, a) and give [4, 6, 5]. Equal lengths take the first branch directly.
        int[] tR = null;
        if (a.Length >= b.Length)
        {
            tR = new int[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                tR[i] = a[i] + (i < b.Length ? b[i] : 0);
            }
        }
        return tR == null ? AddArray(b, a) : tR;
    }

    /// <summary>
    /// Uses the same swap-and-sum scheme as the int overload, for long arrays.
    /// </summary>
    static long[] AddArray(long[] a, long[] b)
    {
        long[] tR = null;
        if (a.Length >= b.Length)
        {
            tR = new long[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                tR[i] = a[i] + (i < b.Length ? b[i] : 0);
            }
        }
        return tR == null ? AddArray(b, a) : tR;
    }

    /// <summary>
    /// Builds a fresh Statistics and leaves both operands unchanged. Both must be non-null and
    /// carry MaxTime and MaxScore arrays of at least 128 slots, which the field defaults and
    /// ReadJson's resize provide.
    /// </summary>
    public static Statistics operator +(Statistics c1, Statistics c2)
    {
        Statistics tR = new Statistics();
        // The greatest single distance wins; on a tie, c2's equal value is taken.
        if (c1.MaxLength > c2.MaxLength)
        {
            tR.MaxLength = c1.MaxLength;
        }
        else
        {
            tR.MaxLength = c2.MaxLength;
        }

        // The loop runs over the new instance's 128 slots, so only those indices are merged.
        for (int i = 0; i < tR.MaxTime.Length; i++)
        {
            // A value of 0 or below means no time was recorded in that slot. When both sides have
            // a time, the shorter one is kept: 12.5 and 10.0 give 10.0. When only c1 has one, as
            // with 12.5 and 0, the result is 12.5. When neither does, c2's value is copied.
            if (c1.MaxTime[i] > 0 && c2.MaxTime[i] > 0)
            {
                if (c1.MaxTime[i] < c2.MaxTime[i])
                {
                    tR.MaxTime[i] = c1.MaxTime[i];
                }
                else
                {
                    tR.MaxTime[i] = c2.MaxTime[i];
                }
            }
            else if (c1.MaxTime[i] <= 0)
            {
                tR.MaxTime[i] = c2.MaxTime[i];
            }
            else if (c2.MaxTime[i] <= 0)
            {
                tR.MaxTime[i] = c1.MaxTime[i];
            }
        }

        for (int i = 0; i < tR.MaxScore.Length; i++)
        {
            // Scores merge the opposite way: when both are recorded the higher one wins, so 300
            // and 450 give 450. Otherwise the positive side is kept, or c2's value when neither is
            // positive.
            if (c1.MaxScore[i] > 0 && c2.MaxScore[i] > 0)
            {
                if (c1.MaxScore[i] > c2.MaxScore[i])
                {
                    tR.MaxScore[i] = c1.MaxScore[i];
                }
                else
                {
                    tR.MaxScore[i] = c2.MaxScore[i];
                }
            }
            else if (c1.MaxScore[i] <= 0)
            {
                tR.MaxScore[i] = c2.MaxScore[i];
            }
            else if (c2.MaxScore[i] <= 0)
            {
                tR.MaxScore[i] = c1.MaxScore[i];
            }
        }

        // The remaining scalar counters are plain sums of both operands; for example, Jump 40 and
        // 25 give 65.
        tR.Length = c1.Length + c2.Length;
        tR.Timer = c1.Timer + c2.Timer;
        tR.Record = c1.Record + c2.Record;
        tR.Count = c1.Count + c2.Count;
        tR.Barefoot = c1.Barefoot + c2.Barefoot;
        tR.Jump = c1.Jump + c2.Jump;
        tR.JumpTwo = c1.JumpTwo + c2.JumpTwo;
        tR.Rush = c1.Rush + c2.Rush;
        tR.Switch = c1.Switch + c2.Switch;
        // Per-index counter arrays go through AddArray, so each result is as long as the longer
        // operand.
        tR.ESpeed = AddArray(c1.ESpeed, c2.ESpeed);
        tR.Fly = c1.Fly + c2.Fly;
        tR.Dream = c1.Dream + c2.Dream;
        tR.Rebirth = c1.Rebirth + c2.Rebirth;
        tR.Item = AddArray(c1.Item, c2.Item);
        tR.Goods = AddArray(c1.Goods, c2.Goods);
        tR.Brick = AddArray(c1.Brick, c2.Brick);
        tR.BrickBreak = AddArray(c1.BrickBreak, c2.BrickBreak);
        tR.IMDragon = c1.IMDragon + c2.IMDragon;
        tR.MDragon = c1.MDragon + c2.MDragon;
        tR.SkillLevelUp = c1.SkillLevelUp + c2.SkillLevelUp;
        tR.Mission = c1.Mission + c2.Mission;
        tR.Achievement = c1.Achievement + c2.Achievement;
        tR.FeedCount = c1.FeedCount + c2.FeedCount;
        tR.BreedCount = c1.BreedCount + c2.BreedCount;
        tR.SellCount = c1.SellCount + c2.SellCount;
        tR.ExchangeCount = c1.ExchangeCount + c2.ExchangeCount;
        tR.ShopItem = AddArray(c1.ShopItem, c2.ShopItem);
        tR.Cash = c1.Cash + c2.Cash;
        tR.CashConsum = c1.CashConsum + c2.CashConsum;
        tR.MoneyConsum = c1.MoneyConsum + c2.MoneyConsum;
        tR.BuyCount = c1.BuyCount + c2.BuyCount;
        tR.FeeCount = c1.FeeCount + c2.FeeCount;
        tR.SignIn = c1.SignIn + c2.SignIn;
        return tR;
    }
}
