using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's hub: the templates read from Resources by InitSystemData and InitTeaching, the
/// player's state, and its save in PlayerPrefs. Every saved part is written with the class's own
/// GetJsonBody and read back with its ReadJson.
/// </summary>
public static class CommonData
{
    #region Save keys

    const string KEY_PLAYER = "Player";
    const string KEY_PACKET = "Packet";
    const string KEY_ZOO = "Zoo";
    const string KEY_SKILL = "Skill";
    const string KEY_HUMAN = "Human";
    const string KEY_MISSION = "Mission";
    const string KEY_STATISTICS = "Statistics";
    const string KEY_LUCKDRAW = "LuckDraw";

    #endregion

    #region Templates

    static List<DragonTemplate> mDragonTL = new List<DragonTemplate>();
    static List<HumanTemplate> mHumanTL = new List<HumanTemplate>();
    static List<SkillTemplate> mSkillTL = new List<SkillTemplate>();
    static List<GoodsTemplate> mGoodsTL = new List<GoodsTemplate>();
    static List<ItemTemplate> mItemTL = new List<ItemTemplate>();
    static List<BrickTemplate> mBrickTL = new List<BrickTemplate>();
    static List<ChallengeTemplate> mChallTL = new List<ChallengeTemplate>();
    static List<PathTemplate> mPathTL = new List<PathTemplate>();
    /// <summary>
    /// Index 0 is the teaching track, 1.. the challenge tracks; each track's ID is its index.
    /// </summary>
    static List<PathData> mPathDataL = new List<PathData>();
    static List<PathData> mDesignPathDataL = new List<PathData>();
    static List<TeachingTemplate> mTeachingTL = new List<TeachingTemplate>();
    static LuckDrawTemplate mLuckDrawT;
    static ZooTemplate mZooT;
    /// <summary>
    /// The "newPlayer" block of GameConst: what a first start begins with.
    /// </summary>
    static JsonData mNewPlayer;
    static int mChallengeTime;

    public static Shop myShop;

    #endregion

    #region Player

    public static Zoo myZoo;
    public static LuckDrawPool myLuckDrawPool;
    public static Statistics[] GameStatistics;
    static Packet mPacket;
    static List<Skill> mSkill;
    static List<Human> mHuman;
    static MissionManager mMissionManager;

    static int mMoney;
    static int mCash;
    static int mEggFragments;

    public static int CurrDragon = -1;
    public static int CurrHuman;

    // Teaching flags, in the order the tutorials run.
    public static bool GameTeach;
    public static bool ShopTeach;
    public static bool FeedTeach;
    public static bool RideTeach;
    public static bool HumanTeach;
    public static bool CTypeTeach;
    public static bool GameBCTeach;
    public static bool TeachFinishShowFB;

    // Settings.
    public static bool mSound = true;
    public static bool mSoundEffect = true;
    public static float mSoundVolume = 1f;
    public static float mSoundEffectVolume = 1f;
    public static bool mVoice = true;
    public static bool mMessage = true;
    public static bool mEffect = true;

    #endregion

    #region Run, login and stamina

    /// <summary>
    /// The game mode of the next run: ChallengeTemplate.CHALLENGE_TYPE as an int.
    /// </summary>
    public static int cType;
    public static int SceneryID;
    static float mRunDis;
    static int mChallengePathID;

    public static bool isLogin;
    /// <summary>
    /// The social login is checked once, on the first start scene of a session.
    /// </summary>
    public static bool isCheckLogin = true;
    public static int sPower;
    public static int sPowerMax;

    #endregion

    #region Camera and track constants

    public static bool IsCOG;
    public static float CV;
    public static Vector3[] mSCP;
    public static Vector3[] mSCL;
    public static float GameCameraH;
    public static float GameCameraHUpOffset;
    public static float GameCameraHDownOffset;
    public static float GameCameraL;
    public static float GameCameraRL;
    public static float GameUpLine;
    public static float GameDownLine;

    #endregion

    #region Init

