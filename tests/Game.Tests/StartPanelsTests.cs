using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>
/// The start scene's panels (title, first-buy pack, challenge list, rank screen, challenge tracks and
/// level map, character, skill, ride) driven as the player drives them: a finished player's save, then
/// the taps the scene's buttons and rows send.
/// </summary>
[Collection("Game")]
public class StartPanelsTests
{
    const string UI = "StartController/iUI";
    const string Ride = UI + "/iUIRide";

    static bool Active(string aPath)
    {
        GameObject tGO = GameObject.Find(aPath);
        return tGO != null && tGO.activeInHierarchy;
    }

    // The ride screen's row of the dragon with this UUID.
    static string RideRow(int aUUID)
    {
        return GameRun.Row<ListItemRideNew>(Ride + "/iList", r => r.UUID == aUUID);
    }

    // J1: the title screen leads into the challenge panel and back.
    [Fact]
    public void TitleStartsThePanelsAndBackReturnsToTheTitle()
    {
        GameRun.StartFinished();
        Assert.True(Active(UI + "/iUIBegin"));
        Assert.False(Active(UI + "/iUITitleBar"));

        GameRun.Do("tap " + UI + " ToStart");
        Assert.False(Active(UI + "/iUIBegin"));
        Assert.True(Active(UI + "/iUITitleBar"));
        Assert.Contains(UI + "/iUIChallenge/iList/Row0/iName: " + CommonData.GetChallTemplate(3).Name, GameRun.Do("show"));
        Assert.Contains(UI + "/iMoney: " + CommonData.GetFormatNum(CommonData.Money()), GameRun.Do("show"));

        GameRun.Do("tap " + UI + " BtnToBegin");
        Assert.True(Active(UI + "/iUIBegin"));
        Assert.False(Active(UI + "/iUIChallenge"));
        Assert.Equal("StartScene", EngineHost.CurrentScene);
        Assert.Empty(EngineHost.Errors);
    }

    // J1: a new player's start goes straight into the tutorial run.
    [Fact]
    public void TitleStartDuringTheTutorialLoadsTheTutorialRun()
    {
        GameRun.Start();
        Assert.True(CommonData.GameTeach);

        GameRun.Do("tap " + UI + " ToStart");
        Assert.Equal(3, CommonData.cType);
        GameRun.Frames(3);
        Assert.Equal("GameScene", EngineHost.CurrentScene);
    }

