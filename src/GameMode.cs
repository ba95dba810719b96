/*
 * The state of the running game.
 */
public enum GameMode
{
    None,
    MainPlayMode,
    PauseMode,
    GameOverMode
}
