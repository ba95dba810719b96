/*
 * The steps of the finger guide for new players; the numbers are the steps the pages pass as ints.
 */
public enum FingerConductType
{
    Page12Receive = 0,
    TitleMenuBack = 1,
    Page10Buy = 3,
    Page10Continue = 4,
    Page4Scene = 5,
    Page5Mode = 6,
    Page6Begin = 7,
    PlayGame = 8,
    Invincible = 9,
    Missile = 10,
    Nitrogen = 11,
    Page11Refit = 13
}
