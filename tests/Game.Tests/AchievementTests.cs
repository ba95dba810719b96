// Achievements: the list page, its conditions from the saved statistics, claiming, the
// pop-up after a race; then the condition rules by type, the status kept per reward id, the end time.
using System;
using System.IO;
using Xunit;

/// <summary>
/// The tests drive the game in two ways. The page tests start a GameSession, feed it typed commands
/// such as click and wait, reach game members by type and name through Call, Get, Set and Saved,
/// and read the screen as indented text from Show, so their asserts match labels and paths in that
/// text. The rule tests skip the screen: NewGame gives a fresh save and loads the configs, Entry
/// builds a bare achievement and Status runs the game's comparison on it. Status values seen here
/// are 0 not met, 1 claimable, 2 claimed and 3 ended.
/// </summary>
public class AchievementTests
{
    const string Page = "Page13Achievement";

    /// <summary>
    /// Rows count from 0; the first test finds ItemAchieve24 but not ItemAchieve25, so the list has
    /// 25 rows, as the loop over all rows also assumes.
    /// </summary>
    static string Row(int i) { return "UIGrid/ItemAchieve" + i + "/OnlineRewardSprite"; }

    static void OpenPage(GameSession s)
    {
        // The page is picked by the name of a UIPageName value, which EnumValue turns into the
        // value; the short wait advances the game before any Show reads the page.
        s.Call("UISwitcher", "SwitchPage", s.EnumValue("UIPageName", Page), true);
        s.Do("wait 0.1");
    }

    /// <summary>
    /// The game's own count of claimable entries, unboxed as int, so the call must return an int.
    /// </summary>
    static int ClaimableCount(GameSession s) { return (int)s.Call("RewardNumPrompt", "getAchievementRewardNum"); }

