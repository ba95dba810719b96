/*
 * Runs the store page: Awake binds the first-buy button and four product buttons, and UIBuy turns
 * a button's name back into a ProductType to start its payment. Whether the first-buy offer is
 * visible comes from the saved IsFirstPurchase flag, which defaults to true. That flag is read on
 * enable and read again in Update once the sibling PageAward panel that ShowFirstBuy opened has
 * closed. successCallback gives the first-purchase rewards and clears the flag.
 */
using System;
using UnityEngine;

public class Page18StorePage : MonoBehaviour {
	private bool awardFlag;

	private void Awake() {
		UIEventListener.Get(transform.FindChild("FirstBuy").gameObject).onClick = ShowFirstBuy;
		// Each child under Products must be named exactly like its enum value, because UIBuy
		// parses button.name back with Enum.Parse.
		foreach (ProductType type in new[] { ProductType.EMERALD, ProductType.Product5, ProductType.Product6, ProductType.Product7 }) {
			UIEventListener.Get(transform.FindChild("Products/" + type).gameObject).onClick = UIBuy;
		}
	}

	private void OnDisable() {
		// Hides the shared award panel so it does not stay open after this page is left.
		transform.parent.FindChild("PageAward").gameObject.SetActive(false);
	}

	private void OnEnable() {
		if (!PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true)) {
			transform.FindChild("FirstBuy").gameObject.SetActive(false);
			return;
		}
		transform.FindChild("FirstBuy").gameObject.SetActive(true);
	}

	private void OnGUI() {
		if (Debug.isDebugBuild) {
			// The rectangle is sized in fractions of the screen; at 1920x1080 it is x 38.4, y
			// 91.8, 864 wide, 48.6 high.
			var v = new Rect(Screen.width * 0.02f, Screen.height * 0.085f, Screen.width * 0.45f, Screen.height * 0.045f);
			if (GUI.Button(v, "Debug版增加金币宝石")) {
				GameConfig.Products.GoldCount += 654940432;
				GameConfig.Products.EmeraldCount += 200000;
			}
		}
	}

	private void ShowFirstBuy(GameObject button) {
		Config.CurrentAwardType = AwardType.First;
		transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
		// Tells Update to react once PageAward becomes inactive again.
		awardFlag = true;
	}

	private void successCallback(ProductType pt) {
		// The flag check lets this grant happen only while no first purchase has been recorded;
		// the flag is cleared before the rewards are added.
		if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true)) {
			PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPurchase.ToString(), false);
			PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + Config.AwardList[0]);
			PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + Config.AwardList[1]);
			PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + Config.AwardList[2]);
			GameConfig.Motos[1].Unlocked = true;
			GameConfig.Motos.CurrentIndex = 1;
			GameConfig.Products[pt].Apply();
			transform.FindChild("FirstBuy").gameObject.SetActive(false);
		}
	}

	private void UIBuy(GameObject button) {
		// Enum.Parse throws if the clicked object's name is not a ProductType member.
		ProductType type = (ProductType)Enum.Parse(typeof(ProductType), button.name);
		GameConfig.Products[type].Pay(null, null, null);
	}

	private void Update() {
		// awardFlag is reset at once so the closing of the panel is handled in one frame only.
		if (awardFlag && !transform.parent.FindChild("PageAward").gameObject.activeSelf) {
			awardFlag = false;
			if (!PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true)) {
				transform.FindChild("FirstBuy").gameObject.SetActive(false);
				// This second award reuses the same panel without setting awardFlag, so closing it
				// does not run this block again.
				if (Config.successBuyMoto && Config.successBuyMotoIndex != -1) {
					Config.CurrentAwardType = AwardType.AcceptedSuccess;
					transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
				}
			} else {
				transform.FindChild("FirstBuy").gameObject.SetActive(true);
			}
		}
	}
}