    // J3: the first-buy pack is shown; the billing stand-in answers unpaid, so nothing is granted.
    [Fact]
    public void FirstBuyPackUnpaidGrantsNothing()
    {
        GameRun.ToChallenge();
        int tEggs = CommonData.EggFragments();
        int tCash = CommonData.Cash();

        GameRun.Do("tap " + UI + " FistBuy");
        Assert.Contains(UI + "/iFirstBuyShow/iName: " + CommonData.myShop.GetItems(ConstData.FBShopID).Name, GameRun.Do("show"));

        GameRun.Do("tap " + UI + "/iFirstBuyShow Buy");
        GameRun.Frames(2);
        Assert.True(AliPay.isBuyMoneyFailed);
        Assert.Equal(tEggs, CommonData.EggFragments());
        Assert.Equal(tCash, CommonData.Cash());
        Assert.Equal(0, CommonData.AllSta().ShopItem[ConstData.FBShopID]);
        Assert.True(Active(UI + "/iFirstBuyShow"));
        Assert.True(Active(UI + "/iBtnFirstBuy"));
        GameRun.Do("tap " + UI + "/iFirstBuyShow Close");
        Assert.DoesNotContain(UI + "/iFirstBuyShow/", GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J3: paid (the test's own answer), the pack's items arrive and the offer goes away.
    [Fact]
    public void FirstBuyPackPaidGrantsThePack()
    {
        GameRun.ToChallenge();
        int tEggs = CommonData.EggFragments();
        GameRun.Do("tap " + UI + " FistBuy");

        UnityPlayerActivity.NextPayPaid = true;
        GameRun.Do("tap " + UI + "/iFirstBuyShow Buy");
        GameRun.Frames(2);
        Assert.True(CommonData.EggFragments() > tEggs);
        Assert.Equal(1, CommonData.AllSta().ShopItem[ConstData.FBShopID]);
        Assert.False(Active(UI + "/iFirstBuyShow"));
        Assert.False(Active(UI + "/iBtnFirstBuy"));
        Assert.Contains("您已有足够的龙蛋碎片", GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J4: the timed challenge's row picks the game mode and opens the rank screen; the other row is
    // not offered.
    [Fact]
    public void ChallengeRowPicksTheModeAndOpensTheRankScreen()
    {
        GameRun.ToChallenge();
        CommonData.cType = 0;

        GameRun.Do("tap " + UI + "/iUIChallenge/iList/Row1");
        Assert.Equal(0, CommonData.cType);
        Assert.False(Active(UI + "/iUIRank"));

        GameRun.Do("tap " + UI + "/iUIChallenge/iList/Row0");
        Assert.Equal(3, CommonData.cType);
        Assert.True(Active(UI + "/iUIRank"));
        Assert.Contains(UI + "/iUIRank/ListLoadTip: 登录新浪微博后能看排行榜哟", GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J5: logged in, the rank screen lists the board of the chosen category; start loads the game.
    [Fact]
    public void RankScreenListsTheBoardAndStartsTheGame()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + " SinaLogin");
        GameRun.Frames(2);
        Assert.True(CommonData.isLogin);
        SinaSdk.UpdateRank(1234, 1);
        GameRun.Frames(2);

        GameRun.Do("tap " + UI + "/iUIChallenge/iList/Row0");
        GameRun.Do("tap " + UI + "/iUIRank RankDistance");
        GameRun.Frames(2);
        Assert.Equal(1, UIStartRank.cID);
        Assert.Contains(UI + "/iUIRank/RankList/iList/Row0/iScore: 1234", GameRun.Do("show"));

        GameRun.Do("tap " + UI + "/iUIRank StartGame");
        GameRun.Frames(3);
        Assert.Equal("GameScene", EngineHost.CurrentScene);
    }

    // J5: the board tabs need a Weibo login; without it they offer one and change nothing.
    [Fact]
    public void RankTabWithoutLoginOffersTheLogin()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + "/iUIChallenge/iList/Row0");
        UIStartRank.iScope = SinaSdk.rank_scope_attention;

        GameRun.Do("tap " + UI + "/iUIRank RankWord");
        Assert.Equal(SinaSdk.rank_scope_attention, UIStartRank.iScope);
        Assert.Contains("要登录新浪微博后才能查看排行榜哟~", GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J6: a track picked in the track list, then a level of the level map, built when shown, with its
    // info and start.
    [Fact]
    public void TrackListAndLevelMapPickTheTrack()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + " ToChallengePath");
        Assert.Contains(UI + "/iUIChallengePath/iList/Row0/iName: " + CommonData.GetPathData(1).Name, GameRun.Do("show"));
        GameRun.Do("tap " + UI + "/iUIChallengePath/iList/Row0");
        Assert.Equal(1, CommonData.GetChallengePathID());

        GameRun.Frames(1);
        // No track has a time yet: level 1 is open, level 2 is locked and ignores the tap.
        GameRun.Do("tap " + UI + "/iUILevel/mMapItemLayer/Level2");
        Assert.False(Active(UI + "/iUILevel/mInfoPanel"));
        CommonData.cType = 3;
        GameRun.Do("tap " + UI + "/iUILevel/mMapItemLayer/Level1");
        Assert.Equal(1, CommonData.cType);
        Assert.Equal(1, CommonData.GetChallengePathID());
        Assert.True(Active(UI + "/iUILevel/mInfoPanel"));
        Assert.Contains(UI + "/iUILevel/mPathName: " + CommonData.GetPathData(1).Name, GameRun.Do("show"));

        GameRun.Do("tap " + UI + "/iUILevel CloseInfoPanel");
        Assert.False(Active(UI + "/iUILevel/mInfoPanel"));
        Assert.Empty(EngineHost.Errors);

        GameRun.Do("tap " + UI + "/iUILevel StartGamePath");
        GameRun.Frames(3);
        Assert.Equal("GameScene", EngineHost.CurrentScene);
    }

    // J6: Go with a picked track starts a distance run on it.
    [Fact]
    public void TrackGoStartsADistanceRun()
    {
        GameRun.ToChallenge(() => CommonData.cType = 0);
        GameRun.Do("tap " + UI + " ToChallengePath");
        GameRun.Do("tap " + UI + "/iUIChallengePath/iList/Row0");
        GameRun.Do("tap " + UI + "/iUIChallengePath ButtonGo");
        GameRun.Frames(3);
        Assert.Equal("GameScene", EngineHost.CurrentScene);
        Assert.Equal(1, CommonData.cType);
    }

    // J6: Go without a picked track says so and stays.
    [Fact]
    public void TrackGoWithoutATrackStays()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + " ToChallengePath");
        Assert.Equal(0, CommonData.GetChallengePathID());

        GameRun.Do("tap " + UI + "/iUIChallengePath ButtonGo");
        GameRun.Frames(3);
        Assert.Contains(ConstData.GetLocalString(49), GameRun.Do("show"));
        Assert.Equal("StartScene", EngineHost.CurrentScene);
        Assert.Empty(EngineHost.Errors);
    }

    // J7: a character's row makes it the current one, saved.
    [Fact]
    public void CharacterRowChoosesTheCharacter()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + "/iUIChallenge ToPlayer");
        Assert.Contains(UI + "/iUIPlayer/iList/Row2/iName: " + CommonData.GetHumanTemplate(2).Name, GameRun.Do("show"));

