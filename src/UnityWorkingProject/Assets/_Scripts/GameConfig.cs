/*
 * Holds the fixed tables for motorcycles, scenes, modes and products, plus one level record per
 * scene-and-mode pair; each collection is created on first access through GameConfig. The current
 * motorcycle, scene and mode indexes live in PlayerGameStatusSys and are flushed on every set, and
 * LevelCollection.CurrentIndex splits a level number into those scene and mode indexes. The gold
 * and emerald balances read and write the save directly, without a flush.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏数据表（摩托车、场景、模式、关卡、商品）和进度。表格写在这里，进度保存在 PlayerGameStatusSys。
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// These stay null until their property is first read.
    /// </summary>
    private static MotoCollection motos = null;
    private static SceneCollection scenes = null;
    private static ModeCollection modes = null;
    private static LevelCollection levels = null;
    private static ProductCollection products = null;

    public static MotoCollection Motos
    {
        get
        {
            if (motos == null)
                motos = new MotoCollection();
            return motos;
        }
    }

    public static SceneCollection Scenes
    {
        get
        {
            if (scenes == null)
                scenes = new SceneCollection();
            return scenes;
        }
    }

    public static ModeCollection Modes
    {
        get
        {
            if (modes == null)
                modes = new ModeCollection();
            return modes;
        }
    }

    public static LevelCollection Levels
    {
        get
        {
            if (levels == null)
                levels = new LevelCollection();
            return levels;
        }
    }

    public static ProductCollection Products
    {
        get
        {
            if (products == null)
                products = new ProductCollection();
            return products;
        }
    }
}

/// <summary>6 辆摩托车</summary>
public class MotoCollection
{
    /// <summary>
    /// A motorcycle's index is its position in this array, so rows must stay in order; each row has
    /// five upgrade costs to match its five level bar arrays.
    /// </summary>
    private MotoAttribute[] items = new MotoAttribute[]
    {
        //                 buy type   price   upgrade cost (gold, level -> level+1)    top  min km/h max km/h nitro  gold   missile  level 0 bars      levels 1..5 bars (top speed, acceleration, weight %)
        new MotoAttribute(0, "Gold",    8000, new int[] { 1500, 2500, 4000, 6000, 8000 },     20,  60f, 160f, false, false, false, new int[] { 40, 35, 30 },
            new int[][] { new int[] { 44, 39, 34 }, new int[] { 48, 43, 38 }, new int[] { 52, 47, 42 }, new int[] { 56, 51, 46 }, new int[] { 60, 55, 50 } }),
        new MotoAttribute(1, "Gold",   30000, new int[] { 3000, 5000, 7500, 10000, 13000 },   30,  70f, 180f, false, true,  false, new int[] { 50, 45, 40 },
            new int[][] { new int[] { 54, 49, 44 }, new int[] { 58, 53, 48 }, new int[] { 62, 57, 52 }, new int[] { 66, 61, 56 }, new int[] { 70, 65, 60 } }),
        new MotoAttribute(2, "Gold",   60000, new int[] { 5000, 8000, 11000, 15000, 20000 },  40,  80f, 200f, true,  false, false, new int[] { 58, 54, 48 },
            new int[][] { new int[] { 62, 58, 52 }, new int[] { 66, 62, 56 }, new int[] { 70, 66, 60 }, new int[] { 74, 70, 64 }, new int[] { 78, 74, 68 } }),
        new MotoAttribute(3, "Emerald",  100, new int[] { 8000, 12000, 16000, 21000, 27000 }, 50,  90f, 220f, true,  true,  false, new int[] { 66, 62, 56 },
            new int[][] { new int[] { 70, 66, 60 }, new int[] { 74, 70, 64 }, new int[] { 78, 74, 68 }, new int[] { 82, 78, 72 }, new int[] { 86, 82, 76 } }),
        new MotoAttribute(4, "Emerald",  200, new int[] { 12000, 17000, 23000, 30000, 38000 }, 60, 100f, 240f, false, true,  true,  new int[] { 74, 70, 64 },
            new int[][] { new int[] { 78, 74, 68 }, new int[] { 82, 78, 72 }, new int[] { 86, 82, 76 }, new int[] { 90, 86, 80 }, new int[] { 94, 90, 84 } }),
        new MotoAttribute(5, "Emerald",  300, new int[] { 16000, 22000, 30000, 40000, 50000 }, 80, 110f, 260f, true,  true,  true,  new int[] { 80, 78, 72 },
            new int[][] { new int[] { 84, 82, 76 }, new int[] { 88, 86, 80 }, new int[] { 92, 90, 84 }, new int[] { 96, 94, 88 }, new int[] { 100, 98, 92 } }),
    };

    public int Count
    {
        get { return items.Length; }
    }

    public MotoAttribute this[int index]
    {
        get { return items[index]; }
    }

    public int CurrentIndex
    {
        // The saved index is not checked, so it must stay within 0..Count-1, or Current throws.
        get { return PlayerGameStatusSys.GetInt(GameDataKey.CurrentMotoIndex.ToString(), 0); }
        set
        {
            PlayerGameStatusSys.SetInt(GameDataKey.CurrentMotoIndex.ToString(), value);
            // Each set is flushed at once so the selection is kept on disk.
            PlayerGameStatusSys.Flush();
        }
    }

    public MotoAttribute Current
    {
        get { return items[CurrentIndex]; }
    }

    /// <summary>已拥有的摩托车数</summary>
    public int UnLockCount
    {
        get
        {
            // Counts the Unlocked motorcycles from the start of the table to the end, not just the
            // current one.
            int n = 0;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Unlocked)
                    n++;
            }
            return n;
        }
    }
}

/// <summary>4 个场景</summary>
public class SceneCollection
{
    /// <summary>
    /// A scene's index is its position in this array, and the level index is built from it.
    /// </summary>
    private SceneAttribute[] items = new SceneAttribute[]
    {
        //                 名称      name              金币解锁  金杯
        new SceneAttribute(0, "公园", "Park",                 0,  0),
        new SceneAttribute(1, "雪山", "Snow Mountain",    20000,  4),
        new SceneAttribute(2, "小镇", "Town",             40000, 10),
        new SceneAttribute(3, "末日", "Doomsday",         60000, 16),
    };

    public int Count
    {
        get { return items.Length; }
    }

    public SceneAttribute this[int index]
    {
        get { return items[index]; }
    }

    public int CurrentIndex
    {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.CurrentSceneIndex.ToString(), 0); }
        set
        {
            PlayerGameStatusSys.SetInt(GameDataKey.CurrentSceneIndex.ToString(), value);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>得到金杯（名次 0）的关卡数</summary>
    public int GoldCupCount
    {
        // Counts gold cups over every level of every scene, so the total can reach Levels.Count.
        get
        {
            int n = 0;
            LevelCollection levels = GameConfig.Levels;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Ranking == 0)
                    n++;
            }
            return n;
        }
    }
}

/// <summary>比赛模式，所有场景共用；关卡序号 = 场景 × Count + 模式</summary>
public class ModeCollection
{
    /// <summary>
    /// The level number is scene × 8 + mode with these 8 rows, e.g. scene 2, mode 3 gives 19, and 4
    /// scenes give 32 levels.
    /// </summary>
    private ModeAttribute[] items = new ModeAttribute[]
    {
        //                ModeType                   秒   目标   名次（金 银 铜 过关）                 宝箱金币（金杯 3 个，银杯 2 个，铜杯 1 个）                                        过关金币
        new ModeAttribute(ModeType.Distance,         0, 1500, new int[] { 1500, 1200, 800, 400 },  new int[][] { new int[] { 300, 200, 100 }, new int[] { 150, 100 }, new int[] { 80 } },   200,
            "不限时间，跑完[454545]{0}[-]米", "Ride [454545]{0}[-] m, no time limit"),
        new ModeAttribute(ModeType.OverCar,          0,   20, new int[] { 20, 15, 10, 5 },         new int[][] { new int[] { 300, 200, 100 }, new int[] { 150, 100 }, new int[] { 80 } },   200,
            "超越[454545]{0}[-]辆车", "Overtake [454545]{0}[-] cars"),
        new ModeAttribute(ModeType.Distance,       150, 3000, new int[] { 100, 120, 135, 150 },    new int[][] { new int[] { 400, 300, 200 }, new int[] { 200, 150 }, new int[] { 100 } }, 300,
            "在[454545]{1}[-]秒内跑完[454545]{0}[-]米", "Ride [454545]{0}[-] m within [454545]{1}[-] s"),
        new ModeAttribute(ModeType.Gold,            60,  500, new int[] { 40, 50, 55, 60 },        new int[][] { new int[] { 400, 300, 200 }, new int[] { 200, 150 }, new int[] { 100 } }, 300,
            "在[454545]{1}[-]秒内收集[454545]{0}[-]金币", "Collect [454545]{0}[-] gold within [454545]{1}[-] s"),
        new ModeAttribute(ModeType.PerfectOverCar,   0,   15, new int[] { 15, 10, 6, 3 },          new int[][] { new int[] { 500, 400, 300 }, new int[] { 300, 200 }, new int[] { 150 } }, 400,
            "极限超越[454545]{0}[-]辆车", "Make [454545]{0}[-] perfect overtakes"),
        new ModeAttribute(ModeType.Score,          120, 8000, new int[] { 80, 95, 110, 120 },      new int[][] { new int[] { 500, 400, 300 }, new int[] { 300, 200 }, new int[] { 150 } }, 400,
            "在[454545]{1}[-]秒内得到[454545]{0}[-]分", "Score [454545]{0}[-] points within [454545]{1}[-] s"),
        new ModeAttribute(ModeType.OverCar,          0,   50, new int[] { 50, 35, 25, 12 },        new int[][] { new int[] { 600, 500, 400 }, new int[] { 400, 300 }, new int[] { 200 } }, 500,
            "超越[454545]{0}[-]辆车", "Overtake [454545]{0}[-] cars"),
        new ModeAttribute(ModeType.Boss,           180,   20, new int[] { 100, 130, 160, 180 },    new int[][] { new int[] { 800, 600, 500 }, new int[] { 500, 400 }, new int[] { 300 } }, 800,
            "在[454545]{1}[-]秒内击败BOSS（[454545]{0}[-]点血）", "Defeat the boss ([454545]{0}[-] HP) within [454545]{1}[-] s"),
    };

    public int Count
    {
        get { return items.Length; }
    }

    public ModeAttribute this[int index]
    {
        get { return items[index]; }
    }

    public int CurrentIndex
    {
        // This index is saved under the literal key "CurrentModeIndex", not a GameDataKey name.
        get { return PlayerGameStatusSys.GetInt("CurrentModeIndex", 0); }
        set
        {
            PlayerGameStatusSys.SetInt("CurrentModeIndex", value);
            PlayerGameStatusSys.Flush();
        }
    }

    public ModeAttribute Current
    {
        get { return items[CurrentIndex]; }
    }

    public ModeType CurrentType
    {
        get { return Current.ModeType; }
    }
}

/// <summary>关卡记录：Scenes.Count × Modes.Count 个</summary>
public class LevelCollection
{
    private LevelAttribute[] items = null;

    private LevelAttribute[] Items
    {
        get
        {
            if (items == null)
            {
                // Sized from both tables on first use (4 × 8 = 32), and each record receives its
                // own index.
                items = new LevelAttribute[GameConfig.Scenes.Count * GameConfig.Modes.Count];
                for (int i = 0; i < items.Length; i++)
                    items[i] = new LevelAttribute(i);
            }
            return items;
        }
    }

    public int Count
    {
        get { return Items.Length; }
    }

    public LevelAttribute this[int index]
    {
        get { return Items[index]; }
    }

    public LevelAttribute this[int scene, int mode]
    {
        // Example: scene 1, mode 2 gives 1 × 8 + 2 = 10; mode must be below Modes.Count, or the
        // index lands in the next scene's range.
        get { return Items[scene * GameConfig.Modes.Count + mode]; }
    }

    /// <summary>当前场景、当前模式的关卡</summary>
    public LevelAttribute Current
    {
        get { return this[GameConfig.Scenes.CurrentIndex, GameConfig.Modes.CurrentIndex]; }
    }

    /// <summary>设置关卡序号即设置当前场景和模式</summary>
    public int CurrentIndex
    {
        set
        {
            // Example: 19 sets scene 19 / 8 = 2 and mode 19 % 8 = 3; each of the two sets flushes
            // on its own.
            GameConfig.Scenes.CurrentIndex = value / GameConfig.Modes.Count;
            GameConfig.Modes.CurrentIndex = value % GameConfig.Modes.Count;
        }
    }
}

/// <summary>15 个计费商品（每个 ProductType 一个）和玩家的金币、宝石</summary>
public class ProductCollection
{
    /// <summary>
    /// The indexer uses (int)type, so this row order must match the ProductType values, and
    /// Product1 to Product7 must be contiguous for GetProduct.
    /// </summary>
    private ProductAttribute[] items = new ProductAttribute[]
    {
        //                   type                        名称            name                    元  原价   金币  宝石 氮气 无敌 导弹
        new ProductAttribute(ProductType.Product1,       "金币礼包",     "Gold Pack",              2,  4,   6000,   0,  0,  0,  0),
        new ProductAttribute(ProductType.Product2,       "大金币礼包",   "Big Gold Pack",          6, 10,  20000,   0,  0,  0,  0),
        new ProductAttribute(ProductType.Product3,       "超大金币礼包", "Huge Gold Pack",        10, 20,  40000,   0,  0,  0,  0),
        new ProductAttribute(ProductType.Product4,       "宝石礼包",     "Emerald Pack",           6,  6,      0,  30,  0,  0,  0),
        new ProductAttribute(ProductType.Product5,       "小额礼包",     "Small Value Pack",       4,  8,  10000,  10,  0,  0,  0),
        new ProductAttribute(ProductType.Product6,       "特惠礼包",     "Value Pack",            10, 20,  30000,  30,  0,  0,  0),
        new ProductAttribute(ProductType.Product7,       "豪华礼包",     "Deluxe Pack",           20, 40,  60000,  80,  0,  0,  0),
        new ProductAttribute(ProductType.GiftBeginner,   "新手礼包",     "Beginner Gift",          6, 12,   5000,   0,  3,  3,  3),
        new ProductAttribute(ProductType.GiftMiddle,     "中级礼包",     "Middle Gift",           10, 20,  10000,   0,  5,  5,  5),
        new ProductAttribute(ProductType.GiftSuper,      "超值礼包",     "Super Gift",            20, 40,  20000,  20, 10, 10, 10),
        new ProductAttribute(ProductType.GiftSilver,     "白银礼包",     "Silver Gift",           15, 30,  15000,   0,  8,  8,  8),
        new ProductAttribute(ProductType.SuitSpecial,    "至尊大礼包",   "Supreme Suit",          10, 30,      0,   0, 10, 10, 10),
        new ProductAttribute(ProductType.SuitMissile,    "定向导弹礼包", "Missile Suit",           4,  8,      0,   0,  2,  2, 10),
        new ProductAttribute(ProductType.SuitNitrogen,   "氮气礼包",     "Nitrogen Suit",          4,  8,      0,   0, 10,  2,  2),
        new ProductAttribute(ProductType.SuitInvincible, "无敌礼包",     "Invincible Suit",        4,  8,      0,   0,  2, 10,  2),
    };

    public ProductAttribute this[ProductType type]
    {
        get { return items[(int)type]; }
    }

    /// <summary>金币（存档键 "Gold"）</summary>
    public int GoldCount
    {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()); }
        set { PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), value); }
    }

    /// <summary>宝石（存档键 "Emerald"）</summary>
    public int EmeraldCount
    {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()); }
        set { PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), value); }
    }

    /// <summary>
    /// 商店里（Product1..Product7）能补足这么多金币和宝石的最便宜商品；没有时返回 null。
    /// </summary>
    public ProductAttribute GetProduct(int gold, int emerald)
    {
        // A product must cover every amount that is positive, and the strict < keeps the earlier
        // product when prices tie.
        ProductAttribute best = null;
        for (int i = (int)ProductType.Product1; i <= (int)ProductType.Product7; i++)
        {
            ProductAttribute p = items[i];
            if (gold > 0 && p.GoldCount < gold)
                continue;
            if (emerald > 0 && p.EmeraldCount < emerald)
                continue;
            // When neither gold nor emeralds are asked for, every product is skipped and null is
            // returned.
            if (gold <= 0 && emerald <= 0)
                continue;
            if (best == null || p.Price < best.Price)
                best = p;
        }
        return best;
    }
}
