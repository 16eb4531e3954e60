// Stand-in for the billing SDK's purchase call on a product: answers unpaid unless BillingStandIn.AnswerPaid is set.
using UnityEngine;

public partial class ProductAttribute
{
    public void Pay(EventListener.Callback onSuccess, EventListener.Callback onFail, EventListener.Callback onCancel)
    {
        Pay(onSuccess, onFail, onCancel, null);
    }

    public void Pay(EventListener.Callback onSuccess, EventListener.Callback onFail, EventListener.Callback onCancel, object argument)
    {
        if (!BillingStandIn.AnswerPaid)
        {
            Debug.Log("Billing: " + Type + " not paid");
            if (onFail != null)
                onFail(argument);
            return;
        }

        Debug.Log("Billing: " + Type + " paid");
        Apply();
        if (GoldCount > 0)
            PlayerGameStatusSys.SetInt(GameDataKey.NearestPurGoldCount.ToString(), GoldCount);
        if (EmeraldCount > 0)
            PlayerGameStatusSys.SetInt(GameDataKey.NearestPurEmeraldCount.ToString(), EmeraldCount);
        PlayerGameStatusSys.Flush();
        if (onSuccess != null)
            onSuccess(argument);
    }
}