        GameRun.Do("tap " + UI + "/iUIPlayer/iList/Row2");
        Assert.Equal(2, CommonData.CurrHuman);
        Assert.Contains(UI + "/iUIPlayer/CurrHName: " + CommonData.GetHumanTemplate(2).Name, GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);

        GameRun.Start("StartScene", false);
        Assert.Equal(2, CommonData.CurrHuman);
    }

    // J8: the upgrade button learns the next skill of the character's chain for money.
    [Fact]
    public void SkillUpgradePaysMoney()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + "/iUIChallenge ToPlayer");
        GameRun.Do("tap " + UI + "/iUIPlayer/iList/Row0/ButtonSel");
        HumanTemplate tHuman = CommonData.GetHumanTemplate(0);
        SkillTemplate tSkill = CommonData.GetSkillTemplate(tHuman.SkillUpTID[0]);
        Assert.Contains(UI + "/iUISkill/UpdateName: " + tSkill.Name, GameRun.Do("show"));
        int tMoney = CommonData.Money();

        Assert.Equal(string.Empty, GameRun.Do("tap " + UI + "/iUISkill/BtnUpdate"));
        Assert.Equal(tMoney - tSkill.LevelPrice[0], CommonData.Money());
        Assert.Equal(0, CommonData.GetSkillByTemplate(tSkill.ID).Level);
        Assert.Equal(1, CommonData.GetHumanByTemplate(0).SkillUpIndex);
        Assert.Contains(UI + "/iMoney: " + CommonData.GetFormatNum(CommonData.Money()), GameRun.Do("show"));
        Assert.Contains(UI + "/iUISkill/UpdateName: " + CommonData.GetSkillTemplate(tHuman.SkillUpTID[1]).Name, GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J8: without the money the upgrade button is off and the tap is refused.
    [Fact]
    public void SkillUpgradeWithoutMoneyIsRefused()
    {
        GameRun.ToChallenge();
        CommonData.SetMoney(0);
        GameRun.Do("tap " + UI + "/iUIChallenge ToPlayer");
        GameRun.Do("tap " + UI + "/iUIPlayer/iList/Row0/ButtonSel");

        Assert.StartsWith("disabled", GameRun.Do("tap " + UI + "/iUISkill/BtnUpdate"));
        Assert.Equal(0, CommonData.GetHumanByTemplate(0).SkillUpIndex);
        Assert.Equal(-1, CommonData.GetSkillByTemplate(CommonData.GetHumanTemplate(0).SkillUpTID[0]).Level);
        Assert.Empty(EngineHost.Errors);
    }

    // J9: a dragon unlocked with egg fragments, then chosen as the ride.
    [Fact]
    public void RideUnlocksWithEggFragmentsAndChoosesTheDragon()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + "/iUIChallenge ToRide");
        Dragon tDragon = CommonData.myZoo.GetDragon(0);
        Assert.True(tDragon.IsLock);
        CommonData.SetEggFragments(tDragon.DT.UnLock[0]);

        GameRun.Do("tap " + RideRow(0) + "/ButtonUnlock");
        Assert.Contains(Ride + "/UIOperateByCash/OperateByCashText: 是否花费", GameRun.Do("show"));
        GameRun.Do("tap " + Ride + "/UIOperateByCash/BtnByCashOK");
        Assert.False(tDragon.IsLock);
        Assert.Equal(0, CommonData.EggFragments());
        Assert.Contains(Ride + "/FragmentCount: 0", GameRun.Do("show"));
        Assert.False(Active(Ride + "/UIOperateByCash"));

        GameRun.Do("tap " + RideRow(0));
        Assert.Equal(0, CommonData.CurrDragon);
        GameRun.Frames(1);
        GameRun.Do("tap " + RideRow(0));
        Assert.Equal(-1, CommonData.CurrDragon);
        Assert.Empty(EngineHost.Errors);
    }

    // J9: too few egg fragments: the offer is to pay real money, which stays unpaid.
    [Fact]
    public void RideUnlockWithoutEggFragmentsStaysLockedWhenUnpaid()
    {
        GameRun.ToChallenge();
        GameRun.Do("tap " + UI + "/iUIChallenge ToRide");
        Dragon tDragon = CommonData.myZoo.GetDragon(1);
        CommonData.SetEggFragments(tDragon.DT.UnLock[0] - 1);

        GameRun.Do("tap " + RideRow(1) + "/ButtonUnlock");
        Assert.Contains("费用不足", GameRun.Do("show"));
        GameRun.Do("tap " + Ride + "/UIOperateByCash/BtnByCashOK");
        GameRun.Frames(2);
        Assert.True(AliPay.isBuyMoneyFailed);
        Assert.True(tDragon.IsLock);
        Assert.Equal(tDragon.DT.UnLock[0] - 1, CommonData.EggFragments());

        GameRun.Do("tap " + RideRow(1));
        Assert.Equal(-1, CommonData.CurrDragon);
        Assert.Empty(EngineHost.Errors);
    }

    // J9: the upgrade panel levels the dragon up with money, with cash when money is short, and
    // raises its rate with egg fragments at the rate's top level.
    [Fact]
    public void RideUpgradeLevelsUpAndRaisesTheRate()
    {
        GameRun.ToChallenge();
        Dragon tDragon = CommonData.myZoo.GetDragon(0);
        tDragon.IsLock = false;
        GameRun.Do("tap " + UI + "/iUIChallenge ToRide");
        GameRun.Do("tap " + RideRow(0) + "/ButtonSel");
        string tPanel = Ride + "/DragonUpdate";
        int tMax = tDragon.DT.Rate[0].MaxLevel;
        Assert.Contains(tPanel + "/Level: Lv.0/" + tMax, GameRun.Do("show"));

        CommonData.SetMoney(tDragon.DT.LevelNeed[0][0]);
        GameRun.Do("tap " + tPanel + "/BtnUpdate");
        Assert.Equal(1, tDragon.Level);
        Assert.Equal(0, CommonData.Money());
        Assert.Contains(tPanel + "/Level: Lv.1/" + tMax, GameRun.Do("show"));

        int tCash = CommonData.Cash();
        GameRun.Do("tap " + tPanel + "/BtnUpdate");
        Assert.Equal(1, tDragon.Level);
        GameRun.Do("tap " + tPanel + "/UIOperateByCash/BtnByCashOK");
        Assert.Equal(2, tDragon.Level);
        Assert.Equal(tCash - tDragon.DT.LevelNeed[1][1], CommonData.Cash());

        tDragon.Level = tMax;
        CommonData.SetEggFragments(tDragon.DT.Rate[0].Need[0]);
        GameRun.Do("tap " + Ride + " ToBack");
        GameRun.Do("tap " + RideRow(0) + "/ButtonSel");
        GameRun.Do("tap " + tPanel + "/BtnUpdate");
        GameRun.Do("tap " + tPanel + "/UIOperateByCash/BtnByCashOK");
        Assert.Equal(1, tDragon.RateID);
        Assert.Equal(0, CommonData.EggFragments());
        Assert.Contains(tPanel + "/Level: Lv." + tMax + "/" + tDragon.DT.Rate[1].MaxLevel, GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    // J9: money and cash both short: the level stays and the shop opens.
    [Fact]
    public void RideUpgradeWithoutCashOpensTheShop()
    {
        GameRun.ToChallenge();
        Dragon tDragon = CommonData.myZoo.GetDragon(0);
        tDragon.IsLock = false;
        CommonData.SetMoney(0);
        CommonData.SetCash(0);
        GameRun.Do("tap " + UI + "/iUIChallenge ToRide");
        GameRun.Do("tap " + RideRow(0) + "/ButtonSel");

        GameRun.Do("tap " + Ride + "/DragonUpdate/BtnUpdate");
        GameRun.Do("tap " + Ride + "/DragonUpdate/UIOperateByCash/BtnByCashOK");
        Assert.Equal(0, tDragon.Level);
        Assert.Equal(0, CommonData.Cash());
        Assert.True(Active(UI + "/iUIShop"));
        Assert.False(Active(Ride));
        Assert.Empty(EngineHost.Errors);
    }

    // A logged-in player back to the title from the zoo is sent on to the challenge panel while the
    // camera still slides.
    [Fact]
    public void TitleFromTheZooWhenLoggedInOpensTheChallengePanel()
    {
        GameRun.ToChallenge();
        SinaSdk.Login();
        Assert.True(GameRun.WaitFor(() => CommonData.isLogin, 1));
        GameRun.Do("tap " + UI + " ToZoo");
        GameRun.Do("wait 2");

        GameRun.Do("tap " + UI + " BtnToBegin");
        Assert.False(Active(UI + "/iUIBegin"));
        Assert.True(Active(UI + "/iUIChallenge"));
    }

    // The loading screen shown after a timed wait has run out stays until it is closed.
    [Fact]
    public void LoadingAfterATimedWaitStaysOpen()
    {
        GameRun.StartFinished();
        LoadingUI tLoading = StartController.Controller().LoadUI;
        tLoading.ShowWait("wait", 0.5f);
        GameRun.Do("wait 1");
        Assert.False(tLoading.IsPop());

        tLoading.Show("loading");
        GameRun.Do("wait 1");
        Assert.True(tLoading.IsPop());
    }

    class InvertedBar : UIScrollBarWithArrow
    {
        void Awake() { mInverted = true; mSize = 0.25f; }
    }

    // An inverted scroll bar at its start: the arrow left enabled moves the thumb.
    [Fact]
    public void InvertedScrollBarArrowMovesTheThumb()
    {
        GameRun.StartFinished();
        InvertedBar tBar = new GameObject("Bar").AddComponent<InvertedBar>();
        GameRun.Frames(1);
        Assert.False(tBar.maxArrow.isEnabled);
        Assert.True(tBar.minArrow.isEnabled);

        GameRun.Do("tap Bar/minArrow");
        Assert.Equal(0.25f, tBar.scrollValue, 3);
    }
}
