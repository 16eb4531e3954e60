using UnityEngine;
using System.Collections;

/// <summary>
/// 成就表：进度来自保存的统计数据，达成与领取的状态保存在 AchievementsStatus（"状态#状态#..."）
/// </summary>
public class AchievementRewardConfig
{
    private static AchievementRewardConfig instance = null;

    /// <summary>
    /// Keys are boxed ints 0..Count-1 and contiguous, so loops over Count and lookups with an int
    /// index find every entry.
    /// </summary>
    public Hashtable rewardTable = new Hashtable();                 //序号 0..Count-1 -> AchievementAttribute

    private AchievementRewardConfig()
    {
        // Array order sets the index and the position in the AchievementsStatus string. Reordering
        // or inserting entries moves saved statuses onto other achievements.
        AchievementAttribute[] table = new AchievementAttribute[]
        {
            new AchievementAttribute(0, 10000, PropType.Gold, 1000, "初出茅庐", "Road Rookie", "累计行驶{0}米", "Ride {0} m in total"),
            new AchievementAttribute(1, 100000, PropType.Emerald, 5, "千里独行", "Long Rider", "累计行驶{0}米", "Ride {0} m in total"),
            new AchievementAttribute(2, 20, PropType.Gold, 2000, "百发百中", "Sharpshooter", "用导弹击飞{0}辆车", "Knock {0} cars away with missiles"),
            new AchievementAttribute(3, 10, PropType.Gold, 1000, "铜墙铁壁", "Iron Wall", "使用护盾{0}次", "Use the shield {0} times"),
            new AchievementAttribute(4, 10, PropType.Gold, 1000, "天雷滚滚", "Thunder Strike", "使用导弹{0}次", "Fire missiles {0} times"),
            new AchievementAttribute(5, 10, PropType.Gold, 1000, "风驰电掣", "Nitro Fan", "使用氮气{0}次", "Use nitrogen {0} times"),
            new AchievementAttribute(6, 20, PropType.Gold, 2000, "乐此不疲", "Regular Racer", "比赛{0}次", "Race {0} times"),
            new AchievementAttribute(7, 500, PropType.Gold, 1000, "拾金者", "Coin Picker", "拾取{0}枚金币", "Pick up {0} coins"),
            new AchievementAttribute(8, 20000, PropType.Gold, 2000, "聚宝盆", "Treasure Bowl", "比赛中收集{0}金币", "Collect {0} gold in races"),
            new AchievementAttribute(9, 50000, PropType.Emerald, 5, "腰缠万贯", "Rich Rider", "比赛奖励累计{0}金币", "Win {0} gold in race rewards"),
            new AchievementAttribute(10, 30000, PropType.Gold, 2000, "礼多人不怪", "Gift Lover", "累计获赠{0}金币", "Receive {0} gold in gifts"),
            new AchievementAttribute(11, 3, PropType.Gold, 1000, "常来常往", "Welcome Back", "连续登录{0}天", "Log in {0} days in a row"),
            new AchievementAttribute(12, 7, PropType.Emerald, 3, "风雨无阻", "Every Day", "连续登录{0}天", "Log in {0} days in a row"),
            new AchievementAttribute(13, 5, PropType.Gold, 1000, "死里逃生", "Second Chance", "救赎{0}次", "Use save-me {0} times"),
            new AchievementAttribute(14, 100, PropType.Gold, 2000, "超车达人", "Overtaker", "超车{0}次", "Overtake {0} cars"),
            new AchievementAttribute(15, 30, PropType.Emerald, 3, "惊险超车", "Near Miss", "完美超车{0}次", "Make {0} perfect overtakes"),
            new AchievementAttribute(16, 10, PropType.Gold, 3000, "过关斩将", "Level Breaker", "通过{0}个关卡", "Pass {0} levels"),
            new AchievementAttribute(17, 3, PropType.Emerald, 5, "收藏家", "Collector", "拥有{0}辆摩托车", "Own {0} motorbikes"),
            new AchievementAttribute(18, 10, PropType.Emerald, 10, "金杯大师", "Gold Cup Master", "获得{0}个金杯", "Win {0} gold cups"),
            new AchievementAttribute(19, 3600, PropType.Gold, 3000, "车迷", "Motor Fan", "累计比赛{0}秒", "Race for {0} s in total"),
            new AchievementAttribute(20, 10000, PropType.Emerald, 10, "竞速之星", "Racing Star", "竞速排名积分达到{0}", "Reach {0} ranking points"),
        };
        for (int i = 0; i < table.Length; i++)
        {
            rewardTable[i] = table[i];
        }
    }

    /// <summary>取得成就表；refresh 为 true 时按统计数据重算状态</summary>
    public static AchievementRewardConfig getInstance(bool refresh)
    {
        if (instance == null)
        {
            instance = new AchievementRewardConfig();
            // A new instance is always refreshed, whatever the caller passed.
            refresh = true;
        }
        if (refresh)
        {
            instance.Refresh();
        }
        return instance;
    }

