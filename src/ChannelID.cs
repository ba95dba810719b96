/*
 * The store channel the game is published on.
 */
public enum ChannelID
{
    Unknown = 0,
    XIAOMI,
    M360,
    MM,
    CT
}
