// Stand-in for the billing SDK's answer: unpaid unless a test switches it to paid.
public static class BillingStandIn
{
    /// <summary>false (default): every Pay fails. Only tests set it to true: Pay then succeeds.</summary>
    public static bool AnswerPaid = false;
}
