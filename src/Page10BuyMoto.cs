/*
 * Shows the bike shop page, where one 3D bike model at a time is shown with its price, stat bars
 * and bonus skills, and the player can buy it or continue. Awake caches the child widgets and
 * wires the buttons. OnEnable and Start pick SelectIndex, place the models and call ChangeRoperty
 * to redraw the panel. The arrow buttons call UIActive, which plays the switch animations and
 * moves SelectIndex around the list. The buy and lock buttons call UIUnLock, which either commits
 * the chosen bike or spends gold or emeralds to unlock it. SelectIndex, isContinue and
 * GameConfig.Motos.CurrentIndex are state shared by all of these methods.
 */
using System;
using System.Text;

using UnityEngine;


/// <summary>
/// Scripts responsible for buying the moto 10 page.
/// </summary>
public class Page10BuyMoto: MonoBehaviour
{
    /// <summary>
    /// Select the index value of the bike, the default.
    /// </summary>
    private int SelectIndex = -10;
    /// <summary>
    /// Animation of a bike.
    /// </summary>
    private Animation animation;
    /// <summary>
    /// True when the selected bike is unlocked, so the bottom button acts as Continue and not Buy;
    /// ChangeRoperty and a successful purchase set it.
    /// </summary>
    private bool isContinue;
    private GameObject Ability;
    /// <summary>
    /// Acceleration of the bike.
    /// </summary>
    private GameObject Acceleration;
    /// <summary>
    /// Bottom button whose label key, localized text and click sound are swapped between the Buy
    /// and Continue states.
    /// </summary>
    private GameObject Buy;
    /// <summary>
    /// Lock icons moto.
    /// </summary>
    private GameObject Lock;
    /// <summary>
    /// Description sprite, renamed from SelectIndex at the end of ChangeRoperty.
    /// </summary>
    private UISprite motoDesc;
    /// <summary>
    /// Shared bike container from LoadResourcesMoto; Update hides it while the setting page is
    /// open.
    /// </summary>
    private GameObject motoList;
    /// <summary>
    /// Bike models from LoadResourcesMoto.GetAllMoto; indexed by SelectIndex like GameConfig.Motos,
    /// and UIActive wraps around its Length.
    /// </summary>
    private GameObject[] motor;
    /// <summary>
    /// First skill icon of the bike.
    /// </summary>
    private GameObject motoSkill1;
    /// <summary>
    /// Second skill icon of the bike.
    /// </summary>
    private GameObject motoSkill2;
    /// <summary>
    /// Third skill icon of the bike.
    /// </summary>
    private GameObject motoSkill3;
    private GameObject Name;
    /// <summary>
    /// Bike name sprite, picked from the two-digit text of the Number label.
    /// </summary>
    private GameObject Sprite;
    /// <summary>
    /// '#'-separated award flags read from player storage on each enable; CheckAward edits a split
    /// copy and writes it back.
    /// </summary>
    private string awardValue = string.Empty;

    /// <summary>
    /// Current value of the bike acceleration.
    /// </summary>
    private GameObject NowAcceleration;
    /// <summary>
    /// Current top speed bar of the bike.
    /// </summary>
    private GameObject NowTopSpeed;
    /// <summary>
    /// Current top speed bar 0 of the bike.
    /// </summary>
    private GameObject NowTopSpeed0;
    /// <summary>
    /// Current value of the bike weight.
    /// </summary>
    private GameObject NowWeight;
    /// <summary>
    /// Label holding the 1-based bike number as two digits.
    /// </summary>
    private GameObject Number;
    private GameObject Price;
    /// <summary>
    /// Setting page found under the parent; Update watches whether it is active.
    /// </summary>
    private GameObject Setting;
    /// <summary>
    /// The title label of the bike skills.
    /// </summary>
    private GameObject SkillName;
    /// <summary>
    /// Bike top speed limit value.
    /// </summary>
    private GameObject TopSpeed;
    /// <summary>
    /// Speed limit of the bike 0.
    /// </summary>
    private GameObject TopSpeed0;
    /// <summary>
    /// Weight of the bike.
    /// </summary>
    private GameObject Weight;

