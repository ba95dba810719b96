// The menus from the title page on, on the start's scene through the typed commands (one test a
// job), then the rules they rest on.
using System;
using Xunit;

/// <summary>
/// Each test opens its own GameSession in a using block, so the game's static state starts fresh
/// and is unloaded afterwards. The tests drive the game with typed commands, then read the saved
/// values or the printed scene tree. Unless a test says otherwise, the newbie pack starts the
/// wallet at 18000 gold.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Buy is one button with two uses: it buys the shown bike, and once the bike is owned its
    /// label reads "Continue" and it moves on. Upgrade raises the bike one level; TopLevel raises
    /// it straight to the cap.
    /// </summary>
    const string Buy = "click Page10BuyMoto/Bottom/BuyButton", Right = "click Page10BuyMoto/CenterButton/RightButton",
        Left = "click Page10BuyMoto/CenterButton/LeftButton", ModeRight = "click Page5ModePage/Content/CenterButton/RightButton",
        ModeLeft = "click Page5ModePage/Content/CenterButton/LeftButton", Receive = "click Content1/LoginAwards/ReceiveButton",
        Upgrade = "click ChooseRefitButton/RightRefitButton", TopLevel = "click ChooseRefitButton/LeftRefitButton";

    // Menu, shop (first bike, free), scenes.
    static void ToScenes(GameSession s)
    {
        // In the shop the first Buy takes the free first bike and the second Buy continues to
        // scene selection. The short wait lets the page change finish before the caller's next
        // command.
        s.ToMenu();
        s.Do("click Page3ShowPage/ButtonPlay", Buy, Buy, "wait 0.1");
    }

    // Scenes, the first scene's first mode, pre-race page.
    static readonly string[] PreRace = { "click SelectScene/Grid/Scene1", "wait 0.5", "click Page5ModePage/Bottom/goonGame", "wait 0.1" };

    /// <summary>
    /// The default is false, so a guide key that was never written reads as not done.
    /// </summary>
    static bool SavedBool(GameSession s, string key) { return (bool)s.Call("PlayerGameStatusSys", "GetBool", key, false); }

    /// <summary>
    /// Tests check which page names appear under the UI root to see which page is open.
    /// </summary>
    static string Pages(GameSession s) { return s.Show("GlobalInit/UI"); }

    [Fact]
    public void TitleShowsTheVersionAfterFourTapsInTheCorner()
    {
        using (GameSession s = new GameSession())
        {
            // Three taps at the corner point (10, 710) are not enough to show the version label.
            s.Do("tap 10 710", "tap 10 710", "tap 10 710");
            Assert.DoesNotContain("GUI", s.Show("Page1HomePage"));
            // The fourth tap shows it; the 0.1 s wait gives the label a frame to appear.
            s.Do("tap 10 710", "wait 0.1");
            Assert.Contains("GUI \"XIAOMI V", s.Show("Page1HomePage"));
        }
    }

    [Fact]
    public void NewbiePackCreditsGoldAndPropsOnceAndMovesOnToTheMenu()
    {
        using (GameSession s = new GameSession())
        {
            // There is no wait here, so the pack's message is still on screen when the next assert
            // reads it.
            s.Do("click Page1HomePage/ButtonStart", "click Page2NewbiePacks/NewbiePacks/Accepted");
            Assert.Contains("goldCount \"18000\"", s.Show("NewbiePacks/MsgInfo"));
            // The pack credits 18000 gold, 5 missiles, 5 invincibility and 3 nitrogen.
            Assert.Equal(new[] { 18000, 5, 5, 3 }, new[] { s.Saved("Gold"), s.Saved("Missile"), s.Saved("Invincible"), s.Saved("Nitrogen") });
            // The string "YES" marks the pack as taken; RefusedBuysNeverTakeTheWalletBelowZero
            // sets it up front to skip the pack and start with an empty wallet.
            Assert.Equal("YES", s.Call("PlayerGameStatusSys", "GetString", "IsNewbiePacks", null));
            s.Do("wait 3");
            Assert.Contains("Page3ShowPage", Pages(s));
        }
    }

    [Fact]
    public void MenuPageOpensItsPagesAndWindowsAndBackAndEscapeReturn()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            // Each pair is a menu button and the page it should open. Back must return to the menu
            // every time.
            foreach (string[] b in new[] { new[] { "ButtonPlay", "Page10BuyMoto" }, new[] { "ButtonLoginAwards", "Page12LoginAwards" },
                new[] { "ButtonStore", "Page18StorePage" } })
            {
                s.Do("click Page3ShowPage/" + b[0]);
                Assert.Contains(b[1], Pages(s));
                s.Do("click TitleMenuButton/Back");
                Assert.Contains("Page3ShowPage", Pages(s));
            }
            // Unlike the pages above, these three buttons open windows inside Page3ShowPage, not
            // pages under the UI root.
            s.Do("click Page3ShowPage/ButtonChampionship", "click Page3ShowPage/ButtonRanking", "click Page3ShowPage/ButtonTel");
            foreach (string w in new[] { "GameChampionship", "PageRankingView", "TelNumberPage" })
                Assert.Contains(w, s.Show("Page3ShowPage"));
            // Do returns what the game printed. The tel button prints an OpenURL line built from
            // the two parts of the configured number, in order.
            Assert.Contains("OpenURL tel:" + s.Get("Config", "telNumber1") + s.Get("Config", "telNumber2"),
                s.Do("click TelNumberPage/TelNumberBg/Button"));
            s.Do("key Escape");
            Assert.DoesNotContain("TelNumberPage", s.Show("Page3ShowPage"));

            // ShowTip is called directly rather than through a typed command. The hint lasts less
            // than three seconds of simulated time.
            s.Call("Page3ShowPage", "ShowTip", "hello");
            Assert.Contains("Label \"hello\"", s.Show("Page3ShowPage/PageWindowsHint"));
            s.Do("wait 3");
            Assert.DoesNotContain("PageWindowsHint", s.Show("Page3ShowPage"));

            s.Do("click Page3ShowPage/GameChampionship/PanelLong/btnClose");
            Assert.DoesNotContain("GameChampionship", s.Show("Page3ShowPage"));
            // With isComptionAgain set, a return to the menu from another page reopens the
            // championship window.
            s.Set("Page3ShowPage", "isComptionAgain", true);
            s.Do("click Page3ShowPage/ButtonPlay", "click TitleMenuButton/Back");
            Assert.Contains("GameChampionship", s.Show("Page3ShowPage"));
        }
    }

    [Fact]
    public void BackReturnsThroughThePagesVisitedAndTheMenuOpensAchievementsWithTheClaimableCount()
    {
        using (GameSession s = new GameSession())
        {
            ToScenes(s);
            // Back follows the history: scenes go back to the bike shop, and the next Back returns
            // to the menu.
            s.Do("click TitleMenuButton/Back");
            Assert.Contains("Page10BuyMoto", Pages(s));
            s.Do("click TitleMenuButton/Back");
            Assert.Contains("Page3ShowPage", Pages(s));
            // A total distance of 6000 makes one achievement claimable. The Play/Back round trip
            // shows the menu again after the value is set, and its prompt then reads 1.
            s.Call("PlayerGameStatusSys", "SetFloat", "GameTotalDistance", 6000f);
            s.Do("click Page3ShowPage/ButtonPlay", "click TitleMenuButton/Back");
            Assert.Contains("Label \"1\"", s.Show("Page3ShowPage/ButtonAchievement/Prompt"));
            s.Do("click Page3ShowPage/ButtonAchievement", "wait 0.1");
            Assert.Contains("Page13Achievement", Pages(s));
            s.Do("click TitleMenuButton/Back");
            Assert.Contains("Page3ShowPage", Pages(s));
        }
    }

    [Fact]
    public void BikeShopBrowsesBuysWithGoldAsksForCoinsOrEmeraldsWhenShortAndGoesOn()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            // The first Buy takes the free bike. Right moves to the next bike, and the one-second
            // wait lets the slide finish.
            s.Do("click Page3ShowPage/ButtonPlay", Buy, Right, "wait 1");
            Assert.Contains("Price \"3000\"", s.Show("Page10BuyMoto/Property"));
            s.Do(Buy);
            dynamic motos = s.Get("GameConfig", "Motos");
            // The second bike costs 3000, so the wallet goes from 18000 to 15000. Buying it also
            // selects it.
            Assert.True(motos[1].Unlocked && motos.CurrentIndex == 1 && s.Saved("Gold") == 15000);
            Assert.Contains("Label \"Continue\"", s.Show("Page10BuyMoto/Bottom"));

            s.Do("click TitleMenuButton/Back", "click Page3ShowPage/ButtonPlay");
            Assert.Contains("Number \"06\"", s.Show("Page10BuyMoto/Property"));
            // Billing.Paid is left unset, so this purchase only prints that it was not paid.
            Assert.Contains("PAY001 not paid", s.Do(Buy, "wait 0.1"));
            s.Do(Left, "wait 1", Left, "wait 1");
            ((dynamic)s.Get("GameConfig", "Products")).GoldCount = 100;
            // GoldCount is set to 100, short of the price. Buy then opens the free-coin offer
            // through Facade.ShowFreeCoin, and bike 3 stays locked.
            Assert.Contains("Facade.ShowFreeCoin", s.Do(Buy));
            Assert.False(motos[3].Unlocked);

            // The three steps right land on an owned bike, so Buy continues to the scenes and that
            // bike becomes the current one (index 0).
            s.Do(Right, "wait 1", Right, "wait 1", Right, "wait 1", Buy);
            Assert.Contains("Page4SelectScenes", Pages(s));
            Assert.Equal(0, motos.CurrentIndex);
        }
    }

    [Fact]
    public void RefitUpgradesOneLevelOrToTheTopForGoldUpToTheCap()
    {
        using (GameSession s = new GameSession())
        {
            ToScenes(s);
            s.Do(PreRace);
            // ChangeMoto opens the refit page. One Upgrade lifts bike 0 from level 1 to 2 for 500
            // gold: 18000 − 500 = 17500.
            s.Do("click Page6BeginGame/Bottom/ChangeMoto", Upgrade);
            dynamic moto = ((dynamic)s.Get("GameConfig", "Motos"))[0];
            Assert.True(moto.Level == 2 && s.Saved("Gold") == 17500);
            // The refit page then shows 1000 as the price of the next level.
            Assert.Contains("CountLabel \"1000\"", s.Show("Page11RefitPage/RefitDataSprite"));
            // TopLevel goes from 2 to the cap of 5 for 4500 more. The wait clears its message, and
            // the later Upgrade and TopLevel at the cap are refused.
            s.Do(TopLevel, "wait 3", Upgrade, TopLevel);
            Assert.Contains("already at max level", s.Show("Page11RefitPage/MsgInfo"));
            Assert.True(moto.Level == 5 && s.Saved("Gold") == 17500 - 4500);
        }
    }

    [Fact]
    public void ScenesUnlockInOrderWithGoldAndOnlyOpenScenesArePicked()
    {
        using (GameSession s = new GameSession())
        {
            ToScenes(s);
            const string grid = "click SelectScene/Grid/";
            // Scene 2 is still locked, so clicking scene 3's lock only shows a message: scenes
            // unlock in order.
            s.Do(grid + "Scene3/Lock", "wait 0.1");
            Assert.Contains("MsgInfo", s.Show("Page4SelectScenes"));
            // A locked scene can't be picked; the page stays on scene selection.
            s.Do(grid + "Scene3");
            Assert.Contains("Page4SelectScenes", Pages(s));
            // Scene 2 unlocks for 5000 gold: 18000 − 5000 = 13000. Its unlock-condition label then
            // goes away.
            s.Do(grid + "Scene2/Lock");
            dynamic scenes = s.Get("GameConfig", "Scenes");
            Assert.True(scenes[1].Unlocked && s.Saved("Gold") == 13000);
            Assert.DoesNotContain("UnLockCondition", s.Show("Grid/Scene2"));
            s.Do(grid + "Scene2", "wait 0.5");
            // The title reads scene number then mode number ("2 - 1"), while CurrentIndex counts
            // from zero, so scene 2 is index 1.
            Assert.Contains("Title \"2 - 1\"", s.Show("Page5ModePage"));
            Assert.Equal(1, scenes.CurrentIndex);
        }
    }

    [Fact]
    public void ModesBrowseShowTheLockHintTheGoldCooldownAndGoOnToThePreRacePage()
    {
        using (GameSession s = new GameSession())
        {
            ToScenes(s);
            // One ModeRight moves from mode 1 to mode 2 (title "1 - 2"), which is locked.
            s.Do("click SelectScene/Grid/Scene1", "wait 0.5", ModeRight);
            Assert.Contains("Title \"1 - 2\"", s.Show("Page5ModePage"));
            s.Do("click Page5ModePage/Bottom/goonGame");
            Assert.Contains("Clear the previous level", s.Show("Page5ModePage/Content/IsCup/Msg"));

            ((dynamic)s.Get("GameConfig", "SceneMode"))[0, 4].IsUnlocked = true;
            ((DateTime[])s.Get("Config", "GoldPlayStartTime"))[0] = DateTime.Now.AddMinutes(-10);
            // Three more steps reach mode 5, the one at [0, 4] that was just unlocked. Its
            // gold-play start was set ten minutes back, and the countdown label then begins
            // "00:5".
            s.Do(ModeRight, ModeRight, ModeRight, "wait 3");
            Assert.Contains("DownTime \"00:5", s.Show("Page5ModePage/Content/IsCup"));
            // While the cooldown runs, goonGame stays on the mode page.
            s.Do("click Page5ModePage/Bottom/goonGame");
            Assert.Contains("Page5ModePage", Pages(s));

            // Four steps left return to mode 1 (index 0), which is open, so goonGame opens the
            // pre-race page.
            s.Do(ModeLeft, ModeLeft, ModeLeft, ModeLeft, "click Page5ModePage/Bottom/goonGame");
            Assert.Contains("Page6BeginGame", Pages(s));
            Assert.Equal(0, ((dynamic)s.Get("GameConfig", "Modes")).CurrentIndex);
        }
    }

    [Fact]
    public void PreRacePageBuysPropsOffersThePrivilegePackAndGoesToRefit()
    {
        using (GameSession s = new GameSession())
        {
            ToScenes(s);
            s.Do(PreRace);
            // Buy1 adds 15 missiles (5 → 20) and Buy3 adds 5 invincibility (5 → 10). Together they
            // cost 6000 gold (18000 → 12000).
            s.Do("click Page6BeginGame/StageProperty/Props1/Buy1", "click Page6BeginGame/StageProperty/Props3/Buy3");
            Assert.Equal(new[] { 20, 10, 12000 }, new[] { s.Saved("Missile"), s.Saved("Invincible"), s.Saved("Gold") });

            s.Do("click Page6BeginGame/BuyPrivilegePacks");
            Assert.Contains("Title \"Special Suit\"", s.Show("GlobalInit/UI/PagePrivilegePacks"));
            // The pack purchase goes to Billing and is reported unpaid. The pack page closes
            // either way.
            Assert.Contains("PAY012 not paid", s.Do("click PagePrivilegePacks/BuyButton", "wait 0.1"));
            Assert.DoesNotContain("PagePrivilegePacks", Pages(s));

            s.Do("click Page6BeginGame/Bottom/ChangeMoto");
            Assert.Contains("Page11RefitPage", Pages(s));
        }
    }

    [Fact]
    public void LoginAwardIsClaimedOnceADayAndItsTabsShowTheirContent()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            // On the first visit the guide finger points at the receive button.
            s.Do("click Page3ShowPage/ButtonLoginAwards", "wait 0.1");
            Assert.Contains("Page12Receive", s.Show("GlobalInit/UI/FingerConduct"));
            // The first claim gives 1000 gold (18000 → 19000) and starts the streak at 1. The
            // guide finger then moves on to the back button.
            s.Do(Receive, "wait 1.5");
            Assert.True(s.Saved("Gold") == 19000 && s.Saved("CombeLoginTimes") == 1);
            Assert.Contains("Reward claimed", s.Show("Content1/LoginAwards/Msg"));
            Assert.Contains("TitleMenuBack", s.Show("GlobalInit/UI/FingerConduct"));
            // The wait lets the first message lapse. A second claim on the same day is refused and
            // the gold stays at 19000.
            s.Do("wait 3", Receive, "wait 1");
            Assert.Equal(19000, s.Saved("Gold"));
            Assert.Contains("already claimed", s.Show("Content1/LoginAwards/Msg"));

            s.Do("click Page12LoginAwards/Tab3");
            Assert.Contains("Content3", s.Show("Page12LoginAwards/ContentBgSprite"));
            Assert.DoesNotContain("Content1", s.Show("Page12LoginAwards/ContentBgSprite"));
            s.Do("click TitleMenuButton/Back");
            // Leaving the page marks guide step 1 as done in the save.
            Assert.True(SavedBool(s, "FingerConduct1"));
        }
    }

    [Theory]
    [InlineData(-1, "Missile", 15)]
    [InlineData(-2, "Gold", 19000)]
    public void LoginStreakGoesOnTheNextDayAndStartsAgainAfterAMissedDay(int lastClaim, string key, int value)
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            // IsTodayAward holds the date of the last claim as a string. Yesterday (-1) continues
            // the streak to day 2, whose reward lifts missiles from 5 to 15. Two days back (-2)
            // restarts it at day 1, which gives 1000 gold (18000 → 19000).
            s.Call("PlayerGameStatusSys", "SetString", "IsTodayAward", DateTime.Today.AddDays(lastClaim).ToString());
            s.Call("PlayerGameStatusSys", "SetInt", "CombeLoginTimes", 1);
            s.Do("click Page3ShowPage/ButtonLoginAwards", Receive, "wait 1.5");
            Assert.Equal(value, s.Saved(key));
            Assert.Equal(lastClaim == -1 ? 2 : 1, s.Saved("CombeLoginTimes"));
        }
    }

    [Fact]
    public void StoreButtonsStartTheirPurchaseAndTheBannerOpensTheFirstPurchaseOffer()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            s.Do("click Page3ShowPage/ButtonStore");
            // With Billing unpaid, each store button prints its purchase as not paid.
            Assert.Contains("PAY007 not paid", s.Do("click Page18StorePage/Products/Product6", "wait 0.1"));
            s.Do("click Page18StorePage/FirstBuy");
            // The regex allows newlines between the three parts, since the printed tree runs over
            // several lines.
            Assert.Matches("FirstAward(.|\n)*NowPrice \"Now 10\"(.|\n)*MissileCount \"x15\"", s.Show("GlobalInit/UI/PageAward"));
            Assert.Contains("PAY008 not paid", s.Do("click PageAward/FirstAward/priceList/Pro1/Product7", "wait 0.1"));
            s.Do("click PageAward/FirstAward/CloseButton");
            Assert.DoesNotContain("PageAward", Pages(s));
        }
    }

    [Fact]
    public void AwardOfferShowsItsPackAndBuyStartsItsPurchase()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            object go = s.Call("UnityEngine.Engine", "SceneObject", "GlobalInit/UI/PageAward", null, new Type[0]);
            // CurrentAwardType has to be set before ShowAward, which shows the pack of the current
            // type. Super shows no prop counts; Good shows a nitrogen count.
            s.Set("Config", "CurrentAwardType", s.EnumValue("AwardType", "Super"));
            ((dynamic)go).GetComponent("PageAward").ShowAward();
            Assert.DoesNotContain("PropCount", s.Show("GlobalInit/UI/PageAward"));
            s.Set("Config", "CurrentAwardType", s.EnumValue("AwardType", "Good"));
            ((dynamic)go).GetComponent("PageAward").ShowAward();
            Assert.Contains("NitrogenCount \"x", s.Show("GlobalInit/UI/PageAward"));
            string offer = s.Show("GlobalInit/UI/PageAward");
            Assert.True(offer.Contains("Title \"Starter Pack\"") && offer.Contains("NowPrice \"Now 6\""), offer);
            // The buy button starts its purchase, and the offer page closes whether or not it is
            // paid.
            Assert.Contains("PAY002 not paid", s.Do("click PageAward/Award/BuyButton", "wait 0.1"));
            Assert.DoesNotContain("PageAward", Pages(s));
        }
    }

    [Fact]
    public void GuideStepsShowOnceAndTheSavedGameSurvivesARestart()
    {
        // The second session reuses this save directory, so it reads the same saved game with
        // fresh static state.
        string saveDir;
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            s.Do("click Page3ShowPage/ButtonPlay");
            // The guide points at Buy, then at Continue, then at the scene grid, one step after
            // another.
            Assert.Contains("Page10Buy", s.Show("GlobalInit/UI/FingerConduct"));
            s.Do(Buy);
            Assert.Contains("Page10Continue", s.Show("GlobalInit/UI/FingerConduct"));
            s.Do(Buy, "wait 0.1");
            Assert.Contains("Page4Scene", s.Show("GlobalInit/UI/FingerConduct"));
            // Unlocking scene 2 costs 5000 and the upgrade in the refit page costs 500, so the
            // gold ends at 18000 − 5000 − 500 = 12500.
            s.Do("click SelectScene/Grid/Scene2/Lock");
            s.Do(PreRace);
            s.Do("click Page6BeginGame/Bottom/ChangeMoto", Upgrade);
            Assert.True(SavedBool(s, "FingerConduct3") && SavedBool(s, "FingerConduct4") && SavedBool(s, "FingerConduct13"));
            saveDir = s.SaveDir;
        }
        using (GameSession s = new GameSession(saveDir))
        {
            // The newbie pack is already taken, so Start goes straight to the menu.
            s.Do("click Page1HomePage/ButtonStart", "click Page3ShowPage/ButtonPlay", "wait 0.1");
            // The finished guide steps are not shown again after the restart.
            Assert.DoesNotContain("FingerConduct", Pages(s));
            Assert.Equal(new[] { 12500, 5 }, new[] { s.Saved("Gold"), s.Saved("Missile") });
            dynamic moto = ((dynamic)s.Get("GameConfig", "Motos"))[0];
            Assert.True(moto.Unlocked && moto.Level == 2 && ((dynamic)s.Get("GameConfig", "Scenes"))[1].Unlocked);
        }
    }

    [Fact]
    public void GetProductOffersTheCheapestPackCoveringTheShortfall()
    {
        using (GameSession s = new GameSession())
        {
            s.ToMenu();
            dynamic products = s.Get("GameConfig", "Products");
            // From 18000 gold, a price of 20000 is 2000 short and gets the "2000 Gold" pack; 30000
            // is 12000 short and gets "15000 Gold". A need for emeralds alone gets an emerald
            // pack, and a need for both gets "Silver Pack". No pack covers 500 emeralds, so the
            // result is null.
            Assert.Equal("2000 Gold", products.GetProduct(20000).Name);
            Assert.Equal("15000 Gold", products.GetProduct(30000).Name);
            Assert.Equal("120 Emeralds", products.GetProduct(0, 60).Name);
            Assert.Equal("Silver Pack", products.GetProduct(45000, 100).Name);
            Assert.Null(products.GetProduct(0, 500));
        }
    }

    [Fact]
    public void RefusedBuysNeverTakeTheWalletBelowZero()
    {
        using (GameSession s = new GameSession())
        {
            // Marking the pack as taken skips it, so the wallet starts at zero.
            s.Call("PlayerGameStatusSys", "SetString", "IsNewbiePacks", "YES");
            // The first bike is still free, but the second is refused with no gold.
            s.Do("click Page1HomePage/ButtonStart", "click Page3ShowPage/ButtonPlay", Buy, Right, "wait 1", Buy);
            Assert.False(((dynamic)s.Get("GameConfig", "Motos"))[1].Unlocked);
            // Continue leads to the scenes, where unlocking scene 2 is refused.
            s.Do(Left, "wait 1", Buy, "wait 0.1", "click SelectScene/Grid/Scene2/Lock");
            s.Do(PreRace);
            // The nitrogen buy and both upgrades are refused in turn. Afterwards scene 2 stays
            // locked, the bike stays at level 1, and gold and nitrogen stay at 0.
            s.Do("click Page6BeginGame/StageProperty/Props2/Buy2", "wait 0.1", "click Page6BeginGame/Bottom/ChangeMoto",
                Upgrade, TopLevel);
            Assert.False(((dynamic)s.Get("GameConfig", "Scenes"))[1].Unlocked);
            Assert.Equal(1, ((dynamic)s.Get("GameConfig", "Motos"))[0].Level);
            Assert.Equal(new[] { 0, 0 }, new[] { s.Saved("Gold"), s.Saved("Nitrogen") });
        }
    }

    [Fact]
    public void APaidFirstPurchaseGrantsThePackTwiceWithTheBonusAndOffersTheBike()
    {
        using (GameSession s = new GameSession())
        {
            // With Billing.Paid set, purchases complete and credit their rewards.
            s.Set("Billing", "Paid", true);
            s.ToMenu();
            s.Do("click Page3ShowPage/ButtonStore", "click Page18StorePage/Products/Product6", "wait 0.1");
            // Product6 adds 8000 gold (18000 → 26000), counts it in GoldByPurchase and adds 6 to
            // the purchase total. The first-purchase banner is still shown afterwards.
            Assert.Equal(new[] { 26000, 8000 }, new[] { s.Saved("Gold"), s.Saved("GoldByPurchase") });
            Assert.Equal(6f, s.Call("PlayerGameStatusSys", "GetFloat", "PurchaseTotalPrice", 0f));
            Assert.Contains("FirstBuy", s.Show("Page18StorePage"));

            s.Do("click Page18StorePage/FirstBuy", "click PageAward/FirstAward/priceList/Pro1/Product7", "wait 0.1");
            // The first-purchase pack is credited twice: 2 × 15000 gold, 2 × 30 emeralds and 2 ×
            // 15 missiles on top of the starting 5. It then clears the first-purchase flag and
            // banner, unlocks bike 1 and shows a tip.
            Assert.Equal(new[] { 26000 + 2 * 15000, 2 * 30, 5 + 2 * 15 }, new[] { s.Saved("Gold"), s.Saved("Emerald"), s.Saved("Missile") });
            Assert.False(SavedBool(s, "IsFirstPurchase") || s.Show("Page18StorePage").Contains("FirstBuy"));
            Assert.True(((dynamic)s.Get("GameConfig", "Motos"))[1].Unlocked);
            Assert.Contains("TipMessage", s.Show("GlobalInit/UI/PageAward"));
        }
    }
}
