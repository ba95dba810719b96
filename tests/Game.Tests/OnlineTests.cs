// The online jobs against the game server stand-in (stubs/GameServer, started here on a free port
// and killed after): gift codes, online rewards, world ranking and the network check with its
// server time. Downloads run on real threads while typed commands run simulated time, so the
// tests wait in real time for a download as a player would before the next command.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// A class fixture shared by every OnlineTests test. It starts the server process on a free
/// loopback port and waits for it to print "listening". It then points GAME_SERVER_URL and the
/// default web proxy at that server, and Dispose undoes both.
/// </summary>
public sealed class GameServerFixture : IDisposable
{
    public readonly string Url;
    readonly Process server;
    readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;

    public GameServerFixture()
    {
        // Port 0 lets the system choose a free port. The listener is stopped straight away so the
        // server process can bind that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Url = "http://127.0.0.1:" + port;

        string dll = null;
        // The search walks up from the test's base directory through its parents and stops after
        // the first directory holding a candidate path. If both candidates exist there, the second
        // one wins.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null && dll == null; d = d.Parent)
            foreach (string p in new[] { "GameServer/debug/GameServer.dll", "stubs/GameServer/bin/Debug/net10.0/GameServer.dll" })
                if (File.Exists(Path.Combine(d.FullName, p))) dll = Path.Combine(d.FullName, p);
        // The output handler sets this event on the first line containing "listening". The
        // constructor fails if that doesn't happen within 30 seconds.
        ManualResetEventSlim listening = new ManualResetEventSlim();
        server = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true } };
        server.OutputDataReceived += (o, e) => { if (e.Data != null && e.Data.Contains("listening")) listening.Set(); };
        server.Start();
        // OutputDataReceived only fires after BeginOutputReadLine starts the asynchronous reading.
        server.BeginOutputReadLine();
        Assert.True(listening.Wait(TimeSpan.FromSeconds(30)), "GameServer did not start");

        // The game's own addresses (GAME_SERVER_URL) and the network check's fixed public address
        // (through the proxy, as http_proxy does for the program) both reach the stand-in.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
        // Requests that use WebRequest's default proxy now go to the same server.
        WebRequest.DefaultWebProxy = new WebProxy(Url);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        WebRequest.DefaultWebProxy = oldProxy;
        // Kill(true) ends the server and its child processes; WaitForExit then waits until it is
        // gone.
        server.Kill(true);
        server.WaitForExit();
    }
}

/// <summary>
/// GAME_SERVER_URL and the default proxy are process-wide. A test that changes either restores it
/// in a finally block so later tests still reach the fixture's server.
/// </summary>
public class OnlineTests : IClassFixture<GameServerFixture>
{
    readonly GameServerFixture server;

    public OnlineTests(GameServerFixture server) { this.server = server; }

