public enum ProductType
{
	Product1 = 0,
	Product2 = 1,
	Product3 = 2,
	Product4 = 3,
	Product5 = 4,
	Product6 = 5,
	Product7 = 6, 
	/// <summary>
	/// Packs continue right after Product7 in one numeric range, 7 to 14, so numbers must stay
	/// unique across both groups.
	/// </summary>
	GiftBeginner = 7, //新手礼包
	GiftMiddle = 8, //中级礼包
	GiftSuper = 9, //超值礼包
	GiftSilver = 10, //白银礼包
	SuitSpecial = 11, //至尊大礼包
	SuitMissile = 12, //定向导弹礼包
	SuitNitrogen = 13, //氮气礼包
	SuitInvincible = 14 //无敌礼包
}
