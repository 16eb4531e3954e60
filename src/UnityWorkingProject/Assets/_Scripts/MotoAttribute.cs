/*
 * Combines the fixed table data for one motorbike with its save-backed unlock flag and upgrade
 * level, and derives its current stats and skill bonuses from that level. Unlocked and Level read
 * PlayerGameStatusSys under keys prefixed by DataKey and flush to disk on every set.
 * CurrPerformance, NitrogenTime, GoldNum and MissileNum are recomputed from Level each time they
 * are read.
 */
using System;

/// <summary>
/// 一辆摩托车：表格数据 + 存档中的解锁状态和改装等级。
/// </summary>
public class MotoAttribute
{
    public int Index;
    public string NameKey;          // 本地化键 "MotoName1".."MotoName6"
    public string DataKey;          // 统计用前缀
    public string BuyType;          // "Gold" 或 "Emerald"
    public int Price;
    public int[] UpgradeCost;       // 金币：从 Level 升到 Level+1
    public int TopLevelCost;        // 宝石：直接升到满级
    public int[] BasePerformance;   // 0 级的三项性能（极速、加速、重量，百分比）
    public int[][] Performance;     // Performance[i] = 第 i+1 级的三项性能
    public float MinSpeed;          // km/h
    public float MaxSpeed;          // km/h
    public bool NitrogenSkill;      // 氮气时间加成
    public bool GoldSkill;          // 金币加成
    public bool MissileSkill;       // 导弹数量加成

    public MotoAttribute(int index, string buyType, int price, int[] upgradeCost, int topLevelCost,
        float minSpeed, float maxSpeed, bool nitrogenSkill, bool goldSkill, bool missileSkill,
        int[] basePerformance, int[][] performance)
    {
        Index = index;
        // The keys are 1-based, so index 0 gives NameKey "MotoName1" and DataKey "Moto1".
        NameKey = "MotoName" + (index + 1);
        DataKey = "Moto" + (index + 1);
        BuyType = buyType;
        Price = price;
        UpgradeCost = upgradeCost;
        TopLevelCost = topLevelCost;
        MinSpeed = minSpeed;
        MaxSpeed = maxSpeed;
        NitrogenSkill = nitrogenSkill;
        GoldSkill = goldSkill;
        MissileSkill = missileSkill;
        BasePerformance = basePerformance;
        Performance = performance;
    }

    public string Name
    {
        get { return Localization.Get(NameKey); }
    }

    public bool Unlocked
    {
        get { return PlayerGameStatusSys.GetBool(DataKey + "Unlocked", false); }
        set
        {
            PlayerGameStatusSys.SetBool(DataKey + "Unlocked", value);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>改装等级 0..5</summary>
    public int Level
    {
        get { return PlayerGameStatusSys.GetInt(DataKey + "Level", 0); }
        set
        {
            // The setter does not clamp the value, and CurrPerformance indexes Performance[Level -
            // 1], so Level must not exceed Performance.Length.
            PlayerGameStatusSys.SetInt(DataKey + "Level", value);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>当前等级的三项性能</summary>
    public int[] CurrPerformance
    {
        // Level 0 uses BasePerformance. Level 3 uses Performance[2].
        get { return Level == 0 ? BasePerformance : Performance[Level - 1]; }
    }

    /// <summary>氮气持续秒数：基础 10 秒，有此技能时每级 +1</summary>
    public int NitrogenTime
    {
        // With the skill, Level 0 gives 11 seconds and Level 2 gives 13. Without it the result is
        // always 10.
        get { return NitrogenSkill ? 10 + Level + 1 : 10; }
    }

    /// <summary>比赛金币加成百分比：有此技能时每级 +10</summary>
    public int GoldNum
    {
        // With the skill, Level 0 gives 10 and Level 5 gives 60.
        get { return GoldSkill ? 10 * (Level + 1) : 0; }
    }

    /// <summary>一次发射的导弹数 1..6：有此技能时每级 +1</summary>
    public int MissileNum
    {
        // With the skill, Level 0 gives 2 and Level 4 reaches the cap of 6, so Level 5 also gives
        // 6. Without the skill the result is always 1.
        get { return MissileSkill ? Math.Min(6, 2 + Level) : 1; }
    }
}
