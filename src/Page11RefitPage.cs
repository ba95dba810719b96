/*
 * Runs the refit screen for the player's unlocked motos. OnEnable collects the GameConfig.Motos
 * indices of unlocked motos and loads one model per entry. It points listIndex at the current
 * moto, then fills the stat labels, sliders and skill rows. The left and right buttons move
 * listIndex around that list with wrap-around, sliding models in and out. The two refit buttons
 * spend gold to raise the shown moto one level or straight to level 5, then show a message that
 * Update hides after a short countdown. InitMotoData must run before MotoSkillInfo, because it
 * sets GameConfig.Motos.CurrentIndex, which MotoSkillInfo reads through GameConfig.Motos.Current.
 */
using UnityEngine;
using System.Collections.Generic;

public class Page11RefitPage : MonoBehaviour
{
    private GameObject acceleration;
    /// <summary>
    /// Template loaded in Awake; AddAnimation copies its RightIn, RightOut, LeftIn and LeftOut
    /// clips onto each moto model.
    /// </summary>
    private Animation animation;
    private GameObject centerButton;
    private GameObject Finger;
    /// <summary>
    /// Set when the settings page is seen open; Update uses it to show motoList again once that
    /// page is closed.
    /// </summary>
    private bool settingOpened;
    private bool isContinue;
    /// <summary>
    /// Position in unLockedMotoIndexList, not an index into GameConfig.Motos; the same position
    /// also selects the model in motoPrefab.
    /// </summary>
    private int listIndex;
    private GameObject motoList;
    private GameObject motoLvLabel;
    private GameObject motoNameLabel;
    private GameObject motoNumLabel;
    private GameObject motonamesprite;
    /// <summary>
    /// One model per entry of unLockedMotoIndexList, in the same order, so listIndex addresses both
    /// arrays.
    /// </summary>
    private GameObject[] motoPrefab;
    private string[] motoPrefabPath;
    private GameObject motoPriceLabel;
    private GameObject motoSkill1;
    private GameObject motoSkill2;
    private GameObject motoSkill3;
    private GameObject msg;
    private GameObject nextLvAcceleration;
    private GameObject nextLvTopSpeed;
    private GameObject nextLvWeight;
    /// <summary>
    /// Countdown for the message box: it starts at 2 and Update lowers it by 1.5 per second, so a
    /// message stays about 1.33 seconds.
    /// </summary>
    private float nowTimes;
    private GameObject Setting;
    private GameObject TopLevelDescLabel;
    private GameObject TopLevelSprite;
    private GameObject topSpeed;
    private GameObject UpgradeDescLabel;
    private GameObject UpgradeSprite;
    /// <summary>
    /// True while msg is shown and Update is counting nowTimes down.
    /// </summary>
    private bool Waiting;
    private GameObject weight;
    /// <summary>
    /// GameConfig.Motos indices of unlocked motos in ascending order, rebuilt on every OnEnable.
    /// </summary>
    private List<int> unLockedMotoIndexList = new List<int>();

    /// <summary>
    /// Adds the four slide clips only when the model has no Animation component yet, so a model
    /// that already carries one is left unchanged.
    /// </summary>
    private void AddAnimation(GameObject obj)
    {
        if (obj.GetComponent<Animation>() == null)
        {
            Animation anim = obj.AddComponent<Animation>();
            anim.AddClip(this.animation.GetClip("RightIn"), "RightIn");
            anim.AddClip(this.animation.GetClip("RightOut"), "RightOut");
            anim.AddClip(this.animation.GetClip("LeftIn"), "LeftIn");
            anim.AddClip(this.animation.GetClip("LeftOut"), "LeftOut");
        }
    }

