/// <summary>
/// 一个关卡（场景 × 模式）的存档记录：解锁、名次、最好成绩。
/// </summary>
public class LevelAttribute
{
    public int Index;

    public LevelAttribute(int index)
    {
        Index = index;
    }

    /// <summary>
    /// Keys are "Level" + Index + name, so Index 12 stores its ranking under "Level12Ranking" and
    /// each level keeps its own entries in the save file.
    /// </summary>
    private string Key(string name)
    {
        return "Level" + Index + name;
    }

    /// <summary>
    /// 第一关总是开放；前一关过关（名次 &lt; 4）后开放；场景的第一关还需要足够的金杯。
    /// 也可以直接设置（金币关开始时打开下一关）。
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            // A stored Unlocked flag or Index 0 returns true at once, so setting the property to
            // true opens a level no matter how the earlier levels went.
            if (Index == 0 || PlayerGameStatusSys.GetBool(Key("Unlocked"), false))
                return true;
            // This reads the previous level's Ranking, which defaults to 4, so a level stays
            // locked until the one before it has been cleared with a ranking below 4.
            if (GameConfig.Levels[Index - 1].Ranking >= 4)
                return false;
            int modeCount = GameConfig.Modes.Count;
            // Levels are laid out scene by scene with one level per mode, so Index % modeCount ==
            // 0 marks a scene's first level. With 5 modes, Index 5 is scene 1's first level and
            // needs GoldCupCount >= Scenes[1].UnLockCupCount.
            if (Index % modeCount == 0)
                return GameConfig.Scenes.GoldCupCount >= GameConfig.Scenes[Index / modeCount].UnLockCupCount;
            return true;
        }
        set
        {
            PlayerGameStatusSys.SetBool(Key("Unlocked"), value);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>0 金杯，1 银杯，2 铜杯，3 过关无杯，4 未过关（默认）</summary>
    public int Ranking
    {
        // There is no range check on set; every set also calls Flush, which rewrites the save
        // file.
        get { return PlayerGameStatusSys.GetInt(Key("Ranking"), 4); }
        set
        {
            PlayerGameStatusSys.SetInt(Key("Ranking"), value);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>最好成绩（限时关为最短时间），0 = 无</summary>
    public int Score
    {
        get { return PlayerGameStatusSys.GetInt(Key("Score"), 0); }
        set
        {
            PlayerGameStatusSys.SetInt(Key("Score"), value);
            PlayerGameStatusSys.Flush();
        }
    }
}
