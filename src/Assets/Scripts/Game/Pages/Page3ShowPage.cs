/*
 * Drives the main menu page: Awake wires its buttons, and the page keeps the 3D motorbike preview,
 * the play and refit buttons and two gift panels in step with the current motorbike and the saved
 * award data, while also showing badge counts for pending rewards. Start and OnEnable refresh
 * everything. Update polls shared flags each frame (online reward config, selected index, the
 * settings and award pages being open, reward count changes) and reloads only the affected parts.
 * LoadAward and SetProps fill btnValue, which OnClickAwardButton later reads to pick the award
 * type before opening the award page.
 */
using UnityEngine;
using System.Collections.Generic;

//主界面
public class Page3ShowPage : MonoBehaviour {

    /// <summary>
    /// Set by other code before this page is enabled; OnEnable consumes it once, clears it and
    /// opens the achievement window.
    /// </summary>
    public static bool showAchievement;
    /// <summary>
    /// Read in OnEnable only when showAchievement is false; it is then cleared and the championship
    /// panel reopens on its Win5GameCome window.
    /// </summary>
    public static bool isComptionAgain;
    /// <summary>
    /// Static so that the static ShowTip can reach it; it holds the Tip object of whichever
    /// instance last ran Awake.
    /// </summary>
    private static GameObject tipMsg = null;

    private GameObject moto;
    private GameObject Setting;
    private GameObject playButton;
    private GameObject refitButton;
    private GameObject motoList;
    private GameObject Award;
    private GameObject gameChampionship;
    /// <summary>
    /// Set once the settings page has been seen open, so that the moto list is shown again after it
    /// closes.
    /// </summary>
    private bool flag;
    /// <summary>
    /// True while the award page has been seen open; the frame it closes triggers one refresh, and
    /// then it is reset.
    /// </summary>
    private bool isAward;
    /// <summary>
    /// Login plus online rewards, plus one when today's lottery is unused, as computed in
    /// LoadShowPrompt.
    /// </summary>
    private int rewardsCount;
    /// <summary>
    /// The count at which the reward window last opened automatically, so that each distinct count
    /// opens it at most once.
    /// </summary>
    private int lastRewardsCount;
    /// <summary>
    /// Time of the last LoadShowPrompt that found a nonzero count; the automatic opening waits 0.5
    /// s after it.
    /// </summary>
    private float acceptTime;
    /// <summary>
    /// Holds only what netCallback last reported, and stays false until the first callback arrives.
    /// </summary>
    private bool isNetOK;
    private GameObject loginAwardsWindow;
    private GameObject achievementWindow;

    /// <summary>
    /// Indices into GameConfig.Motos of the unlocked motorbikes, rebuilt by LoadUnLockList.
    /// </summary>
    private List<int> unLockedMotoIndexList = new List<int>();

    //当前领取所有的礼包类型
    private string awardValue = string.Empty;
    /// <summary>
    /// Gift kind shown in each panel: slot 0 for ShowFirstPayAward and slot 1 for ShowGoodAward; a
    /// slot left null means its panel stays hidden.
    /// </summary>
    private string[] btnValue = new string[2];

