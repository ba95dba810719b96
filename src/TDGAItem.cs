using UnityEngine;
using System;

public class TDGAItem
{
    private static string JAVA_CLASS = "com.tendcloud.tenddata.TDGAItem";

    /**
     * 使用一定数量的道具.
     *
     * @param item 道具.
     * @param itemNumber 使用的数量.
     */
    public static void OnUse(String item, int itemNumber)
    {
    }

    /**
     * 使用虚拟币购买一定数量的道具.
     *
     * @param item 道具.
     * @param itemNumber 购买的数量.
     * @param priceInVirtualCurrency 相应虚拟币总额.
     */
    public static void OnPurchase(String item, int itemNumber, double priceInVirtualCurrency)
    {
    }
}
