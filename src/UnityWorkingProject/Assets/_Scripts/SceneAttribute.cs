/// <summary>
/// 一个场景：表格数据 + 存档中的解锁状态（锦标赛里用金币解锁，第一个场景默认开放）。
/// </summary>
public class SceneAttribute
{
    public int Index;
    public string DataKey;          // 统计用前缀
    public int Price;               // 解锁所需金币
    public int UnLockCupCount;      // 关卡地图上进入本场景第一关所需的金杯数
    private string nameChinese;
    private string nameEnglish;

    public SceneAttribute(int index, string nameChinese, string nameEnglish, int price, int unLockCupCount)
    {
        Index = index;
        // The prefix is 1-based, so index 0 stores its flag under "Scene1Unlocked".
        DataKey = "Scene" + (index + 1);
        this.nameChinese = nameChinese;
        this.nameEnglish = nameEnglish;
        Price = price;
        UnLockCupCount = unLockCupCount;
    }

    public string Name
    {
        get { return Localization.language == "Chinese" ? nameChinese : nameEnglish; }
    }

    public bool Unlocked
    {
        // Index 0 always reads as unlocked, so setting false on the first scene has no effect on
        // this getter.
        get { return Index == 0 || PlayerGameStatusSys.GetBool(DataKey + "Unlocked", false); }
        set
        {
            PlayerGameStatusSys.SetBool(DataKey + "Unlocked", value);
            PlayerGameStatusSys.Flush();
        }
    }
}
