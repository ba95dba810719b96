/*
 * Runs the in-race heads-up display: Awake finds every widget once and wires the button handlers,
 * OnEnable sets the layout for the current race category, mode and control scheme, and Update
 * refreshes speed, score, time, cup, goal progress, prop stock, prop timers, the start or save-me
 * countdown and the ranking readout each frame. Prop state sits in static arrays whose slot is the
 * PropType cast to int, so other classes can call the static StartProp, StopProp and StopAllProp
 * without an instance. Slots 0 to 2 have buttons; slot 3 has a timer only. Opening the pause menu
 * or the buy-suit panel sets timeScale to 0 and pauses audio. Closing the suit panel restores
 * both.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
public class Page17MainPage : UIPageBase
{
    /// <summary>
    /// Per-frame nitrogen overlay images drawn full-screen by OnGUI while the camera is horizontal;
    /// playLines2 is used otherwise. Update picks the frame index from playLines' length, so both
    /// arrays need at least that many entries.
    /// </summary>
    public Texture2D[] helpTextures;
    public Texture2D[] playLines;
    public Texture2D[] playLines2;
    /// <summary>
    /// Prefab that InitDaoDan instantiates once, then destroys.
    /// </summary>
    public GameObject explosion;
    /// <summary>
    /// Cup last shown on screen; Update compares it with Config.currentCupType and redraws the
    /// sprite only when they differ.
    /// </summary>
    private int currentCupType;
    /// <summary>
    /// These panel references are static, so every instance shares them and each Awake overwrites
    /// them.
    /// </summary>
    private static GameObject perfectOverCarPanel;
    private static GameObject playHintPanel;
    private PlayerInfo prevPlayer;
    private static GameObject propPanel;
    private static GameObject pausePanel;
    private PropType propSuitType;
    private bool showSuit;
    private UISprite spChampionHead;
    private UISprite spriteCup;
    private GameObject switchOver;
    private UnityEngine.Object missilePrefab;
	private UILabel lbSaveMeTime;
    /// <summary>
    /// Cached stock of the three button props, read from PlayerGameStatusSys in Update; a label is
    /// rewritten only when the stored value differs from this cache.
    /// </summary>
    private static int[] propCount = new int[3];
    /// <summary>
    /// Seconds each slot stays active, set in OnEnable; Update divides elapsed time by these, so a
    /// zero entry would never finish.
    /// </summary>
    private static float[] propDurationSecond = new float[4];
    private static UILabel[] propLabel = new UILabel[3];
    /// <summary>
    /// Elapsed fraction 0..1 for each active slot; reaching 1 ends the prop.
    /// </summary>
    private static float[] propProgressVal = new float[4];
    private static UISprite[] propSprite = new UISprite[3];
    private static TweenAlpha[] propTA = new TweenAlpha[3];
    private static GameObject[] propProgress = new GameObject[3];
    public static bool isPlayPerfectOverCar = false;
    /// <summary>
    /// Absolute Time.time at which the start or save-me countdown ends; any value up to 0.1 means
    /// no countdown is armed yet.
    /// </summary>
    private float waitingEndTime;	
    private int currentLineIndex;
    private GameObject deadPKPlayer;
    private static GameObject Finger;
    private bool hasBeenFirst;
    /// <summary>
    /// Full-screen rectangle for the nitrogen overlay, sized from the screen once in Awake.
    /// </summary>
    private Rect helpRect;
    private GameObject imgJoy;
    /// <summary>
    /// Denominator shown after the slash in the goal label; it starts as the mode's finish
    /// condition and, in untimed modes, changes to the next rank threshold as cups are earned.
    /// </summary>
    private string infoValNenner;
    private GameObject labelInfoName;
    private UILabel labelInfoVal;
    private UILabel labelTime;
    private GameObject lableDownTime;
    private UILabel lbChampionDesc;
    private UILabel lbChampionName;
    private UILabel lbChampionValue;
    private UILabel lbPlayHintInfo;
    private static float nitrogenStartTime = 0f;
    private GameObject speedandscore;
    /// <summary>
    /// Four slots, against three for the widget arrays, so every loop over this array guards widget
    /// access with a length check.
    /// </summary>
    private static bool[] isPropAlive = new bool[] { false, false, false, false };
    private bool isPKPlaying = true;
    /// <summary>
    /// Index of the first pending guide (0 for general play, 1 to 3 for the props), or -1 when none
    /// is pending; set only by checkLastFinger.
    /// </summary>
    private int lastFingerIndex = -1;
    /// <summary>
    /// When true, nitrogen progress advances twice as fast, halving its duration.
    /// </summary>
    private static bool isSpeedRibbon = false;

    /// <summary>
    /// Binds every widget by child path, so renaming a child in the scene breaks the lookup here.
    /// Binding once in Awake keeps OnEnable and Update free of searches, except for the speed and
    /// score labels, which are looked up each frame.
    /// </summary>
    private void Awake()
    {
        this.speedandscore = base.transform.FindChild("MainInfo/SpeedandScore").gameObject;
        Finger = base.transform.parent.FindChild("FingerConduct").gameObject;
        this.deadPKPlayer = base.transform.FindChild("MainInfo/CompetitionInfo/Dead").gameObject;
        this.lbChampionDesc = base.transform.FindChild("MainInfo/CompetitionInfo/LabelDesc").GetComponent<UILabel>();
        this.lbChampionName = base.transform.FindChild("MainInfo/CompetitionInfo/LabelName").GetComponent<UILabel>();
        this.lbChampionValue = base.transform.FindChild("MainInfo/CompetitionInfo/LabelValue").GetComponent<UILabel>();
        this.spChampionHead = base.transform.FindChild("MainInfo/CompetitionInfo/Head").GetComponent<UISprite>();
        pausePanel = base.transform.FindChild("GamePause").gameObject;
        playHintPanel = base.transform.FindChild("MainInfo/PlayHint/BgInfo").gameObject;
        perfectOverCarPanel = base.transform.FindChild("MainInfo/PlayHint/PerfectOverCar").gameObject;
        this.spriteCup = base.transform.FindChild("MainInfo/CommonMode/PanelCup/Sprite").gameObject.GetComponent<UISprite>();
        this.labelInfoName = base.transform.FindChild("MainInfo/CommonMode/PanelInfo/LabelName").gameObject;
        this.labelInfoVal = base.transform.FindChild("MainInfo/CommonMode/PanelInfo/LabelValue").GetComponent<UILabel>();
        // labelTime and lableDownTime refer to the same child: one as a label for text and colour,
        // the other as a GameObject for its scale tween.
        this.labelTime = base.transform.FindChild("MainInfo/CommonMode/PanelTime/LabelValue").GetComponent<UILabel>();
        this.lableDownTime = base.transform.FindChild("MainInfo/CommonMode/PanelTime/LabelValue").gameObject;
        this.lbPlayHintInfo = base.transform.FindChild("MainInfo/PlayHint/BgInfo/LbPlayHint").GetComponent<UILabel>();
		this.lbSaveMeTime = base.transform.FindChild("MainInfo/SaveMeTime").GetComponent<UILabel>();
		
        UIEventListener.Get(base.transform.FindChild("MainInfo/PauseButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickPauseButton);
        propPanel = base.transform.FindChild("MainInfo/PanelProp").gameObject;
        GameObject propButton = propPanel.transform.FindChild("PropButton1").gameObject;
        UIEventListener.Get(propButton).onClick = new UIEventListener.VoidDelegate(this.onClickPropButton1);
        propTA[0] = propButton.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();
        propButton = propPanel.transform.FindChild("PropButton2").gameObject;
        UIEventListener.Get(propButton).onClick = new UIEventListener.VoidDelegate(this.onClickPropButton2);
        propTA[1] = propButton.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();
        propButton = propPanel.transform.FindChild("PropButton3").gameObject;
        UIEventListener.Get(propButton).onClick = new UIEventListener.VoidDelegate(this.onClickPropButton3);
        propTA[2] = propButton.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();
        UIEventListener.Get(base.transform.FindChild("MainInfo/PlayHint/BgInfo/ImgBtnClose").gameObject).onClick = new UIEventListener.VoidDelegate(this.PlayHintClose);
        this.switchOver = base.transform.FindChild("MainInfo/Switchover").gameObject;
        UIEventListener.Get(this.switchOver).onClick = new UIEventListener.VoidDelegate(this.switchOverClick);
        this.imgJoy = base.transform.FindChild("MainInfo/Joy").gameObject;
        UIEventListener.Get(base.transform.FindChild("PropSuit/BuyButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickPropSuit);
        UIEventListener.Get(base.transform.FindChild("PropSuit/CloseButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickPropSuit);
        // Clears all four slots, but binds label, progress bar and sprite only for the three
        // button slots; propCount starts at 0 until the first Update reads the stored stock.
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            propProgressVal[i] = 0f;
            isPropAlive[i] = false;
            if (i < propProgress.Length)
            {
                propLabel[i] = propPanel.transform.FindChild("PropButton" + (i + 1) + "/PropCount/Label").GetComponent<UILabel>();
                propProgress[i] = propPanel.transform.FindChild("PropButton" + (i + 1) + "/Progress").gameObject;
                propSprite[i] = propProgress[i].GetComponent<UISprite>();
                propCount[i] = 0;
            }
        }
        this.helpRect = new Rect(0f, 0f, Screen.width, Screen.height);
        // The coroutine waits on scaled time, so it stalls while timeScale is 0.
        base.StartCoroutine(this.InitDaoDan());
    }

    /// <summary>
    /// Maps each prop type to its own guide id on the FingerConduct component and reports whether
    /// that guide is still pending. A type with no mapping returns false.
    /// </summary>
    private bool CheckFinger(PropType type)
    {
        bool isClose = false;
        if (type == PropType.None)
        {
            isClose = Finger.GetComponent<FingerConduct>().CheckConductIsShow(8);
        }
        if (type == PropType.Invincible)
        {
            isClose = Finger.GetComponent<FingerConduct>().CheckConductIsShow(9);
        }
        if (type == PropType.Missile)
        {
            isClose = Finger.GetComponent<FingerConduct>().CheckConductIsShow(10);
        }
        if (type == PropType.Nitrogen)
        {
            isClose = Finger.GetComponent<FingerConduct>().CheckConductIsShow(11);
        }
        return isClose;
    }

    /// <summary>
    /// Checks the guides in a fixed order (general play, invincible, missile, nitrogen) and records
    /// the first pending one. The prop guides' indexes are one above the prop slots. OnEnable,
    /// switchOverClick and startFinger use the result to decide whether to show a banner or keep
    /// the guide timer running.
    /// </summary>
    private int checkLastFinger()
    {
        if (this.CheckFinger(PropType.None))
        {
            this.lastFingerIndex = 0;
        }
        else if (this.CheckFinger(PropType.Invincible))
        {
            this.lastFingerIndex = 1;
        }
        else if (this.CheckFinger(PropType.Missile))
        {
            this.lastFingerIndex = 2;
        }
        else if (this.CheckFinger(PropType.Nitrogen))
        {
            this.lastFingerIndex = 3;
        }
        else
        {
            this.lastFingerIndex = -1;
        }
        Debug.Log("checkLastFinger:" + this.lastFingerIndex);
        return this.lastFingerIndex;
    }

    /// <summary>
    /// Closes the guide that belongs to the given type; types with no mapping do nothing.
    /// </summary>
    private void CloseFinger(PropType type)
    {
        if (type == PropType.None)
        {
            Finger.GetComponent<FingerConduct>().CloseConduct(8);
        }
        if (type == PropType.Invincible)
        {
            Finger.GetComponent<FingerConduct>().CloseConduct(9);
        }
        if (type == PropType.Missile)
        {
            Finger.GetComponent<FingerConduct>().CloseConduct(10);
        }
        if (type == PropType.Nitrogen)
        {
            Finger.GetComponent<FingerConduct>().CloseConduct(11);
        }
    }

    /// <summary>
    /// Its signature matches EventListener.Callback, so it serves as the success, failure and
    /// cancel callback of a purchase. It ignores its argument, hides the suit panel and resumes
    /// time and audio in every case.
    /// </summary>
    private void closePropSuit(ProductType pt)
    {
        base.transform.FindChild("PropSuit").gameObject.SetActive(false);
        this.showSuit = false;
        Time.timeScale = 1f;
        AudioListener.pause = false;
    }

    private void HideFinger()
    {
        Finger.GetComponent<FingerConduct>().Close();
    }

    /// <summary>
    /// Waits one second, then loads the missile prefab that StartProp instantiates. It also creates
    /// one explosion at height 100, clears its missileExplosion field and destroys it two seconds
    /// later.
    /// </summary>
    private IEnumerator InitDaoDan()
    {
        yield return new WaitForSeconds(1f);
        this.missilePrefab = Resources.Load("Props/PropsGIft/TianLei");
        GameObject exp = UnityEngine.Object.Instantiate(this.explosion, new Vector3(0f, 100f, 0f), Quaternion.identity) as GameObject;
        exp.GetComponent<Detonator>().missileExplosion = null;
        UnityEngine.Object.Destroy(exp, 2f);
    }

    /// <summary>
    /// When the app goes to the background mid-race, opens the pause menu. It skips this while the
    /// suit panel is open (which has already frozen time) or after a crash.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if ((paused && !this.showSuit) && !Config.isCrash)
        {
            this.onClickPauseButton(null);
        }
    }

    /// <summary>
    /// Always returns false. With the suit panel open it closes the panel. Otherwise it pauses, but
    /// only when the perfect-over-car hint is not showing and time is not already frozen, so a
    /// second back press does not pause twice.
    /// </summary>
    protected override bool OnBack()
    {
        if (this.showSuit)
        {
            this.closePropSuit(ProductType.GiftBeginner);
        }
        else if (!isPlayPerfectOverCar && (Time.timeScale > 0.001f))
        {
            this.onClickPauseButton(null);
        }
        return false;
    }

    /// <summary>
    /// After a crash it does not pause, but the interstitial request still runs on every click.
    /// Pausing sets the mode flag, freezes time and audio, and flushes the player status store.
    /// </summary>
    private void onClickPauseButton(GameObject btn)
    {
        if (!Config.isCrash)
        {
            pausePanel.SetActive(true);
            Config.CurrentMode = GameMode.PauseMode;
            Time.timeScale = 0f;
            AudioListener.pause = true;
            MessageSys.isReset = true;
            PlayerGameStatusSys.Flush();
        }
        Facade.Instance.ShowInterstitial(AD_POS.play9);
    }

    private void onClickPropButton1(GameObject btn)
    {
        this.StartProp(0);
    }

    private void onClickPropButton2(GameObject btn)
    {
        this.StartProp(1);
    }

    private void onClickPropButton3(GameObject btn)
    {
        this.StartProp(2);
    }

    /// <summary>
    /// Both suit buttons share this handler and are told apart by GameObject name. The purchase
    /// branch uses the prop type that ShowPropSuit stored. The close branch repeats what
    /// closePropSuit does.
    /// </summary>
    private void onClickPropSuit(GameObject btn)
    {
        if (btn.name.Equals("BuyButton"))
        {
            switch (this.propSuitType)
            {
                case PropType.Invincible:
                    // Every outcome of the payment routes to closePropSuit, so the panel closes
                    // and time resumes whether the purchase succeeds or not.
                    GameConfig.Products[ProductType.SuitInvincible].Pay(new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit));
                    break;
                case PropType.Missile:
				GameConfig.Products[ProductType.SuitMissile].Pay(new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit));
                    break;
                case PropType.Nitrogen:
                    GameConfig.Products[ProductType.SuitNitrogen].Pay(new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit), new EventListener.Callback(this.closePropSuit));
                    break;
            }
        }
        else if (btn.name.Equals("CloseButton"))
        {
            base.transform.FindChild("PropSuit").gameObject.SetActive(false);
            this.showSuit = false;
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// CancelInvoke without a name stops every pending Invoke on this component: the prop flash,
    /// the guide repeat and any scheduled stopPropFlash.
    /// </summary>
    private void OnDisable()
    {
        unhookBackKey();
        this.HideFinger();
        base.CancelInvoke();
        Facade.Instance.CloseBanner();
    }

    /// <summary>
    /// Runs each time the page is shown, so all per-race UI state is reset here rather than in
    /// Awake.
    /// </summary>
    private void OnEnable()
    {
        hookBackKey();
        // Both ranking categories show the competition panel instead of the goal panel. ElitePK
        // shows a fixed opponent, while WholePeople looks up the player just above the current
        // score into prevPlayer for Update to chase.
        if ((Config.competitionType == RaceCategory.WholePeople) || (Config.competitionType == RaceCategory.ElitePK))
        {
            base.transform.FindChild("MainInfo/CommonMode").gameObject.SetActive(false);
            base.transform.FindChild("MainInfo/CompetitionInfo").gameObject.SetActive(true);
            this.deadPKPlayer.SetActive(false);
            if (Config.competitionType == RaceCategory.ElitePK)
            {
                this.lbChampionDesc.text = "你 的 对 手";
                this.isPKPlaying = true;
                UISprite sprite = UIPublic.HeadIcon[RankingControl.PKPlayer.ImageIndex];
                this.spChampionHead.atlas = sprite.atlas;
                this.spChampionHead.spriteName = sprite.spriteName;
            }
            else
            {
                this.lbChampionDesc.text = "距离下一个玩家";
                this.hasBeenFirst = false;
                RankingControl.GetPeopleBeforeScore((int) RankingControl.Myself.Score, out this.prevPlayer);
                UISprite sprite = UIPublic.HeadIcon[this.prevPlayer.ImageIndex];
                this.spChampionHead.atlas = sprite.atlas;
                this.spChampionHead.spriteName = sprite.spriteName;
            }
        }
        else if (Config.competitionType == RaceCategory.Endless)
        {
            base.transform.FindChild("MainInfo/CommonMode").gameObject.SetActive(false);
            base.transform.FindChild("MainInfo/CompetitionInfo").gameObject.SetActive(false);
        }
        else
        {
            base.transform.FindChild("MainInfo/CommonMode").gameObject.SetActive(true);
            base.transform.FindChild("MainInfo/CompetitionInfo").gameObject.SetActive(false);
        }
        // The touch layout shows a banner only when no guide is pending; the joystick layout shows
        // the on-screen stick instead.
        if (Config.isJoystick)
        {
            this.switchOver.GetComponentInChildren<UISprite>().spriteName = "btn_operation_h";
            this.imgJoy.SetActive(true);
        }
        else
        {
            this.switchOver.GetComponentInChildren<UISprite>().spriteName = "btn_operation_w";
            this.imgJoy.SetActive(false);
            if (this.checkLastFinger() < 0)
            {
                Facade.Instance.ShowBanner(AD_POS.play8);
            }
        }
        // Slot durations: nitrogen follows the current motorbike, invincible lasts 12 s, missile
        // 0.8 s and slot 3 lasts 18 s. At 60 fps slot 0 gains 1/60/12 ≈ 0.0014 per frame and
        // reaches 1 after about 720 frames, that is 12 s.
        propDurationSecond[2] = GameConfig.Motos.Current.NitrogenTime;
        propDurationSecond[0] = 12f;
        propDurationSecond[1] = 0.8f;
        propDurationSecond[3] = 18f;
        // PerfectOverCar hides the buttons for slots 0 and 2, leaving only the missile button.
        if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
        {
            propProgress[0].transform.parent.gameObject.SetActive(false);
            propProgress[2].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            propProgress[0].transform.parent.gameObject.SetActive(true);
            propProgress[2].transform.parent.gameObject.SetActive(true);
        }
        bool isLeftHand = PlayerGameStatusSys.GetBool(GameDataKey.LeftHandMode.ToString(), false);
        // Mirrors the prop panel when its side does not match the left-hand setting. For example,
        // x = 300 with left-hand on gives (300 < 0) = false ≠ true, so x becomes -300; a second
        // enable leaves it there.
        if ((propPanel.transform.localPosition.x < 0f) != isLeftHand)
        {
            propPanel.transform.localPosition = new Vector3(-propPanel.transform.localPosition.x, propPanel.transform.localPosition.y, propPanel.transform.localPosition.z);
        }
        switch (GameConfig.Modes.CurrentType)
        {
            case ModeType.Distance:
            case ModeType.OverCar:
            case ModeType.Score:
            case ModeType.PerfectOverCar:
                break;

            case ModeType.Gold:
                // Stores the start time of the current scene in the persisted array, then unlocks
                // the SceneMode entry at the mode index plus one.
                Config.GoldPlayStartTime = PlayerGameStatusSys.Get<DateTime[]>(GameDataKey.GoldPlayStartTime.ToString());
                Config.GoldPlayStartTime[GameConfig.Scenes.CurrentIndex] = DateTime.Now;
                PlayerGameStatusSys.Set<DateTime[]>(GameDataKey.GoldPlayStartTime.ToString(), Config.GoldPlayStartTime);
                if (!GameConfig.SceneMode[GameConfig.Modes.CurrentIndex + 1].IsUnlocked)
                {
                    GameConfig.SceneMode[GameConfig.Modes.CurrentIndex + 1].IsUnlocked = true;
                }
                break;
            case ModeType.Boss:
                break;
        }
        string str = "ModeInfo" + GameConfig.Modes.CurrentType.ToString();
        this.labelInfoName.GetComponent<UILocalize>().key = str;
        this.labelInfoName.GetComponent<UILabel>().text = Localization.Localize(str);
        // The time panel appears only in modes with a positive time limit.
        base.transform.FindChild("MainInfo/CommonMode/PanelTime").gameObject.SetActive(GameConfig.Modes.Current.TimeLimit > 0);
		
		lbSaveMeTime.text = string.Empty;
		waitingEndTime = 0.0f;
		
        // Timed modes start at cup 0 and show win_cup1. Untimed modes start at 4 with win_cup4, so
        // Update redraws the cup only after Config.currentCupType changes away from the starting
        // value.
        if (GameConfig.Modes.Current.TimeLimit > 0)
        {
            this.currentCupType = 0;
            this.spriteCup.spriteName = "win_cup1";
        }
        else
        {
            this.currentCupType = 4;
            this.spriteCup.spriteName = "win_cup4";
        }
        // Snaps the cup tween to its end size and the countdown tween to its start size, so
        // leftovers from a previous race do not show.
        this.spriteCup.gameObject.GetComponent<TweenScale>().value = this.spriteCup.gameObject.GetComponent<TweenScale>().to;
        this.labelTime.color = Color.white;
        this.lableDownTime.GetComponent<TweenScale>().enabled = false;
        this.lableDownTime.GetComponent<TweenScale>().value = this.lableDownTime.GetComponent<TweenScale>().from;
        this.infoValNenner = GameConfig.Modes.Current.FinishCondation.ToString();
        // The play hint appears only for category value 0 in the first scene on one of the first
        // six modes, and never when resuming through save-me.
        if (((((int) Config.competitionType) == 0) && (GameConfig.Scenes.CurrentIndex == 0)) && ((GameConfig.Modes.CurrentIndex < 6) && !Config.isSaveMe))
        {
            playHintPanel.SetActive(true);
            this.lbPlayHintInfo.text = Localization.Localize("playHint") + Page5ModePage.modeDescribe;
            if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
            {
                // Setting isPlayPerfectOverCar makes Update return early, which suspends the
                // countdown, timers and goal display, and blocks the back-key pause until
                // PlayHintClose clears it.
                perfectOverCarPanel.SetActive(true);
                playHintPanel.transform.localPosition = new Vector3(0f, 180f);
                isPlayPerfectOverCar = true;
            }
        }
        else
        {
            playHintPanel.SetActive(false);
        }
        // Armed when any one count is zero, but startPropFlash only flashes when all three are
        // zero, so this repeating call can do nothing for a while.
        if (((propCount[0] == 0) || (propCount[1] == 0)) || (propCount[2] == 0))
        {
            base.CancelInvoke("startPropFlash");
            base.InvokeRepeating("startPropFlash", 10f, 10f);
        }
        // Re-shows the pending guide every 5 s; startFinger cancels the repeat itself once no
        // guide is pending.
        if (this.checkLastFinger() >= 0)
        {
            base.CancelInvoke("startFinger");
            base.InvokeRepeating("startFinger", 5f, 5f);
        }
    }

    /// <summary>
    /// Draws the nitrogen overlay while slot 2 is active, and not while time is frozen by the pause
    /// menu or the suit panel.
    /// </summary>
    private void OnGUI()
    {
        if (isPropAlive[2] && (Time.timeScale > 0.1f))
        {
            if (CameraControl.IsCameraHorizontal)
            {
                GUI.DrawTexture(this.helpRect, this.playLines[this.currentLineIndex]);
            }
            else
            {
                GUI.DrawTexture(this.helpRect, this.playLines2[this.currentLineIndex]);
            }
        }
    }

    /// <summary>
    /// Besides hiding the hint, it moves the hint back to y = -420 and clears isPlayPerfectOverCar,
    /// so Update resumes from the next frame.
    /// </summary>
    private void PlayHintClose(GameObject btn)
    {
        playHintPanel.SetActive(false);
        if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
        {
            playHintPanel.transform.localPosition = new Vector3(0f, -420f);
            perfectOverCarPanel.SetActive(false);
            isPlayPerfectOverCar = false;
        }
    }

    /// <summary>
    /// Shows the guide for a type only if that guide is still pending, so a finished guide is never
    /// shown again.
    /// </summary>
    private void ShowFinger(PropType type)
    {
        if ((type == PropType.None) && Finger.GetComponent<FingerConduct>().CheckConductIsShow(8))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.PlayGame);
        }
        if ((type == PropType.Invincible) && Finger.GetComponent<FingerConduct>().CheckConductIsShow(9))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Invincible);
        }
        if ((type == PropType.Missile) && Finger.GetComponent<FingerConduct>().CheckConductIsShow(10))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Missile);
        }
        if ((type == PropType.Nitrogen) && Finger.GetComponent<FingerConduct>().CheckConductIsShow(11))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Nitrogen);
        }
    }

    /// <summary>
    /// Fills the suit panel from the product matching the prop and lists that prop first, then the
    /// other two in rotation: shield, missile, nitrogen; missile, nitrogen, shield; nitrogen,
    /// shield, missile. The caller freezes time before this. A type with no case still opens the
    /// panel, with whatever content it held before.
    /// </summary>
    private void ShowPropSuit(PropType index)
    {
        this.propSuitType = index;
        switch (index)
        {
            case PropType.Invincible:
                base.transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitInvincible].Name;
                base.transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                base.transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].InvincibleCount;
                base.transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                base.transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].MissileCount;
                base.transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                base.transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].NitrogenCount;
                base.transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitInvincible].PrePrice);
                base.transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format("￥ {0}", GameConfig.Products[ProductType.SuitInvincible].Price);
                break;

            case PropType.Missile:
                base.transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitMissile].Name;
                base.transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                base.transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].MissileCount;
                base.transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                base.transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].NitrogenCount;
                base.transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                base.transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].InvincibleCount;
                base.transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitMissile].PrePrice);
                base.transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format("￥ {0}", GameConfig.Products[ProductType.SuitMissile].Price);
                break;

            case PropType.Nitrogen:
                base.transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitNitrogen].Name;
                base.transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
                base.transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].NitrogenCount;
                base.transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
                base.transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].InvincibleCount;
                base.transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
                base.transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].MissileCount;
                base.transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitNitrogen].PrePrice);
                base.transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format("￥ {0}", GameConfig.Products[ProductType.SuitNitrogen].Price);
                break;
        }
        // showSuit is set here and cleared only by the two close paths; OnBack and
        // OnApplicationPause read it.
        this.showSuit = true;
        base.transform.FindChild("PropSuit").gameObject.SetActive(true);
    }

    /// <summary>
    /// Repeating callback from OnEnable. It re-reads the first pending guide and shows it, except
    /// after a crash or while the matching prop slot (guide index minus one) is running; with none
    /// pending it cancels its own repeat.
    /// </summary>
    private void startFinger()
    {
        int propIndex = this.checkLastFinger();
        switch (propIndex)
        {
            case 0:
                if (!Config.isCrash)
                {
                    this.ShowFinger(PropType.None);
                }
                break;

            case 1:
                if (!Config.isCrash && !isPropAlive[0])
                {
                    this.ShowFinger(PropType.Invincible);
                }
                break;

            case 2:
                if (!Config.isCrash && !isPropAlive[1])
                {
                    this.ShowFinger(PropType.Missile);
                }
                break;

            case 3:
                if (!Config.isCrash && !isPropAlive[2])
                {
                    this.ShowFinger(PropType.Nitrogen);
                }
                break;

            default:
                Debug.Log("start cancel:" + propIndex);
                base.CancelInvoke("startFinger");
                break;
        }
        Debug.Log("start:" + propIndex);
    }

    /// <summary>
    /// Activates a prop without checking or charging stock, with the normal nitrogen speed.
    /// </summary>
    public static void StartProp(PropType propType)
    {
        StartProp(propType, false);
    }

    /// <summary>
    /// Button path, with slot 0 for invincible, 1 for missile and 2 for nitrogen. It does nothing
    /// while that slot is running or play is paused. Each case needs stored stock above zero and no
    /// crash. On success it marks the slot running and resets its bar. On failure with a cached
    /// count of zero, it freezes the game and offers the matching suit.
    /// </summary>
    private void StartProp(int propIndex)
    {
        if (!isPropAlive[propIndex] && !Config.isPlayPaused)
        {
            PropType type = (PropType) propIndex;
            // Closes the guide for this type as soon as any guide is pending.
            if (this.lastFingerIndex >= 0)
            {
                this.CloseFinger(type);
            }
            if (type == PropType.Nitrogen)
            {
                nitrogenStartTime = Time.time;
                isSpeedRibbon = false;
            }
            bool isStarted = false;
            switch (type)
            {
                case PropType.Invincible:
                    if ((PlayerGameStatusSys.GetInt(PropType.Invincible.ToString()) > 0) && !Config.isCrash)
                    {
                        ComponentFactory.Get<TaskSystem>().UseItems(PropType.Invincible);
                        if (!Config.isUseItemAndPublicByInvincible)
                        {
                            ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Invincible);
                        }
                        isStarted = true;
                        int useInvincibleCount = PlayerGameStatusSys.GetInt(GameDataKey.UseInvincibleCount.ToString(), 0) + 1;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseInvincibleCount.ToString(), useInvincibleCount);
                    }
                    break;

                case PropType.Missile:
                    if ((PlayerGameStatusSys.GetInt(PropType.Missile.ToString()) > 0) && !Config.isCrash)
                    {
                        ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Missile);
                        Vector3 motoPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
                        Vector3 right = new Vector3(motoPosition.x + 1f, motoPosition.y + 0.6f, motoPosition.z);
                        Vector3 center = new Vector3(motoPosition.x, motoPosition.y + 0.6f, motoPosition.z);
                        Vector3 left = new Vector3(motoPosition.x - 1f, motoPosition.y + 0.6f, motoPosition.z);
                        Vector3 rightBehind = new Vector3(motoPosition.x + 1f, motoPosition.y + 0.6f, motoPosition.z - 10f);
                        Vector3 centerBehind = new Vector3(motoPosition.x, motoPosition.y + 0.6f, motoPosition.z - 10f);
                        Vector3 leftBehind = new Vector3(motoPosition.x - 1f, motoPosition.y + 0.6f, motoPosition.z - 10f);
                        // MissileNum picks the pattern around a point 0.6 above the bike, with
                        // sides at ±1 on x and a back row 10 units behind on z. Traces: 1 gives
                        // centre; 2 gives centre and centre-behind; 3 gives centre, left and
                        // right; 4 gives the four side shots with no centre; 5 gives centre plus
                        // those four; 6 gives all six.
                        if (GameConfig.Motos.Current.MissileNum != 4)
                        {
                            UnityEngine.Object.Instantiate(this.missilePrefab, center, Quaternion.identity);
                        }
                        if ((GameConfig.Motos.Current.MissileNum == 2) || (GameConfig.Motos.Current.MissileNum == 6))
                        {
                            UnityEngine.Object.Instantiate(this.missilePrefab, centerBehind, Quaternion.identity);
                        }
                        if (GameConfig.Motos.Current.MissileNum > 2)
                        {
                            UnityEngine.Object.Instantiate(this.missilePrefab, right, Quaternion.identity);
                            UnityEngine.Object.Instantiate(this.missilePrefab, left, Quaternion.identity);
                        }
                        if (GameConfig.Motos.Current.MissileNum > 3)
                        {
                            UnityEngine.Object.Instantiate(this.missilePrefab, rightBehind, Quaternion.identity);
                        }
                        if (GameConfig.Motos.Current.MissileNum >= 4)
                        {
                            UnityEngine.Object.Instantiate(this.missilePrefab, leftBehind, Quaternion.identity);
                        }
                        // Also marks slot 1 running for its 0.8 s duration, so the missile button
                        // ignores presses until that bar fills.
                        isStarted = true;
                        int useMissileCount = PlayerGameStatusSys.GetInt(GameDataKey.UseMissileCount.ToString(), 0) + 1;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseMissileCount.ToString(), useMissileCount);
                    }
                    break;

                case PropType.Nitrogen:
                    if ((PlayerGameStatusSys.GetInt(PropType.Nitrogen.ToString()) > 0) && !Config.isCrash)
                    {
                        ComponentFactory.Get<TaskSystem>().UseItems(PropType.Nitrogen);
                        InputController.isN2o = true;
                        if (!Config.isUseItemAndPublicByNitrogen)
                        {
                            ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Nitrogen);
                        }
                        isStarted = true;
                        int useNitrogenCount = PlayerGameStatusSys.GetInt(GameDataKey.UseNitrogenCount.ToString(), 0) + 1;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseNitrogenCount.ToString(), useNitrogenCount);
                    }
                    break;
            }
            if (isStarted)
            {
                propProgressVal[propIndex] = 0f;
                if (propIndex < propProgress.Length)
                {
                    propSprite[propIndex].fillAmount = 0f;
                    propProgress[propIndex].SetActive(true);
                }
                isPropAlive[propIndex] = true;
            }
            else if ((propCount[propIndex] == 0) && !Config.isCrash)
            {
                Time.timeScale = 0f;
                AudioListener.pause = true;
                this.ShowPropSuit(type);
            }
        }
    }

    /// <summary>
    /// Public entry for other classes, for example pickups. It skips the stock check and the
    /// Config.isPlayPaused check, restarting the slot's timer even if it is already running.
    /// speedRibbon true makes Update advance nitrogen at double rate. Lodestone also turns on the
    /// rotateMagnet child of the object tagged MotorAI.
    /// </summary>
    public static void StartProp(PropType propType, bool speedRibbon)
    {
        if (propType == PropType.Nitrogen)
        {
            nitrogenStartTime = Time.time;
            isSpeedRibbon = speedRibbon;
        }
        int propIndex = (int) propType;
        propProgressVal[propIndex] = 0f;
        if (propIndex < propProgress.Length)
        {
            propSprite[propIndex].fillAmount = 0f;
            propProgress[propIndex].SetActive(true);
        }
        isPropAlive[propIndex] = true;
        if (propType == PropType.Lodestone)
        {
            GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString()).transform.FindChild("rotateMagnet").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Flashes all three icons for 4 s, then stopPropFlash resets them. It runs only when every
    /// count is zero and none of slots 0 to 2 is active.
    /// </summary>
    private void startPropFlash()
    {
        if ((((propCount[0] == 0) && (propCount[1] == 0)) && ((propCount[2] == 0) && !isPropAlive[0])) && (!isPropAlive[1] && !isPropAlive[2]))
        {
            for (int i = 0; i < propTA.Length; i++)
            {
                propTA[i].enabled = true;
            }
            base.Invoke("stopPropFlash", 4f);
        }
    }

    /// <summary>
    /// Runs over all four slots; StopProp ignores slots that are not active, so calling this twice
    /// is harmless.
    /// </summary>
    public static void StopAllProp()
    {
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            StopProp(i);
        }
    }

    /// <summary>
    /// Clears the flag first, so the effect teardown runs once per activation. Invincible and
    /// nitrogen re-enable the motor trigger only when neither of them remains in
    /// Config.useItemTypeList, so an overlapping run of the other keeps it off. Missile needs no
    /// teardown. Lodestone disables the Lodestone component on every gold-tagged object and hides
    /// the magnet.
    /// </summary>
    private static void StopProp(int propIndex)
    {
        if (isPropAlive[propIndex])
        {
            isPropAlive[propIndex] = false;
            if (propIndex < propProgress.Length)
            {
                propProgress[propIndex].SetActive(false);
            }
            PropType type = (PropType) propIndex;
            switch (type)
            {
                case PropType.Invincible:
                    ComponentFactory.Get<StaticObstacleGen>().StopInvincible();
                    ComponentFactory.Get<StaticObstacleGen>().GenerateGuangFalse();
                    Config.useItemTypeList.Remove(PropType.Invincible);
                    if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && !Config.useItemTypeList.Contains(PropType.Invincible))
                    {
                        ComponentFactory.Get<MotorAI>().DisableTrigger(false);
                    }
                    Config.isUseItemAndPublicByInvincible = false;
                    break;

                case PropType.Missile:
                    break;

                case PropType.Nitrogen:
                    InputController.isN2o = false;
                    ComponentFactory.Get<MotorAI>().SetDefaultSpeed();
                    ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
                    ComponentFactory.Get<StaticObstacleGen>().GenerateGuangFalse();
                    Config.useItemTypeList.Remove(PropType.Nitrogen);
                    if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && !Config.useItemTypeList.Contains(PropType.Invincible))
                    {
                        ComponentFactory.Get<MotorAI>().DisableTrigger(false);
                    }
                    Config.isUseItemAndPublicByNitrogen = false;
                    ComponentFactory.Get<MotorAI>().SetDefaultSpeed();
                    break;

                case PropType.Lodestone:
                {
                    GameObject[] golds = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
                    for (int i = 0; i < golds.Length; i++)
                    {
                        if ((golds[i] != null) && (golds[i].GetComponent<Lodestone>() != null))
                        {
                            golds[i].GetComponent<Lodestone>().enabled = false;
                        }
                    }
                    Config.isUseItemAndPublicByLodestone = false;
                    Config.useItemTypeList.Remove(PropType.Lodestone);
                    GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString()).transform.FindChild("rotateMagnet").gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stops the icon tweens and puts each alpha back to its start value, so the icons do not stay
    /// faded mid-flash.
    /// </summary>
    private void stopPropFlash()
    {
		for (int i = 0; i < propTA.Length; i++)
		{
    		propTA[i].enabled = false;
    		propTA[i].value = propTA[i].from;
		}
	}

    /// <summary>
    /// Toggles Config.isJoystick and swaps both the shown sprite and the button's normal sprite so
    /// hover states keep the new icon. Touch mode gets the banner only when no guide is pending.
    /// </summary>
    private void switchOverClick(GameObject btn)
    {
        if (Config.isJoystick)
        {
            Config.isJoystick = false;
            this.switchOver.GetComponentInChildren<UISprite>().spriteName = "btn_operation_w";
            this.switchOver.GetComponent<UIButton>().normalSprite = "btn_operation_w";
            this.imgJoy.SetActive(false);
            if (this.checkLastFinger() < 0)
            {
                Facade.Instance.ShowBanner(AD_POS.play8);
            }
        }
        else
        {
            Config.isJoystick = true;
            this.switchOver.GetComponentInChildren<UISprite>().spriteName = "btn_operation_h";
            this.switchOver.GetComponent<UIButton>().normalSprite = "btn_operation_h";
            this.imgJoy.SetActive(true);
            Facade.Instance.CloseBanner();
        }
    }

    private void Update()
    {
        // Accelerating completes the general-play guide; checkLastFinger then moves on to the next
        // pending one.
        if (InputController.isAcceleration && (this.lastFingerIndex == 0))
        {
            this.CloseFinger(PropType.None);
            this.checkLastFinger();
        }
		if(Config.CurrentMode == GameMode.MainPlayMode)
		{
			speedandscore.transform.FindChild("LabelSpeed").GetComponent<UILabel>().text
				= ((int)(ComponentFactory.Get<MotorAI>().GetCurrentSpeed() * 5f)).ToString();//displayed speed = motor speed * 5
			speedandscore.transform.FindChild("LabelScore").GetComponent<UILabel>().text
				= ((int)Config.currentPlayScore).ToString();
		}
		
		// While the perfect-over-car hint is open, everything below (time, goals, prop timers,
		// start countdown, ranking) is frozen.
		if (isPlayPerfectOverCar)
		{
			return;
		}
		
		if (GameConfig.Modes.Current.TimeLimit > 0)
		{
			// Truncated seconds left plus one. For example, limit 60 at 0.4 s elapsed gives 60.6 →
			// 60, and at 0 s gives 61, which is clamped to 60. At 50.5 s it gives 10, which turns
			// the label red and starts the pulse; the colour is reset only in OnEnable.
			int secLeft = (int)(GameConfig.Modes.Current.TimeLimit - Config.currentPlayTime + 1);
			if (secLeft > GameConfig.Modes.Current.TimeLimit)
			{
			    this.labelTime.text = GameConfig.Modes.Current.TimeLimit.ToString();
			}
			else
			{
			    this.labelTime.text = secLeft.ToString();
			}
			
			if (secLeft <= 10)
			{
			    this.labelTime.color = Color.red;
			    this.lableDownTime.GetComponent<TweenScale>().enabled = true;
			}
		}
		
		if (this.currentCupType != Config.currentCupType)
		{
			this.currentCupType = Config.currentCupType;
			// Cup n shows sprite n+1, capped at win_cup4; for example, 2 → win_cup3 and 5 →
			// win_cup4. The tween is restarted so the new cup pops.
			if ((this.currentCupType + 1) > 4)
			{
			    this.spriteCup.spriteName = "win_cup4";
			}
			else
			{
			    this.spriteCup.spriteName = "win_cup" + (this.currentCupType + 1);
			}
			this.spriteCup.gameObject.GetComponent<TweenScale>().ResetToBeginning();
			this.spriteCup.gameObject.GetComponent<TweenScale>().enabled = true;
			
			// In untimed modes each new cup moves the target to the next entry of Rank; for
			// example, cup 1 shows Rank[0].
			if ((GameConfig.Modes.Current.TimeLimit == 0) && (this.currentCupType > 0))
			{
			    this.infoValNenner = GameConfig.Modes.Current.Rank[this.currentCupType - 1].ToString();
			}
		}
		
		switch (GameConfig.Modes.CurrentType)
        {
            case ModeType.Distance:
                this.labelInfoVal.text = ((int) Config.currentPlayDistance).ToString() + "/" + this.infoValNenner;
                break;

            case ModeType.OverCar:
                this.labelInfoVal.text = Config.currentPlayOverCar.ToString() + "/" + this.infoValNenner;
                break;

            case ModeType.Score:
                this.labelInfoVal.text = ((int) Config.currentPlayScore) + "/" + this.infoValNenner;
                break;

            case ModeType.PerfectOverCar:
                this.labelInfoVal.text = Config.currentProfectOverCar.ToString() + "/" + this.infoValNenner;
                break;

            case ModeType.Gold:
                this.labelInfoVal.text = Config.GoldByPlaying.ToString() + "/" + this.infoValNenner;
                break;

            case ModeType.Boss:
                // Boss shows health left as a percentage. For example, damage 250 against a
                // condition of 1000 gives 100 − 25 = 75%.
                this.labelInfoVal.text = (100 - ((int) ((Config.currentBossDamage * 100f) / GameConfig.Modes.Current.FinishCondation))) + "%";
                break;
        }
        // Each count is read from storage every frame, but a label is rewritten only when the
        // value changes.
        if (propCount[0] != PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()))
        {
            propCount[0] = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString());
            propLabel[0].text = propCount[0].ToString();
        }
        if (propCount[1] != PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()))
        {
            propCount[1] = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString());
            propLabel[1].text = propCount[1].ToString();
        }
        if (propCount[2] != PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()))
        {
            propCount[2] = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString());
            propLabel[2].text = propCount[2].ToString();
        }
        // Advances each running slot by deltaTime over its duration; for example, nitrogen lasting
        // 6 s with the ribbon on adds 2/6 per second and ends after 3 s. At 1 the bar is hidden
        // and the prop stopped. When all three counts are then zero, the flash timer is restarted.
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            if (isPropAlive[i])
            {
                if ((i == 2) && isSpeedRibbon)
                {
                    propProgressVal[i] += (Time.deltaTime / propDurationSecond[i]) * 2f;
                }
                else
                {
                    propProgressVal[i] += Time.deltaTime / propDurationSecond[i];
                }
                if (i < propSprite.Length)
                {
                    propSprite[i].fillAmount = propProgressVal[i];
                }
                if (propProgressVal[i] >= 1f)
                {
                    if (i < propProgress.Length)
                    {
                        propProgress[i].SetActive(false);
                    }
                    StopProp(i);
                    if (((propCount[0] == 0) && (propCount[1] == 0)) && (propCount[2] == 0))
                    {
                        base.CancelInvoke("startPropFlash");
                        base.InvokeRepeating("startPropFlash", 10f, 10f);
                    }
                }
            }
        }
		
		// Before the bike starts, the first frame arms the countdown and later frames check it.
		// Save-me waits 3 s showing 3, 2, 1 by whole seconds left, then adds the time since the
		// accident to the save-me total. A normal start waits 2 s and records the play start time.
		// Both paths end by unpausing, starting the bike and disarming.
		if (!Config.isMotoStarted) {
			if(Config.isSaveMe) {
				float remainTime;
				if(waitingEndTime <= 0.1f) {
					waitingEndTime = Time.time + 3f;
				} 
				else
				{
					remainTime = waitingEndTime - Time.time;
					if(remainTime > 2f) {
						lbSaveMeTime.text = "3";
					} else if(remainTime > 1f ) {
						lbSaveMeTime.text =	"2";
					} else if(remainTime > 0f) {
						lbSaveMeTime.text = "1";
					} else {
						lbSaveMeTime.text = string.Empty;
						Config.saveMeTotlaTime += Time.time - Config.accidentOccurTime;
						waitingEndTime = 0.0f;
						Config.isPlayPaused = false;
						Config.isMotoStarted = true;
	          			Config.isSaveMe = false;
					}
				}
			} else {
				if(waitingEndTime <= 0.1f) {
					waitingEndTime = Time.time + 2f;
				} else if(Time.time > waitingEndTime) {
					Config.playStartTime = Time.time;
					waitingEndTime = 0.0f;
					Config.isPlayPaused = false;
					Config.isMotoStarted = true;
	          	}			
			}			
		}
						  
        // Picks the overlay frame at 20 per second. For example, 0.27 s after nitrogen starts with
        // 4 frames gives 5 % 4 = 1.
        if (isPropAlive[2])
        {
            int index = ((int) ((Time.time - nitrogenStartTime) / 0.05f)) % this.playLines.Length;
            if (index >= this.playLines.Length)
            {
                index = 0;
            }
            this.currentLineIndex = index;
        }
        // When the score passes prevPlayer, the next player above is fetched. A false return marks
        // the player as first, after which the label shows the lead instead of the gap. The
        // overtake hint uses the name label before it is updated, so it names the player just
        // passed.
        if (Config.competitionType == RaceCategory.WholePeople)
        {
            if (this.prevPlayer != null)
            {
                if (RankingControl.Myself.Score < this.prevPlayer.Score)
                {
                    this.lbChampionDesc.text = "距离下一个玩家";
                    this.lbChampionName.text = this.prevPlayer.Name;
                    this.lbChampionValue.text = ((int) (this.prevPlayer.Score - RankingControl.Myself.Score)) + "分";
                }
                else if (this.hasBeenFirst)
                {
                    this.lbChampionValue.text = ((int) (RankingControl.Myself.Score - this.prevPlayer.Score)) + "分";
                }
                else
                {
                    this.hasBeenFirst = !RankingControl.GetPeopleBeforeScore((int) RankingControl.Myself.Score, out this.prevPlayer);
                    if (this.hasBeenFirst)
                    {
                        this.lbChampionDesc.text = "超越第一名玩家";
                        UIPublic.ShowHint("您已超越第一名玩家", true);
                    }
                    else
                    {
                        UIPublic.ShowHint("超越玩家 " + this.lbChampionName.text, true);
                    }
                    UISprite sprite = UIPublic.HeadIcon[this.prevPlayer.ImageIndex];
                    this.spChampionHead.atlas = sprite.atlas;
                    this.spChampionHead.spriteName = sprite.spriteName;
                    this.lbChampionName.text = this.prevPlayer.Name;
                }
            }
        }
        else if (((Config.competitionType == RaceCategory.ElitePK) && this.isPKPlaying) && (RankingControl.PKPlayer != null))
        {
            this.lbChampionName.text = RankingControl.PKPlayer.Name;
            this.lbChampionValue.text = ((int) RankingControl.PKPlayer.Score) + "分";
            if (!RankingControl.PKPlayer.isPlaying)
            {
                this.isPKPlaying = false;
                this.deadPKPlayer.SetActive(true);
            }
        }
    }
}
