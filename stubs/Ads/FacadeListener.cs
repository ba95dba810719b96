// Stand-in for the ad SDK's FacadeListener: the free-gold event; no ad is shown, so it is never
// raised.
using System;

public class FacadeListener
{
    public static event Action<int> GetFreeGoldSuccessEvent;
}
