/*
 * Runs the entry panel for two kinds of timed tournament, ElitePK and WholePeople, each entered
 * with either gold or emeralds. OnEnable picks the panel for Config.competitionType and finds its
 * labels and buttons. It marks entries already made, wires the two buttons and fills random player
 * counts. A click stores Config.comeType and calls begainGame. That method takes the entry fee, or
 * starts a purchase and stops when funds are short. Otherwise it records start times through
 * UpdateTime and opens the scene-select window. ElitePK entries are remembered by saved flags, and
 * WholePeople entries by whether NetService reports under 12 hours remaining.
 */
using UnityEngine;

public class GameSelectCome : MonoBehaviour
{
    private GameObject btnGoldCome;
    private GameObject btnJewelCome;
    /// <summary>
    /// Entry fees, set in begainGame for the current tournament kind before they are compared with
    /// the player's balance.
    /// </summary>
    private int emerald;
    private int gold;
    /// <summary>
    /// ElitePK entry flags. OnEnable resets them to false, then loads them from saved status while
    /// the ElitePK panel is open.
    /// </summary>
    private bool isPkGold;
    private bool isPkJewel;
    private UILabel lbGoldCome;
    private UILabel lbGoldPeopleCount;
    private UILabel lbJewelCome;
    private UILabel lbJewelPeopleCount;
    private GameObject panelPeople;
    private GameObject panelPK;

    private void Awake()
    {
        panelPeople = transform.FindChild("WholePeople").gameObject;
        panelPK = transform.FindChild("ElitePK").gameObject;
    }

