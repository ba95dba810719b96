/*
 * Runs the end-of-run flow for championship races. A save-me offer appears first; skipping it or
 * pressing back swaps to the result panel chosen by Config.competitionType. OnEnable resets every
 * panel, shows the save-me page and stores isPKSuccess, which BtnSkip later reads to pick the win
 * or loss panel. Paying to continue spends gold at the current price, raises the next price and
 * resumes the run. Closing the result switches to Page3ShowPage.
 */
using UnityEngine;

public class ChampionshipGameOver : UIPageBase
{
    UISprite blue;
    GameObject btnClose;
    //不求人 继续游戏 暂时排名在第几
    GameObject btnSaveMe;
    GameObject btnSkip;
    GameObject gameDateWait;
    GameObject gameFailed;
    GameObject gameOver;
    GameObject gameSuccess;
    GameObject Head;
    /// <summary>
    /// Set in OnEnable from whether the PK opponent is still playing; read by BtnSkip and
    /// UpdateHead.
    /// </summary>
    bool isPKSuccess;
    UILabel lbDiamonds;
    UILabel lbSaveMeHint;
    GameObject Other;
    UISprite otherHead;
    GameObject savePage;
    GameObject Self;
    UISprite selfHead;
    GameObject gameover;
    void Awake()
    {
        gameover = transform.FindChild("GameOver/Gameover").gameObject;
        savePage = transform.FindChild("CompSaveMe").gameObject;
        gameDateWait = transform.FindChild("GameOver/CompWait").gameObject;
        gameSuccess = transform.FindChild("GameOver/CompSuccess").gameObject;
        gameFailed = transform.FindChild("GameOver/CompFailed").gameObject;
        gameOver = transform.FindChild("GameOver").gameObject;
        btnSkip = transform.FindChild("CompSaveMe/btnSkip").gameObject;
        btnSaveMe = transform.FindChild("CompSaveMe/hintInfo/btnSaveMe").gameObject;
        btnClose = transform.FindChild("GameOver/PanelLong/btnClose").gameObject;
        UIEventListener.Get(btnSkip).onClick = BtnSkip;
        UIEventListener.Get(btnSaveMe).onClick = BtnSaveMe;
        UIEventListener.Get(btnClose).onClick = BtnCloseWin;
        lbSaveMeHint = transform.FindChild("CompSaveMe/hintInfo/lbInfoShow/Label").GetComponent<UILabel>();
        lbDiamonds = transform.FindChild("CompSaveMe/hintInfo/btnSaveMe/lbzh").GetComponent<UILabel>();
        blue = btnSaveMe.GetComponent<UISprite>();
        // Head is a child of a sibling object and holds one IconN sprite per avatar index;
        // UpdateHead uses these as the source for head pictures.
        Head = transform.parent.FindChild("Public/Head").gameObject;
    }

    void BtnCloseWin(GameObject btn)
    {
        gameObject.SetActive(false);
        UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
    }

