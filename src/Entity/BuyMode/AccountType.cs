public enum AccountType
{
	/// <summary>
	/// 匿名用户类型
	/// </summary>
	ANONYMOUS = 0,
	/// <summary>
	/// 已注册用户
	/// </summary>
	REGISTERED = 1,
	/// <summary>
	/// 第三方，类型待定
	/// </summary>
	SINA_WEIBO = 2,
	/// <summary>
	/// 腾讯开放平台用户
	/// </summary>
	QQ = 3,
	/// <summary>
	/// 腾讯微博用户
	/// </summary>
	QQ_WEIBO = 4,
	/// <summary>
	/// 91手机用户
	/// </summary>
	ND91 = 5,

	/// <summary>
	/// Values jump from 5 to 11: 6 to 10 have no member, and TYPE1 to TYPE10 run 11 to 20.
	/// </summary>
	TYPE1 = 11,
	TYPE2 = 12,
	TYPE3 = 13,
	TYPE4 = 14,
	TYPE5 = 15,
	TYPE6 = 16,
	TYPE7 = 17,
	TYPE8 = 18,
	TYPE9 = 19,
	TYPE10 = 20,
}
