// Stand-in for the TalkingData analytics SDK: logs each event.
using UnityEngine;

public static class TalkingDataControl
{
    public static void TDReward(double amount, RewardType reason, PropType item)
    {
        Debug.Log("TalkingData: reward " + amount + " " + item + " (" + reason + ")");
    }

    public static void TDVirtualCurrencyPurchase(string item, int count, int price)
    {
        Debug.Log("TalkingData: purchase " + item + " x" + count + " for " + price + " " + PropType.Gold);
    }

    public static void TDVirtualCurrencyPurchase(string item, int count, int price, PropType currency)
    {
        Debug.Log("TalkingData: purchase " + item + " x" + count + " for " + price + " " + currency);
    }

    public static void TDMissionBengin(string mission)
    {
        Debug.Log("TalkingData: mission begin " + mission);
    }

    public static void TDMissionCompleted(string mission)
    {
        Debug.Log("TalkingData: mission completed " + mission);
    }

    public static void TDMissionFailed(string mission)
    {
        Debug.Log("TalkingData: mission failed " + mission);
    }

    public static void TDAccount(int level)
    {
        Debug.Log("TalkingData: account level " + level);
    }
}
