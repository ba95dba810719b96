/*
 * The kind of race: a normal scene race, the whole-people contest, the elite PK race or endless play.
 */
public enum RaceCategory
{
    Normal = 0,
    WholePeople,
    ElitePK,
    Endless
}
