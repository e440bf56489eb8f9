/*
 * Checks what StartScene shows and does once a save is loaded, driven through GameRun. Each test
 * seeds values or opens a pop-up, advances time with Frames or "wait", then reads the "show"
 * screen dump, a label, or a balance in CommonData.
 */
using UnityEngine;
using Xunit;

// The start: the player registers the scenes, loads StartScene and runs frames; NGUI and iTween pieces
// the panels rest on.
[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartSceneShowsTheSavedPlayer()
    {
        // The action passed to ToChallenge sets money and cash in the save, and the asserts below
        // read them back from the screen.
        GameRun.ToChallenge(() => { CommonData.SetMoney(1234); CommonData.SetCash(56); });
        GameRun.Do("wait 7");

        string tScreen = GameRun.Do("show");
        Assert.Contains("StartController/iUI/iMoney: " + CommonData.GetFormatNum(1234), tScreen);
        // Cash is matched only as a substring of the first UILabel under StartUI.iCash, not as
        // that label's exact text.
        Assert.Contains("56", GameRun.Find<StartUI>("StartController/iUI").iCash.GetComponentInChildren<UILabel>().text);
        Assert.NotEqual(string.Empty, GameRun.Find<StartUI>("StartController/iUI").iTips.text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void WaitPopUpClosesWhenItsTweenFinishes()
    {
        GameRun.Start();
        PopUI tPop = StartController.Controller().Pop;

        // A one-second wait pop-up must still be open after ten frames and closed after two more
        // seconds, once its tween has finished.
        tPop.PopWait(string.Empty, "wait", 1f, false, false);
        GameRun.Frames(10);
        Assert.True(tPop.PopParent.activeInHierarchy);
        Assert.Contains("Pop/PopParent/UIContent: wait", GameRun.Do("show"));

        GameRun.Do("wait 2");
        Assert.False(tPop.PopParent.activeInHierarchy);
    }

    [Fact]
    public void PlayerRefusesToSendThePaidAnswerAfterAnUnpaidTopUp()
    {
        GameRun.ToChallenge(() => CommonData.SetCash(20));
        GameRun.Do("tap StartController/iUI ToShop");
        GameRun.Do("tap " + GameRun.Row<ListItemShop>("StartController/iUI/iUIShop/iList", r => r.ID == 50) + "/iButtonBuy");

        // After buying shop row 50 with 20 cash, a paid answer sent through SinaSdk is answered
        // with "refused: ", and cash is still 20 two frames later.
        Assert.StartsWith("refused: ", GameRun.Do("tap SinaSdk PaySucess paid"));
        GameRun.Frames(2);
        Assert.Equal(20, CommonData.Cash());
    }
}
