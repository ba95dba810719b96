/*
 * The store's products, one ProductAttribute for each ProductType, filled by GameConfig from
 * ProductConfig. Found by type or by pay code (null when no product has it). GoldCount and
 * EmeraldCount are the player's saved wallet. GetProduct offers the cheapest product whose gold
 * and emeralds cover what the wallet lacks for a price, or null when none does.
 */
using System;
using System.Globalization;

public class ProductCollection
{
    private ProductAttribute[] attrArray;
    private static ProductCollection instance;

    private ProductCollection()
    {
        var types = (ProductType[])Enum.GetValues(typeof(ProductType));
        attrArray = new ProductAttribute[types.Length];
        for (var i = 0; i < types.Length; i++)
        {
            attrArray[i] = new ProductAttribute(types[i]);
        }
    }

    public static ProductCollection Create()
    {
        if (instance == null)
        {
            instance = new ProductCollection();
        }
        return instance;
    }

    public ProductAttribute this[ProductType type]
    {
        get { return attrArray[(int)type]; }
    }

    public ProductAttribute this[string payCode]
    {
        get
        {
            for (int i = 0; i < attrArray.Length; i++)
            {
                if (attrArray[i].PayCode == payCode)
                {
                    return attrArray[i];
                }
            }
            return null;
        }
    }

    public int GoldCount
    {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()); }
        set
        {
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), value);
            PlayerGameStatusSys.Flush();
        }
    }

    public int EmeraldCount
    {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()); }
        set
        {
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), value);
            PlayerGameStatusSys.Flush();
        }
    }

    public ProductAttribute GetProduct(int gold, int emerald = 0)
    {
        int goldLack = gold - GoldCount;
        int emeraldLack = emerald - EmeraldCount;
        ProductAttribute product = null;
        for (int i = 0; i < attrArray.Length; i++)
        {
            if (attrArray[i].GoldCount >= goldLack && attrArray[i].EmeraldCount >= emeraldLack
                && (product == null || float.Parse(attrArray[i].Price, CultureInfo.InvariantCulture) < float.Parse(product.Price, CultureInfo.InvariantCulture)))
            {
                product = attrArray[i];
            }
        }
        return product;
    }
}
