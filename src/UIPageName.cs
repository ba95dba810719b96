/*
 * The pages UISwitcher switches between, named as the page objects.
 */
public enum UIPageName
{
    Page1HomePage,
    Page2NewbiePacks,
    Page3ShowPage,
    Page4SelectScenes,
    Page5ModePage,
    Page6BeginGame,
    Page7GameOver,
    Page10BuyMoto,
    Page11RefitPage,
    Page12LoginAwards,
    Page13Achievement,
    Page17MainPage,
    Page18StorePage,
    ChampionshipGameOver
}
