/*
 * Displays a 50-row leaderboard with two tabs: the global top list and a window of rows around the
 * player. On enable it shows a progress sprite and hides the list. Update then polls
 * RankingAttributeConfig.isGetXmlOver and shows the world tab once the data is ready and at least
 * 2 seconds have passed, or a timeout tip after 8 seconds without data. Rows are cloned once in
 * Awake and reused by both tabs, which rewrite every label, background and cup on each switch.
 * Scrolling moves the scroll view and offsets the panel clip to match.
 */
using UnityEngine;
using System.Collections.Generic;

//游戏界面中：当显示文件解析成功时，执行此段代码；进度条不显示，否则，显示进度条直到文件解析成功为止
public class PageRankingView : UIPageBase
{
	private UnityEngine.GameObject grid;
	private bool isTipShowed;
	private bool isWorldRankingShowed;
	private RankingAttributeConfig rankingConfig;
	private float scrollOffsetY;
	private float startTime;
	private GameObject tab1;
	private GameObject tab2;
	private UnityEngine.GameObject scrollView;
    /// <summary>
    /// Filled in reverse in Awake: items[0] is Item49, the highest clone, so index 0 is the top
    /// row.
    /// </summary>
    private UnityEngine.GameObject[] items = new UnityEngine.GameObject[listCount];

    private const int listCount = 50;
	/// <summary>
	/// With listCount 50 this is 25, the row at which the player's own rank falls in the personal
	/// window; rows are numbered relative to it.
	/// </summary>
	public static int myWorldRankingIndex = listCount/2;

	private void Awake()
	{
        UIEventListener.Get(transform.FindChild("Header/CloseButton").gameObject).onClick = OnClickCloseButton;

        tab1 = transform.FindChild("Body/Tab1").gameObject;
		UIEventListener.Get(tab1).onClick = OnClickWorldRankingButton;
		tab2 = transform.FindChild("Body/Tab2").gameObject;
		UIEventListener.Get(tab2).onClick = OnClickMyWorldRankingButton;

		// Marks tab1 (world) as the selected tab at startup.
		ButtonBgChange(tab2, tab1);

		// Item0 is the template. Clones 1..49 stack above it 41 units apart, so Item3 sits 123
		// above Item0.
		GameObject Prefab = transform.FindChild("Body/ScrollView/UIGrid/Item0").gameObject;
		for (int i = 1; i < listCount; i++) {
			GameObject mItem = (GameObject) Instantiate(Prefab);
			mItem.name = "Item" + i;
			mItem.transform.parent = Prefab.transform.parent;
			mItem.transform.localScale = Vector3.one;
			mItem.transform.localPosition = new Vector3(0, Prefab.transform.localPosition.y + i*41, 0);
		}

        for (int i = 0; i < listCount; i++)
        {
            items[i] = transform.FindChild("Body/ScrollView/UIGrid/Item" + (listCount - i - 1)).gameObject;
        }

		scrollView = transform.FindChild("Body/ScrollView").gameObject;
		// The starting y is kept so ScrollViewConfig can measure later positions from it.
		scrollOffsetY = scrollView.transform.localPosition.y;

		grid = transform.FindChild("Body/ScrollView/UIGrid").gameObject ;
	}

	/// <summary>
	/// btn1 becomes enabled with its highlight hidden. btn2 becomes the selected-looking tab:
	/// disabled, with its highlight shown.
	/// </summary>
	private void ButtonBgChange(GameObject btn1, GameObject btn2)
	{
		btn1.GetComponent<UIButton>().isEnabled = true;
		btn2.GetComponent<UIButton>().isEnabled = false;
		btn1.transform.FindChild("HighLight").gameObject.SetActive(false);
		btn2.transform.FindChild("HighLight").gameObject.SetActive(true);
	}

	private void GetMyWorldRankingData()
	{
		// Asks for listCount entries around the player's saved TotalRankingScore; the rank number
		// itself is looked up in the loaded world data.
		List<PlayerInfo> myRankingData = RankingControl.GetMyWorldRanking(listCount, PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString()));
		int myRankingNum = RankingControl.GetMyWorldRankingNum(rankingConfig.GetWorldRankingData());
		