    /// <summary>
    /// Polls every 20 ms in real time and fails after 20 seconds. It is used to wait for downloads
    /// that run on real threads.
    /// </summary>
    static void Until(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(sw.Elapsed < TimeSpan.FromSeconds(20), "timed out");
            Thread.Sleep(20);
        }
    }

    const string Exchange = "Page12LoginAwards/ContentBgSprite/Content3/";

    [Fact]
    public void AGiftCodeCreditsItsRewardsOnceAndIsThenUsedUp()
    {
        // The keys are in the same order as the reward amounts below.
        string[] keys = { "Gold", "Emerald", "Nitrogen", "Invincible", "Missile" };
        using (GameSession s = new GameSession().ToMenu())
        {
            int[] before = Array.ConvertAll(keys, s.Saved);
            // The type command fills the exchange input with the code before the exchange button
            // sends it.
            s.Do("click Page3ShowPage/ButtonLoginAwards", "click Page12LoginAwards/Tab3",
                "type " + Exchange + "ExchangeSprite/GameExchangeInput GIFT00000000ALL1", "click GameExchangeButton");
            string shown = s.Show(Exchange + "Msg");
            Assert.Contains("Code redeemed!", shown);
            Assert.Contains("\" x 2000\"", shown);
            Assert.Contains("\" x 20\"", shown);
            // One use of the code gives 2000 gold, 20 emeralds, and 2 each of nitrogen,
            // invincibility and missiles.
            int[] rewards = { 2000, 20, 2, 2, 2 };
            for (int i = 0; i < keys.Length; i++)
                Assert.Equal(before[i] + rewards[i], s.Saved(keys[i]));

            // The same code sent a second time is rejected, and the gold keeps only the first
            // 2000.
            s.Do("click " + Exchange + "Msg/CloseButton",
                "type " + Exchange + "ExchangeSprite/GameExchangeInput GIFT00000000ALL1", "click GameExchangeButton");
            Assert.Contains("This code is not valid or has been used.", s.Show(Exchange + "FailedMsg"));
            Assert.Equal(before[0] + 2000, s.Saved("Gold"));
        }
    }

    // The code check: 16 letters or digits once trimmed, else no request is made.
    [Fact]
    public void OnlyCodesOfSixteenLettersOrDigitsGoToTheServer()
    {
        using (GameSession s = new GameSession().ToMenu())
        {
            s.Do("click Page3ShowPage/ButtonLoginAwards", "click Page12LoginAwards/Tab3");
            // The empty code, 15 and 17 characters, and a hyphen or a space all fail the local
            // check with the same message.
            foreach (string code in new[] { "", "GIFT0000000000G", "GIFT0000000000GDX", "GIFT-000000000GD", "GIFT 000000000GD" })
            {
                s.Do("type " + Exchange + "ExchangeSprite/GameExchangeInput " + code, "click GameExchangeButton");
                Assert.Contains("Please enter a valid code.", s.Show(Exchange + "FailedMsg"));
                // The wait lets the failure message lapse before the next code.
                s.Do("wait 3");
            }
            // A lowercase code of 16 letters and digits passes the local check, so it reaches the
            // server, which rejects it.
            s.Do("type " + Exchange + "ExchangeSprite/GameExchangeInput gift0000000000gd", "click GameExchangeButton");
            Assert.Contains("This code is not valid or has been used.", s.Show(Exchange + "FailedMsg"));
        }
    }

    const string Rewards = "Page12LoginAwards/ContentBgSprite/Content2/ScrollViewPanel/UIGrid/";

    /// <summary>
    /// The tab starts the download. After it lands, the 0.1 s wait gives the game a frame to build
    /// the list.
    /// </summary>
    static void OpenOnlineRewards(GameSession s)
    {
        s.Do("click Page3ShowPage/ButtonLoginAwards", "click Page12LoginAwards/Tab2");
        Until(() => (bool)s.Get("OnlineRewardConfig", "hasDownloaded"));
        s.Do("wait 0.1");
    }

    [Fact]
    public void OnlineRewardsComeFromTheServerAndAnEarnedOneIsClaimedOnce()
    {
        string saveDir;
        using (GameSession s = new GameSession().ToMenu())
        {
            int gold = s.Saved("Gold");
            OpenOnlineRewards(s);
            // With the default progress, Item0 is claimable and Item1 is not, so the tab prompt
            // counts 1.
            Assert.Contains("\"Welcome Rider\"", s.Show(Rewards + "Item0"));
            Assert.Contains("\"Claim\"", s.Show(Rewards + "Item0"));
            Assert.Contains("\"Not yet\"", s.Show(Rewards + "Item1"));
            Assert.Contains("\"1\"", s.Show("Page12LoginAwards/Tab2/Prompt"));
            // A click on a disabled button only prints that it is disabled.
            Assert.Contains("is disabled", s.Do("click " + Rewards + "Item1/OnlineRewardSprite/Button"));

            // The listener's onClick is invoked directly twice, skipping the typed click. The
            // reward is still credited once: gold rises by 500, not 1000.
            object button = s.Call("UnityEngine.GameObject", "Find", Rewards + "Item0/OnlineRewardSprite/Button");
            Delegate press = ((dynamic)button).GetComponent("UIEventListener").onClick;
            press.DynamicInvoke(button);
            press.DynamicInvoke(button);
            s.Do("wait 0.1");
            Assert.Contains("\"500\"", s.Show("Content2/MsgPanel/Msg/Label2"));
            Assert.Equal(gold + 500, s.Saved("Gold"));
            Assert.DoesNotContain("Button", s.Show(Rewards + "Item0"));
            Assert.Contains("no active object", s.Show("Page12LoginAwards/Tab2/Prompt"));
            saveDir = s.SaveDir;
        }
        // After a restart on the same save the claim is remembered, and Item0 shows no button.
        using (GameSession s = new GameSession(saveDir).ToMenu())
        {
            OpenOnlineRewards(s);
            Assert.DoesNotContain("Button", s.Show(Rewards + "Item0"));
        }
    }

    // Item1 (10000 m) and Item4 (100 m, ended in 2020) share their condition, met here.
    [Fact]
    public void AnExpiredOnlineRewardIsNeitherClaimableNorCounted()
    {
        using (GameSession s = new GameSession().ToMenu())
        {
            // 20000 m meets the condition of both Item1 and Item4. Only Item1 becomes claimable,
            // and the prompt counts 2 with Item4 left out.
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 20000f);
            OpenOnlineRewards(s);
            Assert.Contains("\"Claim\"", s.Show(Rewards + "Item1"));
            Assert.Contains("\"Not yet\"", s.Show(Rewards + "Item4"));
            Assert.Contains("\"2\"", s.Show("Page12LoginAwards/Tab2/Prompt"));
            Assert.Contains("is disabled", s.Do("click " + Rewards + "Item4/OnlineRewardSprite/Button"));
        }
    }

    // Offline the pages say so and ask nothing; once back online the list loads.
    [Fact]
    public void OfflineTheGiftCodeAndOnlineRewardsSayTheNetworkIsOff()
    {
        // The game reads OFFLINE while it runs. The finally block clears it even if an assert
        // fails.
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        try
        {
            using (GameSession s = new GameSession().ToMenu())
            {
                s.Do("click Page3ShowPage/ButtonLoginAwards", "click Page12LoginAwards/Tab2", "wait 1");
                Assert.Contains("您的网络不可用", s.Show("Page12LoginAwards/ContentBgSprite/Content2/Label"));
                // The instance stays null, so no download was started while offline.
                Assert.Null(s.Get("OnlineRewardConfig", "instance"));
                s.Do("click Page12LoginAwards/Tab3", "type " + Exchange + "ExchangeSprite/GameExchangeInput GIFT0000000000GD",
                    "click GameExchangeButton");
                Assert.Contains("Network error. Please try again later.", s.Show(Exchange + "FailedMsg"));

                // Once OFFLINE is cleared, a frame lets the game start the download, which Until
                // then waits for.
                Environment.SetEnvironmentVariable("OFFLINE", null);
                s.Do("wait 0.1");
                Until(() => (bool)s.Get("OnlineRewardConfig", "hasDownloaded"));
                s.Do("click Page12LoginAwards/Tab2");
                Assert.Contains("\"Welcome Rider\"", s.Show(Rewards + "Item0"));
            }
        }
        finally { Environment.SetEnvironmentVariable("OFFLINE", null); }
    }

    const string Grid = "PageRankingView/Body/ScrollView/UIGrid/";

    [Fact]
    public void TheWorldRankingShowsTheServersTopListThenThePlayersOwnRank()
    {
        using (GameSession s = new GameSession().ToMenu())
        {
            // Before the ranking download is over, no hint window is shown.
            s.Do("click Page3ShowPage/ButtonRanking", "click PageRankingView/Body/Tab2");
            Assert.Contains("no active object", s.Show("Page3ShowPage/PageWindowsHint"));
            Until(() => (bool)s.Get("RankingAttributeConfig", "isGetXmlOver"));
            s.Do("wait 3");
            // Item49 holds the server's top entry: rank 1, with the gold cup icon.
            string top = s.Show(Grid + "Item49");
            Assert.Contains("\"Blaze\"", top);
            Assert.Contains("\"1\"", top);
            Assert.Contains("mode_cup_gold", top);

            // A second click on Tab2 switches to the player's own rank. It is highlighted in
            // Item24, with the number that GetMyWorldRankingNum computes from the same list.
            s.Do("click PageRankingView/Body/Tab2");
            object config = s.Call("RankingAttributeConfig", "GetInstance");
            object list = config.GetType().GetMethod("GetWorldRankingData").Invoke(config, null);
            string mine = s.Show(Grid + "Item24");
            Assert.Contains("Background3", mine);
            Assert.Contains("\"" + s.Call("RankingControl", "GetMyWorldRankingNum", list) + "\"", mine);
        }
    }

    [Fact]
    public void TheRankingTellsATimeOutWithTheServerDownAndNoDataForAnEmptyList()
    {
        // Port 1 is not reachable. The finally block restores the fixture's URL for the tests that
        // follow.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1");
        try
        {
            using (GameSession s = new GameSession().ToMenu())
            {
                // Nine seconds of simulated time pass before the request gives up with a time-out
                // hint.
                s.Do("click Page3ShowPage/ButtonRanking", "wait 9");
                Assert.Contains("The request timed out.", s.Show("Page3ShowPage/PageWindowsHint"));
                // Forcing isGetXmlOver with no list received makes the ranking report that there
                // is no data.
                s.Set("RankingAttributeConfig", "isGetXmlOver", true);
                s.Do("click PageRankingView/Header/CloseButton", "click Page3ShowPage/ButtonRanking", "wait 3");
                Assert.Contains("No ranking data yet.", s.Show("Page3ShowPage/PageWindowsHint"));
            }
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url); }
    }

    [Fact]
    public void TheNetworkCheckTakesTheServersDateAndTimeNowRunsOnFromIt()
    {
        bool? reached = null;
        // NetService is called directly, in the test's own load context, and reports through the
        // callback. The test then checks that TimeNow starts within 3 s of the local clock and
        // runs on by about the one second slept.
        NetService.IsNetReachable(ok => reached = ok);
        Until(() => reached != null);
        Assert.True(reached);
        DateTime first = NetService.TimeNow;
        Assert.InRange((first - DateTime.Now).TotalSeconds, -3, 3);
        Thread.Sleep(1000);
        Assert.InRange((NetService.TimeNow - first).TotalMilliseconds, 900, 2000);

        // Out of reach, the check answers false and no time is held.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
        // With the proxy pointing at an unreachable port, the check answers false and TimeNow is
        // DateTime.MinValue. The finally block points the proxy back at the fixture's server.
        try
        {
            reached = null;
            NetService.IsNetReachable(ok => reached = ok);
            Until(() => reached != null);
            Assert.False(reached);
            Assert.Equal(DateTime.MinValue, NetService.TimeNow);
        }
        finally { WebRequest.DefaultWebProxy = new WebProxy(server.Url); }
    }
}
