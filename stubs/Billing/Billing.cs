// Stand-in for the operator billing SDK that ProductAttribute.Pay hands a pay code to. It charges
// nothing: the next frame it answers the object "EventListener" with PurchaseFailedEvent. Only
// test code sets Paid; then it answers PurchaseSuccessEvent with "order|payCode" instead.
using System.Collections;
using UnityEngine;

public class Billing : MonoBehaviour
{
    public static bool Paid = false;
    private static int orderCount;

    public static void Pay(string payCode)
    {
        Billing billing = new GameObject("Billing").AddComponent<Billing>();
        billing.StartCoroutine(billing.answer(payCode));
    }

    private IEnumerator answer(string payCode)
    {
        yield return null;
        GameObject listener = GameObject.Find("EventListener");
        if (Paid)
        {
            orderCount++;
            listener.SendMessage("PurchaseSuccessEvent", "order" + orderCount + "|" + payCode);
        }
        else
        {
            listener.SendMessage("PurchaseFailedEvent", payCode + " not paid (billing stand-in)");
        }
        Destroy(gameObject);
    }
}
