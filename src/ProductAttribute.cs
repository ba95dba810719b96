/*
 * One store product: its type, name, pay code, prices (text, as shown) and contents. Pay hands
 * the pay code to the billing service with the page's callbacks; EventListener calls Success
 * when it is paid, which grants the contents and records the purchase for the achievements.
 * Apply grants the contents once more (the first purchase doubles them).
 */
using System;
using System.Globalization;

public class ProductAttribute
{
    public ProductType Type;
    public string Name;
    public string PayCode;
    public string PrePrice;
    public string Price;
    public int GoldCount;
    public int EmeraldCount;
    public int InvincibleCount;
    public int NitrogenCount;
    public int MissileCount;

    public ProductAttribute(ProductType type)
    {
        Type = type;
    }

    public void Pay(EventListener.Callback success, EventListener.Callback failed, EventListener.Callback cancel)
    {
        if (EventListener.AddEvent(Type, PayCode, success, failed, cancel))
        {
            Billing.Pay(PayCode);
        }
    }

    public void Success()
    {
        Apply();
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        PlayerGameStatusSys.SetString(GameDataKey.NearestPurProductTime.ToString(), now);
        if (GoldCount > 0)
        {
            PlayerGameStatusSys.SetString(GameDataKey.NearestPurGoldTime.ToString(), now);
            PlayerGameStatusSys.SetInt(GameDataKey.NearestPurGoldCount.ToString(), GoldCount);
            add(GameDataKey.GoldByPurchase, GoldCount);
        }
        if (EmeraldCount > 0)
        {
            PlayerGameStatusSys.SetString(GameDataKey.NearestPurEmeraldTime.ToString(), now);
            PlayerGameStatusSys.SetInt(GameDataKey.NearestPurEmeraldCount.ToString(), EmeraldCount);
            add(GameDataKey.EmeraldByPurchase, EmeraldCount);
        }
        PlayerGameStatusSys.SetFloat(GameDataKey.PurchaseTotalPrice.ToString(),
            PlayerGameStatusSys.GetFloat(GameDataKey.PurchaseTotalPrice.ToString()) + float.Parse(Price, CultureInfo.InvariantCulture));
        PlayerGameStatusSys.Flush();
    }

    public void Apply()
    {
        add(GameDataKey.Gold, GoldCount);
        add(GameDataKey.Emerald, EmeraldCount);
        add(GameDataKey.Invincible, InvincibleCount);
        add(GameDataKey.Nitrogen, NitrogenCount);
        add(GameDataKey.Missile, MissileCount);
        PlayerGameStatusSys.Flush();
    }

    private static void add(GameDataKey key, int count)
    {
        PlayerGameStatusSys.SetInt(key.ToString(), PlayerGameStatusSys.GetInt(key.ToString()) + count);
    }
}
