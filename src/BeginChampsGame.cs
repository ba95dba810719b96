/*
 * Championship start screen that shows a spinner, asks NetService whether the network is
 * reachable, and reacts in Update once the callback sets netStatus. On failure it shows a tip and
 * a retry button. On success it waits until a random deadline, then loads whole-people rankings.
 */
using UnityEngine;

public class BeginChampsGame : MonoBehaviour {

	GameObject lbHint;
	GameObject imgQuan;
	GameObject btnAgain;
	
	private int netStatus = 0;  //网络状态 1：成功已连接网络，-1：网络失败已连接网络 ，0：初始状态
	float timeFinish = 0 ;

	void Awake()
	{
		lbHint = transform.FindChild("JudgmentDesc").gameObject;
		imgQuan = transform.FindChild("Sprite").gameObject;
		btnAgain =  transform.FindChild("BtnAgain").gameObject;
		UIEventListener.Get(btnAgain).onClick = AgainNet;
	} 
	
	void OnEnable()
	{
	    btnAgain.SetActive(false);
		lbHint.transform.localPosition = new Vector3(-10,-100); 
		imgQuan.transform.localPosition = new Vector3(-30,0);
		transform.FindChild("Sprite").gameObject.SetActive(true);
		// Random.Range with ints excludes 50, so the wait is 15 to 49 tenths, which is 1.5 to 4.9
		// seconds after enabling.
		timeFinish = Time.time + Random.Range(15, 50) * 0.1f;          // * 0.1f 即1秒
		NetService.IsNetReachable(callback);
		transform.FindChild("JudgmentDesc").GetComponent<UILabel>().text = "数据获取中...";
	}
		
	void AgainNet(GameObject btn)
	{
		// timeFinish is not reset here, so a success after a late retry goes ahead on the next
		// frame.
		NetService.IsNetReachable(callback);
		btnAgain.SetActive(false);
		lbHint.transform.localPosition = new Vector3(-10,-100); 
		imgQuan.transform.localPosition = new Vector3(-30,0);
	}
	
 	// 回调
	void callback( bool isOk )
	{
		if (isOk)		
			netStatus = 1;		
		else
			netStatus = -1;
	}

    void Update()
	{
		if (netStatus != 0)
		{
			if (netStatus == -1)
			{
				// Resetting to 0 makes the failure UI set up once, until the next callback
				// arrives.
				netStatus = 0;
				Page3ShowPage.ShowTip(Localization.Get("ExchangeNetwork")); 
				transform.FindChild("Sprite").gameObject.SetActive(false);
			    transform.FindChild("JudgmentDesc").GetComponent<UILabel>().text = "网络连接失败！";
				btnAgain.SetActive(true);
				lbHint.transform.localPosition = new Vector3(-10,-70); 
				imgQuan.transform.localPosition = new Vector3(-30,30);
			}
			else
			if (Time.time > timeFinish)
			{		
					netStatus = 0;
                    if (Config.competitionType == RaceCategory.WholePeople)                     //2014.6.23
					{
                         RankingControl.GetPeopleRaceRanking(Config.comeType);
					 	 GameChampionship.showWindows("TimeWaitRank", true);
					 }
			}
		}
	}

}