    void BtnSaveMe(GameObject btn)
    {
        int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
        // Enough saved gold pays straight away. Otherwise a store product matching the price is
        // looked up and its purchase started, and nothing else happens on this press.
        if (gold >= Config.currentGold)
        {
            gold -= Config.currentGold;
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
            // num keeps the price actually charged, for the analytics call below, before the price
            // is raised.
            int num = Config.currentGold;
            // The next continue costs more. Below 10000 the price rises by 3000 on the M360
            // channel or by 2000 elsewhere, then it is capped at 10000. For example, 9000 becomes
            // 11000 and is cut to 10000, while 4000 becomes 6000 on other channels.
            if (Config.currentGold < 0x2710)
            {
                if (Config.channelId == ChannelID.M360)
                    Config.currentGold += 0xbb8;
                else
                    Config.currentGold += 0x7d0;
            }
            if (Config.currentGold > 0x2710)
                Config.currentGold = 0x2710;
            // ConditionCompareConfig reads this saved lifetime count for its SaveCount condition;
            // Config.currentSavemeCount counts continues only in memory.
            int saveCount = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString(), 0) + 1;
            PlayerGameStatusSys.SetInt(GameDataKey.SaveMeCount.ToString(), saveCount);
            PlayerGameStatusSys.Flush();
            GameControl.PlayBySaveMe();
            Config.currentSavemeCount++;
            savePage.SetActive(false);
            gameObject.SetActive(false);
            TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.SaveMePur.ToString(), Config.currentSavemeCount, num, PropType.Emerald);
        }
        else
        {
            ProductAttribute attribute = GameConfig.Products.GetProduct(Config.currentGold, 0);
            if (attribute != null)
                attribute.Pay(null, null, null);
        }
    }

    /// <summary>
    /// Ends the run without continuing: the save-me page closes, the panel for the race type opens,
    /// the game stops and background sound resumes. The inner gameover panel is active only for
    /// Endless races.
    /// </summary>
    void BtnSkip(GameObject btn)
    {
        gameOver.SetActive(true);
        if (Config.competitionType == RaceCategory.WholePeople)
            gameDateWait.SetActive(true);
        if (Config.competitionType == RaceCategory.ElitePK)
        {
            if (isPKSuccess)
                gameSuccess.SetActive(true);
            else
                gameFailed.SetActive(true);
            UpdateHead();
        }
        gameover.SetActive(Config.competitionType == RaceCategory.Endless);
        savePage.SetActive(false);
        GameControl.StopGame();
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }

    protected override bool OnBack()
    {
        // Back closes the result when it is already showing and otherwise acts like Skip,
        // returning true in both cases.
        if (gameOver.activeSelf) BtnCloseWin(null);
        else BtnSkip(null);
        return true;
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    void OnEnable()
    {
        gameOver.SetActive(false);
        gameover.SetActive(false);
        gameDateWait.SetActive(false);
        gameSuccess.SetActive(false);
        gameFailed.SetActive(false);
        savePage.SetActive(true);
        lbDiamonds.text = "×" + Config.currentGold;
        int dis = 0;
        if (Config.competitionType == RaceCategory.WholePeople)
        {
            RankingControl.UpdatePeopleRaceRanking(Config.comeType);
            PlayerInfo nextPlayer;
            // dis is the score gap to the next player ranked above. For example, 800 against 950
            // gives 150; when no such player exists it stays 0 and the first-place hint is chosen.
            if (RankingControl.GetPeopleBeforeScore((int)RankingControl.Myself.Score, out nextPlayer))
                dis = (int)(nextPlayer.Score - RankingControl.Myself.Score);
            if (dis > 0)
                lbSaveMeHint.text = "您距离下一个玩家还有" + dis + "分，是否赶超?";
            else
                lbSaveMeHint.text = "您已暂时位列第一,是否继续创造奇迹!";
        }
        if (Config.competitionType == RaceCategory.ElitePK)
        {
            // A PK counts as won once the opponent is no longer playing.
            isPKSuccess = !RankingControl.PKPlayer.isPlaying;
            if (isPKSuccess)
                lbSaveMeHint.text = "您已挑战成功,是否继续创造奇迹!";
            else
                lbSaveMeHint.text = "您的对手还在创造奇迹，是否赶超?";
        }
        lbSaveMeHint.text = "tips:Remember to upgrade your moto !";
        // The back key stays hooked while the page is enabled and is released in OnDisable.
        hookBackKey();
        Facade.Instance.ShowInterstitial(AD_POS.GAMEOVER);
    }

    void Update()
    {
    }

    /// <summary>
    /// Picks the Self and Other sprites in whichever PK result panel applies. It then copies atlas
    /// and sprite name from Head's IconN children, using each player's ImageIndex.
    /// </summary>
    void UpdateHead()
    {
        if (isPKSuccess)
        {
            Self = transform.FindChild("GameOver/CompSuccess/Self").gameObject;
            Other = transform.FindChild("GameOver/CompSuccess/Other").gameObject;
        }
        else
        {
            Self = transform.FindChild("GameOver/CompFailed/Self").gameObject;
            Other = transform.FindChild("GameOver/CompFailed/Other").gameObject;
        }
        selfHead = Head.transform.FindChild("Icon" + RankingControl.Myself.ImageIndex).GetComponent<UISprite>();
        otherHead = Head.transform.FindChild("Icon" + RankingControl.PKPlayer.ImageIndex).GetComponent<UISprite>();
        Self.GetComponent<UISprite>().atlas = selfHead.atlas;
        Self.GetComponent<UISprite>().spriteName = selfHead.spriteName;
        Other.GetComponent<UISprite>().atlas = otherHead.atlas;
        Other.GetComponent<UISprite>().spriteName = otherHead.spriteName;
    }
}
