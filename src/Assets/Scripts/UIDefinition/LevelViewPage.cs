/*
 * Shows the pre-race level page: title, goal text, rank targets with their gold-box rewards, the
 * player's cup, and a small gold shop for three props. OnEnable fills everything from GameConfig's
 * current scene, mode and level and selects a prop; prop buttons and updatePropsValue refresh the
 * prop panel, and the buy button either spends gold or starts a product payment whose callback
 * retries the gold purchase. Start and back both play the LevelViewFade animation, and
 * CloseAnimation hides the page and starts the race only when the start button set
 * closeFromStartGame.
 */
using UnityEngine;

public class LevelViewPage : UIPageBase
{
    public UILabel levelTitle;

    public UILabel levelDesc;

    public UILabel propCountTitle;

    public UILabel propCountDesc;

    public UISprite bigPropSprite;

    public UISprite myCupSprite;

    public UISprite[] cupsSprite;

    public UILabel[] rankDescs;

    public UILabel[] rankRewards;

    /// <summary>
    /// Zero-based level number across all scenes, computed in OnEnable.
    /// </summary>
    private int currentSelectedLevel;

    private Animator animator;

    /// <summary>
    /// Advanced in OnEnable before it is shown, so each showing of the page moves on to the next
    /// prop.
    /// </summary>
    PropType currentSelectedPropIndex = PropType.Missile;


    /// <summary>
    /// 数据混淆
    /// </summary>
    static int [,] _Stageproperty = { 
                                        { 85 ^ 5, 85 ^ 3000 }, 
                                        { 85 ^ 15, 85 ^ 3000 },
                                        { 85 ^ 3, 85 ^ 3000 }
                                                   };
    /// <summary>
    /// Builds a new table on each read by XORing every stored entry with 85 again, which undoes the
    /// XOR in _Stageproperty: row 0 gives {5, 3000}, row 1 {15, 3000}, row 2 {3, 3000}. Rows are
    /// Invincible, Missile and Nitrogen; column 0 is the pack size bought and column 1 its gold
    /// price.
    /// </summary>
    static int[,] Stageproperty
    {
       get 
       {
           return new int[,] {
                               { _Stageproperty[0,0] ^ 85 , _Stageproperty[0,1] ^ 85 },
                               { _Stageproperty[1, 0] ^ 85, _Stageproperty[1, 1] ^ 85 }, 
                               { _Stageproperty[2, 0] ^ 85, _Stageproperty[2, 1] ^ 85 }
                             };
       } 
    }

    

    void Awake()
    {
        UIEventListener.Get(transform.FindChild("StartButton").gameObject).onClick = onClickStartButton;
        UIEventListener.Get(transform.FindChild("Downside/BuyButton").gameObject).onClick = onClickBuyButton;
        // Prop1 to Prop3 share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(transform.FindChild("Downside/Prop1").gameObject).onClick = onClickPropButton;
        UIEventListener.Get(transform.FindChild("Downside/Prop2").gameObject).onClick = onClickPropButton;
        UIEventListener.Get(transform.FindChild("Downside/Prop3").gameObject).onClick = onClickPropButton;
        this.animator = transform.GetComponent<Animator>();
    }

