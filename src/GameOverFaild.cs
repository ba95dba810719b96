/*
 * Runs the failed-mission result panel. Each time the panel is enabled it adds the run's distance
 * to the saved total and may open a test-drive offer or a gift pack. It then credits the run's
 * gold, plus the current moto's percentage bonus, to storage and fills the hint labels with how
 * far the player fell short. Update animates the gold labels counting up and watches for Escape or
 * a closed award page. Both exit buttons report the reward and the failure, advance a Gold-type
 * mode index, stop the game and switch pages.
 */
using System;
using System.Text;
using UnityEngine;

public class GameOverFaild : MonoBehaviour
{
    public GameObject backGround; //背景；
    public GameObject title;      //标题；
    public GameObject btnAgain;   //继续；
    public GameObject btnUpgradeMoto; //升级摩托；
    public UILabel lbHint;        //任务提示；
    public UILabel lbCount;       //金币累计
    public UILabel lbSum;		  //金币总计
    public UILabel lbAward;       //金币奖励
    public UILabel lbPayHint;     //充值提示
    public GameObject panel;

    /// <summary>
    /// Gold credited for this run after the moto bonus, and the target of the count-up animation.
    /// </summary>
    private int goldcount;
    /// <summary>
    /// Float accumulator for the animation. It is kept apart from goldSum so small per-frame
    /// increments are not lost to int truncation.
    /// </summary>
    private float goldSpeed;
    private int goldSum;

    /// <summary>
    /// Set when OnEnable opens a gift-pack award page. Update then waits for that page to be
    /// inactive.
    /// </summary>
    private bool isAward;
    private int modeIndex;

    private void AgainGame(GameObject btnAgainGame)
    {
        TalkingDataControl.TDReward(goldSum, RewardType.GamePlayReward, PropType.Gold);
        TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
        bool isShowMode = false;
        // Gold modes move to the next mode index even on failure. The player then goes to the mode
        // page instead of the begin page.
        if (GameConfig.Modes.CurrentType == ModeType.Gold)
        {
            GameConfig.Modes.CurrentIndex++;
            isShowMode = true;
        }

        gameObject.SetActive(false);
        GameControl.StopGame();
        Page7GameOver.Show();
        // If the achievement object is active after Show, no page switch or background sound
        // happens here.
        if (!Page7GameOver.Achievement.activeSelf)
        {
            if (isShowMode)
                UISwitcher.SwitchPage(UIPageName.Page5ModePage);
            else
                UISwitcher.SwitchPage(UIPageName.Page6BeginGame);
            ComponentFactory.Get<SoundManager>().PlayBGSound(true);
        }
    }

    void Awake()
    {
        btnUpgradeMoto = transform.FindChild("hintInfo/UpgradeMoto").gameObject;
        UIEventListener.Get(btnUpgradeMoto).onClick = UpgradeMoto;
    }

