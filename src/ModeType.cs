/*
 * The kinds of race mode, named as the Type of a mode in the static config and the
 * localization keys "ModeInfo" + name.
 */
public enum ModeType
{
    Distance,
    OverCar,
    Score,
    PerfectOverCar,
    Gold,
    Boss,
    Unknown
}
