/*
 * Fills a results panel with both players' scores and the gold earned each time it is enabled. It
 * banks the gold and ranking score, pays a bonus chosen by Config.comeType, and flushes everything
 * once at the end. Its retry button works like the one in ChampionGameFailed.
 */
using UnityEngine;

public class ChampionGameSuccess : MonoBehaviour {
	//信息显示框中的奖励金币、奖励和勇往直前的积分数量
	private UILabel lbGold;
	private UILabel lbScore;
	private UILabel lbAward;
	private UILabel lbSelfScore;
	private UILabel lbOtherName;
	private UILabel lbOtherScore;
	private UISprite spriteAward;
	private GameObject btnAgain;
	private int gold = 0;//当前挑战赛奖励的金币数量
	// Use this for initialization   
	void Awake () {
		lbAward = this.transform.FindChild("LbInfoShow/LbAward").GetComponent<UILabel>();
		lbGold = this.transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
		lbScore = this.transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();
		lbSelfScore = this.transform.FindChild("Self/LbScore").GetComponent<UILabel>();
		lbOtherName = this.transform.FindChild("Other/LbName").GetComponent<UILabel>();
		lbOtherScore = this.transform.FindChild("Other/LbScore").GetComponent<UILabel>();
		btnAgain = this.transform.FindChild("BtnAgain").gameObject;
		
		UIEventListener.Get(btnAgain).onClick = btnAgainGame;
		
		this.spriteAward = this.transform.FindChild("BgShow/Award").GetComponent<UISprite>();
	}
	void btnAgainGame(GameObject btn) {
		this.transform.parent.parent.gameObject.SetActive(false);
		Page3ShowPage.isComptionAgain = true;
		UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
	}
	
	void OnEnable() {
		// Run gold is added first, so with the gold bonus the total grows by GoldByPlaying +
		// 15000; for example, 320 earned gives 15320.
		this.gold = Config.GoldByPlaying;
		//将奖励的金币加入到总数中
		GameConfig.Products.GoldCount += this.gold;
		//将得分显示出来
		this.lbScore.text = ((int)RankingControl.Myself.Score).ToString();
		//将奖励金币也显示出来
		this.lbGold.text = this.gold.ToString();

		// With GameComeType.Gold the bonus is 15000 gold, and with GameComeType.Emerald it is 30
		// emeralds. Any other value adds nothing and leaves lbAward and the icon unchanged. Each
		// payout is also reported as an ElitePKReward.
		if (Config.comeType == GameComeType.Gold) { // 15000 Gold
			this.lbAward.text = "15000";
			this.spriteAward.spriteName = "common_icon_gold";
			GameConfig.Products.GoldCount += 15000;
			TalkingDataControl.TDReward(15000,RewardType.ElitePKReward,PropType.Gold);
		}
		
		if (Config.comeType == GameComeType.Emerald) { // 30 Diamonds
			this.lbAward.text = "30";
			this.spriteAward.spriteName = "common_icon_gem";
			GameConfig.Products.EmeraldCount += 30;				
			TalkingDataControl.TDReward(30,RewardType.ElitePKReward,PropType.Emerald);
		}
		
		int totalRankingScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0) 
			+ (int)RankingControl.Myself.Score;
		// The saved total is the stored total plus this run's score truncated to int; for example,
		// 1200 + 345.8 gives 1545. The flush at the end writes it together with the gold changes.
		PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalRankingScore);

		this.lbSelfScore.text = ((int)RankingControl.Myself.Score).ToString();		
		this.lbOtherScore.text = ((int)RankingControl.PKPlayer.Score).ToString();
		this.lbOtherName.text = RankingControl.PKPlayer.Name;
		
		//保存状态
		PlayerGameStatusSys.Flush();
		
	}

	void Update () {		
	}
}
