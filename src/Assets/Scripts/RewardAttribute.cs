/// <summary>
/// 在线奖励表的一行（服务器 XML 的一个 Reward 节点）。
/// RewardStatus 取 Config.RewardDataConfig 的 0 未达成、1 可领取、2 已领取、3 已结束；
/// 设为 2（领取）时记入存档 OnlineRewardStatus。
/// </summary>
public class RewardAttribute
{
    public string Id;
    public string RewardTitle;
    public string RewardDesc;
    /// <summary>奖励数量；条件 11/12 时是最近一次购买数量的倍数（如 "0.2"）</summary>
    public string RewardAmount;
    /// <summary>条件类型，见 OnlineRewardConfig.Progress</summary>
    public int ConditionType;
    /// <summary>当前进度（不超过目标）</summary>
    public int ConditionContent;
    /// <summary>目标</summary>
    public int ConditionCompare;
    /// <summary>0 金币，1 宝石，2 护盾，3 导弹，4 氮气</summary>
    public int RewardType;
    /// <summary>本地时间，过后未领取的奖励结束（空 = 不结束）</summary>
    public System.DateTime EndTime = System.DateTime.MaxValue;

    private int rewardStatus;

    public int RewardStatus
    {
        get { return rewardStatus; }
        set
        {
            rewardStatus = value;
            if (value == Config.RewardDataConfig.HasReceived)
            {
                OnlineRewardConfig.SaveReceived(Id);
            }
        }
    }

    /// <summary>按条件刷新进度和状态（不写存档）</summary>
    public void Refresh(bool received, System.DateTime now)
    {
        int progress = OnlineRewardConfig.Progress(ConditionType);
        ConditionContent = progress < ConditionCompare ? progress : ConditionCompare;
        if (received)
        {
            rewardStatus = Config.RewardDataConfig.HasReceived;
        }
        else if (now > EndTime)
        {
            rewardStatus = Config.RewardDataConfig.HasEnded;
        }
        else if (progress >= ConditionCompare)
        {
            rewardStatus = Config.RewardDataConfig.CanReceive;
        }
        else
        {
            rewardStatus = Config.RewardDataConfig.NoReceive;
        }
    }
}