    void OnEnable()
    {
        base.hookBackKey();
        // E.g. scene index 1 with 4 modes and mode index 2 gives 1 * 4 + 2 = 6, shown as level 7
        // in the title.
        currentSelectedLevel = GameConfig.Scenes.CurrentIndex * GameConfig.Modes.Count + GameConfig.Modes.CurrentIndex;
        levelTitle.text = string.Format(Localization.Get("LevelTitle"), currentSelectedLevel + 1);
        string rankKey = string.Empty;
        // Picks the unit word for the rank targets and the goal text; Boss sets no unit, so its
        // ranks show a bare number unless a time limit applies.
        switch (GameConfig.Modes.Current.ModeType)
        {
            case ModeType.Distance:
                rankKey = Localization.Get("Mi");
                if (GameConfig.Modes.Current.TimeLimit == 0)
                {
                    levelDesc.text = string.Format(Localization.Get("ModeDescDistance"), GameConfig.Modes.Current.FinishCondation);
                }
                else
                {
                    levelDesc.text = string.Format(Localization.Get("ModeDescTimeDistance"), GameConfig.Modes.Current.FinishCondation, GameConfig.Modes.Current.TimeLimit);
                }
                break;
            case ModeType.OverCar:
                rankKey = Localization.Get("Liang");
                levelDesc.text = string.Format(Localization.Get("ModeDescOverCar"), GameConfig.Modes.Current.FinishCondation);
                break;
            case ModeType.Score:
                rankKey = Localization.Get("Feng");
                levelDesc.text = string.Format(Localization.Get("ModeDescScore"), GameConfig.Modes.Current.FinishCondation, GameConfig.Modes.Current.TimeLimit);
                break;
            case ModeType.PerfectOverCar:
                rankKey = Localization.Get("Liang");
                levelDesc.text = string.Format(Localization.Get("ModeDescPerfectOverCar"), GameConfig.Modes.Current.FinishCondation);
                break;
            case ModeType.Gold:
                rankKey = Localization.Get("JinBi");
                levelDesc.text = string.Format(Localization.Get("ModeDescGold"), GameConfig.Modes.Current.FinishCondation, GameConfig.Modes.Current.TimeLimit);
                break;
            case ModeType.Boss:
                levelDesc.text = string.Format(Localization.Get("ModeDescBoss"), GameConfig.Modes.Current.TimeLimit);
                break;
        }
        // A time limit replaces the unit with seconds for every mode.
        if (GameConfig.Modes.Current.TimeLimit > 0)
        {
            rankKey = Localization.Get("Seconds");
        }
        // Rank index 0 sums the first three GoldBox entries of its row, index 1 the first two and
        // index 2 only the first; e.g. a row {10, 20, 30} at index 1 shows x30.
        for (int index = 0; index < 3; index++)
        {
            rankDescs[index].text=GameConfig.Modes.Current.Rank[index]+" "+rankKey;
            int rewards = 0;
            for (int i=0;i<3-index;i++)
            {
                rewards += GameConfig.Modes.Current.GoldBox[index][i];
            }
            rankRewards[index].text = "x" + rewards;
        }
        // Ranking 0 to 2 copies the matching cup's atlas and sprite; any other value hides the
        // cup.
        if (GameConfig.Levels.Current.Ranking < 3)
        {
            myCupSprite.gameObject.SetActive(true);
            myCupSprite.atlas = cupsSprite[GameConfig.Levels.Current.Ranking].atlas;
            myCupSprite.spriteName = cupsSprite[GameConfig.Levels.Current.Ranking].spriteName;
        }
        else
        {
            myCupSprite.gameObject.SetActive(false);
        }
        // Moves the selection to the next PropType each time the page is enabled, wrapping to
        // Invincible once the integer value reaches 3; the Prop button is then found by that value
        // plus one.
        currentSelectedPropIndex++;
        if ((int)currentSelectedPropIndex >= 3)
        {
            currentSelectedPropIndex = PropType.Invincible;
        }
        updatePropsValue(transform.FindChild("Downside/Prop" + ((int)currentSelectedPropIndex + 1)).gameObject);
    }

    void OnDisable()
    {
        base.unhookBackKey();
    }

    protected override bool OnBack()
    {
        animator.Play("LevelViewFade");
        return true;
    }

