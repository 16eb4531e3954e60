public enum AwardType
{
    /// <summary>
    /// Null and First are both 0, so they compare equal and turning 0 into a name cannot tell them
    /// apart.
    /// </summary>
    Null = 0,
    First = 0,       //未兑换
    Good = 1,        //兑换未收下
    Better = 2,      //已收下
    Best = 3,        //领取过 
    Super = 4,       //礼品兑换超时
    AcceptedSuccess = 5      //收下 做任务后按钮状态变化
}
