using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>
/// The outside services through the game's own code: the sign-in reward and the update check against
/// the GameServer stand-in (started here on a free loopback port, reached through the proxy setting as
/// http_proxy does), and Weibo login, ranks, stamina and payments through the Android activity stand-in.
/// </summary>
[Collection("Game")]
public class ServicesTests : IDisposable
{
    readonly IWebProxy mProxy;
    readonly StringWriter mServerLog = new StringWriter();
    readonly GameServer mServer;

    /// <summary>
    /// Sits on the ResourceManager's object: gets what GameConnection sends there.
    /// </summary>
    public class UpdateRecorder : MonoBehaviour
    {
        public BaseServerPacket Packet;
        public JsonprcExIdResponsePackets Session;
        public int Error;

        void UpdateComplete(BaseServerPacket aPacket) { Packet = aPacket; }
        void UpdateError(int aError) { Error = aError; }
        void OnServerUpdate(JsonprcExIdResponsePackets aSession) { Session = aSession; }
    }

    public ServicesTests()
    {
        GameRun.Reset();
        mServer = new GameServer(0);
        mServer.Log = TextWriter.Synchronized(mServerLog);
        mServer.Start();
        mProxy = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + mServer.Port);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        HttpClient.DefaultProxy = mProxy;
        mServer.Dispose();
    }

    /// <summary>
    /// Runs frames until the condition holds; the HTTP replies arrive in real time.
    /// </summary>
    static void RunUntil(Func<bool> aCondition)
    {
        Stopwatch tClock = Stopwatch.StartNew();
        while (!aCondition())
        {
            Assert.True(tClock.Elapsed.TotalSeconds < 20, "timed out");
            Program.Step();
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Gives a reply that should change nothing time to arrive.
    /// </summary>
    static void Settle()
    {
        GameRun.Frames(20);
        Thread.Sleep(200);
        GameRun.Frames(20);
    }

    int Served(string aPage)
    {
        return mServerLog.ToString().Split(aPage).Length - 1;
    }

    [Fact]
    public void NewUserLogsInPunchesInOnceAndGetsTheDayReward()
    {
        EngineHost.LoadScene("StartScene");
        RunUntil(() => PlayerPrefs.GetString("PASSWORD", string.Empty) != string.Empty);
        SignUI tSign = StartController.Controller().mSignIn;

        // login.do made the user; it may punch in, so the strip shows with today's cell open.
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("USERNAME", string.Empty));
        Assert.True(tSign.gameObject.activeSelf);
        Assert.Equal(ConstData.GetLocalString(123), tSign.Title.text);
        Assert.False(tSign.RewardComplete[0].gameObject.activeSelf);

        int tMoney = CommonData.Money();
        tSign.SignIn();
        RunUntil(() => !tSign.BtnGet.isEnabled);

        // signIn.do took the punch-in: the first reward (100 coins) is granted and its cell marked.
        Assert.Equal(tMoney + 100, CommonData.Money());
        Assert.True(tSign.RewardComplete[0].gameObject.activeSelf);

        // A second punch-in the same day is refused: nothing more is granted.
        tSign.SignIn();
        RunUntil(() => Served("signIn.do") == 2);
        Settle();
        Assert.Equal(tMoney + 100, CommonData.Money());

        // On the next start the same user logs in; having punched in today, no strip is shown.
        EngineHost.LoadScene("StartScene");
        RunUntil(() => Served("login.do") == 2);
        Settle();
        Assert.NotEqual(ConstData.GetLocalString(123), StartController.Controller().mSignIn.Title.text);
    }

    [Fact]
    public void UpdateCheckAtStartSendsGzipRequestAndItsReplyReachesUpdateComplete()
    {
        GameObject tObject = new GameObject("ResourceManager");
        tObject.AddComponent<EllaVel.ResourceManager>();
        UpdateRecorder tRecorder = tObject.AddComponent<UpdateRecorder>();
        GameConnection.Connection().SetUpdateHandler(tObject);

        RunUntil(() => tRecorder.Packet != null || tRecorder.Error != 0);

        // The server read the gzip JSON-RPC "update" call; its gzip reply went through PacketFactory.
        Assert.Equal(0, tRecorder.Error);
        UpdateServerPacket tUpdate = Assert.IsType<UpdateServerPacket>(tRecorder.Packet);
        Assert.Equal(0, (int)tUpdate.tUpdateJD["opCode"]);
        Assert.Equal(0, tUpdate.tUpdateJD["res"].Count);
        Assert.NotNull(tRecorder.Session);
        Assert.True(tRecorder.Session.uid > 0);
        Assert.False(string.IsNullOrEmpty(tRecorder.Session.sid));
        Assert.Equal(0, tRecorder.Session.upRq);
        Assert.Contains("IGamePlayerService -> 200", mServerLog.ToString());
    }

    [Fact]
    public void UpdateCheckAtStartRecordsAnOfferedNewerPackInRes()
    {
        // The save holds pack a at version 1; a server started with a pack file offers version 2.
        const string tSaved = "{\"res\":[{\"ver\":1,\"url\":\"a\",\"resName\":[\"a\"]}]}";
        PlayerPrefs.SetString("Res", tSaved);
        string tFile = System.IO.Path.GetTempFileName();
        File.WriteAllText(tFile, "[{\"ver\":2,\"url\":\"a\",\"resName\":[\"a\"]}]");
        using (GameServer tServer = new GameServer(0, tFile).Start())
        {
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + tServer.Port);
            EngineHost.LoadScene("StartScene");
            RunUntil(() => PlayerPrefs.GetString("Res", tSaved) != tSaved);
        }

        // The download ends without a bundle (none here); the newer version replaces the old in the record.
        Assert.Equal("{\"res\":[{\"ver\":2,\"url\":\"a\",\"resName\":[\"a\"]}]}", PlayerPrefs.GetString("Res", string.Empty));
        File.Delete(tFile);
    }

    [Fact]
    public void UpdateCheckWithoutServerReachesUpdateError()
    {
        mServer.Dispose();
        GameObject tObject = new GameObject("ResourceManager");
        tObject.AddComponent<EllaVel.ResourceManager>();
        UpdateRecorder tRecorder = tObject.AddComponent<UpdateRecorder>();

        RunUntil(() => tRecorder.Packet != null || tRecorder.Error != 0);

        Assert.Equal(-10, tRecorder.Error);
        Assert.Null(tRecorder.Packet);
    }

    [Fact]
    public void ARequestSentBeforeTheLastReplyGetsItsOwnReply()
    {
        UpdateRecorder tFirst = new GameObject("First").AddComponent<UpdateRecorder>();
        UpdateRecorder tSecond = new GameObject("Second").AddComponent<UpdateRecorder>();

        // The first goes to a page the server lacks; the second is sent before that error arrives.
        GameConnection.Connection().InitConnection(GamePacketsFactory.CreateF(), "http://game.example/none?");
        GameConnection.Connection().DoRequest(tFirst.gameObject, "UpdateComplete", "UpdateError", 1);
        GameConnection.Connection().InitConnection(GamePacketsFactory.CreateF(), string.Empty);
        GameConnection.Connection().DoRequest(tSecond.gameObject, "UpdateComplete", "UpdateError", 1);
        RunUntil(() => tSecond.Packet != null || tSecond.Error != 0);
        Settle();

        // The second call replaced the first: its own reply reaches its handler, the first's is dropped.
        Assert.Equal(0, tSecond.Error);
        Assert.IsType<UpdateServerPacket>(tSecond.Packet);
        Assert.Equal(0, tFirst.Error);
        Assert.Null(tFirst.Packet);
    }

    [Fact]
    public void ResourceManagerLoadsFromResourcesWhenNoBundleHoldsTheFile()
    {
        EllaVel.ResourceManager tManager = new GameObject("ResourceManager").AddComponent<EllaVel.ResourceManager>();

        TextAsset tText = tManager.LoadText("Mission");

        Assert.NotNull(tText);
        Assert.Equal(File.ReadAllText(System.IO.Path.Combine(EngineHost.ResourcesPath, "Mission.json")), tText.text);
    }

    [Fact]
    public void WeiboLoginShowsTheUserAndRankKeepsTheBestScore()
    {
        EngineHost.LoadScene("StartScene");
        GameRun.Frames(3);
        SinaSdk.CheckLogin();
        Assert.False(CommonData.isLogin);

        SinaSdk.Login();
        RunUntil(() => SinaSdk.SU != null);

        Assert.True(CommonData.isLogin);
        Assert.Equal(UnityPlayerActivity.LocalUserId, SinaSdk.userId);
        Assert.Equal(Environment.UserName, StartController.Controller().iUI.iTitle.text);
        SinaSdk.CheckLogin();
        Assert.True(CommonData.isLogin);

        // A distance round's score goes to the board, which answers it as the user's rank 1.
        CommonData.cType = 1;
        SinaSdk.myRankList = null;
        SinaSdk.UpdateRank(120, 1);
        RunUntil(() => SinaSdk.myRankList != null);
        Assert.Single(SinaSdk.myRankList);
        Assert.Equal("120", SinaSdk.myRankList[0].score);
        Assert.Equal(SinaSdk.userId, SinaSdk.myRankList[0].user.uid);
        Assert.Equal(1, SinaSdk.myRank.order);

        // A lower score keeps the best; a higher one replaces it.
        SinaSdk.UpdateRank(80, 1);
        GameRun.Frames(3);
        Assert.Equal("120", SinaSdk.myRankList[0].score);
        SinaSdk.UpdateRank(150, 1);
        GameRun.Frames(3);
        Assert.Equal("150", SinaSdk.myRankList[0].score);

        // Other rank types keep their own board.
        SinaSdk.myRankPreList = null;
        SinaSdk.RankPreList(0, SinaSdk.rank_scope_all);
        RunUntil(() => SinaSdk.myRankPreList != null);
        Assert.Empty(SinaSdk.myRankPreList);
    }

    [Fact]
    public void StaminaIsSpentByStartGameAndRefusedWhenTooLittleIsLeft()
    {
        EngineHost.LoadScene("StartScene");
        GameRun.Frames(3);
        SinaSdk.Login();
        RunUntil(() => CommonData.isLogin);

        SinaSdk.GetPower();
        GameRun.Frames(1);
        Assert.Equal(UnityPlayerActivity.MaxPower, CommonData.sPower);
        Assert.Equal(UnityPlayerActivity.MaxPower, CommonData.sPowerMax);

        // Asking more than is left: StartGameError closes the loading screen and the scene stays.
        LoadingUI tLoading = StartController.Controller().LoadUI;
        tLoading.Show("loading");
        SinaSdk.StartGame(UnityPlayerActivity.MaxPower + 1);
        GameRun.Frames(2);
        Assert.False(tLoading.IsPop());
        Assert.Equal("StartScene", EngineHost.CurrentScene);

        // Spending all of it: StartGameOK loads the game.
        SinaSdk.StartGame(UnityPlayerActivity.MaxPower);
        RunUntil(() => EngineHost.CurrentScene == "GameScene");
        Assert.Equal(0, CommonData.sPower);
        SinaSdk.GetPower();
        GameRun.Frames(2);
        Assert.Equal(0, CommonData.sPower);
    }

    [Fact]
    public void ShopPaymentIsRefusedUnpaidAndGrantedOnlyWhenTheTestPays()
    {
        EngineHost.LoadScene("StartScene");
        GameRun.Frames(3);
        AliPay.mPaySDK = AliPay.PAY_SDK.SK;
        const int tShells = 50;
        int tCash = CommonData.Cash();

        AliPay.isBuyMoneyFailed = false;
        Assert.Equal(0, CommonData.myShop.BuyItems(tShells));
        RunUntil(() => AliPay.isBuyMoneyFailed);
        Assert.Equal(tCash, CommonData.Cash());

        UnityPlayerActivity.NextPayPaid = true;
        AliPay.buyMoneySuccess = -1;
        CommonData.myShop.BuyItems(tShells);
        RunUntil(() => AliPay.buyMoneySuccess == tShells);
        Assert.Equal(tCash + 20, CommonData.Cash());

        // The test's answer was for that one payment; the next is unpaid again.
        AliPay.isBuyMoneyFailed = false;
        CommonData.myShop.BuyItems(tShells);
        RunUntil(() => AliPay.isBuyMoneyFailed);
        Assert.Equal(tCash + 20, CommonData.Cash());
    }
}
