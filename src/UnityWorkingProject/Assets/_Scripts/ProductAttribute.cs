/// <summary>
/// 一个计费商品：内容和价格；Apply() 把内容加到玩家身上。Pay() 属于计费 SDK。
/// </summary>
public partial class ProductAttribute
{
    public ProductType Type;
    public int Price;               // 元
    public int PrePrice;            // 原价
    public int GoldCount;           // 包含的金币
    public int EmeraldCount;        // 包含的宝石
    public int NitrogenCount;
    public int InvincibleCount;
    public int MissileCount;
    private string nameChinese;
    private string nameEnglish;

    public ProductAttribute(ProductType type, string nameChinese, string nameEnglish, int price, int prePrice,
        int goldCount, int emeraldCount, int nitrogenCount, int invincibleCount, int missileCount)
    {
        Type = type;
        this.nameChinese = nameChinese;
        this.nameEnglish = nameEnglish;
        Price = price;
        PrePrice = prePrice;
        GoldCount = goldCount;
        EmeraldCount = emeraldCount;
        NitrogenCount = nitrogenCount;
        InvincibleCount = invincibleCount;
        MissileCount = missileCount;
    }

    public string Name
    {
        get { return Localization.language == "Chinese" ? nameChinese : nameEnglish; }
    }

    /// <summary>已格式化的价格，直接显示</summary>
    public string FormattedPrice
    {
        // The price is whole yuan. For example, Price 6 shows as "¥6.00".
        get { return "¥" + Price + ".00"; }
    }

    /// <summary>发放商品内容（每调用一次发放一次）</summary>
    public void Apply()
    {
        // Gold and emeralds are added to the totals on GameConfig.Products. Consumable items go
        // into the save store through AddStock.
        if (GoldCount > 0)
            GameConfig.Products.GoldCount += GoldCount;
        if (EmeraldCount > 0)
            GameConfig.Products.EmeraldCount += EmeraldCount;
        AddStock(GameDataKey.Nitrogen, NitrogenCount);
        AddStock(GameDataKey.Invincible, InvincibleCount);
        AddStock(GameDataKey.Missile, MissileCount);
        // One Flush at the end saves all the stock changes together. Calling Apply twice grants
        // the contents twice.
        PlayerGameStatusSys.Flush();
    }

    private static void AddStock(GameDataKey key, int count)
    {
        // Zero or negative counts are ignored. The key is the enum member's name, such as
        // "Nitrogen", and a missing key counts as 0 before the add.
        if (count > 0)
            PlayerGameStatusSys.SetInt(key.ToString(), PlayerGameStatusSys.GetInt(key.ToString()) + count);
    }
}
