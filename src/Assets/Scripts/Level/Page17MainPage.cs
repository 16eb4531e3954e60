/*
 * Runs the in-race HUD. OnEnable lays out the mode info, countdown, cup and competitor panels for
 * the current mode and competition type. Update then refreshes the countdown, the
 * value-over-target text, prop stocks, prop progress rings, the pre-start countdown and the
 * ranking panel every frame. Prop buttons call StartProp, which checks stock, fires the prop's
 * effect and marks the slot alive; Update fills that slot's ring and calls StopProp when it is
 * full, and StopProp undoes the effect. Prop state sits in static arrays so the static StartProp
 * overloads can start props without an instance, and Reset clears props still running from an
 * earlier race. When stock is empty, a bundle popup freezes time until closePropSuit schedules a
 * resume one real second later.
 */
using UnityEngine;
using System;
using System.Collections;

public class Page17MainPage : UIPageBase
{
    /// <summary>
    /// 关卡模式是否满足 
    /// </summary>
    private bool isPKPlaying = true;

    /// <summary>
    /// Prefab that InitDaoDan spawns once, one second after Awake, and destroys two seconds later.
    /// </summary>
    public UnityEngine.GameObject explosion;

    /// <summary>
    /// 暂停界面
    /// </summary>
    private static GameObject pausePanel;

    /// <summary>
    /// 玩法提示界面
    /// </summary>
    private static GameObject playHintPanel;

    /// <summary>
    /// 极限漂移特殊提示
    /// </summary>
    private static GameObject perfectOverCarPanel;

    /// <summary>
    /// 信息类型
    /// </summary>
    private GameObject labelInfoName;

    /// <summary>
    /// 倒计时
    /// </summary>
    private GameObject lableDownTime;

    //切换方向控制按钮
    private GameObject switchOver;

    /// <summary>
    /// Joystick image. It is shown only while Config.isJoystick is true, and OnEnable and
    /// switchOverClick keep it in step with the swOver sprite.
    /// </summary>
    private GameObject imgJoy;

    /// <summary>
    /// 时间显示文字
    /// </summary>
    private UILabel labelTime;
    /// <summary>
    /// Shows the 3-2-1 countdown that Update runs after a save-me revive, and is empty at other
    /// times.
    /// </summary>
    private UILabel lbSaveMeTime;

    /// <summary>
    /// 成绩显示文字
    /// </summary>
    private UILabel labelInfoVal;

    /// <summary>
    /// 玩法提示内容
    /// </summary>
    private UILabel lbPlayHintInfo;

    /// <summary>
    /// 模式显示图片
    /// </summary>
    private UISprite spriteInfo;

    /// <summary>
    /// 方向转换按钮背景
    /// </summary>
    private UISprite swOver;

    /// <summary>
    /// 道具 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static bool[] isPropAlive = new bool[4];

    /// <summary>
    /// 道具持续时间，秒 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static float[] propDurationSecond = new float[4];

    /// <summary>
    /// 道具进度条显示值
    /// </summary>
    private static float[] propProgressVal = new float[4];

    /// <summary>
    /// 进度条 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static GameObject[] propProgress = new GameObject[3];

    /// <summary>
    /// 进度条圆形蒙板 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static UISprite[] propSprite = new UISprite[3];

    /// <summary>
    /// 道具个数显示 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static UILabel[] propLabel = new UILabel[3];
    /// <summary>
    /// Alpha tweens on the three prop icons. startPropFlash enables them, and stopPropFlash
    /// disables them and puts the alpha back to its starting value.
    /// </summary>
    private static TweenAlpha[] propTA = new TweenAlpha[3];

    /// <summary>
    /// 道具弹出面板
    /// </summary>
    private static GameObject propPanel;

    /// <summary>
    /// 道具个数读取变量 0：无敌，1：导弹，2：氮气
    /// </summary>
    private static int[] propCount = new int[3];

    /// <summary>
    /// 名次信息
    /// </summary>
    private static GameObject cupObject;
    /// <summary>
    /// Cup1 to Cup4 under the cup panel. ShowCup keeps exactly one of them active: index 0 at the
    /// start of timed modes, index 3 in untimed ones.
    /// </summary>
    private GameObject[] spriteCups = new GameObject[4];

    //外星人PK 显示出击排名/昨日排名/总排名第一//左上角  
    private UILabel lbChampionDesc;

    /// <summary>
    /// Name of the player ahead in WholePeople races, or of the opponent in ElitePK.
    /// </summary>
    private UILabel lbChampionName;

    /// <summary>
    /// Either the score gap or the opponent's score, followed by the localized score unit.
    /// </summary>
    private UILabel lbChampionValue;

    private UISprite spChampionHead;

    /// <summary>
    /// Player just ahead of this player's score in WholePeople races, filled by
    /// GetPeopleBeforeScore. Update compares RankingControl.Myself.Score against it every frame.
    /// </summary>
    private PlayerInfo prevPlayer;

    /// <summary>
    /// Marker shown once the ElitePK opponent's isPlaying turns false.
    /// </summary>
    private GameObject deadPKPlayer;

    /// <summary>
    /// Set when GetPeopleBeforeScore reports nobody ahead. From then on Update only shows the lead
    /// over prevPlayer and stops searching for the next player.
    /// </summary>
    private bool hasBeenFirst;

    //提示信息开关
    private GameObject bossHP;

    /// <summary>
    /// Boss warning panel. Update turns it on when the player gets near the boss, and Reset and
    /// ResetBySaveme turn it off.
    /// </summary>
    private GameObject bossWarnning;
    /// <summary>
    /// Filled in OnEnable for Boss mode by formatting the BossAttentionDesc string with the mode's
    /// time limit.
    /// </summary>
    private UILabel bossWarnningDesc;

    /// <summary>
    /// Static, so its value is shared across instances. Once it is true, Update stops testing the
    /// distance to the boss, so the zoom and warning happen once per run. Reset clears it only when
    /// the current mode is Boss.
    /// </summary>
    private static bool showBossWarnning = false;

    //氮气背景动画
    /// <summary>
    /// 结束的图片
    /// </summary>
    public Texture2D[] helpTextures;

    /// <summary>
    /// Frames that OnGUI draws full screen while nitrogen is active and the camera is horizontal.
    /// Update picks the frame index modulo this array's length.
    /// </summary>
    public Texture2D[] playLines;
    /// <summary>
    /// Vertical-camera frames. They are indexed with currentLineIndex, which is computed from
    /// playLines.Length, so this array needs at least as many frames as playLines.
    /// </summary>
    public Texture2D[] playLines2;

    /// <summary>
    /// True while the bundle purchase popup is open. OnBack closes the popup instead of pausing,
    /// and OnApplicationPause does not open the pause panel over it.
    /// </summary>
    private bool showSuit;

    /// <summary>
    /// End of the pre-start countdown in Time.time seconds. Any value at or below 0.1 means no
    /// countdown is running, so the next Update starts one; OnEnable and the countdown's own end
    /// reset it to 0.
    /// </summary>
    private float waitingEndTime;
    /// <summary>
    /// Prop whose bundle the popup shows. It picks which product onClickPropSuitBuy pays for.
    /// </summary>
    private PropType propSuitType;

