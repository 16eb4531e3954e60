/*
 * Runs the seven-day consecutive-login reward on tab 1 of the reward page. The persisted streak
 * count and last claim date decide which day slots show as claimed, and a receive click starts a
 * fill animation whose completion grants the reward. RefreshData, called from OnEnable and from
 * the receive click, recomputes the streak from the stored date and tick count and returns false
 * when today is already claimed. In Update, the OK fill reaching 1 is the one place that saves the
 * new date, tick count and streak, adds the reward and flushes.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class Page12LoginAwards : UIPageBase 
{
    /// <summary>
    /// Slot objects for days 1–7 of the streak; index n of Config.GoldList and Config.GoldType
    /// describes day n+1.
    /// </summary>
    private GameObject day1;
    private GameObject day2;
    private GameObject day3;
    private GameObject day4;
    private GameObject day5;
    private GameObject day6;
    private GameObject day7;
    private GameObject msg;
    private GameObject receiveButton;
    private GameObject flag;
    private UISprite nowNext;
    private UISprite nowOk;
    private UISprite motoSprite;
    /// <summary>
    /// ShowNext and ShowSprint set these to start the fills in Update. Neither flag is cleared;
    /// each fill stops once its sprite reaches 1.
    /// </summary>
    private bool isNext=false;
    private bool isOK=false;
    private bool isAwards = false;

    /// <summary>
    /// Zero-based index of the day to claim next, equal to the number of days already claimed in
    /// the current streak. Awake and RefreshData reset it to 0 at 7 or more, and RefreshData also
    /// resets it when the streak is broken.
    /// </summary>
    private int CombeLoginTimesCount;

    /// <summary>
    /// Stored claim date string; null means no claim was ever recorded.
    /// </summary>
    private string oldAwardsDate;

    /// <summary>
    /// Countdown for hiding msg: nowTimes starts at 2.0 and drops by 1.5 per second, so the message
    /// stays up about 1.33 s.
    /// </summary>
    private bool Waiting;
    private float nowTimes;
    private UIToggle ut;

    /// <summary>
    /// Per-day Gold sprites collected by LoadShowMsgICO on the JinLi and KuPai channels, so the
    /// message icon can copy the atlas and sprite of the day being granted.
    /// </summary>
    private UISprite[] loginSprites = new UISprite[7];

    private void Awake() {
        // Fills each day's Price label from Config.GoldList, then restores the stored streak
        // count. A count of 7 or more is reset to 0 so a completed week starts again at day 1,
        // before the icons and the tab badge are drawn.
        UIEventListener.Get(transform.FindChild("Background/Header/CloseButton").gameObject).onClick = onCloseButton;
        day1 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/OneDay").gameObject;
        day1.transform.FindChild("Price").GetComponent<UILabel>().text = "x"+Config.GoldList[0].ToString();
        day2 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/TwoDay").gameObject;
        day2.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[1].ToString();
        day3 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/ThreeDay").gameObject;
        day3.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[2].ToString();
        day4 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/FourDay").gameObject;
        day4.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[3].ToString();
        day5 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/FiveDay").gameObject;
        // On the JinLi and KuPai channels day 5 gives a motorbike instead of its GoldList amount.
        // Its Gold sprite copies the atlas and sprite of the sibling Copy sprite, and its label
        // shows GameConfig.Motos[2].Name.
        if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
        {
            motoSprite = day5.transform.FindChild("Copy").GetComponent<UISprite>();
            day5.transform.FindChild("Gold").GetComponent<UISprite>().atlas = motoSprite.atlas;
            day5.transform.FindChild("Gold").GetComponent<UISprite>().spriteName = motoSprite.spriteName;
            day5.transform.FindChild("Price").GetComponent<UILabel>().text = GameConfig.Motos[2].Name;
        }
        else
        {
            day5.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[4].ToString();
        }
        day6 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/SixDay").gameObject;
        day6.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[5].ToString();
        day7 = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Center/SevenDay").gameObject;
        day7.transform.FindChild("Price").GetComponent<UILabel>().text = "x" + Config.GoldList[6].ToString();
        receiveButton = transform.FindChild("ContentBgSprite/Content1/LoginAwards/ReceiveButton").gameObject;
        UIEventListener.Get(receiveButton).onClick = onClickReceive;
        msg = transform.FindChild("ContentBgSprite/Content1/LoginAwards/Msg").gameObject;
        CombeLoginTimesCount = PlayerGameStatusSys.GetInt(GameDataKey.CombeLoginTimes.ToString());
        if (CombeLoginTimesCount >= 7)
        {
            CombeLoginTimesCount = 0;
        }
        LoadShowMsgICO();

        LoadShowPrompt();
    }

    private void Update()
    {
        // While HasNotShowing(0) holds, the guide hand follows the tab: hidden on tabs 2 and 3,
        // shown on tab 1, and left as it is on tab 4 or before any tab is chosen (-1).
        if (ComponentFactory.Get<FingerConduct>().HasNotShowing(0))
        {
            if (transform.GetComponent<Page12ChangeControl>().GetShowTab() == 2)
            {
                ComponentFactory.Get<FingerConduct>().gameObject.SetActive(false);
            }
            if (transform.GetComponent<Page12ChangeControl>().GetShowTab() == 3)
            {
                ComponentFactory.Get<FingerConduct>().gameObject.SetActive(false);
            }

            if (transform.GetComponent<Page12ChangeControl>().GetShowTab() == 1)
            {
                ComponentFactory.Get<FingerConduct>().gameObject.SetActive(true);
            }
        }

        if (Waiting)
        {
            nowTimes -= Time.deltaTime * 1.5f;
            if (nowTimes <= 0.0f)
            {
                // Resetting to 2.0 readies the countdown for the next message; RefreshData resets
                // it as well.
                nowTimes = 2.0f;
                Waiting = false;
                msg.SetActive(false);
            }
        }
        // The Next connector fills at 0.5 per second, taking 2 s from empty.
        if (isNext && nowNext.fillAmount < 1)
        {
            nowNext.fillAmount += Time.deltaTime / 2;
        }
        // The OK mark fills at 1 per second. The grant block below runs on the frame the fill
        // reaches exactly 1; after that the outer fillAmount < 1 check keeps it from repeating.
        if (isOK && nowOk.fillAmount < 1)
        {
            nowOk.fillAmount += Time.deltaTime;

            if (nowOk.fillAmount == 1)
            {
                // Order matters here. The message icon, the reward and the saved streak all use
                // CombeLoginTimesCount before it is incremented, so they describe the day being
                // claimed. Example: count 2 → day 3 icon, GoldList[2] granted, CombeLoginTimes
                // saved as 3, and the field then becomes 3.
                LoadShowMsgICO();
                PlayerGameStatusSys.SetString(GameDataKey.IsTodayAward.ToString(), DateTime.Today.Date.ToString());
                // Saves the claim time in whole seconds of Environment.TickCount, which
                // RefreshData uses to detect a claim made less than 1800 s ago.
                PlayerGameStatusSys.SetInt(GameDataKey.DailyLoginTicks.ToString(), Environment.TickCount / 1000);
                PlayerGameStatusSys.SetInt(GameDataKey.CombeLoginTimes.ToString(), CombeLoginTimesCount + 1);
                // GetAwards only changes values; the Flush that follows writes them together with
                // the date and the streak.
                GetAwards();
                PlayerGameStatusSys.Flush();
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "Rewarded";
                if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
                {
                    // Index 4 is day 5, the motorbike day on these channels, so the label shows
                    // its name instead of an amount.
                    if (CombeLoginTimesCount == 4)
                    {
                        msg.transform.FindChild("Label2").GetComponent<UILabel>().text = GameConfig.Motos[2].Name;
                    }
                    else
                    {
                        msg.transform.FindChild("Label2").GetComponent<UILabel>().text = Config.GoldList[CombeLoginTimesCount].ToString();
                    }
                }
                else
                {
                    msg.transform.FindChild("Label2").GetComponent<UILabel>().text = Config.GoldList[CombeLoginTimesCount].ToString();
                }
                CombeLoginTimesCount++;
                // When HasNotShowing(0) holds, the guide moves on to step 1, pointing at
                // TitleMenuBack.
                if (ComponentFactory.Get<FingerConduct>().HasNotShowing(0))
                {
                    ComponentFactory.Get<FingerConduct>().CloseIfShowing();
                    ComponentFactory.Get<FingerConduct>().ShowIfNecessary(1, FingerConductType.TitleMenuBack);
                }
                // Refreshes the Tab1 badge count after the claim.
                LoadShowPrompt();
                isAwards = true;
                // Shows the Rewarded message and starts the countdown that hides it.
                msg.SetActive(true);
                Waiting = true;
            }
        }
    }

    private void OnEnable() {
        // Shows guide step 0 on the receive button if needed. It then recomputes the streak with
        // isflag true, so a day already claimed jumps to tab 4, and registers the back key;
        // OnDisable removes the hook and hides the guide.
        ComponentFactory.Get<FingerConduct>().ShowIfNecessary(0, FingerConductType.Page12Receive);
        RefreshData(false,true);
        hookBackKey();
    }

    private void OnDisable()
    {
        unhookBackKey();
        ComponentFactory.Get<FingerConduct>().Hide();
    }

    private void onCloseButton(GameObject button) {
            gameObject.SetActive(false);
    }

    /// <summary>
    /// The back key closes the page the same way as the close button and returns true.
    /// </summary>
    protected override bool OnBack()
    {
        onCloseButton(null);
        return true;
    }


    /// <summary>
    /// Decides the streak state for today and prepares the slots. It returns false when today is
    /// already claimed, which stops onClickReceive from starting a grant. isShow makes the
    /// HasReceived message appear; isflag switches to tab 4 and records HasShowRewardToday.
    /// </summary>
    private bool RefreshData(bool isShow,bool isflag)
    {
        nowTimes = 2.0f;
        oldAwardsDate = PlayerGameStatusSys.GetString(GameDataKey.IsTodayAward.ToString());
        TimeSpan timeSpan;
        if (oldAwardsDate != null)
        {
            // Counts the days between today and the stored claim date. Once the network clock is
            // past a fixed cutoff, NetService.TimeNow is used instead of the device date for this
            // difference.
            timeSpan = (DateTime.Today.Date - (DateTime.Parse(oldAwardsDate).Date));
            if(NetService.TimeNow.Date > new DateTime(2014,11,1))
                timeSpan = (NetService.TimeNow.Date - (DateTime.Parse(oldAwardsDate).Date));
        }
        else
        {
            // 10 days stands for any gap too large to continue the streak.
            timeSpan = TimeSpan.FromDays(10);
        }

        // A one-day gap still breaks the streak when the tick clock shows the last claim was less
        // than 1800 s ago, e.g. saved 5000, now 5600, while the date moved by a day. The default
        // of -1800 makes the window (-1800, 0), which a non-negative tick count never enters.
        int Ticks = PlayerGameStatusSys.GetInt(GameDataKey.DailyLoginTicks.ToString(), -1800);
        if (Environment.TickCount / 1000 > Ticks && Environment.TickCount / 1000 < Ticks + 1800 && (int)timeSpan.TotalDays == 1)
        {
            timeSpan = TimeSpan.FromDays(10);
        }
        // Tab 1 is selected first on every path; the claimed-today path may then move to tab 4.
        transform.GetComponent<Page12ChangeControl>().ChangeTab(1);
        if (!string.IsNullOrEmpty(oldAwardsDate))
        {
            DateTime now = DateTime.Today;
            DateTime Newnow = now.Date;
            // Today on or before the stored date means the day is already claimed. Past slots are
            // filled, the message switches to HasReceived with no amount or icon, and the method
            // returns false. This check uses the device date, not network time.
            if (Newnow.CompareTo(DateTime.Parse(oldAwardsDate).Date) <= 0)
            {
                LoadDay(CombeLoginTimesCount);
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "HasReceived";
                msg.transform.FindChild("Label1").GetComponent<UILocalize>().value = Localization.Get("HasReceived");
                msg.transform.FindChild("Label2").gameObject.SetActive(false);
                msg.transform.FindChild("Gold").gameObject.SetActive(false);
                if (isflag)
                {
                    transform.GetComponent<Page12ChangeControl>().ChangeTab(4);
                    PlayerGameStatusSys.SetBool(GameDataKey.HasShowRewardToday.ToString(),true);
                    PlayerGameStatusSys.Flush();
                }
                isAwards = true;
                if (isShow)
                {
                    msg.SetActive(true);
                    Waiting = true;
                }
                return false;
            }
        }
        // Exactly one day since the last claim continues the streak: earlier slots are filled and
        // today's Next connector is animated.
        if (!string.IsNullOrEmpty(oldAwardsDate) && (int)timeSpan.TotalDays == 1)
        {
            transform.GetComponent<Page12ChangeControl>().ChangeTab(1);
            LoadDay(CombeLoginTimesCount);
            AwardsShow(CombeLoginTimesCount,false);
            // A count of 7 or more, which a day-7 grant leaves behind, is reset to 0 after
            // drawing. LoadDay and AwardsShow do nothing for such a value.
            if (CombeLoginTimesCount >= 7)
            {
                CombeLoginTimesCount = 0;
            }
        }
        else
        {
            transform.GetComponent<Page12ChangeControl>().ChangeTab(1);
            // Either no claim exists yet or the gap is not one day, so the streak restarts at day
            // 1. The stored count changes only when the next grant saves 1.
            CombeLoginTimesCount = 0;
            LoadDay(CombeLoginTimesCount);
        }
        return true;
    }

    /// <summary>
    /// The grant animation starts only when RefreshData reports today as unclaimed; it then plays
    /// the OK fill on the current day's slot.
    /// </summary>
    private void onClickReceive(GameObject button)
    {
        if (RefreshData(true,false))
            AwardsShow(CombeLoginTimesCount,true);
    }


    /// <summary>
    /// Maps zero-based Day 0–6 to slots day1–day7 (day number Day+1). flag true starts the OK fill
    /// that ends in a grant; flag false starts the Next connector fill; other values do nothing.
    /// </summary>
    private void AwardsShow(int Day,bool flag)
    {
        switch (Day)
        {
            case 0:
                if(flag)
                    ShowSprint(day1,1);
                else
                    ShowNext(day1,1);
                break;
            case 1:
                if (flag)
                    ShowSprint(day2,2);
                else
                    ShowNext(day2,2); 
                break;
            case 2:
                if (flag)
                    ShowSprint(day3, 3);
                else
                    ShowNext(day3, 3);
                break;
            case 3:
                if (flag)
                    ShowSprint(day4,4);
                else
                    ShowNext(day4,4);
                break;
            case 4:
                if (flag)
                    ShowSprint(day5,5);
                else
                    ShowNext(day5,5);
                break;
            case 5:
                if (flag)
                    ShowSprint(day6, 6);
                else
                    ShowNext(day6, 6);
                break;
            case 6:
                if (flag)
                    ShowSprint(day7,7);
                else
                    ShowNext(day7,7);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Marks days 1 to day as claimed by filling their sprites at once. A value of 0 or above 6
    /// marks nothing, so day 7 is never preset.
    /// </summary>
    private void LoadDay(int day)
    {
        switch (day)
        { 
            case 1:
                LoadDayShow(1);
                break;
            case 2:
                LoadDayShow(1);
                LoadDayShow(2);
                break;
            case 3:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                break;
            case 4:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                break;
            case 5:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                LoadDayShow(5);
                break;
            case 6:
                LoadDayShow(1);
                LoadDayShow(2);
                LoadDayShow(3);
                LoadDayShow(4);
                LoadDayShow(5);
                LoadDayShow(6);
                break;
        }
    }

    /// <summary>
    /// Day 1 has only its OK mark filled; days 2–6 get both the Next connector and the OK mark.
    /// </summary>
    private void LoadDayShow(int day)
    {
        switch (day)
        { 
            case 1:
                day1.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 2:
                day2.transform.FindChild("Next").gameObject.GetComponent<UISprite>().fillAmount = 1;
                day2.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 3:
                day3.transform.FindChild("Next").gameObject.GetComponent<UISprite>().fillAmount = 1;
                day3.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 4:
                day4.transform.FindChild("Next").gameObject.GetComponent<UISprite>().fillAmount = 1;
                day4.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 5:
                day5.transform.FindChild("Next").gameObject.GetComponent<UISprite>().fillAmount = 1;
                day5.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
            case 6:
                day6.transform.FindChild("Next").gameObject.GetComponent<UISprite>().fillAmount = 1;
                day6.transform.FindChild("OK").gameObject.GetComponent<UISprite>().fillAmount = 1;
                break;
        }
    }

    private void ShowSprint(GameObject obj,int day)
    {
        nowOk = obj.transform.FindChild("OK").gameObject.GetComponent<UISprite>();
        isOK = true;
    }

    private void ShowNext(GameObject obj,int day)
    {
        // Day 1 gets no Next fill, matching LoadDayShow, which fills only its OK mark.
        if (day != 1)
        {
            nowNext = obj.transform.FindChild("Next").gameObject.GetComponent<UISprite>();
            isNext = true;
        }
    }

    private void LoadShowPrompt()
    {
        // The Tab1 badge shows the count from RewardNumPrompt.getLoginRewardNum and is hidden at
        // 0. The updateRewardCount flag in Config.RewardDataConfig is then raised.
        int promptNum = RewardNumPrompt.getLoginRewardNum();
        if (promptNum != 0)
        {
            transform.FindChild("Tab1/Prompt").gameObject.SetActive(true);
            transform.FindChild("Tab1/Prompt/Label").GetComponent<UILabel>().text = promptNum.ToString();
        }
        else
        {
            transform.FindChild("Tab1/Prompt").gameObject.SetActive(false);
        }
        Config.RewardDataConfig.updateRewardCount = true;
    }

    private void LoadShowMsgICO()
    {
        UISprite newSprite =null;
        // Loops over Config.GoldType, where indices 0–6 pick the matching day's Gold sprite. On
        // JinLi and KuPai the sprites keep their set images (day 5 copied the motorbike in Awake)
        // and are only stored in loginSprites; elsewhere ShowIco sets each one from its type.
        for (int i = 0; i < Config.GoldType.Length; i++)
        {
            switch (i)
            {
                case 0:
                    newSprite = day1.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 1:
                    newSprite =day2.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 2:
                    newSprite =day3.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 3:
                    newSprite =day4.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 4:
                    newSprite =day5.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 5:
                    newSprite =day6.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
                case 6:
                    newSprite =day7.transform.FindChild("Gold").GetComponent<UISprite>();
                    break;
            }
            if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
            {
                loginSprites[i] = newSprite;
            }
            else
            {
                ShowIco(newSprite, Config.GoldType[i]);
            }
        }

        // The message icon follows the day at CombeLoginTimesCount; e.g. count 4 shows day 5's
        // icon.
        if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
        {
            msg.transform.FindChild("Gold").GetComponent<UISprite>().atlas = loginSprites[CombeLoginTimesCount].atlas;
            msg.transform.FindChild("Gold").GetComponent<UISprite>().spriteName = loginSprites[CombeLoginTimesCount].spriteName;
        }
        else
        {
            ShowIco(msg.transform.FindChild("Gold").GetComponent<UISprite>(), Config.GoldType[CombeLoginTimesCount]);
        }
    }

    private void ShowIco(UISprite sprite,string icoType)
    {
        // Unknown types leave the sprite unchanged; Moto changes it only on JinLi and KuPai.
        switch (icoType)
        { 
            case "Gold":
                sprite.spriteName = "landed_coin2";
                break;
            case "Missile":
                sprite.spriteName = "common_props_trick";
                break;
            case "Invincible":
                sprite.spriteName = "common_props_shield";
                break;
            case "Nitrogen":
                sprite.spriteName = "common_props_nitrogen";
                break;
            case "Emerald":
                sprite.spriteName = "landed_gem2";
                break;
            case "Moto":
                if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
                {
                    sprite.spriteName = "gift_moto2";
                }
                break;
        }
    }

    private void GetAwards()
    { 
        // Adds GoldList[count] of the resource named by GoldType[count]. Gold also adds to the
        // GoldByPresent tally, items add to their stored counters, and each logs through
        // TalkingDataControl.TDReward. Moto, on JinLi and KuPai only, unlocks and selects Motos[2]
        // if it is locked, with no log. Nothing here is flushed; the caller does that. Example:
        // GoldType[2] = "Missile" and GoldList[2] = 3 adds 3 to Missile.
        switch (Config.GoldType[CombeLoginTimesCount])
        { 
            case "Gold":
                GameConfig.Products.GoldCount +=Config.GoldList[CombeLoginTimesCount];
                TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount], RewardType.DailyLoginReward, PropType.Gold);
                PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), (Config.GoldList[CombeLoginTimesCount] + PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString())));
                break;
            case "Missile":
                PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), (PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + Config.GoldList[CombeLoginTimesCount]));
                TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount], RewardType.DailyLoginReward, PropType.Missile);
                break;
            case "Invincible":
                PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), (PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + Config.GoldList[CombeLoginTimesCount]));
                TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount], RewardType.DailyLoginReward, PropType.Invincible);
                break;
            case "Nitrogen":
                PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), (PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + Config.GoldList[CombeLoginTimesCount]));
                TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount], RewardType.DailyLoginReward, PropType.Nitrogen);
                break;
            case "Emerald":
                GameConfig.Products.EmeraldCount += Config.GoldList[CombeLoginTimesCount];
                TalkingDataControl.TDReward(Config.GoldList[CombeLoginTimesCount], RewardType.DailyLoginReward, PropType.Emerald);
                break;
            case "Moto":
                if (Config.channelId == ChannelID.JinLi || Config.channelId == ChannelID.KuPai)
                {
                    if (!GameConfig.Motos[2].Unlocked)
                    {
                        GameConfig.Motos[2].Unlocked = true;
                        GameConfig.Motos.CurrentIndex = 2;
                    }
                }
                break;
        }
    }
}