    /// <summary>
    /// Becomes true the first time the setting page is seen active, and Update never clears it.
    /// </summary>
    private bool settingOpened = false;

    //新手引导
    private GameObject Finger;

    public Page10BuyMoto()
    {

    }

    /// <summary>
    /// Runs before OnEnable and Start, which both rely on the references cached here. BuyButton and
    /// Lock both route to UIUnLock. Both arrows route to UIActive, which tells them apart by button
    /// name.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(transform.FindChild("Bottom/BuyButton").gameObject).onClick = this.UIUnLock;
        UIEventListener.Get(transform.FindChild("CenterButton/LeftButton").gameObject).onClick = this.UIActive;
        UIEventListener.Get(transform.FindChild("CenterButton/RightButton").gameObject).onClick = this.UIActive;
        UIEventListener.Get(transform.FindChild("CenterButton/Lock").gameObject).onClick = this.UIUnLock;
        motoSkill1 = transform.FindChild("MotoSkill/AttributeBg/Sprite1").gameObject;
        motoSkill2 = transform.FindChild("MotoSkill/AttributeBg/Sprite2").gameObject;
        motoSkill3 = transform.FindChild("MotoSkill/AttributeBg/Sprite3").gameObject;
        motoDesc = transform.FindChild("MotoSkill/MotoDesc").GetComponent<UISprite>();
        SkillName = transform.FindChild("MotoSkill/AttributeInfo/Label").gameObject;
        Price = transform.FindChild("Property/Price/Price").gameObject;
        Sprite = transform.FindChild("Property/MotoName/sprite").gameObject;
        Number = transform.FindChild("Property/MotoName/Number").gameObject;
        TopSpeed = transform.FindChild("Property/Property1/Bar1").gameObject;
        NowTopSpeed = transform.FindChild("Property/Property1/Bar").gameObject;
        TopSpeed0 = transform.FindChild("Property/Property0/Bar0").gameObject;
        NowTopSpeed0 = transform.FindChild("Property/Property0/Bar").gameObject;
        Acceleration = transform.FindChild("Property/Property2/Bar1").gameObject;
        NowAcceleration = transform.FindChild("Property/Property2/Bar").gameObject;
        Weight = transform.FindChild("Property/Property3/Bar1").gameObject;
        NowWeight = transform.FindChild("Property/Property3/Bar").gameObject;
        Lock = transform.FindChild("CenterButton/Lock").gameObject;
        Buy = transform.FindChild("Bottom/BuyButton").gameObject;
        Ability = transform.FindChild("Property/Ability").gameObject;

        // Setting and Finger are looked up under the parent, so this page must sit beside
        // TitleMenuButton and FingerConduct.
        Setting = transform.parent.FindChild("TitleMenuButton/SettingPage").gameObject;
        Finger = transform.parent.FindChild("FingerConduct").gameObject;

