// Stand-in for the ad SDK's ad positions that src names.
public enum AD_POS
{
    play8,
    play9,
    GameOver,
    GAMEOVER,
    PP_ACHIVEMENT_CLOSE
}
