/*
 * Runs the pre-race screen. It wires its buttons to one click handler, shows the unlocked
 * motorcycles as a carousel, lists the selected moto's bonus skills, and sells the three stage
 * props for gold. OnEnable rebuilds unLockedMotoIndexList and listIndex, and LoadSelectMoto then
 * builds motoPrefab in the same order, so the two arrays and listIndex must stay aligned. The Left
 * and Right handlers move listIndex and write the matching game moto index back to
 * GameConfig.Motos.CurrentIndex. Update hides the 3D moto list while the settings or
 * privilege-pack page covers it. Every click ends by flushing player data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Page6BeginGame : MonoBehaviour
{
    /// <summary>
    /// The three skill slots are filled in order by ChangeRoperty. A later skill goes into slot 2
    /// or 3 only when the earlier slots are already active.
    /// </summary>
    GameObject motoSkill1, motoSkill2, motoSkill3;
	GameObject props1,props2,props3;
    /// <summary>
    /// Info labels showing how many of each prop the player owns. They are refreshed by
    /// UpdatePropsValue.
    /// </summary>
    UILabel missile, nitrogen, invincible;
    UILabel lodestone;
    GameObject Ability;
    private GameObject pagePrivilegePacks;
    private GameObject Finger;
    GameObject Setting;
    GameObject centerButton;
    void Awake()
    {
        // Every button routes to UIActive, which dispatches on the clicked GameObject's name.
        // Renaming a button in the hierarchy breaks its handling.
        UIEventListener.Get(transform.FindChild("Bottom/ChangeMoto").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("Bottom/StartGame").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("BuyPrivilegePacks").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("CenterButton/LeftButton").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("CenterButton/RightButton").gameObject).onClick = UIActive;

        UIEventListener.Get(transform.FindChild("StageProperty/Props1/Buy1").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("StageProperty/Props2/Buy2").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("StageProperty/Props3/Buy3").gameObject).onClick = UIActive;
        motoSkill1 = transform.FindChild("MotoSkill/AttributeBg/Sprite1").gameObject;
        motoSkill2 = transform.FindChild("MotoSkill/AttributeBg/Sprite2").gameObject;
        motoSkill3 = transform.FindChild("MotoSkill/AttributeBg/Sprite3").gameObject;

		props1 = transform.FindChild("StageProperty/Props1").gameObject;
		props2 = transform.FindChild("StageProperty/Props2").gameObject;
		props3 = transform.FindChild("StageProperty/Props3").gameObject;

        missile = props1.transform.FindChild("Info").gameObject.GetComponent<UILabel>();
        nitrogen = props2.transform.FindChild("Info").gameObject.GetComponent<UILabel>();
        invincible = props3.transform.FindChild("Info").gameObject.GetComponent<UILabel>();
		// Column 0 of Config.Stageproperty is the quantity granted per purchase, because the Buy
		// cases add it to the stored count. Column 1 is the gold price.
		props1.transform.FindChild("Props/Label").GetComponent<UILabel>().text = Config.Stageproperty[0,0].ToString();
		props2.transform.FindChild("Props/Label").GetComponent<UILabel>().text = Config.Stageproperty[1,0].ToString();
		props3.transform.FindChild("Props/Label").GetComponent<UILabel>().text = Config.Stageproperty[2,0].ToString();
        Ability = transform.FindChild("StageProperty/Ability").gameObject;
        // These are siblings under the parent page. Update polls their active state every frame.
        pagePrivilegePacks = transform.parent.FindChild("PagePrivilegePacks").gameObject;
        Finger = transform.parent.FindChild("FingerConduct").gameObject;
        Setting = transform.parent.FindChild("TitleMenuButton/SettingPage").gameObject;
        centerButton = transform.FindChild("CenterButton").gameObject;

        // The clip source for AddAnimation. Its four named clips are copied onto each moto that
        // lacks an Animation component.
        myAnimation = Resource.GetGameObject("Props/MotoAnimation", OrignalObjectName.MotoAnimation).GetComponent<Animation>();
        motoList = LoadResourcesMoto.motoList.gameObject;
    }

    void Start()
    {
        // Sets both the localize key and the current text, so the label is correct now and also
        // when the language changes later.
        transform.FindChild("Bottom/ChangeMoto/Label").GetComponent<UILocalize>().key = "RefitChange";
        transform.FindChild("Bottom/ChangeMoto/Label").GetComponent<UILabel>().text = Localization.Get("RefitChange");

        transform.FindChild("Bottom/StartGame/Label").GetComponent<UILocalize>().key = "StartGame";
        transform.FindChild("Bottom/StartGame/Label").GetComponent<UILabel>().text = Localization.Get("StartGame");
    }
    void OnEnable()
    {
		// On the CT channel the privilege-pack button stays hidden, and the random pop-up below is
		// also skipped.
		if(Config.channelId==ChannelID.CT){
			transform.FindChild("BuyPrivilegePacks").gameObject.SetActive(false);
		}
        // Random.Range with int arguments excludes the upper bound, so rd is 0 to 99. The test rd
        // < 30 gives roughly a 30% chance of opening the pack page on each enable, provided the
        // stored flag (true by default) allows it and guide step 7 is not showing.
        int rd = Random.Range(0, 100);
        bool isPrivilegePacks = PlayerGameStatusSys.GetBool(GameDataKey.IsPrivilegePacks.ToString(), true);
        if (rd < 30 && isPrivilegePacks && Config.channelId != ChannelID.CT && !Finger.GetComponent<FingerConduct>().CheckConductIsShow(7))
        {
            pagePrivilegePacks.GetComponent<PagePrivilegePacks>().ShowPropSuit(PropType.Missile);
        }

        // The list is rebuilt on every enable because unlocks can change elsewhere. listIndex
        // becomes the current moto's position within it. For example, with motos 0, 2 and 5
        // unlocked and current index 2, the list is [0,2,5] and listIndex is 1.
        unLockedMotoIndexList.Clear();
        for (int i = 0; i < GameConfig.Motos.Count; i++)
        {
            if (GameConfig.Motos[i].Unlocked)
            {
                unLockedMotoIndexList.Add(i);
                if (i == GameConfig.Motos.CurrentIndex)
                {
                    listIndex = unLockedMotoIndexList.Count - 1;
                }
            }
        }
        // With a single unlocked moto there is nothing to cycle to, so the left and right arrows
        // are hidden.
        if (unLockedMotoIndexList.Count == 1)
        {
            centerButton.SetActive(false);
        }
        else
        {
            centerButton.SetActive(true);
        }

        // LoadSelectMoto must run after the list above is built, because it sizes motoPrefab from
        // it. ChangeRoperty reads GameConfig.Motos.Current.
        UpdatePropsValue();
        LoadSelectMoto();
        ChangeRoperty();

        // Guide step 7 points the player at this page's controls.
        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(7))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page6Begin);
        }
    }

    void Update()
    {
        // While the settings page is open without the pack page, the 3D moto list is hidden. It
        // comes back once settings has been opened and then closed.
        if (Setting.activeSelf && !pagePrivilegePacks.activeSelf)
        {
            settingOpened = true;
            motoList.SetActive(false);

        }
        else if (settingOpened && !Setting.activeSelf && !pagePrivilegePacks.activeSelf)
        {
            motoList.SetActive(true);

        }

        // The pack page likewise hides the moto list. When neither overlay is active, the list is
        // forced visible every frame.
        if (pagePrivilegePacks.activeSelf && !Setting.activeSelf)
        {
            motoList.SetActive(false);
        }
        else if (!pagePrivilegePacks.activeSelf && !Setting.activeSelf)
        {
            motoList.SetActive(true);

        }
        // showSuit records that the pack page was seen open. On the frame it closes, prop counts
        // are refreshed, because a purchase there may have changed them.
        if (pagePrivilegePacks.activeSelf && !showSuit)
        {
            showSuit = true;
        }
        if (showSuit && !pagePrivilegePacks.activeSelf)
        {
            UpdatePropsValue();
            showSuit = false;
        }
    }

    void OnDisable()
    {
        // Hides the shared moto models and closes any guide or pack page, so none of them linger
        // over the next page.
        LoadResourcesMoto.SetShow(false);
        Finger.GetComponent<FingerConduct>().Close();

        pagePrivilegePacks.SetActive(false);
    }

    /// <summary>
    /// Fills up to three skill slots from the current moto's stats. The slots are cleared first and
    /// then taken in order, so the labels pack to the front. NitrogenTime above 10 shows the extra
    /// seconds. GoldNum above 0 shows a percentage. MissileNum above 1 shows the extra count. For
    /// example, NitrogenTime 13, GoldNum 0 and MissileNum 3 give slot 1 "+3s" and slot 2 "+2".
    /// </summary>
    void ChangeRoperty()
    {
        motoSkill1.SetActive(false);
        motoSkill2.SetActive(false);
        motoSkill3.SetActive(false);

        if (GameConfig.Motos.Current.NitrogenTime > 10)
        {
            motoSkill1.SetActive(true);
            motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillDanQi") + "+" + (GameConfig.Motos.Current.NitrogenTime - 10) + "s";
        }
        if (GameConfig.Motos.Current.GoldNum > 0)
        {
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";
            }
            else
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";
            }
        }
        if (GameConfig.Motos.Current.MissileNum > 1)
        {
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
            }
            else if (motoSkill1.activeSelf && !motoSkill2.activeSelf)
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
            }
            else if (motoSkill1.activeSelf && motoSkill2.activeSelf)
            {
                motoSkill3.SetActive(true);
                motoSkill3.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1) + " ";
            }
        }
    }
    /// <summary>
    /// 刷新道具数量文字信息
    /// </summary>
    void UpdatePropsValue()
    {
        // Each format string takes the owned count from player data. The nitrogen and invincible
        // texts pass a fixed number as {0} and the count as {1}.
        missile.text =  string.Format(Localization.Localize("PropsInfo1"), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()).ToString());
        nitrogen.text = string.Format(Localization.Localize("PropsInfo2"), 10f,PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()).ToString());
        invincible.text = string.Format(Localization.Localize("PropsInfo3"), 12f,PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()).ToString());
        // The MM channel hides the text under the privilege-pack button. This runs on each
        // refresh, not only once.
        if (Config.channelId == ChannelID.MM)
        {
            transform.FindChild("BuyPrivilegePacks/Text").gameObject.SetActive(false);
        }
    }

    void UIActive(GameObject button)
    {
        switch (button.name)
        {
            #region 左右两图标
            case "LeftButton":
                // Ignores the click while any slide clip is still playing on the shown moto, so
                // listIndex cannot run ahead of the animation.
                if (
               !motoPrefab[listIndex].animation.IsPlaying("RightOut")
               && !motoPrefab[listIndex].animation.IsPlaying("LeftOut")
               && !motoPrefab[listIndex].animation.IsPlaying("RightIn")
               && !motoPrefab[listIndex].animation.IsPlaying("LeftIn")
               )
                {

                    motoPrefab[listIndex].animation.Play("RightIn");
                    // The previous moto wraps around. With 3 motos and listIndex 0, motoPrefab[2]
                    // plays LeftOut and listIndex becomes 2.
                    if (listIndex != 0)
                    {
                        motoPrefab[listIndex - 1].animation.Play("LeftOut");
                    }
                    else
                    {
                        motoPrefab[motoPrefab.Length - 1].animation.Play("LeftOut");

                    }
                    if (listIndex == 0)
                    {
                        listIndex = motoPrefab.Length - 1;
                    }
                    else
                    {
                        listIndex--;
                    }
                    // Maps the carousel position back to the game-wide moto index, so the rest of
                    // the game sees the new selection, then refreshes the skill slots.
                    GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
                    ChangeRoperty();
                }
                break;
            case "RightButton":
                if (
               !motoPrefab[listIndex].animation.IsPlaying("RightOut")
               && !motoPrefab[listIndex].animation.IsPlaying("LeftOut")
               && !motoPrefab[listIndex].animation.IsPlaying("RightIn")
               && !motoPrefab[listIndex].animation.IsPlaying("LeftIn")
               )
                {
                    motoPrefab[listIndex].animation.Play("LeftIn");
                    // Mirror of the left case. With 3 motos and listIndex 2, motoPrefab[0] plays
                    // RightOut and listIndex wraps to 0.
                    if (listIndex != motoPrefab.Length - 1)
                    {
                        motoPrefab[listIndex + 1].animation.Play("RightOut");
                    }
                    else
                    {
                        motoPrefab[0].animation.Play("RightOut");
                    }
                    if (listIndex == motoPrefab.Length - 1)
                    {
                        listIndex = 0;
                    }
                    else
                    {
                        listIndex++;
                    }
                    GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
                    ChangeRoperty();
                }
                break;
            #endregion
            case "ChangeMoto":
                UISwitcher.SwitchPage(UIPageName.Page11RefitPage);
                break;
            case "StartGame":
            // The cloned name is accepted as well, so an instantiated copy of the start button
            // reaches the same handler.
            case "StartGame(Clone)":
                // Starting the race also marks guide step 7 done, if it is currently shown.
                if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(7))
                {
                    Finger.GetComponent<FingerConduct>().CloseConduct(7);
                }
                ComponentFactory.Get<SoundManager>().PlayBGSound(false);
                // The selection is written again before PlayGame, so the race uses the moto at the
                // carousel position.
                GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
                GameControl.PlayGame();
                if (Config.competitionType == RaceCategory.Normal)
                {
                    // Only normal races are reported. Scene and mode are 1-based in the mission
                    // name, and level numbers scenes in blocks of the mode count. For example,
                    // scene index 1, mode index 2 and 5 modes give "2 - 3" and level 1*5+3 = 8.
                    TalkingDataControl.TDMissionBengin((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
                    int level = GameConfig.Scenes.CurrentIndex * GameConfig.Modes.Count + (GameConfig.Modes.CurrentIndex + 1);
                    TalkingDataControl.TDAccount(level);

                }
                break;
            #region 购买道具
            case "Buy1":
                // When gold is short of the price in column 1, the product matching that price is
                // looked up and its payment is started. No props are granted here. Otherwise the
                // prop count grows by column 0 and the price is deducted from gold.
                if (GameConfig.Products.GoldCount < Config.Stageproperty[0, 1])
                {
                    ProductAttribute product1 = GameConfig.Products.GetProduct(Config.Stageproperty[0, 1]);
                    if (product1 != null)
                    {
                        product1.Pay(null, null, null);
                    }
                }
                else
                {
                    int num = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), num + Config.Stageproperty[0, 0]);
                    GameConfig.Products.GoldCount -= Config.Stageproperty[0, 1];
                    UpdatePropsValue();
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.MissilePur.ToString(), Config.Stageproperty[0, 0], Config.Stageproperty[0, 1]);
                }
                break;
            case "Buy2":
                if (GameConfig.Products.GoldCount < Config.Stageproperty[1, 1])
                {
                    ProductAttribute product2 = GameConfig.Products.GetProduct(Config.Stageproperty[1, 1]);
                    if (product2 != null)
                    {
                        product2.Pay(null, null, null);
                    }
                }
                else
                {
                    int num = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), num + Config.Stageproperty[1, 0]);
                    GameConfig.Products.GoldCount -= Config.Stageproperty[1, 1];
                    UpdatePropsValue();
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.NitrogenPur.ToString(), Config.Stageproperty[1, 0], Config.Stageproperty[1, 1]);
                }
                break;
            case "Buy3":
                if (GameConfig.Products.GoldCount < Config.Stageproperty[2,1])
                {
                    ProductAttribute product3 = GameConfig.Products.GetProduct(Config.Stageproperty[2,1]);
                    if (product3 != null)
                    {
                        product3.Pay(null, null, null);
                    }
                }
                else
                {
                    int num = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), num + Config.Stageproperty[2, 0]);
                    GameConfig.Products.GoldCount -= Config.Stageproperty[2, 1];
                    UpdatePropsValue();
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.InvinciblePur.ToString(), Config.Stageproperty[2, 0], Config.Stageproperty[2, 1]);
                }
                break;
            #endregion
            case "BuyPrivilegePacks":
                pagePrivilegePacks.GetComponent<PagePrivilegePacks>().ShowPropSuit(PropType.Missile);
                break;
            default:
                break;
        }
        // Runs after every button, so any change to stored counts is persisted before the handler
        // returns.
        PlayerGameStatusSys.Flush();
    }

    string GetAbilityName(string key)
    {
        switch (key)
        {
            // The key "Null" yields an empty name. Every other key goes through localization.
            case "Null":
                return string.Empty;
            default:
                return Localization.Localize(key);
        }
    }
    #region LoadResourcesMoto
    /// <summary>
    /// Parallel to unLockedMotoIndexList, one model per unlocked moto in the same order. listIndex
    /// indexes both.
    /// </summary>
    private GameObject[] motoPrefab;
    private GameObject motoList;
    private bool settingOpened = false;
    private bool showSuit = false;
    /// <summary>
    /// 选择的摩托车
    /// </summary>
    private int listIndex = 0;
    /// <summary>
    /// 存储已解锁摩托车的编号
    /// </summary>
    private List<int> unLockedMotoIndexList = new List<int>();

    /// <summary>
    /// Holds the template clips loaded in Awake.
    /// </summary>
    private Animation myAnimation;

    private void AddAnimation(GameObject obj)
    {
        // The clips are added only when the object has no Animation component yet. Repeated
        // enables reuse the shared moto models, so this prevents duplicate setup.
        if (obj.GetComponent<Animation>() == null)
        {
            Animation anim = obj.AddComponent<Animation>();
            anim.AddClip(myAnimation.GetClip("RightIn"), "RightIn");
            anim.AddClip(myAnimation.GetClip("RightOut"), "RightOut");
            anim.AddClip(myAnimation.GetClip("LeftIn"), "LeftIn");
            anim.AddClip(myAnimation.GetClip("LeftOut"), "LeftOut");
        }
    }
    /// <summary>
    /// 加载摩托车
    /// </summary>
    private void LoadSelectMoto()
    {
        // The array is rebuilt on each enable from the current unlocked list, so its length always
        // matches that list.
        motoPrefab = new GameObject[unLockedMotoIndexList.Count];
        for (int i = 0; i < unLockedMotoIndexList.Count; i++)
        {
            motoPrefab[i] = LoadResourcesMoto.GetMoto(unLockedMotoIndexList[i]);
            SetPosition(motoPrefab[i], unLockedMotoIndexList[i]);
            AddAnimation(motoPrefab[i]);
        }
    }

    private void SetPosition(GameObject obj, int index)
    {
        // Only the selected moto is placed at the visible spot. The others are parked far away
        // until a slide animation brings them in. All of them share the same rotation and scale.
        if (GameConfig.Motos.CurrentIndex == index)
        {
            obj.transform.localPosition = new Vector3(-10.87755f, -19.85f, -55.44516f);
        }
        else
        {
            obj.transform.localPosition = new Vector3(1786.534f, -19.87f, -4540.14f);
        }
        obj.transform.localRotation = Quaternion.Euler(-21.62692f, 4.679023f, -2.929321f); ;
        obj.transform.localScale = new Vector3(170, 170, 170);
        // The child "guang" is switched off on every moto shown in the carousel.
        obj.transform.FindChild("guang").gameObject.SetActive(false);
    }

    #endregion
}