    /// <summary>
    /// Loads every template, the shop, the luck draw, the zoo template and the game constants.
    /// </summary>
    public static void InitSystemData()
    {
        mDragonTL = ReadList<DragonTemplate>(LoadResource("Dragon"));
        mHumanTL = ReadList<HumanTemplate>(LoadResource("Human"));
        mSkillTL = ReadList<SkillTemplate>(LoadResource("Skill"));
        mGoodsTL = ReadList<GoodsTemplate>(LoadResource("Goods"));
        mItemTL = ReadList<ItemTemplate>(LoadResource("Item"));
        mBrickTL = ReadList<BrickTemplate>(LoadResource("Brick"));
        mChallTL = ReadList<ChallengeTemplate>(LoadResource("Challenge"));
        mPathTL = ReadList<PathTemplate>(LoadResource("PathTemplate"));

        JsonData tPathData = LoadResource("PathData");
        mPathDataL = ReadList<PathData>(tPathData["path"]);
        mDesignPathDataL = ReadList<PathData>(tPathData["design"]);

        myShop = new Shop();
        myShop.ReadJson(LoadResource("Shop"));
        mLuckDrawT = new LuckDrawTemplate();
        mLuckDrawT.ReadJson(LoadResource("LuckDraw"));
        mZooT = new ZooTemplate();
        mZooT.ReadJson(LoadResource("Zoo"));

        JsonData tConst = LoadResource("GameConst");
        IsCOG = AbsJsonObject.ReadBool("isCOG", tConst);
        CV = AbsJsonObject.ReadFloat("cv", tConst);
        mSCP = AbsJsonObject.ReadArray<Vector3[]>("scp", tConst);
        mSCL = AbsJsonObject.ReadArray<Vector3[]>("scl", tConst);
        GameCameraH = AbsJsonObject.ReadFloat("gameCameraH", tConst);
        GameCameraHUpOffset = AbsJsonObject.ReadFloat("gameCameraHUpOffset", tConst);
        GameCameraHDownOffset = AbsJsonObject.ReadFloat("gameCameraHDownOffset", tConst);
        GameCameraL = AbsJsonObject.ReadFloat("gameCameraL", tConst);
        GameCameraRL = AbsJsonObject.ReadFloat("gameCameraRL", tConst);
        GameUpLine = AbsJsonObject.ReadFloat("gameUpLine", tConst);
        GameDownLine = AbsJsonObject.ReadFloat("gameDownLine", tConst);
        mChallengeTime = AbsJsonObject.ReadInt("challengeTime", tConst);
        mNewPlayer = tConst["newPlayer"];
    }

    public static void InitTeaching()
    {
        mTeachingTL = ReadList<TeachingTemplate>(LoadResource("Teaching"));
    }

    static JsonData LoadResource(string aName)
    {
        TextAsset tTA = (TextAsset)Resources.Load(aName);
        return JsonMapper.ToObject(tTA.text);
    }

    static List<T> ReadList<T>(JsonData aData) where T : AbsJsonObject, new()
    {
        List<T> tList = new List<T>();
        for (int i = 0; i < aData.Count; i++)
        {
            T tItem = new T();
            tItem.ReadJson(aData[i]);
            tList.Add(tItem);
        }
        return tList;
    }

    #endregion

    #region Template look-ups

    public static DragonTemplate GetDragonTemplate(int aID)
    {
        return mDragonTL.Find(t => t.ID == aID);
    }

    public static HumanTemplate GetHumanTemplate(int aID)
    {
        return mHumanTL.Find(t => t.ID == aID);
    }

    public static int GetHumanTemplateCount()
    {
        return mHumanTL.Count;
    }

    public static SkillTemplate GetSkillTemplate(int aID)
    {
        return mSkillTL.Find(t => t.ID == aID);
    }

    public static GoodsTemplate GetGoodsTemplate(int aID)
    {
        return mGoodsTL.Find(t => t.ID == aID);
    }