    void Awake()
    {
        ComponentFactory.Register(this);
        // The achievement window is a sibling page and is reached through the parent, while the
        // login awards window is a child of this page.
        achievementWindow = transform.parent.FindChild("Page13Achievement").gameObject;
        loginAwardsWindow = transform.FindChild("LoginAwardsWindow").gameObject;

        // Each control is found by child name, so renaming a child in the scene makes this lookup
        // fail and breaks Awake.
        GameObject Obj = transform.FindChild("GamePlayButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickGamePlayButton;

        Obj = transform.FindChild("ShowMotoButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickShowMotoButton;
        // For any language other than Chinese, each labelled button swaps its background for the
        // _EN variant; the ranking, achievement and reward buttons get no such swap.
        if (Localization.language != "Chinese")
        {
            Obj.transform.FindChild("Background").gameObject.SetActive(false);
            Obj.transform.FindChild("Background_EN").gameObject.SetActive(true);
        }

        Obj = transform.FindChild("ShowRefitButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickShowRefitButton;
        if (Localization.language != "Chinese")
        {
            Obj.transform.FindChild("Background").gameObject.SetActive(false);
            Obj.transform.FindChild("Background_EN").gameObject.SetActive(true);
        }

        Obj = transform.FindChild("ChampionButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickChampionButton;
        if (Localization.language != "Chinese")
        {
            Obj.transform.FindChild("Background1").gameObject.SetActive(false);
            Obj.transform.FindChild("Background1_EN").gameObject.SetActive(true);
            Obj.transform.FindChild("Background2").gameObject.SetActive(false);
            Obj.transform.FindChild("Background2_EN").gameObject.SetActive(true);
        }

        Obj = transform.FindChild("ShowMallButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickShowMallButton;
        if (Localization.language != "Chinese")
        {
            Obj.transform.FindChild("Background").gameObject.SetActive(false);
            Obj.transform.FindChild("Background_EN").gameObject.SetActive(true);
        }

        Obj = transform.FindChild("RankingButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickRankingButton;

        Obj = transform.FindChild("AchievementButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickAchievementButton;

        Obj = transform.FindChild("RewardButton").gameObject;
        UIEventListener.Get(Obj).onClick = onClickRewardButton;

        // Both gift buttons share one handler, which tells them apart by GameObject name, so the
        // names BtnGift and BtnGoodGift must stay as they are.
        Obj = transform.FindChild("ShowFirstPayAward/BtnGift").gameObject;
        UIEventListener.Get(Obj).onClick = OnClickAwardButton;

        Obj = transform.FindChild("ShowGoodAward/BtnGoodGift").gameObject;
        UIEventListener.Get(Obj).onClick = OnClickAwardButton;

        Obj = transform.FindChild("TelNumberButton").gameObject;
        UIEventListener.Get(Obj).onClick = OnClickTelButton;

        Setting = transform.parent.FindChild("TitleMenuButton/SettingPage").gameObject;
        Award = transform.parent.FindChild("PageAward").gameObject;
        refitButton = transform.FindChild("ShowRefitButton").gameObject;
        playButton = transform.FindChild("GamePlayButton").gameObject;
        gameChampionship = transform.FindChild("Championship").gameObject;
        tipMsg = transform.FindChild("Tip").gameObject;
        motoList = LoadResourcesMoto.motoList.gameObject;

        // The phone number button is hidden from the start, and nothing in this class shows it
        // again.
        transform.FindChild("TelNumberButton").gameObject.SetActive(false);
    }

    void Start()
    {
        // LoadSelectMoto rebuilds the unlock list itself, so the preview and button states are set
        // before the first Update.
        LoadUnLockList();
        LoadSelectMoto();
    }

    /// <summary>
    /// Starts at -1 so that the first Update treats any valid selection as a change and reloads the
    /// preview.
    /// </summary>
    private int oldSelectIndex = -1;
    void Update()
    {
        // Parses the online reward XML once, on the first frame after its download has finished.
        if (OnlineRewardConfig.hasDownloaded && !OnlineRewardConfig.hasLoaded)
        {
            OnlineRewardConfig.ParseXml();
            OnlineRewardConfig.hasLoaded = true;
        }

        // When another page changes the current motorbike, all models are fetched and hidden, and
        // then the new selection is placed.
        if (oldSelectIndex != GameConfig.Motos.CurrentIndex)
        {
            oldSelectIndex = GameConfig.Motos.CurrentIndex;
            LoadResourcesMoto.GetAllMoto();
            LoadResourcesMoto.SetShow(false);
            LoadSelectMoto();
        }

        // Hides the 3D preview while the settings page covers it; once settings has been opened,
        // every frame with it closed activates the list again.
        if (Setting.activeSelf)
        {
            flag = true;
            LoadResourcesMoto.motoList.SetActive(false);
        }
        else if (flag && (!Setting.activeSelf))
        {
            LoadResourcesMoto.motoList.SetActive(true);
        }

        // The award page hides the preview while it is open. On the frame it closes, the preview
        // comes back, a successful motorbike purchase with a recorded index chains an
        // AcceptedSuccess award, and the selection and gift panels are reloaded, since the
        // purchase may have unlocked a motorbike.
        if (Award.activeSelf)
        {
            isAward = true;
            LoadResourcesMoto.GetAllMoto();
            LoadResourcesMoto.motoList.SetActive(false);
        }
        else if (isAward && (!Award.activeSelf))
        {
            isAward = false;
            LoadResourcesMoto.SetShow(false);
            LoadResourcesMoto.motoList.SetActive(true);
            if (Config.successBuyMoto && Config.successBuyMotoIndex != -1)
            {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;
                transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }

            LoadSelectMoto();
            LoadAward();
        }

        // Opens the login awards window automatically for each new nonzero count, no sooner than
        // 0.5 s after LoadShowPrompt set it, and never over the achievement window or a showing
        // finger guide. Example: a count of 3 set at time 10.0 opens the window at or after 10.5,
        // and it does not reopen until the count changes to a different nonzero value.
        if (rewardsCount > 0 && rewardsCount != lastRewardsCount
            && Time.time >= acceptTime + 0.5f && !achievementWindow.activeSelf
            && !(ComponentFactory.Get<FingerConduct>().IsShowing()))
        {
            lastRewardsCount = rewardsCount;
            onClickRewardButton(null);
        }

        // Other code raises this flag when reward counts change; the badges are recomputed once
        // and the flag is cleared.
        if (Config.RewardDataConfig.updateRewardCount)
        {
            LoadShowPrompt();
            Config.RewardDataConfig.updateRewardCount = false;
        }
    }

    void OnEnable()
    {
        // The reachability result comes back only through netCallback, and the ranking button
        // depends on it.
        NetService.IsNetReachable(netCallback);
        LoadUnLockList();
        LoadAward();
        LoadSelectMoto();
        LoadShowPrompt();
        // The championship panel starts closed on every enable unless the isComptionAgain branch
        // below reopens it.
        gameChampionship.SetActive(false);

        // showAchievement takes priority; if both flags are set, isComptionAgain stays set until a
        // later enable.
        if (showAchievement)
        {
            showAchievement = false;
            onClickAchievementButton(null);
            ComponentFactory.Get<FingerConduct>().Hide();
        }
        else if (isComptionAgain)
        {
            isComptionAgain = false;
            gameChampionship.SetActive(true);
            GameChampionship.showWindows("Win5GameCome",true);
            ComponentFactory.Get<FingerConduct>().Hide();
        }
    }

    void OnDisable()
    {
        // Hides the motorbike models only when at least one motorbike is unlocked.
        if (unLockedMotoIndexList.Count > 0)
        {
            LoadResourcesMoto.SetShow(false);
        }

        ComponentFactory.Get<FingerConduct>().Hide();
        // Closes the award and phone pages so that they are not left open when this page comes
        // back.
        transform.parent.FindChild("PageAward").gameObject.SetActive(false);
        transform.parent.FindChild("TelNumberPage").gameObject.SetActive(false);
    }

    void onClickGamePlayButton(GameObject button)
    {
        UISwitcher.SwitchPage(UIPageName.Page4LevelPage);
    }

    void onClickShowMotoButton(GameObject button)
    {
        ComponentFactory.Get<FingerConduct>().CloseIfShowing();
        UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
    }

    void onClickShowRefitButton(GameObject button)
    {
        ComponentFactory.Get<FingerConduct>().CloseIfShowing();
        UISwitcher.SwitchPage(UIPageName.Page11RefitPage);
    }

    void onClickShowMallButton(GameObject button)
    {
        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
    }

    void onClickChampionButton(GameObject button)
    {
        // While HasNotShowing(11) is true, the championship is blocked and the TipMsg1 tip is
        // shown instead.
        if (ComponentFactory.Get<FingerConduct>().HasNotShowing(11))
        {
            ShowTip(Localization.Get("TipMsg1"));
        }
        else
        {
            ComponentFactory.Get<FingerConduct>().CloseIfShowing();
            gameChampionship.SetActive(true);
        }
    }

    void onClickRankingButton(GameObject button)
    {
        // Ranking opens only after the same guide check as the championship, with the network
        // reported reachable and a saved player name; each failure shows its own tip.
        if (ComponentFactory.Get<FingerConduct>().HasNotShowing(11))
        {
            ShowTip(Localization.Get("TipMsg1"));
        }
        else if (isNetOK)
        {
            if (PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString(), string.Empty) == string.Empty)
            {
                ShowTip(Localization.Get("TipMsg2"));
            }
            else
            {
                ComponentFactory.Get<FingerConduct>().Hide();
                transform.FindChild("RankingView").gameObject.SetActive(true);
            }
        }
        else
        {
            ShowTip(Localization.Get("NetworkAgain"));
            // Asks about reachability again, so that a later tap can succeed once netCallback
            // reports true.
            NetService.IsNetReachable(netCallback);
        }
    }

    void netCallback(bool isOk)
    {
        isNetOK = isOk;
    }

    void onClickAchievementButton(GameObject button)
    {
        ComponentFactory.Get<FingerConduct>().Hide();
        achievementWindow.SetActive(true);
    }

    void onClickRewardButton(GameObject button)
    {
        ComponentFactory.Get<FingerConduct>().Hide();
        loginAwardsWindow.SetActive(true);
    }

    void OnClickTelButton(GameObject button)
    {
        ComponentFactory.Get<FingerConduct>().Hide();
        transform.parent.FindChild("TelNumberPage").gameObject.SetActive(true);
    }

    void LoadShowPrompt()
    {
        // Achievement rewards get their own badge and are not included in rewardsCount.
        int achievementRewardsCount = RewardNumPrompt.getAchievementRewardNum();

        rewardsCount = RewardNumPrompt.getLoginRewardNum() +
            RewardNumPrompt.getOnlneRewardNum();
        // The lottery counts as one extra reward when its saved date is not today; with no saved
        // date, the default DateTime.MinValue never matches, so a player who has never drawn also
        // gets the extra one.
        if (PlayerGameStatusSys.Get<System.DateTime>(GameDataKey.IsTodayFirstLottery.ToString(), System.DateTime.MinValue).Date != System.DateTime.Now.Date)
            rewardsCount++;

        if (achievementRewardsCount != 0)
        {
            transform.FindChild("AchievementButton/Prompt").gameObject.SetActive(true);
            transform.FindChild("AchievementButton/Prompt/Label").GetComponent<UILabel>().text = achievementRewardsCount.ToString();
        }
        else
        {
            transform.FindChild("AchievementButton/Prompt").gameObject.SetActive(false);
        }

        // acceptTime is refreshed only for a nonzero count, which starts the 0.5 s delay checked
        // in Update.
        if (rewardsCount != 0)
        {
            acceptTime = Time.time;
            transform.FindChild("RewardButton/Prompt").gameObject.SetActive(true);
            transform.FindChild("RewardButton/Prompt/Label").GetComponent<UILabel>().text = rewardsCount.ToString();
        }
        else
        {
            transform.FindChild("RewardButton/Prompt").gameObject.SetActive(false);
        }
    }

    //加载已解锁的摩托车列表
    void LoadUnLockList()
    {
        // Cleared first so that repeated calls from Start, OnEnable and LoadSelectMoto never
        // duplicate indices.
        unLockedMotoIndexList.Clear();
        for (int i = 0; i < GameConfig.Motos.Count; i++)
        {
            if (GameConfig.Motos[i].Unlocked)
            {
                unLockedMotoIndexList.Add(i);
            }
        }
    }

    void LoadSelectMoto()
    {
        LoadUnLockList();

        // The current motorbike is playable only if its index is in the unlocked list; otherwise
        // play and refit are disabled and the buy guide is offered instead.
        if (unLockedMotoIndexList.IndexOf(GameConfig.Motos.CurrentIndex) != -1)
        {
            // The finger guide is not offered while the achievement window is open, both here and
            // in the locked branch.
            if (!achievementWindow.activeSelf)  
            {
                ComponentFactory.Get<FingerConduct>().ShowIfNecessary(12, FingerConductType.Page3Refit);
            }
            playButton.transform.FindChild("PlayFlashSprite").GetComponent<Animator>().enabled = true;
            refitButton.GetComponent<UIButton>().isEnabled = true;
            playButton.GetComponent<UIButton>().isEnabled = true;
            moto = LoadResourcesMoto.GetMoto(GameConfig.Motos.CurrentIndex);

            // The motorbike at index 4 gets its own local position; rotation and scale are the
            // same for every motorbike.
            if (GameConfig.Motos.CurrentIndex == 4)
            {
                moto.transform.localPosition = new Vector3(-32.33101f, -214.0397f, -11.34998f);
                moto.transform.localRotation = new Quaternion(-21.62692f, 4.679023f, -2.929321f, 180f);
                moto.transform.localScale = new Vector3(186.7059f, 186.7059f, 186.7059f);
            }
            else
            {
                moto.transform.localPosition = new Vector3(-32.33103f, -223.5898f, -33.29999f);
                moto.transform.localRotation = new Quaternion(-21.62692f, 4.679023f, -2.929321f, 180f);
                moto.transform.localScale = new Vector3(186.7059f, 186.7059f, 186.7059f);
            }
        }
        else
        {
            playButton.transform.FindChild("PlayFlashSprite").GetComponent<Animator>().enabled = false;

            refitButton.GetComponent<UIButton>().isEnabled = false;
            playButton.GetComponent<UIButton>().isEnabled = false;
            if (!achievementWindow.activeSelf)
            { 
                ComponentFactory.Get<FingerConduct>().ShowIfNecessary(2, FingerConductType.Page3Buy);
            }
        }
    }

    void LoadAward()
    {
        // AwardValue is a '#'-separated string with one field per gift kind; a field equal to "0"
        // makes that gift a candidate for a panel.
        awardValue = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString());
        transform.FindChild("ShowFirstPayAward").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward").gameObject.SetActive(false);
        transform.FindChild("ShowFirstPayAward/BtnGift/Gift1").gameObject.SetActive(false);
        transform.FindChild("ShowFirstPayAward/BtnGift/Gift2").gameObject.SetActive(false);
        transform.FindChild("ShowFirstPayAward/BtnGift/Gift3").gameObject.SetActive(false);
        transform.FindChild("ShowFirstPayAward/BtnGift/Gift4").gameObject.SetActive(false);
        transform.FindChild("ShowFirstPayAward/BtnGift/Gift5").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward/BtnGoodGift/Gift1").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward/BtnGoodGift/Gift2").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward/BtnGoodGift/Gift3").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward/BtnGoodGift/Gift4").gameObject.SetActive(false);
        transform.FindChild("ShowGoodAward/BtnGoodGift/Gift5").gameObject.SetActive(false);

        btnValue = new string[2];
        // A missing or empty value is set to five "0" fields and saved at once.
        if (string.IsNullOrEmpty(awardValue))
        {
            awardValue = "0#0#0#0#0";
            PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), awardValue);
            PlayerGameStatusSys.Flush();
        }
        // 数据不完整，开始修补数据
        if (awardValue.Split('#').Length == 4)
        {
            awardValue += "#0";
        }
        string[] s_awardValue = awardValue.Split('#');
        int i_awardValue = 0;
        // Fills at most two slots, in field order, from fields equal to "0". Fields 1–3 are
        // skipped when motorbike 2, 3 or 4 is already unlocked, and field 4 uses up a slot without
        // showing anything. Example: "1#0#0#0#0" with motorbike 2 unlocked and 3 and 4 locked
        // skips fields 0 and 1, puts BETTER (field 2) in slot 1 and BEST (field 3) in slot 2, and
        // ignores field 4 because both slots are full.
        for (int i = 0; i < s_awardValue.Length; i++)
        {
            if (i_awardValue < 2 && s_awardValue[i] == "0")
            {
                if (i == 1 && GameConfig.Motos[2].Unlocked)
                    continue;
                if (i == 2 && GameConfig.Motos[3].Unlocked)
                    continue;
                if (i == 3 && GameConfig.Motos[4].Unlocked)
                    continue;
                i_awardValue++;
                if (i == 4)
                    continue;
                SetProps(i, i_awardValue);
            }
        }
    }

    /// <summary>
    /// Shows one gift panel: i_value picks the panel (1 for the first-pay panel, 2 for the good
    /// panel) and value picks the gift, turning on child Gift(value+1), setting the label and
    /// recording the kind in btnValue. Value 0 takes its label from Localization and the other
    /// values take theirs from GameConfig.Products names; any other i_value or value changes
    /// nothing.
    /// </summary>
    private void SetProps(int value, int i_value)
    {
        if (i_value == 1)
        {
            if (value == 0)
            {
                btnValue[0] = "FIRST";
                transform.FindChild("ShowFirstPayAward").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Gift1").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Label").GetComponent<UILabel>().text = Localization.Get("FirstPayAward");
            }
            else if (value == 1)
            {
                btnValue[0] = "GOOD";
                transform.FindChild("ShowFirstPayAward").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Gift2").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftBeginner].Name;
            }
            else if (value == 2)
            {
                btnValue[0] = "BETTER";
                transform.FindChild("ShowFirstPayAward").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Gift3").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftMiddle].Name;
            }
            else if (value == 3)
            {
                btnValue[0] = "BEST";
                transform.FindChild("ShowFirstPayAward").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Gift4").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSuper].Name;
            }
            else if (value == 4)
            {
                btnValue[0] = "SUPER";
                transform.FindChild("ShowFirstPayAward").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Gift5").gameObject.SetActive(true);
                transform.FindChild("ShowFirstPayAward/BtnGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSilver].Name;
            }
        }
        if (i_value == 2)
        {
            if (value == 0)
            {
                btnValue[1] = "FIRST";
                transform.FindChild("ShowGoodAward").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Gift1").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Label").GetComponent<UILabel>().text = Localization.Get("FirstPayAward");
            }
            else if (value == 1)
            {
                btnValue[1] = "GOOD";
                transform.FindChild("ShowGoodAward").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Gift2").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftBeginner].Name;
            }
            else if (value == 2)
            {
                btnValue[1] = "BETTER";
                transform.FindChild("ShowGoodAward").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Gift3").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftMiddle].Name;
            }
            else if (value == 3)
            {
                btnValue[1] = "BEST";
                transform.FindChild("ShowGoodAward").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Gift4").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSuper].Name;
            }
            else if (value == 4)
            {
                btnValue[1] = "SUPER";
                transform.FindChild("ShowGoodAward").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Gift5").gameObject.SetActive(true);
                transform.FindChild("ShowGoodAward/BtnGoodGift/Label").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSilver].Name;
            }
        }
    }

    /// <summary>
    /// Maps the clicked panel's btnValue slot to Config.CurrentAwardType, with FIRST mapping to
    /// AwardType.Null, and then opens the award page. If the slot holds no recognised kind,
    /// CurrentAwardType keeps its earlier value and ShowAward still runs.
    /// </summary>
    void OnClickAwardButton(GameObject btn)
    {
        if (btn.name == "BtnGift")
        {
            if (btnValue[0] == "FIRST")
            {
                Config.CurrentAwardType = AwardType.Null;
            }
            else if (btnValue[0] == "GOOD")
            {
                Config.CurrentAwardType = AwardType.Good;
            }
            else if (btnValue[0] == "BETTER")
            {
                Config.CurrentAwardType = AwardType.Better;
            }
            else if (btnValue[0] == "BEST")
            {
                Config.CurrentAwardType = AwardType.Best;
            }
            else if (btnValue[0] == "SUPER")
            {
                Config.CurrentAwardType = AwardType.Super;
            }
        }
        else if (btn.name == "BtnGoodGift")
        {
            if (btnValue[1] == "FIRST")
            {
                Config.CurrentAwardType = AwardType.Null;
            }
            else if (btnValue[1] == "GOOD")
            {
                Config.CurrentAwardType = AwardType.Good;
            }
            else if (btnValue[1] == "BETTER")
            {
                Config.CurrentAwardType = AwardType.Better;
            }
            else if (btnValue[1] == "BEST")
            {
                Config.CurrentAwardType = AwardType.Best;
            }
            else if (btnValue[1] == "SUPER")
            {
                Config.CurrentAwardType = AwardType.Super;
            }
        }
                    

        transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
    }

    /// <summary>
    /// Writes the message into the Anim/Label of the Tip object and activates it; this works only
    /// after some instance has run Awake and set tipMsg.
    /// </summary>
    public static void ShowTip(string msg) {
        tipMsg.transform.FindChild("Anim/Label").GetComponent<UILabel>().text = msg;
        tipMsg.SetActive(true);
    }
}
