/// <summary>
/// 一项成就：条件类型、目标、奖励和状态（Config.RewardDataConfig 的 0 未达成，1 可领取，2 已领取）
/// </summary>
public class AchievementAttribute
{
    public int ConditionType;                   //条件类型 0..20
    public int Target;                          //目标数
    public int Progress;                        //当前进度（由统计数据计算）
    public PropType RewardProp;                 //奖励类型：Gold 或 Emerald
    public int RewardAmount;                    //奖励数量
    /// <summary>
    /// Set by AchievementRewardConfig from the saved status string.
    /// </summary>
    public int RewardStatus;

    private string titleCn;
    private string titleEn;
    private string descCn;
    private string descEn;

    public AchievementAttribute(int conditionType, int target, PropType rewardProp, int rewardAmount,
        string titleCn, string titleEn, string descCn, string descEn)
    {
        ConditionType = conditionType;
        Target = target;
        RewardProp = rewardProp;
        RewardAmount = rewardAmount;
        this.titleCn = titleCn;
        this.titleEn = titleEn;
        this.descCn = descCn;
        this.descEn = descEn;
    }

    public string RewardTitle
    {
        // Every language other than "Chinese" uses the English text.
        get { return Localization.language == "Chinese" ? titleCn : titleEn; }
    }

    //成就描述，{0} 为目标数
    public string RewardDesc
    {
        // The texts are format strings. A literal brace must be doubled, or string.Format throws
        // FormatException.
        get { return string.Format(Localization.language == "Chinese" ? descCn : descEn, Target); }
    }
}
