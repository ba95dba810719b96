/*
 * Runs a two-button dialog that, while at most one bike is unlocked, offers to unlock another bike
 * before moving on to the Win5GameCome window. Yes runs BuyMoto. A gold-priced bike is unlocked
 * from the gold balance; when gold is short, a product matched to the price is paid for, and
 * Callback reruns the same steps. Other buy types open the bike shop page. No and the back key
 * return to the competition select window. Update moves on as soon as more than one bike is
 * unlocked.
 */
using System;
using UnityEngine;

public class MotoJudgment : UIPageBase
{
    private GameObject btnYes;
    private GameObject btnNo;
    // Use this for initialization
    void Start ()
    {
        // Buttons are found by child name, so the scene must keep children named BtnYes and BtnNo.
        btnYes = transform.FindChild("BtnYes").gameObject;
        btnNo = transform.FindChild("BtnNo").gameObject;        
        UIEventListener.Get(btnYes).onClick = BuyMoto;
        UIEventListener.Get(btnNo).onClick = Decline;
    }

    void OnEnable()
    {
        // The back key is hooked only while the page is enabled and released in OnDisable.
        hookBackKey();
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    protected override bool OnBack()
    {
        GameChampionship.showWindows("Win3CompetitionSelect", true);
        // Returning true marks the back press as handled after the competition select window is
        // shown.
        return true;
    }
    private void BuyMoto(GameObject btn)
    {
        // With two or more bikes unlocked there is nothing to buy, so the dialog hands over at
        // once.
        if (GameConfig.Motos.UnLockCount > 1)
        {
            GameChampionship.showWindows("Win5GameCome", true);
        }
        else
        {
            // The target is bike 1 unless it is already unlocked, then bike 0; for example, with
            // bike 1 owned and bike 0 locked, bike 0 is picked.
            int index = 1;
            if (GameConfig.Motos[index].Unlocked)
            {
                index = 0;
            }
            if (GameConfig.Motos[index].BuyType.Equals("Gold"))
            {
                // The gold path deducts the price, unlocks and selects the bike, flushes, and logs
                // the purchase. Logging happens only for WholePeople and ElitePK competitions;
                // other types log nothing.
                if (GameConfig.Motos[index].Price <= GameConfig.Products.GoldCount)
                {
                    GameConfig.Products.GoldCount -= GameConfig.Motos[index].Price;
                    GameConfig.Motos[index].Unlocked = true;
                    GameConfig.Motos.CurrentIndex = index;
                    PlayerGameStatusSys.Flush();
                    switch (Config.competitionType)
                    {
                        case RaceCategory.WholePeople:
                            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[index].DataKey+"_"+VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.WholePeople, 1, GameConfig.Motos[index].Price);
                            break;
                        case RaceCategory.ElitePK:
                     
                            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[index].DataKey + "_" + VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.ElitePK, 1, GameConfig.Motos[index].Price);
                            break;
                       
                    }


                }
                else
                {
                    // Looks up a product by the bike's price, with 0 as the second argument. When
                    // none is found nothing happens and the dialog stays open.
                    ProductAttribute product = GameConfig.Products.GetProduct(GameConfig.Motos[index].Price, 0);
                    if (product != null)
                    {
                        product.Pay(Callback, null, null);
                    }
                    else { }
                }
            }
            else
            {
                UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
            }
            // This also selects the bike when it was already unlocked before the click.
            if (GameConfig.Motos[index].Unlocked)
            {
                GameConfig.Motos.CurrentIndex = index;
            }
        }
    }

    /// <summary>
    /// Runs after the product payment and takes the same branches as BuyMoto. If gold is still
    /// short, it does nothing further and offers no other product.
    /// </summary>
    private void Callback(ProductType pt)
    {
        if (GameConfig.Motos.UnLockCount > 1)
        {
            GameChampionship.showWindows("Win5GameCome", true);
        }
        else
        {
            int index = 1;
            if (GameConfig.Motos[index].Unlocked)
            {
                index = 0;
            }
            if (GameConfig.Motos[index].BuyType.Equals("Gold"))
            {
                if (GameConfig.Motos[index].Price <= GameConfig.Products.GoldCount)
                {
                    GameConfig.Products.GoldCount -= GameConfig.Motos[index].Price;
                    GameConfig.Motos[index].Unlocked = true;
                    GameConfig.Motos.CurrentIndex = index;
                    PlayerGameStatusSys.Flush();
                    switch (Config.competitionType)
                    {
                        case RaceCategory.WholePeople:
                            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[index].DataKey + "_" + VirtualCurrencyType.MotoUnlockedPur.ToString() + "_" + VirtualCurrencyType.WholePeople, 1, GameConfig.Motos[index].Price);
                            break;
                        case RaceCategory.ElitePK:
                            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[index].DataKey + "_" + VirtualCurrencyType.MotoUnlockedPur.ToString() + "_" + VirtualCurrencyType.ElitePK, 1, GameConfig.Motos[index].Price);
                            break;

                    }


                }
            }
            else
            {
                UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
            }
            if (GameConfig.Motos[index].Unlocked)
            {
                GameConfig.Motos.CurrentIndex = index;
            }
        }
    }
    private void Decline(GameObject btn)
    {
        GameChampionship.showWindows("Win3CompetitionSelect",true);
    }

 
    void Update()
    {
        // Checked every frame, so an unlock from any path, including the payment callback, moves
        // the player on once more than one bike is unlocked.
        if (GameConfig.Motos.UnLockCount > 1)
        {
            GameChampionship.showWindows("Win5GameCome", true);
        }
    }
}
