/*
 * The props a race uses (the first four index the main page's prop arrays) and the two currencies.
 */
public enum PropType
{
    Invincible = 0,
    Missile = 1,
    Nitrogen = 2,
    Lodestone = 3,
    None,
    Gold,
    Emerald
}
