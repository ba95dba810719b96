/*
 * Shows the revive offer after a failure and handles paying for it. The static DifferData builds
 * the shortfall text used here and by the failure panel: how much of the current mode's finish
 * condition remains, by mode type. SaveMe spends the price from the saved Gold balance, raises the
 * next price, hides the panel and resumes play. When the balance is short it starts a product
 * purchase at that price instead. Skip hides this panel and shows the sibling failed panel.
 */
using UnityEngine;
public class GameOverSaveMe : MonoBehaviour
{
    public GameObject roraBg;
    public GameObject btnSaveMe;
    public GameObject btnSkip;
    public UILabel lbSaveMeHint;
    public UILabel lbDiamonds;
    public GameObject panel;

    private string goods;
    private int modeIndex;

    public static float rmb;
    /// <summary>
    /// Each branch subtracts the run's progress from FinishCondation, so a run already past the
    /// target gives a negative number.
    /// </summary>
    public static string DifferData(int modeIndex, ModeType mType)
    {
        string hint = string.Empty;
        string unit = GameModeSelect.GetShowUnit();
        int currentPlayScore = (int)Config.currentPlayScore;
        if (mType == ModeType.Distance)
        {
            return (GameConfig.Modes[modeIndex].FinishCondation - (int)Config.currentPlayDistance) + " " + unit;
        }
        if (mType == ModeType.OverCar)
        {
            return (GameConfig.Modes[modeIndex].FinishCondation - Config.currentPlayOverCar) + " " + unit;
        }
        if (mType == ModeType.PerfectOverCar)
        {
            return (GameConfig.Modes[modeIndex].FinishCondation - Config.currentProfectOverCar) + " " + unit;
        }
        if (mType == ModeType.Score)
        {
            return (GameConfig.Modes[modeIndex].FinishCondation - currentPlayScore) + " " + unit;
        }
        if (mType == ModeType.Gold)
        {
            return (GameConfig.Modes[modeIndex].FinishCondation - Config.GoldByPlaying) + " " + unit;
        }
        if (mType == ModeType.Boss)
        {
            // Boss mode shows remaining boss health as a percentage. With FinishCondation 2000 and
            // damage 500, 500 * 100 / 2000 = 25, so 75% is shown. A mode type not listed returns
            // an empty string.
            hint = (100 - (int)(Config.currentBossDamage * 100f / GameConfig.Modes[modeIndex].FinishCondation)) + "% " + unit;
        }
        return hint;
    }

    void OnEnable()
    {
        lbSaveMeHint = transform.parent.FindChild("lbInfoShow/Label").GetComponent<UILabel>();
        lbDiamonds = transform.FindChild("lbzh").GetComponent<UILabel>();
        lbDiamonds.text = "×" + Config.currentGold;
        modeIndex = GameConfig.Modes.CurrentIndex;

        lbSaveMeHint.text = string.Format(Localization.Localize("FaildHint"), DifferData(modeIndex, GameConfig.Modes.CurrentType));

    }

    void SaveMe(GameObject btnSave)
    {
        int Diamonds = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
        // Config.currentGold is the revive price here. It is compared with the saved Gold balance
        // and deducted from it.
        if (Diamonds >= Config.currentGold)
        {
            Diamonds -= Config.currentGold;
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), Diamonds);
            // The price actually paid is kept before it is raised, for the analytics call below.
            int currentPrice = Config.currentGold;
            // Each revive raises the price by 2000, or 3000 on the M360 channel, capped at 10000.
            // For example, 9000 + 2000 = 11000 is clamped to 10000.
            if (Config.currentGold < 10000)
            {
                if (Config.channelId == ChannelID.M360)
                {
                    Config.currentGold += 3000;
                }
                else
                {
                    Config.currentGold += 2000;
                }
            }
            if (Config.currentGold > 10000)
            {
                Config.currentGold = 10000;
            }
            int savemeCount = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString(), 0) + 1;
            PlayerGameStatusSys.SetInt(GameDataKey.SaveMeCount.ToString(), savemeCount);
            PlayerGameStatusSys.Flush();
            panel = transform.parent.parent.gameObject;
            panel.SetActive(false);
            GameControl.PlayBySaveMe();
            Config.currentSavemeCount++;
            TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.SaveMePur.ToString(), Config.currentSavemeCount, (double)currentPrice, PropType.Emerald);
        }
        else
        {
            // When the balance is too low, a product priced at the revive cost is looked up.
            // Nothing happens if none exists.
            ProductAttribute product = GameConfig.Products.GetProduct(Config.currentGold, 0);
            if (product != null)
                product.Pay(null, null, null);
        }
    }

    void Skip(GameObject btnSave)
    {
        //任务提示;
        panel = transform.parent.parent.gameObject;
        panel.SetActive(false);
        // Climbs one level above the shared parent to find the failed panel and activates it.
        panel = transform.parent.parent.parent.FindChild("failed").gameObject;
        panel.SetActive(true);
    }
    void Start()
    {
        // Handlers and static labels are set once in Start. OnEnable re-reads the hint and price
        // on every showing.
        UIEventListener.Get(btnSaveMe).onClick = SaveMe;
        UIEventListener.Get(btnSkip).onClick = Skip;
        transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("Resurrection");
        btnSkip.transform.FindChild("Background/Label").GetComponent<UILabel>().text = Localization.Get("Skip");
        
    }

    void Update()
    {

    }
}
