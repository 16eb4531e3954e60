/*
 * Gives the time since a competition round began, from the start time kept in the save, and
 * formats the time left until a deadline. An unknown start falls back to DateTime.MinValue, which
 * gives a span far larger than any round.
 */
using System;

/// <summary>
/// 全民竞速每轮 12 小时：距本轮开始（存档中的开始时间）已过去的时间。
/// 从未参加时开始时间为 MinValue，得到的时间远大于 12 小时，即没有进行中的一轮。
/// </summary>
public static partial class NetService
{
    public static TimeSpan GameResidueGoldTime
    {
        get { return SinceStart(GameDataKey.CompetitionGoldStartTime); }
    }

    public static TimeSpan GameResidueJewelTime
    {
        get { return SinceStart(GameDataKey.CompetitionJewelStartTime); }
    }

    private static TimeSpan SinceStart(GameDataKey key)
    {
        DateTime start = PlayerGameStatusSys.Get<DateTime>(key.ToString(), DateTime.MinValue);
        return TimeNow - start;
    }

    /// <summary>距 end 还剩的时间，按 时:分:秒 显示；已过则为 00:00:00</summary>
    public static string TimeLeftText(DateTime end)
    {
        TimeSpan left = TimeSpan.FromTicks(Math.Max(0, (end - TimeNow).Ticks));
        // The hours are not wrapped at 24. For example, 27 h 5 min 3 s shows as "27:05:03".
        return ((int)left.TotalHours).ToString("00") + left.ToString(@"\:mm\:ss");
    }
}
