/*
 * Loads mission definitions from JSON and checks them against a Statistics snapshot. A
 * MissionTemplate holds one main MissionRequirement and optional sub-requirements. Each
 * requirement picks one Statistics value by its Type string and compares it with Count using the
 * operator in CountRequirement. MissionTemplate.IsFinished applies a ride filter and then ANDs
 * every requirement. GetProgress reports only the main requirement's ratio.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// One condition parsed from a JSON object. Type selects a Statistics value, ID optionally selects
/// one slot of an array value, and CountRequirement plus Count give the comparison.
/// </summary>
public class MissionRequirement : AbsJsonObject
{
    /// <summary>
    /// The Type_ values are matched with case-sensitive string.Equals in IsFinished and Progress,
    /// so JSON "type" strings must match exactly; note "Dragon" is capitalised unlike the rest.
    /// </summary>
    public const string Type_Time = "time";
    public const string Type_Length = "length";
    public const string Type_Record = "record";
    public const string Type_Count = "count";
    public const string Type_Barefoot = "barefoot";
    public const string Type_Raceway = "raceway";
    public const string Type_Jump = "jump";
    public const string Type_JumpTwo = "jumpTwo";
    public const string Type_Rush = "rush";
    public const string Type_Switch = "switch";
    public const string Type_ESpeed = "es";
    public const string Type_Fly = "fly";
    public const string Type_Dream = "dream";
    public const string Type_Rebirth = "rebirth";

    public const string Type_Item = "item";
    public const string Type_Goods = "goods";
    public const string Type_Brick = "brick";
    public const string Type_BreakBrick = "breakBrick";

    public const string Type_IMDragon = "imDragon";
    public const string Type_MDragon = "mDragon";
    public const string Type_Dragon = "Dragon";
    public const string Type_Feed = "feed";
    public const string Type_Breed = "breed";
    public const string Type_Sell = "sell";
    public const string Type_Exchange = "exchange";
    public const string Type_Skill = "skill";
    public const string Type_SkillMax = "skillMax";

    public const string Type_Mission = "mission";
    public const string Type_Achievement = "achievement";
    public const string Type_ShopItem = "shopItem";
    public const string Type_Fee = "fee";
    public const string Type_Buy = "buy";
    public const string Type_Cash = "cash";
    public const string Type_MoneyC = "moneyC";
    public const string Type_CashC = "cashC";

    /// <summary>
    /// CountRequirement must equal one of these three strings exactly; any other value makes every
    /// IsSuffice overload return false.
    /// </summary>
    public const string CR_U = "<=";
    public const string CR_E = "=";
    public const string CR_M = ">=";

    public string Type;
    /// <summary>
    /// Left at -1 when "id" is absent. For array-backed types a negative ID means the whole array
    /// is summed, while zero or more selects a single element.
    /// </summary>
    public int ID;
    public string CountRequirement;
    /// <summary>
    /// Target value for the comparison, read from the key "count", which is the same string as
    /// Type_Count; -1 when the key is absent.
    /// </summary>
    public int Count;

    public MissionRequirement()
        : base()
    {

    }

    /// <summary>
    /// The base fields are read first, then the four requirement fields.
    /// </summary>
    public override void ReadJson(JsonData aData)
    {
        base.ReadJson(aData);
        Type = ReadString("type", aData);
        ID = ReadInt("id", aData, -1);
        CountRequirement = ReadString("requirement", aData);
        Count = ReadInt(Type_Count, aData, -1);
    }

    /// <summary>
    /// Dispatches on Type to the Statistics member it names. Which IsSuffice overload is used
    /// follows from that member's declared type. A Type that matches no branch falls through to
    /// true, so it never blocks a mission.
    /// </summary>
    public bool IsFinished(Statistics aS)
    {
        if (Type.Equals(Type_Length))
        {
            return IsSuffice(aS.Length);
        }
        else if (Type.Equals(Type_Time))
        {
            return IsSuffice(aS.Timer);
        }
        else if (Type.Equals(Type_Record))
        {
            return IsSuffice(aS.Record);
        }
        else if (Type.Equals(Type_Raceway))
        {
            return IsSuffice(aS.Raceway);
        }
        else if (Type.Equals(Type_Barefoot))
        {
            return IsSuffice(aS.Barefoot);
        }
        else if (Type.Equals(Type_Count))
        {
            return IsSuffice(aS.Count);
        }
        else if (Type.Equals(Type_Jump))
        {
            return IsSuffice(aS.Jump);
        }
        else if (Type.Equals(Type_JumpTwo))
        {
            return IsSuffice(aS.JumpTwo);
        }
        else if (Type.Equals(Type_Rush))
        {
            return IsSuffice(aS.Rush);
        }
        else if (Type.Equals(Type_Switch))
        {
            return IsSuffice(aS.Switch);
        }
        else if (Type.Equals(Type_ESpeed))
        {
            // ESpeed is always indexed by ID, with no negative-ID branch as the array-backed types
            // below have.
            return IsSuffice(aS.ESpeed[ID]);
        }
        else if (Type.Equals(Type_Fly))
        {
            return IsSuffice(aS.Fly);
        }
        else if (Type.Equals(Type_Dream))
        {
            return IsSuffice(aS.Dream);
        }
        else if (Type.Equals(Type_Rebirth))
        {
            return IsSuffice(aS.Rebirth);
        }
        else if (Type.Equals(Type_Item))
        {
            // With ID >= 0 only that slot is compared. Otherwise the int[] overload sums every
            // slot. Example: Item = {2, 3, 1}, ID = -1, ">=" with Count 5 gives 6 >= 5, which is
            // true.
            if (ID >= 0)
            {
                return IsSuffice(aS.Item[ID]);
            }
            else
            {
                return IsSuffice(aS.Item);
            }
        }
        else if (Type.Equals(Type_Goods))
        {
            if (ID >= 0)
            {
                return IsSuffice(aS.Goods[ID]);
            }
            else
            {
                return IsSuffice(aS.Goods);
            }
        }
        else if (Type.Equals(Type_Brick))
        {
            if (ID >= 0)
            {
                return IsSuffice(aS.Brick[ID]);
            }
            else
            {
                return IsSuffice(aS.Brick);
            }
        }
        else if (Type.Equals(Type_BreakBrick))
        {
            if (ID >= 0)
            {
                return IsSuffice(aS.BrickBreak[ID]);
            }
            else
            {
                return IsSuffice(aS.BrickBreak);
            }
        }
        else if (Type.Equals(Type_IMDragon))
        {
            return IsSuffice(aS.IMDragon);
        }
        else if (Type.Equals(Type_MDragon))
        {
            return IsSuffice(aS.MDragon);
        }
        else if (Type.Equals(Type_Dragon))
        {
            return IsSuffice(aS.Dragon);
        }
        else if (Type.Equals(Type_Feed))
        {
            return IsSuffice(aS.FeedCount);
        }
        else if (Type.Equals(Type_Breed))
        {
            return IsSuffice(aS.BreedCount);
        }
        else if (Type.Equals(Type_Sell))
        {
            return IsSuffice(aS.SellCount);
        }
        else if (Type.Equals(Type_Exchange))
        {
            return IsSuffice(aS.ExchangeCount);
        }
        else if (Type.Equals(Type_Skill))
        {
            return IsSuffice(aS.SkillLevelUp);
        }
        else if (Type.Equals(Type_SkillMax))
        {
            return IsSuffice(aS.SkillMax);
        }
        else if (Type.Equals(Type_Mission))
        {
            return IsSuffice(aS.Mission);
        }
        else if (Type.Equals(Type_Achievement))
        {
            return IsSuffice(aS.Achievement);
        }
        else if (Type.Equals(Type_ShopItem))
        {
            if (ID >= 0)
            {
                return IsSuffice(aS.ShopItem[ID]);
            }
            else
            {
                return IsSuffice(aS.ShopItem);
            }
        }
        else if (Type.Equals(Type_Fee))
        {
            return IsSuffice(aS.FeeCount);
        }
        else if (Type.Equals(Type_Buy))
        {
            return IsSuffice(aS.BuyCount);
        }
        else if (Type.Equals(Type_Cash))
        {
            return IsSuffice(aS.Cash);
        }
        else if (Type.Equals(Type_CashC))
        {
            return IsSuffice(aS.CashConsum);
        }
        else if (Type.Equals(Type_MoneyC))
        {
            return IsSuffice(aS.MoneyConsum);
        }
        // Reached only for an unrecognised Type.
        return true;
    }

    /// <summary>
    /// Mirrors IsFinished branch for branch but returns the ratio value / Count. Keep the two
    /// chains in step when adding a type. An unrecognised Type yields 0.
    /// </summary>
    public float Progress(Statistics aS)
    {
        if (Type.Equals(Type_Length))
        {
            return GetProgress(aS.Length);
        }
        else if (Type.Equals(Type_Time))
        {
            return GetProgress(aS.Timer);
        }
        else if (Type.Equals(Type_Record))
        {
            return GetProgress(aS.Record);
        }
        else if (Type.Equals(Type_Raceway))
        {
            return GetProgress(aS.Raceway);
        }
        else if (Type.Equals(Type_Barefoot))
        {
            return GetProgress(aS.Barefoot);
        }
        else if (Type.Equals(Type_Count))
        {
            return GetProgress(aS.Count);
        }
        else if (Type.Equals(Type_Jump))
        {
            return GetProgress(aS.Jump);
        }
        else if (Type.Equals(Type_JumpTwo))
        {
            return GetProgress(aS.JumpTwo);
        }
        else if (Type.Equals(Type_Rush))
        {
            return GetProgress(aS.Rush);
        }
        else if (Type.Equals(Type_Switch))
        {
            return GetProgress(aS.Switch);
        }
        else if (Type.Equals(Type_ESpeed))
        {
            return GetProgress(aS.ESpeed[ID]);
        }
        else if (Type.Equals(Type_Fly))
        {
            return GetProgress(aS.Fly);
        }
        else if (Type.Equals(Type_Dream))
        {
            return GetProgress(aS.Dream);
        }
        else if (Type.Equals(Type_Rebirth))
        {
            return GetProgress(aS.Rebirth);
        }
        else if (Type.Equals(Type_Item))
        {
            if (ID >= 0)
            {
                return GetProgress(aS.Item[ID]);
            }
            else
            {
                return GetProgress(aS.Item);
            }
        }
        else if (Type.Equals(Type_Goods))
        {
            if (ID >= 0)
            {
                return GetProgress(aS.Goods[ID]);
            }
            else
            {
                return GetProgress(aS.Goods);
            }
        }
        else if (Type.Equals(Type_Brick))
        {
            if (ID >= 0)
            {
                return GetProgress(aS.Brick[ID]);
            }
            else
            {
                return GetProgress(aS.Brick);
            }
        }
        else if (Type.Equals(Type_BreakBrick))
        {
            if (ID >= 0)
            {
                return GetProgress(aS.BrickBreak[ID]);
            }
            else
            {
                return GetProgress(aS.BrickBreak);
            }
        }
        else if (Type.Equals(Type_IMDragon))
        {
            return GetProgress(aS.IMDragon);
        }
        else if (Type.Equals(Type_MDragon))
        {
            return GetProgress(aS.MDragon);
        }
        else if (Type.Equals(Type_Dragon))
        {
            return GetProgress(aS.Dragon);
        }
        else if (Type.Equals(Type_Feed))
        {
            return GetProgress(aS.FeedCount);
        }
        else if (Type.Equals(Type_Breed))
        {
            return GetProgress(aS.BreedCount);
        }
        else if (Type.Equals(Type_Sell))
        {
            return GetProgress(aS.SellCount);
        }
        else if (Type.Equals(Type_Exchange))
        {
            return GetProgress(aS.ExchangeCount);
        }
        else if (Type.Equals(Type_Skill))
        {
            return GetProgress(aS.SkillLevelUp);
        }
        else if (Type.Equals(Type_SkillMax))
        {
            return GetProgress(aS.SkillMax);
        }
        else if (Type.Equals(Type_Mission))
        {
            return GetProgress(aS.Mission);
        }
        else if (Type.Equals(Type_Achievement))
        {
            return GetProgress(aS.Achievement);
        }
        else if (Type.Equals(Type_ShopItem))
        {
            if (ID >= 0)
            {
                return GetProgress(aS.ShopItem[ID]);
            }
            else
            {
                return GetProgress(aS.ShopItem);
            }
        }
        else if (Type.Equals(Type_Fee))
        {
            return GetProgress(aS.FeeCount);
        }
        else if (Type.Equals(Type_Buy))
        {
            return GetProgress(aS.BuyCount);
        }
        else if (Type.Equals(Type_Cash))
        {
            return GetProgress(aS.Cash);
        }
        else if (Type.Equals(Type_CashC))
        {
            return GetProgress(aS.CashConsum);
        }
        else if (Type.Equals(Type_MoneyC))
        {
            return GetProgress(aS.MoneyConsum);
        }
        return 0;
    }

    /// <summary>
    /// Only the clause whose operator string matches CountRequirement can succeed. Example: aCount
    /// 7, Count 10, "&lt;=" gives true, while "=" or "&gt;=" give false.
    /// </summary>
    private bool IsSuffice(int aCount)
    {
        if (((aCount <= Count) && CountRequirement.Equals(CR_U)) ||
            ((aCount == Count) && CountRequirement.Equals(CR_E)) ||
            ((aCount >= Count) && CountRequirement.Equals(CR_M)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Totals all elements into an int before comparing, so an empty array compares as 0.
    /// </summary>
    private bool IsSuffice(int[] aCountL)
    {
        // Running total of every slot, used in place of a single value.
        int Count_T = 0;
        for (int i = 0; i < aCountL.Length; i++)
        {
            Count_T += aCountL[i];
        }

        if (((Count_T <= Count) && CountRequirement.Equals(CR_U)) ||
            ((Count_T == Count) && CountRequirement.Equals(CR_E)) ||
            ((Count_T >= Count) && CountRequirement.Equals(CR_M)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Count is widened to long here, so large statistics compare without truncation.
    /// </summary>
    private bool IsSuffice(long aCount)
    {
        if (((aCount <= Count) && CountRequirement.Equals(CR_U)) ||
            ((aCount == Count) && CountRequirement.Equals(CR_E)) ||
            ((aCount >= Count) && CountRequirement.Equals(CR_M)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Count is converted to float. With "=", equality is exact, so a fractional value such as 9.5
    /// never matches Count 10.
    /// </summary>
    private bool IsSuffice(float aCount)
    {
        if (((aCount <= Count) && CountRequirement.Equals(CR_U)) ||
            ((aCount == Count) && CountRequirement.Equals(CR_E)) ||
            ((aCount >= Count) && CountRequirement.Equals(CR_M)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The cast to float forces floating-point division rather than integer division. Example: 3 /
    /// 4 gives 0.75 instead of 0. The result is not clamped, so 6 against Count 4 gives 1.5. The
    /// comparison operator is ignored.
    /// </summary>
    private float GetProgress(int aCount)
    {
        return (float)aCount / Count;
    }

    /// <summary>
    /// Sums every slot and divides by Count. Example: {1, 2} with Count 6 gives 0.5.
    /// </summary>
    private float GetProgress(int[] aCountL)
    {
        int Count_T = 0;
        for (int i = 0; i < aCountL.Length; i++)
        {
            Count_T += aCountL[i];
        }
        return (float)Count_T / Count;
    }

    private float GetProgress(long aCount)
    {
        // Same ratio as the int overload, with the long value converted to float.
        return (float)aCount / Count;
    }

    /// <summary>
    /// Both operands are already float, so no cast is needed.
    /// </summary>
    private float GetProgress(float aCount)
    {
        return aCount / Count;
    }
}

/// <summary>
/// One mission definition loaded from JSON, made up of display text, selection fields, a ride
/// filter, requirements, a reward and prerequisite IDs.
/// </summary>
public class MissionTemplate : AbsJsonObject
{
    public int ID;
    public string Name;
    public string Info;
    public string Icon;
    /// <summary>
    /// Read as an integer and cast, so the default -1 is stored even though no such enum member is
    /// shown.
    /// </summary>
    public ChallengeTemplate.CHALLENGE_TYPE CT;
    /// <summary>
    /// Compared with Statistics.Barefoot in IsFinished; -1 disables that check.
    /// </summary>
    public int Ride;
    public bool Single;
    public int Level;
    public int Weight;
    public MissionRequirement mainR;
    /// <summary>
    /// Every element must pass for the mission to finish. Elements whose JSON entry is not an
    /// object stay null.
    /// </summary>
    public MissionRequirement[] subR;
    public Reward myReward;
    /// <summary>
    /// Filled from "prevID".
    /// </summary>
    public int[] PrevMID;

    /// <summary>
    /// Not assigned by any method in this class.
    /// </summary>
    public float Progress;

    public MissionTemplate()
        : base()
    {

    }

    /// <summary>
    /// Fills the scalar fields with -1 defaults, then builds child objects only for JSON entries
    /// that are present objects, so mainR and myReward can stay null.
    /// </summary>
    public override void ReadJson(JsonData aData)
    {
        base.ReadJson(aData);
        ID = ReadInt("id", aData, -1);
        Name = ReadString("name", aData);
        Info = ReadString("info", aData);
        Icon = ReadString("icon", aData);

        Level = ReadInt("level", aData, -1);
        Weight = ReadInt("weight", aData, -1);
        // A missing "challengeType" gives (CHALLENGE_TYPE)(-1).
        CT = (ChallengeTemplate.CHALLENGE_TYPE)ReadInt("challengeType", aData, -1);
        Ride = ReadInt("ride", aData, -1);
        Single = ReadBool("single", aData);
        if (IsObject(aData["mainR"]))
        {
            mainR = new MissionRequirement();
            mainR.ReadJson(aData["mainR"]);
        }
        // The array is sized to the JSON array's Count, so its indexes line up with the JSON
        // positions even where an entry is skipped.
        if (aData["subR"] != null)
        {
            subR = new MissionRequirement[aData["subR"].Count];
            for (int i = 0; i < aData["subR"].Count; i++)
            {
                if (IsObject(aData["subR"][i]))
                {
                    subR[i] = new MissionRequirement();
                    subR[i].ReadJson(aData["subR"][i]);
                }
            }
        }

        if (IsObject(aData["reward"]))
        {
            myReward = new Reward();
            myReward.ReadJson(aData["reward"]);
        }
        // Read last, after the requirements and reward.
        PrevMID = ReadArray<int[]>("prevID", aData);
    }

    /// <summary>
    /// A null snapshot counts as unfinished. The ride filter runs first, then mainR, then each subR
    /// element in order, stopping at the first failure. A template with no requirements and Ride -1
    /// is finished for any non-null snapshot.
    /// </summary>
    public bool IsFinished(Statistics aS)
    {
        if (aS == null)
        {
            return false;
        }

        // Example: with Ride 2 and Barefoot 1 the mission fails at once. With Ride -1 any Barefoot
        // value passes.
        if (aS.Barefoot != Ride && Ride != -1)
        {
            return false;
        }

        if (mainR != null)
        {
            if (!mainR.IsFinished(aS))
            {
                return false;
            }
        }

        if (subR != null)
        {
            for (int i = 0; i < subR.Length; i++)
            {
                // A failing sub-requirement ends the check early, so later entries are not
                // evaluated.
                if (!subR[i].IsFinished(aS))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Progress comes from mainR alone; sub-requirements and the ride filter are not reflected. It
    /// returns 0 when either the snapshot or mainR is null.
    /// </summary>
    public float GetProgress(Statistics aS)
    {
        if (aS == null)
        {
            return 0;
        }

        if (mainR == null)
        {
            return 0;
        }
        // The value is passed through unclamped, so it can exceed 1 once the main target is
        // passed.
        return mainR.Progress(aS);
    }
}
