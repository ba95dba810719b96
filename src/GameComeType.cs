/*
 * The currency a contest is entered with; also the index of its ranking list.
 */
public enum GameComeType
{
    Gold = 0,
    Emerald = 1
}
