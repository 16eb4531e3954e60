// Stand-in for the game-server client (reachability and server clock): answers from this machine, nothing goes out.
using System;
using UnityEngine;

public static partial class NetService
{
    public delegate void Callback(bool isOk);

    /// <summary>服务器时钟相对本机时钟的偏移（host/测试可设置，默认 0）</summary>
    public static TimeSpan ClockOffset = TimeSpan.Zero;

    /// <summary>网络是否可达：按 Application.internetReachability 立即回调</summary>
    public static void IsNetReachable(Callback cb)
    {
        bool isOk = Application.internetReachability != NetworkReachability.NotReachable;
        if (cb != null)
        {
            cb(isOk);
        }
    }

    /// <summary>服务器时间：本机时钟加偏移</summary>
    public static DateTime TimeNow
    {
        get { return DateTime.Now + ClockOffset; }
    }
}
