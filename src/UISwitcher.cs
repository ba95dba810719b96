/*
 * Sits on the parent of all pages and shows one page at a time. SwitchPage hides the page shown
 * and shows the child named after the page; with record the page left is kept, and the title
 * menu's back button (child TitleMenuButton/Back) returns to it once and marks the guide's
 * TitleMenuBack step done. The one-time newbie pack, the race and its result pages are never
 * kept, so back never returns into a finished race.
 * GameOverDelay shows the race's result page after a delay: Page7GameOver for a normal race,
 * ChampionshipGameOver for the others. The first page shown is Page1HomePage. Update hands each
 * press of Escape to the hooked pages (UIPageBase).
 */
using UnityEngine;

public class UISwitcher : MonoBehaviour
{
    GameObject currentPage;
    UIPageName currentName;
    UIPageName? backPage;

    void Awake()
    {
        ComponentFactory.Register(this);
        UIEventListener.Get(transform.FindChild("TitleMenuButton/Back").gameObject).onClick = onClickBack;
    }

    void Start()
    {
        SwitchPage(UIPageName.Page1HomePage, false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            UIPageBase.OnBackKey();
    }

    public static void SwitchPage(UIPageName page, bool record = true)
    {
        ComponentFactory.Get<UISwitcher>().Show(page, record);
    }

    void Show(UIPageName page, bool record)
    {
        if (currentPage != null)
        {
            if (record && currentName != UIPageName.Page2NewbiePacks && currentName != UIPageName.Page17MainPage
                && currentName != UIPageName.Page7GameOver && currentName != UIPageName.ChampionshipGameOver)
                backPage = currentName;
            currentPage.SetActive(false);
        }
        currentName = page;
        currentPage = transform.FindChild(page.ToString()).gameObject;
        currentPage.SetActive(true);
    }

    void onClickBack(GameObject btn)
    {
        FingerConduct finger = transform.FindChild("FingerConduct").GetComponent<FingerConduct>();
        if (finger.CheckConductIsShow((int)FingerConductType.TitleMenuBack))
            finger.CloseConduct((int)FingerConductType.TitleMenuBack);
        if (backPage != null)
        {
            UIPageName page = backPage.Value;
            backPage = null;
            Show(page, false);
        }
    }

    public void GameOverDelay(float s)
    {
        Invoke("ShowGameOver", s);
    }

    void ShowGameOver()
    {
        if (Config.competitionType == RaceCategory.Normal)
            Show(UIPageName.Page7GameOver, false);
        else
            Show(UIPageName.ChampionshipGameOver, false);
    }
}
