/*
 * Credits a finished run when this result panel becomes visible, then lets the player restart.
 * OnEnable adds Config.GoldByPlaying to the product gold count and the run score to the saved
 * ranking total, then flushes storage. The again button hides the panel two levels up, switches
 * the background sound and restarts play.
 */
using UnityEngine;

public class GameOverAccount : MonoBehaviour
{
    private GameObject btnAgain;
    private int gold;
    private UILabel lbGold;
    private UILabel lbScore;

    private void Awake()
    {
        lbGold = transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
        lbScore = transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = btnAgainGame;
    }

    void btnAgainGame(GameObject btn)
    {
        transform.parent.parent.gameObject.SetActive(false);
        ComponentFactory.Get<SoundManager>().PlayBGSound(false);
        GameControl.PlayGame();
    }

    void OnEnable()
    {
        gold = Config.GoldByPlaying;
        GameConfig.Products.GoldCount += gold;
        // The float score is truncated before it is added, so a run of 123.9 adds 123. The label
        // below shows the same truncated value.
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0) + (int)Config.currentPlayScore;
        PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalScore);
        PlayerGameStatusSys.Flush();

        lbScore.text = ((int)Config.currentPlayScore).ToString();
        lbGold.text = gold.ToString();
    }

    void Update()
    {
            
    }
}
