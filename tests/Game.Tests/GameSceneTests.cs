/*
 * Drives the race scene through the GameRun helpers. Each test starts a finished player on a fresh
 * save, moves game time forward with "wait" and "tap" commands or single frames, and then checks
 * the controller, the runner, the save kept in CommonData and the text that "show" prints.
 * CommonData, Time.timeScale and EngineHost.Errors are static and shared, which is why the class
 * sits in the non-parallel "Game" collection. The order matters: the buff choice has to be closed
 * before the run controls respond, and the relive panel must already be open before its buttons
 * are tapped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// GameScene: the race from the buff choice to the result, as the player registers the scene. There is no
// physics engine (no ground is hit, no trigger fires), so the runner drops from its start and dies at the
// down line about two seconds into the run.
[Collection("Game")]
public class GameSceneTests
{
    /// <summary>
    /// This is the prefix of every tapped path in this file and of the lines that "show" prints for
    /// the race's interface.
    /// </summary>
    const string UI = "GameController/iUI";

    // A finished player (no tutorials) starts GameScene in mode aType.
    static void StartRace(int aType, bool aTeach = false)
    {
        // The setup runs after StartFinished has turned both tutorials off, so passing aTeach =
        // true turns the game tutorial back on. The values are then saved, and the scene starts
        // again on that same save.
        GameRun.StartFinished("GameScene", () => { CommonData.GameTeach = aTeach; CommonData.cType = aType; });
    }

    // The buff choice opens 1.2 s after the start; its start button closes it and resumes the run.
    static void CloseBuffChoice()
    {
        // The extra 0.1 s past the 1.2 s opening makes sure the panel is up before its button is
        // tapped. The last 0.2 s gives the resumed run time to start.
        GameRun.Do("wait 1.3");
        GameRun.Do("tap " + UI + "/iBuffChoices StartGame");
        GameRun.Do("wait 0.2");
    }

    /// <summary>
    /// Picks the row by the goods template ID that the choice reports for the row's index, not by
    /// the row's order. First throws if no row offers that goods.
    /// </summary>
    static ListItemBuffChoice BuffRow(int aGoodsID)
    {
        UIGameChoice tChoice = GameRun.Find<UIGameChoice>(UI + "/iBuffChoices");
        return GameRun.Find<Transform>(UI + "/iBuffChoices").GetComponentsInChildren<ListItemBuffChoice>().First(r => tChoice.GetBuffTID(r.index) == aGoodsID);
    }

    static Runner Player()
    {
        return GameController.Controller().GetPlayer();
    }

    // Runs until the relive panel opens (the runner has fallen below the down line).
    static void RunToDeath()
    {
        // The result of WaitFor is dropped here, so a test that needs the panel to be open asserts
        // IsRelive itself.
        GameRun.WaitFor(() => GameController.Controller().iUI.iResult.GetComponent<UIGameResult>().IsRelive(), 8);
    }

    [Fact]
    public void BuffChoiceTakesCashAndGivesTheBuff()
    {
        // In mode 2 the fresh save shows 20 cash on the choice panel, and the game stays paused
        // while that panel is open.
        StartRace(2);
        GameRun.Do("wait 1.3");
        Assert.True(GameController.Controller().IsPause());
        Assert.Contains(UI + "/iBuffChoices/iCashCount: 20", GameRun.Do("show"));

        ListItemBuffChoice tShield = BuffRow(ConstData.GoodsShieldID);
        tShield.iButton.SendMessage("OnClick");
        GameRun.Frames(1);
        // The expected cash comes from the choice's own price for that row. If the shield row cost
        // 5, cash would read 15.
        Assert.Equal(20 - GameRun.Find<UIGameChoice>(UI + "/iBuffChoices").GetBuffCash(tShield.index), CommonData.Cash());

        ListItemBuffChoice tSpeed = BuffRow(3);
        tSpeed.iButton.SendMessage("OnClick");
        // The speed is read before StartGame because the bought buffs take effect when the run
        // resumes. The later check uses >= so any speed gained on top of the buff still passes.
        float tSpeedBefore = Player().NormalSpeed;
        GameRun.Do("tap " + UI + "/iBuffChoices StartGame");
        GameRun.Do("wait 1");

        Assert.False(GameRun.Find<Transform>(UI).GetComponent<GameUI>().iBuffChoices.activeSelf);
        // The shield counts as an owned goods, while goods 3 is counted through OwnFreeCount.
        Assert.Equal(1, CommonData.GetMyPacket().OwnCount(ConstData.GoodsShieldID));
        Assert.Equal(1, CommonData.GetMyPacket().OwnFreeCount(3));
        Assert.True(Player().NormalSpeed >= tSpeedBefore + CommonData.GetGoodsTemplate(3).BA.Speed);
        Assert.Contains(UI + "/iGoodsShield: 1", GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BuyingABuffWithoutCashOffersThePaidTopUpWhichFails()
    {
        // Cash 0 goes in through the setup so that the saved game the scene loads starts with it.
        GameRun.StartFinished("GameScene", () => { CommonData.SetCash(0); CommonData.cType = 2; });
        GameRun.Do("wait 1.3");

        ListItemBuffChoice tShield = BuffRow(ConstData.GoodsShieldID);
        // An unaffordable price is tinted by the colour prefix at the start of its label.
        Assert.StartsWith("[FF3333]", tShield.iPrice.GetComponentInChildren<UILabel>().text);
        tShield.iButton.SendMessage("OnClick");
        GameRun.Frames(1);
        Assert.True(GameController.Controller().Pop.PopParent.activeInHierarchy);
        Assert.Contains("GameController/Pop/PopParent/UIContent: ", GameRun.Do("show"));

        // Reset left NextPayPaid false, so this top-up payment fails. Cash stays 0, the row stays
        // unselected and no shield is added.
        GameRun.Do("tap GameController/Pop Yes");
        GameRun.Do("wait 0.5");
        Assert.Equal(0, CommonData.Cash());
        Assert.False(GameRun.Find<UIGameChoice>(UI + "/iBuffChoices").buffSelect[tShield.index]);
        Assert.Equal(0, CommonData.GetMyPacket().OwnCount(ConstData.GoodsShieldID));
    }

    [Fact]
    public void JumpRushNitroAndGoodsChangeTheRunner()
    {
        StartRace(2);
        CloseBuffChoice();
        Runner tRunner = Player();
        Assert.False(GameController.Controller().IsPause());

        // Nothing holds the runner up, so he is dropping: a jump from the air is the double jump.
        float tEnergy = tRunner.GetEnergy();
        // The double jump costs energy and gives an upward velocity right away, one frame after
        // the tap.
        GameRun.Do("tap " + UI + " ToJump");
        Assert.Equal(1, tRunner.RoundStatistics.JumpTwo);
        Assert.True(tRunner.rigidbody.velocity.y > 0);
        Assert.True(tRunner.GetEnergy() < tEnergy);

        // The rush zeroes the vertical speed and turns gravity off, so the runner holds his height
        // while the rush lasts.
        GameRun.Do("tap " + UI + " ToRush");
        Assert.Equal(1, tRunner.RoundStatistics.Rush);
        Assert.True(tRunner.CurrRushCD() > 0);
        Assert.Equal(0f, tRunner.rigidbody.velocity.y);
        Assert.False(tRunner.rigidbody.useGravity);

        GameRun.Do("tap " + UI + " ReleaseNitro");
        Assert.True(tRunner.CurrentESTime() > 0);

        GameRun.Do("tap " + UI + " UseFutou");
        Assert.True(GameController.Controller().iUI.useFutouActive);

        // No lane-switch mark was passed (no trigger fires), so a swipe does not switch lanes.
        GameRun.Do("swipe up");
        Assert.Equal(0, tRunner.RoundStatistics.Switch);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TrackIsGeneratedFromTheDataForEachMode()
    {
        // Each mode gets a fresh save through StartRace, so the track built for one mode cannot
        // leak into the checks for the next.
        for (int tType = 0; tType <= 3; tType++)
        {
            StartRace(tType);
            PathFactory tPF = PathFactory.GetInstance();
            Assert.NotEmpty(tPF.iPaths);
            Assert.True(tPF.maxPosX > 0, "mode " + tType);
            Assert.NotEmpty(Object.FindObjectsOfType<Path>());
            if (tType == 1)
            {
                // Mode 1 builds its track from the challenge path, so the first generated path has
                // the same length as the first entry in that path's data.
                Assert.Equal(CommonData.GetPathData(CommonData.GetChallengePathID()).pathList[0].Length, tPF.iPaths[0].Length);
            }
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        StartRace(2);
        CloseBuffChoice();

        // While paused, game time does not advance, so waiting a second leaves the runner's x
        // unchanged.
        GameRun.Do("tap " + UI + " GamePause");
        Assert.Equal(0f, Time.timeScale);
        float tX = Player().transform.position.x;
        GameRun.Do("wait 1");
        Assert.Equal(tX, Player().transform.position.x);
        Assert.Contains(UI + "/iPause/iPause/iTitle: ", GameRun.Do("show"));

        // Resume does not restore time at once: time is still stopped after 1 s and running after
        // 3.2 s in all, so a count-down of that length comes first.
        GameRun.Do("tap " + UI + "/iPause GameResume");
        GameRun.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        GameRun.Do("wait 2.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player().transform.position.x > tX);
    }

    [Fact]
    public void ReplayReloadsTheRaceAndBackHomeKeepsTheSave()
    {
        StartRace(2);
        CloseBuffChoice();
        // The old controller is kept to show the reload replaced it. Unity's == reports a
        // destroyed object as null.
        GameController tOld = GameController.Controller();

        GameRun.Do("tap " + UI + " GamePause");
        GameRun.Do("tap " + UI + "/iPause GameReplay");
        GameRun.Do("tap GameController/Pop Yes");
        GameRun.Frames(2);
        Assert.Equal("GameScene", EngineHost.CurrentScene);
        Assert.True(tOld == null);
        Assert.NotNull(GameController.Controller().GetPlayer());

        // A value saved inside the replayed race must survive going back home, where the start
        // screen reads it from the save.
        CommonData.SetMoney(777);
        CommonData.Save(true, false, null);
        // The replayed race opens its buff choice again at 1.2 s, as a fresh start does.
        GameRun.Do("wait 1.3");
        GameRun.Do("tap " + UI + " GamePause");
        GameRun.Do("tap " + UI + "/iPause GameBackHome");
        GameRun.Do("tap GameController/Pop Yes");
        GameRun.Do("wait 1");
        Assert.Equal("StartScene", EngineHost.CurrentScene);
        Assert.Null(GameObject.Find("GameController"));
        Assert.Contains("StartController/iUI/iMoney: 777", GameRun.Do("show"));
    }

    [Fact]
    public void DeathLeadsToReliveAndThenToTheResultAddedToTheSave()
    {
        StartRace(2);
        // The round adds to the money and mode-2 round count read here, after the save was loaded
        // and before the run.
        CommonData.GetMyPacket().SetGoods(1, 1);
        int tMoney = CommonData.Money();
        long tRounds = CommonData.GameStatistics[2].Count;
        CloseBuffChoice();
        RunToDeath();
        UIGameResult tResult = GameController.Controller().iUI.iResult.GetComponent<UIGameResult>();
        Assert.True(tResult.IsRelive());
        // The show output is split into lines so that only the count-down line is checked.
        Assert.StartsWith(UI + "/iResult/iRelive/iReliveTime: ", GameRun.Do("show").Split('\n').First(l => l.Contains("iReliveTime")));

        // The phoenix feather (goods type 2) brings the runner back.
        GameRun.Do("tap " + UI + "/iResult BtnReliveOK");
        Assert.False(tResult.IsRelive());
        Assert.Equal(1, Player().RoundStatistics.Rebirth);
        // Reliving uses up the single goods 1 given above and lets time run again.
        Assert.Equal(0, CommonData.GetMyPacket().OwnCount(1));
        Assert.Equal(1f, Time.timeScale);

        // He falls again; this time the count-down runs out into the result.
        RunToDeath();
        // This waits long enough for the relive count-down to run out with no tap.
        GameRun.Do("wait 9.5");
        Assert.True(tResult.IsOver());
        // The round's money is (runner money + reward) × (1 + MoneyPer), cut to an int. For
        // example, 100 + 20 with MoneyPer 0.5 gives 180.
        int tRound = (int)((Player().Money + GameController.Controller().GetRewardMoney()) * (1 + Player().MoneyPer));
        string tScreen = GameRun.Do("show");
        Assert.Contains(UI + "/iResult/iOver/iOverMoney: " + CommonData.GetFormatNum(tRound), tScreen);
        Assert.Contains(UI + "/iResult/iOver/iOverRun: " + CommonData.GetFormatNum(CommonData.ShowRunDis()) + "m", tScreen);
        // The result is written to the save: the money is added, and mode 2 gains one round and
        // one rebirth.
        Assert.Equal(tMoney + tRound, CommonData.Money());
        Assert.Equal(tRounds + 1, CommonData.GameStatistics[2].Count);
        Assert.Equal(1, CommonData.GameStatistics[2].Rebirth);

        // Back home: the start screen shows the saved money with the round added.
        GameRun.Do("tap " + UI + "/iResult Back");
        GameRun.Do("wait 1");
        Assert.Contains("StartController/iUI/iMoney: " + CommonData.GetFormatNum(tMoney + tRound), GameRun.Do("show"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ReliveWithoutTheGoodsItemAsksForPaymentWhichFails()
    {
        StartRace(2);
        CloseBuffChoice();
        RunToDeath();
        UIGameResult tResult = GameController.Controller().iUI.iResult.GetComponent<UIGameResult>();

        GameRun.Do("tap " + UI + "/iResult BtnReliveOK");
        // The flag is set while the paid relive is pending. The Yes tap fails because NextPayPaid
        // is false, which clears the flag, leaves no rebirth and keeps the relive panel open.
        Assert.True(GameController.Controller().iReliveIsRMBPay);
        GameRun.Do("tap GameController/Pop Yes");
        GameRun.Do("wait 0.5");
        Assert.False(GameController.Controller().iReliveIsRMBPay);
        Assert.Equal(0, Player().RoundStatistics.Rebirth);
        Assert.True(tResult.IsRelive());

        GameRun.Do("tap " + UI + "/iResult BtnReliveCancel");
        Assert.True(tResult.IsOver());
    }

    [Fact]
    public void DistanceModeHasNoReliveAndGoesStraightToTheResult()
    {
        StartRace(1);
        CloseBuffChoice();
        UIGameResult tResult = GameController.Controller().iUI.iResult.GetComponent<UIGameResult>();
        Assert.True(GameRun.WaitFor(tResult.IsOver, 8));
        Assert.False(tResult.IsRelive());
        // Mode 1 counts the challenge time instead of offering a relive.
        Assert.True(GameController.Controller().GetChallengeTime() > 0);
    }

    [Fact]
    public void TimedModeEndsWhenItsTimeRunsOut()
    {
        // GameConst's challenge time set to one second, shorter than the runner's fall.
        string tDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-res-" + System.Guid.NewGuid().ToString("N"));
        // Every resource file is copied to a temporary folder so that only the copy's GameConst is
        // changed. The replace is a plain text match on that exact spacing.
        System.IO.Directory.CreateDirectory(tDir);
        foreach (string tFile in System.IO.Directory.GetFiles(EngineHost.ResourcesPath))
        {
            System.IO.File.Copy(tFile, System.IO.Path.Combine(tDir, System.IO.Path.GetFileName(tFile)));
        }
        string tConst = System.IO.Path.Combine(tDir, "GameConst.json");
        System.IO.File.WriteAllText(tConst, System.IO.File.ReadAllText(tConst).Replace("\"challengeTime\": 60", "\"challengeTime\": 1"));
        string tOldPath = EngineHost.ResourcesPath;
        // The path is switched before StartRace so that the scene loads the edited constants.
        EngineHost.ResourcesPath = tDir;
        try
        {
            StartRace(2);
            UIGameResult tResult = GameController.Controller().iUI.iResult.GetComponent<UIGameResult>();
            // Just past the 1 s limit, the time-up tip shows and the game pauses.
            GameRun.Do("wait 1.1");
            Assert.True(tResult.iFinishTip.gameObject.activeSelf);
            Assert.Equal("game_timeup", tResult.iFinishTip.spriteName);
            Assert.True(GameController.Controller().IsPause());

            GameRun.Do("wait 2.1");
            Assert.True(tResult.IsOver());
            Assert.False(tResult.IsRelive());
            // The fresh save had no mode-2 rounds, so the timed-out race is the first one counted.
            Assert.Equal(1, CommonData.GameStatistics[2].Count);
        }
        finally
        {
            // The finally block restores the real resources and starts the app again on them, so
            // that later tests do not run on the edited copy.
            EngineHost.ResourcesPath = tOldPath;
            GameRun.Start();
        }
    }

    [Fact]
    public void TutorialLessonsPauseUntilTheControlIsUsedAndTheLastEndsTheTutorial()
    {
        StartRace(0, true);
        // During the tutorial the jump button is hidden, and each entry in path 0's teachList
        // places one Teach marker.
        Assert.False(GameController.Controller().iUI.iBtnJump.gameObject.activeSelf);
        Teach[] tMarks = Object.FindObjectsOfType<Teach>();
        Assert.Equal(CommonData.GetPathData(0).teachList.Count, tMarks.Length);
        GameRun.Do("wait 1.5");
        // In tutorial mode no buff choice opens.
        Assert.False(GameController.Controller().iUI.iBuffChoices.activeSelf);

        // What the runner's trigger does on the jump lesson's marker (no trigger fires here).
        Teach tJump = tMarks.First(t => CommonData.GetTeachingTemplate(t.teachID).Type == TeachingTemplate.TeachingType.Jump);
        GameController.Controller().ToTeaching(tJump.teachID);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains(UI + "/iTeach/UIContent: " + CommonData.GetTeachingTemplate(tJump.teachID).Content[0], GameRun.Do("show"));
        // A control other than the lesson's own does not end the lesson.
        GameRun.Do("tap " + UI + " ToRush");
        Assert.True(GameController.Controller().IsTeaching());

        GameRun.Do("tap " + UI + " ToJump");
        Assert.False(GameController.Controller().IsTeaching());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Player().RoundStatistics.JumpTwo);

        Teach tLast = tMarks.First(t => CommonData.GetTeachingTemplate(t.teachID).IsFinal);
        // Two seconds after the final lesson is reached, the tutorial flag is cleared and the jump
        // button shows again.
        GameController.Controller().ToTeaching(tLast.teachID);
        GameRun.Do("wait 3.1");
        Assert.False(CommonData.GameTeach);
        Assert.True(GameController.Controller().iUI.iBtnJump.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    // An action (the story, the background dragons) goes through each kind of step, calls back once
    // when it ends, and not at all once stopped.
    [Fact]
    public void ActionsRunEveryStepAndCallBackOnceUnlessStopped()
    {
        GameRun.Start();
        // This action data has two entries: the first has three steps of different kinds, and the
        // second has one Pos step.
        ObjectAction.InitActionData("{\"data\": [{\"data\": [\"PlayAnimation True 0 0 Idle0 0 0 0\", \"Disappear True 0 0.2 null 0 0 0\", \"EffectFollow True 0 0.2 Fx 0 0 0\"]}, {\"data\": [\"Pos True 0.5 0.2 null 0 5 0\"]}]}", null, null);
        GameObject tGO = StartController.Controller().iUI.transform.Find("ActionTest").gameObject;
        // The clip is started first so the animation step finds Idle0 on the object.
        tGO.animation.Play("Idle0");
        ObjectAction tAction = tGO.AddComponent<ObjectAction>();
        int tDone = 0;
        // Each completion callback adds one to tDone, so a count of 1 means exactly one callback.
        tAction.SetAction("a", ObjectAction.ActionType.APPEAR, string.Empty, false, true, (id, go, type) => tDone++, null);
        GameRun.Do("wait 2");
        Assert.Equal(1, tDone);

        Vector3 tPos = tGO.transform.position;
        tAction.SetAction("b", ObjectAction.ActionType.ATTACK, string.Empty, false, true, (id, go, type) => tDone++, null);
        GameRun.Frames(2);
        // Stopping two frames in must suppress the callback and leave the position where it was.
        tAction.Stop();
        GameRun.Do("wait 2");
        Assert.Equal(1, tDone);
        Assert.Equal(tPos, tGO.transform.position);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BigMouthFlowerBindsTheRunnerAndEndsTheSpeedUp()
    {
        StartRace(2);
        CloseBuffChoice();
        GameRun.Do("tap " + UI + " ReleaseNitro");
        // The nitro starts the speed-up loop that the flower should stop.
        Assert.True(GameController.Controller().iELoopMAS.isPlaying);

        // What the runner's trigger does on a flower whose collider sits on one of its parts.
        Brick tFlower = new GameObject("flower").AddComponent<Brick>();
        tFlower.brickType = Brick.BRICK_TYPE.DAZUIHUA;
        tFlower.Set();
        GameObject tPart = new GameObject("part");
        tPart.transform.parent = tFlower.transform;
        tPart.tag = "obstacle";
        // A bind time is set so that the bind has a length.
        Player().BindTime = 2;
        Player().OnTriggerEnter(tPart.AddComponent<BoxCollider>());
        Assert.True(Player().IsBind());
        Assert.False(GameController.Controller().iELoopMAS.isPlaying);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BoostTutorialGoesOnWithAShieldAlreadyOwned()
    {
        GameRun.StartFinished("GameScene", () => { CommonData.GameBCTeach = true; CommonData.cType = 2; CommonData.GetMyPacket().SetGoods(ConstData.GoodsShieldID, 1); });
        GameRun.Do("wait 1.3");
        UIGameChoice tChoice = GameRun.Find<UIGameChoice>(UI + "/iBuffChoices");
        // In the boost tutorial the start button stays disabled until a boost is picked, even with
        // a shield already owned.
        Assert.False(tChoice.iBtnStart.isEnabled);

        BuffRow(ConstData.GoodsShieldID).iButton.SendMessage("OnClick");
        GameRun.Frames(1);
        Assert.True(tChoice.iBtnStart.isEnabled);
        // Picking a boost moves the tutorial text on to its second content.
        Assert.Contains(UI + "/iTeachBC/UIContent: " + GameController.Controller().iTeaching.Content[1], GameRun.Do("show"));
    }

    [Fact]
    public void PaidCashTopUpRebuildsTheBoostListWithTheBoostsBoughtBefore()
    {
        // With only 2 cash, picking two boosts leads to the top-up offer. The one paid answer set
        // below makes that payment succeed.
        GameRun.StartFinished("GameScene", () => { CommonData.SetCash(2); CommonData.cType = 2; });
        GameRun.Do("wait 1.3");
        BuffRow(ConstData.GoodsShieldID).iButton.SendMessage("OnClick");
        BuffRow(ConstData.GoodsDoubleMoneyID).iButton.SendMessage("OnClick");
        GameRun.Frames(1);
        com.unity3d.player.UnityPlayerActivity.NextPayPaid = true;
        GameRun.Do("tap GameController/Pop Yes");
        GameRun.Do("wait 0.5");
        Assert.Equal(20, CommonData.Cash());
        // After the top-up, the list is rebuilt with one row per goods in the mode's challenge
        // template. The shield bought earlier has its row's collider turned off.
        Assert.Equal(CommonData.GetChallTemplate(2).GoodsTID.Length, GameRun.Find<Transform>(UI + "/iBuffChoices").GetComponentsInChildren<ListItemBuffChoice>().Length);
        Assert.False(BuffRow(ConstData.GoodsShieldID).iButton.GetComponent<BoxCollider>().enabled);

        GameRun.Do("tap " + UI + "/iBuffChoices StartGame");
        GameRun.Do("wait 1");
        Assert.Equal(1, CommonData.GetMyPacket().OwnCount(ConstData.GoodsShieldID));
    }
}
