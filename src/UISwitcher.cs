/*
 * Sits on the parent of all pages and shows one page at a time. SwitchPage hides the page shown
 * and shows the child named after the page; with record the page left is kept in a history, and
 * the title menu's back button (child TitleMenuButton/Back) returns one step further each time
 * and marks the guide's TitleMenuBack step done. A page shown again cuts the history back to
 * before it. The one-time newbie pack, the race and its result pages are never kept, so back
 * never returns into a finished race, and back does nothing while they show.
 * GameOverDelay shows the race's result page after a delay: Page7GameOver for a normal race,
 * ChampionshipGameOver for the others. The first page shown is Page1HomePage. Update hands each
 * press of Escape to the hooked pages (UIPageBase).
 */
using System.Collections.Generic;
using UnityEngine;

public class UISwitcher : MonoBehaviour
{
    GameObject currentPage;
    UIPageName currentName;
    readonly List<UIPageName> history = new List<UIPageName>();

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
            if (record && currentName != UIPageName.Page2NewbiePacks && !IsRacePage(currentName))
                history.Add(currentName);
            currentPage.SetActive(false);
        }
        int visited = history.IndexOf(page);
        if (visited >= 0)
            history.RemoveRange(visited, history.Count - visited);
        currentName = page;
        currentPage = transform.FindChild(page.ToString()).gameObject;
        currentPage.SetActive(true);
    }

    static bool IsRacePage(UIPageName page)
    {
        return page == UIPageName.Page17MainPage || page == UIPageName.Page7GameOver || page == UIPageName.ChampionshipGameOver;
    }

    void onClickBack(GameObject btn)
    {
        if (IsRacePage(currentName))
            return;
        FingerConduct finger = transform.FindChild("FingerConduct").GetComponent<FingerConduct>();
        if (finger.CheckConductIsShow((int)FingerConductType.TitleMenuBack))
            finger.CloseConduct((int)FingerConductType.TitleMenuBack);
        if (history.Count > 0)
            Show(history[history.Count - 1], false);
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
