/*
 * Drives the game through GameRun and checks CommonData's static state against the JSON files
 * under EngineHost.ResourcesPath. Each test calls GameRun.Start or StartFinished before it touches
 * CommonData. The Collection attribute puts these tests in xUnit's "Game" collection, which keeps
 * them from running in parallel with each other or with other tests in that collection. The save
 * tests call CommonData.Save, then GameRun.Start("StartScene", false); their checks pass only if
 * that restart reads back what Save wrote. Values are compared before and after through the game's
 * own JSON writers. The last tests edit loaded JSON by hand, adding nulls and blank slots, then
 * feed it to a new Shop or PathData reader.
 */
using System.IO;
using System.Text.Json;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// CommonData and the game's data: what the start scene loads, the first start and the save, through
/// the game's own classes and the files of src/Resources.
/// </summary>
[Collection("Game")]
public class CommonDataTests
{
    /// <summary>
    /// Every check reads a template through CommonData's static getters, so an entry missing or
    /// mistyped in the resource files fails here.
    /// </summary>
    [Fact]
    public void StartSceneLoadsEveryTemplate()
    {
        GameRun.Start();

        // Non-empty text shows that both string tables were read.
        Assert.False(string.IsNullOrEmpty(ConstData.GetLocalString(139)));
        Assert.False(string.IsNullOrEmpty(ConstData.GetLocalNewString(25)));
        Assert.Equal(TeachingTemplate.TeachingType.Ride, CommonData.GetTeachingTemplate(ConstData.TeachRideID).Type);
        Assert.Equal(TeachingTemplate.TeachingType.Human, CommonData.GetTeachingTemplate(ConstData.TeachHumanID).Type);
        Assert.Equal(TeachingTemplate.TeachingType.CType, CommonData.GetTeachingTemplate(ConstData.TeachCTypeID).Type);
        Assert.Equal(TeachingTemplate.TeachingType.BuffChoice, CommonData.GetTeachingTemplate(ConstData.TeachGameBCID).Type);
        // Challenge templates 0 to 3 must each report their own index as typeID, so lookup by
        // index and the stored id agree.
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i, CommonData.GetChallTemplate(i).typeID);
        }
        Assert.NotNull(CommonData.GetPathTemplate(0));
        Assert.NotNull(CommonData.GetPathTemplate(2));
        Assert.NotNull(CommonData.GetPathTemplate(3));
        // Only a floor is checked, so adding paths to the data does not break this test.
        Assert.True(CommonData.GetPathDataCount() >= 3);
        Assert.NotEmpty(CommonData.GetPathData(0).teachList);
        // The first id in template 3's first path list must resolve to design data, which ties
        // PathTemplate ids to the design path table.
        Assert.NotNull(CommonData.GetDesignPathData(CommonData.GetPathTemplate(3).pPathIds[0][0]));
        // These are exact counts: changing the number of human templates or draw grids in the data
        // fails the test.
        Assert.Equal(3, CommonData.GetHumanTemplateCount());
        Assert.Equal(12, CommonData.myLuckDrawPool.LDT.DrawGrids.Length);
        Assert.NotNull(CommonData.myShop.GetItems(ConstData.FBShopID));
        Assert.Equal(1, CommonData.GetGoodsTemplate(ConstData.GoodsShieldID).Type);
        // A first start has never drawn, so the draw is due, and refreshed, at once.
        Assert.False(string.IsNullOrEmpty(CommonData.myLuckDrawPool.LastRefreshTime));
    }

    [Fact]
    public void FirstStartMakesNewPlayerFromTheDataAndSavesIt()
    {
        GameRun.Start();

        // The expected new player comes from GameConst.json read straight from disk with
        // System.Text.Json, not through the game's own loading.
        JsonElement tNew = JsonDocument.Parse(File.ReadAllText(System.IO.Path.Combine(EngineHost.ResourcesPath, "GameConst.json")))
            .RootElement.GetProperty("newPlayer");
        Assert.Equal(tNew.GetProperty("money").GetInt32(), CommonData.Money());
        Assert.Equal(tNew.GetProperty("cash").GetInt32(), CommonData.Cash());
        Assert.Equal(tNew.GetProperty("egg").GetInt32(), CommonData.EggFragments());
        Assert.Equal(-1, CommonData.CurrDragon);
        // The payment tables are indexed by UUID 0-2: three dragons, locked until the ride tutorial.
        for (int i = 0; i < 3; i++)
        {
            Dragon tDragon = CommonData.myZoo.GetDragon(i);
            Assert.True(tDragon.IsLock);
            Assert.Equal(i, tDragon.DT.ID);
        }
        // The starting egg fragments must at least cover dragon 0's first unlock cost, UnLock[0].
        Assert.True(CommonData.EggFragments() >= CommonData.myZoo.GetDragon(0).DT.UnLock[0]);
        // Each packet entry in the data must be owned in exactly its listed count, keyed by its
        // id.
        foreach (JsonElement tGoods in tNew.GetProperty("packet").EnumerateArray())
        {
            Assert.Equal(tGoods.GetProperty("count").GetInt32(), CommonData.GetMyPacket().OwnCount(tGoods.GetProperty("id").GetInt32()));
        }
        // The game's tutorial runs first, then the start scene's chain from the ride tutorial.
        Assert.True(CommonData.GameTeach);
        Assert.True(CommonData.RideTeach);
        Assert.False(CommonData.ShopTeach || CommonData.FeedTeach || CommonData.HumanTeach || CommonData.CTypeTeach || CommonData.GameBCTeach);
        // Free draws start at the pool template's Free value.
        Assert.Equal(CommonData.myLuckDrawPool.LDT.Free, CommonData.myLuckDrawPool.FreeCount);
        // The first start must already have written the Player key to PlayerPrefs.
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("Player", string.Empty)));
    }

    [Fact]
    public void SaveThenLoadGivesBackTheSamePlayer()
    {
        GameRun.Start();
        CommonData.SetMoney(12345);
        CommonData.SetCash(67);
        CommonData.SetEggFragments(8);
        CommonData.myZoo.GetDragon(0).IsLock = false;
        CommonData.myZoo.GetDragon(0).LevelUp();
        CommonData.myZoo.GetDragon(2).Exp = 150;
        CommonData.CurrDragon = 0;
        CommonData.GetMyPacket().SetGoods(ConstData.GoodsShieldID, 4);
        CommonData.AddSkill(1, 2);
        CommonData.AddHuman(1, 3);
        CommonData.GameStatistics[0].MaxLength = 1500;
        CommonData.GameStatistics[1].MaxTime[1] = 42.5f;
        CommonData.AllSta().ShopItem[1] = 2;
        // The round passed in has statistics only at index 4, with length 400; after the reload,
        // mission 1 is expected among the finished ones.
        CommonData.GetMyMissionManager().RefreshMission(CommonData.GameStatistics, new Statistics[] { null, null, null, null, new Statistics { Length = 400 } });
        CommonData.RideTeach = false;
        CommonData.HumanTeach = true;
        CommonData.myLuckDrawPool.Refresh();
        CommonData.myLuckDrawPool.FreeCount = 1;
        int[] tDrawn = CommonData.myLuckDrawPool.GetMyShopIDs();
        string tRefreshed = CommonData.myLuckDrawPool.LastRefreshTime;
        // The dragons, statistics and missions are captured as JSON before the save, so the reload
        // can be compared field by field.
        string[] tDragons = { CommonData.myZoo.GetDragon(0).GetJsonBody(), CommonData.myZoo.GetDragon(2).GetJsonBody() };
        string tStatistics = AbsJsonObject.AddArrayAttr(string.Empty, null, CommonData.GameStatistics);
        string tMissions = CommonData.GetMyMissionManager().GetJsonBody();
        // This is Save(true, false, null). The run save in the next test, Save(false, true, null),
        // leaves a dragon's unlock behind.
        CommonData.Save(true, false, null);

        // Money and the zoo are cleared in memory first, so the checks below pass only if the
        // values come back from the save.
        CommonData.SetMoney(0);
        CommonData.myZoo = new Zoo();
        GameRun.Start("StartScene", false);

        Assert.Equal(12345, CommonData.Money());
        Assert.Equal(67, CommonData.Cash());
        Assert.Equal(8, CommonData.EggFragments());
        Assert.Equal(0, CommonData.CurrDragon);
        // All three dragons return even though CommonData.myZoo was replaced with a new Zoo.
        Assert.Equal(3, CommonData.myZoo.iDragonH.Count);
        Assert.False(CommonData.myZoo.GetDragon(0).IsLock);
        // The single LevelUp made before saving reads back as level 1.
        Assert.Equal(1, CommonData.myZoo.GetDragon(0).Level);
        Assert.Equal(tDragons[0], CommonData.myZoo.GetDragon(0).GetJsonBody());
        Assert.Equal(tDragons[1], CommonData.myZoo.GetDragon(2).GetJsonBody());
        Assert.Equal(4, CommonData.GetMyPacket().OwnCount(ConstData.GoodsShieldID));
        Assert.Equal(2, CommonData.GetSkillByTemplate(1).Level);
        Assert.Equal(3, CommonData.GetHumanByTemplate(1).SkillUpIndex);
        // Statistics are compared as the text AbsJsonObject.AddArrayAttr writes, so every field
        // must survive, including MaxLength 1500 and MaxTime[1] 42.5.
        Assert.Equal(tStatistics, AbsJsonObject.AddArrayAttr(string.Empty, null, CommonData.GameStatistics));
        Assert.Equal(1, CommonData.GetOpenPathDataCoutn());
        Assert.Equal(tMissions, CommonData.GetMyMissionManager().GetJsonBody());
        Assert.Contains(1, CommonData.GetMyMissionManager().FinishedMission());
        Assert.False(CommonData.RideTeach);
        Assert.True(CommonData.HumanTeach);
        Assert.Equal(1, CommonData.myLuckDrawPool.FreeCount);
        Assert.Equal(tRefreshed, CommonData.myLuckDrawPool.LastRefreshTime);
        // The refresh time and the drawn shop ids come back unchanged, so the reload did not
        // redraw.
        Assert.Equal(tDrawn, CommonData.myLuckDrawPool.GetMyShopIDs());
    }

    /// <summary>
    /// After the run save and restart, cash 3 and the single shield come back, but dragon 1,
    /// unlocked before the save, is locked again.
    /// </summary>
    [Fact]
    public void SaveOfARunWritesBalancesAndPacketOnly()
    {
        GameRun.Start();
        CommonData.myZoo.GetDragon(1).IsLock = false;
        CommonData.SetCash(3);
        CommonData.GetMyPacket().SetGoods(ConstData.GoodsShieldID, 1);
        CommonData.Save(false, true, null);

        GameRun.Start("StartScene", false);

        Assert.Equal(3, CommonData.Cash());
        Assert.Equal(1, CommonData.GetMyPacket().OwnCount(ConstData.GoodsShieldID));
        Assert.True(CommonData.myZoo.GetDragon(1).IsLock);
    }

    // An older save whose counters are shorter than today's, with the lucky charm (goods 9, a coin bonus
    // kept for good) in the packet: the runner has the charm's bonus, and the round is added to the totals.
    [Fact]
    public void RunHasTheCharmsBonusAndAddsToShorterSavedCounters()
    {
        // The callback edits the loaded state. It gives statistics entry 1 only 12 Item slots and
        // 64 MaxTime slots, as an older save would have, and puts goods 9 in the packet.
        GameRun.StartFinished("StartScene", () =>
        {
            CommonData.cType = 1;
            CommonData.GetMyPacket().SetGoods(9, 1);
            CommonData.GameStatistics[1].Item = new int[12];
            CommonData.GameStatistics[1].Item[0] = 7;
            CommonData.GameStatistics[1].MaxTime = new float[64];
        });
        // The game scene is started with false, so the state prepared above is used for the run.
        GameRun.Start("GameScene", false);
        // The runner's MoneyPer must equal the charm template's BA.MoneyPer as soon as the scene
        // has started.
        Assert.Equal(CommonData.GetGoodsTemplate(9).BA.MoneyPer, GameController.Controller().GetPlayer().MoneyPer);

        // After 1.3 seconds of game time the StartGame button on the buff choice panel is tapped.
        // WaitFor then allows up to 8 for the round count of entry 1 to reach 1.
        GameRun.Do("wait 1.3");
        GameRun.Do("tap GameController/iUI/iBuffChoices StartGame");
        Assert.True(GameRun.WaitFor(() => CommonData.GameStatistics[1].Count == 1, 8));
        // The item counter grows from 12 to 13 entries and keeps the saved 7 at index 0, so the
        // shorter saved array is extended rather than replaced.
        Assert.Equal(13, CommonData.GameStatistics[1].Item.Length);
        Assert.Equal(7, CommonData.GameStatistics[1].Item[0]);
        // Any error EngineHost collected during the run fails the test, even if the counts are
        // right.
        Assert.Empty(EngineHost.Errors);
    }

    // A skill at the last level of its price table is at the top: no upgrade, no charge.
    [Fact]
    public void SkillAtTheTopRefusesTheUpgrade()
    {
        GameRun.StartFinished();
        CommonData.SetMoney(5000);
        // LevelPrice.Length - 1 is the last level the price table covers; with five prices, for
        // example, the skill is added at level 4.
        CommonData.AddSkill(0, CommonData.GetSkillTemplate(0).LevelPrice.Length - 1);
        Skill tSkill = CommonData.GetSkillByTemplate(0);

        Assert.True(tSkill.IsMax());
        // LevelUp returns -2 for a skill at the top, and money stays at 5000, so nothing was
        // charged.
        Assert.Equal(-2, tSkill.LevelUp());
        Assert.Equal(5000, CommonData.Money());
    }

    // Shop data with a category left null and a slot that is no item: lookups skip them.
    [Fact]
    public void ShopLookupSkipsAnEmptyCategoryAndABlankSlot()
    {
        GameRun.Start();
        JsonData tData = JsonMapper.ToObject(File.ReadAllText(System.IO.Path.Combine(EngineHost.ResourcesPath, "Shop.json")));
        int tLuck = (int)tData["luckDraw"][0]["id"];
        // The pack category is nulled and the first item slot blanked before a new Shop reads the
        // data, so ReadJson must step over both.
        tData["pack"] = null;
        tData["items"][0] = null;
        Shop tShop = new Shop();
        tShop.ReadJson(tData);

        // The luck-draw entry still resolves by its id. The unknown id -5 gives null from GetItems
        // and -2 from BuyItems.
        Assert.Equal(tLuck, tShop.GetItems(tLuck).ID);
        Assert.Null(tShop.GetItems(-5));
        Assert.Equal(-2, tShop.BuyItems(-5));
        // GetItemByGoodsType(Forever) must still find an item whose first template is a Forever
        // goods, despite the blanked slot.
        Assert.Equal((int)GoodsTemplate.GoodsType.Forever, CommonData.GetGoodsTemplate(tShop.GetItemByGoodsType(GoodsTemplate.GoodsType.Forever).TemplateID[0]).Type);
    }

    // A track cell whose value is null reads as 0.
    [Fact]
    public void TrackCellWithANullValueReadsZero()
    {
        GameRun.Start();
        JsonData tData = JsonMapper.ToObject(File.ReadAllText(System.IO.Path.Combine(EngineHost.ResourcesPath, "PathData.json")))["path"][0];
        // Only the first cell's height is nulled; ReadJson must give 0 for it.
        tData["pathCell"][0]["height"] = null;
        PathData tPath = new PathData();
        tPath.ReadJson(tData);

        Assert.Equal(0, tPath.pathList[0].Height);
    }
}
