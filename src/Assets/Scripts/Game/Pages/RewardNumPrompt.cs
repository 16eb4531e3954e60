/*
 * Computes the counts shown as badges for claimable login, online and achievement rewards. The
 * login count is 1 when the saved award date is missing or earlier than today. The online count
 * comes from OnlineRewardConfig and is 0 outside Chinese, and the achievement count comes from
 * AchievementRewardConfig.
 */
using System;

/// <summary>
/// 主界面和奖励窗口上的提示数字：可领取的登录、在线、成就奖励数。
/// </summary>
public static class RewardNumPrompt
{
    /// <summary>今天的登录奖励还没领取时为 1</summary>
    public static int getLoginRewardNum()
    {
        string awardDate = PlayerGameStatusSys.GetString(GameDataKey.IsTodayAward.ToString());
        if (string.IsNullOrEmpty(awardDate))
        {
            return 1;
        }
        // DateTime.Parse uses the current culture and throws FormatException if the saved text is
        // not a date.
        return DateTime.Parse(awardDate).Date < DateTime.Today ? 1 : 0;
    }

    /// <summary>可领取的在线奖励数（表还没下载时顺便去下载）；非中文版没有在线奖励，为 0</summary>
    public static int getOnlneRewardNum()
    {
        if (Localization.language != "Chinese")
        {
            return 0;
        }
        // Without refresh, getInstance may only start a download and returns null until ParseXml
        // has built the table, so the count is 0 in that case.
        OnlineRewardConfig config = OnlineRewardConfig.getInstance(false);
        return config != null ? config.getOnlineRewardNum() : 0;
    }

    /// <summary>可领取的成就奖励数</summary>
    public static int getAchievementRewardNum()
    {
        return AchievementRewardConfig.getInstance(true).getAchievementRewardNum();
    }
}
