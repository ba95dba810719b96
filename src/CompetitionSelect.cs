/*
 * Drives the competition menu: one button starts an ElitePK run and the other a WholePeople run.
 * Each sets Config.competitionType before GameChampionship opens the next window. Network
 * reachability is checked asynchronously on each enable and kept in the static isNetOK. When it is
 * false, a button re-checks and shows a tip, so the player must press again. Before a WholePeople
 * run, the player's gold and emerald rankings are checked for a top-three place. A prize found
 * there is paid and shown in the success window, whose award button repeats the check for any
 * remaining prize.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompetitionSelect : MonoBehaviour
{
    GameObject btnElite;
    GameObject btnFaildAgain;
    GameObject btnSuccessAward;
    GameObject btnWholeP;
    List<PlayerInfo> GoldPlayInfo;
    GameObject imgSuccessAward;
    /// <summary>
    /// Static, so the result is shared by every instance and survives disabling; it stays false
    /// until a callback reports true.
    /// </summary>
    static bool isNetOK;
    List<PlayerInfo> JewelPlayInfo;
    /// <summary>
    /// Stays true while no prize has been paid in the current check, and decides whether to move on
    /// to the next window.
    /// </summary>
    bool isAward = true;
    void Awake()
    {
        btnWholeP = transform.FindChild("Petition1").gameObject;
        btnElite = transform.FindChild("Petition2").gameObject;
        UIEventListener.Get(btnElite).onClick = BtnElitePK;
        UIEventListener.Get(btnWholeP).onClick = BtnWholePeople;
        btnFaildAgain = transform.parent.FindChild("Win10FailedHint/BtnAgain").gameObject;
        btnSuccessAward = transform.parent.FindChild("Win9SuccessHint/BtnAward").gameObject;
        imgSuccessAward = transform.parent.FindChild("Win9SuccessHint/SpAward").gameObject;
        UIEventListener.Get(btnFaildAgain).onClick = FailedAgain;
        UIEventListener.Get(btnSuccessAward).onClick = SuccessAward;
    }

    /// <summary>
    /// Gives both buttons their localization key and writes the localized text straight away.
    /// </summary>
    void Start()
    {
        transform.FindChild("Petition1/Background/Label").GetComponent<UILocalize>().key = "WholeP";
        transform.FindChild("Petition1/Background/Label").GetComponent<UILabel>().text = Localization.Get("WholeP");
        transform.FindChild("Petition2/Background/Label").GetComponent<UILocalize>().key = "Elite";
        transform.FindChild("Petition2/Background/Label").GetComponent<UILabel>().text = Localization.Get("Elite");
    }

    void BtnElitePK(GameObject btn)
    {
        Config.competitionType = RaceCategory.ElitePK;
        OpenNextWin();
    }

    void BtnWholePeople(GameObject btn)
    {
        Config.competitionType = RaceCategory.WholePeople;
        OpenNextWinPeoPle();
    }

    void FailedAgain(GameObject btn)
    {
        GameChampionship.showWindows("Win5GameCome", true);
    }

    void netCallback(bool isOK)
    {
        isNetOK = isOK;
    }

    void OnEnable()
    {
        NetService.IsNetReachable(netCallback);
    }

    void OpenNextWin()
    {
        if (isNetOK)
        {
            // More than one unlocked entry in GameConfig.Motos goes straight to Win5GameCome;
            // otherwise Win4MototJudgment opens first.
            if (GameConfig.Motos.UnLockCount > 1)
                GameChampionship.showWindows("Win5GameCome", true);
            else
                GameChampionship.showWindows("Win4MototJudgment", false);
        }
        else
        {
            NetService.IsNetReachable(netCallback);
            Page3ShowPage.ShowTip(Localization.Localize("NetworkAgain"));
        }
    }

    void OpenNextWinPeoPle()
    {
        if (!isNetOK)
        {
            NetService.IsNetReachable(netCallback);
            Page3ShowPage.ShowTip(Localization.Localize("NetworkAgain"));
        }
        else
        {
            isAward = true;
            GoldPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Gold);
            JewelPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Emerald);
            // The gold prize is checked only when GameResidueGoldTime exceeds the race length in
            // hours and a ranking exists. The loop reads indices 0 to 2, so the list must hold at
            // least three entries.
            if (NetService.GameResidueGoldTime.TotalHours > RankingControl.totalRaceHours && GoldPlayInfo != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (!GoldPlayInfo[i].IsMyself)
                        continue;
                    // Index i is the place won. If the player is at index 1, SpriteG1 is shown and
                    // Config.gameAwardGold[1] is added. The first six children of the award image
                    // are hidden first, so only that one shows.
                    isAward = false;
                    GameChampionship.showWindows("Win9SuccessHint", false);
                    for (int k = 0; k < 6; k++)
                        imgSuccessAward.transform.GetChild(k).gameObject.SetActive(false);
                    imgSuccessAward.transform.FindChild("SpriteG" + i).gameObject.SetActive(true);
                    GameConfig.Products.GoldCount += Config.gameAwardGold[i];

                    // The ranking is deleted through RankingControl right after paying, and the
                    // loop stops at the first match.
                    RankingControl.DeletePeopleRaceRanking(GameComeType.Gold);
                    TalkingDataControl.TDReward(Config.gameAwardGold[i], RewardType.WholePeopleReward, PropType.Gold);
                    break;
                }
            }
            // The emerald prize is checked only if no gold prize was paid in this pass, so one
            // press pays at most one prize. Emerald sprites are named Sprite plus the index,
            // without the G.
            if (isAward && NetService.GameResidueJewelTime.TotalHours > RankingControl.totalRaceHours && JewelPlayInfo != null)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (!JewelPlayInfo[j].IsMyself)
                        continue;
                    isAward = false;
                    GameChampionship.showWindows("Win9SuccessHint", false);
                    for (int k = 0; k < 6; k++)
                        imgSuccessAward.transform.GetChild(k).gameObject.SetActive(false);
                    imgSuccessAward.transform.FindChild("Sprite" + j).gameObject.SetActive(true);
                    GameConfig.Products.EmeraldCount += Config.gameAwardEmerald[j];

                    RankingControl.DeletePeopleRaceRanking(GameComeType.Emerald);
                    TalkingDataControl.TDReward(Config.gameAwardEmerald[j], RewardType.WholePeopleReward, PropType.Emerald);
                    break;
                }
            }
            // With no prize to pay, the run proceeds the same way as OpenNextWin.
            if (isAward)
            {
                if (GameConfig.Motos.UnLockCount > 1)
                    GameChampionship.showWindows("Win5GameCome", true);
                else
                    GameChampionship.showWindows("Win4MototJudgment", false);
            }
        }
    }

    /// <summary>
    /// Repeats the prize check of OpenNextWinPeoPle from the success window, so a second prize can
    /// be paid on this press. When none is left it opens Win5GameCome without checking the unlocked
    /// count.
    /// </summary>
    void SuccessAward(GameObject btn)
    {
        //奖励part3
        isAward = true;
        GoldPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Gold);
        JewelPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Emerald);

        if (NetService.GameResidueGoldTime.TotalHours > RankingControl.totalRaceHours && GoldPlayInfo != null)
        {
            for (int i = 0; i < 3; i++)
            {
                if (!GoldPlayInfo[i].IsMyself)
                    continue;
                isAward = false;
                GameChampionship.showWindows("Win9SuccessHint", false);
                for (int k = 0; k < 6; k++)
                    imgSuccessAward.transform.GetChild(k).gameObject.SetActive(false);
                imgSuccessAward.transform.FindChild("SpriteG" + i).gameObject.SetActive(true);
                GameConfig.Products.GoldCount += Config.gameAwardGold[i];
                RankingControl.DeletePeopleRaceRanking(GameComeType.Gold);
                TalkingDataControl.TDReward(Config.gameAwardGold[i], RewardType.WholePeopleReward, PropType.Gold);
                break;
            }
        }
        if (isAward && NetService.GameResidueJewelTime.TotalHours > RankingControl.totalRaceHours && JewelPlayInfo != null)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!JewelPlayInfo[j].IsMyself)
                    continue;
                isAward = false;
                GameChampionship.showWindows("Win9SuccessHint", false);
                for (int k = 0; k < 6; k++)
                    imgSuccessAward.transform.GetChild(k).gameObject.SetActive(false);
                imgSuccessAward.transform.FindChild("Sprite" + j).gameObject.SetActive(true);
                GameConfig.Products.EmeraldCount += Config.gameAwardEmerald[j];
                RankingControl.DeletePeopleRaceRanking(GameComeType.Emerald);
                TalkingDataControl.TDReward(Config.gameAwardEmerald[j], RewardType.WholePeopleReward, PropType.Emerald);
                break;
            }
        }

        if (isAward)
            GameChampionship.showWindows("Win5GameCome", true);
    }

    void Update()
    {
    }
}
