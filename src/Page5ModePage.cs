/*
 * Shows the mode page for the current scene and gates its Continue button. Awake loads the
 * per-scene gold-mode start times from the saved status, creating or widening the array so it has
 * a slot for each scene. In gold mode Update fills a countdown label with the time left in the
 * hour since that scene's start time. The click handler treats a non-empty label as a cooldown and
 * refuses to continue, and a visible lock also blocks it. Otherwise it stores the selected mode
 * and switches to the game start page.
 */
using System;
using UnityEngine;

public class Page5ModePage : MonoBehaviour {
    /// <summary>
    /// Static so other pages can read the description shown here; it is set when Continue is
    /// clicked.
    /// </summary>
    public static string modeDescribe = string.Empty;
    /// <summary>
    /// Seconds left in the gold-mode hour, zero when no countdown is running.
    /// </summary>
    int countDown;
    GameObject Finger;
    UILabel lbDesc;
    UILabel lbDownTime;
    GameObject mLock = null;
    GameObject msgWin = null;


    void Awake()
    {
        Finger = transform.parent.FindChild("FingerConduct").gameObject;
        UIEventListener.Get(transform.FindChild("Bottom/goonGame").gameObject).onClick = onClickGameGoonButton;
        mLock = transform.FindChild("Content/IsCup/lock").gameObject;
        msgWin = transform.FindChild("Content/IsCup/Msg").gameObject;
        lbDesc = transform.FindChild("Content/modeDesInfo").GetComponent<UILabel>();
        lbDownTime = transform.FindChild("Content/IsCup/DownTime").GetComponent<UILabel>();

        Config.GoldPlayStartTime = PlayerGameStatusSys.Get<DateTime[]>(GameDataKey.GoldPlayStartTime.ToString());

        // No saved array yet: one default-valued slot per scene, saved at once.
        if (Config.GoldPlayStartTime == null)
        {
            Config.GoldPlayStartTime = new DateTime[GameConfig.Scenes.Count];
            PlayerGameStatusSys.Set(GameDataKey.GoldPlayStartTime.ToString(), Config.GoldPlayStartTime);
        }

        // Saved data with fewer slots than scenes is widened, with old entries copied to the front
        // and new slots left at the DateTime default; a longer array is kept as it is.
        if (Config.GoldPlayStartTime.Length < GameConfig.Scenes.Count)
        {
            DateTime[] oldStartTimes = Config.GoldPlayStartTime;

            Config.GoldPlayStartTime = new DateTime[GameConfig.Scenes.Count];
            oldStartTimes.CopyTo(Config.GoldPlayStartTime, 0);

            PlayerGameStatusSys.Set(GameDataKey.GoldPlayStartTime.ToString(), Config.GoldPlayStartTime);
        }

    }

    void Start()
    {
        transform.FindChild("Bottom/goonGame/Background/Label").GetComponent<UILocalize>().key = "Continue"; //"继续";
        transform.FindChild("Bottom/goonGame/Background/Label").GetComponent<UILabel>().text = Localization.Get("Continue"); //"继续";
    }

    /// <summary>
    /// 开启debug模式下的功能示例
    /// </summary>
    void DebugChange()
    {
        // Only in debug builds: appends a notice to the message and hides the lock, so the next
        // click passes the lock check.
        if (UnityEngine.Debug.isDebugBuild)
        {
            UILabel content = msgWin.GetComponentInChildren<UILabel>();
            content.text += "\n[ff0000]Debug版本自动解锁[-]";
            mLock.SetActive(false);
        }
    }

    void onClickGameGoonButton(GameObject button)
    {
        if (!mLock.activeSelf)
        {
            // The label is non-empty only while Update shows a gold-mode countdown, so this blocks
            // continuing until that hour has passed. The early return also skips the modeDescribe
            // and competitionType updates below.
            if (lbDownTime.text != string.Empty)
            {
                msgWin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("GoldPlayHint");
                Invoke("ShowWindowsHint", 2f);
                msgWin.SetActive(true);
                return;
            }
            else
            {
                GameConfig.Modes.CurrentIndex = GameModeSelect.currentMode;

                if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(6))
                {
                    Finger.GetComponent<FingerConduct>().CloseConduct(6);
                }

                UISwitcher.SwitchPage(UIPageName.Page6BeginGame);
            }
        }
        else
        {
            msgWin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("modeUnlockHint"); //"需通关所有关卡，方可解锁";
            msgWin.SetActive(true);
            Invoke("ShowWindowsHint", 2f);

            // In debug builds the lock is removed half a second after the hint appears.
            if (UnityEngine.Debug.isDebugBuild)
            {
                Invoke("DebugChange", 0.5f);
            }
        }

        // Reached both after switching pages and after the locked hint.
        modeDescribe = lbDesc.text.ToString();
        Config.competitionType = RaceCategory.Normal;
    }

    void OnDisable()
    {
        Finger.GetComponent<FingerConduct>().Close();
    }

    void OnEnable()
    {
        // Cleared so a countdown left from the last visit does not block a click before Update
        // runs.
        lbDownTime.text = string.Empty;
        countDown = 0;

        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(6))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page5Mode);
        }
    }

    void ShowWindowsHint()
    {
        msgWin.SetActive(false);
    }

    void Update()
    {
        if (GameConfig.Modes.CurrentType == ModeType.Gold)
        {
            // A slot that was never set holds the DateTime default, which gives a span far longer
            // than a day and so no countdown.
            TimeSpan diffTime = DateTime.Now - Config.GoldPlayStartTime[GameConfig.Scenes.CurrentIndex];
            if (diffTime.Hours < 1 && diffTime.Days < 1)
            {
                // E.g. 10 min 5 s elapsed: 3600 - 605 = 2995, shown as "00:49:55", with minutes
                // 2995 / 60 = 49 and seconds 2995 % 60 = 55.
                countDown = 3600 - (diffTime.Minutes * 60 + diffTime.Seconds);
                lbDownTime.text = string.Format("00:{1:00}:{0:00}", (countDown % 60), (countDown / 60));
            }
            else
            {
                countDown = 0;
            }

            // The last second is not shown: at 59 min 59 s elapsed countDown is 1 and the label is
            // cleared, which lets the click handler continue.
            if (countDown <= 1)
            {
                lbDownTime.text = string.Empty;
            }
        }
        else
        {
            lbDownTime.text = string.Empty;
        }
    }
}