    /// <summary>
    /// Time.time when nitrogen last started. Update counts animation frames of the speed lines from
    /// this moment.
    /// </summary>
    private static float nitrogenStartTime = 0f;
    /// <summary>
    /// When true, Update fills the nitrogen ring twice as fast, so the boost ends after half of
    /// propDurationSecond. Only the static StartProp overload can set it.
    /// </summary>
    private static bool isSpeedRibbon = false;
    /// <summary>
    /// Speed-line frame that OnGUI draws, advanced by Update while nitrogen is alive.
    /// </summary>
    private int currentLineIndex;

    /// <summary>
    /// Cup index currently on screen. Update compares it with Config.currentCupType to notice a
    /// change.
    /// </summary>
    private int currentCupType;

    /// <summary>
    /// Target shown after the slash in the value label. It starts as the mode's finish condition,
    /// and in untimed modes it switches to the Rank entry for the cup just reached.
    /// </summary>
    private string infoValNenner;

    /// <summary>
    /// Unscaled time at which Update restores timeScale and audio. float.MaxValue means no resume
    /// is pending.
    /// </summary>
    private float delayResumeGameTime = float.MaxValue;

    /// <summary>
    /// Missile prefab loaded by InitDaoDan. StartProp instantiates it once per missile.
    /// </summary>
    private UnityEngine.Object obj;

    /// <summary>
    /// Finds every HUD child by hierarchy path and wires the button handlers, so renaming or moving
    /// a child in the scene breaks these lookups. labelTime and lableDownTime resolve to the same
    /// child: one is used as a label and the other as an object for its scale tween.
    /// </summary>
    private void Awake()
    {
        ComponentFactory.Register(this);
        bossWarnning = transform.FindChild("MainInfo/BossWarnning").gameObject;
        bossWarnningDesc = bossWarnning.transform.FindChild("Desc").GetComponent<UILabel>();
        bossHP = transform.FindChild("MainInfo/BossHP").gameObject;
        deadPKPlayer = transform.FindChild("MainInfo/CompetitionInfo/Dead").gameObject;

        lbChampionDesc = transform.FindChild("MainInfo/CompetitionInfo/LabelDesc").GetComponent<UILabel>();
        lbChampionName = transform.FindChild("MainInfo/CompetitionInfo/LabelName").GetComponent<UILabel>();
        lbChampionValue = transform.FindChild("MainInfo/CompetitionInfo/LabelValue").GetComponent<UILabel>();
        spChampionHead = transform.FindChild("MainInfo/CompetitionInfo/Head").GetComponent<UISprite>();

        pausePanel = transform.FindChild("GamePause").gameObject;
        playHintPanel = transform.FindChild("MainInfo/PlayHint/BgInfo").gameObject;
        perfectOverCarPanel = transform.FindChild("MainInfo/PlayHint/PerfectOverCar").gameObject;

        spriteInfo = transform.FindChild("MainInfo/CommonMode/PanelInfo/Sprite").gameObject.GetComponent<UISprite>();
        cupObject = transform.FindChild("MainInfo/CommonMode/PanelCup").gameObject;

        labelInfoName = transform.FindChild("MainInfo/CommonMode/PanelInfo/LabelName").gameObject;
        labelInfoVal = transform.FindChild("MainInfo/CommonMode/PanelInfo/LabelValue").GetComponent<UILabel>();
        labelTime = transform.FindChild("MainInfo/CommonMode/PanelTime/LabelValue").GetComponent<UILabel>();
        lableDownTime = transform.FindChild("MainInfo/CommonMode/PanelTime/LabelValue").gameObject;

        lbPlayHintInfo = transform.FindChild("MainInfo/PlayHint/BgInfo/LbPlayHint").GetComponent<UILabel>();
        lbSaveMeTime = transform.FindChild("MainInfo/SaveMeTime").GetComponent<UILabel>();

        GameObject btn = transform.FindChild("MainInfo/PauseButton").gameObject;
        UIEventListener.Get(btn).onClick = onClickPauseButton;

        propPanel = transform.FindChild("MainInfo/PanelProp").gameObject;
        btn = propPanel.transform.FindChild("PropButton1").gameObject;
        UIEventListener.Get(btn).onClick = onClickPropButton1;
        propTA[0] = btn.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();

        btn = propPanel.transform.FindChild("PropButton2").gameObject;
        UIEventListener.Get(btn).onClick = onClickPropButton2;
        propTA[1] = btn.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();

        btn = propPanel.transform.FindChild("PropButton3").gameObject;
        UIEventListener.Get(btn).onClick = onClickPropButton3;
        propTA[2] = btn.transform.FindChild("PropIcon").GetComponent<TweenAlpha>();

        btn = transform.FindChild("MainInfo/PlayHint/BgInfo/ImgBtnClose").gameObject;
        UIEventListener.Get(btn).onClick = PlayHintClose;

        switchOver = transform.FindChild("MainInfo/Switchover").gameObject;
        swOver = switchOver.transform.FindChild("Sprite").GetComponent<UISprite>();
        UIEventListener.Get(switchOver).onClick = switchOverClick;

        imgJoy = transform.FindChild("MainInfo/Joy").gameObject;

        btn = transform.FindChild("PropSuit/BuyButton").gameObject;
        UIEventListener.Get(btn).onClick = onClickPropSuitBuy;
        btn = transform.FindChild("PropSuit/CloseButton").gameObject;
        UIEventListener.Get(btn).onClick = onClickPropSuitClose;

        // isPropAlive has four slots but there are only three buttons, so the label, progress,
        // sprite and count are filled only for indices 0 to 2. The same bound check on
        // propProgress.Length guards these arrays elsewhere in the class.
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            propProgressVal[i] = 0;
            isPropAlive[i] = false;
            if (i < propProgress.Length)
            {
                propLabel[i] = propPanel.transform.FindChild("PropButton" + (i + 1) + "/PropCount/Label").GetComponent<UILabel>();
                propProgress[i] = propPanel.transform.FindChild("PropButton" + (i + 1) + "/Progress").gameObject;
                propSprite[i] = propProgress[i].GetComponent<UISprite>();
                propCount[i] = 0;
            }
        }

        // Looks up Cup1 to Cup4 in order, so spriteCups[i] is child "Cup" + (i + 1).
        for(int i=0;i< spriteCups.Length; i++)
        {
            spriteCups[i] = cupObject.transform.FindChild("Cup" + (i + 1)).gameObject;
        }