    /// <summary>
    /// Refreshes the prop panel for currentSelectedPropIndex. With a button, its outline is the
    /// only one shown and its icon is copied to the big sprite; with null, as after a purchase, all
    /// outlines are off and the big icon stays, while the pack size, title and owned count are
    /// still rewritten.
    /// </summary>
    private void updatePropsValue(GameObject button)
    {
        string titleKey = string.Empty;
        string descKey = string.Empty;
        string numKey = string.Empty;
        transform.FindChild("Downside/Prop1/Outline").gameObject.SetActive(false);
        transform.FindChild("Downside/Prop2/Outline").gameObject.SetActive(false);
        transform.FindChild("Downside/Prop3/Outline").gameObject.SetActive(false);
        UISprite bigSprite = null;
        if (button != null)
        {
            bigSprite = button.transform.FindChild("Prop").GetComponent<UISprite>();
            button.transform.FindChild("Outline").gameObject.SetActive(true);
        }
        switch (currentSelectedPropIndex)
        {
            case PropType.Invincible:
                titleKey = Localization.Get("InvincibleKey");
                // The shown amount is the pack size from column 0, e.g. x5 for Invincible.
                numKey = "x"+Stageproperty[0,0];
                // The description includes the owned count from PlayerGameStatusSys, which is why
                // purchases call this method again.
                descKey = string.Format(Localization.Get("PropsInfoInvincible"), Config.invincibleDuration, PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()));
                break;
            case PropType.Missile:
                titleKey = Localization.Get("MissileKey");
                numKey = "x" + Stageproperty[1,0];
                descKey = string.Format(Localization.Get("PropsInfoMissile"), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()));
                break;
            case PropType.Nitrogen:
                titleKey = Localization.Get("NitrogenKey");
                numKey ="x"+Stageproperty[2,0];
                descKey = string.Format(Localization.Get("PropsInfoNitrogen"), Config.nitrogenDuration, PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()));
                break;
        }
        if (bigSprite != null)
        {
            bigPropSprite.atlas = bigSprite.atlas;
            bigPropSprite.spriteName = bigSprite.spriteName;
        }
        bigPropSprite.transform.parent.FindChild("Num").GetComponent<UILabel>().text = numKey;
        propCountTitle.GetComponent<UILabel>().text = titleKey;
        propCountDesc.GetComponent<UILabel>().text = descKey;
    }

    void onClickPropButton(GameObject button)
    {
        switch (button.name)
        {
            case "Prop1":
                currentSelectedPropIndex = PropType.Invincible;
                break;
            case "Prop2":
                currentSelectedPropIndex = PropType.Missile;
                break;
            case "Prop3":
                currentSelectedPropIndex = PropType.Nitrogen;
                break;
        }
        updatePropsValue(button);
    }

    /// <summary>
    /// Each case follows the same steps with its own Stageproperty row: with gold at least the
    /// price, add the pack to the stored count, subtract the price, refresh and log; otherwise look
    /// up a product for that price and pay with PayCallback, or open the store when none matches.
    /// </summary>
    void onClickBuyButton(GameObject button)
    {
        switch (currentSelectedPropIndex)
        {
            case PropType.Invincible:
                if (GameConfig.Products.GoldCount >= Stageproperty[0, 1])
                {
                    int invincibleCount = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), invincibleCount + Stageproperty[0,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[0,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.InvinciblePur.ToString(), Stageproperty[0,0], Stageproperty[0,1]);
                }
                else
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(Stageproperty[0,1], 0);
                    if (product != null)
                    {
                        // The selected prop is passed as the payment argument, so the callback
                        // buys the prop chosen at this moment even if the selection changes later.
                        product.Pay(PayCallback, null, null, currentSelectedPropIndex);
                    }
                    else
                    {
                        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                    }
                }
                break;
            case PropType.Missile:
                if (GameConfig.Products.GoldCount >= Stageproperty[1, 1])
                {
                    int bulletCount = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), bulletCount + Stageproperty[1,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[1,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.MissilePur.ToString(), Stageproperty[1, 0], Stageproperty[1, 1]);
                }
                else
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(Stageproperty[1, 1], 0);
                    if (product != null)
                    {
                        product.Pay(PayCallback, null, null, currentSelectedPropIndex);
                    }
                    else
                    {
                        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                    }
                }
                break;
            case PropType.Nitrogen:
                if (GameConfig.Products.GoldCount >= Stageproperty[2, 1])
                {
                    int nitrogenCount = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), nitrogenCount + Stageproperty[2,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[2,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.NitrogenPur.ToString(), Stageproperty[2, 0], Stageproperty[2, 1]);
                }
                else
                {
                    ProductAttribute product = GameConfig.Products.GetProduct(Stageproperty[2, 1], 0);
                    if (product != null)
                    {
                        product.Pay(PayCallback, null, null, currentSelectedPropIndex);
                    }
                    else
                    {
                        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs after a product payment and retries the gold purchase for the prop passed as argument;
    /// if gold is still below the price nothing is bought. The argument is unboxed as int before
    /// the PropType cast.
    /// </summary>
    private void PayCallback(object argument)
    {
        switch ((PropType)(int)argument)
        {
            case PropType.Invincible:
                if (GameConfig.Products.GoldCount >= Stageproperty[0,1])
                {
                    int invincibleCount = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), invincibleCount + Stageproperty[0,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[0,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.InvinciblePur.ToString(), Stageproperty[0,0], Stageproperty[0,1]);
                }
                break;
            case PropType.Missile:
                if (GameConfig.Products.GoldCount >= Stageproperty[1,1])
                {
                    int bulletCount = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), bulletCount + Stageproperty[1,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[1,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.MissilePur.ToString(), Stageproperty[1, 0], Stageproperty[1, 1]);
                }
                break;
            case PropType.Nitrogen:
                if (GameConfig.Products.GoldCount >= Stageproperty[2,1])
                {
                    int nitrogenCount = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString());
                    PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), nitrogenCount + Stageproperty[2,0]);
                    GameConfig.Products.GoldCount -= Stageproperty[2,1];
                    updatePropsValue(null);
                    TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.NitrogenPur.ToString(), Stageproperty[2, 0], Stageproperty[2, 1]);
                }
                break;
        }
    }

    /// <summary>
    /// Set only by the start button; OnBack plays the same fade without it, so closing that way
    /// does not start a race.
    /// </summary>
    private bool closeFromStartGame = false;

    void onClickStartButton(GameObject go)
    {
        this.closeFromStartGame=true;
        this.animator.Play("LevelViewFade");
    }

    /// <summary>
    /// Competition type is set to Normal just before PlayGame, so the check below fails only if
    /// PlayGame changes it. The analytics values are 1-based, e.g. scene index 1 and mode index 2
    /// with 4 modes log mission 2 - 3 and account level 7.
    /// </summary>
    void StartGame()
    {
        ComponentFactory.Get<SoundManager>().PlayBGSound(false);
        Config.competitionType = RaceCategory.Normal;
        GameControl.PlayGame();
        if (Config.competitionType == RaceCategory.Normal)
        {
            TalkingDataControl.TDMissionBengin((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
            int current = GameConfig.Scenes.CurrentIndex * GameConfig.Modes.Count + GameConfig.Modes.CurrentIndex + 1;
            TalkingDataControl.TDAccount(current);
        }
    }

    /// <summary>
    /// Hides the page first, then starts the race only for a start-button close, clearing the flag
    /// so a later back close does not start one.
    /// </summary>
    public void CloseAnimation()
    {
        gameObject.SetActive(false);
        if (this.closeFromStartGame)
        {
            this.closeFromStartGame = false;
            this.StartGame();
        }
    }

    void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            if (GUI.Button(new Rect(Screen.width * 0.03f, Screen.height * 0.92f, Screen.width * 0.25f, Screen.height * 0.065f), "TestMode"))
            {
                // Rerunning OnEnable redraws the page for the new mode, but it also advances the
                // prop selection and hooks the back key again.
                Config.isTestMode = !Config.isTestMode;
                OnEnable();
            }
        }
    }
}