    public static ItemTemplate GetItemTemplate(int aTypeID)
    {
        return mItemTL.Find(t => t.TypeID == aTypeID);
    }

    public static BrickTemplate GetBrickTemplate(int aTypeID)
    {
        return mBrickTL.Find(t => t.TypeID == aTypeID);
    }

    /// <summary>
    /// By challenge type (cType): 0 normal, 1 distance, 2 time, 3 design.
    /// </summary>
    public static ChallengeTemplate GetChallTemplate(int aType)
    {
        return mChallTL.Find(t => t.typeID == aType);
    }

    /// <summary>
    /// The template that generates the track of a game mode (cType 0, 2 and 3).
    /// </summary>
    public static PathTemplate GetPathTemplate(int aType)
    {
        return mPathTL.Find(t => t.ID == aType);
    }

    public static PathData GetPathData(int aID)
    {
        return mPathDataL.Find(t => t.ID == aID);
    }

    /// <summary>
    /// Counts the teaching track 0 as well, so the challenge tracks are 1 to count - 1.
    /// </summary>
    public static int GetPathDataCount()
    {
        return mPathDataL.Count;
    }

    /// <summary>
    /// How many challenge tracks, from track 1 on without a gap, have a best time.
    /// </summary>
    public static int GetOpenPathDataCoutn()
    {
        int tOpen = 0;
        if (GameStatistics == null)
        {
            return tOpen;
        }
        Statistics tSta = GameStatistics[(int)ChallengeTemplate.CHALLENGE_TYPE.DISTANCE];
        for (int i = 1; i < mPathDataL.Count && i < tSta.MaxTime.Length; i++)
        {
            if (tSta.MaxTime[i] <= 0)
            {
                break;
            }
            tOpen++;
        }
        return tOpen;
    }

    public static PathData GetDesignPathData(int aID)
    {
        return mDesignPathDataL.Find(t => t.ID == aID);
    }

    public static TeachingTemplate GetTeachingTemplate(int aID)
    {
        return mTeachingTL.Find(t => t.ID == aID);
    }

    public static ZooTemplate GetZooTemplate()
    {
        return mZooT;
    }

    #endregion

    #region Player state

    public static int Money()
    {
        return mMoney;
    }

    public static void SetMoney(int aMoney)
    {
        mMoney = aMoney;
    }

    public static int ShowMoney()
    {
        return mMoney;
    }

    public static int Cash()
    {
        return mCash;
    }

    public static void SetCash(int aCash)
    {
        mCash = aCash;
    }

    public static int ShowCash()
    {
        return mCash;
    }

    public static int EggFragments()
    {
        return mEggFragments;
    }

    public static void SetEggFragments(int aCount)
    {
        mEggFragments = aCount;
    }

    public static Packet GetMyPacket()
    {
        return mPacket;
    }

    public static MissionManager GetMyMissionManager()
    {
        return mMissionManager;
    }

    public static List<Skill> GetMySkill()
    {
        return mSkill;
    }

    public static Skill GetSkillByTemplate(int aTID)
    {
        return mSkill.Find(s => s.ST.ID == aTID);
    }

    public static void AddSkill(int aTID, int aLevel)
    {
        Skill tSkill = new Skill();
        tSkill.ST = GetSkillTemplate(aTID);
        tSkill.Level = aLevel;
        mSkill.Add(tSkill);
    }

    public static Human GetHumanByTemplate(int aTID)
    {
        return mHuman.Find(h => h.HT.ID == aTID);
    }

    public static void AddHuman(int aTID, int aSkillUpIndex)
    {
        Human tHuman = new Human();
        tHuman.HT = GetHumanTemplate(aTID);
        tHuman.SkillUpIndex = aSkillUpIndex;
        mHuman.Add(tHuman);
    }

    /// <summary>
    /// The totals of the current game mode.
    /// </summary>
    public static Statistics CurrSta()
    {
        return GameStatistics[cType];
    }

