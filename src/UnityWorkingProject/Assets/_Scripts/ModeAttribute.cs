/// <summary>
/// 一种比赛模式（所有场景共用同一组模式）。
/// </summary>
public class ModeAttribute
{
    public ModeType ModeType;
    public int TimeLimit;           // 秒，0 = 不限时
    public int FinishCondation;     // 目标：米、车辆、分数、金币；BOSS 模式为 BOSS 血量
    public int[] Rank;              // 金、银、铜、过关 四档：限时为最长秒数（升序），不限时为最低成绩（降序，Rank[0] = 目标）
    public int[][] GoldBox;         // GoldBox[r] = 名次 r 的宝箱金币（3 - r 个）
    public int NewResult;           // 过关奖励金币
    private string descChinese;
    private string descEnglish;

    public ModeAttribute(ModeType modeType, int timeLimit, int finishCondation, int[] rank, int[][] goldBox, int newResult,
        string descChinese, string descEnglish)
    {
        ModeType = modeType;
        TimeLimit = timeLimit;
        FinishCondation = finishCondation;
        Rank = rank;
        GoldBox = goldBox;
        NewResult = newResult;
        this.descChinese = descChinese;
        this.descEnglish = descEnglish;
    }

    /// <summary>关卡提示：{0} = FinishCondation，{1} = TimeLimit</summary>
    public string Desc
    {
        get { return Localization.language == "Chinese" ? descChinese : descEnglish; }
    }
}
