/*
 * Shows a ranking-improvement popup after a run. The static SetScoreRanking must run first: when a
 * network is reachable it has a 70% chance to set Config.isScoreRanking and pick a base score and
 * an offset into static fields. OnEnable shows the base as the old value and base minus offset as
 * the new one, and saves that as BestScore. It reveals the close button after one second, and
 * closing clears the flag.
 */
using UnityEngine;

public class GameOverScoreRanking : MonoBehaviour
{
    private GameObject button;
    private GameObject descBg;
    private GameObject descTxt1;
    private GameObject descTxt2;
    private GameObject downLabel;
    private static int scoreOffset;
    private static int scoreRanking;
    private AnimatorStateInfo stateInfo;
    private GameObject upLabel;

    private void BtnObject(GameObject button)
    {
        Config.isScoreRanking = false;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        downLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingDown/ScoreLabel").gameObject;
        downLabel.GetComponent<UILabel>().text = scoreRanking.ToString();

        upLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingUp/ScoreLabel").gameObject;
        upLabel.GetComponent<UILabel>().text = (scoreRanking - scoreOffset).ToString();
        // Storing the lowered value makes the next SetScoreRanking start from it, so each showing
        // drops the number by a fresh offset.
        PlayerGameStatusSys.SetInt(GameDataKey.BestScore.ToString(), scoreRanking - scoreOffset);

        button = transform.FindChild("ScoreRankingBg/RankingButton").gameObject;
        UIEventListener.Get(button).onClick = BtnObject;
        button.SetActive(false);
        // The button stays hidden until WaitingTime runs one second later.
        Invoke("WaitingTime", 1f);
    }

    public static void SetScoreRanking()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Rolls 0 to 69 show the popup, which is 70 of 100 outcomes.
            int roll = Random.Range(0, 100);
            if (roll < 70)
            {
                Config.isScoreRanking = true;

                scoreRanking = PlayerGameStatusSys.GetInt(GameDataKey.BestScore.ToString(), 0);
                // An unset BestScore of 0 is replaced by a random start from 2450 to 2649, since
                // the int upper bound is excluded.
                if (scoreRanking == 0)
                {
                    scoreRanking = Random.Range(2450, 2650);
                }
                // Cup type 0 gives an offset of 5 to 9. Other cups give 1 to 2 at or below 100,
                // and 1 to 4 above 100.
                if (Config.currentCupType == 0)
                {
                    scoreOffset = Random.Range(5, 10);
                }
                else
                {
                    if (scoreRanking <= 100)
                    {
                        scoreOffset = Random.Range(1, 3);
                    }
                    else
                    {
                        scoreOffset = Random.Range(1, 5);
                    }
                }
            }
            else
            {
                Config.isScoreRanking = false;
            }
        }
        else
        {
            Config.isScoreRanking = false;
        }
    }

    private void Start()
    {
        transform.FindChild("ScoreRankingBg/RankingShow/RankingDown/NameLabel").GetComponent<UILabel>().text = Localization.Get("RankingList");
        transform.FindChild("ScoreRankingBg/RankingShow/RankingUp/NameLabel").GetComponent<UILabel>().text = Localization.Get("RankingList");
        transform.FindChild("ScoreRankingBg/RankingButton/Background/Label").GetComponent<UILabel>().text = Localization.Get("Finish");
    }

    private void Update()
    {
    }

    private void WaitingTime()
    {
        button.SetActive(true);
    }
}
