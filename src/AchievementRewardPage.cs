/*
 * Drives the achievements screen. Awake clones the grid's template row once per configured entry,
 * fills in each row's text and reward icon, and wires its claim button. FlashCondition redraws one
 * row's progress label and button from the entry's saved RewardStatus, and records the first
 * claimable row in the static itemPosIndex. A claim grants the reward, saves the entry as status 2
 * and shows a result panel. Two seconds later the panel hides and Update animates the scroll, half
 * a row per frame, toward the next claimable row through ScrollViewItemConfig.
 */
using System.Collections;
using UnityEngine;

public class AchievementRewardPage : MonoBehaviour
{
    private GameObject grid;

    private GameObject item;

    private GameObject contentBg;

    private GameObject scrollView;

    private GameObject msg;

    private GameObject onlineNumPrompt;

    private GameObject[] items;

    /// <summary>
    /// Scroll position counted in rows; it is fractional mid-animation because scrollSpeed steps it
    /// by 0.5.
    /// </summary>
    public static float itemPosIndex;

    private Hashtable itemRewardTable;

    /// <summary>
    /// True only until the first OnEnable, so that call skips the redraw Awake has just done.
    /// </summary>
    private bool isFirst;

    private bool isScrollStatus = false;

    /// <summary>
    /// Set by a claim so the next Update redraws the claimed row.
    /// </summary>
    private bool isStausChanged = false;

    /// <summary>
    /// Latches once the first claimable row of a FlashCondition pass is found; OnEnable clears it
    /// before each full redraw.
    /// </summary>
    private bool isFirstItemPosIndex = false;

    /// <summary>
    /// Row most recently claimed, also the starting point of the scroll that follows the claim.
    /// </summary>
    private int itemIndex;

    private int itemIndexEnd;

    private float scrollSpeed = 0.5f;

    /// <summary>
    /// Amounts computed for the purchase-scaled rewards of condition types 11 and 12, kept so the
    /// result panel can show them.
    /// </summary>
    private int rewardEmeraldAmount, rewardGoldAmount;

