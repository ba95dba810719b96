/*
 * Shows a prop bundle popup and charges the player for it. ShowPropSuit must run first. It reads
 * the saved IsPrivilegePacks flag, stores the chosen PropType, and fills icons, counts, title and
 * prices for that type. It then shows one of five girl images in rotation and activates the page.
 * The buy button reuses the stored type and flag, so it charges the same product whose price was
 * shown. A successful payment clears the flag, so later popups offer the type-specific suit
 * instead of SuitSpecial.
 */
using UnityEngine;

public class PagePrivilegePacks : UIPageBase
{
	private GameObject btnBuy;
	private GameObject btnClose;
	private PropType propSuitType;
	/// <summary>
	/// Mirrors the saved IsPrivilegePacks value and is reassigned on every ShowPropSuit, so this
	/// initial true only applies if buy is clicked before any ShowPropSuit call.
	/// </summary>
	private bool flag = true;
	
	private void Awake()
	{
		btnClose = transform.FindChild("CloseButton").gameObject;
		UIEventListener.Get(btnClose).onClick = OnClickCloseButton;
		
		btnBuy = transform.FindChild("BuyButton").gameObject;
		UIEventListener.Get(btnBuy).onClick = OnClickBuyButton;
	}

	//购买成功后关闭礼包界面
	private void closeSuccessPropSuit(ProductType pt)
	{
		// Clearing and flushing the key makes the next ShowPropSuit read false, which switches
		// both the displayed price and the charged product from SuitSpecial to the type-specific
		// suit.
		PlayerGameStatusSys.SetBool(GameDataKey.IsPrivilegePacks.ToString(), false);
		PlayerGameStatusSys.Flush();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 购买不成功关闭礼包界面
	/// </summary>
	private void closePropSuit(ProductType pt)
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Advances the shared Config.girlIndex through 1..5 and wraps: 3 becomes 4, 5 becomes 1, and a
	/// starting 0 becomes 1. The value outlives the page, so each opening shows the next girl.
	/// </summary>
	private int GetGirlIndex ()
	{
		if (Config.girlIndex != 5) {
			Config.girlIndex++;	
		} else {
			Config.girlIndex = 1;
		}
		
		return Config.girlIndex;
	}

	/// <summary>
	/// Charges the product matching what ShowPropSuit displayed: with flag true every type pays for
	/// SuitSpecial, otherwise for the suit named after the stored type. Success runs
	/// closeSuccessPropSuit, while the other two callbacks only hide the page. A PropType outside
	/// these three cases does nothing.
	/// </summary>
	private void OnClickBuyButton(GameObject obj)
	{
		switch (propSuitType)
		{
			case PropType.Invincible:
                if (!flag)
                {
                    GameConfig.Products[ProductType.SuitInvincible].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                }
                else
                {
                    GameConfig.Products[ProductType.SuitSpecial].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                }
				break;
			case PropType.Missile:
				if (!flag)
				{
                    GameConfig.Products[ProductType.SuitMissile].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                    Debug.Log("使用毁灭天降支付");
				} else {
                    GameConfig.Products[ProductType.SuitSpecial].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                    Debug.Log("使用特权礼包支付");
				}
                break;
			case PropType.Nitrogen:
                if (!flag)
                {
                    GameConfig.Products[ProductType.SuitNitrogen].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                }
                else {
                    GameConfig.Products[ProductType.SuitSpecial].Pay(closeSuccessPropSuit, closePropSuit, closePropSuit);
                }
                break;
		}
	}
	
	
	private void OnClickCloseButton(GameObject obj)
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// OnEnable and OnDisable pair hookBackKey with unhookBackKey, so back-key handling follows the
	/// page's visibility.
	/// </summary>
	private void OnDisable()
	{
		unhookBackKey();
	}
	
	private void OnEnable()
	{
		hookBackKey();
	}

	/// <summary>
	/// Init runs first because a previous call left one girl image active. Prop icons and counts
	/// always come from the type-specific product. The now price switches to SuitSpecial when flag
	/// is true, and for Missile so do the title and old price. The three props are listed in a
	/// rotated order so the chosen type comes first.
	/// </summary>
	public void ShowPropSuit( PropType index )
	{ 
		Init();
		
		// Defaults to true when the key was never saved, so the first popup offers SuitSpecial.
		flag = PlayerGameStatusSys.GetBool(GameDataKey.IsPrivilegePacks.ToString(), true);

		propSuitType = index;
		switch ( index )
		{
			case PropType.Invincible:
				transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
				transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
				transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].InvincibleCount;
				transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
				transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].MissileCount;
				transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
				transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].NitrogenCount;
                transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitInvincible].PrePrice);
			
				if (!flag)
				{
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitInvincible].Price);
				} else {
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
				}
				break;
			case PropType.Missile:
				transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
				transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
				transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].MissileCount;
				transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
				transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].NitrogenCount;
				transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
				transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].InvincibleCount;
			
				if (!flag)
				{
					// Only for these two channels does the non-special Missile popup replace the
					// localized title with the product's own name.
					if (Config.channelId == ChannelID.MM || Config.channelId == ChannelID.CT)
					{
						transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitMissile].Name;
					}
					transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitMissile].PrePrice);
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitMissile].Price);
				} else {
					transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitSpecial].Name;
					transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitSpecial].PrePrice);
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
				}
				break;
			case PropType.Nitrogen:
				transform.FindChild("Title").GetComponent<UILabel>().text = Localization.Localize("PrivilegePacks");
				transform.FindChild("Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_nitrogen";
				transform.FindChild("Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].NitrogenCount;
				transform.FindChild("Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_shield";
				transform.FindChild("Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].InvincibleCount;
				transform.FindChild("Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "btn_prop_missile";
				transform.FindChild("Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].MissileCount;
		        transform.FindChild("OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardOldPrice"), GameConfig.Products[ProductType.SuitNitrogen].PrePrice);
		
				if (!flag)
				{
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitNitrogen].Price);
				} else {
					transform.FindChild("NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Localize("AwardNowPrice"), GameConfig.Products[ProductType.SuitSpecial].Price);
				}
				break;
		}

		// GetGirlIndex changes shared state, so each call here moves the rotation one step.
		transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
		transform.gameObject.SetActive(true);
	}

	private void Init()
	{
		transform.FindChild("Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("Girls/Girl5").gameObject.SetActive(false);
	}

    /// <summary>
    /// The back key hides the page exactly as the close button does.
    /// </summary>
    protected override bool OnBack()
	{
		OnClickCloseButton(null);
		return true;
	}
}
