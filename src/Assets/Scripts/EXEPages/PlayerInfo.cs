/// <summary>
/// 排名里的一位玩家：名字、分数、头像序号（0..9，对应 UIPublic.HeadIcon）。
/// </summary>
public class PlayerInfo
{
    public string Name;
    public int ImageIndex;
    public bool IsMyself;

    /// <summary>
    /// Virtual, so the rival subclass can work out its score from play time instead of storing it.
    /// </summary>
    public virtual float Score { get; set; }

    /// <summary>false = 已撞车出局（只有精英对决的对手会出局）</summary>
    public virtual bool isPlaying
    {
        get { return true; }
    }
}
