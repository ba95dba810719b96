/*
 * The menu after the title. Its buttons (children) lead on: ButtonPlay to Page10BuyMoto,
 * ButtonLoginAwards to Page12LoginAwards, ButtonStore to Page18StorePage and ButtonAchievement to
 * Page13Achievement (pages UISwitcher switches), the achievements' claimable count shown beside it
 * in its child Prompt (UILabel child Label), as the login-award tab shows its count;
 * ButtonChampionship, ButtonRanking and ButtonTel open the windows GameChampionship,
 * PageRankingView and TelNumberPage, children that close themselves (and hide with this page when
 * a race starts). ShowTip puts a text in the child PageWindowsHint (its UILabel child Label), the
 * hint window that closes itself. isComptionAgain, set when a championship result asks to go
 * again, reopens the championship window each time the page shows (GameSelectCome clears it).
 */
using UnityEngine;

public class Page3ShowPage : MonoBehaviour
{
    public static bool isComptionAgain;
    static GameObject windowsHint;
    static UILabel lbTip;
    GameObject championship;
    GameObject rankingView;
    GameObject telNumber;

    void Awake()
    {
        windowsHint = transform.FindChild("PageWindowsHint").gameObject;
        lbTip = transform.FindChild("PageWindowsHint/Label").GetComponent<UILabel>();
        championship = transform.FindChild("GameChampionship").gameObject;
        rankingView = transform.FindChild("PageRankingView").gameObject;
        telNumber = transform.FindChild("TelNumberPage").gameObject;
        UIEventListener.Get(transform.FindChild("ButtonPlay").gameObject).onClick = onClickButtonPlay;
        UIEventListener.Get(transform.FindChild("ButtonLoginAwards").gameObject).onClick = onClickButtonLoginAwards;
        UIEventListener.Get(transform.FindChild("ButtonStore").gameObject).onClick = onClickButtonStore;
        UIEventListener.Get(transform.FindChild("ButtonAchievement").gameObject).onClick = onClickButtonAchievement;
        UIEventListener.Get(transform.FindChild("ButtonChampionship").gameObject).onClick = onClickButtonChampionship;
        UIEventListener.Get(transform.FindChild("ButtonRanking").gameObject).onClick = onClickButtonRanking;
        UIEventListener.Get(transform.FindChild("ButtonTel").gameObject).onClick = onClickButtonTel;
    }

    void OnEnable()
    {
        if (isComptionAgain)
            championship.SetActive(true);
        int rewardCount = RewardNumPrompt.getAchievementRewardNum();
        transform.FindChild("ButtonAchievement/Prompt").gameObject.SetActive(rewardCount != 0);
        transform.FindChild("ButtonAchievement/Prompt/Label").GetComponent<UILabel>().text = rewardCount.ToString();
    }

    public static void ShowTip(string tip)
    {
        lbTip.text = tip;
        windowsHint.SetActive(true);
    }

    void onClickButtonPlay(GameObject btn)
    {
        UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
    }

    void onClickButtonLoginAwards(GameObject btn)
    {
        UISwitcher.SwitchPage(UIPageName.Page12LoginAwards);
    }

    void onClickButtonStore(GameObject btn)
    {
        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
    }

    void onClickButtonAchievement(GameObject btn)
    {
        UISwitcher.SwitchPage(UIPageName.Page13Achievement);
    }

    void onClickButtonChampionship(GameObject btn)
    {
        championship.SetActive(true);
    }

    void onClickButtonRanking(GameObject btn)
    {
        rankingView.SetActive(true);
    }

    void onClickButtonTel(GameObject btn)
    {
        telNumber.SetActive(true);
    }
}