    [Fact]
    public void ListShowsARowPerEntryWithItsRewardProgressAndButtonAndTheClaimableCount()
    {
        using (GameSession s = new GameSession())
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            // 6000 m in total meets the 5000 m entry in row 4 but not the 50000 m entry in row 5.
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 6000f);
            OpenPage(s);
            string screen = s.Show(Page);
            Assert.Contains("ItemAchieve24", screen);
            Assert.DoesNotContain("ItemAchieve25", screen);
            string longRide = s.Show(Row(4));
            Assert.Contains("TitleLabel \"[Long Ride]\"", longRide);
            Assert.Contains("DescLabel \"Ride 5000 m in total\"", longRide);
            // The amount is followed by a coin sprite, so this row pays 500 gold.
            Assert.Contains("CountLabel \"500\"\n    CoinSprite\n", longRide);
            Assert.Contains("ProgressLabel \"6000/5000\"", longRide);
            Assert.Contains("Label \"Claim\"", longRide);
            Assert.Contains("ProgressLabel \"6000/50000\"", s.Show(Row(5)));
            Assert.Contains("Label \"Not yet\"", s.Show(Row(5)));
            Assert.DoesNotContain("CompleteLabel", s.Show(Row(0)));
            // A row whose condition is not met has a disabled button, and the click command
            // reports that instead of claiming.
            Assert.Contains("is disabled", s.Do("click " + Row(5) + "/Button"));
            Assert.Equal(1, ClaimableCount(s));
        }
    }

    [Fact]
    public void ConditionsFollowThePurchaseTheRaceTotalsAndTheUnlocksSaved()
    {
        using (GameSession s = new GameSession())
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            object products = s.Get("GameConfig", "Products");
            // Products is indexed by ProductType; the indexer is found by reflection with that
            // enum's type, and Success on the GiftSilver product acts as a completed purchase.
            object silver = products.GetType().GetProperty("Item", new[] { s.EnumValue("ProductType", "EMERALD").GetType() })
                .GetValue(products, new[] { s.EnumValue("ProductType", "GiftSilver") });
            silver.GetType().GetMethod("Success").Invoke(silver, null);
            s.Set("Config", "OverCarCount", 50);
            s.Call("PlayerGameStatusSys", "SetInt", "UseMissileCount", 5);
            s.Call("PlayerGameStatusSys", "SetInt", "GoldByCollect", 1000);
            ((dynamic)s.Get("GameConfig", "Scenes"))[1].Unlocked = true;
            ((dynamic)s.Get("GameConfig", "Motos"))[5].Unlocked = true;
            OpenPage(s);
            // Price 30, gold 30000 and 100 emeralds bought; 50 overtakes, 5 missiles, 1000 coins
            // collected; scene 2 and the last bike unlocked. The launch offer has ended.
            int[] met = { 0, 1, 2, 6, 11, 14, 15, 16, 17, 18, 22 };
            for (int i = 0; i < 25; i++)
                Assert.Contains(Array.IndexOf(met, i) >= 0 ? "Label \"Claim\"" : "Label \"Not yet\"", s.Show(Row(i)));
            Assert.Contains("ProgressLabel \"50/50\"", s.Show(Row(6)));
            // Every met row must also be counted, so the count equals the 11 listed entries.
            Assert.Equal(met.Length, ClaimableCount(s));
        }
    }

    [Fact]
    public void ClaimCreditsTheRewardSavesItShowsTheResultAndScrollsToTheNextClaimable()
    {
        using (GameSession s = new GameSession())
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 6000f);
            // A gold purchase of 600 is the base for the Gold Bonus entry in row 14, which pays
            // half of it: 300.
            s.Call("PlayerGameStatusSys", "SetString", "NearestPurGoldTime", "2025-01-01 10:00:00");
            s.Call("PlayerGameStatusSys", "SetInt", "NearestPurGoldCount", 600);
            s.Call("PlayerGameStatusSys", "SetInt", "SaveMeCount", 3);
            int gold = s.Saved("Gold");
            OpenPage(s);
            s.Do("click " + Row(4) + "/Button", "wait 0.1");
            // A claim adds exactly the reward to Gold and records it as present gold, which the
            // rule test below counts toward gold earned in all.
            Assert.Equal(gold + 500, s.Saved("Gold"));
            Assert.Equal(500, s.Saved("GoldByPresent"));
            Assert.Contains("Msg\n    Gold\n    Label2 \"500\"", s.Show(Page + "/ContentBgSprite/MsgPanel"));
            Assert.Contains("HasReceivedSprite", s.Show(Row(4)));
            // A claimed row shows the received sprite and loses its button, so it cannot be
            // claimed twice.
            Assert.DoesNotContain("Button", s.Show(Row(4)));
            s.Do("wait 3");
            Assert.DoesNotContain("  Msg", s.Show(Page + "/ContentBgSprite/MsgPanel"));
            // After the claim the list scrolls to row 14, the next claimable; the index is a
            // float, hence 14f.
            Assert.Equal(14f, s.Get("AchievementRewardPage", "itemPosIndex"));
            // Gold Bonus pays half the gold last bought.
            s.Do("click " + Row(14) + "/Button", "wait 0.1");
            Assert.Equal(gold + 800, s.Saved("Gold"));
            Assert.Contains("Label2 \"300\"", s.Show(Page + "/ContentBgSprite/MsgPanel"));
            s.Do("wait 6");
            // Claiming row 14 moves the scroll on to row 20, whose claim adds 1000 more: 500 + 300
            // + 1000 = 1800, after which nothing is left to claim.
            Assert.Equal(20f, s.Get("AchievementRewardPage", "itemPosIndex"));
            s.Do("click " + Row(20) + "/Button", "wait 0.1");
            Assert.Equal(gold + 1800, s.Saved("Gold"));
            Assert.Equal(0, ClaimableCount(s));
        }
    }

    [Fact]
    public void AfterARaceThePopUpNamesTheFirstClaimableAndGetOpensTheAchievementPage()
    {
        using (GameSession s = new GameSession())
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            // 4900 m is just short of the 5000 m entry, so the distance of one race pushes the
            // total past it.
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 4900f);
            s.Call("PlayerGameStatusSys", "SetInt", "UseNitrogenCount", 5);
            // A fixed seed makes the race play out the same way on every run.
            s.Set("UnityEngine.Random", "seed", 7);
            // A race on the first scene's first mode, ended by a crash; its result adds the
            // distance ridden to the saved total.
            s.Do("click NewbiePacks/Accepted", "wait 3", "click Page3ShowPage/ButtonPlay", "wait 1",
                "click Page10BuyMoto/Bottom/BuyButton", "wait 1", "click Page10BuyMoto/Bottom/BuyButton", "wait 1",
                "click Grid/Scene1", "wait 1", "click Page5ModePage/Bottom/goonGame", "wait 1",
                "click Page6BeginGame/Bottom/StartGame", "wait 30", "click Page7GameOver/again/btnSkip", "wait 3");
            Assert.True((float)s.Call("PlayerGameStatusSys", "GetFloat", "GameTotalDistance", 0f) > 5000f);
            s.Do("click Page7GameOver/failed/hintInfo/AgainGame", "wait 0.1");
            Assert.Contains("Achievement\n    Label \"[Long Ride]\"", s.Show("Page7GameOver"));
            // Get opens the achievement page scrolled to row 4 and closes the game-over page,
            // which then has no active object.
            s.Do("click Page7GameOver/Achievement/BtnGet", "wait 0.1");
            Assert.Contains("Label \"Claim\"", s.Show(Row(4)));
            Assert.Contains("Label \"Claim\"", s.Show(Row(12)));
            Assert.Equal(4f, s.Get("AchievementRewardPage", "itemPosIndex"));
            Assert.Contains("no active object", s.Show("Page7GameOver"));
        }
    }

    // Rules, on the game's types directly.

    static AchievementAttribute Entry(string id, int type, string compare, string endTime = "2030-12-31 23:59:59")
    {
        // The default end time lies far ahead, so an entry is not ended unless a test gives its
        // own end time.
        return new AchievementAttribute { Id = 0, RewardId = id, ConditionType = type, ConditionCompare = compare, EndTime = endTime };
    }

    static int Status(AchievementAttribute a)
    {
        // ConditionCompare writes the result into RewardStatus and, for a claimable entry, adds
        // one to the static rewardNum.
        ConditionCompareConfig.ConditionCompare(a);
        return a.RewardStatus;
    }

    static void NewGame()
    {
        // Each call points the save at a new temporary folder, read by
        // Application.persistentDataPath, so saved totals, unlocks and statuses start fresh before
        // the configs load.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("save").FullName);
        GameConfig.ReadStaticConfig();
        GameConfig.ReadDynamicConfig();
        AchievementRewardConfig.getInstance(false);
    }

    [Fact]
    public void ANumberIsMetOnceTheSavedTotalReachesItAndAClaimStaysClaimed()
    {
        NewGame();
        AchievementAttribute ride = Entry("ride", 3, "5000");
        PlayerGameStatusSys.SetFloat("GameTotalDistance", 4999.9f);
        Assert.Equal(0, Status(ride));
        // The shown progress is the total cut to a whole number: 4999.9 shows as 4999, not 5000,
        // and is still short of the goal.
        Assert.Equal("4999", ride.ConditionContent);
        PlayerGameStatusSys.SetFloat("GameTotalDistance", 5000f);
        // rewardNum is static and keeps counting between checks, so it is reset before each one
        // that is asserted.
        ConditionCompareConfig.rewardNum = 0;
        Assert.Equal(1, Status(ride));
        Assert.Equal(1, ConditionCompareConfig.rewardNum);
        ride.RewardStatus = 2;
        ConditionCompareConfig.rewardNum = 0;
        // A claimed entry stays 2 although its condition holds, and is not counted again.
        Assert.Equal(2, Status(ride));
        Assert.Equal(0, ConditionCompareConfig.rewardNum);
        // Gold earned in all: races, presents and purchases together.
        AchievementAttribute rich = Entry("rich", 20, "50000");
        PlayerGameStatusSys.SetInt("GoldByGameOver", 20000);
        PlayerGameStatusSys.SetInt("GoldByPresent", 20000);
        Assert.Equal(0, Status(rich));
        PlayerGameStatusSys.SetInt("GoldByPurchase", 10000);
        // 20000 + 20000 + 10000 = 50000 reaches the goal exactly, and equality counts as met.
        Assert.Equal(1, Status(rich));
    }

    [Fact]
    public void SceneModeBikeAndDateConditionsNeedTheirOwnUnlockOrAnEarlyEnoughPurchase()
    {
        NewGame();
        // The compare text counts from 1 and the arrays from 0: mode 2-2 is SceneMode[1, 1], and
        // an unlocked scene alone does not meet it.
        AchievementAttribute mode = Entry("mode", 2, "2-2");
        GameConfig.Scenes[1].Unlocked = true;
        Assert.Equal(0, Status(mode));
        GameConfig.SceneMode[1, 1].IsUnlocked = true;
        Assert.Equal(1, Status(mode));

        AchievementAttribute bike = Entry("bike", 19, "Moto06");
        GameConfig.Motos[4].Unlocked = true;
        Assert.Equal(0, Status(bike));
        GameConfig.Motos[5].Unlocked = true;
        Assert.Equal(1, Status(bike));

        AchievementAttribute early = Entry("early", 1, "2025-06-30 00:00:00");
        // With no purchase time saved the date entry is not met; a purchase after the date fails,
        // one before it passes.
        Assert.Equal(0, Status(early));
        PlayerGameStatusSys.SetString("NearestPurProductTime", "2025-07-01 09:00:00");
        Assert.Equal(0, Status(early));
        PlayerGameStatusSys.SetString("NearestPurProductTime", "2025-06-29 09:00:00");
        Assert.Equal(1, Status(early));
    }

    [Fact]
    public void AnEntryPastItsEndTimeIsEndedEvenWhenItsConditionIsMet()
    {
        NewGame();
        PlayerGameStatusSys.SetInt("SaveMeCount", 3);
        ConditionCompareConfig.rewardNum = 0;
        // An end time one minute past gives 3 even with the condition met, and the ended entry is
        // not counted; an end time still ahead leaves it claimable.
        Assert.Equal(3, Status(Entry("past", 17, "3", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"))));
        Assert.Equal(0, ConditionCompareConfig.rewardNum);
        Assert.Equal(1, Status(Entry("soon", 17, "3", DateTime.Now.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss"))));
        Assert.Equal(1, Status(Entry("open", 17, "3", "")));
    }

    [Fact]
    public void TheStatusIsKeptPerRewardIdAcrossAFreshLoad()
    {
        // The first session claims row 4 and keeps its save folder; the second loads that folder
        // through GameSession(saveDir).
        string saveDir;
        using (GameSession s = new GameSession())
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 6000f);
            OpenPage(s);
            s.Do("click " + Row(4) + "/Button", "wait 0.1");
            saveDir = s.SaveDir;
        }
        using (GameSession s = new GameSession(saveDir))
        {
            s.Do("click Page1HomePage/ButtonStart", "wait 1");
            // Nothing is claimable in the reloaded save: the claim of row 4 was kept and no other
            // entry is met.
            Assert.Equal(0, ClaimableCount(s));
            OpenPage(s);
            Assert.Contains("HasReceivedSprite", s.Show(Row(4)));
            Assert.Contains("Label \"Not yet\"", s.Show(Row(24)));
        }
        // An entry moved to another place in the list keeps its status: the slot is found by id.
        NewGame();
        Entry("moved", 3, "1").RewardStatus = 2;
        AchievementAttribute moved = Entry("moved", 3, "1");
        moved.Id = 7;
        Assert.Equal(2, moved.RewardStatus);
        // A reward id never set reads 0 in the fresh save from NewGame.
        Assert.Equal(0, Entry("other", 3, "1").RewardStatus);
    }
}
