/*
 * Drives a motorcycle shop page: the player steps through the bike models, sees their stats and
 * bonus skills, and buys a locked bike with gold or emeralds or continues with an unlocked one.
 * Awake looks up the widgets and wires the buttons. OnEnable picks the bike to show, and Start
 * places the models and fills the display. The arrow handler rotates the selection with slide
 * animations, and ChangeRoperty redraws everything for the selection. SelectIndex, isContinue and
 * GameConfig.Motos.CurrentIndex are shared state that the selection, purchase and display code all
 * read and write, and OnDisable stores the selection so the next OnEnable can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 购买摩托车界面
/// </summary>
public class Page10BuyMoto : MonoBehaviour
{
    /// <summary>
    /// Bike models from LoadResourcesMoto, indexed like GameConfig.Motos; SelectIndex indexes both
    /// arrays.
    /// </summary>
    private GameObject[] motor;
    private GameObject Price;
    private GameObject Name;
    private GameObject Number;
    private GameObject TopSpeed;
    private GameObject Acceleration;
    private GameObject Weight;
    private GameObject NowTopSpeed;
    private GameObject NowAcceleration;
    private GameObject NowWeight;
    private GameObject Lock;
    private GameObject Buy;
    private GameObject Setting;
    private GameObject motoList;
    /// <summary>
    /// -10 marks that the page has never been enabled; OnEnable then reads the saved current bike
    /// instead of Config.showMotoIndex.
    /// </summary>
    private int SelectIndex = -10;
    private GameObject Ability;
    /// <summary>
    /// Template Animation whose four slide clips are copied onto each bike model by AddAnimation.
    /// </summary>
    private Animation animation;
    /// <summary>
    /// Set once the settings page has been seen open, so Update only starts re-showing the model
    /// list after that.
    /// </summary>
    private bool flag = false;
    /// <summary>
    /// True while the selected bike is unlocked; the buy button then acts as Continue instead of
    /// Buy.
    /// </summary>
    private bool isContinue = false;
    private GameObject motoSkill1;
    private GameObject motoSkill2;
    private GameObject motoSkill3;
    private GameObject SkillName;
    private UISprite motoDesc;
    private static Dictionary<string, int> bp;
    /// <summary>
    /// '#'-separated award flags read in OnEnable and rewritten by CheckAward.
    /// </summary>
    private string awardValue = string.Empty;

    void Awake()
    {
        // The buy button and the lock icon both call UIUnLock, so either one can buy or continue.
        GameObject button = transform.FindChild("Bottom/BuyButton").gameObject;
        UIEventListener.Get(button).onClick = UIUnLock;

        // Both arrows share UIActive, which tells them apart by GameObject name, so these children
        // must keep the names "LeftButton" and "RightButton".
        button = transform.FindChild("CenterButton/LeftButton").gameObject;
        UIEventListener.Get(button).onClick = UIActive;

        button = transform.FindChild("CenterButton/RightButton").gameObject;
        UIEventListener.Get(button).onClick = UIActive;

        button = transform.FindChild("CenterButton/Lock").gameObject;
        UIEventListener.Get(button).onClick = UIUnLock;

        motoSkill1 = transform.FindChild("MotoSkill/AttributeBg/Sprite1").gameObject;
        motoSkill2 = transform.FindChild("MotoSkill/AttributeBg/Sprite2").gameObject;
        motoSkill3 = transform.FindChild("MotoSkill/AttributeBg/Sprite3").gameObject;

        motoDesc = transform.FindChild("MotoSkill/MotoDesc").GetComponent<UISprite>();

        SkillName = transform.FindChild("MotoSkill/AttributeInfo/Label").gameObject;

        Price = transform.FindChild("Property/Price/Price").gameObject;
        Name = transform.FindChild("Property/MotoName/Name").gameObject;
        Number = transform.FindChild("Property/MotoName/Number").gameObject;
        TopSpeed = transform.FindChild("Property/Property1/Bar1").gameObject;
        NowTopSpeed = transform.FindChild("Property/Property1/Bar").gameObject;
        Acceleration = transform.FindChild("Property/Property2/Bar1").gameObject;
        NowAcceleration = transform.FindChild("Property/Property2/Bar").gameObject;
        Weight = transform.FindChild("Property/Property3/Bar1").gameObject;
        NowWeight = transform.FindChild("Property/Property3/Bar").gameObject;
        Lock = transform.FindChild("CenterButton/Lock").gameObject;
        Buy = transform.FindChild("Bottom/BuyButton").gameObject;
        Ability = transform.FindChild("Property/Ability").gameObject;

        // Found under the parent rather than under this page; Update polls whether it is active.
        Setting = transform.parent.FindChild("TitleMenuButton/SettingPage").gameObject;
        motoList = LoadResourcesMoto.motoList.gameObject;
        // Loaded once and used only as a clip source in AddAnimation.
        animation = Resource.GetGameObject("Props/MotoAnimation", OrignalObjectName.MotoAnimation).GetComponent<Animation>();

        // The description sprite is only filled in for Chinese (see the end of ChangeRoperty), so
        // it is hidden for every other language.
        if (Localization.language != "Chinese")
        {
            transform.FindChild("MotoSkill/MotoDesc").gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Unity runs OnEnable before Start on first activation, so SelectIndex is already set when
        // the models are positioned here.
        LoadSelectMoto();
        SetNowRoperty(GameConfig.Motos.CurrentIndex);
        ChangeRoperty();
    }

    void Update()
    {
        // Hides the 3D bike list while settings cover the page. After the first time settings
        // open, the list is set active on every frame that settings are closed.
        if (Setting.activeSelf)
        {
            flag = true;
            motoList.SetActive(false);
        }
        else if (flag && !Setting.activeSelf)
        {
            motoList.SetActive(true);
        }
    }

    void OnEnable()
    {
        // The first enable uses the saved current bike; later enables restore the index that
        // OnDisable saved.
        if (SelectIndex == -10)
        {
            SelectIndex = GameConfig.Motos.CurrentIndex;
        }
        else
        {
            SelectIndex = Config.showMotoIndex;
        }

        // When bike 0 is owned, the scan runs from the last bike down to index 1 and selects the
        // highest-index locked bike. Example: with six bikes and 0–2 unlocked, i=5 is locked
        // first, so SelectIndex becomes 5. If every bike is unlocked, the restored index stays.
        if (GameConfig.Motos[0].Unlocked)
        {
            for (int i = GameConfig.Motos.Count - 1; i > 0; i--)
            {
                if (!GameConfig.Motos[i].Unlocked)
                {
                    SelectIndex = i;
                    break;
                }
            }
        }

        // CheckAward splits and rewrites this value, so it must be loaded before any purchase on
        // this visit.
        awardValue = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString());

        LoadSelectMoto();
        ChangeRoperty();

        // 如果是指导阶段，并且阶段小于4，显示摩托车指导
        if (!ComponentFactory.Get<FingerConduct>().HasNotShowing(3)
            && ComponentFactory.Get<FingerConduct>().HasNotShowing(4))
        {
            // Guide step 4 points at Continue. It is requested only when HasNotShowing(3) is false
            // and HasNotShowing(4) is true.
            ComponentFactory.Get<FingerConduct>()
                .ShowIfNecessary(4, FingerConductType.Page10Continue);
        }
    }

    void OnDisable()
    {
        // Saved so the next OnEnable reopens on the same bike; the models are hidden and any guide
        // is closed as the page goes away.
        Config.showMotoIndex = SelectIndex;
        LoadResourcesMoto.SetShow(false);

        ComponentFactory.Get<FingerConduct>().Hide();
    }

    /// <summary>
    /// 改变摩托车的左右滑动
    /// </summary>
    private void UIActive(GameObject button)
    {
        // Left arrow: the current bike plays RightIn and the previous one (wrapping from 0 to the
        // last) plays LeftOut.
        if (button.name.Equals("LeftButton"))
        {
            // Clicks are ignored while the current bike is still sliding, so rapid taps cannot
            // desync the models from SelectIndex.
            if (!motor[SelectIndex].animation.IsPlaying("RightOut")
               && !motor[SelectIndex].animation.IsPlaying("LeftOut")
               && !motor[SelectIndex].animation.IsPlaying("RightIn")
               && !motor[SelectIndex].animation.IsPlaying("LeftIn"))
            {
                motor[SelectIndex].animation.Play("RightIn");

                if (SelectIndex == 0)
                {
                    motor[motor.Length - 1].animation.Play("LeftOut");
                }
                else
                {
                    motor[SelectIndex - 1].animation.Play("LeftOut");
                }

                // Wraps the index: with six bikes, 0 becomes 5; otherwise it decrements.
                if (SelectIndex == 0)
                {
                    SelectIndex = motor.Length - 1;
                }
                else
                {
                    SelectIndex--;
                }
            }
        }
        else if (button.name.Equals("RightButton"))
        {
            if (!motor[SelectIndex].animation.IsPlaying("RightOut")
               && !motor[SelectIndex].animation.IsPlaying("LeftOut")
               && !motor[SelectIndex].animation.IsPlaying("RightIn")
               && !motor[SelectIndex].animation.IsPlaying("LeftIn"))
            {
                // Right arrow mirrors the left: the current bike plays LeftIn and the next one
                // (wrapping from the last to 0) plays RightOut.
                motor[SelectIndex].animation.Play("LeftIn");

                if (SelectIndex == motor.Length - 1)
                {
                    motor[0].animation.Play("RightOut");
                }
                else
                {
                    motor[SelectIndex + 1].animation.Play("RightOut");
                }

                // With six bikes, 5 wraps to 0; otherwise it increments.
                if (SelectIndex == motor.Length - 1)
                {
                    SelectIndex = 0;
                }
                else
                {
                    SelectIndex++;
                }
            }
        }

        // Runs even when the click was ignored, so it only redraws the unchanged selection then.
        ChangeRoperty();
    }

    /// <summary>
    /// 当摩托车解锁时触发
    /// </summary>
    private void UIUnLock(GameObject button)
    {
        // Continue: commits the selected bike as current and goes to the level page.
        if (isContinue)
        {
            ComponentFactory.Get<FingerConduct>().CloseIfShowing();
            GameConfig.Motos.CurrentIndex = SelectIndex;
            UISwitcher.SwitchPage(UIPageName.Page4LevelPage);
        }
        // 当使用加币购买时
        else if (GameConfig.Motos[SelectIndex].BuyType.Equals("Gold"))
        {
            // Gold purchase. The price must not exceed the balance; an equal balance is enough.
            if (GameConfig.Motos[SelectIndex].Price <= GameConfig.Products.GoldCount)
            {
                // Example: price 3000 with 5000 gold leaves 2000. The bike is unlocked and made
                // current, and the button flips to Continue with the confirm sound.
                GameConfig.Products.GoldCount = GameConfig.Products.GoldCount - GameConfig.Motos[SelectIndex].Price;
                GameConfig.Motos[SelectIndex].Unlocked = true;
                CheckAward(SelectIndex);
                GameConfig.Motos.CurrentIndex = SelectIndex;
                isContinue = true;
                Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
                Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Get("Continue");
                Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
                transform.FindChild("Property/Price").gameObject.SetActive(false);
                Lock.SetActive(false);
                SetNowRoperty(GameConfig.Motos.CurrentIndex);
                // Persists the new balance and unlock. The guide then moves to step 4 when
                // HasNotShowing(3) is true, and a purchase event is logged under DataKey +
                // "_MotoUnlockedPur" with quantity 1 and the price.
                PlayerGameStatusSys.Flush();
                // 如果是指导阶段，并且阶段小于4，显示摩托车指导
                if (ComponentFactory.Get<FingerConduct>().HasNotShowing(3))
                {
                    ComponentFactory.Get<FingerConduct>().CloseIfShowing();
                    ComponentFactory.Get<FingerConduct>()
                        .ShowIfNecessary(4, FingerConductType.Page10Continue);
                }

                //购买成功后统计点击统计
                TalkingDataControl.TDVirtualCurrencyPurchase(
                    GameConfig.Motos[SelectIndex].DataKey + "_"
                    + VirtualCurrencyType.MotoUnlockedPur.ToString(),
                    1, GameConfig.Motos[SelectIndex].Price);
            }
            else
            {
                // Not enough gold: asks for a product matching the gold price (the first argument
                // is gold, the second emerald). If one is found it is paid with no callbacks; if
                // not, the store page opens.
                ProductAttribute product = GameConfig.Products.GetProduct(
                    GameConfig.Motos[SelectIndex].Price, 0);
                if (product != null)
                {
                    product.Pay(null, null, null);
                }
                else
                {
                    UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                }
            }
        }
        // 当使用钻石购买时
        else if (GameConfig.Motos[SelectIndex].BuyType.Equals("Emerald"))
        {
            // Emerald purchase follows the gold steps against EmeraldCount and tags the logged
            // event with PropType.Emerald. A BuyType other than "Gold" or "Emerald" makes this
            // click do nothing.
            if (GameConfig.Motos[SelectIndex].Price <= GameConfig.Products.EmeraldCount)
            {
                GameConfig.Products.EmeraldCount = GameConfig.Products.EmeraldCount - GameConfig.Motos[SelectIndex].Price;
                GameConfig.Motos[SelectIndex].Unlocked = true;
                CheckAward(SelectIndex);
                GameConfig.Motos.CurrentIndex = SelectIndex;
                isContinue = true;
                Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
                Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Get("Continue");
                Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
                transform.FindChild("Property/Price").gameObject.SetActive(false);
                Lock.SetActive(false);
                SetNowRoperty(GameConfig.Motos.CurrentIndex);
                PlayerGameStatusSys.Flush();

                // 如果是指导阶段，并且阶段小于4，显示摩托车指导
                if (ComponentFactory.Get<FingerConduct>().HasNotShowing(3))
                {
                    ComponentFactory.Get<FingerConduct>().CloseIfShowing();
                    ComponentFactory.Get<FingerConduct>()
                        .ShowIfNecessary(4, FingerConductType.Page10Continue);
                }
                //购买成功后统计点击统计
                TalkingDataControl.TDVirtualCurrencyPurchase(
                    GameConfig.Motos[SelectIndex].DataKey + "_"
                    + VirtualCurrencyType.MotoUnlockedPur.ToString(),
                    1, GameConfig.Motos[SelectIndex].Price, PropType.Emerald);
            }
            else
            {
                // The arguments are swapped compared with the gold path, so the emerald price goes
                // in the second slot.
                ProductAttribute product = GameConfig.Products.GetProduct(0,
                    GameConfig.Motos[SelectIndex].Price);
                if (product != null)
                {
                    product.Pay(null, null, null);
                }
                else
                {
                    UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                }
            }
        }
    }

    /// <summary>
    /// 属性改变时触发
    /// </summary>
    private void ChangeRoperty()
    {
        // Redraws the price, name, number, buttons, stat bars, skill slots and description for
        // SelectIndex.
        MotoAttribute attribute = GameConfig.Motos[SelectIndex];

        Price.GetComponent<UILabel>().text = attribute.Price.ToString();
        Name.GetComponent<UILocalize>().key = attribute.NameKey;
        Name.GetComponent<UILabel>().text = attribute.Name;
        // Shows a two-digit number from the zero-based Index: 0 shows "01" and 9 shows "10".
        Number.GetComponent<UILabel>().text = string.Format("{0:00}", attribute.Index + 1);
        // 判断车子是否解锁
        if (!attribute.Unlocked)
        {
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Buy";
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Get("Buy");
            Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnUnlock") as AudioClip;
            // Clearing this makes the next buy-button click attempt a purchase instead of
            // continuing.
            isContinue = false;
            transform.FindChild("Property/Price").gameObject.SetActive(true);
            // 判断选中摩托车的方式
            if (attribute.BuyType.Equals("Gold"))
            {
                transform.FindChild("Property/Price/Sprite").GetComponent<UISprite>().spriteName = "common_icon_gold";
            }
            else if (attribute.BuyType.Equals("Emerald"))
            {
                transform.FindChild("Property/Price/Sprite").GetComponent<UISprite>().spriteName = "common_icon_gem";
            }
            Lock.SetActive(true);
        }
        else
        {
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Continue";
            Buy.transform.FindChild("Label").GetComponent<UILocalize>().value = Localization.Get("Continue");
            Buy.transform.GetComponent<UIPlaySound>().audioClip = Resources.Load("Sound/BtnConfirm") as AudioClip;
            isContinue = true;
            // Browsing onto an owned bike makes it current at once, without pressing Continue.
            GameConfig.Motos.CurrentIndex = SelectIndex;
            transform.FindChild("Property/Price").gameObject.SetActive(false);
            Lock.SetActive(false);
        }
        // 判断选中摩托车的能力显示
        if (SelectIndex >= GameConfig.Motos.CurrentIndex)
        {
            // Slider values are percentages scaled to 0–1 (75 gives 0.75). The Bar1 sliders show
            // the selected bike, and the Bar sliders are refilled from the current bike by
            // SetNowRoperty. An unlocked selection always reaches this branch because CurrentIndex
            // was just set to SelectIndex.
            TopSpeed.GetComponent<UISlider>().value =
                GameConfig.Motos[SelectIndex].CurrPerformance[0] * 0.01f;
            Acceleration.GetComponent<UISlider>().value =
                GameConfig.Motos[SelectIndex].CurrPerformance[1] * 0.01f;
            Weight.GetComponent<UISlider>().value =
                GameConfig.Motos[SelectIndex].CurrPerformance[2] * 0.01f;

            SetNowRoperty(GameConfig.Motos.CurrentIndex);
        }
        else
        {
            // Reached only for a locked bike below the current index: the Bar1 sliders are emptied
            // and the Bar sliders show the selected bike's stats.
            TopSpeed.GetComponent<UISlider>().value = 0;
            Acceleration.GetComponent<UISlider>().value = 0;
            Weight.GetComponent<UISlider>().value = 0;

            NowTopSpeed.GetComponent<UISlider>().value =
                attribute.CurrPerformance[0] * 0.01f;
            NowAcceleration.GetComponent<UISlider>().value =
                attribute.CurrPerformance[1] * 0.01f;
            NowWeight.GetComponent<UISlider>().value =
                attribute.CurrPerformance[2] * 0.01f;
        }
        // All three slots are hidden first and then refilled in order, so each slot shows at most
        // one skill.
        motoSkill1.SetActive(false);
        motoSkill2.SetActive(false);
        motoSkill3.SetActive(false);
        string skillGold = string.Empty;
        string skillMissile = string.Empty;
        string skillQuick = string.Empty;
        if (GameConfig.Motos[SelectIndex].Unlocked)
        {
            SkillName.GetComponent<UILabel>().text =
                Localization.Get("MotoSkill");
            // Owned bikes show bonuses above the base values: NitrogenTime 13 shows "+3s", GoldNum
            // 20 shows "+20%", MissileNum 3 shows "+2".
            skillQuick = Localization.Get("MotoSkillDanQi") + "+"
                + (GameConfig.Motos[SelectIndex].NitrogenTime - 10) + "s";
            skillGold = Localization.Get("MotoSkillJinBi") + "+"
                + GameConfig.Motos[SelectIndex].GoldNum + "%";
            skillMissile = Localization.Get("MotoSkillTianLei") + "+"
                + (GameConfig.Motos[SelectIndex].MissileNum - 1);
        }
        else
        {
            SkillName.GetComponent<UILabel>().text =
                Localization.Get("MotoAttribute");
            // Locked bikes show fixed bonus texts instead of their real numbers; which skills
            // appear still depends on the bike's data below.
            skillQuick = Localization.Get("MotoSkillDanQi") + "+1s";
            skillGold = Localization.Get("MotoSkillJinBi") + "+10%";
            skillMissile = Localization.Get("MotoSkillTianLei") + "+1";
        }
        // A skill appears only above its base (nitrogen over 10, gold over 0, missiles over 1) and
        // takes the first free slot in the order nitrogen, gold, missiles. Example: nitrogen 10,
        // gold 20, missiles 2 puts gold in slot 1 and missiles in slot 2, and leaves slot 3
        // hidden.
        if (GameConfig.Motos[SelectIndex].NitrogenTime > 10)
        {
            motoSkill1.SetActive(true);
            motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = skillQuick;
        }
        if (GameConfig.Motos[SelectIndex].GoldNum > 0)
        {
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = skillGold;
            }
            else
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = skillGold;
            }
        }
        // Missiles go into slot 1, 2 or 3, whichever is the first still hidden.
        if (GameConfig.Motos[SelectIndex].MissileNum > 1)
        {
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = skillMissile;
            }
            else if (motoSkill1.activeSelf && !motoSkill2.activeSelf)
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = skillMissile;
            }
            else if (motoSkill1.activeSelf && motoSkill2.activeSelf)
            {
                motoSkill3.SetActive(true);
                motoSkill3.transform.FindChild("Label").GetComponent<UILabel>().text = skillMissile;
            }
        }

        // The description sprite key is one-based: SelectIndex 2 uses "bbuymoto_moto3". It is only
        // applied for Chinese, matching Awake.
        int index = 1 + SelectIndex;
        UISprite s = UIPublic.Sprites["bbuymoto_moto" + index];
        if (Localization.language == "Chinese")
        {
            motoDesc.atlas = s.atlas;
            motoDesc.spriteName = s.spriteName;
        }
    }

    /// <summary>
    /// 设置当前用户当前选择的摩托
    /// </summary>
    private void SetNowRoperty(int index)
    {
        // Fills the Bar sliders for the bike at index. Both Start and ChangeRoperty pass
        // CurrentIndex here.
        MotoAttribute attribute = GameConfig.Motos[index];

        if (attribute.Unlocked)
        {
            NowTopSpeed.GetComponent<UISlider>().value =
                attribute.CurrPerformance[0] * 0.01f;
            NowAcceleration.GetComponent<UISlider>().value =
                attribute.CurrPerformance[1] * 0.01f;
            NowWeight.GetComponent<UISlider>().value =
                attribute.CurrPerformance[2] * 0.01f;
        }
        else
        {
            // If that bike is still locked, guide step 3 (pointing at Buy) is requested and the
            // bars are emptied.
            ComponentFactory.Get<FingerConduct>()
                .ShowIfNecessary(3, FingerConductType.Page10Buy);
            NowTopSpeed.GetComponent<UISlider>().value = 0;
            NowAcceleration.GetComponent<UISlider>().value = 0;
            NowWeight.GetComponent<UISlider>().value = 0;
        }
    }

    /// <summary>
    /// 加载摩托
    /// </summary>
    private void LoadSelectMoto()
    {
        // The models are fetched again on each call (Start and every OnEnable). Only indices 0
        // through 5 are positioned and animated.
        motor = LoadResourcesMoto.GetAllMoto();

        SetPosition(motor[0], 0);
        AddAnimation(motor[0]);

        SetPosition(motor[1], 1);
        AddAnimation(motor[1]);

        SetPosition(motor[2], 2);
        AddAnimation(motor[2]);

        SetPosition(motor[3], 3);
        AddAnimation(motor[3]);

        SetPosition(motor[4], 4);
        AddAnimation(motor[4]);

        SetPosition(motor[5], 5);
        AddAnimation(motor[5]);
    }

    private void SetPosition(GameObject obj, int index)
    {
        // The selected bike goes to the front display position and every other bike is parked at a
        // far-off point.
        if (SelectIndex == index)
        {
            obj.transform.localPosition = new Vector3(-10.87755f, -19.87f, -55.44516f);
        }
        else
        {
            obj.transform.localPosition = new Vector3(1786.534f, -19.87f, -4540.14f);
        }
        // Every model gets the same rotation and a scale of 170, whatever state a previous visit
        // or animation left it in.
        obj.transform.localRotation = new Quaternion(-21.62692f, 4.679023f, -2.929321f, 180f);
        obj.transform.localScale = new Vector3(170f, 170f, 170f);
    }

    private void AddAnimation(GameObject obj)
    {
        // The null check keeps repeated LoadSelectMoto calls from adding a second Animation; the
        // four clips are copied by name from the template.
        if (obj.GetComponent<Animation>() == null)
        {
            Animation animating = obj.AddComponent<Animation>();
            animating.AddClip(animation.GetClip("RightIn"), "RightIn");
            animating.AddClip(animation.GetClip("RightOut"), "RightOut");
            animating.AddClip(animation.GetClip("LeftIn"), "LeftIn");
            animating.AddClip(animation.GetClip("LeftOut"), "LeftOut");
        }
    }

    /// <summary>
    /// 统计购买摩托车状态
    /// </summary>
    private void CheckAward(int index)
    {
        // Splits awardValue on '#'. Buying bike 2, 3 or 4 sets flag 1, 2 or 3 to "1". Example:
        // "0#0#0#0" with index 3 gives 0,0,1,0.
        string[] values = awardValue.Split('#');

        switch (index)
        {
            case 2: values[1] = "1"; break;
            case 3: values[2] = "1"; break;
            case 4: values[3] = "1"; break;
        }

        // The string is rebuilt, stored and flushed on every call, including for indices the
        // switch does not touch.
        awardValue = Config.AwardRefresh(values);
        PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), awardValue);
        PlayerGameStatusSys.Flush();
    }

    private string GetAbilityName(string key)
    {
        string name = string.Empty;
        // The key "Null" maps to an empty name; any other key is looked up in Localization.
        switch (key)
        {
            case "Null": name = string.Empty; break;
            default: name = Localization.Get(key); break;
        }
        return name;
    }
}
