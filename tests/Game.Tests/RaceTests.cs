// The race from Page6's start button to its result screens, through the start's scene and typed
// commands; then the rules they rest on. Lining the bike up with a car or a coin moves it sideways
// directly (the player's tilt, made exact).
using System;
using System.Linq;
using System.Reflection;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Path prefix of the game-over page, used where Shown and Show need the full path to a
    /// sub-panel such as again, failed, success, TestDrive or Achievement; the clicks on those
    /// panels use shorter paths.
    /// </summary>
    const string Over = "GlobalInit/UI/Page7GameOver/";

    // Title, newbie pack, menu, shop (first bike), first scene, mode page: ready to pick the race.
    static GameSession ToModes()
    {
        GameSession s = new GameSession().ToMenu();
        // Each string is a separate command run in order, with the buy button clicked twice; the
        // two waits advance game time so the scene grid and then the mode page are up before the
        // next step.
        s.Do("click Page3ShowPage/ButtonPlay", "click Page10BuyMoto/Bottom/BuyButton", "click Page10BuyMoto/Bottom/BuyButton",
            "wait 0.1", "click SelectScene/Grid/Scene1", "wait 0.5");
        return s;
    }

    // Mode page, pre-race page, Start; mode is the index in the first scene, test the short test mode.
    // No pickups come by themselves (they would change the ride), and the traffic is the same in
    // every run (a fixed seed).
    static GameSession Race(int mode = 0, bool test = false, GameSession s = null)
    {
        // A session passed in is reused as it stands, so a test can change GameConfig (a mode's
        // goal, the chosen bike) or finish an earlier race before this one starts.
        s = s ?? ToModes();
        s.Set("UnityEngine.Random", "seed", 1);
        s.Do("click Page5ModePage/Bottom/goonGame", "wait 0.1");
        // The mode index is written into GameConfig.Modes after the mode page's button and before
        // StartGame, so it is the one in effect when the race is built.
        M(s.Get("GameConfig", "Modes"), "CurrentIndex", mode);
        s.Set("Config", "isTestMode", test);
        // A spacing of 1000 keeps pickups away for the whole test; the pickup test later lowers it
        // to 0.5 to bring them back.
        s.Set("Config", "intervalProps", 1000f);
        s.Do("click Page6BeginGame/Bottom/StartGame");
        return s;
    }

    // A member (property or field) of a session object, set first when a value is given.
    static object M(object o, string name, object value = null)
    {
        // NonPublic is included so private members of the game's objects can be read and written
        // too.
        const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        PropertyInfo p = o.GetType().GetProperty(name, f);
        // A property wins over a field of the same name; a null value means read only, so null can
        // never be written through this helper, while false and 0 are boxed and do get written.
        if (p != null) { if (value != null) p.SetValue(o, value); return p.GetValue(o); }
        if (value != null) o.GetType().GetField(name, f).SetValue(o, value);
        // A name that is neither a property nor a field leaves GetField returning null, and the
        // call throws a NullReferenceException.
        return o.GetType().GetField(name, f).GetValue(o);
    }

    /// <summary>
    /// Calls the indexer (the property named Item) whose parameter count matches the arguments, so
    /// At(modes, 6) uses a one-argument indexer and Record's At(sceneMode, 0, mode) a two-argument
    /// one.
    /// </summary>
    static object At(object o, params object[] index)
    {
        return o.GetType().GetProperties().First(p => p.Name == "Item" && p.GetIndexParameters().Length == index.Length).GetValue(o, index);
    }

    /// <summary>
    /// The saved record of a mode in the first scene (scene index 0), holding the Score, Ranking
    /// and IsUnlocked members read by the tests.
    /// </summary>
    static object Record(GameSession s, int mode) { return At(s.Get("GameConfig", "SceneMode"), 0, mode); }
    static object Bike(GameSession s) { return s.Call("UnityEngine.GameObject", "FindGameObjectWithTag", "MotorAI"); }
    static object[] Tagged(GameSession s, string tag) { return ((Array)s.Call("UnityEngine.GameObject", "FindGameObjectsWithTag", tag)).Cast<object>().ToArray(); }
    /// <summary>
    /// Uses the GetComponent overload that takes a type name as a string.
    /// </summary>
    static object Car(object go) { return go.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(go, new object[] { "CarAI" }); }
    /// <summary>
    /// Reads one field of transform.position, where axis is the field name x, y or z.
    /// </summary>
    static float Pos(object go, string axis) { return (float)M(M(M(go, "transform"), "position"), axis); }
    /// <summary>
    /// Convert.ToSingle lets int and float members be compared as floats.
    /// </summary>
    static float Num(GameSession s, string member, string type = "Config") { return Convert.ToSingle(s.Get(type, member)); }
    static int Int(GameSession s, string member) { return (int)s.Get("Config", member); }
    static bool Flag(GameSession s, string member, string type = "Config") { return (bool)s.Get(type, member); }

    // Moves an object sideways (and along the road when z is given).
    static void Place(object go, float x, float? z = null)
    {
        object t = M(go, "transform"), p = M(t, "position");
        // The position read back is a separate vector value, so a new one is built from its
        // runtime type and written through the setter; y is always kept, and z is kept unless
        // given.
        M(t, "position", Activator.CreateInstance(p.GetType(), x, Pos(go, "y"), z ?? Pos(go, "z")));
    }

    // The nearest coin, or car still on the road, ahead of the bike, waiting for one to come.
    static object Ahead(GameSession s, string tag)
    {
        // Polls up to 40 times with half-second waits, about 20 seconds of game time, before
        // giving up.
        for (int i = 0; i < 40; i++)
        {
            // Only objects more than 2 units ahead count: with the bike at z 100, a car at z 101.5
            // is skipped and one at z 103 qualifies; a car also needs its CarAI enabled and isUsed
            // set.
            object o = Tagged(s, tag).Where(g => Pos(g, "z") > Pos(Bike(s), "z") + 2 && (tag != "car" || (bool)M(Car(g), "enabled") && (bool)M(Car(g), "isUsed")))
                .OrderBy(g => Pos(g, "z")).FirstOrDefault();
            if (o != null) return o;
            s.Do("wait 0.5");
        }
        throw new Exception("nothing tagged " + tag + " ahead");
    }

    static void CrashIntoACar(GameSession s)
    {
        object car = Ahead(s, "car");
        // Putting the bike in the car's x, 3 units behind it, makes the two meet within the
        // half-second wait, and the assert checks that this happened.
        Place(Bike(s), Pos(car, "x"), Pos(car, "z") - 3);
        s.Do("wait 0.5");
        Assert.True(Flag(s, "isCrash"));
    }

    static string Text(GameSession s, string path)
    {
        // Only the first line of Show's output is read, and the text between its first two double
        // quotes is returned; a first line holding "0/800" in quotes gives 0/800, and a line with
        // no quote gives null.
        string line = s.Show(path).Split('\n')[0];
        int a = line.IndexOf('"');
        return a < 0 ? null : line.Substring(a + 1, line.IndexOf('"', a + 1) - a - 1);
    }

    /// <summary>
    /// Show answers with a message starting "no active object" when the path is not active, so that
    /// prefix means hidden or absent.
    /// </summary>
    static bool Shown(GameSession s, string path) { return !s.Show(path).StartsWith("no active object"); }

    [Fact]
    public void StartSpawnsBikeAndRoadAndRidesAfterTheCountdown()
    {
        using (GameSession s = Race())
        {
            Assert.Contains("moto01(Clone)", s.Show());
            Assert.Contains("ROAD1_XueShan(Clone)", s.Show());
            // The countdown's "ready" object appears under MessageSys at once and is replaced by
            // "go" after 1.5 seconds.
            Assert.Contains("ready(Clone)", s.Show("GlobalInit/MessageSys"));
            s.Do("wait 1.5");
            Assert.Contains("go(Clone)", s.Show("GlobalInit/MessageSys"));
            Assert.DoesNotContain("ready(Clone)", s.Show("GlobalInit/MessageSys"));
            // 800 is the first mode's goal distance; before the bike starts the label reads zero
            // of it.
            Assert.Equal("0/800", Text(s, "Page17MainPage/MainInfo/CommonMode/PanelInfo/LabelValue"));
            s.Do("wait 1.5");
            Assert.True(Flag(s, "isMotoStarted"));
            // By 3 seconds in, the bike has started and the distance is a positive whole number,
            // with no leading zero.
            Assert.Matches("^[1-9][0-9]*/800$", Text(s, "PanelInfo/LabelValue"));
        }
    }

    [Fact]
    public void TouchAcceleratesReleaseBrakesAxisSteersAndThePageShowsIt()
    {
        using (GameSession s = Race())
        {
            // PropButton1 turns on the shield (see the prop test), so traffic cannot end the race
            // while speed and steering are checked.
            s.Do("wait 2.5", "click PropButton1");
            int cruise = int.Parse(Text(s, "SpeedandScore/LabelSpeed"));
            s.Do("hold touch", "wait 1");
            int fast = int.Parse(Text(s, "SpeedandScore/LabelSpeed"));
            Assert.True(fast > cruise);
            // After the touch is released, and with a short W press, the speed falls below the
            // held-touch peak within 2 seconds.
            s.Do("release touch", "hold W", "wait 0.5", "release W", "wait 1.5");
            Assert.True(int.Parse(Text(s, "SpeedandScore/LabelSpeed")) < fast);
            s.Do("axis Horizontal 0.5", "wait 0.3", "axis Horizontal 0");
            // Half the horizontal axis for 0.3 seconds is enough to take the bike's x past 0.5.
            Assert.True(Pos(Bike(s), "x") > 0.5f);
            Assert.True(int.Parse(Text(s, "SpeedandScore/LabelScore")) > 0);
            Assert.Contains("GUI \"KM\"", s.Show("Page17MainPage"));
            s.Do("click MainInfo/Switchover");
            // Switchover changes the control mode, which shows as a different sprite name on the
            // button.
            Assert.Contains("[btn_operation_h]", s.Show("MainInfo/Switchover"));
        }
    }

    [Fact]
    public void TrafficComesAheadTurnsIsFreedBehindAndCountsOvertakes()
    {
        GameSession s = ToModes();
        // Mode 6's goal is raised to 1000 so that no goal is reached during the test; the label
        // check below expects that 1000.
        M(At(s.Get("GameConfig", "Modes"), 6), "InitFinishCondation", 1000); // no goal reached by chance
        using (s = Race(6, false, s))
        {
            s.Do("wait 2.5");
            Place(Bike(s), 4);
            bool turned = false;
            for (int i = 0; i < 40 && !turned; i++)
            {
                // A car whose |x| is more than 0.2 away from an even number counts as turning: x
                // 3.0 gives 1.0 and counts, x 4.1 gives 0.1 and does not.
                turned = Tagged(s, "car").Any(g => Math.Abs(Pos(g, "x")) % 2 > 0.2f && Math.Abs(Pos(g, "x")) % 2 < 1.8f);
                s.Do("wait 0.5");
            }
            Assert.True(turned);
            // Pausing freezes the race (see the pause test), so the counts read below stay put.
            s.Do("wait 8", "click MainInfo/PauseButton", "wait 0.1");
            int over = Int(s, "currentPlayOverCar");
            Assert.True(over > 0);
            // The run's overtakes are added to the saved total, which starts at zero on a new
            // save, so the two are equal.
            Assert.Equal(over, s.Saved("OverCount"));
            Assert.Equal(over + "/1000", Text(s, "PanelInfo/LabelValue"));
            // At least one car has isUsed cleared, which is what freeing a car left behind looks
            // like here.
            Assert.Contains(Tagged(s, "car"), g => !(bool)M(Car(g), "isUsed"));
        }
    }

    [Fact]
    public void AnOvertakeCountsOncePerCarAndACloseOneIsPerfect()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 2.5", "click PropButton1");
            object car = Ahead(s, "car");
            int over = Int(s, "currentPlayOverCar");
            for (int i = 0; i < 2; i++)
            {
                // The bike is put 1 unit behind the car and 1.2 to its side, and 0.2 seconds later
                // it has passed; the second pass over the same car adds nothing to either count.
                Place(Bike(s), Pos(car, "x") + 1.2f, Pos(car, "z") - 1);
                s.Do("wait 0.2");
                Assert.Equal(over + 1, Int(s, "currentPlayOverCar"));
                Assert.Equal(1, Int(s, "currentProfectOverCar"));
            }
            car = Ahead(s, "car");
            // A 2-unit side gap still counts as an overtake but not as a perfect one, so the saved
            // perfect count stays 1.
            Place(Bike(s), Pos(car, "x") + 2, Pos(car, "z") - 1);
            s.Do("wait 0.2");
            Assert.Equal(over + 2, Int(s, "currentPlayOverCar"));
            Assert.Equal(1, s.Saved("PerfectOverCarCount"));
        }
    }

    [Fact]
    public void GoldModeCoinsWinWithTheTallyAndTheBikeBonus()
    {
        GameSession s = ToModes();
        // Bike index 3 is unlocked and chosen; its bonus shows as +10% on the result page.
        M(At(s.Get("GameConfig", "Motos"), 3), "Unlocked", true);
        M(s.Get("GameConfig", "Motos"), "CurrentIndex", 3);
        using (s = Race(4, true, s))
        {
            s.Do("wait 2.5");
            // Lining the bike up with the next coin's x lets it ride through that coin's line for
            // the next 6 seconds.
            Place(Bike(s), Pos(Ahead(s, "gold"), "x"));
            s.Do("wait 6");
            int played = Int(s, "GoldByPlaying");
            Assert.True(played >= 10);
            Assert.Equal(played, s.Saved("GoldByCollect"));
            // Winning mode 4 unlocks the record of mode 5.
            Assert.True((bool)M(Record(s, 5), "IsUnlocked"));
            s.Do("wait 5");
            int[] box = ((int[][])M(At(s.Get("GameConfig", "Modes"), 4), "GoldBox"))[Int(s, "currentCupType")];
            // The expected total is the tally plus 100, plus a tenth of that in whole numbers,
            // plus the cup's gold box: a tally of 12 gives 112 + 11 + the box's sum.
            int tally = int.Parse(Text(s, "lbInfoShow/goldCount")), sum = tally + 100 + (tally + 100) * 10 / 100 + box.Sum();
            Assert.Equal(sum.ToString(), Text(s, "success/hintBg/lbInfoShow/goldSum"));
            Assert.Equal("+10%", Text(s, "lbInfoShow/goldSkill"));
            // The save holds 18000 gold before the race, as the save-me test's 17000 after one
            // 1000-gold save also shows.
            Assert.Equal(18000 + sum, s.Saved("Gold"));
        }
    }

    [Fact]
    public void ABigCoinAddsFive()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 3.5", "click PropButton1", "wait 12");
            // Twelve seconds of riding lets at least one big coin appear.
            object coin = Tagged(s, "gold").First(g => (string)M(g, "name") == "biggold(Clone)");
            int collected = s.Saved("GoldByCollect"), played = Int(s, "GoldByPlaying");
            // The coin is moved into the bike's lane 2 units ahead, so it is collected within 0.1
            // seconds.
            Place(coin, Pos(Bike(s), "x"), Pos(Bike(s), "z") + 2);
            s.Do("wait 0.1");
            Assert.Equal(collected + 5, s.Saved("GoldByCollect"));
            Assert.Equal(played + 5, Int(s, "GoldByPlaying"));
        }
    }

    [Fact]
    public void PropButtonsSpendAPropRunTheirTimeAndAMissileHits()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 2.5", "click PropButton1");
            // After the shield is used the saved stock reads 4, and the button's label shows the
            // same count.
            Assert.Equal(4, s.Saved("Invincible"));
            Assert.True(Flag(s, "isInvincibleActive", "StaticObstacleGen"));
            Assert.Equal("4", Text(s, "PropButton1/PropCount/Label"));
            // Lining the bike up with the car ahead gives the missile a target, and the saved
            // count of cars hit by a missile becomes 1.
            Place(Bike(s), Pos(Ahead(s, "car"), "x"));
            s.Do("wait 0.1", "click PropButton2", "wait 1");
            Assert.Equal(4, s.Saved("Missile"));
            Assert.Equal(1, s.Saved("UseMissileCar"));
            // Top speed is read before the nitro so it can be checked that the nitro's end
            // restores it.
            float top = Num(s, "maxSpeed", "MotorAI");
            s.Do("click PropButton3");
            Assert.Equal(2, s.Saved("Nitrogen"));
            Assert.True(Flag(s, "isN2o", "InputController"));
            s.Do("wait 10.2");
            Assert.False(Flag(s, "isN2o", "InputController"));
            Assert.Equal(top, Num(s, "maxSpeed", "MotorAI"));
            // The shield outlasts the nitro: it is still on about 11.3 seconds after its click and
            // off about 2 seconds later.
            Assert.True(Flag(s, "isInvincibleActive", "StaticObstacleGen"));
            s.Do("wait 2");
            Assert.False(Flag(s, "isInvincibleActive", "StaticObstacleGen"));
        }
    }

    [Fact]
    public void AnEmptyPropOffersItsSuitAndPickupsWork()
    {
        using (GameSession s = Race())
        {
            // With no shields left, PropButton1 opens the shield's purchase suit instead of using
            // one, and the time scale of 0 pauses the game behind it.
            s.Call("PlayerGameStatusSys", "SetInt", "Invincible", 0);
            s.Do("wait 2.5", "click PropButton1");
            Assert.Contains("Title \"Shield Suit\"", s.Show("Page17MainPage/PropSuit"));
            Assert.Equal(0f, Num(s, "timeScale", "UnityEngine.Time"));
            s.Do("click PropSuit/CloseButton");
            Assert.False(Shown(s, "Page17MainPage/PropSuit"));
            foreach (string pickup in new[] { "baoshi", "dunpai", "danqi", "xitieshi" })
            {
                // Each pickup is spawned 6 units ahead at x 0, on the bike's path, since the bike
                // has not been moved sideways in this test.
                object t = M(Bike(s), "transform"), at = Activator.CreateInstance(M(t, "position").GetType(), 0f, 0f, Pos(Bike(s), "z") + 6);
                s.Call("UnityEngine.Object", "Instantiate", s.Call("UnityEngine.Resources", "Load", "Props/PropsGIft/" + pickup), at, M(t, "rotation"));
                s.Do("wait 0.5");
            }
            // The four pickups together give one emerald, the shield, nitro and the magnet.
            Assert.Equal(1, s.Saved("Emerald"));
            Assert.True(Flag(s, "isInvincibleActive", "StaticObstacleGen"));
            Assert.True(Flag(s, "isN2o", "InputController"));
            Assert.Contains("rotateMagnet", s.Show("moto01(Clone)"));
            // Pickups do not touch the prop counts: the shield stock stays at the 0 set above, and
            // missiles and nitro keep their starting 5 and 3.
            Assert.Equal(new[] { 0, 5, 3 }, new[] { s.Saved("Invincible"), s.Saved("Missile"), s.Saved("Nitrogen") });
            s.Set("Config", "intervalProps", 0.5f);
            s.Do("wait 1");
            // With the spacing at 0.5, a pickup of one of these kinds appears within a second.
            Assert.Matches(@"\n(danqi|xitieshi|dunpai|jiasudai|baoxiang)\(Clone\)", s.Show());
        }
    }

    [Fact]
    public void ACrashOffersSaveMeAtRisingCappedPricesRidingOnFromThere()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 2.5");
            CrashIntoACar(s);
            float at = Num(s, "accidentOccurPosition");
            s.Do("wait 2.1");
            // A finishStatus of 0 after a crash means the save-me offer, and its price reads 1000.
            Assert.Equal(0, Int(s, "finishStatus"));
            Assert.Contains("lbzh \"×1000\"", s.Show(Over + "again"));
            s.Do("click again/hintInfo/btnSaveMe", "wait 3.5");
            // The first save costs 1000 of the saved 18000 gold.
            Assert.Equal(17000, s.Saved("Gold"));
            Assert.Equal(1, s.Saved("SaveMeCount"));
            Assert.Equal(3000, Int(s, "currentGold"));
            Assert.True(Num(s, "currentPlayDistance") > at);
            // With the run's gold set to 9000, the next save costs 9000, leaving 8000 and putting
            // the run's gold at 10000.
            s.Set("Config", "currentGold", 9000);
            CrashIntoACar(s);
            s.Do("wait 2.1", "click again/hintInfo/btnSaveMe", "wait 3.5");
            Assert.Equal(8000, s.Saved("Gold"));
            Assert.Equal(10000, Int(s, "currentGold"));
            CrashIntoACar(s);
            // The third save fails to be bought with 8000 left, and the saved gold is unchanged.
            Assert.Contains("Purchase Failed", s.Do("wait 2.1", "click again/hintInfo/btnSaveMe", "wait 0.1"));
            Assert.Equal(8000, s.Saved("Gold"));
            s.Do("click again/btnSkip", "wait 0.1");
            Assert.True(Shown(s, Over + "failed"));
            s.Do("click failed/hintInfo/UpgradeMoto", "wait 0.1");
            Assert.True(Shown(s, "Page11RefitPage"));
        }
    }

    [Fact]
    public void TheGoalWinsCupRecordNextModeAndAchievement()
    {
        using (GameSession s = Race(0, true))
        {
            // One more shield use brings the count to the [Shield Up] achievement that the finish
            // shows.
            s.Call("PlayerGameStatusSys", "SetInt", "UseInvincibleCount", 4);
            s.Do("wait 2.5", "click PropButton1");
            int[] cups = new int[4];
            for (int i = 0; i < 4; i++)
            {
                // The cup worsens from 4 down to 1 as the run goes on, read after 1.5, 3, 4.5 and
                // 5.5 seconds.
                s.Do(i < 3 ? "wait 1.5" : "wait 1");
                cups[i] = Int(s, "currentCupType");
            }
            Assert.Equal(new[] { 4, 3, 2, 1 }, cups);
            s.Do("wait 2.4");
            s.Set("UnityEngine.Random", "seed", 1); // the world-rank pop-up's draw: shown (24 < 70)
            s.Do("wait 4.6");
            Assert.True(Shown(s, Over + "success/hintInfo/boxAward/box3"));
            int up = int.Parse(Text(s, "RankingUp/ScoreLabel"));
            // The rank pop-up shows the next score between 5 and 9 points above the player's, and
            // the player's score becomes the saved best.
            Assert.InRange(int.Parse(Text(s, "RankingDown/ScoreLabel")) - up, 5, 9);
            Assert.Equal(up, s.Saved("BestScore"));
            s.Do("click ScoreRanking/ScoreRankingBg/RankingButton");
            Assert.False(Shown(s, Over + "ScoreRanking") || Flag(s, "isScoreRanking"));
            Assert.Equal(0, (int)M(Record(s, 0), "Ranking"));
            Assert.True((int)M(Record(s, 0), "Score") >= 200);
            Assert.True((bool)M(Record(s, 1), "IsUnlocked"));
            s.Do("click success/hintInfo/btnFinish", "wait 0.1");
            Assert.Contains("Label \"[Shield Up]\"", s.Show(Over + "Achievement"));
            // Finishing moves the current mode on to index 1, whose record the win unlocked.
            Assert.Equal(1, (int)M(s.Get("GameConfig", "Modes"), "CurrentIndex"));
            s.Do("click Achievement/BtnGet", "wait 0.1");
            Assert.True(Shown(s, "Page13Achievement"));
        }
    }

    [Fact]
    public void ShareOnTheSuccessPageGivesEmeraldsTheFirstTimeThenGold()
    {
        using (GameSession s = Race(0, true))
        {
            s.Do("wait 2.5", "click PropButton1", "wait 13");
            int emerald = s.Saved("Emerald"), gold = s.Saved("Gold");
            // The first share calls the share hook and gives 3 emeralds; every later share gives
            // 300 gold instead.
            Assert.Contains("ShaerToSNS.ShareWeChat", s.Do("click success/hintInfo/BtnShare"));
            Assert.Equal(emerald + 3, s.Saved("Emerald"));
            s.Do("click success/hintInfo/BtnShare");
            Assert.Equal(gold + 300, s.Saved("Gold"));
        }
    }

    [Fact]
    public void ASecondWinShowsFinishOnlyAfterTheBoxes()
    {
        GameSession s = Race(0, true);
        // The first win is finished, so the race below on the same session is a second win of mode
        // 0.
        s.Do("wait 2.5", "click PropButton1", "wait 13", "click success/hintInfo/btnFinish", "wait 0.1");
        using (s = Race(0, true, s))
        {
            s.Do("wait 2.5", "click PropButton1");
            // Polls up to 20 seconds for the success page, then checks that its finish button
            // waits about 3 seconds for the box award.
            for (int i = 0; i < 200 && !Shown(s, Over + "success"); i++)
                s.Do("wait 0.1");
            Assert.False(Shown(s, Over + "success/hintInfo/btnFinish"));
            s.Do("wait 3");
            Assert.True(Shown(s, Over + "success/hintInfo/boxAward/box3"));
            Assert.True(Shown(s, Over + "success/hintInfo/btnFinish"));
        }
    }

    [Fact]
    public void ATimeOutFailsAndATestDriveRidesTheTestBikeToItsOffer()
    {
        using (GameSession s = Race(5))
        {
            s.Set("Config", "currentLevelPlayCount", 1);
            for (int i = 0; i < 20 && !Shown(s, Over + "TestDrive"); i++)
            {
                if (i > 0) s.Do("click failed/hintInfo/AgainGame", "wait 0.1", "click Page6BeginGame/Bottom/StartGame");
                // The time limit is written again on each pass, after each restart, so every run
                // times out within the 7-second wait.
                M(At(s.Get("GameConfig", "Modes"), 5), "TimeLimit", 2);
                s.Do("wait 7");
                Assert.Equal(-1, Int(s, "finishStatus"));
                Assert.StartsWith("Only ", Text(s, "failed/hintInfo/lbInfoShow/Label"));
                // A timed-out run sets finishStatus to -1, shows an "Only ..." hint and leaves
                // mode 5's record at ranking 4.
                Assert.Equal(4, (int)M(Record(s, 5), "Ranking"));
            }
            s.Do("click TestDrive/DriveMoto/TestDriveBtn", "wait 0.1");
            Assert.Contains("moto05(Clone)", s.Show());
            s.Do("wait 7");
            Assert.True(Shown(s, "PageAward"));
            // After the test drive the bike's tag reads TagByPurchase and the saved test-drive
            // count is 1.
            Assert.Equal(s.EnumValue("Config+TagStatus", "TagByPurchase"), s.Get("Config", "TestDriveTag"));
            Assert.Equal(1, s.Saved("TestDrive"));
        }
    }

    [Fact]
    public void BackLeavesTheRaceAloneAndTheGuideMovesOnOnceThePlayerAccelerates()
    {
        using (GameSession s = Race(5))
        {
            M(At(s.Get("GameConfig", "Modes"), 5), "TimeLimit", 5);
            s.Do("wait 5.5");
            // After 5.5 seconds the finger guide points at the play control.
            Assert.True(Shown(s, "FingerConduct/PlayGame"));
            s.Do("click TitleMenuButton/Back", "hold W", "wait 0.2", "release W");
            // Back during the race leaves the race page up, and accelerating with W makes the
            // guide go away.
            Assert.True(Shown(s, "Page17MainPage") && !Shown(s, "Page6BeginGame"));
            Assert.False(Shown(s, "FingerConduct"));
            s.Do("wait 5", "click TitleMenuButton/Back");
            Assert.True(Shown(s, Over + "failed") && !Shown(s, "FingerConduct"));
            s.Do("click failed/hintInfo/AgainGame", "wait 0.1", "click Page6BeginGame/Bottom/StartGame", "wait 5.5");
            // After a restart the guide moves on to the shield button.
            Assert.True(Shown(s, "FingerConduct/Invincible"));
        }
    }

    [Fact]
    public void PauseFreezesKeepsItsSwitchesContinuesRestartsGoesHome()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 3", "click MainInfo/PauseButton");
            float d = Num(s, "currentPlayDistance");
            s.Do("wait 1", "click GamePause/PauseSetting/sound", "click GamePause/PauseSetting/perspective", "click GamePause/PauseSetting/shock");
            // While paused, the distance does not change, even when the settings are toggled.
            Assert.Equal(d, Num(s, "currentPlayDistance"));
            s.Do("click GamePause/PauseInfo/btnContinue", "wait 0.5");
            Assert.True(Num(s, "currentPlayDistance") > d);
            using (GameSession restarted = new GameSession(s.SaveDir))
                Assert.Equal(new[] { false, true, false }, new[] { Flag(restarted, "isPlaySound"), Flag(restarted, "isCameraHorizontal"), Flag(restarted, "isShake") });
            s.Do("key Escape");
            Assert.True(Shown(s, "Page17MainPage/GamePause"));
            s.Do("click GamePause/PauseInfo/btnRestart", "wait 0.1");
            // Restart sets the distance back to 0.
            Assert.Equal(0f, Num(s, "currentPlayDistance"));
            s.Do("wait 3", "key Escape", "click GamePause/PauseSetting/selectHome", "wait 0.1");
            Assert.True(Shown(s, "Page6BeginGame"));
            // Going home from the pause menu leaves the pre-race page up and removes TaskSystem
            // from GameControl.
            Assert.DoesNotContain("TaskSystem", s.Show("GlobalInit/GameControl"));
        }
    }

    [Fact]
    public void ACrashPastTheTimeShakesTheCameraThenSettlesWhereItCrashed()
    {
        using (GameSession s = Race(5))
        {
            s.Do("wait 2.5");
            // A play time of 1000 is past mode 5's limit, so the crash below ends the run as a
            // loss.
            s.Set("Config", "currentPlayTime", 1000f);
            object camera = s.Call("UnityEngine.GameObject", "Find", "CameraControl");
            object at = M(M(camera, "transform"), "position");
            s.Call("GameControl", "Accident");
            s.Do("wait 0.3");
            // The camera has moved within 0.3 seconds of the crash and is back at its old position
            // 1.5 seconds in.
            Assert.NotEqual(at, M(M(camera, "transform"), "position"));
            s.Do("wait 1.2");
            Assert.Equal(-1, Int(s, "finishStatus"));
            Assert.Equal(at, M(M(camera, "transform"), "position"));
        }
    }

    [Fact]
    public void FinishStatusIsWinAtTheGoalLossPastTheTimeElseSaveMe()
    {
        using (GameSession s = new GameSession())
        {
            // Each row is mode index, play time, distance and expected isSuccess: mode 5 wins at
            // 1500 in 30 seconds and loses at 61, and mode 0 needs 800, since 799 gives the
            // save-me case 0.
            foreach (float[] run in new[] { new[] { 5, 30, 0, 0f }, new[] { 5, 30, 1500, 1f }, new[] { 5, 61, 1500, -1f }, new[] { 0, 99, 799, 0f }, new[] { 0, 99, 800, 1f } })
            {
                M(s.Get("GameConfig", "Modes"), "CurrentIndex", (int)run[0]);
                s.Set("Config", "currentPlayTime", run[1]);
                s.Set("Config", "currentPlayDistance", run[2]);
                Assert.Equal((int)run[3], (int)s.Call("GameControl", "isSuccess"));
            }
        }
    }

    [Fact]
    public void RecordKeepsBestScoreOrTimeForAnEqualOrBetterCupAndTheBadgeShowsOnlyANewOne()
    {
        using (GameSession s = Race())
        {
            s.Do("wait 2.5");
            CrashIntoACar(s);
            s.Do("wait 2.1");
            object badge = s.Get("Page7GameOver", "NewRecord");
            Assert.False((bool)M(badge, "activeSelf"));
            // Each row is score, cup, expected stored score and whether the badge shows; only the
            // first row changes the record and lights the badge.
            foreach (int[] run in new[] { new[] { 500, 2, 500, 1 }, new[] { 900, 3, 500, 0 }, new[] { 400, 2, 500, 0 }, new[] { 300, 1, 500, 0 } })
            {
                s.Call("Page7GameOver", "SaveRanking", run[0], run[1], false);
                Assert.Equal(run[2], (int)M(Record(s, 0), "Score"));
                Assert.Equal(run[3] == 1, (bool)M(badge, "activeSelf"));
            }
            // After these calls the record's ranking is 1.
            Assert.Equal(1, (int)M(Record(s, 0), "Ranking"));
            M(s.Get("GameConfig", "Modes"), "CurrentIndex", 2);
            Assert.False((bool)M(Record(s, 3), "IsUnlocked"));
            // With the last argument true the value kept is the lower one: 70 is stored, 80 is
            // not, and 50 with cup 2 replaces it.
            foreach (int[] run in new[] { new[] { 70, 3, 70 }, new[] { 80, 3, 70 }, new[] { 50, 2, 50 } })
            {
                s.Call("Page7GameOver", "SaveRanking", run[0], run[1], true);
                Assert.Equal(run[2], (int)M(Record(s, 2), "Score"));
            }
            // Saving mode 2's record also unlocks mode 3's.
            Assert.True((bool)M(Record(s, 3), "IsUnlocked"));
        }
    }
}
