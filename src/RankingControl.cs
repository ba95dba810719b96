/*
 * Simulates leaderboards filled with names from a text pool loaded once: a board per race type,
 * one PK opponent, and a world board centred on the player. CreatePeopleRaceRanking builds and
 * saves a race board. GetPeopleRaceRanking reloads it, and UpdatePeopleRaceRanking adds score
 * growth timed from the competition start and the last save, then re-stamps and flushes.
 * GetMyWorldRanking keeps one saved world board and rebuilds it when the player's score changes or
 * time passes. One shared random drives every draw, and Myself and GetPeopleBeforeScore expect the
 * board for Config.comeType to be loaded first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingControl
{
    /// <summary>
    /// Indexed by the GameComeType value cast to int, so that value must be 0 or 1. Both slots stay
    /// null until a board is created or loaded.
    /// </summary>
    public static List<PlayerInfo>[] listPeopleRaceRanking = new List<PlayerInfo>[2];
    /// <summary>
    /// GetMyWorldRankingScore flags the player only while this is null, so GetMyWorldRanking
    /// assigns it from storage before calling.
    /// </summary>
    private static List<PlayerInfo> myWorldRanking = null;
    /// <summary>
    /// Filled once by the static constructor. GetRandomNames copies names out into new PlayerInfo
    /// objects, so pool entries are never handed out.
    /// </summary>
    private static List<PlayerInfo> nameList = new List<PlayerInfo>();

    private const int playerNumber = 35248;
    /// <summary>
    /// UpdatePeopleRaceRanking's quarter sine reaches its 200000 peak after this many hours and
    /// falls afterwards.
    /// </summary>
    public const int totalRaceHours = 12;
    private static PlayerInfo pkMyself;
    private static PKPlayerInfo pkPlayer;
    /// <summary>
    /// Persisted and raised by one in each CreatePKPlayer call; it widens the range of the
    /// opponent's random value.
    /// </summary>
    public static int PKRaceCount = 0;
    public static DateTime PKStartTime = DateTime.MinValue;
    private static System.Random random = new System.Random((int)DateTime.Now.Ticks);
    /// <summary>
    /// Not persisted, so it is 0 in each run until a time-only world refresh sets it to 1 to 9.
    /// </summary>
    private static int worldRankingOffset = 0;
    private static int worldRankingNumOffset
    {
        get { return worldRankingOffset; }
        set { worldRankingOffset = value; }
    }

    /// <summary>
    /// Runs once before first use. Each '\n'-separated line of the RankingName asset becomes one
    /// pool entry, empty lines included. If the asset cannot be loaded, txt is null and type
    /// initialization fails.
    /// </summary>
    static RankingControl()
    {
        listPeopleRaceRanking[0] = null;
        listPeopleRaceRanking[1] = null;
        // 初始化用户名库
        TextAsset txt = Resources.Load("RankingName", typeof(TextAsset)) as TextAsset;
        string[] allNames = txt.text.Split('\n');
        foreach (string name in allNames)
        {
            nameList.Add(new PlayerInfo(name));
        }

        pkMyself = new PlayerInfo();
        pkMyself.IsMyself = true;
    }

    /***********************人类 人类 人类 人类 人类 人类 人类 人类 人类 人类 人类 人类 人类***********************/

    /// <summary>
    /// 生成人类竞赛排行榜
    /// </summary>
    /// <param name="count">数量</param>
    /// <returns>人类竞赛排行榜</returns>
    public static List<PlayerInfo> CreatePeopleRaceRanking(int count, GameComeType raceType)
    {
        // count must be at least 1. Rival scores depend on the minutes since the competition
        // started, so a board made late already shows progress. The last entry then becomes the
        // player with score 0.
        Debug.Log("createPeopleRaceRanking");
        // Points per hour for the top rival: totalPlus is plusTarget times the elapsed hours, and
        // currentPlus is a tenth of that. Example: plusTarget 100000 and 30 minutes give totalPlus
        // 50000 and currentPlus 5000.
        int plusTarget = random.Next(70000, 130000); // 加分目标
        listPeopleRaceRanking[(int)raceType] = GetRandomNames(count);
        PlayerGameStatusSys.Set(GameDataKey.PeopleRaceRankingTime.ToString() + raceType.ToString(), NetService.TimeNow);
        // 计算得分
        string key = GameDataKey.CompetitionGoldStartTime.ToString();
        if (raceType == GameComeType.Emerald) key = GameDataKey.CompetitionJewelStartTime.ToString();
        TimeSpan timeSpan = NetService.TimeNow - PlayerGameStatusSys.Get(key, DateTime.MinValue);
        int totalPlus = (int)(plusTarget * timeSpan.TotalMinutes / 60);
        int currentPlus = (int)(plusTarget * timeSpan.TotalMinutes / 60 / 10);
        // plusIndex is how many entries at the end get no score. The longer the competition has
        // run, the lower the band it is drawn from, so more entries score. Example: count 50 at 30
        // minutes draws from 10 to 19; a draw of 15 means 35 entries score.
        int plusIndex = 1; // +分 从第几个开始
        if (timeSpan.TotalMinutes < 3)
        {
            plusIndex = random.Next((int)(count * 0.8f), count);
        }
        else if (timeSpan.TotalMinutes < 10)
        {
            plusIndex = random.Next((int)(count * 0.6f), (int)(count * 0.8f));
        }
        else if (timeSpan.TotalMinutes < 25)
        {
            plusIndex = random.Next((int)(count * 0.4f), (int)(count * 0.6f));
        }
        else if (timeSpan.TotalMinutes < 40)
        {
            plusIndex = random.Next((int)(count * 0.2f), (int)(count * 0.4f));
        }
        else
        {
            plusIndex = random.Next(0, (int)(count * 0.4f));
        }
        if (plusIndex >= count) plusIndex = count - 1;
        // Step between consecutive scored entries, so scores fall from totalPlus toward
        // currentPlus. Continuing the example: (50000 - 5000) / 35 = 1285. Entry 0 is then about
        // 50000 and entry 34 about 50000 - 34 × 1285 = 6310, each shifted by a random -642 to 642.
        int oneMinutePlus = (totalPlus - currentPlus) / (count - plusIndex);
        for (int i = 0; i < count - plusIndex; i++)
        {
            listPeopleRaceRanking[(int)raceType][i].Score = totalPlus - oneMinutePlus * i + random.Next(-oneMinutePlus / 2, (oneMinutePlus / 2) + 1);
        }
        // 添加玩家数据
        listPeopleRaceRanking[(int)raceType][listPeopleRaceRanking[(int)raceType].Count - 1].IsMyself = true;
        listPeopleRaceRanking[(int)raceType][listPeopleRaceRanking[(int)raceType].Count - 1].Score = 0f;
        listPeopleRaceRanking[(int)raceType].Sort();
        // 得到本次比赛数据
        PlayerGameStatusSys.Set(GameDataKey.PeopleRaceRanking.ToString() + raceType.ToString(), listPeopleRaceRanking[(int)raceType]);
        PlayerGameStatusSys.Flush();
        return listPeopleRaceRanking[(int)raceType];
    }
    /// <summary>
    /// 竞赛赛道结束的时候，需要把数据清除
    /// </summary>
    /// <param name="raceType"></param>
    public static void DeletePeopleRaceRanking(GameComeType raceType)
    {
        // Removes only the saved list; the PeopleRaceRankingTime stamp and the in-memory slot stay
        // as they are.
        if (PlayerGameStatusSys.HasKey(GameDataKey.PeopleRaceRanking.ToString() + raceType.ToString()))
        {
            PlayerGameStatusSys.DeleteKey(GameDataKey.PeopleRaceRanking.ToString() + raceType.ToString());
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>
    /// 得到前面的数据
    /// </summary>
    /// <param name="score"></param>
    /// <param name="pi"></param>
    /// <returns></returns>
    public static bool GetPeopleBeforeScore(int score, out PlayerInfo pi)
    {
        // Uses Config.comeType, not a parameter. It returns the entry nearest the end of the list
        // whose score is above score and which is not the player. With no board loaded it returns
        // false and null.
        if (listPeopleRaceRanking[(int)Config.comeType] == null)
        {
            pi = null;
            return false;
        }
        for (int i = listPeopleRaceRanking[(int)Config.comeType].Count - 1; i >= 0; i--)
        {
            if (listPeopleRaceRanking[(int)Config.comeType][i].Score > score && !listPeopleRaceRanking[(int)Config.comeType][i].IsMyself)
            {
                pi = listPeopleRaceRanking[(int)Config.comeType][i];
                return true;
            }
        }
        // No rival is above score yet, so the board is updated and the scan repeated. The update
        // can raise rival scores once two minutes have passed since the start.
        UpdatePeopleRaceRanking(Config.comeType);
        for (int i = listPeopleRaceRanking[(int)Config.comeType].Count - 1; i >= 0; i--)
        {
            if (listPeopleRaceRanking[(int)Config.comeType][i].Score > score && !listPeopleRaceRanking[(int)Config.comeType][i].IsMyself)
            {
                pi = listPeopleRaceRanking[(int)Config.comeType][i];
                return true;
            }
        }

        // If there is still none, it returns false with the first entry, or the second when the
        // first is the player, so the board needs at least two entries here.
        if (listPeopleRaceRanking[(int)Config.comeType][0].IsMyself)
            pi = listPeopleRaceRanking[(int)Config.comeType][1];
        else
            pi = listPeopleRaceRanking[(int)Config.comeType][0];
        return false;
    }
    /// <summary>
    /// 得到人类排行表。
    /// </summary>
    /// <param name="raceType"></param>
    /// <returns></returns>
    public static List<PlayerInfo> GetPeopleRaceRanking(GameComeType raceType)
    {
        // Always replaces the in-memory slot with the saved copy. That copy is null before
        // CreatePeopleRaceRanking or after DeletePeopleRaceRanking, and then no update runs.
        listPeopleRaceRanking[(int)raceType] = PlayerGameStatusSys.Get<List<PlayerInfo>>(GameDataKey.PeopleRaceRanking.ToString() + raceType.ToString());
        if (listPeopleRaceRanking[(int)raceType] != null)
        {
            // 调用数据后 更新数据
            UpdatePeopleRaceRanking(raceType);
        }
        return listPeopleRaceRanking[(int)raceType];
    }

    /// <summary>
    /// 更新比赛中的排名，确保扣除玩家的分数后，键值重新排序
    /// </summary>
    /// <param name="raceType"></param>
    /// <returns></returns>
    public static List<PlayerInfo> UpdatePeopleRaceRanking(GameComeType raceType)
    {
        // Needs a loaded board for raceType. Growth follows 200000 × sin(π/2 × hours / 12),
        // counted from the competition start. Each rival chosen gains the growth between the last
        // save and now.
        Debug.Log("updatePeopleRaceRanking");
        DateTime time = PlayerGameStatusSys.Get<DateTime>(GameDataKey.PeopleRaceRankingTime.ToString() + raceType.ToString(), DateTime.MinValue);
        string key = GameDataKey.CompetitionGoldStartTime.ToString();
        if (raceType == GameComeType.Emerald) key = GameDataKey.CompetitionJewelStartTime.ToString();
        DateTime startTime = PlayerGameStatusSys.Get<DateTime>(key, DateTime.MinValue);
        TimeSpan timeSpanStart = time - startTime;
        TimeSpan timeSpanEnd = NetService.TimeNow - startTime;
        if (timeSpanEnd.TotalMinutes >= 2)
        {
            // Example: a last save at 3 hours and now 6 hours give score 76536 and newScore
            // 141421, so addScore is 64885.
            int score = (int)(Math.Sin(Math.PI / 2 * (timeSpanStart.TotalHours / totalRaceHours)) * 200000);
            int newScore = (int)(Math.Sin(Math.PI / 2 * (timeSpanEnd.TotalHours / totalRaceHours)) * 200000);
            int currentSpanScore = (int)(Math.Sin(Math.PI / 2 * (timeSpanEnd.TotalHours / totalRaceHours)) * 200000 / 20);
            int addScore = newScore - score;
            // Past 12 hours the sine falls, so the clamp keeps rival scores from dropping.
            if (addScore < 0) addScore = 0;
            TimeSpan addTimeSpan = NetService.TimeNow - time;
            int count = listPeopleRaceRanking[(int)raceType].Count;
            int rankIndex = 1; // +分 从第几个开始
            if (addTimeSpan.TotalMinutes < 3)
            {
                rankIndex = random.Next((int)(count * 0.8f), count);
            }
            else if (addTimeSpan.TotalMinutes < 10)
            {
                rankIndex = random.Next((int)(count * 0.6f), (int)(count * 0.9f));
            }
            else if (addTimeSpan.TotalMinutes < 30)
            {
                rankIndex = random.Next((int)(count * 0.4f), (int)(count * 0.7f));
            }
            else if (addTimeSpan.TotalMinutes < 60)
            {
                rankIndex = random.Next((int)(count * 0.3f), (int)(count * 0.6f));
            }
            else
            {
                rankIndex = random.Next((int)(count * 0.1f), (int)(count * 0.4f));
            }
            if (rankIndex >= count) rankIndex = count - 1;
            // Makes count - rankIndex draws of any index, with repeats possible and the player's
            // entry skipped, so fewer rivals than that may change. The band for rankIndex is lower
            // the longer it has been since the last save. Each hit gains addScore plus 0.7 to 1.3
            // times addScore; with 64885 that is about 110304 to 149235.
            for (int i = 0; i < count - rankIndex; i++)
            {
                int j = random.Next(0, count);
                if (!listPeopleRaceRanking[(int)raceType][j].IsMyself)
                {
                    listPeopleRaceRanking[(int)raceType][j].Score += addScore +
                        random.Next((int)(addScore * 0.7f), (int)(addScore * 1.3f) + 1);
                }
            }
            listPeopleRaceRanking[(int)raceType].Sort();
            // 刷新比赛进度
            PlayerGameStatusSys.Set(GameDataKey.PeopleRaceRankingTime.ToString() + raceType.ToString(), NetService.TimeNow);
            PlayerGameStatusSys.Set(GameDataKey.PeopleRaceRanking.ToString() + raceType.ToString(), listPeopleRaceRanking[(int)raceType]);
            PlayerGameStatusSys.Flush();
        }
        return listPeopleRaceRanking[(int)raceType];
    }

    /// <summary>
    /// 我自己
    /// </summary>
    public static PlayerInfo Myself
    {
        get
        {
            // Outside WholePeople mode the PK player entry is returned. Otherwise the
            // Config.comeType board must already be loaded.
            if(Config.competitionType != RaceCategory.WholePeople)
                return pkMyself;
            foreach (PlayerInfo pi in listPeopleRaceRanking[(int)Config.comeType])
            {
                if (pi.IsMyself)
                {
                    return pi;
                }
            }

            // When no entry is flagged, the last one is turned into the player with score 0; this
            // change is not saved here.
            Debug.LogError("Lost Player");
            PlayerInfo last = listPeopleRaceRanking[(int)Config.comeType][listPeopleRaceRanking[(int)Config.comeType].Count - 1];
            last.IsMyself = true;
            last.Score = 0f;
            return last;
        }
    }

    /***********************PK PK PK PK PK PK PK PK PK PK PK PK PK PK***********************/

    /// <summary>
    /// 创建PK排行
    /// </summary>
    public static void CreatePKPlayer()
    {
        PKRaceCount = PlayerGameStatusSys.GetInt(GameDataKey.PKRaceCount.ToString(), 0) + 1;
        PlayerGameStatusSys.SetInt(GameDataKey.PKRaceCount.ToString(), PKRaceCount);
        pkMyself.Score = 0f;
        PKStartTime = NetService.TimeNow.AddSeconds(2);
        // The value is drawn from 30 up to, but not including, PKRaceCount × 60 + 60, capped at
        // 300. Race 1 gives 30 to 119, and from race 4 on the range is 30 to 299.
        pkPlayer = new PKPlayerInfo(random.Next(30, (PKRaceCount * 60 + 60) <= 300 ? (PKRaceCount * 60 + 60) : 300));
        // The name comes from the pool and never equals the player's saved name; the image index
        // is 0 to 9.
        pkPlayer.Name = GetRandomNames(1)[0].Name;
        pkPlayer.ImageIndex = random.Next(0, 10);
        pkPlayer.isPlaying = true;
        Debug.Log("Create " + pkMyself.Score);
    }

    public static PKPlayerInfo PKPlayer
    {
        get { return pkPlayer; }
    }

    /***********************国内 国内 国内 国内 国内 国内 国内 国内 国内 国内 国内 国内 国内***********************/
    /// <summary>
    /// 获得全球排行信息，如果每次进游戏排行都不一样，那么就不叫全球排行了。
    /// </summary>
    /// <param name="count"></param>
    /// <param name="playerScore"></param>
    /// <returns></returns>
    public static List<PlayerInfo> GetMyWorldRanking(int count, int playerScore)
    {
        // Keeps one saved world board. It is built on the first call and rebuilt around the new
        // score when that differs from the stored middle entry. After more than three minutes it
        // is refreshed with some new names; otherwise it is returned as is. Each rebuild stamps
        // the time and saves without flushing.
        TimeSpan timeSpan = NetService.TimeNow - PlayerGameStatusSys.Get<DateTime>(GameDataKey.MyWorldRankingTime.ToString(), DateTime.MinValue);
        // 获取信息
        myWorldRanking = PlayerGameStatusSys.Get<List<PlayerInfo>>(GameDataKey.MyWorldRanking.ToString());
        if (myWorldRanking == null)
        {
            // 第一次获取 初始化
            myWorldRanking = GetMyWorldRankingScore(GetRandomNames(count), playerScore);
            // 保存数据
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRankingTime.ToString(), NetService.TimeNow);
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRanking.ToString(), myWorldRanking);
            return myWorldRanking;
        }
        else if (playerScore != myWorldRanking[(int)(count * 0.5f)].Score)
        {
            // 但分数和信息记录分数不同,分数变化了，那么立即计算排名并刷新分数
            myWorldRanking = GetMyWorldRankingScore(myWorldRanking, playerScore);
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRankingTime.ToString(), NetService.TimeNow);
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRanking.ToString(), myWorldRanking);
            return myWorldRanking;
        }
        else if (myWorldRanking.Count != 0 && timeSpan.TotalMinutes > 3)
        {
            // 分数没有变化，但是时间过去了
            worldRankingNumOffset = random.Next(1, 10);
            myWorldRanking = updateMyWorldRanking(myWorldRanking, timeSpan, playerScore);
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRankingTime.ToString(), NetService.TimeNow);
            PlayerGameStatusSys.Set(GameDataKey.MyWorldRanking.ToString(), myWorldRanking);
            return myWorldRanking;
        }
        else
        {
            return myWorldRanking;
        }
    }

    /// <summary>
    /// 通过世界排行计算我的名次
    /// </summary>
    /// <param name="worldRankingList"></param>
    /// <returns></returns>
    public static int GetMyWorldRankingNum(List<PlayerInfo> worldRankingList)
    {
        if (worldRankingList.Count != 0)
        {
            // Rank falls as the saved total score grows relative to the top entry's score.
            // Example: top score 20000 and TotalRankingScore 100 give 35248 / 20000 × 100 × 10 ≈
            // 1762, so with offset 5 the rank is 35248 - 1762 - 5 = 33481.
            return playerNumber - (int)((playerNumber / worldRankingList[0].Score) * PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString()) * 10) - worldRankingNumOffset;
        }
        return 0;
    }

    /// <summary>随机生成名字</summary>
    /// <param name="count">名字数量</param>
    /// <returns>游戏名字数据</returns>
    public static List<PlayerInfo> GetRandomNames(int count)
    {
        // Keeps drawing pool indices until count names pass both checks, since the loop only
        // advances on an accepted draw. Names equal to the player's saved name are skipped. Each
        // result is a new PlayerInfo holding just the name.
        List<PlayerInfo> randomNames = new List<PlayerInfo>();
        string personName = PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString(), string.Empty);
        for (int i = 0; i < count; )
        {
            int index = random.Next(0, nameList.Count);
            if (!randomNames.Contains(nameList[index]) && !personName.Equals(nameList[index].Name))
            {
                randomNames.Add(new PlayerInfo(nameList[index].Name));
                ++i;
            }
        }
        return randomNames;
    }

    /// <summary>
    /// 动态更新排名信息。
    /// </summary>
    /// <param name="playerList"></param>
    /// <param name="timeSpan"></param>
    /// <param name="playerScore"></param>
    /// <returns></returns>
    private static List<PlayerInfo> updateMyWorldRanking(List<PlayerInfo> playerList, TimeSpan timeSpan, int playerScore)
    {
        // Renames a share of rivals that grows with the time since the last save, then rebuilds
        // every score around playerScore. Example: 50 entries after 15 minutes rename 5 to 9
        // slots.
        int count = playerList.Count;
        int updateNum = 0;
        if (timeSpan.TotalMinutes < 10)
        {
            updateNum = random.Next(1, (int)(count * 0.1f));
        }
        else if (timeSpan.TotalMinutes < 20)
        {
            updateNum = random.Next((int)(count * 0.1f), (int)(count * 0.2f));
        }
        else if (timeSpan.TotalMinutes < 40)
        {
            updateNum = random.Next((int)(count * 0.2f), (int)(count * 0.3f));
        }
        else if (timeSpan.TotalMinutes < 60)
        {
            updateNum = random.Next((int)(count * 0.3f), (int)(count * 0.4f));
        }
        else
        {
            updateNum = random.Next((int)(count * 0.4f), (int)(count * 0.5f));
        }
        // On small boards the draw can be 0; the board then comes back with its scores unchanged.
        if (updateNum == 0)
        {
            return playerList;
        }
        List<PlayerInfo> update = GetRandomNames(updateNum);
        List<string> updateNameList = new List<string>();
        foreach (PlayerInfo pi in update)
        {
            updateNameList.Add(pi.Name);
        }
        List<string> playerListName = new List<string>();
        foreach (PlayerInfo pi in playerList)
        {
            playerListName.Add(pi.Name);
        }
        List<int> sortNum = new List<int>();
        for (int i = 0; i < playerList.Count; i++)
        {
            sortNum.Add(i);
        }

        // Each new name gets a distinct random slot, because used slots are removed from sortNum.
        // A slot keeps its old name if the new one is already on the board or the slot is the
        // player.
        for (int i = 0; i < updateNameList.Count; i++)
        {
            int j = random.Next(0, sortNum.Count);
            int playerIndex = sortNum[j];
            sortNum.RemoveAt(j);
            if (!playerListName.Contains(updateNameList[i]) && !playerList[playerIndex].IsMyself)
            {
                playerList[playerIndex].Name = updateNameList[i];
            }
        }
        return GetMyWorldRankingScore(playerList, playerScore);
    }

    /// <summary>
    /// 根据传进来的分数，生成一个世界排行。
    /// </summary>
    /// <param name="playerList"></param>
    /// <param name="playerScore"></param>
    /// <returns></returns>
    private static List<PlayerInfo> GetMyWorldRankingScore(List<PlayerInfo> playerList, int playerScore)
    {
        // Pins playerScore to the middle entry and spreads the rest outward. Each entry above is
        // 20 to 99 higher than its neighbour below, and each entry below is 20 to 99 lower, so
        // entry 0 is highest. Example: five entries, score 1000, spans 50 and 30 above and 40 and
        // 60 below give 1080, 1050, 1000, 960 and 900.
        int index = (int)(playerList.Count * 0.5f);
        // Only the first build flags the player; later builds rely on the flag already sitting on
        // that middle entry.
        if (myWorldRanking == null)
        {
            playerList[index].IsMyself = true;
        }
        playerList[index].Score = playerScore;
        for (int i = 0; i < playerList.Count; i++)
        {
            int scoreSpan = random.Next(20, 100);
            if (i < index)
            {
                playerList[index - (i + 1)].Score = playerList[index - i].Score + scoreSpan;
            }
            else if (i > index)
            {
                playerList[i].Score = playerList[i - 1].Score - scoreSpan;
            }
        }
        return playerList;
    }
}
