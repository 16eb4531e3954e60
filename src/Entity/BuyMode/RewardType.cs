/// <summary>
/// Reward sources with explicit values 0 to 7, one per reward channel.
/// </summary>
public enum RewardType{
	BeginnerReward = 0,
	DailyLoginReward = 1,
	OnlineReward = 2,
	AchievementReward = 3,
	GameExchangeReward = 4,
	GamePlayReward = 5,
	WholePeopleReward = 6,
	ElitePKReward = 7
}
