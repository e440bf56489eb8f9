/*
 * Drives the start scene's zoo, older zoo, shop, luck-draw, mission, setting, tutorial and exit
 * panels through GameRun, using taps and key presses sent to scene paths. Each test reaches the
 * challenge panel with GameRun.ToChallenge. Its optional action seeds money, cash, egg fragments,
 * dragons or tutorial flags before the panels draw. Tests then tap rows located by GameRun.Row and
 * read labels, pop-up text and CommonData balances back. The Tap helper requires an empty answer.
 * A tap on a disabled button therefore goes through GameRun.Do, and the test checks that the
 * answer starts with "disabled".
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The start scene's zoo, shop, luck-draw, mission, setting and tutorial panels (J10-J17), driven as
/// the player drives them: StartScene as the player registers it, then the handlers the taps send.
/// </summary>
[Collection("Game")]
public class ZooShopPanelsTests
{
    /// <summary>
    /// Scene paths of the panels. ZooInfo is the dragon info panel nested under the newer zoo, and
    /// ZooOld is the older zoo panel reached from the same ToZoo tap.
    /// </summary>
    const string UI = "StartController/iUI";
    const string ZooNew = UI + "/iUIZooNew";
    const string ZooInfo = ZooNew + "/iUIDragonInfo";
    const string ZooOld = UI + "/iUIZooUI";
    const string Shop = UI + "/iUIShop";

    /// <summary>
    /// An empty answer from GameRun.Do means the tap was carried out. Any other answer, such as one
    /// starting with "disabled", fails the test here.
    /// </summary>
    static void Tap(string aCommand)
    {
        Assert.Equal(string.Empty, GameRun.Do("tap " + aCommand));
    }

    /// <summary>
    /// Current text of the UILabel that GameRun.Find returns for aPath. Tests call it after a tap
    /// to read what the panel redrew.
    /// </summary>
    static string Text(string aPath)
    {
        return GameRun.Find<UILabel>(aPath).text;
    }

    /// <summary>
    /// Content text of the general pop-up, which these tests read for refusals and confirmations
    /// such as the full-zoo and short-cost messages.
    /// </summary>
    static string PopText()
    {
        return StartController.Controller().Pop.UIContent.text;
    }

    // ---- J10: the zoo ----

    [Fact]
    public void ZooUnlocksADragonWithEggFragmentsAndLevelsItUpWithMoney()
    {
        // 40 egg fragments and 1000 money cover the unlock and the first level-up. The asserts
        // subtract the template costs UnLock[0] and LevelNeed[0][0] from these starting values.
        GameRun.ToChallenge(() => { CommonData.SetEggFragments(40); CommonData.SetMoney(1000); });
        Tap(UI + " ToZoo");
        Tap(GameRun.Row<ListItemZooDragon>(ZooNew + "/iUIDragonList/iList", r => r.UUID == 0));
        Dragon tRex = CommonData.myZoo.GetDragon(0);

        // While the dragon is locked, the info panel's left button unlocks it with egg fragments.
        Tap(ZooInfo + "/BtnOperateLeft");
        Assert.False(tRex.IsLock);
        Assert.Equal(40 - tRex.DT.UnLock[0], CommonData.EggFragments());

        // OpenUpdate switches the info panel to its upgrade view. There the same left button
        // levels the dragon up with money.
        Tap(ZooInfo + " OpenUpdate");
        Tap(ZooInfo + "/BtnOperateLeft");
        Assert.Equal(1, tRex.Level);
        Assert.Equal(1000 - tRex.DT.LevelNeed[0][0], CommonData.Money());
        // The level label shows the current level over the cap of the current rate, which is
        // Rate[0].MaxLevel while RateID is 0.
        Assert.Equal("Level 1/" + tRex.DT.Rate[0].MaxLevel + " lv", Text(ZooInfo + "/Level"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ZooAtTheRateCapOffersTheNextRateForEggFragments()
    {
        // The dragon starts unlocked at its rate-0 level cap, so the upgrade view offers the next
        // rate instead of another level.
        GameRun.ToChallenge(() =>
        {
            CommonData.SetEggFragments(100);
            Dragon tD = CommonData.myZoo.GetDragon(0);
            tD.IsLock = false;
            tD.Level = tD.DT.Rate[0].MaxLevel;
        });
        Tap(UI + " ToZoo");
        Tap(GameRun.Row<ListItemZooDragon>(ZooNew + "/iUIDragonList/iList", r => r.UUID == 0));
        Tap(ZooInfo + " OpenUpdate");
        Dragon tRex = CommonData.myZoo.GetDragon(0);
        // The cost is read from the target rate, Rate[1].Need[0], not from the current Rate[0].
        int tNeed = tRex.DT.Rate[1].Need[0];

        Tap(ZooInfo + "/BtnOperateLeft");

        Assert.Equal(1, tRex.RateID);
        Assert.Equal(100 - tNeed, CommonData.EggFragments());
        // After the rate rises, the name label starts with the colour tag held in
        // ConstData.RateColor[1].
        Assert.StartsWith("[" + ConstData.RateColor[1] + "]", Text(ZooInfo + "/Name"));
    }

    [Fact]
    public void ZooRefusesAnUnlockWithoutEnoughFragmentsOrCash()
    {
        // Five egg fragments and two cash are below what dragon 2 asks, so both unlock buttons are
        // off.
        GameRun.ToChallenge(() => { CommonData.SetEggFragments(5); CommonData.SetCash(2); });
        Tap(UI + " ToZoo");
        Tap(GameRun.Row<ListItemZooDragon>(ZooNew + "/iUIDragonList/iList", r => r.UUID == 2));

        Assert.StartsWith("disabled", GameRun.Do("tap " + ZooInfo + "/BtnOperateLeft"));
        Assert.StartsWith("disabled", GameRun.Do("tap " + ZooInfo + "/BtnOperateRight"));
        // UnLockByCash is sent straight to the panel, past the disabled button. The handler still
        // refuses, so the lock, the fragments and the cash stay unchanged.
        Tap(ZooInfo + " UnLockByCash");

        Assert.True(CommonData.myZoo.GetDragon(2).IsLock);
        Assert.Equal(5, CommonData.EggFragments());
        Assert.Equal(2, CommonData.Cash());
        // When the fragment cost is not met, the left button's label carries the [FF3333] colour
        // tag.
        Assert.Contains("[FF3333]", Text(ZooInfo + "/BtnOperateLeft"));
    }

    [Fact]
    public void ZooRefusesALevelUpWithoutEnoughMoney()
    {
        // The dragon is unlocked so the upgrade view can be reached, and 10 money is below the
        // first level's cost.
        GameRun.ToChallenge(() => { CommonData.SetMoney(10); CommonData.myZoo.GetDragon(0).IsLock = false; });
        Tap(UI + " ToZoo");
        Tap(GameRun.Row<ListItemZooDragon>(ZooNew + "/iUIDragonList/iList", r => r.UUID == 0));
        Tap(ZooInfo + " OpenUpdate");

        Assert.StartsWith("disabled", GameRun.Do("tap " + ZooInfo + "/BtnOperateLeft"));
        // UpdateByMoney, called past the disabled button, leaves the dragon at level 0 and the
        // money at 10.
        Tap(ZooInfo + " UpdateByMoney");

        Assert.Equal(0, CommonData.myZoo.GetDragon(0).Level);
        Assert.Equal(10, CommonData.Money());
    }

    // A zoo dragon added again is only rescaled; deleted, its model goes too.
    [Fact]
    public void ZooDragonAddedAgainIsRescaledAndDeletedWithItsModel()
    {
        // Dragon 2 is unlocked in the save, so opening the zoo gives it a model, held in
        // Dragon.iUI.
        GameRun.ToChallenge(() => CommonData.myZoo.GetDragon(2).IsLock = false);
        Tap(UI + " ToZoo");
        UIZoo tZoo = StartController.Controller().iUI.iUIZoo;
        Dragon tDragon = CommonData.myZoo.GetDragon(2);
        UIDragon tModel = tDragon.iUI;
        Assert.True(tModel != null);

        // AddDragon on a dragon that already has a model returns that same UIDragon rather than a
        // new one.
        Assert.Same(tModel, tZoo.AddDragon(tDragon));
        // Unity destroys objects at the end of a frame. One frame is therefore run before checking
        // that the model's GameObject compares equal to null.
        tZoo.DelDragon(tDragon);
        GameRun.Frames(1);
        Assert.True(tModel.gameObject == null);
    }

    // ---- J11: the older zoo panel ----

    [Fact]
    public void OlderZooFeedsTheDragonsForMoney()
    {
        // With 500 money, feeding from food row 40 must leave 400, so that row costs 100 in the
        // loaded shop data.
        GameRun.ToChallenge(() => CommonData.SetMoney(500));
        Tap(UI + " ToZoo");
        Tap(ZooOld + " OpenFeed");
        string tChow = GameRun.Row<ListItemZooFood>(ZooOld + "/iUIFeed/iList", r => r.ID == 40);

        Tap(tChow);

        Assert.Equal(400, CommonData.Money());
        // Feeding starts a food timer, so CurrFoodTime is positive. After one frame the FoodTime
        // label begins with local string 55, and the pop-up shows local string 59.
        Assert.True(CommonData.myZoo.CurrFoodTime() > 0);
        Assert.Equal(ConstData.GetLocalString(59), PopText());
        GameRun.Frames(1);
        Assert.StartsWith(ConstData.GetLocalString(55), Text(ZooOld + "/FoodTime"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OlderZooExchangesFragmentsForADragonAndRefusesAFullZoo()
    {
        GameRun.ToChallenge(() => CommonData.SetEggFragments(200));
        Tap(UI + " ToZoo");
        // The egg-fragment price of one exchange, read before the tap so the cost can be checked.
        int tCost = CommonData.myZoo.ExchangeCount();

        Tap(ZooOld + " ExchangeDragon");
        // The exchange plays out over time, so four seconds pass before checking that the zoo
        // holds four dragons.
        GameRun.Do("wait 4");

        Assert.Equal(4, CommonData.myZoo.iDragonH.Count);
        // The first dragon also earns the "Dragon rider" achievement: 5 egg fragments.
        Assert.Equal(200 - tCost + 5, CommonData.EggFragments());
        Assert.True(StartController.Controller().PopGain[0].IsPop());
        Assert.Empty(EngineHost.Errors);

        // Fills the zoo up to LevelMax at its current level. The next exchange must then be
        // refused with local string 97 and cost no fragments.
        while (CommonData.myZoo.iDragonH.Count < CommonData.GetZooTemplate().LevelMax[CommonData.myZoo.Level])
        {
            CommonData.myZoo.CreatDragon(CommonData.GetDragonTemplate(0));
        }
        int tEggs = CommonData.EggFragments();
        Tap(ZooOld + " ExchangeDragon");

        Assert.Equal(tEggs, CommonData.EggFragments());
        Assert.Equal(ConstData.GetLocalString(97), PopText());
    }

    [Fact]
    public void OlderZooSellsThePickedDragon()
    {
        GameRun.ToChallenge(() => CommonData.SetMoney(100));
        Tap(UI + " ToZoo");
        Tap(ZooOld + " OpenMore");
        Tap(GameRun.Row<ListItemZooDragon>(ZooOld + "/iUIDragonList/iList", r => r.UUID == 2));
        Tap(ZooOld + " DragonSellShow");
        // Dragon 2 is picked in the list, then dragon 1 is selected in the operate list as the one
        // to sell. The price label shows the zoo template's SellPrice.
        Tap(GameRun.Row<ListItemZooDragonOperate>(ZooOld + "/iUIDragonOperate/iList", r => r.UUID == 1) + "/Select");
        int tPrice = CommonData.GetZooTemplate().SellPrice;
        Assert.Equal(CommonData.GetFormatNum(tPrice), Text(ZooOld + "/iUIDragonOperate/UIPrice"));

        Tap(ZooOld + " OperateDragon");

        // Selling adds SellPrice to the 100 money and removes dragon 1, so GetDragon(1) then
        // returns null.
        Assert.Equal(100 + tPrice, CommonData.Money());
        Assert.Null(CommonData.myZoo.GetDragon(1));
        Assert.Empty(EngineHost.Errors);
    }

    // The older zoo with a second grown Raptor of the other sex: the pair is picked for breeding.
    void PickBreedingPair(int aMoney)
    {
        // The created mate becomes UUID 3, which the operate row below selects. Its Sex is 1 minus
        // dragon 2's: with sexes 0 and 1, a dragon 2 of sex 0 gets a mate of sex 1, and the
        // reverse.
        GameRun.ToChallenge(() =>
        {
            CommonData.SetMoney(aMoney);
            Dragon tMate = CommonData.myZoo.CreatDragon(CommonData.GetDragonTemplate(2), true);
            tMate.Generation = CommonData.myZoo.GetDragon(2).Generation;
            tMate.IsVariation = false;
            tMate.Sex = 1 - CommonData.myZoo.GetDragon(2).Sex;
        });
        Tap(UI + " ToZoo");
        Tap(ZooOld + " OpenMore");
        Tap(GameRun.Row<ListItemZooDragon>(ZooOld + "/iUIDragonList/iList", r => r.UUID == 2));
        Tap(ZooOld + " DragonGenerateShow");
        Tap(GameRun.Row<ListItemZooDragonOperate>(ZooOld + "/iUIDragonOperate/iList", r => r.UUID == 3) + "/Select");
    }

    [Fact]
    public void OlderZooBreedsTwoGrownDragonsOfOneKind()
    {
        PickBreedingPair(1000);

        // OperateDragon runs the breed chosen by DragonGenerateShow on the pair picked in the
        // helper.
        Tap(ZooOld + " OperateDragon");

        // Breeding charges the zoo template's BreedPrice and uses up both parents, UUIDs 2 and 3.
        // The child is the next UUID, 4, with template ID 2 and generation 2.
        Assert.Equal(1000 - CommonData.GetZooTemplate().BreedPrice, CommonData.Money());
        Assert.Null(CommonData.myZoo.GetDragon(2));
        Assert.Null(CommonData.myZoo.GetDragon(3));
        Dragon tChild = CommonData.myZoo.GetDragon(4);
        Assert.Equal(2, tChild.DT.ID);
        Assert.Equal(2, tChild.Generation);
        // The breed result shows in gain pop-up slot 0, titled with local string 112.
        Assert.Equal(ConstData.GetLocalString(112), StartController.Controller().PopGain[0].UITitle.text);
    }

    [Fact]
    public void OlderZooFeedUpgradeSpendsMoneyAndTheMaterialDragon()
    {
        GameRun.ToChallenge(() => CommonData.SetMoney(1000));
        Tap(UI + " ToZoo");
        Tap(ZooOld + " OpenMore");
        Tap(GameRun.Row<ListItemZooDragon>(ZooOld + "/iUIDragonList/iList", r => r.UUID == 2));
        Tap(ZooOld + " DragonUpdateShow");
        // Dragon 0 is the material. OperateDragon charges IntensifyPrice, deletes dragon 0 and
        // adds experience to dragon 2.
        Tap(GameRun.Row<ListItemZooDragonOperate>(ZooOld + "/iUIDragonOperate/iList", r => r.UUID == 0) + "/Select");

        Tap(ZooOld + " OperateDragon");

        Assert.Equal(1000 - CommonData.GetZooTemplate().IntensifyPrice, CommonData.Money());
        Assert.Null(CommonData.myZoo.GetDragon(0));
        Assert.True(CommonData.myZoo.GetDragon(2).Exp > 0);
        // The result panel's level line starts with "Lv0->", the level before the feed.
        Assert.StartsWith("Lv0->", Text(ZooOld + "/iUIUpdateResult/Level"));
    }

    [Fact]
    public void OlderZooRefusesABreedWithoutEnoughMoney()
    {
        // With 100 money the breed is refused, so the money and both parents stay.
        PickBreedingPair(100);

        Tap(ZooOld + " OperateDragon");

        Assert.Equal(100, CommonData.Money());
        Assert.NotNull(CommonData.myZoo.GetDragon(2));
        Assert.NotNull(CommonData.myZoo.GetDragon(3));
    }

    // ---- J12: the shop ----

    [Fact]
    public void ShopSellsItemsForMoneyAndForCash()
    {
        // Items 1 and 3 are bought from 500 money and 20 cash. The asserts expect 200 money and 15
        // cash, so item 1 costs 300 money and item 3 costs 5 cash in this data.
        GameRun.ToChallenge(() => { CommonData.SetMoney(500); CommonData.SetCash(20); });
        Tap(UI + " ToShop");
        Tap(Shop + " ShowItem");
        // Packet slot 0 is where item 1 lands, so its count is taken before buying.
        int tHams = CommonData.GetMyPacket().OwnCount(0);

        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 1) + "/iButtonBuy");
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 3) + "/iButtonBuy");

        Assert.Equal(200, CommonData.Money());
        Assert.Equal(15, CommonData.Cash());
        Assert.Equal(tHams + 1, CommonData.GetMyPacket().OwnCount(0));
        Assert.Equal(ConstData.GetLocalString(52), PopText());
        GameRun.Frames(2);
        // Two frames later, item 1's row shows local string 42 followed by the new owned count,
        // and the money label reads "200".
        Assert.Equal(ConstData.GetLocalString(42) + (tHams + 1), Text(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 1) + "/iHaveCount"));
        Assert.Equal("200", Text(UI + "/iMoney"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShopEggTabBuysADragonWithCashAndRefusesAFullZoo()
    {
        GameRun.ToChallenge(() => CommonData.SetCash(100));
        Tap(UI + " ToShop");
        Tap(Shop + " ShowEgg");

        // Egg item 20 takes cash from 100 to 70 and brings the zoo to four dragons, shown in gain
        // pop-up slot 0.
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 20) + "/iButtonBuy");

        Assert.Equal(70, CommonData.Cash());
        Assert.Equal(4, CommonData.myZoo.iDragonH.Count);
        Assert.True(StartController.Controller().PopGain[0].IsPop());

        while (CommonData.myZoo.iDragonH.Count < CommonData.GetZooTemplate().LevelMax[CommonData.myZoo.Level])
        {
            CommonData.myZoo.CreatDragon(CommonData.GetDragonTemplate(0));
        }
        // Once the zoo is at its cap, the same purchase is refused before any charge: cash stays
        // at 70 and the pop-up shows local string 97.
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 20) + "/iButtonBuy");

        Assert.Equal(70, CommonData.Cash());
        Assert.Equal(ConstData.GetLocalString(97), PopText());
    }

    [Fact]
    public void ShopOffersTheTopUpWhenMoneyOrCashIsShort()
    {
        // 100 money and 1 cash are too little for items 1 and 3. Each refusal shows local string
        // 114 and charges nothing.
        GameRun.ToChallenge(() => { CommonData.SetMoney(100); CommonData.SetCash(1); });
        Tap(UI + " ToShop");
        Tap(Shop + " ShowItem");

        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 1) + "/iButtonBuy");
        Assert.Equal(ConstData.GetLocalString(114), PopText());
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 3) + "/iButtonBuy");

        Assert.Equal(100, CommonData.Money());
        Assert.Equal(1, CommonData.Cash());
        // Yes on that pop-up opens the shop's top-up list. After two frames, the real-money row 50
        // exists in the scene.
        Tap("StartController/Pop Yes");
        GameRun.Frames(2);
        Assert.NotNull(GameObject.Find(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 50)));
    }

    [Fact]
    public void ShopRealMoneyItemGoesThroughTheBillingAndStaysUnpaid()
    {
        GameRun.ToChallenge(() => CommonData.SetCash(20));
        Tap(UI + " ToShop");

        // Row 50 is paid through the billing. The answer is unpaid, so AliPay.isBuyMoneyFailed is
        // set, and neither the cash nor the ShopItem count for 50 changes.
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 50) + "/iButtonBuy");
        GameRun.Frames(2);

        Assert.True(AliPay.isBuyMoneyFailed);
        Assert.Equal(20, CommonData.Cash());
        Assert.Equal(0, CommonData.AllSta().ShopItem[50]);
    }

    // ---- J13: the luck draw ----

    [Fact]
    public void LuckDrawSpendsAFreeDrawAndGrantsThePrize()
    {
        GameRun.ToChallenge(() => { CommonData.SetMoney(500); CommonData.SetCash(20); });
        Tap(UI + " ToLuckDraw");
        int tFree = CommonData.myLuckDrawPool.FreeCount;
        // While free draws remain, the draw button shows their count in brackets.
        Assert.Equal("(" + tFree + "次)", Text(UI + "/iUILuckDraw/BtnDraw"));
        int tGoods = CommonData.GetMyPacket().OwnCount(0) + CommonData.GetMyPacket().OwnCount(2);
        // Sum of the balances a prize is checked against: money, cash, egg fragments and packet
        // slots 0 and 2. After the draw this sum must be larger.
        int tHad = CommonData.Money() + CommonData.Cash() + CommonData.EggFragments() + tGoods;

        Tap(UI + "/iUILuckDraw StartDraw");
        Assert.Equal(tFree - 1, CommonData.myLuckDrawPool.FreeCount);
        // The button stays off while the draw runs. After twelve seconds it is on again and the
        // prize has been granted.
        Assert.False(GameRun.Find<UIImageButton>(UI + "/iUILuckDraw/BtnDraw").isEnabled);
        GameRun.Do("wait 12");

        tGoods = CommonData.GetMyPacket().OwnCount(0) + CommonData.GetMyPacket().OwnCount(2);
        Assert.True(CommonData.Money() >= 500 && CommonData.Cash() >= 20);
        Assert.True(CommonData.Money() + CommonData.Cash() + CommonData.EggFragments() + tGoods > tHad);
        // UIGetCount must match Count[0] of one of the pool's shop items, meaning the label shows
        // a prize amount from the pool.
        Assert.Contains(Array.ConvertAll(CommonData.myLuckDrawPool.GetMyShopIDs(), id => CommonData.myShop.GetItems(id).Count[0].ToString()),
            c => c == Text(UI + "/iUILuckDraw/UIGetCount"));
        Assert.True(GameRun.Find<UIImageButton>(UI + "/iUILuckDraw/BtnDraw").isEnabled);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LuckDrawPaysWithCashOnceTheFreeDrawsAreGone()
    {
        GameRun.ToChallenge(() => CommonData.SetCash(7));
        // With no free draws left, the draw costs the pool's LDT.Consume in cash. CashConsum
        // records the spend, and the button then shows new-table local string 6 followed by that
        // price.
        CommonData.myLuckDrawPool.FreeCount = 0;
        Tap(UI + " ToLuckDraw");

        Tap(UI + "/iUILuckDraw StartDraw");

        Assert.Equal(7 - CommonData.myLuckDrawPool.LDT.Consume, CommonData.Cash());
        Assert.Equal(CommonData.myLuckDrawPool.LDT.Consume, CommonData.AllSta().CashConsum);
        Assert.Equal(ConstData.GetLocalNewString(6) + CommonData.myLuckDrawPool.LDT.Consume, Text(UI + "/iUILuckDraw/BtnDraw"));
    }

    [Fact]
    public void LuckDrawRefusesWithoutEnoughCash()
    {
        // 4 cash is below Consume here, so the draw is refused with the short-cost text and the
        // button stays enabled.
        GameRun.ToChallenge(() => CommonData.SetCash(4));
        CommonData.myLuckDrawPool.FreeCount = 0;
        Tap(UI + " ToLuckDraw");

        Tap(UI + "/iUILuckDraw StartDraw");

        Assert.Equal(4, CommonData.Cash());
        Assert.Equal("费用不足!", PopText());
        Assert.True(GameRun.Find<UIImageButton>(UI + "/iUILuckDraw/BtnDraw").isEnabled);
    }

    // ---- J14: missions and achievements ----

    [Fact]
    public void AchievementEarnedInTheShopPopsItsRewardAndIsListedDone()
    {
        GameRun.ToChallenge(() => CommonData.SetMoney(3000));
        Tap(UI + " ToShop");
        Tap(Shop + " ShowItem");

        // Item 4 costs 2000 money. Buying it completes achievement 2, whose 500-money reward
        // arrives at once: 3000 - 2000 + 500 = 1500.
        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 4) + "/iButtonBuy");

        // Achievement rewards pop in gain pop-up slot 2. No closes it, and within a second its
        // PopParent is inactive.
        PopGainUI tPop = StartController.Controller().PopGain[2];
        Assert.True(tPop.IsPop());
        Assert.Contains("[Big spender]", tPop.UIContent.text);
        Assert.Equal(3000 - 2000 + 500, CommonData.Money());
        Assert.Contains(2, CommonData.GetMyMissionManager().FinishedAchievement());
        Tap("StartController/PopGain[2] No");
        GameRun.Do("wait 1");
        Assert.False(tPop.PopParent.activeSelf);

        // The achievement list is reached through the rank screen. The earned achievement's row
        // reads 100%, and the panel title is local string 11.
        Tap(UI + " ToRank");
        Tap(UI + "/iUIRank ToAchievement");
        string tRow = GameRun.Row<ListItemMission>(UI + "/iUIMission/iList", r => r.iName.text == "Big spender");
        Assert.Equal("100%", Text(tRow + "/iProgressText"));
        Assert.Equal(ConstData.GetLocalString(11), Text(UI + "/iUIMission/Title"));
    }

    [Fact]
    public void MissionFinishedByThePlayedRunsPopsItsRewardOnTheNextShopBuy()
    {
        GameRun.ToChallenge(() =>
        {
            // Every entry but the last stays null. The last one has Length 300, and RefreshMission
            // weighs it against GameStatistics.
            Statistics[] tRound = new Statistics[CommonData.GameStatistics.Length];
            tRound[tRound.Length - 1] = new Statistics();
            tRound[tRound.Length - 1].Length = 300;
            CommonData.GetMyMissionManager().RefreshMission(CommonData.GameStatistics, tRound);
            // The first statistics count is set to 3 after the refresh, and cash starts at 0. The
            // 5 cash after the money-only buy is therefore the mission's reward.
            CommonData.GameStatistics[0].Count = 3;
            CommonData.SetMoney(500);
            CommonData.SetCash(0);
        });
        Tap(UI + " ToShop");
        Tap(Shop + " ShowItem");

        Tap(GameRun.Row<ListItemShop>(Shop + "/iList", r => r.ID == 1) + "/iButtonBuy");

        // Mission rewards pop in gain pop-up slot 1, apart from the achievement slot 2.
        PopGainUI tPop = StartController.Controller().PopGain[1];
        Assert.True(tPop.IsPop());
        Assert.Contains("[Keep running]", tPop.UIContent.text);
        Assert.Equal(5, CommonData.Cash());
        Tap("StartController/PopGain[1] Yes");
        GameRun.Do("wait 1");
        Assert.False(tPop.PopParent.activeSelf);

        Tap(UI + " ToRank");
        Tap(UI + "/iUIRank ToMission");
        Assert.Equal("100%", Text(GameRun.Row<ListItemMission>(UI + "/iUIMission/iList", r => r.iName.text == "Keep running") + "/iProgressText"));
        // The finished mission's row reads 100%, and row 0 of the mission list is asserted to be
        // "Jumper".
        Assert.Equal("Jumper", Text(UI + "/iUIMission/iList/Row0/iName"));
    }

    // A gain popup after others on the same component: every reward slot and only its own buttons.
    [Fact]
    public void GainPopupShowsEveryRewardAndOnlyItsOwnButtons()
    {
        GameRun.ToChallenge();
        PopGainUI tPop = StartController.Controller().PopGain[1];
        // The first Pop uses the overload with two button labels. The second uses the one-label
        // overload with two rewards. After it, reward slot 1 must be shown, and the Yes and No
        // buttons left over from the first call must be off.
        tPop.Pop("", "", new Reward { SIID = new[] { 1 }, Count = new[] { 1 } }, "Close", "Close", tPop.gameObject, false);

        tPop.Pop("", "", new Reward { SIID = new[] { 1, 4 }, Count = new[] { 1, 2 } }, "Close", tPop.gameObject, false);
        Assert.True(tPop.UIGainIcon[1].gameObject.activeSelf);
        Assert.True(tPop.UIGainText[1].gameObject.activeSelf);
        Assert.False(tPop.UIbuttonY.activeSelf);
        Assert.False(tPop.UIbuttonN.activeSelf);
    }

    // ---- J15: settings, help and about ----

    [Fact]
    public void SettingsSwitchTheMusicAndSaveOnClose()
    {
        GameRun.ToChallenge();
        Tap(UI + " ToSetting");
        Assert.Equal(ConstData.GetLocalString(78), Text(UI + "/iUISetting/iTitle"));

        // Tapping iBackS switches the music off, and the effects slider is set straight to 0.5.
        // CloseSetting then applies both to the audio sources and hides the panel.
        Tap(UI + "/iUISetting/iBackS");
        GameRun.Find<UISlider>(UI + "/iUISetting/iEffectSound").sliderValue = 0.5f;
        Tap(UI + "/iUISetting CloseSetting");

        Assert.False(CommonData.mSound);
        Assert.True(StartController.Controller().iBMAS.mute);
        Assert.Equal(0.5f, CommonData.mSoundEffectVolume);
        Assert.Equal(0.5f, StartController.Controller().iEMAS[0].volume);
        // The save under the "Player" key is JSON, with its "sound" field now false.
        Assert.Contains("\"sound\":false", PlayerPrefs.GetString("Player"));
        Assert.False(StartController.Controller().iUI.iUISetting.activeSelf);
    }

    [Fact]
    public void SettingsLeadToHelpAndAboutAndBack()
    {
        GameRun.ToChallenge();
        StartUI tUI = StartController.Controller().iUI;
        Tap(UI + " ToSetting");

        // Help replaces the settings panel, and its Close brings settings back.
        Tap(UI + "/iUISetting ToHelp");
        Assert.True(tUI.iUIHelp.activeSelf);
        Assert.False(tUI.iUISetting.activeSelf);
        Tap(UI + "/iUIHelp Close");
        Assert.True(tUI.iUISetting.activeSelf);

        Tap(UI + " ToAbout");
        Assert.True(tUI.iUIAbout.activeSelf);
        Tap(UI + " CloseAbout");
        Assert.False(tUI.iUIAbout.activeSelf);
        // The settings panel's about button is labelled with new-table local string 9.
        Assert.Equal(ConstData.GetLocalNewString(9), Text(UI + "/iUISetting/iBtnAbout"));
    }

    // ---- J16: the start-scene tutorials ----

    [Fact]
    public void RideAndHumanTutorialsHandOnAlongTheChain()
    {
        // RideTeach is set with 10 egg fragments, and the teaching panel opens on the ride
        // tutorial's first content. The taps below unlock dragon 0, select it, go back, tap its
        // row to ride it and go back again.
        GameRun.ToChallenge(() => { CommonData.SetEggFragments(10); CommonData.RideTeach = true; });
        Assert.Equal(CommonData.GetTeachingTemplate(ConstData.TeachRideID).Content[0], Text(UI + "/iUITeachNew/UIContent"));
        Tap(UI + "/iUIChallenge ToRide");
        string tRex = GameRun.Row<ListItemRideNew>(UI + "/iUIRide/iList", r => r.UUID == 0);
        Tap(tRex + "/ButtonUnlock");
        Tap(UI + "/iUIRide/UIOperateByCash/BtnByCashOK");
        Tap(tRex + "/ButtonSel");
        Tap(UI + "/iUIRide ToBack");
        Tap(GameRun.Row<ListItemRideNew>(UI + "/iUIRide/iList", r => r.UUID == 0));
        Tap(UI + "/iUIRide ToBack");

        // Finishing the ride tutorial clears RideTeach, sets HumanTeach, and leaves dragon 0 as
        // the ride. The panel then shows the human tutorial's first content.
        Assert.False(CommonData.RideTeach);
        Assert.True(CommonData.HumanTeach);
        Assert.Equal(0, CommonData.CurrDragon);
        Assert.Equal(CommonData.GetTeachingTemplate(ConstData.TeachHumanID).Content[0], Text(UI + "/iUITeachNew/UIContent"));

        Tap(UI + "/iUIChallenge ToPlayer");
        Tap(UI + "/iUIPlayer ToBack");
        // Leaving the character panel clears HumanTeach and sets CTypeTeach, the next link of the
        // chain.
        Assert.False(CommonData.HumanTeach);
        Assert.True(CommonData.CTypeTeach);
    }

    [Fact]
    public void ChallengeTypeTutorialEndsTheChainWhenTheRunStarts()
    {
        GameRun.ToChallenge(() => CommonData.CTypeTeach = true);
        Assert.Equal(CommonData.GetTeachingTemplate(ConstData.TeachCTypeID).Content[0], Text(UI + "/iUITeachNew/UIContent"));
        // With CTypeTeach set, the challenge row with cID 3 opens the rank screen.
        Tap(GameRun.Row<ListItemChallenge>(UI + "/iUIChallenge/iList", r => r.cID == 3));

        Tap(UI + "/iUIRank StartGame");

        // StartGame ends the challenge-type tutorial and sets GameBCTeach and TeachFinishShowFB,
        // with cType left at 3.
        Assert.False(CommonData.CTypeTeach);
        Assert.True(CommonData.GameBCTeach);
        Assert.True(CommonData.TeachFinishShowFB);
        Assert.Equal(3, CommonData.cType);
    }

    // ---- J17: background story and exit ----

    [Fact]
    public void BackButtonAsksAndQuits()
    {
        GameRun.ToChallenge();
        // Escape answers empty and opens the general pop-up with local string 84. Yes then asks
        // the engine to quit.
        Assert.Equal(string.Empty, GameRun.Do("key Escape"));
        Assert.Equal(ConstData.GetLocalString(84), PopText());
        Assert.True(StartController.Controller().Pop.PopParent.activeSelf);

        Tap("StartController/Pop Yes");

        Assert.True(EngineHost.QuitRequested);
        // QuitRequested is reset here, so that later tests in the "Game" collection start without
        // it set.
        EngineHost.QuitRequested = false;
    }

    [Fact]
    public void BackgroundStoryPlaysItsScenesInTurn()
    {
        GameRun.ToChallenge();
        // The first background dragon's ObjectAction tracks the story: APPEAR in the first scene,
        // MAGIC in the second, then APPEAR again when it starts over.
        ObjectAction tDragonA = StartController.Controller().iUI.iBackgroundDragon[0].GetComponent<ObjectAction>();
        Assert.Equal(ObjectAction.ActionType.APPEAR, tDragonA.GetActionType());

        // The first scene runs some 17 s, the second some 6 s, then the story starts over.
        Assert.True(GameRun.WaitFor(() => tDragonA.GetActionType() == ObjectAction.ActionType.MAGIC, 25));
        // Up to 15 seconds more are allowed for the second scene to end and the story to start
        // over.
        Assert.True(GameRun.WaitFor(() => tDragonA.GetActionType() == ObjectAction.ActionType.APPEAR, 15));
        Assert.Empty(EngineHost.Errors);
    }
}
