// Stand-in for the ad SDK's Facade: each call is logged and does nothing else.
using UnityEngine;

public class Facade
{
    static Facade mInstance = new Facade();

    public static Facade Instance
    {
        get { return mInstance; }
    }

    public void Init()
    {
        Debug.Log("Facade.Init");
    }

    public void ShowBanner(AD_POS pos)
    {
        Debug.Log("Facade.ShowBanner " + pos);
    }

    public void CloseBanner()
    {
        Debug.Log("Facade.CloseBanner");
    }

    public void ShowInterstitial(AD_POS pos)
    {
        Debug.Log("Facade.ShowInterstitial " + pos);
    }

    public void ShowFreeCoin()
    {
        Debug.Log("Facade.ShowFreeCoin");
    }
}
