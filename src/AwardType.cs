/*
 * The offers of the award (gift pack) page. First is the first-purchase offer, the same one as None.
 */
public enum AwardType
{
    None = 0,
    Good = 1,
    Better = 2,
    Best = 3,
    Super = 4,
    AcceptedSuccess,
    First = None
}
