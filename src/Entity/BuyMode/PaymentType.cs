public enum PaymentType 
{
    /// <summary>
    /// DEFAULT is zero, which an unset payment type also reads as.
    /// </summary>
    DEFAULT = 0,

    IAB = 1,//IAB支付

    ALIPAY = 2,//支付宝

    MM = 3,

    GB = 4,//外部渠道

    CU = 5,

    CT = 6,

    DK = 7,//当乐SDK
}
