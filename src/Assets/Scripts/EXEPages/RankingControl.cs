/*
 * Simulates three rankings locally from the save, Config and UnityEngine.Random. A PK rival's
 * score grows with Config.currentPlayTime until its drawn crash time. A people-race round is kept
 * as one string in the save: the player's best score comes first, then each rival's final score,
 * and those scores are scaled by how much of the 12-hour round has passed. A world list around the
 * player's rank is taken from the top entries in RankingAttributeConfig and, below them, extended
 * by linear extrapolation. Myself re-reads the name and head from the save on every access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// 竞速排名（本地模拟）：自己、精英对决的对手、全民竞速的一轮排名、世界排名中自己附近的名次。
/// 全民竞速的一轮保存在存档：PeopleRaceRanking_Gold/Emerald（对手“名字|头像|终分”和自己的最好成绩），
/// PeopleRaceRankingTime_Gold/Emerald（建立时间，取整到小时）。对手的分数随一轮的 12 小时从终分的 10% 涨到终分。
/// </summary>
public static class RankingControl
{
    public const float RoundHours = 12f;

    private static readonly string[] names = new string[]
    {
        "飞车小王", "RoadKing", "闪电侠客", "Nitro_Max", "夜行骑士", "SpeedyLi", "风一样的男子", "MotoAce",
        "追风少年", "Drifter88", "赛道之星", "Thunder", "疾风", "RedRider", "小马哥", "GhostBike",
        "极速传说", "Blaze_01", "铁骑", "Vortex", "狂飙", "LuckyLuke", "无影车神", "Zoom2014",
        "天雷滚滚", "Falcon", "车神阿杰", "TurboTom", "流星", "Storm_Rider"
    };

    private static PlayerInfo myself;
    private static PlayerInfo pkPlayer;

    /// <summary>自己：名字和头像取自存档（PersonName/PersonIndex），Score 是本局竞速得分</summary>
    public static PlayerInfo Myself
    {
        get
        {
            if (myself == null)
            {
                myself = new PlayerInfo();
                myself.IsMyself = true;
            }
            myself.Name = PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString(), string.Empty);
            // Clamped to 0..9 for the head icons, so a saved 12 shows as head 9.
            myself.ImageIndex = Math.Clamp(PlayerGameStatusSys.GetInt(GameDataKey.PersonIndex.ToString(), 0), 0, 9);
            return myself;
        }
    }

    /// <summary>精英对决的对手（CreatePKPlayer 之前为 null）</summary>
    public static PlayerInfo PKPlayer
    {
        get { return pkPlayer; }
    }

    /// <summary>随机一个对手：每秒得分和撞车时间在此时抽定，分数按本局时间 Config.currentPlayTime 计算</summary>
    public static void CreatePKPlayer()
    {
        PKRival rival = new PKRival();
        rival.Name = names[UnityEngine.Random.Range(0, names.Length)];
        rival.ImageIndex = UnityEngine.Random.Range(0, 10);
        // Points per second and crash time are drawn once here; Score and isPlaying derive
        // everything else from them.
        rival.Rate = UnityEngine.Random.Range(150f, 400f);
        rival.CrashTime = UnityEngine.Random.Range(30f, 120f);
        pkPlayer = rival;
    }

    private class PKRival : PlayerInfo
    {
        public float Rate;
        public float CrashTime;

        public override float Score
        {
            // Score stops growing at the crash. For example, Rate 200, CrashTime 60 and play time
            // 75 give 200 × 60 = 12000; a negative play time gives 0.
            get { return Rate * Math.Min(Math.Max(Config.currentPlayTime, 0f), CrashTime); }
        }

        public override bool isPlaying
        {
            // The rival is out once the play time reaches CrashTime.
            get { return Config.currentPlayTime < CrashTime; }
        }
    }

    #region 全民竞速

    private static string RankingKey(GameComeType t)
    {
        // The save key is the data key and the round type's enum name joined by '_', so each round
        // type has its own entry.
        return GameDataKey.PeopleRaceRanking.ToString() + "_" + t.ToString();
    }

    private static string RankingTimeKey(GameComeType t)
    {
        return GameDataKey.PeopleRaceRankingTime.ToString() + "_" + t.ToString();
    }

    /// <summary>新的一轮：count 名参赛者（含自己，自己 0 分）</summary>
    public static void CreatePeopleRaceRanking(int count, GameComeType t)
    {
        List<string> pool = new List<string>(names);
        StringBuilder sb = new StringBuilder();
        // The stored format is the player's best score, then ";name|head|finalScore" for each of
        // the count − 1 rivals, e.g. "0;A|4|12000;B|7|30500" for count 3.
        sb.Append("0");                                   //自己的最好成绩
        for (int i = 1; i < count; i++)
        {
            int n = UnityEngine.Random.Range(0, pool.Count);
            // Names are drawn without repeats. Once all 30 are used, the later rivals are called
            // "Player" followed by their index.
            string name = pool.Count > 0 ? pool[n] : "Player" + i;
            if (pool.Count > 0)
            {
                pool.RemoveAt(n);
            }
            int head = UnityEngine.Random.Range(0, 10);
            // The integer Range excludes its upper bound, so final scores fall in 5000..39999.
            int finalScore = UnityEngine.Random.Range(5000, 40000);
            sb.Append(';').Append(name).Append('|').Append(head).Append('|').Append(finalScore);
        }
        PlayerGameStatusSys.SetString(RankingKey(t), sb.ToString());
        //与一轮的开始时间一样取整到小时（GameSelectCome.UpdateTime）
        DateTime now = NetService.TimeNow;
        // Cut down to the whole hour, so a round created at 14:37 is stored as 14:00.
        PlayerGameStatusSys.Set(RankingTimeKey(t), now.Date.AddHours(now.Hour));
        PlayerGameStatusSys.Flush();
    }

    /// <summary>当前排名，按分数从高到低；没有参加这一轮时为 null</summary>
    public static List<PlayerInfo> GetPeopleRaceRanking(GameComeType t)
    {
        string data = PlayerGameStatusSys.GetString(RankingKey(t), string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        // If the time is missing, the default of now makes the factor 0.1.
        DateTime created = PlayerGameStatusSys.Get<DateTime>(RankingTimeKey(t), NetService.TimeNow);
        float part = (float)((NetService.TimeNow - created).TotalHours / RoundHours);
        // The factor rises linearly from 0.1 to 1 over the round. For example, 6 hours in gives
        // part 0.5 and factor 0.55, so a final score of 20000 shows as 11000. Past 12 hours the
        // factor stays at 1.
        float factor = 0.1f + 0.9f * Math.Clamp(part, 0f, 1f);

        string[] rows = data.Split(';');
        List<PlayerInfo> list = new List<PlayerInfo>();
        PlayerInfo me = new PlayerInfo();
        me.IsMyself = true;
        me.Name = Myself.Name;
        me.ImageIndex = Myself.ImageIndex;
        me.Score = float.Parse(rows[0], CultureInfo.InvariantCulture);
        list.Add(me);
        for (int i = 1; i < rows.Length; i++)
        {
            string[] f = rows[i].Split('|');
            // Rows with fewer than three fields are skipped.
            if (f.Length < 3)
            {
                continue;
            }
            PlayerInfo p = new PlayerInfo();
            p.Name = f[0];
            p.ImageIndex = int.Parse(f[1], CultureInfo.InvariantCulture);
            p.Score = (int)(int.Parse(f[2], CultureInfo.InvariantCulture) * factor);
            list.Add(p);
        }
        //稳定排序：同分时自己在前
        List<PlayerInfo> sorted = new List<PlayerInfo>();
        foreach (PlayerInfo p in list)
        {
            int at = 0;
            // An insertion sort: each entry goes after every entry with a score at least as high.
            // Equal scores keep their order, and since the player is added first, the player wins
            // ties.
            while (at < sorted.Count && sorted[at].Score >= p.Score)
            {
                at++;
            }
            sorted.Insert(at, p);
        }
        return sorted;
    }

    /// <summary>本局结束：自己的成绩取本轮最好的一局（Myself.Score）</summary>
    public static void UpdatePeopleRaceRanking(GameComeType t)
    {
        string data = PlayerGameStatusSys.GetString(RankingKey(t), string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        int split = data.IndexOf(';');
        // Only the first field is replaced; the rivals' part, including its leading ';', is kept
        // as it was.
        string mine = split < 0 ? data : data.Substring(0, split);
        string rest = split < 0 ? string.Empty : data.Substring(split);
        int best = (int)float.Parse(mine, CultureInfo.InvariantCulture);
        int now = (int)Myself.Score;
        // The save is written only when this race is strictly better, e.g. 8000 over a best of
        // 7500.
        if (now > best)
        {
            PlayerGameStatusSys.SetString(RankingKey(t), now.ToString(CultureInfo.InvariantCulture) + rest);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>领奖后删除这一轮</summary>
    public static void DeletePeopleRaceRanking(GameComeType t)
    {
        // Both the round data and its creation time are cleared with null.
        PlayerGameStatusSys.SetString(RankingKey(t), null);
        PlayerGameStatusSys.SetString(RankingTimeKey(t), null);
        PlayerGameStatusSys.Flush();
    }

    /// <summary>
    /// 本轮（Config.comeType）中分数刚好高于 myScore 的对手；没有人领先时返回 false，
    /// ahead 为其余对手中的第一名（自己领先的那位），没有排名时为 null。
    /// </summary>
    public static bool GetPeopleBeforeScore(int myScore, out PlayerInfo ahead)
    {
        ahead = null;
        List<PlayerInfo> list = GetPeopleRaceRanking(Config.comeType);
        if (list == null)
        {
            return false;
        }
        PlayerInfo best = null;
        foreach (PlayerInfo p in list)
        {
            if (p.IsMyself)
            {
                continue;
            }
            // The list is sorted, so the first rival seen is the top one.
            if (best == null)
            {
                best = p;
            }
            // Keeps the lowest score still above myScore, which is the next rival to overtake.
            // With rivals at 9000, 6000 and 4000 and myScore 5000, it picks 6000.
            if (p.Score > myScore && (ahead == null || p.Score < ahead.Score))
            {
                ahead = p;
            }
        }
        if (ahead != null)
        {
            return true;
        }
        // When nobody is ahead, the top rival is returned with false; it is null if the round has
        // no rivals.
        ahead = best;
        return false;
    }

    #endregion

    #region 世界排名

    /// <summary>世界排名之外的模拟人数</summary>
    public const int WorldPlayers = 20000;
    /// <summary>自己附近名次列表中自己所在的行</summary>
    public const int MyRow = 20;

    /// <summary>自己的总积分在世界中的名次（0 = 没有积分或没有世界数据）</summary>
    private static int MyWorldRank(List<PlayerInfo> worldTop, int totalScore)
    {
        // 0 means no rank: the player has no points, or there is no world data.
        if (totalScore <= 0 || worldTop == null || worldTop.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < worldTop.Count; i++)
        {
            // The first entry the total reaches gives the rank. With tops of 900, 500 and 200, a
            // total of 600 is rank 2.
            if (totalScore >= worldTop[i].Score)
            {
                return i + 1;
            }
        }
        // Below the last entry the rank is extrapolated, and last is at least 1. With a total of
        // 100, a last score of 200 and 3 entries, below is 0.5 and the rank is 3 + 1 + 10000 =
        // 10004.
        float last = Math.Max(worldTop[worldTop.Count - 1].Score, 1f);
        float below = Math.Clamp(1f - totalScore / last, 0f, 1f);
        return worldTop.Count + 1 + (int)(WorldPlayers * below);
    }

    /// <summary>除自己以外的第 j 名（1 起），世界数据之后按积分线性递减模拟</summary>
    private static PlayerInfo OtherAt(List<PlayerInfo> worldTop, int j)
    {
        if (j <= worldTop.Count)
        {
            return worldTop[j - 1];
        }
        float last = worldTop[worldTop.Count - 1].Score;
        PlayerInfo p = new PlayerInfo();
        // For example, j = 35 takes names[35 % 30] and adds the suffix 35.
        p.Name = names[j % names.Length] + (j % 97);
        p.ImageIndex = j % 10;
        // Scores fall linearly from the last real score. With a last score of 200, 3 entries and j
        // = 10003, the score is 200 × (1 − 10000/20000) = 100.
        p.Score = Math.Max(0, (int)(last * (1f - (float)(j - worldTop.Count) / WorldPlayers)));
        return p;
    }

    /// <summary>第一行的名次：自己排在第 MyRow 行（名次不足时更靠前）</summary>
    private static int FirstRank(int myRank)
    {
        // With rank 100 the list starts at 80 and the player's row index is 20; with rank 15 it
        // starts at 1.
        return Math.Max(1, myRank - MyRow);
    }

    /// <summary>自己附近的 count 个名次（自己那一行 IsMyself）；没有名次时为空</summary>
    public static List<PlayerInfo> GetMyWorldRanking(int count, int totalScore)
    {
        List<PlayerInfo> list = new List<PlayerInfo>();
        List<PlayerInfo> worldTop = RankingAttributeConfig.GetInstance().GetWorldRankingData();
        int myRank = MyWorldRank(worldTop, totalScore);
        if (myRank == 0)
        {
            return list;
        }
        int first = FirstRank(myRank);
        for (int rank = first; rank < first + count; rank++)
        {
            if (rank < myRank)
            {
                list.Add(OtherAt(worldTop, rank));
            }
            else if (rank == myRank)
            {
                PlayerInfo me = new PlayerInfo();
                me.IsMyself = true;
                me.Name = Myself.Name;
                me.ImageIndex = Myself.ImageIndex;
                me.Score = totalScore;
                list.Add(me);
            }
            else
            {
                // Ranks after the player use rank − 1, because the player takes one place and
                // pushes everyone below down by one.
                list.Add(OtherAt(worldTop, rank - 1));
            }
        }
        return list;
    }

    /// <summary>
    /// 与 GetMyWorldRanking 配合的编号基数：第 i 行显示为 rankingNum - 50 + i，即第一行的名次 + 50；
    /// 0 = 没有名次。总积分取存档 TotalRankingScore。
    /// </summary>
    public static int GetMyWorldRankingNum(List<PlayerInfo> worldTop)
    {
        // Reads the total from the save rather than taking it as an argument, unlike
        // GetMyWorldRanking.
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0);
        int myRank = MyWorldRank(worldTop, totalScore);
        if (myRank == 0)
        {
            return 0;
        }
        // For example, rank 100 gives 80 + 50 = 130, so row i shows as 80 + i.
        return FirstRank(myRank) + 50;
    }

    #endregion
}
