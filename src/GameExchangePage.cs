/*
 * Drives the exchange-code panel: it validates the typed code, fetches its rewards through
 * GameExchange, grants them to the player and shows either a reward dialog or a short failure
 * message. A button click checks network reachability and the code format. It then starts a
 * coroutine that calls GetExchangeCode and passes the result to ResultDialogShowing. On success
 * that method adds each positive reward to the saved player data, fills up to five icon slots and
 * then sends PostExchangeCode for the same code. Failure messages hide after two seconds through
 * FailedMsgShow, which brings the input panel back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Logic.Kernel;
using Logic.Common;
using Logic.Manager;
using Velrarex.Organic;
using System.Security.Cryptography;
using Velrarex.Organic.Service;
using System.Text.RegularExpressions;
using Logic.Packet;
using Logic.Protocol;

public class GameExchangePage : MonoBehaviour
{
    Hashtable result = new Hashtable();

    GameObject exchangeSprite;
    GameObject failedMsg;

    UIInput input;
    GameObject msg;
    // Use this for initialization
    void Start()
    {
        // Child paths are resolved once here; the later handlers assume Start has run and that
        // every path exists, since a missing child makes .gameObject throw.
        exchangeSprite = transform.FindChild("ContentBgSprite/Content3/ExchangeSprite").gameObject;
        // Sets the localization key and also writes the localized text immediately.
        exchangeSprite.transform.FindChild("DescLabel").GetComponent<UILocalize>().key = "ExchangeDesc";
        exchangeSprite.transform.FindChild("DescLabel").GetComponent<UILabel>().text = Localization.Localize("ExchangeDesc");
        UIEventListener.Get(exchangeSprite.transform.FindChild("GameExchangeButton").gameObject).onClick = onClickGameExchangeButton;
        input = exchangeSprite.transform.FindChild("GameExchangeInput").GetComponent<UIInput>();

        msg = transform.FindChild("ContentBgSprite/Content3/Msg").gameObject;
        UIEventListener.Get(msg.transform.FindChild("CloseButton").gameObject).onClick = onClickMsgCloseButton;

        failedMsg = transform.FindChild("ContentBgSprite/Content3/FailedMsg").gameObject;
    }

    private void onClickGameExchangeButton(GameObject button)
    {
        #region 未联网
        // An offline device gets the network message without any request being made.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            ResultDialogShowing(null, ExchangeCode.Exchange_Network);
            return;
        }
        #endregion

        #region  输入有误
        // The trimmed code must be exactly ExchangeCodeLength (16) characters of ASCII letters and
        // digits; the regex matches any other character. For example, "ABCD-1234-EFGH-5" is 16
        // characters but fails on the dashes.
        if (string.IsNullOrEmpty(input.value) || input.value.Trim().Length != GameExchangeConfig.ExchangeCodeLength ||  Regex.IsMatch(input.value.Trim(), "[^a-zA-Z0-9]"))
        {
           
            ResultDialogShowing(null, ExchangeCode.Exchange_Input);
            return;
        }
        #endregion
        // Only the trimmed value is sent. The field keeps its text until the close button clears
        // it, and the success path relies on that when it resends the code.
        StartCoroutine(ExchangeThread(input.value.Trim()));
    }
    IEnumerator ExchangeThread(string code)
    {
        // GetExchangeCode blocks until the reply arrives or 12 seconds pass, so the frame stalls
        // here even though this runs as a coroutine.
        Hashtable result = GameExchange.GetExchangeCode(Config.AppID, Config.DevicesID, code);
        // Yielding an object that is not a yield instruction just waits one frame before the
        // dialog is shown.
        yield return result;
        
       // Exchange_Null marks a completed request. A null result covers network errors, timeouts,
       // server error text and empty replies alike, and all of them show the generic failure
       // message.
       ResultDialogShowing(result, ExchangeCode.Exchange_Null);
    }

    /// <summary>
    /// Restores the input panel and clears the field, which also discards the code that the success
    /// path resent.
    /// </summary>
    void onClickMsgCloseButton(GameObject button)
    {
        msg.SetActive(false);
        exchangeSprite.SetActive(true);
        input.value = string.Empty;
    }

    /// <summary>
    /// error selects which message is shown, and hashTable is read only for Exchange_Null. Every
    /// branch hides the input panel first, so either the close button or FailedMsgShow must show it
    /// again.
    /// </summary>
    void ResultDialogShowing(Hashtable hashTable, ExchangeCode error)
    {
        exchangeSprite.SetActive(false);

        if (error == ExchangeCode.Exchange_Null)
        {
            #region 兑换成功
            if (hashTable != null)
            {
                msg.SetActive(true);
                msg.transform.FindChild("Label1").gameObject.SetActive(true);
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "ExchangeSuccess";
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().value = Localization.Localize("ExchangeSuccess");
                msg.transform.FindChild("Label2").gameObject.SetActive(false);
                ArrayList ItemList = new ArrayList();
                ArrayList TypeKeyList = new ArrayList();

                #region 金币


                // Each reward value arrives as a string and must parse as an integer; int.Parse
                // throws otherwise, which ends the method after any earlier rewards were already
                // applied.
                int gold = int.Parse(hashTable[GameExchangeConfig.GoodsGoldKey].ToString());
                // Zero or negative counts are skipped entirely: no grant, no analytics call and no
                // icon slot.
                if (gold > 0)
                {
                    ItemList.Add(gold);
                    TypeKeyList.Add(GameExchangeConfig.GoodsGoldKey);
                    // Gold goes both to the live product count and to a saved running total of
                    // gifted gold; emerald below does the same.
                    GameConfig.Products.GoldCount += gold;
                    PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), gold + PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()));

                    //----talking data
                    TalkingDataControl.TDReward(gold, RewardType.GameExchangeReward, PropType.Gold);
                }

                #endregion


                #region 钻石
                int emerald = int.Parse(hashTable[GameExchangeConfig.GoodsEmeraldKey].ToString());
                if (emerald > 0)
                {
                    ItemList.Add(emerald);
                    TypeKeyList.Add(GameExchangeConfig.GoodsEmeraldKey);
                    GameConfig.Products.EmeraldCount += emerald;
                    PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), emerald + PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString()));

                    //----talking data
                    TalkingDataControl.TDReward(emerald, RewardType.GameExchangeReward, PropType.Emerald);
                }

                #endregion

                #region 氮气
                int nitrogen = int.Parse(hashTable[GameExchangeConfig.GoodsNitrogenKey].ToString());
                if (nitrogen > 0)
                {
                    ItemList.Add(nitrogen);
                    TypeKeyList.Add(GameExchangeConfig.GoodsNitrogenKey);
                    // Nitrogen, invincible and missile are kept only as saved counters, each
                    // incremented from its current value.
                    PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + nitrogen);

                    //----talking data
                    TalkingDataControl.TDReward(nitrogen, RewardType.GameExchangeReward, PropType.Nitrogen);
                }

                #endregion

                #region 无敌
                int invincible = int.Parse(hashTable[GameExchangeConfig.GoodsInvincibleKey].ToString());
                if (invincible > 0)
                {
                    ItemList.Add(invincible);
                    TypeKeyList.Add(GameExchangeConfig.GoodsInvincibleKey);
                    PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + invincible);

                    //----talking data
                    TalkingDataControl.TDReward(invincible, RewardType.GameExchangeReward, PropType.Invincible);
                }
                #endregion

                #region 火箭
                int missile = int.Parse(hashTable[GameExchangeConfig.GoodsMissileKey].ToString());
                if (missile > 0)
                {
                    ItemList.Add(missile);
                    TypeKeyList.Add(GameExchangeConfig.GoodsMissileKey);
                    PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + missile);

                    //----talking data
                    TalkingDataControl.TDReward(missile, RewardType.GameExchangeReward, PropType.Missile);
                }
                #endregion

                // Flushes once, after all five grants have been written.
                PlayerGameStatusSys.Flush();

                // The five fixed slots item0..item4 are filled in grant order and the rest are
                // hidden. Example: if only gold 100 and nitrogen 3 are granted, ItemList is [100,
                // 3], item0 shows the coin icon with " x 100", item1 the nitrogen icon with " x
                // 3", and item2 to item4 are hidden.
                for (int i = 0; i < 5; i++)
                {
                    if (i < ItemList.Count)
                    {
                        msg.transform.FindChild("item" + i).gameObject.SetActive(true);
                        // TypeKeyList runs parallel to ItemList, so index i gives the reward type
                        // for the count shown in the same slot.
                        switch (TypeKeyList[i].ToString())
                        {
                            case GameExchangeConfig.GoodsGoldKey:
                                msg.transform.FindChild("item" + i).GetComponent<UISprite>().spriteName = "icon_money_y";

                                break;
                            case GameExchangeConfig.GoodsEmeraldKey:
                                msg.transform.FindChild("item" + i).GetComponent<UISprite>().spriteName = "icon_diamond_y";

                                break;
                            case GameExchangeConfig.GoodsNitrogenKey:
                                msg.transform.FindChild("item" + i).GetComponent<UISprite>().spriteName = "icon_win_goodd";

                                break;
                            case GameExchangeConfig.GoodsInvincibleKey:
                                msg.transform.FindChild("item" + i).GetComponent<UISprite>().spriteName = "icon_win_goodf";

                                break;
                            case GameExchangeConfig.GoodsMissileKey:
                                msg.transform.FindChild("item" + i).GetComponent<UISprite>().spriteName = "icon_win_goodb";
                                break;
                           
                        }
                        msg.transform.FindChild("item" + i).FindChild("Label").GetComponent<UILabel>().text = " x " + ItemList[i];
                    }
                    else
                    {
                        msg.transform.FindChild("item" + i).gameObject.SetActive(false);
                    }
                }
                // Sent only after the rewards are granted and flushed, using the code still in the
                // input field; the reply is discarded.
                GameExchange.PostExchangeCode(Config.AppID, Config.DevicesID, input.value.Trim());

            }
            #endregion

            #region 兑换失败
            else
            {
                failedMsg.SetActive(true);
                failedMsg.transform.FindChild("Label").gameObject.SetActive(true);
                failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().key = "ExchangeFaild";
                failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("ExchangeFaild");
                // Invoke finds FailedMsgShow by its name string, so renaming that method breaks
                // all three delayed calls without a compile error.
                Invoke("FailedMsgShow",2f);
            }
            #endregion
        }
        #region 输入有误
        else if (error == ExchangeCode.Exchange_Input)
        {
            // Uses the same show-then-restore pattern as the failure branch; only the localization
            // key differs.
            failedMsg.SetActive(true);
            failedMsg.transform.FindChild("Label").gameObject.SetActive(true);
            failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().key = "ExchangeInput";
            failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("ExchangeInput");
            Invoke("FailedMsgShow", 2f);
        }
        #endregion

        #region 网络异常
        else if (error == ExchangeCode.Exchange_Network)
        {
            failedMsg.SetActive(true);
            failedMsg.transform.FindChild("Label").gameObject.SetActive(true);
            failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().key = "ExchangeNetwork";
            failedMsg.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("ExchangeNetwork");
            Invoke("FailedMsgShow", 2f);
        }
        #endregion
    }

    /// <summary>
    /// Target of the delayed Invoke calls; it reverses the hiding done at the start of
    /// ResultDialogShowing.
    /// </summary>
    void FailedMsgShow()
    {
        failedMsg.SetActive(false);
        exchangeSprite.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
