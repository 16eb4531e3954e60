/// <summary>
/// Each value is a distinct power of two, so modes can be OR-ed together; 2 and 32 have no member.
/// </summary>
public enum ModeType
{
    Unknown = 0,
    Distance = 1, 	//距离模式
    OverCar = 4,  	//过车数模式
    Score = 8,		//分数模式
    PerfectOverCar = 16,	//极限过车模式
    Gold = 64, 	//金币模式
    Boss = 128,       //BOSS生存模式
}