    /// <summary>可领取的成就数</summary>
    public int getAchievementRewardNum()
    {
        int count = 0;
        for (int i = 0; i < rewardTable.Count; i++)
        {
            if (((AchievementAttribute)rewardTable[i]).RewardStatus == Config.RewardDataConfig.CanReceive)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>领取第 index 项：发放奖励，状态改为已领取并保存；不可领取时返回 false</summary>
    public bool Receive(int index)
    {
        // index must be 0..Count-1.
        AchievementAttribute attr = (AchievementAttribute)rewardTable[index];
        if (attr.RewardStatus != Config.RewardDataConfig.CanReceive)
        {
            return false;
        }
        if (attr.RewardProp == PropType.Emerald)
        {
            GameConfig.Products.EmeraldCount += attr.RewardAmount;
            // Also counted as present. For gold this feeds GoldByPresent, which is the progress of
            // condition 10, so claiming gold rewards moves that achievement forward.
            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(),
                PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString()) + attr.RewardAmount);
        }
        else
        {
            GameConfig.Products.GoldCount += attr.RewardAmount;
            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(),
                PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()) + attr.RewardAmount);
        }
        TalkingDataControl.TDReward(attr.RewardAmount, RewardType.AchievementReward, attr.RewardProp);
        // The status is changed before Save so the saved string holds it.
        attr.RewardStatus = Config.RewardDataConfig.HasReceived;
        Save();
        PlayerGameStatusSys.Flush();
        // Tells other pages to recount claimable rewards.
        Config.RewardDataConfig.updateRewardCount = true;
        return true;
    }

    private void Refresh()
    {
        // No saved string gives one empty entry. A failed TryParse leaves status at 0, and entries
        // past the saved length keep NoReceive.
        string[] saved = (PlayerGameStatusSys.GetString(GameDataKey.AchievementsStatus.ToString()) ?? string.Empty).Split('#');
        bool changed = false;
        for (int i = 0; i < rewardTable.Count; i++)
        {
            AchievementAttribute attr = (AchievementAttribute)rewardTable[i];
            int status = Config.RewardDataConfig.NoReceive;
            if (i < saved.Length)
            {
                int.TryParse(saved[i], out status);
            }
            attr.Progress = GetProgress(attr.ConditionType);
            //达成过的成就一直可领取，直到领取为止
            if (status == Config.RewardDataConfig.NoReceive && attr.Progress >= attr.Target)
            {
                status = Config.RewardDataConfig.CanReceive;
                changed = true;
            }
            attr.RewardStatus = status;
        }
        // Saved without Flush; Receive flushes after it saves.
        if (changed)
        {
            Save();
        }
    }

    private void Save()
    {
        string[] status = new string[rewardTable.Count];
        for (int i = 0; i < rewardTable.Count; i++)
        {
            status[i] = ((AchievementAttribute)rewardTable[i]).RewardStatus.ToString();
        }
        PlayerGameStatusSys.SetString(GameDataKey.AchievementsStatus.ToString(), string.Join("#", status));
    }

    private static int GetInt(GameDataKey key)
    {
        return PlayerGameStatusSys.GetInt(key.ToString(), 0);
    }

    private static int GetProgress(int conditionType)
    {
        switch (conditionType)
        {
            case 0:
            case 1:
                // Distance is stored as a float and truncated here.
                return (int)PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString());
            case 2: return GetInt(GameDataKey.UseMissileCar);
            case 3: return GetInt(GameDataKey.UseInvincibleCount);
            case 4: return GetInt(GameDataKey.UseMissileCount);
            case 5: return GetInt(GameDataKey.UseNitrogenCount);
            case 6: return GetInt(GameDataKey.PlayCount);
            case 7: return GetInt(GameDataKey.gainGold);
            case 8: return GetInt(GameDataKey.GoldByCollect);
            case 9: return GetInt(GameDataKey.GoldByGameOver);
            case 10: return GetInt(GameDataKey.GoldByPresent);
            case 11:
            case 12:
                return GetInt(GameDataKey.CombeLoginTimes);
            case 13: return GetInt(GameDataKey.SaveMeCount);
            case 14: return GetInt(GameDataKey.OverCount);
            case 15: return GetInt(GameDataKey.PerfectOverCarCount);
            case 16:
                {
                    int passed = 0;
                    for (int i = 0; i < GameConfig.Levels.Count; i++)
                    {
                        // A level counts as passed when its Ranking is below 4.
                        if (GameConfig.Levels[i].Ranking < 4)
                        {
                            passed++;
                        }
                    }
                    return passed;
                }
            case 17: return GameConfig.Motos.UnLockCount;
            case 18: return GameConfig.Scenes.GoldCupCount;
            case 19: return (int)PlayerGameStatusSys.GetFloat(GameDataKey.GamePlayTotalTime.ToString());
            case 20: return GetInt(GameDataKey.TotalRankingScore);
        }
        // An unknown condition type has progress 0.
        return 0;
    }
}