    private void begainGame()
    {
        if (Config.competitionType == RaceCategory.ElitePK)
        {
            // ElitePK costs 10 emeralds or 5000 gold.
            emerald = 10;
            gold = 5000;
            // A player who has already entered skips the charge and goes straight to scene select.
            if (!isPkJewel && Config.comeType == GameComeType.Emerald)
            {
                // An equal balance is enough: 10 emeralds from 12 leaves 2.
                if (emerald <= GameConfig.Products.EmeraldCount)
                {
                    GameConfig.Products.EmeraldCount -= emerald;
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.ElitePK + "_" + VirtualCurrencyType.ByEmeraldIn, 1, emerald, PropType.Emerald);
                }
                else
                {
                    // When the player is short, this looks up a product for the missing currency
                    // and starts payment. The early return means no window opens and nothing is
                    // recorded, so the player has to press the button again after buying.
                    ProductAttribute product = GameConfig.Products.GetProduct(0, emerald);
                    if (product != null) product.Pay(null, null, null);
                    return;
                }
                // Set only after a successful charge, so the next OnEnable labels the button as
                // entered.
                PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkJewel.ToString(), true);
            }
            if (!isPkGold && Config.comeType == GameComeType.Gold)
            {
                if (gold <= GameConfig.Products.GoldCount)
                {
                    GameConfig.Products.GoldCount -= gold;
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.ElitePK + "_" + VirtualCurrencyType.ByGoldIn, 1, gold);
                }
                else
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(gold, 0);
                    if (product != null) product.Pay(null, null, null);
                    return;
                }
                PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkGold.ToString(), true);
            }
        }
        // A separate check rather than an else. Each block acts only for its own competition type.
        if (Config.competitionType == RaceCategory.WholePeople)
        {
            // WholePeople costs 5 emeralds or 3000 gold.
            emerald = 5;
            gold = 3000;
            // 12 or more remaining hours counts as not entered, matching the label test in
            // OnEnable. Below 12 hours no fee is taken and the player goes on to scene select.
            if (NetService.GameResidueJewelTime.TotalHours >= 12 && Config.comeType == GameComeType.Emerald)
            {
                // Uses the same rule as ElitePK: the player is short only when the fee is larger
                // than the balance, so an exact balance pays.
                if (emerald > GameConfig.Products.EmeraldCount)
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(0, emerald);
                    if (product != null) product.Pay(null, null, null);
                    return;
                }
                GameConfig.Products.EmeraldCount -= emerald;
                TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.WholePeople + "_" + VirtualCurrencyType.ByEmeraldIn, 1, emerald, PropType.Emerald);
            }

            if (NetService.GameResidueGoldTime.TotalHours >= 12 && Config.comeType == GameComeType.Gold)
            {
                if (gold > GameConfig.Products.GoldCount)
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(gold, 0);
                    if (product != null) product.Pay(null, null, null);
                    return;
                }
                GameConfig.Products.GoldCount -= gold;
                TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.WholePeople + "_" + VirtualCurrencyType.ByGoldIn, 1, gold);
            }
        }
        // Reached only when the fee was paid or no fee was due.
        UpdateTime();
        GameChampionship.showWindows("Win6ScenesSelect", true);
    }

    private void GoldCome(GameObject btn)
    {
        Config.comeType = GameComeType.Gold;
        begainGame();
        // Moves the close button to y 460 after a click, even when begainGame returned to start a
        // purchase. OnEnable puts it back at 170.
        transform.parent.FindChild("PanelLong/btnClose").localPosition = new Vector3(277.2f, 460f, 0);
    }

    private void JewelCome(GameObject btn)
    {
        Config.comeType = GameComeType.Emerald;
        begainGame();
        transform.parent.FindChild("PanelLong/btnClose").localPosition = new Vector3(277.2f, 460f, 0);
    }

    private void OnEnable()
    {
        isPkGold = false;
        isPkJewel = false;

        // Every type other than ElitePK uses the WholePeople layout and its time-based entry test.
        if (Config.competitionType == RaceCategory.ElitePK)
        {
            transform.parent.FindChild("PanelLong/btnClose").localPosition = new Vector3(277.2f, 170f, 0);
            lbGoldPeopleCount = panelPK.transform.FindChild("GoldCome/PeopleCount").GetComponent<UILabel>();
            lbJewelPeopleCount = panelPK.transform.FindChild("JewelCome/PeopleCount").GetComponent<UILabel>();
            lbGoldCome = panelPK.transform.FindChild("GoldCome/BtnGoldCome/Label").GetComponent<UILabel>();
            lbJewelCome = panelPK.transform.FindChild("JewelCome/BtnJewelCome/Label").GetComponent<UILabel>();

            // Clears this Page3ShowPage static each time the ElitePK panel opens.
            Page3ShowPage.isComptionAgain = false;
            panelPK.SetActive(true);
            panelPeople.SetActive(false);

            btnGoldCome = transform.FindChild("ElitePK/GoldCome/BtnGoldCome").gameObject;
            btnJewelCome = transform.FindChild("ElitePK/JewelCome/BtnJewelCome").gameObject;

            isPkGold = PlayerGameStatusSys.GetBool(GameDataKey.IsJoinPkGold.ToString(), false);
            isPkJewel = PlayerGameStatusSys.GetBool(GameDataKey.IsJoinPkJewel.ToString(), false);

            // The label shows the saved entry state, or the emerald fee when not yet entered.
            if (isPkJewel)
            {
                lbJewelCome.text = "已报名";
            }
            else
            {
                lbJewelCome.text = "×10 进入";
            }

            if (isPkGold)
            {
                lbGoldCome.text = "已报名";
            }
            else
            {
                lbGoldCome.text = "×5000 进入";
            }
        }
        else
        {
            transform.parent.FindChild("PanelLong/btnClose").localPosition = new Vector3(277.2f, 170f, 0);
            lbGoldPeopleCount = panelPeople.transform.FindChild("GoldCome/PeopleCount").GetComponent<UILabel>();
            lbJewelPeopleCount = panelPeople.transform.FindChild("JewelCome/PeopleCount").GetComponent<UILabel>();
            lbGoldCome = panelPeople.transform.FindChild("GoldCome/BtnGoldCome/Label").GetComponent<UILabel>();
            lbJewelCome = panelPeople.transform.FindChild("JewelCome/BtnJewelCome/Label").GetComponent<UILabel>();


            panelPeople.SetActive(true);
            panelPK.SetActive(false);

            btnGoldCome = transform.FindChild("WholePeople/GoldCome/BtnGoldCome").gameObject;
            btnJewelCome = transform.FindChild("WholePeople/JewelCome/BtnJewelCome").gameObject;


            // Under 12 remaining hours this currency's WholePeople race counts as already joined.
            if (NetService.GameResidueJewelTime.TotalHours < 12)
            {
                lbJewelCome.text = "已参赛";
            }
            else
            {
                lbJewelCome.text = "×5 进入";
            }
            if (NetService.GameResidueGoldTime.TotalHours < 12)
            {
                lbGoldCome.text = "已参赛";
            }
            else
            {
                lbGoldCome.text = "×3000 进入";
            }
        }

        // Assignment replaces the old handler, so the buttons found for the current panel get
        // exactly one click callback each.
        UIEventListener.Get(btnGoldCome).onClick = GoldCome;
        UIEventListener.Get(btnJewelCome).onClick = JewelCome;

        // Unity's integer Random.Range excludes its maximum, so the counts fall in 11000..12499
        // and 13000..14499. They are for display only.
        lbJewelPeopleCount.text = Random.Range(11000, 12500).ToString();
        lbGoldPeopleCount.text = Random.Range(13000, 14500).ToString();


    }

    private void Update()
    {

    }

    /// <summary>
    /// Records when a tournament was entered, after begainGame has taken the fee.
    /// </summary>
    private void UpdateTime()
    {
        if (Config.competitionType == RaceCategory.WholePeople)
        {
            if (Config.comeType == GameComeType.Gold)
            {
                // Checks the 12-hour rule again, so a race already joined keeps its first start
                // time and ranking.
                if (NetService.GameResidueGoldTime.TotalHours >= 12)
                {
                    // Stores the start time rounded down to the whole hour: 14:37 becomes 14:00
                    // the same day. It then builds a WholePeople ranking with 20 as its first
                    // argument.
                    PlayerGameStatusSys.Set(GameDataKey.CompetitionGoldStartTime.ToString(), NetService.TimeNow.Date.AddHours(NetService.TimeNow.Hour));
                    RankingControl.CreatePeopleRaceRanking(20, Config.comeType);
                }
            }
            else if (Config.comeType == GameComeType.Emerald)
            {
                if (NetService.GameResidueJewelTime.TotalHours >= 12)
                {
                    PlayerGameStatusSys.Set(GameDataKey.CompetitionJewelStartTime.ToString(), NetService.TimeNow.Date.AddHours(NetService.TimeNow.Hour));
                    RankingControl.CreatePeopleRaceRanking(20, Config.comeType);
                }
            }
        }

        if (Config.competitionType == RaceCategory.ElitePK)
        {
            // ElitePK stores the current time on every entry, whether a fee was charged or not.
            Config.CompetitionPKStartTime = NetService.TimeNow;
        }
    }
}