    /// <summary>
    /// The counters that belong to no game mode (shop, zoo, skills); MissionManager adds the
    /// modes to them for the missions that read the sum.
    /// </summary>
    public static Statistics AllSta()
    {
        return GameStatistics[(int)ChallengeTemplate.CHALLENGE_TYPE.ALL];
    }

    #endregion

    #region Run

    public static float RunDis()
    {
        return mRunDis;
    }

    /// <summary>
    /// The runner's x; the start line is 0.
    /// </summary>
    public static void SetRunDis(float aDis)
    {
        mRunDis = aDis > 0 ? aDis : 0;
    }

    public static int ShowRunDis()
    {
        return (int)mRunDis;
    }

    public static int GetChallengePathID()
    {
        return mChallengePathID;
    }

    public static void SetChallengePathID(int aID)
    {
        mChallengePathID = aID;
    }

    public static void NextChallengePath()
    {
        if (mChallengePathID < GetPathDataCount() - 1)
        {
            mChallengePathID++;
        }
    }

    /// <summary>
    /// Seconds on the clock at the start of a timed run.
    /// </summary>
    public static int GetChallengeTime()
    {
        return mChallengeTime;
    }

    #endregion

    #region Load and save

    /// <summary>
    /// Begins with the new player of GameConst and reads over it each part found in PlayerPrefs,
    /// so a first start is a new player and is saved at once (the luck draw has its own load).
    /// </summary>
    public static void Load()
    {
        NewPlayer();

        string tPlayer = PlayerPrefs.GetString(KEY_PLAYER, string.Empty);
        if (string.IsNullOrEmpty(tPlayer))
        {
            SavePlayer(true);
            return;
        }
        ReadPlayer(JsonMapper.ToObject(tPlayer));

        JsonData tData = LoadPart(KEY_PACKET);
        if (tData != null)
        {
            mPacket.ReadJson(tData);
        }
        tData = LoadPart(KEY_ZOO);
        if (tData != null)
        {
            myZoo = new Zoo();
            myZoo.ReadJson(tData);
        }
        tData = LoadPart(KEY_SKILL);
        if (tData != null)
        {
            mSkill = ReadList<Skill>(tData);
        }
        tData = LoadPart(KEY_HUMAN);
        if (tData != null)
        {
            mHuman = ReadList<Human>(tData);
        }
        tData = LoadPart(KEY_MISSION);
        if (tData != null)
        {
            mMissionManager.ReadJson(tData);
        }
        tData = LoadPart(KEY_STATISTICS);
        if (tData != null)
        {
            GameStatistics = ReadList<Statistics>(tData).ToArray();
        }
    }

    static JsonData LoadPart(string aKey)
    {
        string tJson = PlayerPrefs.GetString(aKey, string.Empty);
        if (string.IsNullOrEmpty(tJson))
        {
            return null;
        }
        return JsonMapper.ToObject(tJson);
    }

    /// <summary>
    /// The balances, dragons and goods come from the data; the game's own tutorial comes first and
    /// the start scene's chain begins with the ride tutorial (CloseTeaching walks it on to human and
    /// challenge type, then the buff choice).
    /// </summary>
    static void NewPlayer()
    {
        mMoney = AbsJsonObject.ReadInt("money", mNewPlayer);
        mCash = AbsJsonObject.ReadInt("cash", mNewPlayer);
        mEggFragments = AbsJsonObject.ReadInt("egg", mNewPlayer);
        CurrDragon = AbsJsonObject.ReadInt("currDragon", mNewPlayer);
        CurrHuman = AbsJsonObject.ReadInt("currHuman", mNewPlayer);
        mChallengePathID = 0;

        myZoo = new Zoo();
        myZoo.ReadJson(mNewPlayer["zoo"]);
        mPacket = new Packet();
        mPacket.ReadJson(mNewPlayer["packet"]);
        mSkill = new List<Skill>();
        mHuman = new List<Human>();
        mMissionManager = new MissionManager();
        GameStatistics = new Statistics[(int)ChallengeTemplate.CHALLENGE_TYPE.ALL + 1];
        for (int i = 0; i < GameStatistics.Length; i++)
        {
            GameStatistics[i] = new Statistics();
        }

        GameTeach = true;
        ShopTeach = false;
        FeedTeach = false;
        RideTeach = true;
        HumanTeach = false;
        CTypeTeach = false;
        GameBCTeach = false;
        TeachFinishShowFB = false;

        mSound = true;
        mSoundEffect = true;
        mSoundVolume = 1f;
        mSoundEffectVolume = 1f;
        mVoice = true;
        mMessage = true;
        mEffect = true;
    }

