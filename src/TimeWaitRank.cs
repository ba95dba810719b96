/*
 * Waiting screen for a timed ranking race, showing a countdown and player ranks. OnEnable loads
 * the stored start time for the current come type, turns it into a deadline, fetches the ranking
 * and builds one row per player by cloning the template first row. OnDisable destroys the clones
 * and keeps the template. Update refreshes the countdown once per second, and the start button
 * hides the parent and starts the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TimeWaitRank : MonoBehaviour
{
	public const int ItemHeight = 92;

	public const int ItemStartPos = 0;

	private float acceptTime;

	private GameObject btnStart;

	/// <summary>
	/// Holds the stored start time, and after OnEnable the deadline the countdown aims at.
	/// </summary>
	private DateTime CompetitionStartTime;

	private GameObject grid;

	private List<PlayerInfo> InfoList;

	private GameObject item;

	private GameObject item0;

	private GameObject[] items;

	private PlayerInfo players;

	private UILabel time;

	private void Awake()
	{
		this.time = base.transform.FindChild("TimeWait/Sprite/LbTime").GetComponent<UILabel>();
		this.grid = base.transform.FindChild("RankShow/ScrollViewPanel/UIGrid").gameObject;
		this.item0 = this.grid.transform.GetChild(0).gameObject;
		this.btnStart = base.transform.FindChild("BtnStart").gameObject;
		UIEventListener.Get(this.btnStart).onClick = new UIEventListener.VoidDelegate(this.GameStart);
	}

	private void GameStart(GameObject obj)
	{
		base.transform.parent.gameObject.SetActive(false);
		ComponentFactory.Get<SoundManager>().PlayBGSound(false);
		GameControl.PlayGame();
	}

	private void Init()
	{
		// Row 0 reuses the template and the other rows are clones of it; with an empty list the
		// template keeps its previous content.
		for (int i = 0; i < this.InfoList.Count; i++)
		{
			this.players = this.InfoList[i];
			if (i == 0)
			{
				this.item = this.item0;
			}
			else
			{
				this.item = (UnityEngine.Object.Instantiate(this.item0) as GameObject);
				// The template already shows rank-1 icons from the first pass, so each clone hides
				// all icons before its own are turned on.
				this.item.transform.FindChild("RankIco/Ico1").gameObject.SetActive(false);
				this.item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(false);
				this.item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(false);
				this.item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(false);
				this.item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(false);
				this.item.transform.FindChild("Cup/Cup1").gameObject.SetActive(false);
				this.item.transform.FindChild("Cup/Cup2").gameObject.SetActive(false);
				this.item.transform.FindChild("Cup/Cup3").gameObject.SetActive(false);
				this.item.transform.FindChild("Cup/Cup4").gameObject.SetActive(false);
				this.item.transform.parent = this.grid.transform;
				// Clone names differ from the template's, which lets OnDisable tell them apart.
				this.item.name = "ItemRank" + i;
			}
			// Rows step down 132 units, so row 3 sits at y = −396.
			this.item.transform.localPosition = new Vector3(0f, (float)(ItemStartPos - 132 * i), 0f);
			this.item.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			this.item.transform.localScale = new Vector3(1f, 1f, 1f);
			// Ranks 1–3 get a fixed icon and cup; later ranks show their number on Ico5 for the
			// player's own row or Ico4 for others.
			switch (i)
			{
			case 0:
				this.item.transform.FindChild("RankIco/Ico1").gameObject.SetActive(true);
				this.item.transform.FindChild("Cup/Cup1").gameObject.SetActive(true);
				break;
			case 1:
				this.item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(true);
				this.item.transform.FindChild("Cup/Cup2").gameObject.SetActive(true);
				break;
			case 2:
				this.item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(true);
				this.item.transform.FindChild("Cup/Cup3").gameObject.SetActive(true);
				break;
			default:
				if (this.players.IsMyself)
				{
					this.item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(true);
					this.item.transform.FindChild("RankIco/Ico5/Label").GetComponent<UILabel>().text = (i + 1).ToString();
				}
				else
				{
					this.item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(true);
					this.item.transform.FindChild("RankIco/Ico4/Label").GetComponent<UILabel>().text = (i + 1).ToString();
				}
				break;
			}
			this.item.transform.FindChild("LbName").GetComponent<UILabel>().text = this.players.Name;
			this.item.transform.FindChild("LbScore").GetComponent<UILabel>().text = ((int)this.players.Score).ToString();
			UISprite head = UIPublic.HeadIcon[this.players.ImageIndex];
			this.item.transform.FindChild("pic").GetComponent<UISprite>().atlas = head.atlas;
			this.item.transform.FindChild("pic").GetComponent<UISprite>().spriteName = head.spriteName;
			// The player's own row is tinted green-cyan and the others cyan.
			if (this.players.IsMyself)
			{
				this.item.transform.FindChild("ItemLight").GetComponent<UISprite>().color = new Color(0f, 1f, 0.6015625f, 1f);
			}
			else
			{
				this.item.transform.FindChild("ItemLight").GetComponent<UISprite>().color = new Color(0f, 1f, 1f, 1f);
			}
		}
	}

	private void OnDisable()
	{
		// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop;
		// only the template, matched by name, survives.
		for (int i = 0; i < this.grid.transform.childCount; i++)
		{
			if (this.grid.transform.GetChild(i).name != this.item0.name)
			{
				UnityEngine.Object.Destroy(this.grid.transform.GetChild(i).gameObject);
			}
		}
	}

	private void OnEnable()
	{
		// The start time comes from the stored key for gold or emerald races; any other come type
		// keeps the previous value.
		if (Config.comeType == GameComeType.Gold)
		{
			this.CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionGoldStartTime.ToString(), DateTime.MinValue);
		}
		if (Config.comeType == GameComeType.Emerald)
		{
			this.CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionJewelStartTime.ToString(), DateTime.MinValue);
		}
		// Adding RankingControl.totalRaceHours turns the start time into the deadline.
		this.CompetitionStartTime = this.CompetitionStartTime.AddHours(RankingControl.totalRaceHours);
		this.InfoList = RankingControl.GetPeopleRaceRanking(Config.comeType);
		this.items = new GameObject[this.InfoList.Count];
		// Resetting acceptTime makes Update wait one second before its first refresh.
		this.acceptTime = Time.time;
		this.Init();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Time.time - this.acceptTime >= 1f)
		{
			TimeSpan timeSpan = this.CompetitionStartTime - NetService.TimeNow;
			// Time left until the deadline, clamped at zero once it has passed.
			if (timeSpan < TimeSpan.Zero)
			{
				timeSpan = TimeSpan.Zero;
			}
			// Whole hours, then minutes:seconds: 27 h 5 min 9 s shows as 27:05:09.
			this.time.text = string.Format("{0:00}:{1:mm\\:ss}", (int)timeSpan.TotalHours, timeSpan);
			this.acceptTime = Time.time;
		}
	}
}
