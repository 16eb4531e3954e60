/// <summary>
/// Values follow declaration order, InvinciblePur 0 to WholePeople 11; add new entries last.
/// </summary>
public enum VirtualCurrencyType
{
	InvinciblePur,		//无敌道具
	MissilePur,			//导弹道具
	NitrogenPur,		//氮气道具
	MotoUpgradePur,		//摩托车改装次数
	MotoTopLevelPur,	//摩托车最高级
	ScenesUnlockedPur,	//场景解锁
	MotoUnlockedPur,	//摩托车解锁
	SaveMePur,			//续命钻
	ByGoldIn,			//金币买体力
	ByEmeraldIn,		//宝石买体力
	ElitePK,
	WholePeople
}