        // Runs as a coroutine, so obj stays null during the first second after Awake.
        StartCoroutine(InitDaoDan());
    }
    /// <summary>
    /// Waits one real-time second, loads the missile prefab into obj, then spawns the explosion
    /// prefab at height 100 with its Detonator missileExplosion cleared and schedules its
    /// destruction two seconds later.
    /// </summary>
    IEnumerator InitDaoDan()
    {
        yield return new WaitForSeconds(1f);
        obj = Resources.Load("Props/PropsGIft/TianLei");
        GameObject exp = Instantiate(explosion, new Vector3(0f, 100f, 0f), Quaternion.identity) as GameObject;
        exp.GetComponent<Detonator>().missileExplosion = null;
        Destroy(exp, 2f);
    }

    /// <summary>
    /// 游戏开始之前重置变量
    /// </summary>
    public void Reset()
    {
        // Only Boss mode clears the warning flag, so in other modes it keeps whatever value a Boss
        // run left behind.
        if (GameConfig.Modes.CurrentType == ModeType.Boss)
        {
            //重置boss显示警告
            showBossWarnning = false;
        }

        // StopProp returns at once for slots that are not alive, so looping over all four only
        // undoes effects that are still running.
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            StopProp(i);
        }
        EnableBossHP(false);
        EnableBossWarnning(false);
    }
    /// <summary>
    /// Same as Reset except that it keeps the boss HP bar and the showBossWarnning flag, so a
    /// revive in Boss mode does not repeat the zoom-in warning.
    /// </summary>
    public void ResetBySaveme()
    {
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            StopProp(i);
        }
        EnableBossWarnning(false);
    }
    private void OnEnable()
    {
        hookBackKey();

        // Both competition types swap the mode panel for the competitor panel. ElitePK shows a
        // fixed opponent, while WholePeople tracks whoever is just ahead on the ranking.
        if (Config.competitionType == RaceCategory.WholePeople || Config.competitionType == RaceCategory.ElitePK)
        {
            transform.FindChild("MainInfo/CommonMode").gameObject.SetActive(false);
            transform.FindChild("MainInfo/CompetitionInfo").gameObject.SetActive(true);
            deadPKPlayer.SetActive(false);
            //外星人初始化
            if (Config.competitionType == RaceCategory.ElitePK)
            {
                lbChampionDesc.text = Localization.Get("Adversary");
                isPKPlaying = true;
                UISprite tmp = UIPublic.HeadIcon[RankingControl.PKPlayer.ImageIndex];
                spChampionHead.atlas = tmp.atlas;
                spChampionHead.spriteName = tmp.spriteName;
            }
            else
            {
                //外星人初始化
                lbChampionDesc.text = Localization.Get("NextPlayerDistance");
                hasBeenFirst = false;
                // Fills prevPlayer with the player just ahead of the current score. Its head icon
                // is copied onto the panel straight away.
                RankingControl.GetPeopleBeforeScore((int)RankingControl.Myself.Score, out prevPlayer);
                UISprite tmp = UIPublic.HeadIcon[prevPlayer.ImageIndex];
                spChampionHead.atlas = tmp.atlas;
                spChampionHead.spriteName = tmp.spriteName;
            }
        }
        else
        {
            transform.FindChild("MainInfo/CommonMode").gameObject.SetActive(true);
            transform.FindChild("MainInfo/CompetitionInfo").gameObject.SetActive(false);

            // On the first play of level 1, the buttons show infinity. Update skips the stock sync
            // in that case, so these labels stay.
            if (Config.isFirstPlayLevel1)
            {
                propLabel[0].text = "∞";
                propLabel[1].text = "∞";
                propLabel[2].text = "∞";
            }
        }

        if (Config.isJoystick)
        {
            swOver.spriteName = "play_btn_gravity";
            imgJoy.SetActive(true);
        }
        else
        {
            swOver.spriteName = "play_btn_screen";
            imgJoy.SetActive(false);
        }
        //设置道具数据
        propDurationSecond[(int)PropType.Nitrogen] = GameConfig.Motos.Current.NitrogenTime;
        // The ring fills by deltaTime / duration each frame, so these values set how long each
        // prop lasts. For the missile, 0.8 s is also the wait before another can be fired, because
        // StartProp returns early while a slot is alive.
        propDurationSecond[(int)PropType.Invincible] = Config.invincibleDuration;
        propDurationSecond[(int)PropType.Missile] = 0.8f;
        propDurationSecond[(int)PropType.Lodestone] = Config.lodestoneDuration;

        // In PerfectOverCar the nitrogen button is hidden by deactivating the parent of its
        // progress ring.
        if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
        {
            propProgress[(int)PropType.Nitrogen].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            propProgress[(int)PropType.Nitrogen].transform.parent.gameObject.SetActive(true);
        }
        //左右手模式
        bool isLeftHandMode = PlayerGameStatusSys.GetBool(GameDataKey.LeftHandMode.ToString(), false);
        // The panel is mirrored whenever its side disagrees with the setting. For example, x = 300
        // with left-hand mode on gives false ^ true, so x becomes -300. With x = -300 and the mode
        // off it gives true ^ false, so x becomes 300. Left-hand mode therefore puts the panel at
        // negative x.
        if (((propPanel.transform.localPosition.x < 0) ^ isLeftHandMode))
        {
            propPanel.transform.localPosition = new Vector3(-propPanel.transform.localPosition.x, propPanel.transform.localPosition.y, propPanel.transform.localPosition.z);
        }
        // Only the listed modes change the icon; other modes, such as Boss, keep the sprite that
        // is already set.
        switch (GameConfig.Modes.CurrentType)
        {
            case ModeType.Distance:
                spriteInfo.spriteName = "play_icon_distance";
                break;
            case ModeType.OverCar:
                spriteInfo.spriteName = "play_icon_chaoche";
                break;
            case ModeType.PerfectOverCar:
                spriteInfo.spriteName = "play_icon_jixian";
                break;
            case ModeType.Score:
                spriteInfo.spriteName = "play_icon_score";
                break;
            case ModeType.Gold:
                spriteInfo.spriteName = "play_icon_gold";
                //此关卡开始计时
                Config.GoldPlayStartTime = PlayerGameStatusSys.Get<DateTime[]>(GameDataKey.GoldPlayStartTime.ToString());
                // Records the start time for this scene in the persisted per-scene array and
                // writes the array back at once.
                Config.GoldPlayStartTime[GameConfig.Scenes.CurrentIndex] = DateTime.Now;
                PlayerGameStatusSys.Set(GameDataKey.GoldPlayStartTime.ToString(), Config.GoldPlayStartTime);

                // Entering Gold mode unlocks the next mode column of the same scene, at
                // CurrentIndex + 1.
                if (!GameConfig.Levels[GameConfig.Scenes.CurrentIndex, GameConfig.Modes.CurrentIndex + 1].IsUnlocked)//解锁下一个模式
                {
                    GameConfig.Levels[GameConfig.Scenes.CurrentIndex, GameConfig.Modes.CurrentIndex + 1].IsUnlocked = true;
                }
                break;
        }

        //文字翻译
        string str = "ModeInfo" + GameConfig.Modes.CurrentType.ToString();
        labelInfoName.GetComponent<UILocalize>().key = str;
        labelInfoName.GetComponent<UILabel>().text = Localization.Get(str);

        //计时奖杯
        lbSaveMeTime.text = string.Empty;
        // Zero means no countdown is running, so the first Update after enabling starts a new
        // pre-start countdown.
        waitingEndTime = 0f;

        GameObject goPanelTime = transform.FindChild("MainInfo/CommonMode/PanelTime").gameObject;
        // Timed modes show the countdown and start on cup 0. Boss mode hides the value panel and
        // places the cups 86 units under the time panel; other modes place the value panel there
        // and the cups 68 units under it.
        if (GameConfig.Modes.Current.TimeLimit > 0)//有时间限制
        {
            goPanelTime.SetActive(true);

            currentCupType = 0;
            ShowCup(currentCupType);//显示银杯

            if (GameConfig.Modes.CurrentType == ModeType.Boss)
            {
                ((spriteInfo).transform.parent).gameObject.SetActive(false);
                //奖杯的位置
                cupObject.transform.localPosition = (new Vector3(-227,
                    goPanelTime.transform.localPosition.y - 86, 0));
                // The localized text takes the time limit as its first format argument.
                bossWarnningDesc.text = string.Format(Localization.Get("BossAttentionDesc"), GameConfig.Modes.Current.TimeLimit);
            }
            else
            {
                ((spriteInfo).transform.parent).gameObject.SetActive(true);
                //成绩信息的位置
                (spriteInfo.transform.parent).localPosition = new Vector3(goPanelTime.transform.localPosition.x,
                    goPanelTime.transform.localPosition.y - 86,
                    0);
                //奖杯的位置
                cupObject.transform.localPosition = new Vector3(-227,
                    (spriteInfo.transform.parent).localPosition.y - 68,
                    0);
            }
        }
        else
        {
            goPanelTime.SetActive(false);
            // Untimed modes start on cup 3 and move the value panel up into the hidden time
            // panel's position.
            currentCupType = 3;
            ShowCup(currentCupType);//显示金杯
            //显示成绩信息
            ((spriteInfo).transform.parent).gameObject.SetActive(true);
            spriteInfo.transform.parent.localPosition = goPanelTime.transform.localPosition;

            //奖杯的位置
            cupObject.transform.localPosition = new Vector3(-227, (spriteInfo.transform.parent).localPosition.y - 68, 0);
        }

        // Jumps the freshly restarted cup tween to its end scale, so the first cup appears without
        // the pop animation.
        spriteCups[currentCupType].GetComponent<TweenScale>().value = spriteCups[currentCupType].GetComponent<TweenScale>().to;
        labelTime.color = Color.white;
        lableDownTime.GetComponent<TweenScale>().enabled = false;
        // Turns off the last-ten-seconds pulse and returns the label to normal size and white
        // colour for the new run.
        lableDownTime.GetComponent<TweenScale>().value = lableDownTime.GetComponent<TweenScale>().from;

        //成绩除数
        infoValNenner = GameConfig.Modes.Current.FinishCondation.ToString();

        // The play hint appears only in normal races, in the first scene, for mode indices 0 to 5,
        // and not after a save-me revive.
        if (Config.competitionType == RaceCategory.Normal && GameConfig.Scenes.CurrentIndex == 0 && GameConfig.Modes.CurrentIndex < 6 && !Config.isSaveMe)
        {
            playHintPanel.SetActive(true);
            string resultStr = string.Empty;
            if (GameConfig.Modes.Current.TimeLimit > 0)
            {
                resultStr = string.Format(GameConfig.Modes.Current.Desc, GameConfig.Modes.Current.FinishCondation, GameConfig.Modes.Current.TimeLimit);
            }
            else
            {
                resultStr = string.Format(GameConfig.Modes.Current.Desc, GameConfig.Modes.Current.FinishCondation);
            }
            // Switches the NGUI colour tag in the description from the dark grey to white for
            // display on the hint panel.
            resultStr = resultStr.Replace("[454545]", "[ffffff]");
            lbPlayHintInfo.text = resultStr;
            // PerfectOverCar freezes time until PlayHintClose. Because the pre-start countdown in
            // Update is driven by Time.time, it also stalls until the hint is closed.
            if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
            {
                perfectOverCarPanel.SetActive(true);
                playHintPanel.transform.localPosition = new Vector3(0, 180);
                Time.timeScale = 0;
            }
        }
        else
        {
            playHintPanel.SetActive(false);
        }

        // Schedules the check if any one stock is zero. startPropFlash itself only flashes when
        // all three stocks are zero and no prop is alive.
        if (propCount[0] == 0 || propCount[1] == 0 || propCount[2] == 0)
        {
            CancelInvoke("startPropFlash");
            InvokeRepeating("startPropFlash", 10f, 10f);
        }

        // If any finger guide has not been shown yet, one is offered every 5 seconds after a
        // 4-second delay. startFinger cancels the repeat when none remain.
        if (checkLastFinger() >= 0)
        {
            CancelInvoke("startFinger");
            InvokeRepeating("startFinger", 4f, 5f);
        }
    }

    private void OnDisable()
    {
        unhookBackKey();

        // Cancels every pending Invoke on this component, which stops both the prop flash and the
        // finger guide repeats.
        CancelInvoke();
    }

    protected override bool OnBack()
    {
        // Back closes the bundle popup if it is open. Otherwise it opens the pause panel only when
        // time is running, so pressing it on an already paused screen does nothing here.
        if (showSuit)
        {
            closePropSuit(ProductType.GiftBeginner);
        }
        else if (Time.timeScale > 0.001f)
        {
            onClickPauseButton(null);
        }
        return false;
    }

    /// <summary>
    /// 显示奖杯
    /// </summary>
    private void ShowCup(int cupIndex)
    {
        // Clamps higher indices to the last cup, so a cup type of 5 shows Cup4.
        if (cupIndex > 3) cupIndex = 3;
        for (int i = 0; i < spriteCups.Length; i++)
        {
            spriteCups[i].SetActive(i == cupIndex);
        }

        // Restarts the scale tween so the newly shown cup plays its pop animation.
        spriteCups[cupIndex].GetComponent<TweenScale>().ResetToBeginning();
        spriteCups[cupIndex].GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// 游戏信息显示更新
    /// </summary> 
    private void Update()
    {
        // Uses unscaled time because timeScale is 0 while a resume is pending. For example,
        // closing the popup at an unscaled time of 42.0 resumes play on the first frame after
        // 43.0.
        if (Time.unscaledTime > delayResumeGameTime)
        {
            delayResumeGameTime = float.MaxValue;
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
        //时间显示
        if (GameConfig.Modes.Current.TimeLimit > 0)
        {
            // Adds 1 before truncating, so the display counts down from the limit and shows 1
            // during the final second. With a limit of 60 and 0.3 s played, the value is (int)60.7
            // = 60. At 0 s it would be 61, which the clamp below turns into 60. At 50.5 s it is
            // 10, which turns the label red and starts the pulse.
            int downTime = (int)((GameConfig.Modes.Current.TimeLimit - Config.currentPlayTime) + 1);
            if (downTime > GameConfig.Modes.Current.TimeLimit)
            {
                labelTime.text = GameConfig.Modes.Current.TimeLimit.ToString();
            }
            else
            {
                labelTime.text = downTime.ToString();
            }
            if (downTime <= 10)
            {
                labelTime.color = Color.red;
                lableDownTime.GetComponent<TweenScale>().enabled = true;
            }
        }

        if (currentCupType != Config.currentCupType)
        {
            currentCupType = Config.currentCupType;
            ShowCup(currentCupType);
            //计距离和超车的名次显示
            if (GameConfig.Modes.Current.TimeLimit == 0 && currentCupType > 0)
            {
                // Rank holds targets for cups 1 to 3 at indices 0 to 2. For example, reaching cup
                // 2 in Distance mode changes the label to value/Rank[1].
                infoValNenner = GameConfig.Modes.Current.Rank[currentCupType - 1].ToString();
            }
        }

        //三种名次界面显示
        switch (GameConfig.Modes.CurrentType)
        {
            // Each mode shows its own counter over infoValNenner. The int cast truncates, so
            // 1234.7 m against a target of 3000 reads 1234/3000.
            case ModeType.Distance:
                labelInfoVal.text = ((int)Config.currentPlayDistance) + "/" + infoValNenner;
                break;
            case ModeType.Score:
                labelInfoVal.text = (int)Config.currentPlayScore + "/" + infoValNenner;
                break;
            case ModeType.OverCar:
                labelInfoVal.text = Config.currentPlayOverCar + "/" + infoValNenner;
                break;
            case ModeType.PerfectOverCar:
                labelInfoVal.text = Config.currentProfectOverCar + "/" + infoValNenner;
                break;
            case ModeType.Gold:
                labelInfoVal.text = Config.GoldByPlaying + "/" + infoValNenner;
                break;
            case ModeType.Boss:
                // Fires once per run when the player's z comes within 70 units of the boss's z.
                // For example, with the boss at z = 500, the warning fires once the player passes
                // z = 430.
                if (!showBossWarnning)
                {
                    float playerPositionZ = ComponentFactory.Get<MotorAI>().GetCurrentPosition().z;
                    if (playerPositionZ > ComponentFactory.Get<Boss>().GetBossPosition().z - 70f)
                    {
                        CameraControl.ZoomInBoss();
                        showBossWarnning = true;
                        EnableBossWarnning(true);
                    }
                }
                break;
        }

        //更新道具数量
        if (!Config.isFirstPlayLevel1)
        {
            // Stocks are reread from persisted data every frame, and a label is rewritten only
            // when its value changes. Purchases or pickups made elsewhere therefore appear without
            // extra calls.
            if (propCount[0] != PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()))
            {
                propCount[0] = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString());
                propLabel[0].text = propCount[0].ToString();
            }

            if (propCount[1] != PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()))
            {
                propCount[1] = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString());
                propLabel[1].text = propCount[1].ToString();
            }

            if (propCount[2] != PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()))
            {
                propCount[2] = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString());
                propLabel[2].text = propCount[2].ToString();
            }
        }

        //更新道具图标状态
        for (int i = 0; i < isPropAlive.Length; i++)
        {
            // Each alive slot's ring grows by deltaTime / duration. With a 5 s duration and 0.02 s
            // frames, it grows by 0.004 per frame and is full after 250 frames.
            if (isPropAlive[i])
            {
                if ((int)PropType.Nitrogen == i && isSpeedRibbon)
                {
                    // Speed-ribbon nitrogen fills twice as fast, so a 5 s boost ends after 2.5 s.
                    propProgressVal[i] += Time.deltaTime / (propDurationSecond[i]) * 2;
                }
                else
                {
                    propProgressVal[i] += Time.deltaTime / (propDurationSecond[i]);
                }
                if (i < propSprite.Length)
                {
                    propSprite[i].fillAmount = propProgressVal[i];
                }

                // Progress reaching 1 ends the prop. The ring is hidden before StopProp runs
                // because StopProp hides it only for slots that are still alive.
                if (propProgressVal[i] >= 1)
                {
                    if (i < propProgress.Length)
                    {
                        propProgress[i].SetActive(false);
                    }
                    StopProp(i);

                    // Restarts the 10-second flash timer once the last prop ends with every stock
                    // at zero.
                    if (propCount[0] == 0 && propCount[1] == 0 && propCount[2] == 0)
                    {
                        CancelInvoke("startPropFlash");
                        InvokeRepeating("startPropFlash", 10f, 10f);
                    }
                }
            }
        }

        //自动倒计时GO
        if (!Config.isMotoStarted)
        {
            //延时显示320--302
            if (Config.isSaveMe)
            {
                // After a save-me revive, a three-second countdown runs before the motorbike
                // starts again.
                if (waitingEndTime <= 0.1f)
                {
                    waitingEndTime = Time.time + 3;
                }
                else
                {
                    // Shows the whole seconds left, rounded up: 2.4 s left shows "3", 1.2 s shows
                    // "2", 0.5 s shows "1", and 0 or less clears the label and resumes play.
                    float surpluway = waitingEndTime - Time.time;
                    if (surpluway > 2)
                    {
                        lbSaveMeTime.text = "3";
                    }
                    else if (surpluway > 1)
                    {
                        lbSaveMeTime.text = "2";
                    }
                    else if (surpluway > 0f)
                    {
                        lbSaveMeTime.text = "1";

                    }
                    else
                    {
                        lbSaveMeTime.text = string.Empty;

                        // Adds the time since the crash to the running save-me total before play
                        // resumes.
                        Config.saveMeTotlaTime = Config.saveMeTotlaTime + (Time.time - Config.accidentOccurTime);
                        //重新倒计时开始
                        waitingEndTime = 0;
                        Config.isPlayPaused = false;
                        Config.isMotoStarted = true;
                        Config.isSaveMe = false;
                    }
                }
            }
            else
            {
                // A normal start waits two seconds of scaled time with no label, then records
                // playStartTime and lets the bike move.
                if (waitingEndTime <= 0.1f)
                {
                    waitingEndTime = Time.time + 2;
                }
                else
                {
                    if (Time.time > waitingEndTime)
                    {
                        Config.playStartTime = Time.time;
                        //重新倒计时开始
                        waitingEndTime = 0;
                        Config.isPlayPaused = false;
                        Config.isMotoStarted = true;
                    }
                }
            }
        }

        //氮气光线路右上方飞
        if (isPropAlive[(int)PropType.Nitrogen])
        {
            // The speed lines advance one frame every 0.05 s, which is 20 frames per second. For
            // example, 0.37 s after the start gives frame 7, and with 5 textures that wraps to
            // index 2.
            int index = (int)((Time.time - nitrogenStartTime) / 0.05f) % playLines.Length;
            if (index >= playLines.Length)
            {
                index = 0;
            }
            currentLineIndex = index;
        }

        // While behind prevPlayer, the panel shows the gap. Once level with or past prevPlayer, it
        // looks up the next player ahead; if nobody is ahead, it only shows the lead from then on.
        if (Config.competitionType == RaceCategory.WholePeople)
        {
            if (prevPlayer != null)
            {
                if (RankingControl.Myself.Score < prevPlayer.Score)
                {
                    lbChampionDesc.text = Localization.Get("NextPlayerDistance");
                    lbChampionName.text = prevPlayer.Name;
                    lbChampionValue.text = (int)(prevPlayer.Score - RankingControl.Myself.Score) + Localization.Get("ScoreUnit");
                }
                else
                {
                    if (hasBeenFirst)
                    {
                        lbChampionValue.text = (int)(RankingControl.Myself.Score - prevPlayer.Score) + Localization.Get("ScoreUnit");
                    }
                    else
                    {
                        // GetPeopleBeforeScore returning false means nobody is ahead, which sets
                        // hasBeenFirst and shows the overtook-first message.
                        hasBeenFirst = !RankingControl.GetPeopleBeforeScore((int)RankingControl.Myself.Score, out prevPlayer);
                        if (hasBeenFirst)
                        {
                            lbChampionDesc.text = Localization.Get("BeyondFirst1");
                            UIPublic.ShowHint(Localization.Get("BeyondFirst2"), UIPublic.HintType.Scale);
                        }
                        else
                        {
                            // The hint uses lbChampionName before it is overwritten below, so it
                            // names the player just passed rather than the new target.
                            UIPublic.ShowHint(Localization.Get("BeyondPlayer") + lbChampionName.text, UIPublic.HintType.Scale);
                        }
                        UISprite tmp = UIPublic.HeadIcon[prevPlayer.ImageIndex];
                        spChampionHead.atlas = tmp.atlas;
                        spChampionHead.spriteName = tmp.spriteName;
                        lbChampionName.text = prevPlayer.Name;
                    }
                }
            }
        }
        else if (Config.competitionType == RaceCategory.ElitePK && isPKPlaying)
        {
            // Shows the opponent's live name and score until the opponent stops playing. After
            // that, isPKPlaying stops these updates and the dead marker stays.
            if (RankingControl.PKPlayer != null)
            {
                lbChampionName.text = RankingControl.PKPlayer.Name;
                lbChampionValue.text = (int)RankingControl.PKPlayer.Score + Localization.Get("ScoreUnit");

                if (!RankingControl.PKPlayer.isPlaying)
                {
                    isPKPlaying = false;
                    deadPKPlayer.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// 显示、隐藏Bosswarning图片提示
    /// </summary>
    public void EnableBossWarnning(bool val)
    {
        bossWarnning.SetActive(val);
    }

    public void EnableBossHP(bool val)
    {
        bossHP.SetActive(val);
    }

    /// <summary>
    /// 氮气背景显示
    /// </summary>
    private void OnGUI()
    {
        // Draws the current speed-line frame over the whole screen while nitrogen is active. The
        // timeScale check hides it while the game is paused or frozen.
        if (isPropAlive[(int)PropType.Nitrogen] && Time.timeScale > 0.1f)
        {
            if (CameraControl.IsCameraHorizontal)
            {
                //横向显示	
                GUI.DrawTexture(GUIConfig.rectScreen, playLines[currentLineIndex]);
            }
            else
            {
                //纵向
                GUI.DrawTexture(GUIConfig.rectScreen, playLines2[currentLineIndex]);
            }
        }
    }

    /// <summary>
    /// 显示游戏暂停界面
    /// </summary>
    private void onClickPauseButton(UnityEngine.GameObject btn)
    {
        // Does nothing after a crash. Otherwise it opens the pause panel, switches the global mode
        // to PauseMode, freezes time and audio, and flushes persisted player data.
        if (!Config.isCrash)
        {
            pausePanel.SetActive(true);
            Config.CurrentMode = GameMode.PauseMode;
            Time.timeScale = 0f;
            AudioListener.pause = true;
            MessageSys.isReset = true;
            PlayerGameStatusSys.Flush();
        }
    }

    private void onClickPropSuitBuy(UnityEngine.GameObject btn)
    {
        // Passes closePropSuit for all three Pay callbacks, so whichever one Pay calls closes the
        // popup and schedules the resume. Prop types with no bundle do nothing here.
        switch (propSuitType)
        {
            case PropType.Nitrogen:
                GameConfig.Products[ProductType.SuitNitrogen].Pay(closePropSuit, closePropSuit, closePropSuit);
                break;
            case PropType.Invincible:
                GameConfig.Products[ProductType.SuitInvincible].Pay(closePropSuit, closePropSuit, closePropSuit);
                break;
            case PropType.Missile:
                GameConfig.Products[ProductType.SuitMissile].Pay(closePropSuit, closePropSuit, closePropSuit);
                break;
        }
    }

    private void onClickPropSuitClose(UnityEngine.GameObject btn)
    {
        // closePropSuit ignores its argument, so the product passed here has no effect.
        closePropSuit(ProductType.Product1);
    }

    private void ShowPropSuit(PropType index)
    {
        // Fills the popup for the chosen prop's bundle. The chosen prop is listed first, followed
        // by the other two and their counts, then the old and current price. Callers freeze time
        // and audio before or after this call.
        propSuitType = index;
        switch (index)
        {
            case PropType.Nitrogen:
                transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitNitrogen].Name;
                transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "common_props_nitrogen";
                transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].NitrogenCount;
                transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "common_props_shield";
                transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].InvincibleCount;
                transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "common_props_trick";
                transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitNitrogen].MissileCount;
                transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.SuitNitrogen].PrePrice);
                transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format(GameConfig.Products[ProductType.SuitNitrogen].FormattedPrice, GameConfig.Products[ProductType.SuitNitrogen].Price);
                break;
            case PropType.Invincible:
                transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitInvincible].Name;
                transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "common_props_shield";
                transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].InvincibleCount;
                transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "common_props_trick";
                transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].MissileCount;
                transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "common_props_nitrogen";
                transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitInvincible].NitrogenCount;
                transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.SuitInvincible].PrePrice);
                transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format(GameConfig.Products[ProductType.SuitInvincible].FormattedPrice, GameConfig.Products[ProductType.SuitInvincible].Price);
                break;
            case PropType.Missile:
                transform.FindChild("PropSuit/Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.SuitMissile].Name;
                transform.FindChild("PropSuit/Props/Prop1/Sprite").GetComponent<UISprite>().spriteName = "common_props_trick";
                transform.FindChild("PropSuit/Props/Prop1/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].MissileCount;
                transform.FindChild("PropSuit/Props/Prop2/Sprite").GetComponent<UISprite>().spriteName = "common_props_nitrogen";
                transform.FindChild("PropSuit/Props/Prop2/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].NitrogenCount;
                transform.FindChild("PropSuit/Props/Prop3/Sprite").GetComponent<UISprite>().spriteName = "common_props_shield";
                transform.FindChild("PropSuit/Props/Prop3/Count").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.SuitMissile].InvincibleCount;
                transform.FindChild("PropSuit/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.SuitMissile].PrePrice);
                transform.FindChild("PropSuit/BuyButton/Label").GetComponent<UILabel>().text = string.Format(GameConfig.Products[ProductType.SuitMissile].FormattedPrice, GameConfig.Products[ProductType.SuitMissile].Price);
                break;
        }
        // showSuit tells OnBack and OnApplicationPause that the popup, not the pause panel, owns
        // the frozen state.
        showSuit = true;
        transform.FindChild("PropSuit").gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭购买层
    /// </summary>
    private void closePropSuit(object sender)
    {
        // Hides the popup but leaves time frozen for one more real second. Update then restores
        // timeScale and audio through delayResumeGameTime.
        transform.FindChild("PropSuit").gameObject.SetActive(false);
        showSuit = false;
        delayResumeGameTime = Time.unscaledTime + 1;
    }

    /// <summary>
    /// 点击道具按钮
    /// </summary>
    private void onClickPropButton1(UnityEngine.GameObject btn)
    {
        // Buttons 1 to 3 map to prop indices 0 to 2: Invincible, Missile and Nitrogen, matching
        // the stock keys read in Update.
        StartProp(0);
    }

    private void onClickPropButton2(UnityEngine.GameObject btn)
    {
        StartProp(1);
    }

    private void onClickPropButton3(UnityEngine.GameObject btn)
    {
        StartProp(2);
    }

    /// <summary>
    /// Static entry for code outside the HUD. It only marks the slot alive and starts its ring,
    /// without checking or counting stock, and the nitrogen boost it starts is not a speed ribbon.
    /// </summary>
    public static void StartProp(PropType propType)
    {
        StartProp(propType, false);
    }

    public static void StartProp(PropType propType, bool speedRibbon)
    {
        // Restarting nitrogen also restarts the speed-line animation and sets the fill speed
        // through isSpeedRibbon.
        if (propType == PropType.Nitrogen)
        {
            nitrogenStartTime = Time.time;
            isSpeedRibbon = speedRibbon;
        }
        int propIndex = (int)propType;

        propProgressVal[propIndex] = 0;
        if (propIndex < propProgress.Length)
        {
            propSprite[propIndex].fillAmount = 0;
            propProgress[propIndex].SetActive(true);
        }
        isPropAlive[propIndex] = true;

        // Lodestone turns on the magnet child of the object tagged MotorAI. StopProp turns it off
        // again.
        if (propType == PropType.Lodestone)
        {
            GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString()).
                transform.FindChild("rotateMagnet").gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Button path for starting a prop. If the prop is in stock and the bike has not crashed, it
    /// fires the effect, counts the use and marks the slot alive. If the stock is zero, it opens
    /// the bundle popup and freezes the game.
    /// </summary>
    private void StartProp(int propIndex)
    {
        // A prop cannot be restarted while its ring is still filling, which acts as a cooldown
        // equal to its duration.
        if (isPropAlive[propIndex])
        {
            return;
        }

        if (Config.isPlayPaused) return;

        PropType propType = (PropType)propIndex;

        // lastFingerIndex is set by checkLastFinger in OnEnable and startFinger. Zero or more
        // means a finger guide may be on screen, so it is closed before the prop fires.
        if (lastFingerIndex >= 0)
        {
            ComponentFactory.Get<FingerConduct>().CloseIfShowing();
        }
        if (propType == PropType.Nitrogen)
        {
            nitrogenStartTime = Time.time;
            isSpeedRibbon = false;
        }

        bool allowUseProp = false;
        switch (propType)
        {
            case PropType.Invincible:
                // Stock is read under the PropType name here, while Update reads it under the
                // GameDataKey name.
                if (PlayerGameStatusSys.GetInt(PropType.Invincible.ToString()) > 0)
                {
                    if (!Config.isCrash)
                    {
                        //无敌状态
                        ComponentFactory.Get<TaskSystem>().UseItems(PropType.Invincible);
                        // Skips RemoveItem when the invincibility came from a pickup or on the
                        // first play of level 1.
                        if (!Config.isUseItemAndPublicByInvincible && !Config.isFirstPlayLevel1)
                        {
                            ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Invincible);
                        }
                        allowUseProp = true;
                        // Counts lifetime uses in persisted data, starting from 0 when the key is
                        // missing.
                        int useInvincibleCount = PlayerGameStatusSys.GetInt(GameDataKey.UseInvincibleCount.ToString(), 0);
                        useInvincibleCount++;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseInvincibleCount.ToString(), useInvincibleCount);
                    }
                }
                else
                {
                    // Out of stock: the popup offers the matching bundle and freezes time and
                    // audio. allowUseProp stays false, so no ring starts.
                    ShowPropSuit(propType);
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                }
                break;
            case PropType.Missile:
                if (PlayerGameStatusSys.GetInt(PropType.Missile.ToString()) > 0)
                {
                    if (!Config.isCrash)
                    {
                        if (!Config.isFirstPlayLevel1)
                        {
                            ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Missile);
                        }
                        // Missiles spawn 0.6 units above the player, in lanes at x - 1, x and x +
                        // 1, either level with the player or 10 units back in z.
                        Vector3 playerPoistion = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
                        Vector3 playerOrientation = new Vector3(playerPoistion.x + 1, playerPoistion.y + 0.6f, playerPoistion.z);
                        Vector3 playerOrientation1 = new Vector3(playerPoistion.x, playerPoistion.y + 0.6f, playerPoistion.z);
                        Vector3 playerOrientation2 = new Vector3(playerPoistion.x - 1, playerPoistion.y + 0.6f, playerPoistion.z);
                        Vector3 endPoint = new Vector3(playerPoistion.x + 1, playerPoistion.y + 0.6f, playerPoistion.z - 10f);
                        Vector3 endPoint1 = new Vector3(playerPoistion.x, playerPoistion.y + 0.6f, playerPoistion.z - 10f);
                        Vector3 endPoint2 = new Vector3(playerPoistion.x - 1, playerPoistion.y + 0.6f, playerPoistion.z - 10f);
                        // MissileNum sets how many missiles spawn. 1 gives the centre only; 2 adds
                        // one centre missile behind; 3 gives centre, left and right; 4 drops the
                        // centre and gives left, right and both outer missiles behind; 5 gives
                        // centre, left, right and both outer missiles behind; 6 gives all six
                        // positions.
                        if (GameConfig.Motos.Current.MissileNum != 4)
                        {
                            GameObject.Instantiate(obj, playerOrientation1, Quaternion.identity);
                        }

                        if (GameConfig.Motos.Current.MissileNum == 2 || GameConfig.Motos.Current.MissileNum == 6)
                        {
                            GameObject.Instantiate(obj, endPoint1, Quaternion.identity);
                        }

                        if (GameConfig.Motos.Current.MissileNum > 2)
                        {
                            GameObject.Instantiate(obj, playerOrientation, Quaternion.identity);
                            GameObject.Instantiate(obj, playerOrientation2, Quaternion.identity);
                        }

                        if (GameConfig.Motos.Current.MissileNum > 3)
                        {
                            GameObject.Instantiate(obj, endPoint, Quaternion.identity);
                        }

                        if (GameConfig.Motos.Current.MissileNum >= 4)
                        {
                            GameObject.Instantiate(obj, endPoint2, Quaternion.identity);
                        }
                        allowUseProp = true;
                        int useMissileCount = PlayerGameStatusSys.GetInt(GameDataKey.UseMissileCount.ToString(), 0);
                        useMissileCount++;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseMissileCount.ToString(), useMissileCount);
                    }
                }
                else
                {
                    ShowPropSuit(propType);
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                }
                break;
            case PropType.Nitrogen:
                if (PlayerGameStatusSys.GetInt(PropType.Nitrogen.ToString()) > 0)
                {
                    if (!Config.isCrash)
                    {
                        ComponentFactory.Get<TaskSystem>().UseItems(PropType.Nitrogen);
                        InputController.isN2o = true;
                        if (!Config.isUseItemAndPublicByNitrogen && !Config.isFirstPlayLevel1)
                        {
                            ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Nitrogen);
                        }
                        allowUseProp = true;
                        int useNitrogenCount = PlayerGameStatusSys.GetInt(GameDataKey.UseNitrogenCount.ToString(), 0);
                        useNitrogenCount++;
                        PlayerGameStatusSys.SetInt(GameDataKey.UseNitrogenCount.ToString(), useNitrogenCount);
                    }
                }
                else
                {
                    ShowPropSuit(propType);
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                }
                break;
        }

        //更新道具按钮状态
        if (allowUseProp)
        {
            // Only a prop that was actually used starts its ring. An empty stock or a crash leaves
            // the slot idle so it can be pressed again.
            propProgressVal[propIndex] = 0;
            if (propIndex < propProgress.Length)
            {
                propSprite[propIndex].fillAmount = 0;
                propProgress[propIndex].SetActive(true);
            }
            isPropAlive[propIndex] = true;
        }
    }

    private static void StopProp(int propIndex)
    {
        // Stopping a slot that is not alive does nothing, so Reset and Update may both call this
        // safely for the same slot.
        if (!isPropAlive[propIndex]) return;

        isPropAlive[propIndex] = false;
        if (propIndex < propProgress.Length)
        {
            propProgress[propIndex].SetActive(false);
        }

        PropType propType = (PropType)propIndex;
        switch (propType)
        {
            case PropType.Nitrogen:
                // Ends the boost and resets speed and particles. The trigger is re-enabled only
                // when neither nitrogen nor invincibility is left in useItemTypeList. List.Remove
                // removes just one entry, so a duplicate entry keeps the trigger off.
                InputController.isN2o = false;
                ComponentFactory.Get<MotorAI>().SetDefaultSpeed();
                //刷新限速显示
                ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
                Config.useItemTypeList.Remove(PropType.Nitrogen);
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && !Config.useItemTypeList.Contains(PropType.Invincible))
                {
                    ComponentFactory.Get<MotorAI>().DisableTrigger(false);
                }
                Config.isUseItemAndPublicByNitrogen = false;
                ComponentFactory.Get<MotorAI>().SetDefaultSpeed();//重置最大范围，增加陀螺操作
                break;
            case PropType.Invincible:
                // Ends invincibility through StaticObstacleGen, then applies the same rule as
                // nitrogen for re-enabling the bike's trigger.
                ComponentFactory.Get<StaticObstacleGen>().StopInvincible();
                Config.useItemTypeList.Remove(PropType.Invincible);

                //无敌
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && !Config.useItemTypeList.Contains(PropType.Invincible))
                {
                    ComponentFactory.Get<MotorAI>().DisableTrigger(false);
                }
                Config.isUseItemAndPublicByInvincible = false;
                break;
            case PropType.Missile:
                break;
            case PropType.Lodestone:
                // Disables the Lodestone component on every object tagged gold, so coins stop
                // being pulled, then hides the magnet effect on the bike.
                GameObject[] mylist = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
                for (int i = 0; i < mylist.Length; i++)
                {
                    if (mylist[i] != null && mylist[i].GetComponent<Lodestone>() != null)
                    {
                        mylist[i].GetComponent<Lodestone>().enabled = false;
                    }
                }
                Config.isUseItemAndPublicByLodestone = false;
                Config.useItemTypeList.Remove(PropType.Lodestone);
                GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString()).
                    transform.FindChild("rotateMagnet").gameObject.SetActive(false);
                break;
        }



    }

    void OnApplicationPause(bool paused)
    {
        // Opens the pause panel when the app is sent to the background, except when the bundle
        // popup is open or the bike has crashed.
        if (paused && !showSuit && !Config.isCrash)
        {
            onClickPauseButton(null);
        }
    }

    void PlayHintClose(UnityEngine.GameObject btn)
    {
        playHintPanel.SetActive(false);
        // In PerfectOverCar, closing the hint moves the panel back to y = -420, hides the special
        // hint and unfreezes time, which lets the pre-start countdown run.
        if (GameConfig.Modes.CurrentType == ModeType.PerfectOverCar)
        {
            playHintPanel.transform.localPosition = new Vector3(0, -420);
            perfectOverCarPanel.SetActive(false);
            Time.timeScale = 1;
        }
    }

    //游戏开始后，如果道具全部使用完了，过10秒钟，道具图标闪烁
    private void startPropFlash()
    {
        // Flashes the icons only when all three stocks are zero and no prop is running, then stops
        // the flash 4 seconds later. The repeating invoke checks again every 10 seconds.
        if (propCount[0] == 0 && propCount[1] == 0 && propCount[2] == 0 && !isPropAlive[0] && !isPropAlive[1] && !isPropAlive[2])
        {
            for (int i = 0; i < propTA.Length; i++)
            {
                propTA[i].enabled = true;
            }

            Invoke("stopPropFlash", 4f);
        }
    }

    private void stopPropFlash()
    {
        for (int i = 0; i < propTA.Length; i++)
        {
            propTA[i].enabled = false;
            // Returns each icon to its tween's starting alpha, so the icons don't stay faded when
            // the flash ends.
            propTA[i].value = propTA[i].from;
        }
    }

    void switchOverClick(UnityEngine.GameObject btn)
    {
        // Switches between joystick and screen steering, updating the button sprite and the
        // joystick image with the global flag.
        swOver.spriteName = string.Empty;
        if (Config.isJoystick)//如果是开启状态，切换成关闭模式
        {
            swOver.spriteName = "play_btn_screen";
            imgJoy.SetActive(false);
            Config.isJoystick = false;
        }
        else//没有开启的话，转换引导状态
        {
            swOver.spriteName = "play_btn_gravity";
            imgJoy.SetActive(true);
            Config.isJoystick = true;
        }

    }

    /// <summary>
    /// Which finger guide is next: 0 for play, then 1 to 3 for Invincible, Missile and Nitrogen, or
    /// -1 when all have been shown.
    /// </summary>
    int lastFingerIndex = -1;
    /// <summary>
    /// Checks the guides in a fixed order and returns the first one not yet shown, so the play
    /// guide always comes before the prop guides.
    /// </summary>
    int checkLastFinger()
    {
        if (CheckFinger(PropType.None))
        {
            lastFingerIndex = 0;
        }
        else if (CheckFinger(PropType.Invincible))
        {
            lastFingerIndex = 1;
        }
        else if (CheckFinger(PropType.Missile))
        {
            lastFingerIndex = 2;
        }
        else if (CheckFinger(PropType.Nitrogen))
        {
            lastFingerIndex = 3;
        }
        else
        {
            lastFingerIndex = -1;
        }

        return lastFingerIndex;
    }

    void startFinger()
    {
        int dataVal = checkLastFinger();
        // Guides 1 to 3 are skipped while the matching prop is running. Every guide is skipped
        // outside MainPlayMode. The repeat is cancelled once no guide remains.
        switch (dataVal)
        {
            case 0:
                if (Config.CurrentMode == GameMode.MainPlayMode)
                {
                    ShowFinger(PropType.None);
                }
                break;
            case 1:
                if (Config.CurrentMode == GameMode.MainPlayMode && !isPropAlive[0])
                {
                    ShowFinger(PropType.Invincible);
                }
                break;
            case 2:
                if (Config.CurrentMode == GameMode.MainPlayMode && !isPropAlive[1])
                {
                    ShowFinger(PropType.Missile);
                }
                break;
            case 3:
                if (Config.CurrentMode == GameMode.MainPlayMode && !isPropAlive[2])
                {
                    ShowFinger(PropType.Nitrogen);
                }
                break;
            default:
                Debug.Log("start cancel:" + dataVal);
                CancelInvoke("startFinger");
                break;
        }
        Debug.Log("start:" + dataVal);
    }
    /// <summary>
    /// Maps each guide type to its FingerConduct id, 8 to 11. Any other type returns false.
    /// </summary>
    bool CheckFinger(PropType type)
    {
        bool val = false;
        if (type == PropType.None)
        {
            val = ComponentFactory.Get<FingerConduct>().HasNotShowing(8);
        }
        else if (type == PropType.Invincible)
        {
            val = ComponentFactory.Get<FingerConduct>().HasNotShowing(9);
        }
        else if (type == PropType.Missile)
        {
            val = ComponentFactory.Get<FingerConduct>().HasNotShowing(10);
        }
        else if (type == PropType.Nitrogen)
        {
            val = ComponentFactory.Get<FingerConduct>().HasNotShowing(11);
        }

        return val;
    }


    /// <summary>
    /// Shows the guide with the same id mapping as CheckFinger. It then calls hideBanner on the
    /// current Android activity, a call that depends on the Android Java bridge.
    /// </summary>
    void ShowFinger(PropType type)
    {
        if (type == PropType.None)
        {
            ComponentFactory.Get<FingerConduct>().ShowIfNecessary(8, FingerConductType.PlayGame);
        }
        else if (type == PropType.Invincible)
        {
            ComponentFactory.Get<FingerConduct>().ShowIfNecessary(9, FingerConductType.Invincible);
        }
        else if (type == PropType.Missile)
        {
            ComponentFactory.Get<FingerConduct>().ShowIfNecessary(10, FingerConductType.Missile);
        }
        else if (type == PropType.Nitrogen)
        {
            ComponentFactory.Get<FingerConduct>().ShowIfNecessary(11, FingerConductType.Nitrogen);
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("hideBanner");
    }

    void HideFinger()
    {
        // Hides whatever guide FingerConduct is currently showing.
        ComponentFactory.Get<FingerConduct>().Hide();
    }
}
