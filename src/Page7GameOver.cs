/*
 * Runs the end-of-race screen. On enable it advances the girl illustration, chooses the failed,
 * again or success panel from Config.finishStatus, saves the best result for the current scene
 * mode, and requests an interstitial ad. Static fields such as NewRecord, Achievement, Girl and
 * lbAchievement let other code call SaveRanking and Show, so those two work only after Awake and
 * OnEnable have set the fields. The achievement button hides its prompt and switches to the
 * achievement page.
 */
using System.Collections;
using UnityEngine;

public class Page7GameOver : UIPageBase
{
    public static GameObject Achievement;
    public static GameObject Girl;
    GameObject btnAchievement;
    public static bool isTimeOut = false;
    public static Hashtable itemRewardTable;
    private static UILabel lbAchievement;

    private int modeIndex;
    public static GameObject NewRecord;
    private GameObject panel;

    public void AchievementClick(GameObject btn)
    {
        Achievement.SetActive(false);
        UISwitcher.SwitchPage(UIPageName.Page13Achievement);
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }

    void Awake()
    {
        NewRecord = transform.FindChild("success/hintBg/infoRightBg").gameObject;
        lbAchievement = transform.FindChild("Achievement/Label").GetComponent<UILabel>();
        btnAchievement = transform.FindChild("Achievement/BtnGet").gameObject;
        UIEventListener.Get(btnAchievement).onClick = AchievementClick;
        Achievement = transform.FindChild("Achievement").gameObject;
    }

    /// <summary>
    /// Returns the current run's counter for the given mode type, converted to int where needed.
    /// Types not listed give 0.
    /// </summary>
    public static int CurrenModeData(ModeType mType)
    {
        if (mType == ModeType.Distance)
        {
            return (int)Config.currentPlayDistance;
        }
        if (mType == ModeType.OverCar)
        {
            return Config.currentPlayOverCar;
        }
        if (mType == ModeType.PerfectOverCar)
        {
            return Config.currentProfectOverCar;
        }
        if (mType == ModeType.Score)
        {
            return (int)Config.currentPlayScore;
        }
        if (mType == ModeType.Gold)
        {
            return Config.GoldByPlaying;
        }
        if (mType == ModeType.Boss)
        {
            return (int)Config.currentBossDamage;
        }
        return 0;
    }
    public void GameOver()
    {
        int modeData = CurrenModeData(GameConfig.Modes.CurrentType);
        bool isTimed = false;


        // The offset maps finishStatus -1, 0 and 1 to cases 0, 1 and 2. A failed timed run saves 0
        // with ranking 4. A successful timed run saves the play time instead of the mode counter.
        switch (Config.finishStatus + 1)
        {
            case 0:
                this.panel = transform.FindChild("failed").gameObject;
                if (GameConfig.Modes[this.modeIndex].TimeLimit > 0)
                {
                    isTimed = true;
                    modeData = 0;
                }
                SaveRanking(modeData, 4, isTimed);
                break;
            case 1:
                this.panel = transform.FindChild("again").gameObject;
                break;
            case 2:
                this.panel = transform.FindChild("success").gameObject;
                if (GameConfig.Modes[this.modeIndex].TimeLimit > 0)
                {
                    isTimed = true;
                    modeData = (int)Config.currentPlayTime;
                }
                GameOverSuccess.ranking = Config.currentCupType;
                SaveRanking(modeData, Config.currentCupType, isTimed);
                break;
            default:
                break;
        }
        this.panel.SetActive(true);
        // The score ranking is filled in for every status except 0, and its panel's visibility
        // follows Config.isScoreRanking.
        if (Config.finishStatus != 0)
        {
            GameOverScoreRanking.SetScoreRanking();
        }
        transform.FindChild("ScoreRanking").gameObject.SetActive(Config.isScoreRanking);
    }

    /// <summary>
    /// 获取Girl的编号
    /// </summary>
    /// <returns></returns>
    private int GetGirlIndex()
    {
        // Cycles through 1 to 5. The value 5 resets to 1, and anything else increments, so 3
        // becomes 4.
        if (Config.girlIndex != 5)
        {
            Config.girlIndex++;
        }
        else
        {
            Config.girlIndex = 1;
        }
        return Config.girlIndex;

    }

    protected override bool OnBack()
    {
        return true;
    }
    void OnDisable()
    {
        this.unhookBackKey();
        Girl.SetActive(false);
    }
    void OnEnable()
    {
        this.hookBackKey();
        Achievement.SetActive(false);
        // The girl must be chosen before GameOver runs, since OnDisable and Show use it.
        Girl = transform.FindChild("Achievement/Message/Girls/Girl"+ GetGirlIndex()).gameObject;

        // modeIndex is captured here because GameOver reads it to check the mode's time limit.
        this.modeIndex = GameConfig.Modes.CurrentIndex;
        GameOver();
        Facade.Instance.ShowInterstitial(AD_POS.GameOver);
    }
    public static void SaveRanking(int modeData, int ranking, bool isTimed)
    {
        NewRecord.SetActive(false);
        // Saves only when the new ranking is numerically no larger than the stored one. Timed
        // modes keep the smaller value, and a stored 0 counts as no record yet. Other modes keep
        // the larger value. NewRecord shows whether the stored score changed.
        if (GameConfig.SceneMode.Current.Ranking >= ranking)
        {
            GameConfig.SceneMode.Current.Ranking = ranking;
            if (isTimed)
            {
                if (modeData > 0 && GameConfig.SceneMode.Current.Score == 0)
                {
                    GameConfig.SceneMode.Current.Score = modeData;
                    NewRecord.SetActive(true);
                }
                else if (GameConfig.SceneMode.Current.Score > modeData)
                {
                    GameConfig.SceneMode.Current.Score = modeData;
                    NewRecord.SetActive(true);
                }
                else
                {
                    NewRecord.SetActive(false);
                }
            }
            else
            {
                if (GameConfig.SceneMode.Current.Score < modeData)
                {
                    GameConfig.SceneMode.Current.Score = modeData;
                    NewRecord.SetActive(true);
                }
                else
                {
                    NewRecord.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 显示获得成就的提示
    /// </summary>
    public static void Show()
    {
        itemRewardTable = AchievementRewardConfig.getInstance(true).rewardTable;
        // The Hashtable is read by integer keys 0 to Count-1. The first item with RewardStatus 1
        // is shown, and its position is stored for the reward page.
        for (int i = 0; i < itemRewardTable.Count; i++)
        {
            AchievementAttribute item = (AchievementAttribute)itemRewardTable[i];
            if (item.RewardStatus == 1)
            {
                lbAchievement.text = "[" + item.RewardTitle + "]";
                AchievementRewardPage.itemPosIndex = i;
                Girl.gameObject.SetActive(true);
                Achievement.SetActive(true);
                break;
            }
        }
    }
}
