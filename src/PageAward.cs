/*
 * Runs a reward and gift-pack popup with three child panels: FirstAward, Award and TipMessage.
 * ShowAward picks one of them into panel from Config.CurrentAwardType and
 * Config.successBuyMotoIndex, then LoadAward hides everything through Init and turns on only the
 * pieces that type needs, filling labels from GameConfig.Products. Buy buttons call a product's
 * Pay, and its success handler unlocks a moto, records a 1-based moto number in
 * Config.successBuyMotoIndex, marks a slot of awardList and saves through AwardRefresh, which also
 * closes the page. The TipMessage panel then offers a refit of that moto to level 5, paid in
 * emeralds or through a product purchase. LoadAward must run after panel is assigned, because
 * every lookup in it is relative to panel.
 */
using UnityEngine;

public class PageAward : UIPageBase
{

    /// <summary>
    /// Pieces of the stored AwardValue string, split on '#'. It is filled only in LoadAward's
    /// non-AcceptedSuccess branch, so the success handlers that write "1" into slots 0 to 4 rely on
    /// that branch having run first.
    /// </summary>
    private string[] awardList;
    /// <summary>
    /// Set by LoadAward when the bought moto is already at max level, so that ShowAward does not
    /// activate the page. ShowAward clears it at the start of each call.
    /// </summary>
    private bool skipShow = false;
    /// <summary>
    /// The panel that ShowAward chose. Relative paths such as "priceList/Pro1" are looked up under
    /// it, and those rows are only filled in the None branch.
    /// </summary>
    private GameObject panel;
    private void Awake()
    {
        // Listeners are bound once. The three product buttons share onPropBuyButton, which parses
        // the GameObject name as a ProductType, so Product7, Product6 and Product5 must stay valid
        // enum member names.
        UIEventListener.Get(transform.FindChild("Award/BuyButton").gameObject).onClick = onClickBuyButton;
        UIEventListener.Get(transform.FindChild("Award/CloseButton").gameObject).onClick = onClickCloseButton;
        UIEventListener.Get(transform.FindChild("FirstAward/CloseButton").gameObject).onClick = onClickCloseButton;
        UIEventListener.Get(transform.FindChild("TipMessage/CloseButton").gameObject).onClick = OnTipMsgClose;
        UIEventListener.Get(transform.FindChild("TipMessage/RefitButton").gameObject).onClick = OnRefitClose;
        UIEventListener.Get(transform.FindChild("FirstAward/priceList/Pro1/Product7").gameObject).onClick = onPropBuyButton;
        UIEventListener.Get(transform.FindChild("FirstAward/priceList/Pro2/Product6").gameObject).onClick = onPropBuyButton;
        UIEventListener.Get(transform.FindChild("FirstAward/priceList/Pro3/Product5").gameObject).onClick = onPropBuyButton;
    
    }
    private void AwardRefresh()
    {
        // Config.AwardRefresh turns the array back into the stored string. The save is flushed
        // before closing, and every gift or first-purchase success handler ends here.
        PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), Config.AwardRefresh(awardList));
        PlayerGameStatusSys.Flush();
        onClickCloseButton(null);
    }
    /// <summary>
    /// Used as both the second and third callback of each gift Pay in onClickBuyButton; it only
    /// closes the page.
    /// </summary>
    private void callbackClose(ProductType pt)
    {
        onClickCloseButton(null);
    }
    /// <summary>
    /// Cycles Config.girlIndex through 1 to 5: 5 wraps to 1, and any other value is incremented (3
    /// gives 4, 0 gives 1). Each LoadAward call advances it, so consecutive shows pick a different
    /// Girl child.
    /// </summary>
    private int GetGirlIndex()
    {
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
    /// <summary>
    /// Hides all three panels and every Girl child, plus TipMessage's Moto children, so LoadAward
    /// starts from a blank state. The Moto children under Award and FirstAward are not reset here;
    /// LoadAward toggles those one by one.
    /// </summary>
    private void Init()
    {

        transform.FindChild("Award").gameObject.SetActive(false);
        transform.FindChild("TipMessage").gameObject.SetActive(false);
        transform.FindChild("FirstAward").gameObject.SetActive(false);

        transform.FindChild("Award/Girls/Girl1").gameObject.SetActive(false);
        transform.FindChild("Award/Girls/Girl2").gameObject.SetActive(false);
        transform.FindChild("Award/Girls/Girl3").gameObject.SetActive(false);
        transform.FindChild("Award/Girls/Girl4").gameObject.SetActive(false);
        transform.FindChild("Award/Girls/Girl5").gameObject.SetActive(false);

        transform.FindChild("TipMessage/Girls/Girl1").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Girls/Girl2").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Girls/Girl3").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Girls/Girl4").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Girls/Girl5").gameObject.SetActive(false);

        transform.FindChild("FirstAward/Girls/Girl1").gameObject.SetActive(false);
        transform.FindChild("FirstAward/Girls/Girl2").gameObject.SetActive(false);
        transform.FindChild("FirstAward/Girls/Girl3").gameObject.SetActive(false);
        transform.FindChild("FirstAward/Girls/Girl4").gameObject.SetActive(false);
        transform.FindChild("FirstAward/Girls/Girl5").gameObject.SetActive(false);

        transform.FindChild("TipMessage/Moto/Moto1").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Moto/Moto2").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Moto/Moto3").gameObject.SetActive(false);
        transform.FindChild("TipMessage/Moto/Moto4").gameObject.SetActive(false);

    }
    private void LoadAward()
    {
        Init();//初始化UI显示初始化，全部Gameobject.active false;
        // AcceptedSuccess fills the TipMessage confirmation; every other type fills the Award or
        // FirstAward offer.
        if (Config.CurrentAwardType != AwardType.AcceptedSuccess)
        {
            // Gift types swap Info and SuitBG2 for the prop icons and counts. Super later turns
            // SuitBG2 back on and hides the props again.
            if (Config.CurrentAwardType != AwardType.None)
            {
                panel.transform.FindChild("Info").gameObject.SetActive(false);
                panel.transform.FindChild("SuitBG2").gameObject.SetActive(false);
                panel.transform.FindChild("Prop").gameObject.SetActive(true);
                panel.transform.FindChild("PropCount").gameObject.SetActive(true);

            }
            // The price list starts hidden, and each type branch below turns it back on. A type
            // that matches none of those branches leaves it hidden.
            panel.transform.FindChild("priceList").gameObject.SetActive(false);

            panel.transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
            // Read fresh on every load, so the success handlers edit the latest saved value.
            awardList = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString()).Split('#');
            // The None type is the first-purchase offer on FirstAward. It shows three price rows
            // for Product7, Product6 and Product5, and counts from Config.AwardList[0..2].
            // successCallback later grants double those counts.
            if (Config.CurrentAwardType == AwardType.None)
            {
                //首次部分
                panel.transform.FindChild("Product/Line1/P1").GetComponent<UISprite>().spriteName = "icon_jiangli_best";
                panel.transform.FindChild("Product/Line1/P2").GetComponent<UISprite>().spriteName = "icon_jiangli_best";

                panel.transform.FindChild("Product/Line2/P1").GetComponent<UISprite>().spriteName = "icon_jiangli_better";
                panel.transform.FindChild("Product/Line2/P2").GetComponent<UISprite>().spriteName = "icon_jiangli_better";

                panel.transform.FindChild("Product/Line3/P1").GetComponent<UISprite>().spriteName = "icon_jiangli_good";
                panel.transform.FindChild("Product/Line3/P2").GetComponent<UISprite>().spriteName = "icon_jiangli_good";

                panel.transform.FindChild("priceList/Pro1/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.Product7].PrePrice);
                panel.transform.FindChild("priceList/Pro1/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.Product7].Price);

                panel.transform.FindChild("priceList/Pro2/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.Product6].PrePrice);
                panel.transform.FindChild("priceList/Pro2/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.Product6].Price);

                panel.transform.FindChild("priceList/Pro3/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.Product5].PrePrice);
                panel.transform.FindChild("priceList/Pro3/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.Product5].Price);
                panel.transform.FindChild("Moto").gameObject.SetActive(true);
                panel.transform.FindChild("priceList").gameObject.SetActive(true);
                panel.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + Config.AwardList[0];
                panel.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + Config.AwardList[1];
                panel.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + Config.AwardList[2];
            }
            else
            {
                // For gift types, Moto1 is hidden and the buy button shown. Each of the following
                // checks enables only its own Moto child and hides it otherwise.
                panel.transform.FindChild("Moto/Moto1").gameObject.SetActive(false);
                panel.transform.FindChild("BuyButton").gameObject.SetActive(true);

            }
            // The four gift checks are independent ifs, not else-ifs. Good maps to GiftBeginner
            // and Moto2, Better to GiftMiddle and Moto3, Best to GiftSuper and Moto4, and Super to
            // GiftSilver and Moto3 with its Send overlay.
            if (Config.CurrentAwardType == AwardType.Good)
            {
                panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("GoodAwardInfo");
                panel.transform.FindChild("priceList").gameObject.SetActive(true);
                panel.transform.FindChild("Moto/Moto2").gameObject.SetActive(true);
                panel.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftBeginner].Name;
                panel.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.GiftBeginner].PrePrice);
                panel.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.GiftBeginner].Price);
                panel.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].NitrogenCount;
                panel.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].InvincibleCount;
                panel.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].MissileCount;
            }
            else
            {
                panel.transform.FindChild("Moto/Moto2").gameObject.SetActive(false);
            }
            if (Config.CurrentAwardType == AwardType.Better)
            {
                panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BetterAwardInfo");
                panel.transform.FindChild("priceList").gameObject.SetActive(true);
                panel.transform.FindChild("Moto/Moto3").gameObject.SetActive(true);

                panel.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftMiddle].Name;
                panel.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.GiftMiddle].PrePrice);
                panel.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.GiftMiddle].Price);
                panel.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].NitrogenCount;
                panel.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].InvincibleCount;
                panel.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].MissileCount;
            }
            else
            {
                // The Super check comes after this line and turns Moto3 back on, so moving it
                // above the Better check would let this else hide Moto3 for Super.
                panel.transform.FindChild("Moto/Moto3").gameObject.SetActive(false);
            }
            if (Config.CurrentAwardType == AwardType.Best)
            {
                panel.transform.FindChild("priceList").gameObject.SetActive(true);
                panel.transform.FindChild("Moto/Moto4").gameObject.SetActive(true);
                panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BestAwardInfo");
                panel.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSuper].Name;
                panel.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.GiftSuper].PrePrice);
                panel.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.GiftSuper].Price);
                panel.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].NitrogenCount;
                panel.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].InvincibleCount;
                panel.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].MissileCount;
                // TagByPurchase replaces the text set just above. onClickCloseButton resets the
                // tag to TagByNormal, so the replacement lasts only until that close.
                if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
                {

                    panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("TestDriveDescByPurchase"); ;
                }
                else
                {
                    panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("BestAwardInfo");

                }
            }
            else
            {
                panel.transform.FindChild("Moto/Moto4").gameObject.SetActive(false);


            }
            // Super reuses the Moto3 child with its Send child turned on. The else hides Send so
            // it does not stay visible for other types.
            if (Config.CurrentAwardType == AwardType.Super)
            {
                panel.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Localize("SuperAwardInfo");
                panel.transform.FindChild("SuitBG2").gameObject.SetActive(true);
                panel.transform.FindChild("Prop").gameObject.SetActive(false);
                panel.transform.FindChild("PropCount").gameObject.SetActive(false);
                panel.transform.FindChild("priceList").gameObject.SetActive(true);
                panel.transform.FindChild("Moto/Moto3").gameObject.SetActive(true);
                panel.transform.FindChild("Moto/Moto3/Send").gameObject.SetActive(true);

                panel.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSilver].Name;
                panel.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.GiftSilver].PrePrice);
                panel.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.GiftSilver].Price);

                panel.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].NitrogenCount;
                panel.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].InvincibleCount;
                panel.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].MissileCount;
            }
            else { panel.transform.FindChild("Moto/Moto3/Send").gameObject.SetActive(false); }
        }

        else
        {
            // successBuyMotoIndex holds a 1-based moto number, while GameConfig.Motos and the Moto
            // children are offset by one. For example, 4 selects child Moto3 and Motos[3], so the
            // values 2 to 5 map to Moto1 to Moto4.
            panel.transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
            panel.transform.FindChild("Moto/Moto" + (Config.successBuyMotoIndex - 1)).gameObject.SetActive(true);
            // Spaces are stripped from the localized moto name before it is placed into
            // AcceptedMsg.
            panel.transform.FindChild("CenterLabel").GetComponent<UILabel>().text = string.Format(Localization.Localize("AcceptedMsg"), Localization.Localize("MotoName" + Config.successBuyMotoIndex).Replace(" ", string.Empty));
            // A moto already at MaxLevel has nothing left to refit. The success state is cleared
            // and skipShow is set, and the return skips the panel activation below, so nothing
            // appears.
            if (GameConfig.Motos[Config.successBuyMotoIndex - 1].Level >= MotoCollection.MaxLevel)
            {
                Config.successBuyMoto = false;
                Config.successBuyMotoIndex = -1;
                skipShow = true;
                return;
            }

        }
        // The panel is activated only after all of its contents have been set.
        panel.SetActive(true);

    }
    /// <summary>
    /// The back key goes through the same close path as the close buttons, so the test-drive tag
    /// and accepted state are reset the same way.
    /// </summary>
    protected override bool OnBack()
    {
        onClickCloseButton(null);
        return true;
    }
    /// <summary>
    /// Unlocks and selects Motos[4], records moto number 5, and marks award slot 3 before saving.
    /// </summary>
    private void OnBestSuccess(ProductType pt)
    {

        GameConfig.Motos[4].Unlocked = true;
        GameConfig.Motos.CurrentIndex = 4;
        Config.successBuyMotoIndex = 5;
        Config.successBuyMoto = true;
        awardList[3] = "1";
        AwardRefresh();

    }
    /// <summary>
    /// Unlocks and selects Motos[3], records moto number 4, and marks award slot 2 before saving.
    /// </summary>
    private void OnBetterSuccess(ProductType pt)
    {

        GameConfig.Motos[3].Unlocked = true;
        GameConfig.Motos.CurrentIndex = 3;
        Config.successBuyMotoIndex = 4;
        Config.successBuyMoto = true;
        awardList[2] = "1";
        AwardRefresh();

    }
    private void onClickBuyButton(GameObject button)
    {
        // Loads all motos and hides their display before dispatching on the type. For None the
        // page is only hidden, since FirstAward purchases go through the product buttons instead.
        LoadResourcesMoto.GetAllMoto();
        LoadResourcesMoto.SetShow(false);
        if (Config.CurrentAwardType == AwardType.None)
        {
            gameObject.SetActive(false);

        }
        else if (Config.CurrentAwardType == AwardType.Good)
        {

            GameConfig.Products[ProductType.GiftBeginner].Pay(OnGoodSuccess, callbackClose, callbackClose);
        }
        else if (Config.CurrentAwardType == AwardType.Better)
        {

            GameConfig.Products[ProductType.GiftMiddle].Pay(OnBetterSuccess, callbackClose, callbackClose);
        }
        else if (Config.CurrentAwardType == AwardType.Best)
        {

            GameConfig.Products[ProductType.GiftSuper].Pay(OnBestSuccess, callbackClose, callbackClose);
        }
        else if (Config.CurrentAwardType == AwardType.Super)
        {
            GameConfig.Products[ProductType.GiftSilver].Pay(OnSpuerSuccess, callbackClose, callbackClose);
        }

    }

    private void onClickCloseButton(GameObject button)
    {
        // Closing ends a purchase-triggered test drive, so the TagByPurchase text is shown at most
        // once.
        if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
        {
            Config.TestDriveTag = Config.TagStatus.TagByNormal;
        }
        // Only the AcceptedSuccess close clears the success flags. After a gift purchase, the
        // values set by the success handler are left in place.
        if (Config.CurrentAwardType == AwardType.AcceptedSuccess)
        {
            Config.successBuyMoto = false;
            Config.successBuyMotoIndex = -1;
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The back key is hooked only while the page is active: OnEnable hooks it and OnDisable
    /// releases it.
    /// </summary>
    void OnDisable()
    {
        unhookBackKey();
    }
    void OnEnable()
    {
        hookBackKey();

    }
    /// <summary>
    /// Unlocks and selects Motos[2], records moto number 3, and marks award slot 1 before saving.
    /// </summary>
    private void OnGoodSuccess(ProductType pt)
    {
        GameConfig.Motos[2].Unlocked = true;
        GameConfig.Motos.CurrentIndex = 2;
        Config.successBuyMotoIndex = 3;
        Config.successBuyMoto = true;
        awardList[1] = "1";
        AwardRefresh();
    }
    private void onPropBuyButton(GameObject button)
    {
        // Enum.Parse throws ArgumentException when the button name is not a ProductType member.
        // Only a success callback is given, so a cancel or failure leaves the page as it is.
        ProductType pID = (ProductType)System.Enum.Parse(typeof(ProductType), button.name);
        GameConfig.Products[pID].Pay(successCallback, null, null);
    }
    /// <summary>
    /// 取消重构 
    /// </summary>
    /// <param name="pt"></param>
    private void OnRefitCancelCallback(ProductType pt)
    {
        // Clears the accepted-moto state so it is not treated as still pending when the page
        // closes.
        Config.successBuyMoto = false;
        Config.successBuyMotoIndex = -1;
        onClickCloseButton(null);


    }
    /// <summary>
    /// 重构摩托车
    /// </summary>
    /// <param name="button"></param>
    private void OnRefitClose(GameObject button)
    {
        // Upgrades the moto with the 1-based number successBuyMotoIndex straight to level 5. With
        // enough emeralds the cost is deducted, for example 500 emeralds and a cost of 300 leaves
        // 200. Otherwise a product found through GetProduct(0, cost) is paid for. Motos already at
        // level 5 or above just clear the state and close.
        if (GameConfig.Motos[Config.successBuyMotoIndex - 1].Level < 5)
        {
            if (GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost <= GameConfig.Products.EmeraldCount)
            {

                GameConfig.Products.EmeraldCount -= GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost;

                GameConfig.Motos[Config.successBuyMotoIndex - 1].Level = 5;

                // Only the first-refit flag changes here; it is cleared on the first refit and
                // left alone afterwards.
                if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true))
                {
                    //第一次重构
                    PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);

                }

                PlayerGameStatusSys.Flush();
                // Records the emerald spend for analytics, under a key made of the moto's DataKey,
                // '_' and the purchase-type name.
                TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[Config.successBuyMotoIndex - 1].DataKey + '_' + VirtualCurrencyType.MotoTopLevelPur.ToString(), 5, GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost, PropType.Emerald);
                onClickCloseButton(null);
            }
            else
            {
                // When no matching product is found, nothing happens and the page stays open.
                ProductAttribute pa = GameConfig.Products.GetProduct(0, GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost);
                if (pa != null)
                {
                    pa.Pay(OnRefitSuccessCallback, OnRefitCancelCallback, OnRefitCancelCallback);
                }
                else
                {

                }
            }

        }
        else
        {
            Config.successBuyMoto = false;
            Config.successBuyMotoIndex = -1;
            onClickCloseButton(null);
        }


    }
    private void OnRefitSuccessCallback(ProductType pt)
    {
        // Re-enters OnRefitClose, so the emerald check runs again with the balance as it stands
        // after the purchase. Then the state is cleared and the page is closed whatever that call
        // did.
        OnRefitClose(null);
        Config.successBuyMoto = false;
        Config.successBuyMotoIndex = -1;
        onClickCloseButton(null);
    }

    /// <summary>
    /// Unlocks the same moto as Better (Motos[3], number 4) but marks award slot 4.
    /// </summary>
    private void OnSpuerSuccess(ProductType pt)
    {
        GameConfig.Motos[3].Unlocked = true;
        GameConfig.Motos.CurrentIndex = 3;
        Config.successBuyMotoIndex = 4;
        Config.successBuyMoto = true;
        awardList[4] = "1";
        AwardRefresh();

    }

    /// <summary>
    /// 关闭已经领取摩托车卡登录奖励的弹出框
    /// </summary>
    /// <param name="button"></param>
    private void OnTipMsgClose(GameObject button)
    {

        // Clears the accepted state directly, without the test-drive tag reset that
        // onClickCloseButton does.
        Config.successBuyMotoIndex = -1;
        Config.successBuyMoto = false;
        gameObject.SetActive(false);
    }
    public void ShowAward()
    {

        // When the moto that a Good, Better or Best gift would unlock is already unlocked, nothing
        // is loaded or shown. Super and the other types have no such check.
        skipShow = false;
        if (Config.CurrentAwardType == AwardType.Good && GameConfig.Motos[2].Unlocked)
        { }
        else if (Config.CurrentAwardType == AwardType.Better && GameConfig.Motos[3].Unlocked)
        {
        }
        else if (Config.CurrentAwardType == AwardType.Best && GameConfig.Motos[4].Unlocked)
        { }
        else
        {
            // TipMessage is used only when a purchase recorded a moto number; otherwise the Award
            // panel is chosen.
            if (Config.CurrentAwardType == AwardType.AcceptedSuccess && Config.successBuyMotoIndex != -1)
            {
                panel = transform.FindChild("TipMessage").gameObject;
            }
            else
            {
                panel = transform.FindChild("Award").gameObject;
            }
            // This check runs after the choice above, so for None it replaces Award with
            // FirstAward.
            if (Config.CurrentAwardType == AwardType.None)
            {
                panel = transform.FindChild("FirstAward").gameObject;
            }
            LoadAward();
            // LoadAward may have set skipShow, in which case the page stays hidden.
            if (!skipShow)
            { gameObject.SetActive(true); }
        }

    }
    /// <summary>
    /// Grants rewards only on the first purchase, as tracked by IsFirstPurchase, and later
    /// purchases change nothing here. It adds twice each Config.AwardList count, for example
    /// AwardList[0] = 3 adds 6 nitrogen. It then unlocks and selects Motos[1], applies the product,
    /// marks slot 0, records moto number 2, and saves.
    /// </summary>
    private void successCallback(ProductType pt)
    {
        //第一次购买
        if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true))
        {
            PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPurchase.ToString(), false);
            PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + Config.AwardList[0] * 2);
            PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + Config.AwardList[1] * 2);
            PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + Config.AwardList[2] * 2);

            PlayerGameStatusSys.Flush();

            GameConfig.Motos[1].Unlocked = true;
            GameConfig.Motos.CurrentIndex = 1;//切换当前选择车辆
            GameConfig.Products[pt].Apply();
            awardList[0] = "1";

            Config.successBuyMotoIndex = 2;
            Config.successBuyMoto = true;
            AwardRefresh();
        }
    }
}
