/*
 * Reports a finished purchase to the analytics: a charge request for the product and its
 * success, through TalkingDataControl.TDPurchase.
 */
public static class PurchaseRewardControl
{
    public static void RewardAnalytics(ProductAttribute product)
    {
        TalkingDataControl.TDPurchase purchase = TalkingDataControl.TDPurchase.init();
        purchase.Request(product.Name, product.Price.ToString(), 1);
        purchase.Success();
    }
}
