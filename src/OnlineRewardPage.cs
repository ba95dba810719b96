/*
 * Builds and drives a scrollable list of online rewards from OnlineRewardConfig's reward table,
 * and lets the player claim them. Update polls the network and the config: once the table has been
 * downloaded and parsed, it calls InitObject. InitObject clones one template row per reward, fills
 * in its text and icons, and wires each row's button to onClickReceivedButton. A claim marks the
 * reward as taken, adds it to the player's stored totals, flushes them and shows a result panel
 * that hides itself two seconds later. OnEnable refreshes the rows whenever the page is shown
 * again, and shows a fixed message when there are no rewards.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnlineRewardPage : MonoBehaviour
{
    private GameObject grid;
    /// <summary>
    /// Set by Update after the first InitObject call. OnEnable only refreshes rows when this is
    /// true, since rows exist only after that call.
    /// </summary>
    private bool isFirstCompleted;
    /// <summary>
    /// Marks that the reward list was found empty, so Update asks
    /// OnlineRewardConfig.getInstance(false) once the network is reachable. It is cleared by that
    /// request and by a finished InitObject.
    /// </summary>
    private bool isNetworkControl;
    /// <summary>
    /// Set by a successful claim so that the next Update redraws the claimed row at itemIndex and
    /// the prompt badge.
    /// </summary>
    private bool isStausChanged;
    /// <summary>
    /// Scratch row, used only while InitObject creates and positions the rows.
    /// </summary>
    private GameObject item;
    private int itemIndex;
    /// <summary>
    /// Reward table from OnlineRewardConfig, holding RewardAttribute values at indexes 0 to
    /// RewardLength - 1. The rows in items use the same indexes.
    /// </summary>
    private Hashtable itemRewardTable;
    /// <summary>
    /// The OnlineRewardSprite child of each row. onClickReceivedButton matches a pressed button's
    /// parent against these entries.
    /// </summary>
    private GameObject[] items;
    private GameObject label;
    private GameObject msg;
    private GameObject onlineNumPrompt;
    private GameObject prefab;
    /// <summary>
    /// Gold and emerald amounts last computed from a recent purchase (condition types 11 and 12).
    /// They are kept so that ResultDialogShowing shows the computed number rather than the
    /// configured fraction.
    /// </summary>
    private int rewardEmeraldAmount;
    private int rewardGoldAmount;
    private GameObject tab2Btn;

    /// <summary>
    /// The label is cached here because OnEnable, which runs after Awake, may write a message to it
    /// before InitObject has run.
    /// </summary>
    private void Awake()
    {
        this.label = base.transform.FindChild("ContentBgSprite/Content2/Label").gameObject;
    }

    /// <summary>
    /// Syncs one row with its reward. For RewardType 0 to 4, exactly one of the five icon sprites
    /// under CountLabel is shown, and any other type leaves the icons as they were. The button's
    /// visibility, enabled state and localized caption follow RewardStatus.
    /// </summary>
    private void FlashCondition(RewardAttribute ra, int i)
    {
        switch (ra.RewardType)
        {
            case 0:
                this.items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(true);
                this.items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                break;

            case 1:
                this.items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(true);
                this.items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                break;

            case 2:
                this.items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(true);
                this.items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                break;

            case 3:
                this.items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(true);
                this.items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                break;

            case 4:
                this.items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                this.items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(true);
                break;
        }
        // Status 1 can be claimed; 2 is claimed (button hidden); 0 (unearned) and 3 (expired) show it disabled.
        this.items[i].transform.FindChild("Button").gameObject.SetActive(ra.RewardStatus != 2);
        this.items[i].transform.FindChild("Button").GetComponent<UIButton>().isEnabled = ra.RewardStatus == 1;
        this.items[i].transform.FindChild("Button/Label").GetComponent<UILabel>().text = Localization.Get((ra.RewardStatus == 1) ? "Available" : "Unavailable");
    }

    /// <summary>
    /// True only when the device reports no internet reachability at all; any carrier or local
    /// network counts as reachable.
    /// </summary>
    private bool getNetworkisNoReachable()
    {
        return (Application.internetReachability == NetworkReachability.NotReachable);
    }

    /// <summary>
    /// Builds the rows once the config has parsed its data, in two passes. The first pass creates
    /// and positions RewardLength rows named Item0, Item1 and so on. The second pass looks each row
    /// up by that name, so the naming in the first pass must stay in step with it. Any exception is
    /// logged and stops setup at that step, leaving later rows unfilled.
    /// </summary>
    private void InitObject()
    {
        try
        {
            this.grid = base.transform.FindChild("ContentBgSprite/Content2/ScrollViewPanel/UIGrid").gameObject;
            // The grid's first child is both row 0 and the template to clone. Activating it first
            // makes the clones active as well.
            this.prefab = this.grid.transform.GetChild(0).gameObject;
            this.prefab.SetActive(true);
            this.onlineNumPrompt = base.transform.FindChild("Tab2/Prompt").gameObject;
            this.msg = base.transform.FindChild("ContentBgSprite/Content2/MsgPanel/Msg").gameObject;
            // When there is no instance, the table stays null, and the second loop then throws
            // into the catch below.
            this.itemRewardTable = (OnlineRewardConfig.getInstance(true) == null) ? null : OnlineRewardConfig.rewardTable;
            this.items = new GameObject[OnlineRewardConfig.RewardLength];
            for (int i = 0; i < OnlineRewardConfig.RewardLength; i++)
            {
                if (i == 0)
                {
                    this.item = this.prefab;
                }
                else
                {
                    this.item = UnityEngine.Object.Instantiate(this.prefab) as GameObject;
                    // The clone is parented to the grid before its local transform is set, so the
                    // position below is relative to the grid.
                    this.item.transform.parent = this.grid.transform;
                }
                this.item.name = "Item" + i;
                // Rows stack downward by ItemHeight from ItemStartPos. For example, with a start
                // of 0 and a height of 100, Item2 sits at y = -200.
                this.item.transform.localPosition = new Vector3(0f, (float)(OnlineRewardConfig.ItemStartPos - (OnlineRewardConfig.ItemHeight * i)), 0f);
                this.item.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                this.item.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            for (int j = 0; j < OnlineRewardConfig.RewardLength; j++)
            {
                RewardAttribute rewardAttribute = this.itemRewardTable[j] as RewardAttribute;
                // The path uses the name set in the first loop. The Button found under this sprite
                // is its direct child, which onClickReceivedButton relies on.
                this.items[j] = base.transform.FindChild("ContentBgSprite/Content2/ScrollViewPanel/UIGrid/Item" + j + "/OnlineRewardSprite").gameObject;
                this.items[j].transform.FindChild("TitleLabel").GetComponent<UILabel>().text = rewardAttribute.RewardTitle;
                this.items[j].transform.FindChild("DescLabel").GetComponent<UILabel>().text = rewardAttribute.RewardDesc;
                // Condition types 11 and 12 store a fraction of a recent purchase rather than a
                // count, so the amount is shown as a percentage: "0.5" becomes "+50%".
                if ((rewardAttribute.ConditionType == 11) || (rewardAttribute.ConditionType == 12))
                {
                    this.items[j].transform.FindChild("CountLabel").GetComponent<UILabel>().text = "+" + (float.Parse(rewardAttribute.RewardAmount) * 100f) + "%";
                }
                else
                {
                    this.items[j].transform.FindChild("CountLabel").GetComponent<UILabel>().text = rewardAttribute.RewardAmount.ToString();
                }
                this.FlashCondition(rewardAttribute, j);
                // Assigning onClick replaces any handler set earlier rather than adding another.
                UIEventListener.Get(this.items[j].transform.FindChild("Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickReceivedButton);
            }
            this.NumPromptInit();
            // Clears any empty-list or offline message now that rows exist.
            this.label.GetComponent<UILabel>().text = string.Empty;
        }
        catch (Exception exception)
        {
            Debug.Log("init onlinepage error: " + exception.Message);
        }
    }

    /// <summary>
    /// Shows the tab badge with the count from RewardNumPrompt.getOnlneRewardNum when that count is
    /// above zero, and hides it otherwise.
    /// </summary>
    private void NumPromptInit()
    {
        int onlineRewardNum = RewardNumPrompt.getOnlneRewardNum();
        if (onlineRewardNum > 0)
        {
            this.onlineNumPrompt.SetActive(true);
            this.onlineNumPrompt.transform.FindChild("Label").GetComponent<UILabel>().text = onlineRewardNum.ToString();
        }
        else
        {
            this.onlineNumPrompt.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the pressed row by comparing the button's parent with each entry of items, and grants
    /// the reward only if its status is 1. The status is set to 2 before anything is granted, so a
    /// repeated press on the same row stops at the status check.
    /// </summary>
    private void onClickReceivedButton(GameObject button)
    {
        for (int i = 0; i < OnlineRewardConfig.RewardLength; i++)
        {
            if (this.items[i] == button.transform.parent.gameObject)
            {
                this.itemIndex = i;
                RewardAttribute ra = this.itemRewardTable[this.itemIndex] as RewardAttribute;
                if (ra.RewardStatus != 1)
                {
                    break;
                }
                ra.RewardStatus = 2;
                switch (ra.RewardType)
                {
                    case 0:
                    {
                        // Gold received as gifts is tracked separately: the stored GoldByPresent
                        // total is read first, then written back with this reward added.
                        int rewardGold = PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString());
                        if (ra.ConditionType == 11)
                        {
                            // Condition 11 scales the player's most recent gold purchase by the
                            // configured fraction and truncates the result: a purchase of 300 with
                            // "0.5" gives 150.
                            this.rewardGoldAmount = (int) (PlayerGameStatusSys.GetInt(GameDataKey.NearestPurGoldCount.ToString()) * float.Parse(ra.RewardAmount));
                            GameConfig.Products.GoldCount += this.rewardGoldAmount;
                            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), this.rewardGoldAmount + rewardGold);
                            TalkingDataControl.TDReward(this.rewardGoldAmount, RewardType.OnlineReward, PropType.Gold);
                        }
                        else
                        {
                            GameConfig.Products.GoldCount += int.Parse(ra.RewardAmount);
                            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), int.Parse(ra.RewardAmount) + rewardGold);
                            TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Gold);
                        }
                        break;
                    }
                    case 1:
                    {
                        int rewardEmerald = PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString());
                        if (ra.ConditionType == 12)
                        {
                            // Same as the gold case, using the most recent emerald purchase and
                            // condition 12.
                            this.rewardEmeraldAmount = (int) (PlayerGameStatusSys.GetInt(GameDataKey.NearestPurEmeraldCount.ToString()) * float.Parse(ra.RewardAmount));
                            GameConfig.Products.EmeraldCount += this.rewardEmeraldAmount;
                            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), this.rewardEmeraldAmount + rewardEmerald);
                            TalkingDataControl.TDReward(this.rewardEmeraldAmount, RewardType.OnlineReward, PropType.Emerald);
                        }
                        else
                        {
                            GameConfig.Products.EmeraldCount += int.Parse(ra.RewardAmount);
                            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), int.Parse(ra.RewardAmount) + rewardEmerald);
                            TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Emerald);
                        }
                        break;
                    }
                    case 2:
                        // Shield, missile and nitrogen rewards add the parsed amount to their own
                        // stored counters and leave the gift totals untouched.
                        PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + int.Parse(ra.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Invincible);
                        break;

                    case 3:
                        PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + int.Parse(ra.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Missile);
                        break;

                    case 4:
                        PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + int.Parse(ra.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Nitrogen);
                        break;
                }
                // Flush persists the stored values. The row itself is redrawn later by Update
                // through isStausChanged, not here.
                PlayerGameStatusSys.Flush();
                this.isStausChanged = true;
                this.ResultDialogShowing(ra);
                break;
            }
        }
    }

    /// <summary>
    /// Runs each time the page is shown. After the first build, it reloads the table and redraws
    /// every row and the badge. With an empty table, it shows one fixed message when online and
    /// another when offline, and sets isNetworkControl so that Update requests the data once the
    /// network is available. Offline with a non-empty table, nothing changes.
    /// </summary>
    private void OnEnable()
    {
        if (!this.getNetworkisNoReachable())
        {
            if (this.isFirstCompleted && (OnlineRewardConfig.RewardLength != 0))
            {
                this.itemRewardTable = (OnlineRewardConfig.getInstance(true) == null) ? null : OnlineRewardConfig.rewardTable;
                for (int i = 0; i < OnlineRewardConfig.RewardLength; i++)
                {
                    RewardAttribute ra = this.itemRewardTable[i] as RewardAttribute;
                    this.FlashCondition(ra, i);
                }
                this.NumPromptInit();
            }
            else if (OnlineRewardConfig.RewardLength == 0)
            {
                this.isNetworkControl = true;
                this.label.GetComponent<UILabel>().text = "暂无在线活动";
            }
        }
        else if (this.getNetworkisNoReachable() && (OnlineRewardConfig.RewardLength == 0))
        {
            this.isNetworkControl = true;
            this.label.GetComponent<UILabel>().text = "您的网络不可用 \n\n\n 请开启网络获取超多奖励活动";
        }
    }

    /// <summary>
    /// Shows the result panel with a fixed headline, the icon matching RewardType and the amount.
    /// For conditions 11 and 12, the amount comes from fields set in onClickReceivedButton, so this
    /// must run after that computation; otherwise the configured amount string is shown.
    /// WaitingTime hides the panel two seconds later.
    /// </summary>
    private void ResultDialogShowing(RewardAttribute ra)
    {
        this.msg.SetActive(true);
        this.msg.transform.FindChild("Label1").GetComponent<UILabel>().text = "恭喜你获得";
        switch (ra.RewardType)
        {
            case 0:
                this.msg.transform.FindChild("Gold").gameObject.SetActive(true);
                this.msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                this.msg.transform.FindChild("Shield").gameObject.SetActive(false);
                this.msg.transform.FindChild("Missile").gameObject.SetActive(false);
                this.msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;

            case 1:
                this.msg.transform.FindChild("Gold").gameObject.SetActive(false);
                this.msg.transform.FindChild("Jewel").gameObject.SetActive(true);
                this.msg.transform.FindChild("Shield").gameObject.SetActive(false);
                this.msg.transform.FindChild("Missile").gameObject.SetActive(false);
                this.msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;

            case 2:
                this.msg.transform.FindChild("Gold").gameObject.SetActive(false);
                this.msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                this.msg.transform.FindChild("Shield").gameObject.SetActive(true);
                this.msg.transform.FindChild("Missile").gameObject.SetActive(false);
                this.msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;

            case 3:
                this.msg.transform.FindChild("Gold").gameObject.SetActive(false);
                this.msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                this.msg.transform.FindChild("Shield").gameObject.SetActive(false);
                this.msg.transform.FindChild("Missile").gameObject.SetActive(true);
                this.msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;

            case 4:
                this.msg.transform.FindChild("Gold").gameObject.SetActive(false);
                this.msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                this.msg.transform.FindChild("Shield").gameObject.SetActive(false);
                this.msg.transform.FindChild("Missile").gameObject.SetActive(false);
                this.msg.transform.FindChild("Nitrogen").gameObject.SetActive(true);
                break;
        }
        if (ra.ConditionType == 11)
        {
            this.msg.transform.FindChild("Label2").GetComponent<UILabel>().text = this.rewardGoldAmount.ToString();
        }
        else if (ra.ConditionType == 12)
        {
            this.msg.transform.FindChild("Label2").GetComponent<UILabel>().text = this.rewardEmeraldAmount.ToString();
        }
        else
        {
            this.msg.transform.FindChild("Label2").GetComponent<UILabel>().text = ra.RewardAmount.ToString();
        }
        base.Invoke("WaitingTime", 2f);
    }

    /// <summary>
    /// Does two jobs each frame. First, it applies a pending claim by redrawing only the claimed
    /// row and the badge. Then, while online, it drives loading: a single request when the list was
    /// empty, ParseXml whenever hasDownloaded is set, and InitObject once parsing reports
    /// completion.
    /// </summary>
    private void Update()
    {
        if (this.isStausChanged)
        {
            RewardAttribute ra = this.itemRewardTable[this.itemIndex] as RewardAttribute;
            this.FlashCondition(ra, this.itemIndex);
            this.isStausChanged = false;
            this.NumPromptInit();
        }
        if (!this.getNetworkisNoReachable())
        {
            if (this.isNetworkControl && (OnlineRewardConfig.RewardLength == 0))
            {
                // The flag is cleared so that this request is made once, until OnEnable sets the
                // flag again.
                this.isNetworkControl = false;
                OnlineRewardConfig.getInstance(false);
            }
            if (OnlineRewardConfig.hasDownloaded)
            {
                OnlineRewardConfig.ParseXml();
            }
            if (Config.RewardDataConfig._isOnlineXmlParseCompleted)
            {
                this.InitObject();
                // Clearing the shared completion flag keeps InitObject from running again on the
                // next frame. isFirstCompleted is set even if InitObject stopped on an exception.
                Config.RewardDataConfig._isOnlineXmlParseCompleted = false;
                this.isFirstCompleted = true;
                this.isNetworkControl = false;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from ResultDialogShowing.
    /// </summary>
    private void WaitingTime()
    {
        this.msg.SetActive(false);
    }
}