    /// <summary>
    /// Caches the page's widgets by hierarchy path and wires the five buttons to their click
    /// handlers. Setting and Finger are found under the parent rather than this page. A missing
    /// path makes Find return null, and the following .gameObject then throws.
    /// </summary>
    private void Awake()
    {
        this.motoSkill1 = base.transform.Find("MotoSkill/AttributeBg/Sprite1").gameObject;
        this.motoSkill2 = base.transform.Find("MotoSkill/AttributeBg/Sprite2").gameObject;
        this.motoSkill3 = base.transform.Find("MotoSkill/AttributeBg/Sprite3").gameObject;
        UIEventListener.Get(base.transform.Find("ChooseMotoButton").Find("LeftButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickLeftButton);
        UIEventListener.Get(base.transform.Find("ChooseMotoButton").Find("RightButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickRightButton);
        UIEventListener.Get(base.transform.Find("ChooseRefitButton").Find("LeftRefitButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickLeftRefitButton);
        UIEventListener.Get(base.transform.Find("ChooseRefitButton").Find("RightRefitButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickRightRefitButton);
        UIEventListener.Get(base.transform.Find("ChooseRefitButton").Find("BuyButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickBuyButton);
        this.motoNumLabel = base.transform.Find("RefitDataSprite/MotoNameSprite/NumLabel").gameObject;
        this.motonamesprite = base.transform.Find("RefitDataSprite/MotoNameSprite/NameSprite").gameObject;
        this.motoPriceLabel = base.transform.Find("RefitDataSprite/RefitCostLabel/CountLabel").gameObject;
        this.motoLvLabel = base.transform.Find("RefitDataSprite/RefitLevelLabel/LevelNumLabel").gameObject;
        this.topSpeed = base.transform.Find("RefitDataSprite/RefitBar1/ProgressBar").gameObject;
        this.nextLvTopSpeed = base.transform.Find("RefitDataSprite/RefitBar1/ProgressBarNextLv").gameObject;
        this.acceleration = base.transform.Find("RefitDataSprite/RefitBar2/ProgressBar").gameObject;
        this.nextLvAcceleration = base.transform.Find("RefitDataSprite/RefitBar2/ProgressBarNextLv").gameObject;
        this.weight = base.transform.Find("RefitDataSprite/RefitBar3/ProgressBar").gameObject;
        this.nextLvWeight = base.transform.Find("RefitDataSprite/RefitBar3/ProgressBarNextLv").gameObject;
        this.centerButton = base.transform.Find("ChooseMotoButton").gameObject;
        this.Setting = base.transform.parent.Find("TitleMenuButton/SettingPage").gameObject;
        this.msg = base.transform.Find("MsgInfo").gameObject;
        this.Finger = base.transform.parent.Find("FingerConduct").gameObject;
        this.motoList = LoadResourcesMoto.motoList.gameObject;
        this.animation = Resource.GetGameObject("Props/MotoAnimation", OrignalObjectName.MotoAnimation).GetComponent<Animation>();
    }

    /// <summary>
    /// Sets the buy and top-level button captions through both the UILocalize key and the current
    /// text.
    /// </summary>
    private void Start()
    {
        base.transform.Find("ChooseRefitButton/BuyButton/Label").GetComponent<UILocalize>().key = "Buy";
        base.transform.Find("ChooseRefitButton/BuyButton/Label").GetComponent<UILabel>().text = Localization.Get("Buy");

        base.transform.Find("ChooseRefitButton/LeftRefitButton/Label").GetComponent<UILocalize>().key = "TopLevel";
        base.transform.Find("ChooseRefitButton/LeftRefitButton/Label").GetComponent<UILabel>().text = Localization.Get("TopLevel");
        // Removing the handler before adding it keeps GetFreeCoin subscribed once even if Start
        // runs again on a re-created page.
        FacadeListener.GetFreeGoldSuccessEvent -= new System.Action<int>(GetFreeCoin);
        FacadeListener.GetFreeGoldSuccessEvent += new System.Action<int>(GetFreeCoin);
    }

    /// <summary>
    /// Fills the number, name sprite, price, level and the three stat sliders for the moto at
    /// listIndex. It also makes that moto the game's current one.
    /// </summary>
    private void InitMotoData()
    {
        if (listIndex >= 0)
        {
            int index = this.unLockedMotoIndexList[this.listIndex];
            GameConfig.Motos.CurrentIndex = this.unLockedMotoIndexList[this.listIndex];
            // The shown number is Index + 1 padded to two digits, e.g. Index 2 gives "03". The
            // switch keys on that text, so "03" selects icon_motoname_f. A number outside 01 to 06
            // leaves the sprite as it was.
            this.motoNumLabel.GetComponent<UILabel>().text = (GameConfig.Motos[index].Index + 1).ToString("d2");
            switch (this.motoNumLabel.GetComponent<UILabel>().text)
            {
                case "01":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_a";
                    break;

                case "02":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_b";
                    break;

                case "03":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_f";
                    break;

                case "04":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_c";
                    break;

                case "05":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_d";
                    break;

                case "06":
                    this.motonamesprite.GetComponent<UISprite>().spriteName = "icon_motoname_e";
                    break;
            }
            // The price is UpgradeCost at the current level, the cost of the next level; e.g.
            // Level 2 shows UpgradeCost[2].
            if (GameConfig.Motos[index].Level != MotoCollection.MaxLevel)
            {
                this.motoPriceLabel.GetComponent<UILabel>().text = GameConfig.Motos[index].UpgradeCost[GameConfig.Motos[index].Level].ToString();
            }
            else
            {
                this.motoPriceLabel.GetComponent<UILabel>().text = "level cap";
            }
            // Uses NGUI colour tags: Level 3 yields "3[ff9008] / " followed by MaxLevel and "[-]",
            // colouring the slash and the maximum.
            this.motoLvLabel.GetComponent<UILabel>().text = GameConfig.Motos[index].Level + "[ff9008] / " + MotoCollection.MaxLevel + "[-]";
            // Performance values are on a 0 to 100 scale and the slider range is 0 to 1, so a top
            // speed of 80 sets the slider to 0.8.
            this.topSpeed.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[0] * 0.01f;
            this.acceleration.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[1] * 0.01f;
            this.weight.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[2] * 0.01f;
            // Performance[Level] is the row for the level after the current one and feeds the
            // next-level bars. At the cap, those bars mirror the current values so no gain is
            // drawn.
            if (GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level < MotoCollection.MaxLevel)
            {
                this.nextLvTopSpeed.GetComponent<UISlider>().value = GameConfig.Motos[index].Performance[GameConfig.Motos[index].Level][0] * 0.01f;
                this.nextLvAcceleration.GetComponent<UISlider>().value = GameConfig.Motos[index].Performance[GameConfig.Motos[index].Level][1] * 0.01f;
                this.nextLvWeight.GetComponent<UISlider>().value = GameConfig.Motos[index].Performance[GameConfig.Motos[index].Level][2] * 0.01f;
            }
            else
            {
                this.nextLvTopSpeed.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[0] * 0.01f;
                this.nextLvAcceleration.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[1] * 0.01f;
                this.nextLvWeight.GetComponent<UISlider>().value = GameConfig.Motos[index].CurrPerformance[2] * 0.01f;
            }
        }
    }

    private void InitTopLevelData()
    {
        // Inserts the top-level refit cost into the localized "RefitDiamond" text.
        this.TopLevelDescLabel.GetComponent<UILabel>().text = string.Format(Localization.Localize("RefitDiamond"), GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].TopLevelCost.ToString());
    }

    private void InitUpgradeData()
    {
        this.UpgradeDescLabel.GetComponent<UILabel>().text = string.Format(Localization.Localize("RefitGoldOne"), GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].TopLevelCost.ToString());
    }

    /// <summary>
    /// Rebuilds motoPrefab for the current unlocked list. SetPosition puts the current moto in view
    /// and the others far off, and AddAnimation attaches the slide clips.
    /// </summary>
    private void LoadSelectMoto()
    {
        this.motoPrefab = new GameObject[this.unLockedMotoIndexList.Count];

        for (int i = 0; i < this.unLockedMotoIndexList.Count; i++)
        {
            this.motoPrefab[i] = LoadResourcesMoto.GetMoto(this.unLockedMotoIndexList[i]);
            this.SetPosition(this.motoPrefab[i], this.unLockedMotoIndexList[i]);
            this.AddAnimation(this.motoPrefab[i]);
        }
    }

    /// <summary>
    /// Clears the three skill rows, then fills them in a fixed order: nitrogen time, gold bonus,
    /// missiles. Each skill the current moto has takes the first free row. Each row shows the bonus
    /// over a base value and, in LabelUp, the value after the next level, or "level cap" at
    /// MaxLevel.
    /// </summary>
    private void MotoSkillInfo()
    {
        this.motoSkill1.SetActive(false);
        this.motoSkill2.SetActive(false);
        this.motoSkill3.SetActive(false);
        // The nitrogen base is 10 seconds: NitrogenTime 13 shows "+3s" and, below the cap, "+4s"
        // for the next level.
        if (GameConfig.Motos.Current.NitrogenTime > 10)
        {
            this.motoSkill1.SetActive(true);
            this.motoSkill1.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillDanQi") + "+" + (GameConfig.Motos.Current.NitrogenTime - 10) + "s";
            
            
             if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel ){
                this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap";
            }
            else
            {
             this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.NitrogenTime - 9)+ "s";
            }
             
        }
        // The gold bonus has no base: GoldNum 20 shows "+20%", and "+30%" for the next level.
        if (GameConfig.Motos.Current.GoldNum > 0)
        {
            if (!this.motoSkill1.activeSelf)
            {
                this.motoSkill1.SetActive(true);
                this.motoSkill1.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";

                if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel)
                {
                    this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap";
                }
                else {

                    this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.GoldNum + 10) + "%";
                }

            }
            else
            {
                this.motoSkill2.SetActive(true);
                this.motoSkill2.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";

                if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel)
                {
                    this.motoSkill2.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap"; 
                }
                else
                {
                    this.motoSkill2.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.GoldNum + 10) + "%";
                }
            }
        }
        // The missile base is 1: MissileNum 3 shows "+2 ", and "+3 " for the next level. This
        // skill takes row 1, 2 or 3 depending on how many rows are already active.
        if (GameConfig.Motos.Current.MissileNum > 1)
        { 
            if (!this.motoSkill1.activeSelf)
            {
                this.motoSkill1.SetActive(true);
                this.motoSkill1.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
                if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel)
                {
                    this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap";
                }
                else
                {
                   this.motoSkill1.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum + " ";
                }
            }
            else if (this.motoSkill1.activeSelf && !this.motoSkill2.activeSelf)
            {
                this.motoSkill2.SetActive(true);
                this.motoSkill2.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
                if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel)
                {
                    this.motoSkill2.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap";
                }
                else {
                     this.motoSkill2.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum + " ";
                }
            }
            else if (this.motoSkill1.activeSelf && this.motoSkill2.activeSelf)
            {
                this.motoSkill3.SetActive(true);
                this.motoSkill3.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
                if (GameConfig.Motos.Current.Level == MotoCollection.MaxLevel)
                {
                    this.motoSkill3.transform.Find("LabelUp").GetComponent<UILabel>().text = "level cap";
                }
                else
                {
                    this.motoSkill3.transform.Find("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum + " ";
                }
            }
        }
    }

    private void onClickBuyButton(GameObject button)
    {
        // Opens the moto purchase page.
        UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
    }

    /// <summary>
    /// Steps back one moto. Clicks are ignored while the shown model plays any slide clip, so
    /// listIndex cannot move during a slide. It plays RightIn on the shown model and LeftOut on the
    /// one before it, wrapping from the first to the last. With three motos, listIndex 0 starts the
    /// model at 2 and becomes 2.
    /// </summary>
    private void onClickLeftButton(GameObject button)
    {
        if (!this.motoPrefab[this.listIndex].animation.IsPlaying("RightOut") && !this.motoPrefab[this.listIndex].animation.IsPlaying("LeftOut") && !this.motoPrefab[this.listIndex].animation.IsPlaying("RightIn") && !this.motoPrefab[this.listIndex].animation.IsPlaying("LeftIn"))
        {
            this.motoPrefab[this.listIndex].animation.Play("RightIn");

            if (this.listIndex == 0)
            {
                this.motoPrefab[this.motoPrefab.Length - 1].animation.Play("LeftOut");
            }
            else
            {
                this.motoPrefab[this.listIndex - 1].animation.Play("LeftOut");
            }

            if (this.listIndex == 0)
            {
                this.listIndex = this.motoPrefab.Length - 1;
            }
            else
            {
                this.listIndex--;
            }
        }
        // Runs even when the click was ignored; it then just redraws the same moto.
        this.InitMotoData();
        this.MotoSkillInfo();
    }

    /// <summary>
    /// Refits the shown moto straight to level 5 for its TopLevelCost in gold. Level 5 already
    /// shows the "HighestLevel" message. Too little gold opens the free-coin offer instead.
    /// </summary>
    private void onClickLeftRefitButton(GameObject button)
    {
        Debug.Log("钻石改装");
        if (GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level == 5)
        {
            this.msg.transform.Find("Label1").GetComponent<UILocalize>().key = "HighestLevel";
            this.msg.SetActive(true);
            // Starts the countdown in Update that hides msg again.
            this.Waiting = true;
        }
        else
        {
            if (GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].TopLevelCost <= GameConfig.Products.GoldCount)
            {
                GameConfig.Products.GoldCount -= GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].TopLevelCost;
                GameConfig.Motos.CurrentIndex = this.unLockedMotoIndexList[this.listIndex];
                this.isContinue = true;
                GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level = 5;
                // IsFirstRefit defaults to true and is cleared after the first refit; Flush then
                // writes the stored status.
                if(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true)){ 
                       PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
                   }
                   PlayerGameStatusSys.Flush();
                this.InitMotoData();
                this.msg.transform.Find("Label1").GetComponent<UILocalize>().key = "SuccessUpgradeFull";
                this.msg.SetActive(true);
                this.Waiting = true;
                // Reports the purchase with level 5 and the TopLevelCost paid in gold.
                TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].DataKey + "_" + VirtualCurrencyType.MotoTopLevelPur.ToString(), 5, GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].TopLevelCost, PropType.Gold);
            }
            else
            {
                Facade.Instance.ShowFreeCoin();
            }
            // Runs after success and after the free-coin branch alike, so the skill rows always
            // match the current moto.
            this.MotoSkillInfo();
        }
    }

    /// <summary>
    /// Steps forward one moto, mirroring onClickLeftButton. It plays LeftIn on the shown model and
    /// RightOut on the next, wrapping from the last to the first. With three motos, listIndex 2
    /// starts the model at 0 and becomes 0.
    /// </summary>
    private void onClickRightButton(GameObject button)
    {
        if (!this.motoPrefab[this.listIndex].animation.IsPlaying("RightOut") && !this.motoPrefab[this.listIndex].animation.IsPlaying("LeftOut") && !this.motoPrefab[this.listIndex].animation.IsPlaying("RightIn") && !this.motoPrefab[this.listIndex].animation.IsPlaying("LeftIn"))
        {
            this.motoPrefab[this.listIndex].animation.Play("LeftIn");
            if (this.listIndex == (this.motoPrefab.Length - 1))
            {
                this.motoPrefab[0].animation.Play("RightOut");
            }
            else
            {
                this.motoPrefab[this.listIndex + 1].animation.Play("RightOut");
            }
            if (this.listIndex == (this.motoPrefab.Length - 1))
            {
                this.listIndex = 0;
            }
            else
            {
                this.listIndex++;
            }
        }
        this.InitMotoData();
        this.MotoSkillInfo();
    }

    private void OnDestroy()
    {
        // Removes the handler Start added.
        FacadeListener.GetFreeGoldSuccessEvent -= GetFreeCoin;
    }

    /// <summary>
    /// Adds a free-gold reward to the player's gold. It stays subscribed from Start to OnDestroy,
    /// so it also runs while the page is disabled.
    /// </summary>
    private void GetFreeCoin(int gold)
    {
        GameConfig.Products.GoldCount += gold;
    }

    /// <summary>
    /// Raises the shown moto by one level, paying UpgradeCost at its current level. At level 5 it
    /// shows "HighestLevel", and with too little gold it opens the free-coin offer.
    /// </summary>
    private void onClickRightRefitButton(GameObject button)
    {
        if (GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level == 5)
        {
            this.msg.transform.Find("Label1").GetComponent<UILocalize>().key = "HighestLevel";
            this.msg.SetActive(true);
            this.Waiting = true;
        }
        else
        {
            if (GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].UpgradeCost[GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level] <= GameConfig.Products.GoldCount)
            {
                GameConfig.Motos.CurrentIndex = this.unLockedMotoIndexList[this.listIndex];
                this.isContinue = true;
                // The cost is read and subtracted before Level++, so a moto at Level 2 pays
                // UpgradeCost[2] and ends at Level 3.
                GameConfig.Products.GoldCount -= GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].UpgradeCost[GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level];
                MotoAttribute moto = GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]];
                moto.Level++;
                this.InitMotoData();
               if(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true)){ 
                       PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
                   }
                   PlayerGameStatusSys.Flush();
                this.msg.transform.Find("Label1").GetComponent<UILocalize>().key = "SuccessUpgradeLevel";
                // Closes guide step 13 if it is showing, since the upgrade it points at is done.
                if (this.Finger.GetComponent<FingerConduct>().CheckConductIsShow(13))
                {
                       this.Finger.GetComponent<FingerConduct>().CloseConduct(13);
                   }
                this.msg.SetActive(true);
                this.Waiting = true;
                // After the increment, UpgradeCost[Level - 1] is the amount just paid, e.g.
                // UpgradeCost[2] for a moto now at Level 3.
                TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].DataKey + "_" + VirtualCurrencyType.MotoUpgradePur.ToString(), GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level, GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].UpgradeCost[GameConfig.Motos[this.unLockedMotoIndexList[this.listIndex]].Level - 1]);
            }
            else {
               Facade.Instance.ShowFreeCoin();
            }
            this.MotoSkillInfo();
        }
    }

    private void onClickTopLevelCancelButton(GameObject button)
    {
        Debug.Log("CCC " + button.name);
        this.TopLevelSprite.SetActive(false);
    }

    private void onClickUpgradeCancelButton(GameObject button)
    {
        Debug.Log("EEE " + button.name);
        this.UpgradeSprite.SetActive(false);
    }

    /// <summary>
    /// Stops the message countdown, hides the moto models through LoadResourcesMoto and closes the
    /// finger guide.
    /// </summary>
    private void OnDisable()
    {
        this.Waiting = false;
        LoadResourcesMoto.SetShow(false);
        this.Finger.GetComponent<FingerConduct>().Close();
    }

    private void OnEnable()
    {
        // Restarts the message countdown at its full 2.
        this.nowTimes = 2f;
        this.unLockedMotoIndexList.Clear();
        // With motos 0, 2 and 3 unlocked and CurrentIndex 2, the list becomes [0, 2, 3] and
        // listIndex becomes 1. If the current moto is not unlocked, listIndex keeps its earlier
        // value.
        for (int i = 0; i < GameConfig.Motos.Count; i++)
        {
            if (GameConfig.Motos[i].Unlocked)
            {
                this.unLockedMotoIndexList.Add(i);
                if (i == GameConfig.Motos.CurrentIndex)
                {
                    this.listIndex = this.unLockedMotoIndexList.Count - 1;
                }
            }
        }
        // With only one unlocked moto the left and right buttons are hidden, since there is
        // nothing to switch to.
        if (this.unLockedMotoIndexList.Count == 1)
        {
            this.centerButton.SetActive(false);
        }
        else
        {
            this.centerButton.SetActive(true);
        }
        // Models must be loaded before InitMotoData and the click handlers index motoPrefab with
        // listIndex.
        this.LoadSelectMoto();
        this.InitMotoData();
        // Shows this page's finger guide while guide step 13 is pending.
        if (this.Finger.GetComponent<FingerConduct>().CheckConductIsShow(13))
        {
            this.Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page11Refit);
        }

        this.msg.SetActive(false);
        this.MotoSkillInfo();
    }

    /// <summary>
    /// Puts the current moto at a fixed in-view spot and every other moto at a far point until a
    /// slide clip moves it. All models get the same rotation and a scale of 170, and their "guang"
    /// child is hidden.
    /// </summary>
    private void SetPosition(GameObject obj, int index)
    {
        if (GameConfig.Motos.CurrentIndex == index)
        {
            obj.transform.localPosition = new Vector3(-10.87755f, -19.87f, -55.44516f);
        }
        else
        {
            obj.transform.localPosition = new Vector3(1786.534f, -19.87f, -4540.14f);
        }
        obj.transform.localRotation = Quaternion.Euler(-21.62692f, 4.679023f, -2.929321f);
        obj.transform.localScale = new Vector3(170f, 170f, 170f);
        obj.transform.Find("guang").gameObject.SetActive(false);
    }

    private void Update()
    {
        if (this.Waiting)
        {
            // Counting at 1.5 per second from 2 reaches zero after about 1.33 seconds; then the
            // message hides and the countdown resets.
            this.nowTimes -= Time.deltaTime * 1.5f;
            if (this.nowTimes <= 0f)
            {
                this.Waiting = false;
                this.nowTimes = 2f;
                this.msg.SetActive(false);
            }
        }
        // Hides the moto models while the settings page is open. Once settingOpened is set, every
        // frame with that page closed sets motoList active again.
        if (this.Setting.activeSelf)
        {
            this.settingOpened = true;
            this.motoList.SetActive(false);
        }
        else if (this.settingOpened && !this.Setting.activeSelf)
        {
            this.motoList.SetActive(true);
        }
    }
}
