/*
 * The products of the store, named as the buy buttons and ProductConfig's Type.
 */
public enum ProductType
{
    EMERALD = 0,
    GiftBeginner,
    GiftMiddle,
    GiftSilver,
    GiftSuper,
    Product5,
    Product6,
    Product7,
    SuitInvincible,
    SuitMissile,
    SuitNitrogen,
    SuitSpecial
}
