/*
 * Fills a ranking list for the current competition, credits the round's gold and score, and counts
 * down to the competition's end while the panel is shown. OnEnable runs the whole setup each time
 * the panel opens: it works out the end time, fetches the ranking from RankingControl, builds the
 * rows through Init, then writes rewards and labels. Init reuses the template row for first place
 * and clones it for every later rank. OnDisable destroys those clones, so the next opening starts
 * from the template alone. Update redraws the countdown from the end time that OnEnable stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChampionGameWaitTime : MonoBehaviour
{
    // 每一行的高度值
    public const int ItemHeight = 75;
    // 第一行value所在的位置
    public const int ItemStartPos = 0;

    private float acceptTime;
    private GameObject btnAgain;
    /// <summary>
    /// Despite its name, this holds the end of the competition once OnEnable has added the race
    /// length to the stored start time.
    /// </summary>
    private DateTime CompetitionStartTime;
    private int gold;
    private GameObject grid;

    //玩家排名信息
    private List<PlayerInfo> InfoList;
    private GameObject item;
    /// <summary>
    /// Template row found under the grid; it becomes the first-place row and the source of every
    /// clone.
    /// </summary>
    private GameObject item0;
    private GameObject[] items;
    private UILabel lbGold;
    private UILabel lbJuli;
    private UILabel lbScore;
    private PlayerInfo players;
    private UILabel time;
    int index = -1;

    #region Init & Destory
    void Awake()
    {
        time = transform.FindChild("TimeWait/Sprite/LbTime").GetComponent<UILabel>();
        grid = transform.FindChild("RankShow/UIGrid").gameObject;
        item0 = grid.transform.GetChild(0).gameObject;
        lbJuli = transform.FindChild("LbInfoShow/LbJuli").GetComponent<UILabel>();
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

    void Init()
    {
        // Rows follow InfoList order, so index i is rank i+1; an empty list leaves the template
        // row showing whatever it held before.
        for (int i = 0; i < InfoList.Count; i++)
        {
            this.players = InfoList[i];
            if (i == 0)
            {
                item = item0;
            }
            else
            {
                // A clone copies the template's current state, including the first-place medal
                // switched on in pass 0, so Ico1 to Ico5 are hidden before the right medal is
                // enabled.
                item = Instantiate(item0) as GameObject;
                // 去除勋章初始化
                for (int k = 1; k < 6; k++)
                    item.transform.FindChild(string.Concat("RankIco/Ico", k)).gameObject.SetActive(false);

                item.transform.parent = grid.transform;
                item.name = "ItemRank" + i;
            }
            //按照排名先后顺序添加各项元素
            item.transform.localPosition = new Vector3(0, (float)(ItemStartPos - 132 * i), 0);
            item.transform.localRotation = new Quaternion(0, 0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            switch (i)
            {
                case 0: item.transform.FindChild("RankIco/Ico1").gameObject.SetActive(true); break;
                case 1: item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(true); break;
                case 2: item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(true); break;
                // From fourth place on, the medal is a numbered badge showing i+1: Ico5 on the
                // player's own row and Ico4 on everyone else's.
                default:
                    if (this.players.IsMyself)
                    {
                        item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(true);
                        item.transform.FindChild("RankIco/Ico5/Label").GetComponent<UILabel>().text = (i + 1).ToString();
                    }
                    else
                    {
                        item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(true);
                        item.transform.FindChild("RankIco/Ico4/Label").GetComponent<UILabel>().text = (i + 1).ToString();
                    }
                    break;
            }
            item.transform.FindChild("LbName").GetComponent<UILabel>().text = this.players.Name;
            item.transform.FindChild("LbScore").GetComponent<UILabel>().text = ((int)this.players.Score).ToString();
            //head
            UISprite head = UIPublic.HeadIcon[this.players.ImageIndex];
            item.transform.FindChild("Head/Icon").GetComponent<UISprite>().atlas = head.atlas;
            item.transform.FindChild("Head/Icon").GetComponent<UISprite>().spriteName = head.spriteName;
            if (players.IsMyself)
            {
                item.transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color(0f, 1f, 0.6015625f, 1f);
            }
            else
            {
                item.transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color(0f, 1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Destroy removes objects only at the end of the frame, so childCount and the child indices
    /// stay stable while this loop walks them. Any child named like the template survives, which is
    /// why each clone is renamed ItemRank plus its index.
    /// </summary>
    private void OnDisable()
    {
        //删除动态生成的信息行
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            //删除第0行之外的行
            if (grid.transform.GetChild(i).name != item0.name)
                Destroy(grid.transform.GetChild(i).gameObject);
        }
    }

    private void OnEnable()
    {
        if (Config.comeType == GameComeType.Gold)
            CompetitionStartTime = PlayerGameStatusSys.Get(GameDataKey.CompetitionGoldStartTime.ToString(), DateTime.MinValue);
        if (Config.comeType == GameComeType.Emerald)
            CompetitionStartTime = PlayerGameStatusSys.Get(GameDataKey.CompetitionJewelStartTime.ToString(), DateTime.MinValue);
        //巡回赛12个小时
        CompetitionStartTime = CompetitionStartTime.AddHours(RankingControl.totalRaceHours);
        InfoList = RankingControl.GetPeopleRaceRanking(Config.comeType);
        items = new GameObject[InfoList.Count];
        acceptTime = Time.time;
        Init();
        //计算奖励
        gold = Config.GoldByPlaying;
        GameConfig.Products.GoldCount += gold;
        //统计总分数
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0) + (int)Config.currentPlayScore;
        PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalScore);
        PlayerGameStatusSys.Flush();
        //显示信息
        lbScore.text = (int)Config.currentPlayScore + string.Empty;
        lbGold.text = gold + string.Empty;
        lbJuli.text = ((int)RankingControl.Myself.Score).ToString();
    }
    #endregion

    void Update()
    {
        if (Time.time - acceptTime >= 1)
        {
            // Remaining time runs from NetService.TimeNow to the end time; once the end has passed
            // it is held at zero.
            TimeSpan residue = CompetitionStartTime.Subtract(NetService.TimeNow);
            if (residue < TimeSpan.Zero)
            {
                residue = TimeSpan.Zero;
            }
            // Hours print as total hours, so spans over a day keep counting: 27 h 4 min 9 s shows
            // 27:04:09, and zero shows 00:00:00.
            time.text = string.Format("{0:00}:{1:mm\\:ss}", (int)residue.TotalHours, residue);
            acceptTime = Time.time;
        }
    }
}
