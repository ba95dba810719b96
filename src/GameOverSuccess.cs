/*
 * Runs the mission-complete panel. OnEnable credits the run gold plus the mode's result reward,
 * scaled by the moto's bonus, to storage, resets the labels and starts showInfo. showInfo reveals
 * prize boxes for the top three placings one at a time, and each box passes through winGoldBox,
 * which adds its next sorted value to the sum and to storage. Update drives the count-up of the
 * three labels from one shared accumulator, fades in the background, and handles purchase success
 * and Escape. The share button grants a one-time emerald reward or capped daily gold, and the
 * finish button advances to the next mode or scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverSuccess : MonoBehaviour
{
    public GameObject panBG;  //背景
    public GameObject btnFinish; //完成任务
    public GameObject btnShare; //微信朋友圈分享；
    public GameObject box1;
    public GameObject box2;
    public GameObject box3;
    public GameObject star;		// 星星
    private Vector3[] starPosi = new Vector3[3]{
		new Vector3(-152,  260, 0),
		new Vector3(-212,  325, 0),
		new Vector3(-145,  398, 0) };

    public GameObject panelShow;
    public UILabel lbCount;      //金币累计
    public UILabel lbSum;        //金币总计
    public UILabel lbAward;      //金币奖励
    public UILabel lbShareCount;
    public UILabel lbSkill;		//宝箱加成
    public UISprite gameBg;		 //游戏专属背景
    public UISprite spriteG;		//分享钻石还是金币；

    private int shareDayTime;
    private GameObject panel;
    /// <summary>
    /// Zero-based placing, read but not set in this class. Placings 0, 1 and 2 reveal three, two
    /// and one boxes; 3 or more reveals none.
    /// </summary>
    public static int ranking;  //玩家排名；
    private int shareCount;
    private Hashtable itemRewardTable;
    /// <summary>
    /// Gates FixedUpdate so only one starShow coroutine is pending at a time.
    /// </summary>
    private bool isShow = true;

    private bool isGoldSumIncreasing;
    private bool isGoldCountIncreasing;
    private bool isGoldAwardIncreasing;

    /// <summary>
    /// True while the one-time emerald share reward is unclaimed. It is loaded from storage on each
    /// enable.
    /// </summary>
    private bool isFirst;

    private int goldSum; //金币总数
    /// <summary>
    /// One float accumulator shared by all three label animations. Only the sum block advances it,
    /// and the count and award labels stop once it passes their own targets.
    /// </summary>
    private float goldSpeed;
    private int goldCount; //金币数目
    /// <summary>
    /// Box values for the current placing, sorted ascending so boxes open from smallest to largest.
    /// </summary>
    private int[] goldBox;//1 2 3名获得金币的倍率；
    private int goldAward; //奖励的金币；
    /// <summary>
    /// Index of the next goldBox value. It is reset to 0 on each enable and advanced by each opened
    /// box.
    /// </summary>
    private int iWhich; //3个宝箱那个该打开

    void Awake()
    {
        lbSkill = transform.FindChild("hintBg/lbInfoShow/goldSkill").GetComponent<UILabel>();
        lbCount = transform.FindChild("hintBg/lbInfoShow/goldCount").GetComponent<UILabel>();
        lbAward = transform.FindChild("hintBg/lbInfoShow/goldAward").GetComponent<UILabel>();
        lbSum = transform.FindChild("hintBg/lbInfoShow/goldSum").GetComponent<UILabel>();
        box1 = transform.FindChild("hintInfo/boxAward/box1").gameObject;
        box2 = transform.FindChild("hintInfo/boxAward/box2").gameObject;
        box3 = transform.FindChild("hintInfo/boxAward/box3").gameObject;
        gameBg = transform.parent.FindChild("gameBg").GetComponent<UISprite>();

        //分享朋友圈
        btnShare = transform.FindChild("hintInfo/BtnShare").gameObject;
        UIEventListener.Get(btnShare).onClick = ShareWeChat;

        panelShow = transform.FindChild("hintInfo/ShareLiBao").gameObject;
        spriteG = transform.FindChild("hintInfo/ShareLiBao/lbPanel/Sprite").GetComponent<UISprite>();
        lbShareCount = transform.FindChild("hintInfo/ShareLiBao/lbPanel/lbCount").GetComponent<UILabel>();
    }

    void FixedUpdate()
    {
        // starShow clears isShow before its first yield and sets it back after three seconds, so a
        // new coroutine starts at most every three seconds.
        if (isShow && ranking < 3)
        {
            StartCoroutine(starShow());
        }
    }

    private void onClickFinish(GameObject finsh)
    {
        // goldSum already includes any box gold added so far.
        TalkingDataControl.TDReward(goldSum, RewardType.GamePlayReward, PropType.Gold);
        if (Config.competitionType == 0)
        {
            //只记录普通比赛充任务成功
            TalkingDataControl.TDMissionCompleted(GameConfig.Scenes.CurrentIndex + 1 + " - " + (GameConfig.Modes.CurrentIndex + 1));
        }
        // Placing 1 moved box1 and box3 inward to ±150 in showInfo. They are put back at ±230
        // here.
        if (ranking == 1)
        {
            box1.transform.localPosition = new Vector3(-230f, -190f);
            box3.transform.localPosition = new Vector3(230f, -190f);
        }
        panel = transform.gameObject;
        panel.SetActive(false);
        box1.SetActive(false);
        box2.SetActive(false);
        box3.SetActive(false);
        GameControl.StopGame();

        // Moves to the next mode. After a scene's last mode it moves to the next scene and sets
        // isChangeScene. At the last mode of the last scene neither index changes.
        if (GameConfig.Modes.CurrentIndex < GameConfig.Modes.Count - 1)
        {
            GameConfig.Modes.CurrentIndex++;
        }
        else
        {
            if (GameConfig.Scenes.CurrentIndex < GameConfig.Scenes.Count - 1)
            {
                GameConfig.Scenes.CurrentIndex++;
                Config.isChangeScene = true;
            }
        }

        Page7GameOver.Show();
        if (!Page7GameOver.Achievement.activeSelf)
        {
            ComponentFactory.Get<SoundManager>().PlayBGSound(true);
            // A locked next scene sends the player to scene selection instead of the mode page.
            if (!GameConfig.Scenes.Current.Unlocked)
                UISwitcher.SwitchPage(UIPageName.Page4SelectScenes);
            else
                UISwitcher.SwitchPage(UIPageName.Page5ModePage);
        }
        
    }

    /// <summary>
    /// 3个宝箱的提示
    /// </summary>
    private void OnEnable()
    {
        // For example, GoldNum 15 shows "+15%", and a moto without a bonus shows an empty label.
        if (GameConfig.Motos.Current.GoldNum > 0)
        {
            lbSkill.text = "+" + GameConfig.Motos.Current.GoldNum + "%";
        }
        else
        {
            lbSkill.text = string.Empty;
        }

        // A test drive that ends in success opens the Best award page once and moves the tag to
        // TagByPurchase.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            Config.TestDriveTag = Config.TagStatus.TagByPurchase;
            Config.CurrentAwardType = AwardType.Best;
            transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }

        float totalDistance = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString());
        totalDistance += Config.currentPlayDistance;
        PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(), totalDistance);
        lbCount.text = "0";
        lbAward.text = "0";
        lbSum.text = "0";
        iWhich = 0; //3个宝箱，用来判断打开哪一个；
        goldSpeed = 0; //金币动画增长用的；
        isGoldCountIncreasing = true;
        isGoldAwardIncreasing = true;
        isGoldSumIncreasing = true;
        int allCount = ranking + 1;

        UIEventListener.Get(btnFinish).onClick = onClickFinish;
        // The background and the finish button are hidden until showInfo activates them, at its
        // start and at its end.
        panBG.SetActive(false);
        btnFinish.SetActive(false);
        StartCoroutine(showInfo());
        // Each box Animator is put into playback mode here and returned to normal play by
        // winGoldBox when that box opens.
        box1.GetComponent<Animator>().StartPlayback();
        box2.GetComponent<Animator>().StartPlayback();
        box3.GetComponent<Animator>().StartPlayback();
        //存储游戏额玩家赢得金币数；//玩家共玩得的金币
        goldCount = Config.GoldByPlaying;  //游戏得到的金币

        // The current mode's NewResult is the completion reward added on top of the run gold.
        goldAward = GameConfig.Modes[GameConfig.Modes.CurrentIndex].NewResult;
        goldSum = goldCount + goldAward;
        // The bonus applies to run gold plus reward. For example, 400 + 100 = 500, and GoldNum 10
        // adds 50 for 550. Box gold added later is not scaled.
        goldSum += (int)(GameConfig.Motos.Current.GoldNum * goldSum / 100f);

        int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
        int goldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), goldByGameOver);
        PlayerGameStatusSys.Flush();


        //宝箱的值变为对应金币值;
        if (ranking < 3)  //前三名有宝箱；
        {
            goldBox = GameConfig.Modes[GameConfig.Modes.CurrentIndex].GoldBox[ranking];
            //箱子里的金币要用从小到大排序
            Array.Sort(goldBox);
        }
        // A near-zero alpha starts the background fade that Update lerps toward 1.
        gameBg.alpha = 0.001f;

        //分享得到的钻石，跟金币；
        shareDayTime = PlayerGameStatusSys.GetInt(GameDataKey.ShareDayTime.ToString(), 0);
        isFirst = PlayerGameStatusSys.GetBool(GameDataKey.ShareIsFirst.ToString(), true);
        // The day number is whole days since DateTime.MinValue. When the stored day differs from
        // today, the daily share count resets to 0.
        if (shareDayTime != (System.DateTime.Now - System.DateTime.MinValue).Days)
        {
            PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), 0);
        }
        shareCount = PlayerGameStatusSys.GetInt(GameDataKey.ShareCount.ToString(), 0);
        // The first share ever offers 3 diamonds, and later shares offer 300 gold.
        if (isFirst)
        {
            spriteG.spriteName = "icon_diamond_y";
            lbShareCount.text = "×3";
        }
        else
        {
            spriteG.spriteName = "icon_money_y";
            lbShareCount.text = "×300";
        }
    }
    //发送到朋友圈；
    private void ShareWeChat(GameObject btn)
    {
        // The first share grants 3 Emerald. Later shares grant 300 Gold only while fewer than
        // three shares are counted today. The count and today's day number are saved either way,
        // so a first share also counts toward the daily three.
        if (isFirst)
        {
            isFirst = false;
            PlayerGameStatusSys.SetBool(GameDataKey.ShareIsFirst.ToString(), false);
            int getEmeralds = PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()) + 3;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), getEmeralds);
        }
        else
        {
            if (shareCount < 3)
            {
                int getGolds = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + 300;
                PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), getGolds);
            }
        }
        shareCount++;
        PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), shareCount);
        PlayerGameStatusSys.SetInt(GameDataKey.ShareDayTime.ToString(), (System.DateTime.Now - System.DateTime.MinValue).Days);
        PlayerGameStatusSys.Flush();
        // The share content id defaults to 14 or 15. The first reward entry with RewardStatus 1
        // replaces it with a value picked by its condition type, and the loop then stops. For
        // example, type 2 gives 10 to 12. Unlisted condition types keep the default.
        int shareType = UnityEngine.Random.Range(14, 16);
        itemRewardTable = AchievementRewardConfig.getInstance(true).rewardTable;
        for (int i = 0; i < itemRewardTable.Count; i++)
        {
            AchievementAttribute item = (AchievementAttribute)itemRewardTable[i];
            if (item.RewardStatus == 1)
            {
                switch (item.ConditionType)
                {
                    case 0:
                    case 1:
                    case 6:
                    case 14:
                    case 19:
                        shareType = UnityEngine.Random.Range(7, 10);
                        break;

                    case 2:
                    case 16:
                    case 18:
                        shareType = UnityEngine.Random.Range(10, 13);
                        break;

                    case 3:
                    case 4:
                    case 5:
                    case 13:
                    case 15:
                    case 17:
                        shareType = UnityEngine.Random.Range(1, 5);
                        break;

                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        shareType = UnityEngine.Random.Range(5, 7);
                        break;

                    case 11:
                    case 12:
                    case 20:
                        shareType = 13;
                        break;
                }
                break;
            }
        }
        //领取后分享不在有奖励；
        if (shareCount >= 3)
        {
            panelShow.SetActive(false);
        }
        else
        {
            spriteG.spriteName = "icon_money_y";
            lbShareCount.text = "×300";
        }
        ShaerToSNS.ShareWeChat(shareType.ToString());
    }

    //三宝箱及完成任务微调画面
    IEnumerator showInfo()
    {
        // Reveals the boxes on a timer: 0.3 s before the background, 0.3 s before the first box,
        // then 1 s between boxes. With placing 3 or more, the finish button appears right after
        // the background.
        yield return new WaitForSeconds(0.3f);//宝箱出现提示
        panBG.SetActive(true);
        if (ranking == 0)
        {
            yield return new WaitForSeconds(0.3f);  //宝箱1显示
            box1.SetActive(true);
            winGoldBox(box1);
            yield return new WaitForSeconds(1f);  //宝箱2显示
            box2.SetActive(true);
            winGoldBox(box2);
            yield return new WaitForSeconds(1f);  //宝箱3显示
            box3.SetActive(true);
            winGoldBox(box3);
        }

        if (ranking == 1)
        {

            yield return new WaitForSeconds(0.3f);  //宝箱1显示
            // Placing 1 pulls box1 and box3 in to ±150 for a two-box layout.
            box1.transform.localPosition = new Vector3(-150f, -190f);
            box1.SetActive(true);
            winGoldBox(box1);
            yield return new WaitForSeconds(1f);  //宝箱3显示
            box3.transform.localPosition = new Vector3(150f, -190f);
            box3.SetActive(true);
            winGoldBox(box3);
        }
        if (ranking == 2)
        {
            yield return new WaitForSeconds(0.3f);  //宝箱2显示
            box2.SetActive(true);
            winGoldBox(box2);
            yield return new WaitForSeconds(1f);
        }
        btnFinish.SetActive(true);
    }

    /// <summary>
    /// 星星
    /// </summary>
    /// <returns></returns>
    IEnumerator starShow()
    {
        isShow = false;
        yield return new WaitForSeconds(3);

        int index = UnityEngine.Random.Range(0, 3);
        isShow = true;
    }

    void Start()
    {
    }

    void Update()
    {
        //购买成功
        if (Config.successBuyMoto && Config.successBuyMotoIndex != -1)
        {
            if (!transform.parent.parent.FindChild("PageAward").gameObject.activeSelf)
            {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;
                transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }
        }
        //	金币动画增长
        if (isGoldCountIncreasing)
        {
            // The count and award labels read the same goldSpeed as the sum, so they finish
            // earlier. With run 400, award 100 and sum 550, the award label stops at 100 while the
            // sum keeps climbing.
            if (goldSpeed >= goldCount)
            {
                lbCount.text = goldCount.ToString();
                isGoldCountIncreasing = false;
            }
            else
            {
                lbCount.text = ((int)goldSpeed).ToString();
            }
        }
        //奖励金币动画增长；
        if (isGoldAwardIncreasing)
        {
            if (goldSpeed >= goldAward)
            {
                lbAward.text = goldAward.ToString();
                isGoldAwardIncreasing = false;
            }
            else
            {
                lbAward.text = ((int)goldSpeed).ToString();
            }
        }
        if (isGoldSumIncreasing)
        {
            // goldSpeed grows by a third of goldSum per second, so the sum takes about three
            // seconds. winGoldBox raises goldSum and turns this block back on, so the label
            // resumes toward the new total.
            goldSpeed += goldSum * Time.deltaTime / 3;
            if (goldSpeed >= goldSum)
            {
                lbSum.text = goldSum.ToString();
                isGoldSumIncreasing = false;
            }
            else
            {
                lbSum.text = ((int)goldSpeed).ToString();
            }
        }
        // Each frame closes a 2 * deltaTime fraction of the gap to full alpha, which gives an
        // easing fade.
        gameBg.alpha = Mathf.Lerp(gameBg.alpha, 1, Time.deltaTime * 2);
        // Escape works as the finish button only in the normal tag state with no score ranking
        // pending.
        if (Input.GetKeyDown(KeyCode.Escape) && Config.TestDriveTag == Config.TagStatus.TagByNormal && !Config.isScoreRanking)
        {
            onClickFinish(null);
        }
    }

    void WaitingTime()
    {
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing once every box value is used. Otherwise it credits goldBox[iWhich] to the sum
    /// and to both saved totals and flushes, then shows that value on the box label.
    /// </summary>
    private void winGoldBox(GameObject btn)
    {
        //先让整个金币增加，然后让宝箱的金币显示出来;
        if (iWhich < goldBox.Length)
        {
            goldSum += goldBox[iWhich];
            isGoldSumIncreasing = true;
            int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldBox[iWhich];
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
            int goldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldBox[iWhich];
            PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), goldByGameOver);
            PlayerGameStatusSys.Flush();
            // Rewinding the playback time and stopping playback lets the Animator run the
            // box-opening animation normally.
            btn.GetComponent<Animator>().playbackTime = 0;
            btn.GetComponent<Animator>().StopPlayback();
            //让那个宝箱的金币可以显示出来;
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = goldBox[iWhich].ToString();
            iWhich++;
            //点击宝箱的声音；
            btn.GetComponent<UIPlaySound>().Play();
        }
    }
}
