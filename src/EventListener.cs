/*
 * Tracks at most one pending purchase at a time through static state shared by every instance.
 * AddEvent records the product type and callbacks and sets the pending flag; the private
 * Purchase*Event handlers, which receive a string message, clear that flag and invoke the matching
 * callback. Update works as a timeout: while a purchase is pending it sets a deadline ten seconds
 * ahead, and once that passes it clears the flag so AddEvent accepts a new purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventListener : MonoBehaviour
{
    public delegate void Callback(ProductType pt);

    private static EventListener.Callback callbackCancel = null;

    private static EventListener.Callback callbackFailed = null;

    private static Dictionary<string, EventListener.Callback> callbackSuccess = new Dictionary<string, EventListener.Callback>();

    /// <summary>
    /// Values below 0.1 mean no deadline has been set yet; the handlers and the timeout reset it to
    /// 0.
    /// </summary>
    private static float eventBlockTime = 0f;

    private static bool isEventExist = false;

    private static ProductType lastProductType;

    /// <summary>
    /// Returns false and stores nothing while a purchase is pending. Success callbacks are kept per
    /// payCode and are never removed, while the failed and cancel callbacks are single slots that
    /// each call overwrites.
    /// </summary>
    public static bool AddEvent(ProductType pt, string payCode, EventListener.Callback success, EventListener.Callback failed, EventListener.Callback cancel)
    {
        if (EventListener.isEventExist)
        {
            return false;
        }
        EventListener.isEventExist = true;
        EventListener.lastProductType = pt;
        EventListener.callbackSuccess[payCode] = success;
        EventListener.callbackFailed = failed;
        EventListener.callbackCancel = cancel;
        return true;
    }

    private void PurchaseCancelEvent(string info)
    {
        EventListener.isEventExist = false;
        EventListener.eventBlockTime = 0f;
        if (!string.IsNullOrEmpty(info))
        {
            Debug.Log("========>>>Purchase Canceled: " + info);
        }
        if (EventListener.callbackCancel != null)
        {
            EventListener.callbackCancel(EventListener.lastProductType);
        }
    }

    private void PurchaseFailedEvent(string info)
    {
        EventListener.isEventExist = false;
        EventListener.eventBlockTime = 0f;
        if (!string.IsNullOrEmpty(info))
        {
            Debug.LogError("========>>>Purchase Failed: " + info);
        }
        if (EventListener.callbackFailed != null)
        {
            EventListener.callbackFailed(EventListener.lastProductType);
        }
    }

    private void PurchaseSuccessEvent(string info)
    {
        EventListener.isEventExist = false;
        EventListener.eventBlockTime = 0f;
        if (!string.IsNullOrEmpty(info))
        {
            // The second '|'-separated field is the product key used for both the product lookup
            // and the success callback. For example, "abc|gold" gives "gold".
            string[] array = info.Split(new char[]
            {
                '|'
            });
            string text = array[0];
            string text2 = array[1];
            ProductAttribute productAttribute = GameConfig.Products[text2];
            if (productAttribute == null)
            {
                Debug.LogError("Unknown Product: " + text2);
            }
            else
            {
                // The product's Success runs before the caller's callback and the reward
                // analytics.
                productAttribute.Success();
                if (EventListener.callbackSuccess.ContainsKey(text2) && EventListener.callbackSuccess[text2] != null)
                {
                    EventListener.callbackSuccess[text2](productAttribute.Type);
                }
                PurchaseRewardControl.RewardAnalytics(productAttribute);
            }
        }
    }

    private void Update()
    {
        if (EventListener.isEventExist)
        {
            // Example: at Time.time 5 the deadline becomes 15, and after that time the pending
            // flag is dropped even if no result handler has run.
            if (EventListener.eventBlockTime < 0.1f)
            {
                EventListener.eventBlockTime = Time.time + 10f;
            }
            else if (Time.time > EventListener.eventBlockTime)
            {
                EventListener.isEventExist = false;
                EventListener.eventBlockTime = 0f;
            }
        }
    }
}