		// An empty list or a rank of 0 counts as no data: the list is hidden and a tip is shown
		// instead.
		if ((myRankingData.Count != 0) && (myRankingNum != 0))
		{
			if (!transform.FindChild("Body/ScrollView").gameObject.activeSelf)
			{
				transform.FindChild("Body/ScrollView").gameObject.SetActive(true);
			}
			
			for (int i = 0; i < listCount; i++)
			{
				PlayerInfo info = myRankingData[i];

				items[i].transform.FindChild("Number").gameObject.SetActive(false);
				// Numbers rows relative to the player's rank: with rank 100, row 0 shows 75 and
				// row 25 shows 100.
				items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (myRankingNum - myWorldRankingIndex + i).ToString();

				items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)info.Score).ToString();
				// Even rows get Background1 and odd rows Background2; the player's own row then
				// overrides both with Background3.
				if (i % 2 == 0)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(true);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				} else if (i % 2 == 1)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(true);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				
				if (myRankingData[i].IsMyself)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(true);
				}
				// Cups belong only to the world tab's top three, and rows are shared between tabs,
				// so they are hidden here.
				items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);
			}
		} else {
			if (transform.FindChild("Body/ScrollView").gameObject.activeSelf)
			{
				transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
			}
			Page3ShowPage.ShowTip(Localization.Localize("NoRankingData"));
		}
	}

	private void GetWorldRankingData()
	{
		List<PlayerInfo> worldRankingData = rankingConfig.GetWorldRankingData();

		if (worldRankingData.Count != 0)
		{
			if (!transform.FindChild("Body/ScrollView").gameObject.activeSelf)
			{
				transform.FindChild("Body/ScrollView").gameObject.SetActive(true);
			}
			
			for (int i = 0; i < listCount; i++)
			{
				PlayerInfo info = worldRankingData[i];
				
				items[i].transform.FindChild("Number").gameObject.SetActive(true);
				// Shows absolute ranks 1..50 in the Number badge and blanks the relative
				// NumberLabel left over from the personal tab.
				items[i].transform.FindChild("Number/Label").GetComponent<UILabel>().text = (i + 1).ToString();
				items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = string.Empty;
				
				items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = info.Name;
				items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)info.Score).ToString();
				if (i % 2 == 0)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(true);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				} else if (i % 2 == 1)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(true);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				
				// Each row sets its cup and badge explicitly: gold, silver and copper with the
				// label1 badge for the top three, and no cup with label2 for the rest.
				if (i < 3)
				{
					items[i].transform.FindChild("CupSprite").gameObject.SetActive(true);
					switch (i)
					{
						case 0:
							items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_gold";
							break;
						case 1:
							items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_silver";
							break;
						case 2:
							items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_copper";
							break;
					}
					items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label1";
				} else {
					items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);
					items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label2";
				}
			}
		} else {
			if (transform.FindChild("Body/ScrollView").gameObject.activeSelf)
			{
				transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
			}
			Page3ShowPage.ShowTip(Localization.Localize("NoRankingData"));
		}
	}

    protected override bool OnBack()
	{
		OnClickCloseButton(null);
		return true;
	}

	private void OnClickCloseButton(GameObject button)
	{
		gameObject.SetActive(false);
	}
	
	private void OnClickMyWorldRankingButton(GameObject button)
	{
		// Ignored until Update has shown the world tab. isWorldRankingShowed is set only after
		// isGetXmlOver, and the rank lookup reads the world data.
		if (isWorldRankingShowed)
		{
			ButtonBgChange(tab1, tab2);
			GetMyWorldRankingData();
			// Moves the scroll view to 20 cell heights, away from the scrollOffsetY position used
			// by the world tab.
			ScrollViewConfig(grid.GetComponent<UIGrid>().cellHeight * 20f);
		}
	}
	
	private void OnClickWorldRankingButton(GameObject button)
	{
		ButtonBgChange(tab2, tab1);
		GetWorldRankingData();
		ScrollViewConfig(scrollOffsetY);
	}

	private void OnDisable()
	{
		unhookBackKey();
	}
	
	private void OnEnable()
	{
		hookBackKey();

		// Resetting the timer and flags on each enable makes the load check in Update run again
		// every time the page opens.
		startTime = Time.time;
		isTipShowed = false;
		isWorldRankingShowed = false;
		transform.FindChild("ProgressSprite").gameObject.SetActive(true);
		transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
		rankingConfig = RankingAttributeConfig.GetInstance();
	}
	
	/// <summary>
	/// Moves the view and sets the UIPanel clip offset to the opposite shift from the starting y,
	/// so content scrolls inside the clipping area. With scrollOffsetY 10 and height 830,
	/// clipOffset becomes (0, -820, 0).
	/// </summary>
	private void ScrollViewConfig(float height)
	{
		scrollView.transform.localPosition = new Vector3(0f, height, 0f);
		Vector3 offsetPos = new Vector3(scrollView.transform.localPosition.x, scrollView.transform.localPosition.y - scrollOffsetY, scrollView.transform.localPosition.z);
		scrollView.transform.GetComponent<UIPanel>().clipOffset = -offsetPos;
	}
	
	private void Update()
	{
		// Runs once per enable because isWorldRankingShowed blocks repeats. The 2-second minimum
		// keeps the progress sprite on screen briefly even when data is ready at once.
		if ((Time.time - startTime > 2f) && (RankingAttributeConfig.isGetXmlOver && (!isWorldRankingShowed)))
		{
			if (transform.FindChild("ProgressSprite").gameObject.activeSelf)
			{
				transform.FindChild("ProgressSprite").gameObject.SetActive(false);
			}
			OnClickWorldRankingButton(null);
			isWorldRankingShowed = true;
		}

		// Fires once. The page stays open, and the first branch still shows the world tab if
		// loading finishes later.
		if ((Time.time - startTime > 8f ) && (!RankingAttributeConfig.isGetXmlOver && (!isTipShowed)))
		{
			//超时操作：进度条不显示，出现超时提示
			if (transform.FindChild("ProgressSprite").gameObject.activeSelf)
			{
				transform.FindChild("ProgressSprite").gameObject.SetActive(false);
			}
			Page3ShowPage.ShowTip(Localization.Localize("TimeOut"));
			isTipShowed = true;
		}
	}
}
