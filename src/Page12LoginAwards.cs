/*
 * Runs the seven-day consecutive login reward panel. Awake binds the seven day slots, fills in
 * their amounts and icons from Config, and loads the saved streak count. RefreshData compares
 * today with the saved award date to decide one of three cases: today's reward is already taken,
 * the streak continues, or it restarts at day one. It also marks the days already claimed.
 * Clicking the receive button runs RefreshData and, when a claim is allowed, picks that day's OK
 * sprite; Update then fills the sprite, and when it is full it saves the date and new count,
 * grants the reward and shows a timed message. Update and OnEnable show or hide the finger guide
 * according to the active tab.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 登录奖励控制类
/// </summary>
public class Page12LoginAwards : MonoBehaviour {

    /// <summary>
    /// The seven day slots, matched in order to indexes 0 to 6 of Config.GoldList and
    /// Config.GoldType.
    /// </summary>
    private GameObject day1;
    private GameObject day2;
    private GameObject day3;
    private GameObject day4;
    private GameObject day5;
    private GameObject day6;
    private GameObject day7;

    /// <summary>
    /// OK sprite of the day being claimed; Update fills it while isOK is true.
    /// </summary>
    private UISprite nowOk;
    private bool isOK = false;

    /// <summary>
    /// Counts down from 2 at 1.5 per second, so the message stays up for about 1.33 seconds.
    /// </summary>
    private float nowTimes; //等待时间

    private bool Waiting = false; //是否处于已领取状态
    private GameObject msg; //已领取

    private GameObject buyButton;

    /// <summary>
    /// Zero-based index of the next day to claim, equal to the number of days already claimed in
    /// the current streak; after the seventh claim it reaches 7 until it is reset.
    /// </summary>
    private int CombeLoginTimesCount;

    //时间格式
    private string oldAwardsDate;

    private bool isAwards = false;

    private UIToggle ut; //选港组件

    private GameObject Finger;  //展示引导

    private GameObject flag;

    bool isNext = false;

	void Awake(){
        // Each slot's Price label shows "x" plus that day's amount, so Config.GoldList needs at
        // least seven entries.
        day1 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/OneDay").gameObject;
        day1.transform.FindChild("Price").GetComponent<UILabel>().text = "x"+Config.GoldList[0].ToString();
        day2 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/TwoDay").gameObject;
        day2.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[1].ToString();
        day3 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/ThreeDay").gameObject;
        day3.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[2].ToString();
        day4 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/FourDay").gameObject;
        day4.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[3].ToString();
        day5 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/FiveDay").gameObject;
        day5.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[4].ToString();
        day6 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/SixDay").gameObject;
        day6.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[5].ToString();
        day7 = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/SevenDay").gameObject;
        day7.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[6].ToString();
        buyButton = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/ReceiveButton").gameObject;
        // Clicking the receive button goes through UIActive.
        UIEventListener.Get(buyButton).onClick = UIActive;
        msg = this.transform.FindChild("ContentBgSprite/Content1/LoginAwards/Msg").gameObject;
        Finger = this.transform.parent.FindChild("FingerConduct").gameObject;
        // The saved count is 7 after the seventh claim, so the streak starts again at the first
        // day on the next load.
        CombeLoginTimesCount = PlayerGameStatusSys.GetInt(GameDataKey.CombeLoginTimes.ToString());
        if (CombeLoginTimesCount >= 7)
        {
            CombeLoginTimesCount= 0;
        }
        LoadShowMsgICO();
        LoadShowPrompt();
	}

    /// <summary>
    /// Claims only when RefreshData returns true, which happens only when today's reward has not
    /// been taken; AwardsShow with isReceiving true then starts the fill animation for the slot at
    /// CombeLoginTimesCount.
    /// </summary>
    void UIActive(GameObject button)
    {
        if (RefreshData(true, false))
        {
            AwardsShow(CombeLoginTimesCount,true);
        }
    }

    /// <summary>
    /// Maps zero-based Day to the slot for day Day+1: with isReceiving it starts the claim
    /// animation through ShowSprint, otherwise it calls ShowNext. Values outside 0 to 6 do nothing.
    /// Example: Day 3 with true animates day4's OK sprite.
    /// </summary>
    void AwardsShow(int Day,bool isReceiving)
    {
        switch (Day)
        {
            case 0:
                if (!isReceiving)
                {
                    ShowNext(day1, 1);
                }
                else
                {
                    ShowSprint(day1, 1);
                }
                break;
            case 1:
                if (!isReceiving)
                {
                    ShowNext(day2, 2);
                }
                else
                {
                    ShowSprint(day2, 2);
                }
                break;
            case 2:
                if (!isReceiving)
                {
                    ShowNext(day3, 3);
                }
                else
                {
                    ShowSprint(day3, 3);
                }
                break;
            case 3:
                if (!isReceiving)
                {
                    ShowNext(day4, 4);
                }
                else
                {
                    ShowSprint(day4, 4);
                }
                break;
            case 4:
                if (!isReceiving)
                {
                    ShowNext(day5, 5);
                }
                else
                {
                    ShowSprint(day5, 5);
                }
                break;
            case 5:
                if (!isReceiving)
                {
                    ShowNext(day6, 6);
                }
                else
                {
                    ShowSprint(day6, 6);
                }
                break;
            case 6:
                if (!isReceiving)
                {
                    ShowNext(day7, 7);
                }
                else
                {
                    ShowSprint(day7, 7);
                }
                break;
        }
    }

    /// <summary>
    /// Only records the sprite and raises isOK; the save and the grant happen later in Update, when
    /// the fill reaches 1.
    /// </summary>
    void ShowSprint(GameObject obj,int day)
    {
        nowOk = obj.transform.FindChild("OK").gameObject.GetComponent<UISprite>();
        isOK = true;
    }

    //连续登录获得的奖励
    void GetAwards()
    {
        // Reads the reward type and amount at the current index, so it must run before
        // CombeLoginTimesCount is incremented. Each case adds the amount to the matching store and
        // reports it through TalkingDataControl.TDReward; a type not listed grants nothing.
        switch (Config.GoldType[CombeLoginTimesCount])
        {
            case "Gold":
                GameConfig.Products.GoldCount += Config.GoldList[CombeLoginTimesCount];
				TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount],RewardType.DailyLoginReward,PropType.Gold);
                // Gold is also added to a running GoldByPresent total.
                PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), Config.GoldList[CombeLoginTimesCount] + PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()));
                break;
            case "Missile":
                PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + Config.GoldList[CombeLoginTimesCount]);
				TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount],RewardType.DailyLoginReward,PropType.Missile);
                break;
            case "Invincible":
                PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + Config.GoldList[CombeLoginTimesCount]);
				TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount],RewardType.DailyLoginReward,PropType.Invincible);
                break;
            case "Nitrogen":
                PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + Config.GoldList[CombeLoginTimesCount]);
				TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount],RewardType.DailyLoginReward,PropType.Nitrogen);
                break;
            case "Emerald":
                GameConfig.Products.EmeraldCount += Config.GoldList[CombeLoginTimesCount];
				TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount],RewardType.DailyLoginReward,PropType.Emerald);
                break;
        }
    }

    //用来根据当前是点击了第几天加载相对应的显示
    void LoadDay(int day)
    {
        // Fills the OK sprites of days 1 through day, so day is the count already claimed; 0, and
        // 7 or more, mark nothing. Example: day 3 marks days 1, 2 and 3.
        switch (day)
        {
            case 1:
                LoadDayShow(1);
                break;
            case 2:
                LoadDayShow(1);
                LoadDayShow(2);
                break;
            case 3:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                break;
            case 4:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                break;
            case 5:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                LoadDayShow(5);
                break;
            case 6:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                LoadDayShow(5);
                LoadDayShow(6);
                break;
        }
    }

    /// <summary>
    /// Sets one slot's OK sprite fully filled, which shows it as claimed; day 7 has no case because
    /// LoadDay never passes it.
    /// </summary>
    void LoadDayShow(int day)
    {
        switch (day)
        {
            case 1:
                day1.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 2:
                day2.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 3:
                day3.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 4:
                day4.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 5:
                day5.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 6:
                day6.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
        }
    }

    /// <summary>
    /// Raises isNext for every day except the first.
    /// </summary>
    void ShowNext(GameObject obj, int day)
    {
        if (day != 1)
        {
            isNext = true;
        }
    }

    //加载ICO
    void LoadShowMsgICO()
    {
        UISprite sprite = null;
        // Slot i gets the icon for Config.GoldType[i].
        for (int i = 0; i < Config.GoldType.Length; i++)
        {
            switch (i)
            {
                case 0:
                    sprite = day1.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 1:
                    sprite = day2.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 2:
                    sprite = day3.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 3:
                    sprite = day4.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 4:
                    sprite = day5.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 5:
                    sprite = day6.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 6:
                    sprite = day7.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
            }
            ShowIco(sprite, Config.GoldType[i]);
        }
        // The msg icon shows the type of the day at CombeLoginTimesCount. On load that is the next
        // day; from Update, which calls this before the increment, it is the day just claimed.
        ShowIco(msg.transform.FindChild("Gold").GetComponent<UISprite>(), Config.GoldType[CombeLoginTimesCount]);
    }

    /// <summary>
    /// Types other than the five listed leave the sprite name unchanged.
    /// </summary>
    void ShowIco(UISprite sprite, string icoType)
    {
        switch (icoType)
        {
            case "Gold":
                sprite.spriteName = "icon_win_gooda";
                break;
            case "Missile":
                sprite.spriteName = "icon_win_goodb";
                break;
            case "Invincible":
                sprite.spriteName = "icon_win_goodd";
                break;
            case "Nitrogen":
                sprite.spriteName = "icon_win_goodf";
                break;
            case "Emerald":
                sprite.spriteName = "icon_win_goodg";
                break;
        }
    }


    //刷新页面数据
    bool RefreshData(bool isShow, bool isflag)
    {
        // Resets the message timer, so a message shown below stays up for the full time.
        nowTimes = 2;

        // Update writes this value as today's date string after a claim; null means nothing has
        // been saved yet.
        oldAwardsDate = PlayerGameStatusSys.GetString(GameDataKey.IsTodayAward.ToString());

        TimeSpan sinceLastAward;
        if(oldAwardsDate == null)
        {
            //如果是第一次进入，为了实现判断，添加10天时间
            sinceLastAward = DateTime.Today.Date.AddDays(10) - DateTime.Today.Date;
        }
        else
        {
            // Both sides are midnight dates, so TotalDays is a whole number of calendar days.
            sinceLastAward = DateTime.Today.Date - DateTime.Parse(oldAwardsDate).Date;
        }
       
        this.GetComponent<Page12ChangeControl>().ChangeTab(1);
        if(!String.IsNullOrEmpty(oldAwardsDate))
        {
            // Today on or before the saved date means today's reward was already taken. Claimed
            // days are marked, the message reads HasReceived, its amount and icon are hidden, and
            // returning false stops UIActive from starting a claim.
            if(DateTime.Today.Date.CompareTo(DateTime.Parse(oldAwardsDate).Date) <= 0)
            {
                LoadDay(CombeLoginTimesCount);
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "HasReceived";
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().value = Localization.Localize("HasReceived");
                msg.transform.FindChild("Label2").gameObject.SetActive(false);
                msg.transform.FindChild("Gold").gameObject.SetActive(false);
                // isflag is true only on the OnEnable path, which jumps to tab 2 when nothing is
                // left to claim.
                if (isflag)
                {
                    this.GetComponent<Page12ChangeControl>().ChangeTab(2);
                    if (!Config.isEnter)
                    {
                        PlayerGameStatusSys.SetBool(GameDataKey.IsShowPrompt.ToString(), true);
                        PlayerGameStatusSys.Flush();
                    }
                }
                isAwards = true;
                // Only the button path shows the message and starts its countdown.
                if (isShow)
                {
                    msg.SetActive(true);
                    Waiting = true;
                }
                return false;
            }
        }
        // Exactly one day since the last claim continues the streak. Example: a claim yesterday
        // with count 3 marks days 1 to 3, and the click then claims day 4 using
        // Config.GoldList[3].
        if (!String.IsNullOrEmpty(oldAwardsDate) && sinceLastAward.TotalDays == 1)
        {
            this.GetComponent<Page12ChangeControl>().ChangeTab(1);
            LoadDay(CombeLoginTimesCount);
            AwardsShow(CombeLoginTimesCount, false);
            if (CombeLoginTimesCount >= 7)
            {
                CombeLoginTimesCount = 0;
            }
            return true;
        }
        else
        {
            // A first visit, or a gap of two or more days, restarts at day one; LoadDay(0) marks
            // no slot.
            this.GetComponent<Page12ChangeControl>().ChangeTab(1);
            CombeLoginTimesCount = 0;
            LoadDay(CombeLoginTimesCount);
            return true;
        }
    }

    void Update()
    {
        // While guide 0 is active, the finger shows only on tab 1 and is hidden on tabs 2 and 3.
        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(0))
        {
            if (this.GetComponent<Page12ChangeControl>().GetShowTab() == 3)
            {
                Finger.GetComponent<FingerConduct>().gameObject.SetActive(false);
            }
            if (this.GetComponent<Page12ChangeControl>().GetShowTab() == 2)
            {
                Finger.GetComponent<FingerConduct>().gameObject.SetActive(false);
            }            
            if (this.GetComponent<Page12ChangeControl>().GetShowTab() == 1)
            {
                Finger.GetComponent<FingerConduct>().gameObject.SetActive(true);
            } 
        }
        if (Waiting)
        {
            nowTimes -= Time.deltaTime * 1.5f;
           
            if (nowTimes <= 0)
            {
                nowTimes = 2;
                Waiting = false;
                msg.SetActive(false);

            }
        }
        if (isOK)
        {
            // The fill grows by one per second, so a claim takes about a second to finish.
            if (nowOk.fillAmount < 1)
            {
                nowOk.fillAmount += Time.deltaTime;
                // Runs when the fill reaches 1. The date and count+1 are saved and the reward is
                // granted before Flush, so all of them are written together.
                if (nowOk.fillAmount == 1)
                {
                    LoadShowMsgICO();
                    PlayerGameStatusSys.SetString(GameDataKey.IsTodayAward.ToString(), DateTime.Today.Date.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.CombeLoginTimes.ToString(), CombeLoginTimesCount + 1);
                    GetAwards();
                    PlayerGameStatusSys.Flush();
                    msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "Rewarded";
                    // Label2 shows the amount of the day just claimed, read before the increment
                    // below.
                    msg.transform.FindChild("Label2").GetComponent<UILabel>().text = Config.GoldList[CombeLoginTimesCount].ToString();
                    CombeLoginTimesCount++;

                    // Finishing the claim closes guide 0 and, if guide 1 is active, moves the
                    // finger to the back button guide.
                    if(Finger.GetComponent<FingerConduct>().CheckConductIsShow(0))
                    {
                        Finger.GetComponent<FingerConduct>().CloseConduct(0);
                        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(1))
                        {
                            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.TitleMenuBack);
                        }
                    }
                    Config.isBack = false;
                    // Refreshes the tab badge count after the claim.
                    LoadShowPrompt();
                   
                    isAwards = true;
                    msg.SetActive(true);
                    Waiting = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the count from RewardNumPrompt.getLoginRewardNum on the Tab1 badge, and hides the
    /// badge when it is zero.
    /// </summary>
    void LoadShowPrompt()
    {
        int rewardCount = RewardNumPrompt.getLoginRewardNum();
        if (rewardCount != 0)
        {
            this.transform.FindChild("Tab1/Prompt").gameObject.SetActive(true);
            this.transform.FindChild("Tab1/Prompt/Label").GetComponent<UILabel>().text = rewardCount.ToString();
        }
        else {
            this.transform.FindChild("Tab1/Prompt").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the finger guide whenever the panel is disabled.
    /// </summary>
    void OnDisable()
    {
        Finger.GetComponent<FingerConduct>().Close();
    }
    /// <summary>
    /// Unity runs Awake before OnEnable on first activation, so Finger and msg are already found
    /// here. RefreshData without isShow updates the marks without showing the message, and switches
    /// to tab 2 if today's reward was already taken.
    /// </summary>
    void OnEnable()
    {
        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(0))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page12Receive);
        }
        RefreshData(false,true);
    }
    
}
