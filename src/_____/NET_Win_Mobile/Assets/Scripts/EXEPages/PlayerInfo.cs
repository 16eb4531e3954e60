/// <summary>
/// 排名里的一位玩家：名字、分数、头像序号（0..9，对应 UIPublic.HeadIcon）。
/// </summary>
public class PlayerInfo
{
    public string Name;
    public int ImageIndex;
    public bool IsMyself;

    private float score;
    private bool playing = true;

    public virtual float Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>false = 已撞车出局</summary>
    public virtual bool isPlaying
    {
        get { return playing; }
        set { playing = value; }
    }
}
