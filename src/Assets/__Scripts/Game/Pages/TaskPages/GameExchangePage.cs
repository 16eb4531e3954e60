/*
 * Redeems a gift code typed into the reward window. OnClickExchange checks the code length and
 * network, asks GameExchange for the goods, credits gold, emeralds and three items to the save,
 * posts the code back, reports each reward, then flushes and shows the result. Credit, Report and
 * ShowResult all read the counts array in the same order: gold, emerald, nitrogen, invincible,
 * missile.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 奖励窗口第 3 页：礼品码兑换。
/// 子物体（在奖励窗口下）：ContentBgSprite/Content3/ExchangeInput（UIInput）、
/// ContentBgSprite/Content3/ExchangeButton、ContentBgSprite/Content3/ResultLabel（UILabel）。
/// </summary>
public class GameExchangePage : MonoBehaviour
{
    private UIInput input;
    private UILabel resultLabel;

    void Awake()
    {
        // The paths are relative to this object, so the script must sit on the window root.
        Transform content = transform.FindChild("ContentBgSprite/Content3");
        input = content.FindChild("ExchangeInput").GetComponent<UIInput>();
        resultLabel = content.FindChild("ResultLabel").GetComponent<UILabel>();
        UIEventListener.Get(content.FindChild("ExchangeButton").gameObject).onClick = OnClickExchange;
    }

    void OnEnable()
    {
        // Clears the previous result each time the page is shown.
        resultLabel.text = string.Empty;
    }

    private void OnClickExchange(GameObject button)
    {
        string code = input.value.Trim();
        // The code is trimmed before the length check, and a wrong length shows a message without
        // any network call.
        if (code.Length != GameExchangeConfig.ExchangeCodeLength)
        {
            resultLabel.text = Localization.Get("ExchangeLength");
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowResult(ExchangeCode.Exchange_Network, null);
            return;
        }

        Hashtable goods = GameExchange.GetExchangeCode(Config.AppID, Config.DevicesID, code);
        // A null reply is shown as an invalid code.
        if (goods == null)
        {
            ShowResult(ExchangeCode.Exchange_Input, null);
            return;
        }

        int[] counts = new int[]
        {
            Count(goods, GameExchangeConfig.GoodsGoldKey),
            Count(goods, GameExchangeConfig.GoodsEmeraldKey),
            Count(goods, GameExchangeConfig.GoodsNitrogenKey),
            Count(goods, GameExchangeConfig.GoodsInvincibleKey),
            Count(goods, GameExchangeConfig.GoodsMissileKey)
        };
        Credit(counts);
        GameExchange.PostExchangeCode(Config.AppID, Config.DevicesID, code);
        Report(counts);
        // A single Flush follows all the SetInt calls made in Credit.
        PlayerGameStatusSys.Flush();
        // The input is cleared only after a successful redeem, so a rejected code stays in the
        // field.
        input.value = string.Empty;
        ShowResult(ExchangeCode.Exchange_Null, counts);
    }

    private void Credit(int[] counts)
    {
        if (counts[0] > 0)
        {
            // Gold is added both to the balance and to the GoldByPresent tally; emeralds follow
            // the same pattern.
            GameConfig.Products.GoldCount += counts[0];
            PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()) + counts[0]);
        }
        if (counts[1] > 0)
        {
            GameConfig.Products.EmeraldCount += counts[1];
            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString()) + counts[1]);
        }
        AddProp(GameDataKey.Nitrogen, counts[2]);
        AddProp(GameDataKey.Invincible, counts[3]);
        AddProp(GameDataKey.Missile, counts[4]);
    }

    /// <summary>
    /// Counts of 0 are skipped, so the save is not touched.
    /// </summary>
    private void AddProp(GameDataKey key, int count)
    {
        if (count > 0)
        {
            PlayerGameStatusSys.SetInt(key.ToString(), PlayerGameStatusSys.GetInt(key.ToString()) + count);
        }
    }

    private void Report(int[] counts)
    {
        // Each types entry sits at the same index as its count, so each report pairs an amount
        // with the right item.
        PropType[] types = new PropType[] { PropType.Gold, PropType.Emerald, PropType.Nitrogen, PropType.Invincible, PropType.Missile };
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] > 0)
            {
                TalkingDataControl.TDReward(counts[i], RewardType.GameExchangeReward, types[i]);
            }
        }
    }

    private void ShowResult(ExchangeCode result, int[] counts)
    {
        switch (result)
        {
            case ExchangeCode.Exchange_Null:
                // The format's placeholders {0} to {4} receive the counts in array order.
                resultLabel.text = string.Format(Localization.Get("ExchangeSuccess"), counts[0], counts[1], counts[2], counts[3], counts[4]);
                break;
            case ExchangeCode.Exchange_Network:
                resultLabel.text = Localization.Get("ExchangeNetwork");
                break;
            default:
                resultLabel.text = Localization.Get("ExchangeInput");
                break;
        }
    }

    private static int Count(Hashtable goods, string key)
    {
        int n;
        object v = goods[key];
        // A missing, non-numeric, zero or negative value gives 0, while " 50 " gives 50.
        return v != null && int.TryParse(v.ToString().Trim(), out n) && n > 0 ? n : 0;
    }
}
