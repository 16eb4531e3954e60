// Stand-in for the billing SDK's Utility: reports a fixed payment channel.
public static class Utility
{
    public static PaymentType PaymentType
    {
        get { return PaymentType.IAB; }
    }
}
