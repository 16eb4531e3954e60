/*
 * Holds the online reward table built from downloaded XML and works out each row's status from
 * saved progress and the saved list of claimed ids. getInstance keeps trying Download until it
 * gets non-empty text; ParseXml must then run on that text to fill rewardTable, keyed
 * 0..RewardLength-1, and create the instance, and until then getInstance returns null. Claimed ids
 * are kept in one '#'-joined save string: LoadReceived splits it, and SaveReceived appends to it
 * when a RewardAttribute status is set to received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 在线奖励表：从服务器下载 XML（Download，见下载部分），Page3ShowPage 在 hasDownloaded 后调用 ParseXml。
/// 状态由条件计算，领取记录保存在存档 OnlineRewardStatus（已领取的 Id，以 # 分隔）。
///
/// XML：
/// &lt;OnlineRewards&gt;
///   &lt;Reward Id="r1" ConditionType="3" ConditionCompare="10" RewardType="0" RewardAmount="2000" EndTime="2030-12-31"
///           Title="中文标题" TitleEn="English title" Desc="中文描述" DescEn="English text" /&gt;
/// &lt;/OnlineRewards&gt;
/// EndTime、ConditionCompare（默认 1）、英文文字可省略。
/// </summary>
public partial class OnlineRewardConfig
{
    /// <summary>
    /// Set only after Download returns non-empty text, so an empty result is retried on the next
    /// getInstance.
    /// </summary>
    public static bool hasDownloaded = false;
    public static bool hasLoaded = false;
    public static Hashtable rewardTable = new Hashtable();
    public static int RewardLength = 0;

    private static OnlineRewardConfig instance;
    private static string downloadedXml;

    /// <summary>
    /// 表已解析时返回实例（refresh 为 true 时先按当前条件刷新状态）；
    /// 还没下载到时（有网络）重新下载，返回 null。
    /// </summary>
    public static OnlineRewardConfig getInstance(bool refresh)
    {
        if (!hasDownloaded)
        {
            string xml = Download();
            if (!string.IsNullOrEmpty(xml))
            {
                downloadedXml = xml;
                hasDownloaded = true;
            }
        }
        if (instance == null)
        {
            return null;
        }
        if (refresh)
        {
            instance.RefreshStatus();
        }
        return instance;
    }

    /// <summary>解析下载到的 XML，建立 rewardTable（int 键 0..RewardLength-1）</summary>
    public static void ParseXml()
    {
        Hashtable table = new Hashtable();
        int count = 0;
        XmlDocument doc = new XmlDocument();
        // Needs downloadedXml from a successful download.
        doc.LoadXml(downloadedXml);
        bool chinese = Localization.language == "Chinese";
        // Only element children named Reward become rows, so the integer keys stay contiguous even
        // when other nodes are present.
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement e = node as XmlElement;
            if (e == null || e.Name != "Reward")
            {
                continue;
            }
            RewardAttribute ra = new RewardAttribute();
            // Without an Id attribute, the row index is used as text, e.g. the third Reward gets
            // "2"; rows that share an Id are all marked received once any of them is claimed,
            // because the check is by Id.
            ra.Id = Attr(e, "Id", count.ToString());
            // The ConditionType default of 2 is always met (Progress returns 1); a non-numeric
            // value makes int.Parse throw.
            ra.ConditionType = int.Parse(Attr(e, "ConditionType", "2"), CultureInfo.InvariantCulture);
            ra.ConditionCompare = int.Parse(Attr(e, "ConditionCompare", "1"), CultureInfo.InvariantCulture);
            ra.RewardType = int.Parse(Attr(e, "RewardType", "0"), CultureInfo.InvariantCulture);
            ra.RewardAmount = Attr(e, "RewardAmount", "0");
            string title = Attr(e, "Title", string.Empty);
            string desc = Attr(e, "Desc", string.Empty);
            // A non-Chinese game uses TitleEn, and falls back to Title when that attribute is
            // absent.
            ra.RewardTitle = chinese ? title : Attr(e, "TitleEn", title);
            ra.RewardDesc = chinese ? desc : Attr(e, "DescEn", desc);
            string end = Attr(e, "EndTime", string.Empty);
            if (end.Length > 0)
            {
                // Without EndTime the row keeps DateTime.MaxValue and never becomes ended.
                ra.EndTime = DateTime.Parse(end, CultureInfo.InvariantCulture);
            }
            table[count] = ra;
            count++;
        }

        // The table and count are replaced only after the whole loop, so a parse exception leaves
        // the previous table in place.
        rewardTable = table;
        RewardLength = count;
        instance = new OnlineRewardConfig();
        instance.RefreshStatus();
        hasLoaded = true;
        Config.RewardDataConfig.isOnlineXmlParseCompleted = true;
        Config.RewardDataConfig.updateRewardCount = true;
    }

    /// <summary>可领取的奖励数</summary>
    public int getOnlineRewardNum()
    {
        // Refreshes first, so the count reflects the current progress, clock and claimed ids.
        RefreshStatus();
        int num = 0;
        for (int i = 0; i < RewardLength; i++)
        {
            RewardAttribute ra = (RewardAttribute)rewardTable[i];
            if (ra.RewardStatus == Config.RewardDataConfig.CanReceive)
            {
                num++;
            }
        }
        return num;
    }

    private void RefreshStatus()
    {
        List<string> received = LoadReceived();
        // The reward's EndTime is compared with NetService.TimeNow here, not with the device
        // clock.
        DateTime now = NetService.TimeNow;
        for (int i = 0; i < RewardLength; i++)
        {
            RewardAttribute ra = (RewardAttribute)rewardTable[i];
            ra.Refresh(received.Contains(ra.Id), now);
        }
    }

    /// <summary>
    /// 条件进度：0 累计里程（米），3 比赛次数，4 比赛中拾取的金币，5 累计超车，6 连续登录天数；
    /// 无进度显示的条件达成为 1 否则 0：1 已首次购买，2 无条件，11 最近买过金币，12 最近买过宝石，19 已设置竞速昵称。
    /// </summary>
    public static int Progress(int conditionType)
    {
        // Counting conditions return their raw value; Refresh then caps what it shows at the
        // target, e.g. 4200 m against a 3000 target shows 3000.
        switch (conditionType)
        {
            case 0:
                // The saved float distance is truncated, e.g. 1234.9 becomes 1234.
                return (int)PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString(), 0f);
            case 1:
                // The flag defaults to true, so this gives 0 until IsFirstPurchase is saved as
                // false.
                return PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true) ? 0 : 1;
            case 2:
                return 1;
            case 3:
                return PlayerGameStatusSys.GetInt(GameDataKey.PlayCount.ToString(), 0);
            case 4:
                return PlayerGameStatusSys.GetInt(GameDataKey.gainGold.ToString(), 0);
            case 5:
                return PlayerGameStatusSys.GetInt(GameDataKey.OverCount.ToString(), 0);
            case 6:
                return PlayerGameStatusSys.GetInt(GameDataKey.CombeLoginTimes.ToString(), 0);
            case 11:
                return PlayerGameStatusSys.GetInt(GameDataKey.NearestPurGoldCount.ToString(), 0) > 0 ? 1 : 0;
            case 12:
                return PlayerGameStatusSys.GetInt(GameDataKey.NearestPurEmeraldCount.ToString(), 0) > 0 ? 1 : 0;
            case 19:
                return string.IsNullOrEmpty(PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString())) ? 0 : 1;
            default:
                // Unknown condition types give 0, so a row with a positive target stays
                // not-yet-met.
                return 0;
        }
    }

    private static List<string> LoadReceived()
    {
        List<string> list = new List<string>();
        string saved = PlayerGameStatusSys.GetString(GameDataKey.OnlineRewardStatus.ToString(), string.Empty);
        // Empty pieces are skipped: an empty save gives an empty list, and "a##b" gives a and b.
        foreach (string id in saved.Split('#'))
        {
            if (id.Length > 0)
            {
                list.Add(id);
            }
        }
        return list;
    }

    /// <summary>记下已领取（由领取时 RewardStatus = 2 调用；页面随后 Flush）</summary>
    public static void SaveReceived(string id)
    {
        List<string> list = LoadReceived();
        // A null id or one already stored is not added again; the method only sets the string, and
        // flushing is left to the caller.
        if (id == null || list.Contains(id))
        {
            return;
        }
        list.Add(id);
        PlayerGameStatusSys.SetString(GameDataKey.OnlineRewardStatus.ToString(), string.Join("#", list.ToArray()));
    }

    private static string Attr(XmlElement e, string name, string def)
    {
        return e.HasAttribute(name) ? e.GetAttribute(name) : def;
    }
}
