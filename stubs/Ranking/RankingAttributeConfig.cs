// Stand-in for the world-ranking server: serves the list in Servers/WorldRanking.txt (name, score, head) when the network is reachable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class RankingAttributeConfig
{
    /// <summary>服务器上的世界排名（host 可改）；每行：名字 TAB 总积分 TAB 头像序号 0..9，# 开头为注释</summary>
    public static string ServerPath = Path.Combine(AppContext.BaseDirectory, "Servers", "WorldRanking.txt");

    /// <summary>本次获取已完成</summary>
    public static bool isGetXmlOver = false;

    private static RankingAttributeConfig instance;
    private List<PlayerInfo> worldRanking = new List<PlayerInfo>();

    /// <summary>取实例并重新获取世界排名（无网络时 isGetXmlOver 保持 false）</summary>
    public static RankingAttributeConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new RankingAttributeConfig();
        }
        instance.Fetch();
        return instance;
    }

    /// <summary>按积分从高到低</summary>
    public List<PlayerInfo> GetWorldRankingData()
    {
        return worldRanking;
    }

    private void Fetch()
    {
        isGetXmlOver = false;
        worldRanking = new List<PlayerInfo>();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        List<PlayerInfo> list = new List<PlayerInfo>();
        try
        {
            if (!File.Exists(ServerPath))
            {
                return;
            }
            foreach (string raw in File.ReadAllLines(ServerPath))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split('\t');
                if (f.Length < 3)
                {
                    continue;
                }
                PlayerInfo p = new PlayerInfo();
                p.Name = f[0].Trim();
                p.Score = int.Parse(f[1].Trim(), CultureInfo.InvariantCulture);
                p.ImageIndex = Math.Clamp(int.Parse(f[2].Trim(), CultureInfo.InvariantCulture), 0, 9);
                list.Add(p);
            }
        }
        catch (Exception e)
        {
            Debug.Log("RankingAttributeConfig fetch failed: " + e.Message);
            return;
        }
        list.Sort(delegate(PlayerInfo a, PlayerInfo b) { return b.Score.CompareTo(a.Score); });
        worldRanking = list;
        isGetXmlOver = true;
    }
}
