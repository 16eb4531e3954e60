// Stand-in for the online-reward table server: "downloads" the XML file at ServerPath when the network is reachable.
using System;
using System.IO;
using UnityEngine;

public partial class OnlineRewardConfig
{
    /// <summary>服务器上的在线奖励表（host 可改）</summary>
    public static string ServerPath = Path.Combine(AppContext.BaseDirectory, "Servers", "OnlineReward.xml");

    /// <summary>无网络或文件不在时返回 null</summary>
    private static string Download()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return null;
        }
        try
        {
            return File.Exists(ServerPath) ? File.ReadAllText(ServerPath) : null;
        }
        catch (Exception e)
        {
            Debug.Log("OnlineRewardConfig download failed: " + e.Message);
            return null;
        }
    }
}
