/*
 * Fills a results panel with the player's score, the gold earned and the opponent's name each time
 * it is enabled, banking the gold and ranking score, and offers a retry button.
 */
using UnityEngine;

public class ChampionGameFailed : MonoBehaviour {
	//信息显示框中的奖励金币和勇往直前的积分数量
	private UILabel lbGold;
	private UILabel lbScore;
	private UILabel lbSelfScore;
	private UILabel lbOtherName;
	private GameObject btnAgain;
	private int gold = 0;//挑战赛奖励的金币数量
	// Use this for initialization   
	void Awake () {
		lbGold = this.transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
		lbScore = this.transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();
		lbSelfScore = this.transform.FindChild("Self/LbScore").GetComponent<UILabel>();
		lbOtherName = this.transform.FindChild("Other/LbName").GetComponent<UILabel>();
		btnAgain = this.transform.FindChild("BtnAgain").gameObject;
		
		UIEventListener.Get(btnAgain).onClick = btnAgainGame;
	}
	void btnAgainGame(GameObject btn) {
		// Deactivates the object two levels up, then sets the retry flag before switching to
		// Page3ShowPage.
		this.transform.parent.parent.gameObject.SetActive(false);
		Page3ShowPage.isComptionAgain = true;
		UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
	}
	
	void OnEnable() {
		// Runs on every enable, so Config.GoldByPlaying is added to the gold total each time the
		// panel is shown. This run's score, truncated to int, is added to the saved
		// TotalRankingScore, and the store is flushed before the labels are filled.
		this.gold = Config.GoldByPlaying;
		//将奖励的金币加入到总数中
		GameConfig.Products.GoldCount += this.gold;
		int totalRankingScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0) 
			+ (int)RankingControl.Myself.Score;
		
		PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalRankingScore);
		
		//保存状态
		PlayerGameStatusSys.Flush();
		
		//将得分显示出来
		this.lbScore.text = ((int)RankingControl.Myself.Score).ToString();
		//将奖励金币也显示出来
		this.lbGold.text = this.gold.ToString();
		this.lbSelfScore.text = ((int)RankingControl.Myself.Score).ToString();		
		this.lbOtherName.text = RankingControl.PKPlayer.Name;
	}	
	void Update () {		
	}
}
