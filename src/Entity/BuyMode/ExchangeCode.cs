/// <summary>
/// 0 表示兑换成功，1 表示网络异常，2 表示数据异常，数据取反码
/// </summary>
public enum ExchangeCode{
	/// <summary>
	/// Zero here means exchange succeeded, not an empty or missing result.
	/// </summary>
	Exchange_Null = 0,
	Exchange_Network = 1,
	Exchange_Input = 2
}