    private void Awake()
    {
        isFirst = true;
        // Passing false means conditions are evaluated here only if the shared table is being
        // built by this call.
        itemRewardTable = AchievementRewardConfig.getInstance(false).rewardTable;
        items = new GameObject[AchievementRewardConfig.RewardLength];
        contentBg = transform.FindChild("ContentBgSprite").gameObject;
        scrollView = transform.FindChild("ContentBgSprite/ScrollViewPanel").gameObject;
        grid = transform.FindChild("ContentBgSprite/ScrollViewPanel/UIGrid").gameObject;
        // Child 0 is the template row and must already be named ItemAchieve0; clones 1 to
        // RewardLength-1 get matching names so the lookups below find every row.
        GameObject go = grid.transform.GetChild(0).gameObject;
        for (int i = 1; i < AchievementRewardConfig.RewardLength; i++)
        {
            item = (GameObject)Instantiate(go);
            item.transform.parent = grid.transform;
            item.name = "ItemAchieve" + i;
            // Starting heights step 212 apart from ItemStartPos, so row 2 starts at 342 - 424 =
            // -82, before the grid repositions its children at the end of Awake.
            item.transform.localPosition = new Vector3(0, AchievementRewardConfig.ItemStartPos - 212 * i, 0);
            item.transform.localRotation = new Quaternion(0, 0, 0, 0);
            item.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        for (int i = 0; i < AchievementRewardConfig.RewardLength; i++)
        {
            AchievementAttribute aa = (AchievementAttribute)itemRewardTable[i];
            // items holds each row's OnlineRewardSprite child rather than the row itself; the
            // claim handler depends on this by comparing it with the clicked button's parent.
            items[i] = transform.FindChild("ContentBgSprite/ScrollViewPanel/UIGrid/ItemAchieve" + i + "/OnlineRewardSprite").gameObject;
            items[i].transform.FindChild("TitleLabel").GetComponent<UILabel>().text = "[" + aa.RewardTitle + "]";
            items[i].transform.FindChild("DescLabel").GetComponent<UILabel>().text = aa.RewardDesc;

            items[i].transform.FindChild("CountLabel").GetComponent<UILabel>().text = aa.RewardAmount.ToString();
            // Exactly one of the five icons is shown for RewardType 0 to 4; any other value leaves
            // the template's icons as they were.
            switch (aa.RewardType)
            {
                case 0: items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(true);
                    items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                    break;
                case 1: items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(true);
                    items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                    break;
                case 2: items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(true);
                    items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                    break;
                case 3: items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(true);
                    items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(false);
                    break;
                case 4: items[i].transform.FindChild("CountLabel/CoinSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/JewelSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/ShieldSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/MissileSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("CountLabel/NitrogenSprite").gameObject.SetActive(true);
                    break;
            }

            FlashCondition(aa, i);

            UIEventListener.Get(items[i].transform.FindChild("Button").gameObject).onClick = onClickReceivedButton;
        }

        msg = transform.FindChild("ContentBgSprite/MsgPanel/Msg").gameObject;
        UIGrid uiGrid = grid.GetComponent<UIGrid>();
        uiGrid.repositionNow = true;
        uiGrid.Reposition();
    }

    /// <summary>
    /// Redraws row i from entry aa; each RewardStatus read here goes to saved storage again.
    /// </summary>
    private void FlashCondition(AchievementAttribute aa, int i)
    {
        // These condition types show no progress counter; every other type shows ConditionContent
        // over ConditionCompare, such as 3/10.
        if (aa.ConditionType == 1 || aa.ConditionType == 2 || aa.ConditionType == 11 || aa.ConditionType == 12 || aa.ConditionType == 19)
        {
            items[i].transform.FindChild("CompleteLabel").gameObject.SetActive(false);
        }
        else
        {
            items[i].transform.FindChild("CompleteLabel").gameObject.SetActive(true);
            items[i].transform.FindChild("CompleteLabel/ProgressLabel").GetComponent<UILabel>().text = aa.ConditionContent + "/" + aa.ConditionCompare;
        }
        // Status 0 and 3 show a disabled Unavailable button, 1 an enabled Available button, 2
        // hides the button and shows the received mark; other values leave the row's button as it
        // was.
        if (aa.RewardStatus == 0)
        {
            items[i].transform.FindChild("Button").gameObject.SetActive(true);
            items[i].transform.FindChild("HasReceivedSprite").gameObject.SetActive(false);
            items[i].transform.FindChild("Button").GetComponent<UIButton>().isEnabled = false;
            items[i].transform.FindChild("Button/Label").GetComponent<UILocalize>().key = "Unavailable";
            items[i].transform.FindChild("Button/Label").GetComponent<UILabel>().text = Localization.Get("Unavailable");
        }
        else if (aa.RewardStatus == 1)
        {
            items[i].transform.FindChild("Button").gameObject.SetActive(true);
            items[i].transform.FindChild("HasReceivedSprite").gameObject.SetActive(false);
            items[i].transform.FindChild("Button").GetComponent<UIButton>().isEnabled = true;
            items[i].transform.FindChild("Button/Label").GetComponent<UILocalize>().key = "Available";
            items[i].transform.FindChild("Button/Label").GetComponent<UILabel>().text = Localization.Get("Available");
            // Only the first status-1 row in a pass sets itemPosIndex; a pass with no claimable
            // row keeps the previous value.
            if (!isFirstItemPosIndex)
            {
                itemPosIndex = i;
                isFirstItemPosIndex = !isFirstItemPosIndex;
            }
           
        }
        else if (aa.RewardStatus == 2)
        {
            items[i].transform.FindChild("Button").gameObject.SetActive(false);
            items[i].transform.FindChild("HasReceivedSprite").gameObject.SetActive(true);
        }
        else if (aa.RewardStatus == 3)
        {
            items[i].transform.FindChild("Button").gameObject.SetActive(true);
            items[i].transform.FindChild("HasReceivedSprite").gameObject.SetActive(false);
            items[i].transform.FindChild("Button").GetComponent<UIButton>().isEnabled = false;
            items[i].transform.FindChild("Button/Label").GetComponent<UILocalize>().key = "Unavailable";
            items[i].transform.FindChild("Button/Label").GetComponent<UILocalize>().value = Localization.Localize("Unavailable");
        }
    }

    /// <summary>
    /// Identifies the clicked row by matching the button's parent against items, then grants that
    /// entry's reward and returns.
    /// </summary>
    private void onClickReceivedButton(GameObject button)
    {
        for (int i = 0; i < AchievementRewardConfig.RewardLength; i++)
        {
            if (items[i] == button.transform.parent.gameObject)
            {
                itemIndex = i;
                
                int gold, jewel;
                AchievementAttribute aa = (AchievementAttribute)itemRewardTable[itemIndex];
                // The entry is saved as claimed before anything is granted, and its row is redrawn
                // on the next Update through isStausChanged.
                aa.RewardStatus = 2;
                switch (aa.RewardType)
                {
                    // Gold goes both into GameConfig.Products.GoldCount and into the saved
                    // GoldByPresent running total.
                    case 0: gold = PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString());
                        if (aa.ConditionType == 11)
                        {
                            // Condition type 11 scales the last purchased gold count by
                            // RewardAmount and truncates: a saved count of 600 with RewardAmount
                            // 0.5 grants 300; other gold rewards add RewardAmount as a whole
                            // number.
                            rewardGoldAmount = (int)(PlayerGameStatusSys.GetInt(GameDataKey.NearestPurGoldCount.ToString()) * float.Parse(aa.RewardAmount));
                            GameConfig.Products.GoldCount += rewardGoldAmount;
                            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), rewardGoldAmount + gold);
                            TalkingDataControl.TDReward(rewardGoldAmount, RewardType.AchievementReward,PropType.Gold);
                        }
                        else
                        {
                            GameConfig.Products.GoldCount += int.Parse(aa.RewardAmount);
                            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), int.Parse(aa.RewardAmount) + gold);
                            TalkingDataControl.TDReward(int.Parse(aa.RewardAmount), RewardType.AchievementReward,PropType.Gold);
                        }
                        break;
                    case 1: jewel = PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString());
                        // Condition type 12 does the same for emeralds, using the last purchased
                        // emerald count.
                        if (aa.ConditionType == 12)
                        {
                            rewardEmeraldAmount = (int)(PlayerGameStatusSys.GetInt(GameDataKey.NearestPurEmeraldCount.ToString()) * float.Parse(aa.RewardAmount));
                            GameConfig.Products.EmeraldCount += rewardEmeraldAmount;
                            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), rewardEmeraldAmount + jewel);
                            TalkingDataControl.TDReward(rewardEmeraldAmount, RewardType.AchievementReward,PropType.Emerald);
                        }
                        else
                        {
                            GameConfig.Products.EmeraldCount += int.Parse(aa.RewardAmount);
                            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), int.Parse(aa.RewardAmount) + jewel);
                            TalkingDataControl.TDReward(int.Parse(aa.RewardAmount), RewardType.AchievementReward,PropType.Emerald);
                        }
                        break;
                    // Power-up rewards only raise the saved item count and have no purchase-scaled
                    // variant.
                    case 2: PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + int.Parse(aa.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(aa.RewardAmount), RewardType.AchievementReward,PropType.Invincible);
                        break;
                    case 3: PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + int.Parse(aa.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(aa.RewardAmount), RewardType.AchievementReward,PropType.Missile);
                        break;
                    case 4: PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + int.Parse(aa.RewardAmount));
                        TalkingDataControl.TDReward(int.Parse(aa.RewardAmount), RewardType.AchievementReward,PropType.Nitrogen);
                        break;
                }
                // This flush commits the balance changes; the status was already flushed by the
                // RewardStatus setter.
                PlayerGameStatusSys.Flush();
                isStausChanged = true;        
                ResultDialogShowing(aa);
                return;
            }
        }
    }

    /// <summary>
    /// On every enable after the first, all rows are redrawn from saved status and the first
    /// claimable row is searched again; in every case the view scrolls to itemPosIndex two seconds
    /// later.
    /// </summary>
    private void OnEnable()
    {
        if (!isFirst)
        {
            isFirstItemPosIndex = false;
            for (int i = 0; i < AchievementRewardConfig.RewardLength; i++)
            {
                AchievementAttribute aa = (AchievementAttribute)itemRewardTable[i];
                FlashCondition(aa, i);
            }
        }
        isFirst = false;
        Invoke("ScrollViewItemConfig", 2);
    }

    private void OnDisable()
    {
        Facade.Instance.ShowInterstitial(AD_POS.PP_ACHIVEMENT_CLOSE);//成就界面关闭
    }

    /// <summary>
    /// Shows the result panel with the icon for the reward type and the granted amount, then
    /// schedules WaitingTime two seconds later.
    /// </summary>
    private void ResultDialogShowing(AchievementAttribute aa)
    {
        msg.SetActive(true);
        switch (aa.RewardType)
        {
            case 0: msg.transform.FindChild("Gold").gameObject.SetActive(true);
                msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                msg.transform.FindChild("Shield").gameObject.SetActive(false);
                msg.transform.FindChild("Missile").gameObject.SetActive(false);
                msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;
            case 1: msg.transform.FindChild("Gold").gameObject.SetActive(false);
                msg.transform.FindChild("Jewel").gameObject.SetActive(true);
                msg.transform.FindChild("Shield").gameObject.SetActive(false);
                msg.transform.FindChild("Missile").gameObject.SetActive(false);
                msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;
            case 2: msg.transform.FindChild("Gold").gameObject.SetActive(false);
                msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                msg.transform.FindChild("Shield").gameObject.SetActive(true);
                msg.transform.FindChild("Missile").gameObject.SetActive(false);
                msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;
            case 3: msg.transform.FindChild("Gold").gameObject.SetActive(false);
                msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                msg.transform.FindChild("Shield").gameObject.SetActive(false);
                msg.transform.FindChild("Missile").gameObject.SetActive(true);
                msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
                break;
            case 4: msg.transform.FindChild("Gold").gameObject.SetActive(false);
                msg.transform.FindChild("Jewel").gameObject.SetActive(false);
                msg.transform.FindChild("Shield").gameObject.SetActive(false);
                msg.transform.FindChild("Missile").gameObject.SetActive(false);
                msg.transform.FindChild("Nitrogen").gameObject.SetActive(true);
                break;
        }
        // Types 11 and 12 show the amounts computed in the claim handler, since for them
        // RewardAmount is a multiplier rather than the amount granted.
        if (aa.ConditionType == 11)
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = rewardGoldAmount.ToString();
        }
        else if (aa.ConditionType == 12)
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = rewardEmeraldAmount.ToString();
        }
        else
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = aa.RewardAmount.ToString();
        }
        Invoke("WaitingTime", 2);
    }

    /// <summary>
    /// Turns itemPosIndex into a scroll offset of ItemHeight per row, clamped so the view stays
    /// within the list. With a 656-high view and 10 entries, index 3 (492) gives 0, index 5 gives
    /// 820, and index 6 (984) gives the last-screen offset 984.
    /// </summary>
    private void ScrollViewItemConfig()
    {
        UIPanel scrollPanel = scrollView.transform.GetComponent <UIPanel>();
        if (AchievementRewardConfig.ItemHeight * itemPosIndex > contentBg.transform.GetComponent<UISprite>().height 
            && AchievementRewardConfig.ItemHeight * itemPosIndex < AchievementRewardConfig.ItemHeight * AchievementRewardConfig.RewardLength - contentBg.transform.GetComponent<UISprite>().height)
        {
            scrollView.transform.localPosition = new Vector3(0, AchievementRewardConfig.ItemHeight * itemPosIndex, 0);
        }
        else if (AchievementRewardConfig.ItemHeight * itemPosIndex <= contentBg.transform.GetComponent<UISprite>().height)
        {
            scrollView.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (AchievementRewardConfig.ItemHeight * itemPosIndex >= AchievementRewardConfig.ItemHeight * AchievementRewardConfig.RewardLength - contentBg.transform.GetComponent<UISprite>().height)
        {
            scrollView.transform.localPosition = new Vector3(0, AchievementRewardConfig.ItemHeight * AchievementRewardConfig.RewardLength - contentBg.transform.GetComponent<UISprite>().height, 0);
        }
        // The clip offset is set to the negated position so the panel's clipping area stays over
        // the same screen region while its content moves.
        scrollPanel.clipOffset = -scrollView.transform.localPosition;
    }

    private void Update()
    {

        // Redraws the claimed row one frame after the click.
        if (isStausChanged)
        {
            AchievementAttribute aa = (AchievementAttribute)itemRewardTable[itemIndex];
            FlashCondition(aa, itemIndex);
            isStausChanged = false;
        }

        // Both ends are whole rows and 0.5 is exact in float, so the position lands exactly on
        // itemIndexEnd and the equality branch stops the animation; going from row 2 to row 5
        // takes six steps.
        if (isScrollStatus)
        {
            if (itemPosIndex < itemIndexEnd)
            {
                itemPosIndex += scrollSpeed;
                ScrollViewItemConfig();
            }
            else if (itemPosIndex > itemIndexEnd)
            {
                itemPosIndex -= scrollSpeed;
                ScrollViewItemConfig();
            }
            else if (itemPosIndex == itemIndexEnd)
            {
                isScrollStatus = false;
                itemPosIndex = itemIndexEnd;
                ScrollViewItemConfig();
            }
        }
    }

    /// <summary>
    /// Hides the result panel and, if any entry is still claimable, starts scrolling from the
    /// claimed row to the first such entry; with none claimable the view stays where it is.
    /// </summary>
    private void WaitingTime()
    {
        msg.SetActive(false);//领取成功界面消失
        for(int i = 0; i < AchievementRewardConfig.RewardLength; i++)
        { 
            AchievementAttribute aa = (AchievementAttribute)itemRewardTable[i];
            if (aa.RewardStatus == 1)
            {
                isScrollStatus = true;
                itemIndexEnd = i;
                itemPosIndex = itemIndex;
                break;
            }
        }
    }
}