    static string GetPlayerJson()
    {
        string tJson = string.Empty;
        tJson = AbsJsonObject.AddAttr(tJson, "money", mMoney);
        tJson = AbsJsonObject.AddAttr(tJson, "cash", mCash);
        tJson = AbsJsonObject.AddAttr(tJson, "egg", mEggFragments);
        tJson = AbsJsonObject.AddAttr(tJson, "currDragon", CurrDragon);
        tJson = AbsJsonObject.AddAttr(tJson, "currHuman", CurrHuman);
        tJson = AbsJsonObject.AddAttr(tJson, "challengePathID", mChallengePathID);
        tJson = AbsJsonObject.AddAttr(tJson, "gameTeach", GameTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "shopTeach", ShopTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "feedTeach", FeedTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "rideTeach", RideTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "humanTeach", HumanTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "cTypeTeach", CTypeTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "gameBCTeach", GameBCTeach);
        tJson = AbsJsonObject.AddAttr(tJson, "teachFinishShowFB", TeachFinishShowFB);
        tJson = AbsJsonObject.AddAttr(tJson, "sound", mSound);
        tJson = AbsJsonObject.AddAttr(tJson, "soundEffect", mSoundEffect);
        tJson = AbsJsonObject.AddAttr(tJson, "soundVolume", mSoundVolume);
        tJson = AbsJsonObject.AddAttr(tJson, "soundEffectVolume", mSoundEffectVolume);
        tJson = AbsJsonObject.AddAttr(tJson, "voice", mVoice);
        tJson = AbsJsonObject.AddAttr(tJson, "message", mMessage);
        tJson = AbsJsonObject.AddAttr(tJson, "effect", mEffect);
        return AbsJsonObject.AddObjMark(tJson);
    }

    static void ReadPlayer(JsonData aData)
    {
        mMoney = AbsJsonObject.ReadInt("money", aData);
        mCash = AbsJsonObject.ReadInt("cash", aData);
        mEggFragments = AbsJsonObject.ReadInt("egg", aData);
        CurrDragon = AbsJsonObject.ReadInt("currDragon", aData);
        CurrHuman = AbsJsonObject.ReadInt("currHuman", aData);
        mChallengePathID = AbsJsonObject.ReadInt("challengePathID", aData);
        GameTeach = AbsJsonObject.ReadBool("gameTeach", aData);
        ShopTeach = AbsJsonObject.ReadBool("shopTeach", aData);
        FeedTeach = AbsJsonObject.ReadBool("feedTeach", aData);
        RideTeach = AbsJsonObject.ReadBool("rideTeach", aData);
        HumanTeach = AbsJsonObject.ReadBool("humanTeach", aData);
        CTypeTeach = AbsJsonObject.ReadBool("cTypeTeach", aData);
        GameBCTeach = AbsJsonObject.ReadBool("gameBCTeach", aData);
        TeachFinishShowFB = AbsJsonObject.ReadBool("teachFinishShowFB", aData);
        mSound = AbsJsonObject.ReadBool("sound", aData);
        mSoundEffect = AbsJsonObject.ReadBool("soundEffect", aData);
        mSoundVolume = AbsJsonObject.ReadFloat("soundVolume", aData);
        mSoundEffectVolume = AbsJsonObject.ReadFloat("soundEffectVolume", aData);
        mVoice = AbsJsonObject.ReadBool("voice", aData);
        mMessage = AbsJsonObject.ReadBool("message", aData);
        mEffect = AbsJsonObject.ReadBool("effect", aData);
    }

