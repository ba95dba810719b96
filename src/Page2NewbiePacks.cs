/*
 * Shows the newbie gift page. Start fills preview labels from Config.newbiePackage, and accepting
 * disables the button, writes each amount to game status and reports it with TDReward. It then
 * saves IsNewbiePacks as "YES" so the home page skips this page later, flushes, and shows a
 * message. Update switches to the show page two seconds after acceptance.
 */
using System.Collections;
using UnityEngine;

public class Page2NewbiePacks : MonoBehaviour {
	private float acceptTime;
	private GameObject anim;
	private GameObject btnAccept;
	private bool accepted;
	private GameObject lblObj;
	private GameObject msg;
	private float nowTimes;

	private void Awake() {
		anim = transform.FindChild("NewbiePacks").gameObject;
		lblObj = transform.FindChild("NewbiePacks/Animation/Sprite3").gameObject;
		msg = transform.FindChild("NewbiePacks/MsgInfo").gameObject;
		btnAccept = transform.FindChild("NewbiePacks/Accepted").gameObject;
		UIEventListener.Get(btnAccept).onClick = UIActive;
	}

	private void Start() {
		// Indexes 0 to 3 mean gold, missile, invincible and nitrogen here and in UIActive, so a
		// reordered newbiePackage must change both.
		lblObj.transform.FindChild("Gold/goldCount").GetComponent<UILabel>().text = Config.newbiePackage[0].ToString();
		lblObj.transform.FindChild("Missile/missileCount").GetComponent<UILabel>().text = Config.newbiePackage[1].ToString();
		lblObj.transform.FindChild("Invincible/invincibleCount").GetComponent<UILabel>().text = Config.newbiePackage[2].ToString();
		lblObj.transform.FindChild("Nitrogen/nitrogenCount").GetComponent<UILabel>().text = Config.newbiePackage[3].ToString();
	}

	private void UIActive(GameObject button) {
		// The button is disabled first so a second click cannot grant the package again during the
		// two-second wait.
		btnAccept.GetComponent<UIButton>().isEnabled = false;
		// The counts are assigned, not added, so earlier values are replaced; only GoldByPresent
		// is accumulated.
		GameConfig.Products.GoldCount = Config.newbiePackage[0];
		TalkingDataControl.TDReward(Config.newbiePackage[0], RewardType.BeginnerReward, PropType.Gold);
		PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), Config.newbiePackage[0] + PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()));
		PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), Config.newbiePackage[1]);
		TalkingDataControl.TDReward(Config.newbiePackage[1], RewardType.BeginnerReward, PropType.Missile);
		PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), Config.newbiePackage[2]);
		TalkingDataControl.TDReward(Config.newbiePackage[2], RewardType.BeginnerReward, PropType.Invincible);
		PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), Config.newbiePackage[3]);
		TalkingDataControl.TDReward(Config.newbiePackage[3], RewardType.BeginnerReward, PropType.Nitrogen);
		// Page1HomePage compares against this exact string.
		PlayerGameStatusSys.SetString(GameDataKey.IsNewbiePacks.ToString(), "YES");
		msg.transform.FindChild("Gold/goldCount").GetComponent<UILabel>().text = Config.newbiePackage[0].ToString();
		msg.transform.FindChild("Missile/missileCount").GetComponent<UILabel>().text = Config.newbiePackage[1].ToString();
		msg.transform.FindChild("Invincible/invincibleCount").GetComponent<UILabel>().text = Config.newbiePackage[2].ToString();
		msg.transform.FindChild("Nitrogen/nitrogenCount").GetComponent<UILabel>().text = Config.newbiePackage[3].ToString();
		// Flush runs after every write so the rewards and the "YES" flag are saved together.
		PlayerGameStatusSys.Flush();
		accepted = true;
		acceptTime = Time.time;
		msg.SetActive(true);
	}

	private void Update() {
		// Checked each frame against the time stamp; accepted is cleared so the page switch fires
		// only once.
		if (accepted && Time.time - acceptTime >= 2f) {
			accepted = false;
			nowTimes = 2f;
			UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
		}
	}

	private IEnumerator WaitingSecond() {
		yield return new WaitForSeconds(2f);
		UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
	}
}
