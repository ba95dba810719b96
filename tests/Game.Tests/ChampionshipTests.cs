// The championship: its window, rename, competition select, the
// bikes it needs, the entry fee, the start of each race and the results; then the rules they rest
// on. The network check goes to the game server stand-in (OnlineTests' fixture), through
// WebRequest.DefaultWebProxy, set again for each test (the offline case points it at a closed port).
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

public class ChampionshipTests : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// Kept for the restart test, which passes the server address to a separate game process as its
    /// http_proxy rather than through DefaultWebProxy.
    /// </summary>
    readonly string url;

    public ChampionshipTests(GameServerFixture server)
    {
        url = server.Url;
        // DefaultWebProxy is static and shared by every test in the process. The offline case and
        // ServerTime replace it, so without this reset in each constructor a later test would
        // inherit their proxy.
        WebRequest.DefaultWebProxy = new WebProxy(server.Url);
    }

    // A new player at the menu (newbie pack taken) with the championship window open.
    static GameSession Open()
    {
        GameSession s = new GameSession().ToMenu();
        s.Do("click Page3ShowPage/ButtonChampionship");
        return s;
    }

    // Open, named, with the first bikes bought, on the competition select once the network check
    // answered (online).
    static GameSession Select(int bikes = 2, bool online = true)
    {
        GameSession s = Open();
        // With a name already saved, BtnCompetition skips the rename window and goes straight to
        // the competition select. The rename test, which saves no name, shows the other path.
        s.Call("PlayerGameStatusSys", "SetString", "PersonName", "Racer_1");
        dynamic motos = s.Get("GameConfig", "Motos");
        // Unlocking bikes directly in the config skips the second-bike judgment. With bikes = 1
        // the PK petition still asks to buy the second bike, as the judgment test relies on.
        for (int i = 0; i < bikes; i++)
            motos[i].Unlocked = true;
        s.Do("click Win6ScenesSelect/BtnCompetition");
        // Polls isNetOK at most 200 times, 50 ms apart, so about ten seconds. When offline it does
        // not wait at all. If the check never answers, the loop just ends and the assertions that
        // follow do the failing.
        for (int i = 0; online && i < 200 && !(bool)s.Get("CompetitionSelect", "isNetOK"); i++)
            Thread.Sleep(50);
        return s;
    }

    // Sets the network time NetService answers (as a check would) to now.
    static void Clock(GameSession s, DateTime now)
    {
        // The answered time, the tick count taken with it and the flag that a check has answered
        // are set together, so TimeNow reads as this clock from here on.
        s.Set("NetService", "hasRequested", true);
        s.Set("NetService", "lastNetTime", now);
        s.Set("NetService", "lastTicksValue", (long)Environment.TickCount);
    }

    /// <summary>
    /// Reads the game's current network time, whether it came from Clock or from a real check.
    /// </summary>
    static DateTime Now(GameSession s) { return (DateTime)s.Get("NetService", "TimeNow"); }

    static void Save(GameSession s, string key, object value)
    {
        // PlayerGameStatusSys is found through the game's assembly, reached from the type of
        // GameConfig.Motos. Its generic Set is closed over the value's runtime type, so lists and
        // DateTime values are saved as their own type.
        Type sys = s.Get("GameConfig", "Motos").GetType().Assembly.GetType("PlayerGameStatusSys");
        sys.GetMethod("Set").MakeGenericMethod(value.GetType()).Invoke(null, new[] { key, value });
    }

    static DateTime SavedTime(GameSession s, string key)
    {
        Type sys = s.Get("GameConfig", "Motos").GetType().Assembly.GetType("PlayerGameStatusSys");
        // Reads a saved DateTime back through the generic Get; DateTime.MinValue is the default
        // passed for an absent key.
        return (DateTime)sys.GetMethod("Get").MakeGenericMethod(typeof(DateTime)).Invoke(null, new object[] { key, DateTime.MinValue });
    }

    // A saved people race of the given currency that began 13 hours ago and was last refreshed as it
    // ended, the player at place (0-based).
    static void ExpiredRace(GameSession s, string currency, int place)
    {
        // The 20-player board comes from the game's own factory; the currency name picks the
        // GameComeType value.
        IList list = (IList)s.Call("RankingControl", "CreatePeopleRaceRanking", 20, s.EnumValue("GameComeType", currency));
        int rank = 0;
        // Each entry scores 1000 × (20 − slot). The player takes slot place, and the other
        // nineteen fill the remaining slots in list order, skipping it. For place 1: rank 0 < 1
        // gives the first other player slot 0 (20000). After that rank is no longer below place,
        // so ++rank gives 2, 3 and so on. The player gets 19000 and the others get 20000 and then
        // 18000 down to 1000.
        foreach (dynamic p in list)
            p.Score = 1000 * (20 - (p.IsMyself ? place : rank < place ? rank++ : ++rank));
        ((dynamic)list).Sort();
        string start = currency == "Gold" ? "CompetitionGoldStartTime" : "CompetitionJewelStartTime";
        // A start 13 hours back is past the race's twelve hours, so the race counts as over when
        // the entry window checks it.
        Save(s, start, Now(s).AddHours(-13));
        Save(s, "PeopleRaceRankingTime" + currency, Now(s).AddHours(-1));
        // Ranking keys are built from the currency name, e.g. PeopleRaceRankingGold and
        // PeopleRaceRankingTimeEmerald. The start-time key instead uses Jewel for the Emerald
        // race.
        Save(s, "PeopleRaceRanking" + currency, list);
    }

    /// <summary>
    /// Score is read again on every call. The PK test shows it changes as soon as PKStartTime
    /// moves, with no game step in between.
    /// </summary>
    static float PKScore(object pk) { return (float)pk.GetType().GetProperty("Score").GetValue(pk); }

    // Ends the PK opponent's life: it started long ago.
    static void EndLife(object pk)
    {
        // A start time of -1000 lies far in the past, so the next frame treats the life as over.
        // Callers wait a frame and then see Dead or a finished race.
        pk.GetType().GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pk, -1000f);
    }

    // Pays the entry of a race from the competition select and starts it on the first scene.
    static void Enter(GameSession s, string petition, string panel)
    {
        s.Set("UnityEngine.Random", "seed", 1); // the same traffic in every run
        // The order matters. The petition opens its panel, the gold entry is paid and leads back
        // to the scene select, and scene 0 starts the race.
        s.Do("click Win3CompetitionSelect/" + petition, "click " + panel + "/GoldCome/BtnGoldCome", "click Win6ScenesSelect/Scene0");
        // Only the people race has the RandomPlayer loading step before its waiting board; the PK
        // race starts directly.
        if (panel == "WholePeople")
            Board(s);
    }

    // The people race's loading check (RandomPlayer) waits for the network and then a few seconds.
    static void Board(GameSession s)
    {
        // Each round sleeps 50 ms of real time, for the network, and lets half a second of game
        // time pass, for the game's own wait. After 100 rounds it ends without failing even if the
        // board never appeared.
        for (int i = 0; i < 100 && !s.Show("GameChampionship").Contains("TimeWaitRank"); i++)
        {
            Thread.Sleep(50);
            s.Do("wait 0.5");
        }
    }

    [Fact]
    public void WindowOpensOnScenesSelectShowsOneWindowAtATimeAndClosesOnBack()
    {
        using (GameSession s = Open())
        {
            string w = s.Show("GameChampionship");
            Assert.Contains("Win6ScenesSelect", w);
            Assert.Contains("PanelLong", w);
            // Opening the window selects the endless category first.
            Assert.Equal(s.EnumValue("RaceCategory", "Endless"), s.Get("Config", "competitionType"));
            // With no saved name, Competition opens the rename window, which uses the short panel
            // instead of the long one.
            s.Do("click Win6ScenesSelect/BtnCompetition");
            w = s.Show("GameChampionship");
            Assert.Contains("Win2Rename", w);
            Assert.Contains("PanelShort", w);
            Assert.DoesNotContain("Win6ScenesSelect", w);
            // Escape closes the whole championship, not only the rename window.
            s.Do("key Escape");
            Assert.DoesNotContain("GameChampionship", s.Show("Page3ShowPage"));
        }
    }

    [Fact]
    public void RenameSavesAValidNameAndIconElseShowsTheTip()
    {
        using (GameSession s = Open())
        {
            s.Do("click Win6ScenesSelect/BtnCompetition");
            // Reads the current icon number from its one-digit name. A click steps it by one and
            // wraps after 9, e.g. ico9 becomes ico0.
            int ico = int.Parse(System.Text.RegularExpressions.Regex.Match(s.Show("Win2Rename/Ico"), @"ico(\d)").Groups[1].Value);
            s.Do("click Win2Rename/Ico");
            Assert.Contains("ico" + (ico + 1) % 10, s.Show("Win2Rename/Ico"));
            // Two invalid names and one of 13 characters, one over the twelve allowed, which gets
            // the "too long" tip instead. After each try the rejected text is gone from the
            // window.
            foreach (string bad in new[] { "xdamnx", "ab!!", "ThirteenChars" })
            {
                s.Do("type Win2Rename/InputName " + bad, "click Win2Rename/BtnOk");
                Assert.Contains(bad.Length > 12 ? "too long" : "Invalid name", s.Show("PageWindowsHint"));
                Assert.DoesNotContain(bad, s.Show("Win2Rename"));
            }
            // Failed tries save nothing; the null default comes back for the name.
            Assert.Null(s.Call("PlayerGameStatusSys", "GetString", "PersonName", null));
            s.Do("type Win2Rename/InputName Racer_1", "click Win2Rename/BtnOk");
            Assert.Equal("Racer_1", s.Call("PlayerGameStatusSys", "GetString", "PersonName", null));
            // The icon chosen before the name is saved along with it.
            Assert.Equal((ico + 1) % 10, s.Saved("PersonIndex"));
            Assert.Contains("Win3CompetitionSelect", s.Show("GameChampionship"));
        }
    }

    [Fact]
    public void CompetitionSelectGoesOnOnlineAndShowsTheNetworkTipOffline()
    {
        using (GameSession s = Select())
        {
            // Petition1 is the people race (WholePeople category), and Petition2 is the elite PK.
            s.Do("click Petition1");
            Assert.Equal(s.EnumValue("RaceCategory", "WholePeople"), s.Get("Config", "competitionType"));
            Assert.Contains("WholePeople", s.Show("Win5GameCome"));
        }
        // Nothing is expected to listen on loopback port 1, so the network check fails. Select is
        // told not to wait for it.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
        using (GameSession s = Select(2, false))
        {
            s.Do("click Petition2");
            Assert.Contains("No network", s.Show("PageWindowsHint"));
            Assert.Contains("Win3CompetitionSelect", s.Show("GameChampionship"));
        }
    }

    [Fact]
    public void ExpiredPeopleRacesPayTheirTopThreeWhatTheHintShows()
    {
        using (GameSession s = Select())
        {
            // The player is first in the gold race and second in the emerald race. The hint pays
            // them one after another, gold first.
            ExpiredRace(s, "Gold", 0);
            ExpiredRace(s, "Emerald", 1);
            int gold = s.Saved("Gold"), emerald = s.Saved("Emerald");
            s.Do("click Petition1");
            Assert.Contains("SpriteG0", s.Show("Win9SuccessHint"));
            // First place in gold pays 30000 and shows SpriteG0.
            Assert.Equal(gold + 30000, s.Saved("Gold"));
            s.Do("click Win9SuccessHint/BtnAward");
            // Second place in emerald shows Sprite1 and pays 20.
            Assert.Contains("Sprite1", s.Show("Win9SuccessHint"));
            Assert.Equal(emerald + 20, s.Saved("Emerald"));
            s.Do("click Win9SuccessHint/BtnAward");
            // After both hints the entry window opens, and neither prize is paid a second time.
            Assert.Contains("Win5GameCome", s.Show("GameChampionship"));
            Assert.Equal(gold + 30000, s.Saved("Gold"));
            Assert.Equal(emerald + 20, s.Saved("Emerald"));
        }
        using (GameSession s = Select())
        {
            // Fourth in gold wins nothing, so the first hint shown is already the emerald prize.
            ExpiredRace(s, "Gold", 3);
            ExpiredRace(s, "Emerald", 1);
            int gold = s.Saved("Gold"), emerald = s.Saved("Emerald");
            s.Do("click Petition1");
            Assert.Contains("Sprite1", s.Show("Win9SuccessHint"));
            Assert.Equal(gold, s.Saved("Gold"));
            Assert.Equal(emerald + 20, s.Saved("Emerald"));
        }
    }

    [Fact]
    public void MyRankingTabAfterOpenRaceShowsThePlaceOfTheSavedScore()
    {
        using (GameSession s = Select())
        {
            // 500 is the saved total that the My Ranking tab places on the world board.
            s.Call("PlayerGameStatusSys", "SetInt", "TotalRankingScore", 500);
            s.Do("click Petition1", "click GameChampionship/PanelLong/btnClose", "click Page3ShowPage/ButtonRanking");
            // Waits, in real and game time, until the ranking page has loaded its scroll view.
            for (int i = 0; i < 100 && !s.Show("PageRankingView").Contains("ScrollView"); i++)
            {
                Thread.Sleep(50);
                s.Do("wait 0.5");
            }
            Assert.DoesNotContain("Error", s.Do("click PageRankingView/Body/Tab2"));
            float top = ((dynamic)s.Call("RankingAttributeConfig", "GetInstance")).GetWorldRankingData()[0].Score;
            string mine = s.Show("PageRankingView/Body/ScrollView/UIGrid/Item24");
            // The expected place is 35248 minus the truncated 35248 / top × 500 × 10. For example,
            // a top score of 352480 gives 0.1 × 500 × 10 = 500, so place 34748.
            Assert.Contains("NumberLabel \"" + (35248 - (int)(35248 / top * 500 * 10)) + "\"", mine);
            Assert.Contains("Racer_1", mine);
        }
    }

    [Fact]
    public void ARenameAndAPaidPKEntrySurviveQuitAndRestart()
    {
        // The game runs as its own process with its own save folder and the server as http_proxy,
        // driven by commands on standard input and answering on standard output.
        string save = Directory.CreateTempSubdirectory("save").FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"")
            { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PERSISTENT_DATA_PATH"] = save;
        start.Environment["http_proxy"] = url;
        using (Process game = Process.Start(start))
        {
            // Starts the game, takes the newbie pack, waits three seconds, opens the championship
            // and saves the name before any network check is needed.
            game.StandardInput.WriteLine("click Page1HomePage/ButtonStart\nclick Page2NewbiePacks/NewbiePacks/Accepted\nwait 3\n" +
                "click Page3ShowPage/ButtonChampionship\nclick Win6ScenesSelect/BtnCompetition\ntype Win2Rename/InputName Racer_1\nclick Win2Rename/BtnOk");
            // Once the network check answered, Elite PK buys the second bike and opens the entry.
            string line = "";
            // Each round retries the PK petition and the bike purchase, then asks to show
            // Win5GameCome. The loop ends once a reply line ends with /Win5GameCome, or after 100
            // rounds.
            for (int i = 0; i < 100 && !line.EndsWith("/Win5GameCome"); i++)
            {
                Thread.Sleep(50);
                game.StandardInput.WriteLine("wait 0.1\nclick Petition2\nclick Win4MototJudgment/BtnYes\nshow Win5GameCome");
                // Skips output lines until the reply to the show command, so each round reads only
                // its own answer.
                while (!(line = game.StandardOutput.ReadLine()).Contains("Win5GameCome")) { }
            }
            // Pays the gold PK entry and quits. Reading the output to the end before WaitForExit
            // keeps the redirected stream from filling up and stalling the process.
            game.StandardInput.WriteLine("click ElitePK/GoldCome/BtnGoldCome\nquit");
            game.StandardOutput.ReadToEnd();
            game.WaitForExit();
        }
        // A new session on the same folder must read back the saved name and the PK gold entry
        // flag.
        using (GameSession s = new GameSession(save))
        {
            Assert.Equal("Racer_1", s.Call("PlayerGameStatusSys", "GetString", "PersonName", null));
            Assert.Equal(true, s.Call("PlayerGameStatusSys", "GetBool", "IsJoinPkGold", false));
        }
    }

    [Fact]
    public void MotoJudgmentBuysTheSecondBikeWithGoldOrAPurchase()
    {
        using (GameSession s = Select(1))
        {
            // With one bike, the PK petition asks to buy the second. Gold starts at 18000 here,
            // and Yes takes 3000.
            s.Do("click Petition2", "wait 0.1");
            Assert.Contains("Win4MototJudgment", s.Show("GameChampionship"));
            s.Do("click Win4MototJudgment/BtnYes", "wait 0.1");
            Assert.Equal(18000 - 3000, s.Saved("Gold"));
            Assert.Contains("Win5GameCome", s.Show("GameChampionship"));
        }
        using (GameSession s = Select(1))
        {
            dynamic motos = s.Get("GameConfig", "Motos");
            // With 1000 gold the bike can't be paid in gold, so Yes leaves the judgment open and
            // the bike locked.
            s.Call("PlayerGameStatusSys", "SetInt", "Gold", 1000);
            s.Do("click Petition2", "wait 0.1", "click Win4MototJudgment/BtnYes", "wait 0.1");
            Assert.Contains("Win4MototJudgment", s.Show("GameChampionship"));
            Assert.False((bool)motos[1].Unlocked);
            // Once Billing reports the purchase as paid, the next Yes unlocks the bike and opens
            // the entry.
            s.Set("Billing", "Paid", true);
            s.Do("click Win4MototJudgment/BtnYes", "wait 0.5");
            Assert.True((bool)motos[1].Unlocked);
            Assert.Contains("Win5GameCome", s.Show("GameChampionship"));
        }
    }

    [Fact]
    public void EntryFeeIsTakenOnceAndThePeopleRaceIsCreated()
    {
        using (GameSession s = Select())
        {
            // Five emeralds are too few, so nothing is taken and the entry window stays.
            s.Call("PlayerGameStatusSys", "SetInt", "Emerald", 5);
            s.Do("click Petition2", "click ElitePK/JewelCome/BtnJewelCome");
            Assert.Equal(5, s.Saved("Emerald"));
            Assert.Contains("Win5GameCome", s.Show("GameChampionship"));
            // With 12 emeralds the fee of 10 is taken once, leaving 2, and the scene select opens.
            s.Call("PlayerGameStatusSys", "SetInt", "Emerald", 12);
            s.Do("click ElitePK/JewelCome/BtnJewelCome");
            Assert.Equal(2, s.Saved("Emerald"));
            Assert.Contains("Win6ScenesSelect", s.Show("GameChampionship"));
            // On returning, the jewel entry is shown as 已报名, and clicking it costs nothing.
            s.Do("click Win6ScenesSelect/BtnCompetition", "click Petition2");
            Assert.Contains("已报名", s.Show("ElitePK/JewelCome"));
            s.Do("click ElitePK/JewelCome/BtnJewelCome");
            Assert.Equal(2, s.Saved("Emerald"));

            // The gold people race takes 3000 and creates a 20-player board for gold.
            s.Do("click Win6ScenesSelect/BtnCompetition", "click Petition1", "click WholePeople/GoldCome/BtnGoldCome");
            Assert.Equal(18000 - 3000, s.Saved("Gold"));
            IList ranking = (IList)s.Call("RankingControl", "GetPeopleRaceRanking", s.EnumValue("GameComeType", "Gold"));
            Assert.Equal(20, ranking.Count);
            // Reopened, the gold entry shows 已参赛, and a second click takes no further fee.
            s.Do("click Win6ScenesSelect/BtnCompetition", "click Petition1");
            Assert.Contains("已参赛", s.Show("WholePeople/GoldCome"));
            s.Do("click WholePeople/GoldCome/BtnGoldCome");
            Assert.Equal(18000 - 3000, s.Saved("Gold"));
        }
    }

    [Fact]
    public void EachRaceStartsItsOwnWay()
    {
        using (GameSession s = Open())
        {
            // Scene 1 does not start from here. Scene 0 starts a plain run with no competition or
            // common-mode info and closes the championship.
            s.Do("click Win6ScenesSelect/Scene1");
            Assert.Contains("Win6ScenesSelect", s.Show("GameChampionship"));
            s.Do("click Win6ScenesSelect/Scene0", "wait 1");
            string page = s.Show("Page17MainPage/MainInfo");
            Assert.DoesNotContain("CompetitionInfo", page);
            Assert.DoesNotContain("CommonMode", page);
            Assert.DoesNotContain("GameChampionship", s.Show());
        }
        using (GameSession s = Select())
        {
            // The PK race creates the opponent, counts one PK race and shows the opponent's name
            // in the race info.
            Enter(s, "Petition2", "ElitePK");
            s.Do("wait 1");
            object pk = s.Get("RankingControl", "PKPlayer");
            Assert.NotNull(pk);
            Assert.Equal(1, s.Saved("PKRaceCount"));
            Assert.Contains(((dynamic)pk).Name, s.Show("Page17MainPage/MainInfo/CompetitionInfo"));
            // Once the opponent's life is over, the race info shows it as Dead.
            EndLife(pk);
            s.Do("wait 0.1");
            Assert.Contains("Dead", s.Show("Page17MainPage/MainInfo/CompetitionInfo"));
        }
        using (GameSession s = Select())
        {
            // The people race goes through RandomPlayer, then the 20-row waiting board with the
            // player on it, then a race with competition info.
            s.Do("click Petition1", "click WholePeople/GoldCome/BtnGoldCome", "click Win6ScenesSelect/Scene0");
            Assert.Contains("RandomPlayer", s.Show("GameChampionship"));
            Board(s);
            string board = s.Show("TimeWaitRank");
            Assert.Contains("ItemRank19", board);
            Assert.Contains("Racer_1", board);
            s.Do("click TimeWaitRank/BtnStart", "wait 1");
            Assert.Contains("CompetitionInfo", s.Show("Page17MainPage/MainInfo"));
            Assert.DoesNotContain("GameChampionship", s.Show());
        }
    }

    [Fact]
    public void ResultsSaveMeForGoldThenShowTheRaceResultAndAddTheScoreOnce()
    {
        using (GameSession s = Select())
        {
            // In the PK race the first crash offers the save-me window. Accepting costs 1000 gold
            // and resumes the race.
            Enter(s, "Petition2", "ElitePK");
            int gold = s.Saved("Gold");
            s.Do("wait 5");
            s.Call("GameControl", "Accident");
            s.Do("wait 3");
            Assert.Contains("CompSaveMe", s.Show("ChampionshipGameOver"));
            s.Do("click CompSaveMe/hintInfo/btnSaveMe", "wait 5");
            Assert.Equal(gold - 1000, s.Saved("Gold"));
            Assert.Contains("Page17MainPage", s.Show());
            // With the opponent dead, the next crash ends the race as won.
            EndLife(s.Get("RankingControl", "PKPlayer"));
            s.Do("wait 1");
            s.Call("GameControl", "Accident");
            s.Do("wait 3");
            int score = (int)((dynamic)s.Get("RankingControl", "Myself")).Score;
            Assert.True(score > 0);
            // Expected gold is taken before skipping: saved gold plus this run's GoldByPlaying,
            // which skipping adds along with the 15000 prize.
            gold = s.Saved("Gold") + (int)s.Get("Config", "GoldByPlaying");
            s.Do("click CompSaveMe/btnSkip");
            string over = s.Show("ChampionshipGameOver/GameOver");
            Assert.Contains("CompSuccess", over);
            Assert.DoesNotContain("Gameover", over);
            Assert.Equal(gold + 15000, s.Saved("Gold"));
            Assert.Equal(score, s.Saved("TotalRankingScore"));
            // Playing again returns to the scene select inside the championship.
            s.Do("click CompSuccess/BtnAgain", "wait 0.1");
            Assert.Contains("Win6ScenesSelect", s.Show("Page3ShowPage/GameChampionship"));
        }
        using (GameSession s = Select())
        {
            // The people race ends on the waiting result (CompWait) instead of a win. Its score is
            // saved as the total, and closing leaves the championship.
            Enter(s, "Petition1", "WholePeople");
            s.Do("click TimeWaitRank/BtnStart", "wait 5");
            s.Call("GameControl", "Accident");
            s.Do("wait 3");
            int score = (int)(float)s.Get("Config", "currentPlayScore");
            s.Do("click CompSaveMe/btnSkip");
            string over = s.Show("ChampionshipGameOver/GameOver");
            Assert.Contains("CompWait", over);
            Assert.DoesNotContain("Gameover", over);
            Assert.Equal(score, s.Saved("TotalRankingScore"));
            s.Do("click GameOver/PanelLong/btnClose");
            Assert.DoesNotContain("GameChampionship", s.Show("Page3ShowPage"));
        }
        using (GameSession s = Open())
        {
            // Two plain runs from the same seed. Each run's score is added to the total, and each
            // shows the plain game-over screen with no competition part.
            int total = 0;
            s.Set("UnityEngine.Random", "seed", 1);
            for (int run = 0; run < 2; run++)
            {
                s.Do(run == 0 ? "click Win6ScenesSelect/Scene0" : "click Gameover/BtnAgain", "wait 5");
                s.Call("GameControl", "Accident");
                s.Do("wait 3");
                total += (int)(float)s.Get("Config", "currentPlayScore");
                s.Do("click CompSaveMe/btnSkip");
                string over = s.Show("ChampionshipGameOver/GameOver");
                Assert.Contains("Gameover", over);
                Assert.DoesNotContain("Comp", over);
            }
            Assert.Equal(total, s.Saved("TotalRankingScore"));
        }
    }

    [Fact]
    public void PeopleRaceLastsTwelveHoursFromTheHourItStarted()
    {
        using (GameSession s = Open())
        {
            DateTime start = new DateTime(2026, 3, 1, 10, 0, 0);
            s.Set("Config", "competitionType", 1);
            // Three clock points after a race begins on the hour: 37 minutes, 11 h 59 and 12 h 01.
            foreach (int minutes in new[] { 37, 12 * 60 - 1, 12 * 60 + 1 })
            {
                Clock(s, start.AddMinutes(minutes));
                s.Call("GameChampionship", "showWindows", "Win5GameCome", true);
                // At 37 minutes nothing has been paid yet, so the fee shows. At 11 h 59 the entry
                // made at 37 minutes still holds. At 12 h 01 a new race has begun, so the fee
                // shows again.
                Assert.Contains(minutes < 12 * 60 && minutes > 37 ? "已参赛" : "×3000", s.Show("WholePeople/GoldCome"));
                s.Do("click WholePeople/GoldCome/BtnGoldCome");
                // The start saved is the race's hour in 12-hour steps. With minutes 37 and 719,
                // minutes / 60 / 12 is 0, so the start stays on the hour. With 721 it is 1, giving
                // twelve hours later.
                Assert.Equal(start.AddHours(minutes / 60 / 12 * 12), SavedTime(s, "CompetitionGoldStartTime"));
            }
            // Only two fees are taken, at 37 minutes and at 12 h 01; the click at 11 h 59 is free.
            Assert.Equal(18000 - 2 * 3000, s.Saved("Gold"));
        }
    }

    [Fact]
    public void AnOpenRaceBoardMadeInTheFirstMinutesOfTheHourMovesOnLater()
    {
        using (GameSession s = Open())
        {
            DateTime made = new DateTime(2026, 3, 1, 10, 0, 30);
            s.Set("Config", "competitionType", 1);
            Clock(s, made);
            s.Call("GameChampionship", "showWindows", "Win5GameCome", true);
            s.Do("click WholePeople/GoldCome/BtnGoldCome");
            // Two hours later the board made thirty seconds into the hour is read again, and its
            // leader must have scored by then.
            Clock(s, made.AddHours(2));
            IList list = (IList)s.Call("RankingControl", "GetPeopleRaceRanking", s.EnumValue("GameComeType", "Gold"));
            Assert.True(((dynamic)list[0]).Score > 0f);
        }
    }

    // A proxy whose every answer carries the given server time, which the network check takes.
    static TcpListener ServerTime(DateTime now)
    {
        // Port 0 lets the system pick a free port, which is read back for the proxy address.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The Date header is written in UTC in the RFC 1123 form ("R"), the form HTTP uses.
        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + now.ToUniversalTime().ToString("R")
            + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        // The background thread reads each request once and sends the fixed reply. Once the
        // listener is stopped, the blocked accept throws SocketException and the thread ends;
        // IsBackground keeps it from holding the process open.
        new Thread(() =>
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        client.GetStream().Read(new byte[4096], 0, 4096);
                        client.GetStream().Write(answer, 0, answer.Length);
                    }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
        // Every web request the game makes now reaches this listener, so each check reads the
        // given time.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        return listener;
    }

    // Points ridden before the board's first refresh (the race's first two minutes) are what the
    // waiting board, the next start's board and a restart show for the player.
    [Fact]
    public void AnOpenRaceRiddenInTheFirstMinutesOfTheHourKeepsItsPoints()
    {
        DateTime made = new DateTime(2026, 3, 1, 10, 0, 30);
        string save;
        int score;
        // The network time is thirty seconds into the hour for the whole session.
        using (ServerTime(made))
        using (GameSession s = Select())
        {
            Enter(s, "Petition1", "WholePeople");
            s.Do("click TimeWaitRank/BtnStart", "wait 5");
            s.Call("GameControl", "Accident");
            s.Do("wait 3");
            score = (int)(float)s.Get("Config", "currentPlayScore");
            s.Do("click CompSaveMe/btnSkip");
            Assert.NotEqual(0, score);
            // The waiting board shows the ridden score both in its info line and in the player's
            // row.
            Assert.Contains("\"" + score + "\"", s.Show("CompWait/LbInfoShow/LbJuli"));
            Assert.Matches("LbName \"Racer_1\"\\s+LbScore \"" + score + "\"", s.Show("CompWait"));
            // Leaving and entering the race again must show the same score on the new waiting
            // board.
            s.Do("click GameOver/PanelLong/btnClose", "click Page3ShowPage/ButtonChampionship", "click Win6ScenesSelect/BtnCompetition");
            Enter(s, "Petition1", "WholePeople");
            Assert.Matches("LbName \"Racer_1\"\\s+LbScore \"" + score + "\"", s.Show("TimeWaitRank"));
            save = s.SaveDir;
        }
        // After a restart on the same save, one minute into the race, the board is rebuilt, and
        // Myself must carry the saved score.
        using (GameSession s = new GameSession(save))
        {
            Clock(s, made.AddMinutes(1));
            s.Set("Config", "competitionType", 1);
            s.Call("RankingControl", "GetPeopleRaceRanking", s.EnumValue("GameComeType", "Gold"));
            Assert.Equal(score, (int)((dynamic)s.Get("RankingControl", "Myself")).Score);
        }
    }

    // A fourth place wins nothing and keeps no prize of another race from being paid.
    [Fact]
    public void AFourthPlaceWinsNothingAndKeepsAnotherRacesPrize()
    {
        using (GameSession s = Select())
        {
            // A fourth place pays nothing and goes straight to the entry window.
            ExpiredRace(s, "Gold", 3);
            int gold = s.Saved("Gold");
            s.Do("click Petition1");
            Assert.Equal(gold, s.Saved("Gold"));
            Assert.Contains("Win5GameCome", s.Show("GameChampionship"));
            // An emerald third place saved afterwards is still paid on the next visit: the hint
            // shows Sprite2, and the emerald total reads 10.
            ExpiredRace(s, "Emerald", 2);
            s.Do("key Escape", "click Page3ShowPage/ButtonChampionship", "click Win6ScenesSelect/BtnCompetition", "click Petition1");
            Assert.Contains("Sprite2", s.Show("Win9SuccessHint"));
            Assert.Equal(10, s.Saved("Emerald"));
        }
    }

    [Fact]
    public void PKOpponentScoresWithTimeUntilItsLifeEnds()
    {
        using (GameSession s = Open())
        {
            DateTime now = new DateTime(2026, 3, 1, 10, 0, 0);
            Clock(s, now);
            // Created at the clock's time, the opponent has scored nothing yet.
            s.Call("RankingControl", "CreatePKPlayer");
            object pk = s.Get("RankingControl", "PKPlayer");
            Assert.Equal(0f, PKScore(pk));
            s.Set("RankingControl", "PKStartTime", now.AddSeconds(-10));
            float score = PKScore(pk);
            // Ten seconds after its start, the score lies within 1500 ± 210.
            Assert.InRange(score, 1290f, 1710f);
            s.Set("RankingControl", "PKStartTime", now.AddSeconds(-20));
            Assert.True(PKScore(pk) > score);
            // After 121 seconds of game time the opponent has stopped playing, and moving its
            // start further back no longer changes its score.
            s.Do("wait 121");
            score = PKScore(pk);
            Assert.False((bool)((dynamic)pk).isPlaying);
            s.Set("RankingControl", "PKStartTime", now.AddSeconds(-100));
            Assert.Equal(score, PKScore(pk));
        }
    }

    [Fact]
    public void PeopleRankingIsSortedHighestFirstWithThePlayerMarked()
    {
        using (GameSession s = Open())
        {
            DateTime start = new DateTime(2026, 3, 1, 10, 0, 0);
            s.Call("PlayerGameStatusSys", "SetString", "PersonName", "Racer_1");
            // The gold race starts on the hour, and its board is created thirty minutes in.
            Save(s, "CompetitionGoldStartTime", start);
            object gold = s.EnumValue("GameComeType", "Gold");
            Clock(s, start.AddMinutes(30));
            s.Call("RankingControl", "CreatePeopleRaceRanking", 20, gold);
            // At 31 and at 150 minutes the board has 20 entries, highest first, with exactly one
            // player entry, which is named and still at 0, and a leader above 0.
            foreach (int minutes in new[] { 31, 150 })
            {
                Clock(s, start.AddMinutes(minutes));
                IList list = (IList)s.Call("RankingControl", "GetPeopleRaceRanking", gold);
                Assert.Equal(20, list.Count);
                int mine = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    dynamic p = list[i];
                    if (i > 0) Assert.True(p.Score <= ((dynamic)list[i - 1]).Score);
                    if (p.IsMyself) { mine++; Assert.Equal("Racer_1", p.Name); Assert.Equal(0f, p.Score); }
                }
                Assert.Equal(1, mine);
                Assert.True(((dynamic)list[0]).Score > 0f);
            }
            // A board created 90 minutes in starts its leader above 100000.
            Clock(s, start.AddMinutes(90));
            IList later = (IList)s.Call("RankingControl", "CreatePeopleRaceRanking", 20, gold);
            Assert.True(((dynamic)later[0]).Score > 100000f);
        }
    }
}