        motoList = LoadResourcesMoto.motoList.gameObject;
        // Template Animation whose four clips AddAnimation copies onto each bike model.
        animation = Resource.GetGameObject("Props/MotoAnimation", OrignalObjectName.MotoAnimation).GetComponent<Animation>();
    }

    /// <summary>
    /// Increase the bike animation.
    /// </summary>
    /// <param name="obj"></param>
    private void AddAnimation(GameObject obj)
    {
        // Clips are added only when the bike has no Animation yet. LoadSelectMoto runs from both
        // OnEnable and Start, so this check keeps the component from being added twice.
        if (obj.GetComponent<Animation>() == null)
        {
            Animation anim = obj.AddComponent<Animation>();
            anim.AddClip(animation.GetClip("RightIn"), "RightIn");
            anim.AddClip(animation.GetClip("RightOut"), "RightOut");
            anim.AddClip(animation.GetClip("LeftIn"), "LeftIn");
            anim.AddClip(animation.GetClip("LeftOut"), "LeftOut");
        }
    }

    /// <summary>
    /// Change the bike performance.
    /// </summary>
    private void ChangeRoperty()
    {
        // Redraws the whole panel for SelectIndex. It also makes the selected bike the current one
        // when it is unlocked.
        var moto = GameConfig.Motos[SelectIndex];
        Price.GetComponent<UILabel>().text = moto.Price.ToString();
        // Example: Index 2 gives "03", which maps to icon_motoname_f. The letters do not follow
        // the numbers in order, and a number above 06 keeps the previous sprite.
        Number.GetComponent<UILabel>().text = string.Format("{0:00}", moto.Index + 1);
        switch (Number.GetComponent<UILabel>().text)
        {
            case "01":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_a";
                break;
            case "02":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_b";
                break;
            case "03":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_f";
                break;
            case "04":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_c";
                break;
            case "05":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_d";
                break;
            case "06":
                Sprite.GetComponent<UISprite>().spriteName = "icon_motoname_e";
                break;
            default:
                break;
        }
        if (!moto.Unlocked)
        {
            // Locked bike: the button becomes Buy with the unlock sound, and the price and lock
            // icon are shown.
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Buy";
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("Buy");
            Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnUnlock") as AudioClip;
            isContinue = false;
            transform.FindChild("Property/Price").gameObject.SetActive(true);

            // A BuyType other than Gold or Emerald leaves the currency icon as it was.
            if (moto.BuyType.Equals("Gold"))
            {
                transform.FindChild("Property/Price/Sprite").GetComponent<UISprite>().spriteName = "icon_money_y";
            }
            else
                if (moto.BuyType.Equals("Emerald"))
                {
                    transform.FindChild("Property/Price/Sprite").GetComponent<UISprite>().spriteName = "icon_diamond_y";
                }
            Lock.SetActive(true);
        }
        else
        {
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("Continue");
            Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
            isContinue = true;
            // Moving onto an unlocked bike makes it current at once. Because of this, the check
            // below always finds SelectIndex equal to CurrentIndex for unlocked bikes.
            GameConfig.Motos.CurrentIndex = SelectIndex;
            transform.FindChild("Property/Price").gameObject.SetActive(false);
            Lock.SetActive(false);
        }

        // Bar1 sliders show the selected bike and Bar sliders show the current bike through
        // SetNowRoperty. For a locked bike below the current index, Bar1 is zeroed and the
        // selected bike's values go into Bar. Performance is scaled by 0.01, so 75 becomes a
        // slider value of 0.75.
        if (SelectIndex >= GameConfig.Motos.CurrentIndex)
        {
            TopSpeed.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            TopSpeed0.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            Acceleration.GetComponent<UISlider>().value = moto.CurrPerformance[1] * 0.01f;
            Weight.GetComponent<UISlider>().value = moto.CurrPerformance[2] * 0.01f;
            SetNowRoperty(GameConfig.Motos.CurrentIndex);
        }
        else
        {
            TopSpeed.GetComponent<UISlider>().value = 0.0f;
            TopSpeed0.GetComponent<UISlider>().value = 0.0f;
            Acceleration.GetComponent<UISlider>().value = 0.0f;
            Weight.GetComponent<UISlider>().value = 0.0f;
            NowTopSpeed.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            NowTopSpeed0.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            NowAcceleration.GetComponent<UISlider>().value = moto.CurrPerformance[1] * 0.01f;
            NowWeight.GetComponent<UISlider>().value = moto.CurrPerformance[2] * 0.01f;
        }
        // All three skill slots are hidden before the checks below refill them.
        motoSkill1.SetActive(false);
        motoSkill2.SetActive(false);
        motoSkill3.SetActive(false);

        string GoldNumStr = string.Empty;
        string MissileNumStr = string.Empty;
        string NitrogenTimeStr = string.Empty;

        // An unlocked bike shows its real bonuses: NitrogenTime 13 gives "+3s", GoldNum 20 gives
        // "+20%", MissileNum 3 gives "+2 ". A locked bike shows the fixed texts "+1s", "+10%" and
        // "+1" whatever its values.
        if (GameConfig.Motos[SelectIndex].Unlocked)
        {
            SkillName.GetComponent<UILabel>().text = Localization.Localize(string.Empty);
            NitrogenTimeStr = Localization.Localize("MotoSkillDanQi") + "+" + (GameConfig.Motos[SelectIndex].NitrogenTime - 10) + "s";
            GoldNumStr = Localization.Localize("MotoSkillJinBi") + "+" + (GameConfig.Motos[SelectIndex].GoldNum) + "%";
            MissileNumStr = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos[SelectIndex].MissileNum - 1) + " ";
        }
        else
        {
            SkillName.GetComponent<UILabel>().text = Localization.Localize("MotoAttribute");
            NitrogenTimeStr = Localization.Localize("MotoSkillDanQi") + "+1s";
            GoldNumStr = Localization.Localize("MotoSkillJinBi") + "+10%";
            MissileNumStr = Localization.Localize("MotoSkillTianLei") + "+1";
        }

        // Slots fill in the order nitrogen, gold, missile, each taking the first hidden slot.
        // Example: NitrogenTime 10, GoldNum 10 and MissileNum 2 put gold in slot 1 and missile in
        // slot 2, and slot 3 stays hidden. The thresholds match the offsets subtracted above.
        if (GameConfig.Motos[SelectIndex].NitrogenTime > 10)
        {
            motoSkill1.SetActive(true);
            motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = NitrogenTimeStr;
        }
        if (GameConfig.Motos[SelectIndex].GoldNum > 0)
        {
            if (motoSkill1.activeSelf == false)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = GoldNumStr;
            }
            else
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = GoldNumStr;
            }
        }
        if (GameConfig.Motos[SelectIndex].MissileNum > 1)
        {
            if (motoSkill1.activeSelf == false)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = MissileNumStr;
            }
            else if (motoSkill1.activeSelf && motoSkill2.activeSelf == false)
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = MissileNumStr;

            }
            else if (motoSkill1.activeSelf && motoSkill2.activeSelf)
            {
                motoSkill3.SetActive(true);
                motoSkill3.transform.FindChild("Label").GetComponent<UILabel>().text = MissileNumStr;
            }
        }
        // SelectIndex 0 gives "bbuymoto_moto1".
        motoDesc.spriteName = "bbuymoto_moto" + (SelectIndex + 1);

    }

    /// <summary>
    /// Record the award flag for the purchased bike.
    /// </summary>
    /// <param name="index">The index of the bike.</param>
    private void CheckAward(int index)
    {
        // Bike indices 2, 3 and 4 set flag slots 1, 2 and 3. Any other index writes the string
        // back unchanged. Index 4 needs at least four '#'-separated parts in the stored string.
        string[] awardValueArray = awardValue.Split('#');
        switch (index)
        {
            case 2:
                awardValueArray[1]="1";
                break;
            case 3:
                awardValueArray[2]="1";
                break;
            case 4:
                awardValueArray[3]="1";
                break;

        }
        // Saved through Config.AwardRefresh and flushed at once, so the flag is stored together
        // with the purchase.
        PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), Config.AwardRefresh(awardValueArray));
        PlayerGameStatusSys.Flush();
    }

    /// <summary>
    /// The key "Null" maps to an empty string; any other key is localized.
    /// </summary>
    private string GetAbilityName(string key)
    {
        switch (key)
        {
            case "Null":
                return string.Empty;
            default:
                return Localization.Localize(key);
        }
    }

    /// <summary>
    /// Load all bikes and place the selected one in view.
    /// </summary>
    private void LoadSelectMoto()
    {
        // Only the first six models are placed and animated, so motor needs at least six entries.
        // SetPosition reads SelectIndex, which must already be set; OnEnable sets it before
        // calling this.
        motor = LoadResourcesMoto.GetAllMoto();
        SetPosition(motor[0], 0);
        AddAnimation(motor[0]);
        SetPosition(motor[1], 1);
        AddAnimation(motor[1]);
        SetPosition(motor[2], 2);
        AddAnimation(motor[2]);
        SetPosition(motor[3], 3);
        AddAnimation(motor[3]);
        SetPosition(motor[4], 4);
        AddAnimation(motor[4]);
        SetPosition(motor[5], 5);
        AddAnimation(motor[5]);
    }

    /// <summary>
    /// Saves the shown bike so the next OnEnable can restore it, then hides the models and closes
    /// the guide finger.
    /// </summary>
    private void OnDisable()
    {
        Config.showMotoIndex = SelectIndex;
        LoadResourcesMoto.SetShow(false);
        Finger.GetComponent<FingerConduct>().Close();
    }
    private void OnEnable()
    {
        // -10 marks a page that has never been enabled. The first time, the current bike is shown;
        // later, the index saved by OnDisable is used.
        if (SelectIndex == -10)
        {
            SelectIndex = GameConfig.Motos.CurrentIndex;
        }
        else
        {
            SelectIndex=Config.showMotoIndex;
        }
        // Once bike 0 is unlocked, the scan from the last bike down to index 1 selects the
        // highest-index locked bike. Example: with six bikes and 0 to 2 unlocked, SelectIndex
        // becomes 5. If all are unlocked, the earlier choice stays.
        if (GameConfig.Motos[0].Unlocked)
        {
            for (int i =GameConfig.Motos.Count-1;i>0;i--)
            {
                if (!GameConfig.Motos[i].Unlocked)
                {
                    SelectIndex = i;
                    break;
                }
            }
        }
        
        // Award flags are reloaded before any purchase on this page, so CheckAward edits the
        // stored value.
        awardValue = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString());
        LoadSelectMoto();
        ChangeRoperty();

        //判断引导
        if (!Finger.GetComponent<FingerConduct>().CheckConductIsShow(3) &&
            Finger.GetComponent<FingerConduct>().CheckConductIsShow(4) &&
            Finger.GetComponent<FingerConduct>().CheckConductIsShow(4))
        {
            // The Continue guide is shown when CheckConductIsShow reports false for step 3 and
            // true for step 4.
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page10Continue);
        }
        
    }

    /// <summary>
    /// Set the current performance of the bike.
    /// </summary>
    /// <param name="index">The index of the bike.</param>
    private void SetNowRoperty(int index)
    {
        // Fills the Bar sliders from the bike at index, which callers pass as CurrentIndex.
        var moto = GameConfig.Motos[index];
        if (moto.Unlocked)
        {
            NowTopSpeed.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            NowTopSpeed0.GetComponent<UISlider>().value = moto.CurrPerformance[0] * 0.01f;
            NowAcceleration.GetComponent<UISlider>().value = moto.CurrPerformance[1] * 0.01f;
            NowWeight.GetComponent<UISlider>().value = moto.CurrPerformance[2] * 0.01f;
        }
        else
        {
            //新手引导
            if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(3))
            {
                // When the current bike is locked and guide step 3 is active, the Buy guide is
                // pointed at.
                Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page10Buy);
            }
            // A locked current bike shows empty Bar sliders.
            NowTopSpeed.GetComponent<UISlider>().value = 0.0f;
            NowTopSpeed0.GetComponent<UISlider>().value = 0.0f;
            NowAcceleration.GetComponent<UISlider>().value = 0.0f;
            NowWeight.GetComponent<UISlider>().value = 0.0f;
        }
    }

    /// <summary>
    /// Set the model position of the bike.
    /// </summary>
    /// <param name="obj"></param>
    private void SetPosition(GameObject obj, int index)
    {
        // The bike at SelectIndex gets the visible pose and every other bike is parked far away.
        // Because LoadSelectMoto calls this for each bike, only the selected one is in view.
        if (SelectIndex == index)
        {
            obj.transform.localPosition = new Vector3(-10.87755f, -19.87f, -55.44516f);
        }
        else
        {
            obj.transform.localPosition = new Vector3(1786.534f, -19.87f, -4540.14f);
        }
        // Every bike gets the same rotation and a uniform scale of 170, and its "guang" child is
        // hidden.
        obj.transform.localRotation = Quaternion.Euler(-21.62692f, 4.679023f, -2.929321f);
        obj.transform.localScale = new Vector3(170f, 170f, 170f);
        obj.transform.FindChild("guang").gameObject.SetActive(false);
    }
    /// <summary>
    /// Loading moto props.
    /// </summary>
    void Start()
    {
        // Start runs after the first OnEnable, so on the first show the models are placed and the
        // panel redrawn twice.
        LoadSelectMoto();
        SetNowRoperty(GameConfig.Motos.CurrentIndex);
        ChangeRoperty();
        // Removing before adding keeps exactly one subscription to the free gold event.
        FacadeListener.GetFreeGoldSuccessEvent -= this.GetFreeCoin;
        FacadeListener.GetFreeGoldSuccessEvent += this.GetFreeCoin;
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event no longer calls into a destroyed page.
        FacadeListener.GetFreeGoldSuccessEvent -= this.GetFreeCoin;
    }

    /// <summary>
    /// Free to get the coin.
    /// </summary>
    /// <param name="gold"></param>
    private void GetFreeCoin(int gold)
    {
        // Credits gold granted by the free coin flow that UIUnLock opens when gold is short.
        GameConfig.Products.GoldCount += gold;
    }

    /// <summary>
    /// The switch button events.
    /// </summary>
    private void UIActive(GameObject button)
    {
        if (button.name.Equals("LeftButton"))
        {
            // Clicks are ignored while the selected bike plays any of the four transition clips,
            // so a new switch cannot start mid-move. Only the selected bike is checked.
            if (!motor[SelectIndex].animation.IsPlaying("RightOut") && !motor[SelectIndex].animation.IsPlaying("LeftOut") && !motor[SelectIndex].animation.IsPlaying("RightIn") && !motor[SelectIndex].animation.IsPlaying("LeftIn"))
            {

                // The selected bike plays RightIn and the previous one plays LeftOut. Example:
                // with six bikes and SelectIndex 0, motor[5] plays LeftOut and SelectIndex becomes
                // 5.
                motor[SelectIndex].animation.Play("RightIn");
                if (SelectIndex == 0)
                {
                    motor[motor.Length - 1].animation.Play("LeftOut");
                }
                else
                {
                    motor[SelectIndex - 1].animation.Play("LeftOut");
                }
                if (SelectIndex == 0)
                {
                    SelectIndex = motor.Length - 1;
                }
                else
                {
                    SelectIndex--;
                }
            }

        }
        else if (button.name.Equals("RightButton"))
        {
            if (!motor[SelectIndex].animation.IsPlaying("RightOut") && !motor[SelectIndex].animation.IsPlaying("LeftOut") && !motor[SelectIndex].animation.IsPlaying("RightIn") && !motor[SelectIndex].animation.IsPlaying("LeftIn"))
            {
                // Mirror of the left case: the next bike plays RightOut, and the index wraps from
                // the last bike to 0.
                motor[SelectIndex].animation.Play("LeftIn");
                if (SelectIndex == motor.Length - 1)
                {
                    motor[0].animation.Play("RightOut");
                }
                else
                {
                    motor[SelectIndex + 1].animation.Play("RightOut");
                }
                if (SelectIndex == motor.Length - 1)
                {
                    SelectIndex = 0;
                }
                else
                {
                    SelectIndex++;
                }
            }

        }

        // Runs even when the click was ignored, and then redraws the same index.
        ChangeRoperty();
    }

    /// <summary>
    /// Purchase of the bike.
    /// </summary>
    /// <param name="button"></param>
    private void UIUnLock(GameObject button)
    {
        // Continue commits the selected bike as current and switches to the scene select page,
        // closing guide step 4 first if it is active.
        if (isContinue)
        {
            if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(4))
            {
                Finger.GetComponent<FingerConduct>().CloseConduct(4);
            }
            GameConfig.Motos.CurrentIndex = SelectIndex;
            UISwitcher.SwitchPage(UIPageName.Page4SelectScenes);
        }
        else
            if (GameConfig.Motos[SelectIndex].BuyType.Equals("Gold"))
            {
                // Equal amounts are allowed; for example, price 500 with 500 gold leaves 0.
                if (GameConfig.Motos[SelectIndex].Price <= GameConfig.Products.GoldCount)
                {
                    // Deducts the price, unlocks the bike, records the award, makes the bike
                    // current and puts the button in the Continue state directly, without a full
                    // ChangeRoperty. SetNowRoperty then fills the Bar sliders with the bought
                    // bike.
                    GameConfig.Products.GoldCount -= GameConfig.Motos[SelectIndex].Price;
                    GameConfig.Motos[SelectIndex].Unlocked = true;
                    CheckAward(SelectIndex);
                    GameConfig.Motos.CurrentIndex = SelectIndex;
                    isContinue = true;

                    Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
                    Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("Continue");
                    Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
                    transform.FindChild("Property/Price").gameObject.SetActive(false);
                    Lock.SetActive(false);
                    SetNowRoperty(GameConfig.Motos.CurrentIndex);
                    PlayerGameStatusSys.Flush();
                    //新手引导
                    if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(3))
                    {
                        // The guide moves from the buy step (3) to the continue step (4).
                        Finger.GetComponent<FingerConduct>().CloseConduct(3);
                        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(4))
                        {
                            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page10Continue);
                        }
                    }
                    //talkingdata counter
                    TalkingDataControl.TDVirtualCurrencyPurchase(
                        GameConfig.Motos[SelectIndex].DataKey + "_"
                        + VirtualCurrencyType.MotoUnlockedPur.ToString()
                        , 1, GameConfig.Motos[SelectIndex].Price);
                }
                else
                {
                    // Not enough gold: the free coin offer opens, and the bike stays locked until
                    // the button is pressed again.
                    Facade.Instance.ShowFreeCoin();
                }
            }
            else if (GameConfig.Motos[SelectIndex].BuyType.Equals("Emerald"))
            {
                // Same sequence as gold, but the analytics call is tagged PropType.Emerald.
                if (GameConfig.Motos[SelectIndex].Price <= GameConfig.Products.EmeraldCount)
                {
                    GameConfig.Products.EmeraldCount -= GameConfig.Motos[SelectIndex].Price;
                    GameConfig.Motos[SelectIndex].Unlocked = true;
                    CheckAward(SelectIndex);
                    GameConfig.Motos.CurrentIndex = SelectIndex;
                    isContinue = true;

                    Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
                    Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Localize("Continue");
                    Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
                    transform.FindChild("Property/Price").gameObject.SetActive(false);
                    Lock.SetActive(false);
                    SetNowRoperty(GameConfig.Motos.CurrentIndex);
                    PlayerGameStatusSys.Flush();
                    //新手引导
                    if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(3))
                    {
                        Finger.GetComponent<FingerConduct>().CloseConduct(3);
                        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(4))
                        {
                            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page10Continue);
                        }
                    }
                    //talkingdata counter
                    TalkingDataControl.TDVirtualCurrencyPurchase(
                        GameConfig.Motos[SelectIndex].DataKey + "_"
                        + VirtualCurrencyType.MotoUnlockedPur.ToString()
                        , 1, GameConfig.Motos[SelectIndex].Price, PropType.Emerald);
                }
                else
                {
                    // Not enough emeralds: an emerald product is looked up for the price amount
                    // and its payment started if one exists. The bike is not unlocked here.
                    var product = GameConfig.Products.GetProduct(
                        (int)ProductType.EMERALD,
                        GameConfig.Motos[SelectIndex].Price
                    );

                    if (null != product)
                    {
                        product.Pay(null, null, null);
                    }
                }
            }
    }

    void Update()
    {
        // While the setting page is open, the bike list is hidden every frame.
        if (Setting.activeSelf)
        {
            settingOpened = true;
            motoList.SetActive(false);
        }
        else
            if (!Setting.activeSelf && settingOpened)
            {
                // After the setting page has been opened once, settingOpened stays true, so the
                // list is set active every frame while the page is closed.
                motoList.SetActive(true);
            }
    }
}