    /// <summary>
    /// Writes the player to PlayerPrefs. aAll false writes only what a run changes on the way
    /// (the balances, flags and the packet), as the game scene does after the buff choice; aAll
    /// true writes every part and the luck draw too. aLog notes the save and who asked for it.
    /// </summary>
    public static void Save(bool aAll = true, bool aLog = false, MonoBehaviour aCaller = null)
    {
        SavePlayer(aAll);
        // A pool that has not drawn its grids yet has nothing to keep; its first Refresh saves it.
        if (aAll && myLuckDrawPool != null && myLuckDrawPool.GetMyShopIDs() != null)
        {
            SaveLuckDraw();
        }
        if (aLog)
        {
            Debug.Log("CommonData.Save by " + (aCaller != null ? aCaller.name : "?") + (aAll ? ": all" : ": balances and packet"));
        }
    }

    static void SavePlayer(bool aAll)
    {
        PlayerPrefs.SetString(KEY_PLAYER, GetPlayerJson());
        PlayerPrefs.SetString(KEY_PACKET, mPacket.GetJsonBody());
        if (aAll)
        {
            PlayerPrefs.SetString(KEY_ZOO, myZoo.GetJsonBody());
            PlayerPrefs.SetString(KEY_SKILL, AbsJsonObject.AddArrayAttr(string.Empty, null, mSkill.ToArray()));
            PlayerPrefs.SetString(KEY_HUMAN, AbsJsonObject.AddArrayAttr(string.Empty, null, mHuman.ToArray()));
            PlayerPrefs.SetString(KEY_MISSION, mMissionManager.GetJsonBody());
            PlayerPrefs.SetString(KEY_STATISTICS, AbsJsonObject.AddArrayAttr(string.Empty, null, GameStatistics));
        }
    }

    /// <summary>
    /// The pool is made from the luck-draw template; a first start begins with its free draws.
    /// </summary>
    public static void LoadLuckDraw()
    {
        myLuckDrawPool = new LuckDrawPool();
        myLuckDrawPool.LDT = mLuckDrawT;
        JsonData tData = LoadPart(KEY_LUCKDRAW);
        if (tData != null)
        {
            myLuckDrawPool.ReadJson(tData);
        }
        else
        {
            myLuckDrawPool.FreeCount = mLuckDrawT.Free;
        }
    }

    public static void SaveLuckDraw()
    {
        PlayerPrefs.SetString(KEY_LUCKDRAW, myLuckDrawPool.GetJsonBody());
    }

    #endregion

    #region Utilities

    /// <summary>
    /// Groups thousands: 12345 gives "12,345".
    /// </summary>
    public static string GetFormatNum(int aNum)
    {
        return aNum.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Milliseconds as minutes:seconds:milliseconds, the form of the "-:--:---" placeholder: 65432
    /// gives "1:05:432".
    /// </summary>
    public static string GetFormatTime(long aMS)
    {
        if (aMS < 0)
        {
            aMS = 0;
        }
        long tMinutes = aMS / 60000;
        long tSeconds = aMS / 1000 % 60;
        long tMS = aMS % 1000;
        return tMinutes + ":" + tSeconds.ToString("00") + ":" + tMS.ToString("000");
    }

    /// <summary>
    /// Depth-first search of aGO's children, grandchildren and so on for the first one named
    /// aName; null when there is none.
    /// </summary>
    public static Transform FindInChild(GameObject aGO, string aName)
    {
        Transform tParent = aGO.transform;
        for (int i = 0; i < tParent.childCount; i++)
        {
            Transform tChild = tParent.GetChild(i);
            if (tChild.name == aName)
            {
                return tChild;
            }
            Transform tFound = FindInChild(tChild.gameObject, aName);
            if (tFound != null)
            {
                return tFound;
            }
        }
        return null;
    }

    #endregion
}