    void OnEnable()
    {
        // Distance is added before any branching, so a test-drive or gift popup does not skip it.
        float totalDistance = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString());
        totalDistance += Config.currentPlayDistance;
        PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(), totalDistance);
        // TagByTest means a test drive was just played. The tag moves to TagByPurchase and the
        // Best award page opens.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            Config.TestDriveTag = Config.TagStatus.TagByPurchase;
            Config.CurrentAwardType = AwardType.Best;
            transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
        else if (Config.TestDriveTag == Config.TagStatus.TagByNormal)
        {
            // Rolls 50 to 99 consider a test-drive offer, and rolls 0 to 49 consider a gift pack,
            // so each is about half of normal failures.
            if (UnityEngine.Random.Range(0, 100) >= 50)
            {
                if (!PlayerGameStatusSys.GetBool(GameDataKey.TestDrive.ToString(), false))
                {
                    //后上摩托
                    for (int i = 0; i < GameConfig.Motos.Count; i++)
                    {
                        if (GameConfig.Motos[i].NameKey.Equals(Config.TestDriveMoto))
                        {
                            //当前级别玩的次数
                            Config.currentLevelPlayCount++;
                            // The counter rises on each matching pass. The offer fires only on
                            // even counts for a locked moto; for example, counts 1 to 4 trigger on
                            // 2 and 4.
                            if (!GameConfig.Motos[i].Unlocked && Config.currentLevelPlayCount % 2 == 0)
                            {
                                Config.TestDriveTag = Config.TagStatus.TagByTest;
                                // The TestDrive panel is activated half a second later through
                                // WaitingTime.
                                Invoke("WaitingTime", 0.5f);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                //弹出礼包
                int giftsRatioPG = UnityEngine.Random.Range(0, 100);
                int iRatioPG = 0;
                int indexRatioPG = 0;
                // Weighted pick over cumulative weights. With weights {40, 30, 30}, a roll of 55
                // passes 40, stops at 70 and selects index 1. If the weights sum to no more than
                // the roll, the index stays 0.
                for (int i = 0; i < Config.showGiftsRatio.Length; i++)
                {
                    iRatioPG += Config.showGiftsRatio[i];
                    if (giftsRatioPG < iRatioPG)
                    {
                        indexRatioPG = i;
                        break;
                    }
                }
                char[] delimiter = new char[] { '#' };
                string[] valueAward = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString()).Split(delimiter);
                // The saved award string is split on '#'. The gift opens only when slot
                // indexRatioPG + 1 holds "0", and the length check keeps a short string from being
                // read past its end. The award type is the chosen index plus one.
                if (valueAward.Length > indexRatioPG + 1 && valueAward[indexRatioPG + 1] == "0")
                {
                    isAward = true;
                    Config.CurrentAwardType = (AwardType)(1 + indexRatioPG);
                    transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
                }
            }
        }
        lbAward.text = "0";
        lbCount.text = "0";
        lbSum.text = "0";
        goldSum = 0;
        goldSpeed = 0;

        // Assigning onClick replaces the previous handler, so re-attaching on every enable does
        // not stack handlers.
        UIEventListener.Get(btnAgain).onClick = AgainGame;
        goldcount = Config.GoldByPlaying;
        // The bonus is a truncated percentage of the base gold. With 250 gold and GoldNum 12, 12 *
        // 250 / 100 = 30, so 280 is credited.
        goldcount += (int)(GameConfig.Motos.Current.GoldNum * goldcount / 100f);

        // The same amount goes to the spendable Gold balance and to the GoldByGameOver running
        // total, with one flush for both.
        int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldcount;
        PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
        int goldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldcount;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), goldByGameOver);
        PlayerGameStatusSys.Flush();

        modeIndex = GameConfig.Modes.CurrentIndex;
        // The localized FaildHint format receives the shortfall text from
        // GameOverSaveMe.DifferData.
        lbHint.text = string.Format(Localization.Localize("FaildHint"),
            GameOverSaveMe.DifferData(modeIndex, GameConfig.Modes.CurrentType));
        lbPayHint = transform.FindChild("hintInfo/lbInfoShow/hint").GetComponent<UILabel>();
        // Random.Range with int bounds excludes the upper bound, so the key is one of
        // PayGuideHint0 to PayGuideHint7.
        lbPayHint.text = Localization.Localize("PayGuideHint" + UnityEngine.Random.Range(0, 8));

        int currentModeType = Page7GameOver.CurrenModeData(GameConfig.Modes.CurrentType);
        // The ranking is saved only for modes with a TimeLimit of zero.
        if (GameConfig.Modes[modeIndex].TimeLimit == 0)
        {
            Page7GameOver.SaveRanking(currentModeType, 4, false);
        }
    }

    void Update()
    {
        // goldSpeed grows by goldcount per second, so the count-up takes about one second. The
        // last frame clamps it to goldcount. With zero gold this block never runs and the labels
        // stay at "0".
        if (goldSum < goldcount)
        {
            goldSpeed += goldcount * Time.deltaTime;
            lbCount.text = goldSum.ToString();
            if (goldSpeed > goldcount)
            {
                goldSum = goldcount;
            }
            else
            {
                goldSum = (int)goldSpeed;
            }
            lbCount.text = goldSum.ToString();
            lbSum.text = goldSum.ToString();
        }

        // Escape works as the again button only in the normal tag state with no score ranking
        // pending. It hides the award page first.
        if (Input.GetKeyDown(KeyCode.Escape) && Config.TestDriveTag == Config.TagStatus.TagByNormal && !Config.isScoreRanking)
        {
            transform.parent.parent.FindChild("PageAward").gameObject.SetActive(false);
            AgainGame(null);
        }

        // Once a gift-pack page is inactive, a successful moto purchase reopens the award page
        // with the AcceptedSuccess type.
        if (isAward && !transform.parent.parent.FindChild("PageAward").gameObject.activeSelf)
        {
            //购买成功
            if (Config.successBuyMoto && Config.successBuyMotoIndex != -1)
            {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;
                transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }
        }
    }
    /// <summary>
    /// 等待调时
    /// </summary>
    void WaitingTime()
    {
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
    }
    /// <summary>
    /// Does the same reporting and Gold-mode advance as AgainGame. It does not call
    /// Page7GameOver.Show and goes straight to the refit page.
    /// </summary>
    private void UpgradeMoto(GameObject btn)
    {
        TalkingDataControl.TDReward(goldSum, RewardType.GamePlayReward, PropType.Gold);
        TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
        if (GameConfig.Modes.CurrentType == ModeType.Gold)
        {
            GameConfig.Modes.CurrentIndex++;
        }
        gameObject.SetActive(false);
        GameControl.StopGame();
        UISwitcher.SwitchPage(UIPageName.Page11RefitPage, false);
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }
}
