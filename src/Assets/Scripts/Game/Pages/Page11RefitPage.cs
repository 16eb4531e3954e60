/*
 * Drives the motorcycle refit page, where the player browses unlocked motorcycles and upgrades
 * them. On enable it collects the unlocked motorcycles from GameConfig.Motos and loads one 3D
 * model for each, in the same order. It then fills the name, price, level, stat sliders and skill
 * slots for the motorcycle at listIndex. The left and right buttons play slide clips on two models
 * and move listIndex with wrap-around. The two refit buttons spend emeralds to reach the top level
 * or gold for one level, save, and show a message that Update hides after a short countdown.
 * listIndex indexes both unLockedMotoIndexList and motoPrefab, so LoadSelectMoto must run after
 * the list is rebuilt and before any click handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Page11RefitPage : MonoBehaviour
{
	#region 公共参数
	/// <summary>
	/// Always a position in unLockedMotoIndexList and motoPrefab, which have the same length. It is
	/// never an index into GameConfig.Motos.
	/// </summary>
	private int listIndex = 0; //记录改装界面上摩托显示的排序
	/// <summary>
	/// Holds GameConfig.Motos indices of unlocked motorcycles in ascending order, rebuilt on every
	/// OnEnable.
	/// </summary>
	private List<int> unLockedMotoIndexList = new List<int>();
	#endregion

	#region 3D效果摩托相关
	/// <summary>
	/// One model per entry of unLockedMotoIndexList; motoPrefab[i] shows motorcycle
	/// unLockedMotoIndexList[i].
	/// </summary>
	private GameObject[] motoPrefab;
    private string[] motoPrefabPath;
	#endregion

	#region GUI
	//数据部分
    private GameObject motoNumLabel;//编号
	private GameObject motoNameLabel;//车名
	private GameObject motoPriceLabel;//改装价格
    private GameObject motoLvLabel;//进度条上的级别 ---当前级别/最高级
	private GameObject topSpeed;//最高时速
	private GameObject acceleration;//加速
	private GameObject weight;//抗压度
	private GameObject nextLvTopSpeed;//最高时速下一等级对比显示
	private GameObject nextLvAcceleration;//加速下一等级对比显示
	private GameObject nextLvWeight;//抗压度下一等级对比显示
    //按钮部分
    private GameObject TopLevelDescLabel;//钻石提升最高等级弹出框
    private GameObject TopLevelSprite;
    private GameObject UpgradeDescLabel;//金币提升等级弹出框
    private GameObject UpgradeSprite;
	private GameObject Setting;//设置页面
    //提示信息
    private GameObject msg;
	//退出页面时 摩托缩回去的效果
	GameObject motoList;
    //只有一辆摩托时隐藏左右选择按钮
    GameObject centerButton;
    /// <summary>
    /// Template Animation whose four slide clips AddAnimation copies onto each motorcycle model.
    /// </summary>
    Animation animation;
	/// <summary>
	/// Setting可用
	/// </summary>
	bool flag = false;
    //是否点击确定改装操作
    bool isContinue = false;
    /// <summary>
    /// 等待提示框显示
    /// </summary>
    bool Waiting = false;
    /// <summary>
    /// 提示框显示时间
    /// </summary>
    float nowTimes;
    /// <summary>
    /// 摩托技能显示
    /// </summary>
    private GameObject motoSkill1;
    private GameObject motoSkill2;
    private GameObject motoSkill3;
	#endregion

    /// <summary>
    /// Caches every child object used later by its hierarchy path, and wires the button callbacks.
    /// Unity calls Awake before the first OnEnable, so these references exist when OnEnable fills
    /// them.
    /// </summary>
    private void Awake()
    {
        motoSkill1 = transform.FindChild("MotoSkill/AttributeBg/Sprite1").gameObject;
        motoSkill2 = transform.FindChild("MotoSkill/AttributeBg/Sprite2").gameObject;
        motoSkill3 = transform.FindChild("MotoSkill/AttributeBg/Sprite3").gameObject;

        GameObject leftButton = transform.FindChild("ChooseMotoButton").FindChild("LeftButton").gameObject;
        UIEventListener.Get(leftButton).onClick = onClickLeftButton;
        GameObject rightButton = transform.FindChild("ChooseMotoButton").FindChild("RightButton").gameObject;
        UIEventListener.Get(rightButton).onClick = onClickRightButton;

        GameObject leftRefitButton = transform.FindChild("ChooseRefitButton").FindChild("LeftRefitButton").gameObject;
        UIEventListener.Get(leftRefitButton).onClick = onClickLeftRefitButton;
        GameObject rightRefitButton = transform.Find("ChooseRefitButton").FindChild("RightRefitButton").gameObject;
        UIEventListener.Get(rightRefitButton).onClick = onClickRightRefitButton;

        GameObject topLevelCancelButton = transform.Find("TopLevelSprite").FindChild("TopLevelCancelButton").gameObject;
        UIEventListener.Get(topLevelCancelButton).onClick = onClickTopLevelCancelButton;
        GameObject upgradeCancelButton = transform.Find("UpgradeSprite").FindChild("UpgradeCancelButton").gameObject;
        UIEventListener.Get(upgradeCancelButton).onClick = onClickUpgradeCancelButton;

        GameObject buyButton = transform.Find("ChooseRefitButton").FindChild("BuyButton").gameObject;
        UIEventListener.Get(buyButton).onClick = onClickBuyButton;

        motoNumLabel = transform.FindChild("RefitDataSprite/MotoNameSprite/NumLabel").gameObject;
        motoNameLabel = transform.FindChild("RefitDataSprite/MotoNameSprite/NameLabel").gameObject;
        motoPriceLabel = transform.FindChild("RefitDataSprite/RefitCostLabel/CountLabel").gameObject;
        motoLvLabel = transform.FindChild("RefitDataSprite/RefitLevelLabel/LevelNumLabel").gameObject;

        topSpeed = transform.FindChild("RefitDataSprite/RefitBar1/ProgressBar").gameObject;
        nextLvTopSpeed = transform.FindChild("RefitDataSprite/RefitBar1/ProgressBarNextLv").gameObject;
        acceleration = transform.FindChild("RefitDataSprite/RefitBar2/ProgressBar").gameObject;
        nextLvAcceleration = transform.FindChild("RefitDataSprite/RefitBar2/ProgressBarNextLv").gameObject;
        weight = transform.FindChild("RefitDataSprite/RefitBar3/ProgressBar").gameObject;
        nextLvWeight = transform.FindChild("RefitDataSprite/RefitBar3/ProgressBarNextLv").gameObject;

        TopLevelSprite = transform.FindChild("TopLevelSprite").gameObject;
        // Both confirmation popups start hidden; only the cancel buttons touch them again in this
        // class.
        TopLevelSprite.SetActive(false);
        TopLevelDescLabel = transform.FindChild("TopLevelSprite/TopLevelDescLabel").gameObject;

        UpgradeSprite = transform.FindChild("UpgradeSprite").gameObject;
        UpgradeSprite.SetActive(false);
        UpgradeDescLabel = transform.FindChild("UpgradeSprite/UpgradeDescLabel").gameObject;

        centerButton = transform.FindChild("ChooseMotoButton").gameObject;
        // The settings page sits under the parent object, not under this page; Update watches it
        // to hide the motorcycle models.
        Setting = transform.parent.FindChild("TitleMenuButton/SettingPage").gameObject;

        msg = transform.FindChild("MsgInfo").gameObject;

        // motoList is the shared container of the 3D models that Update hides and shows.
        motoList = LoadResourcesMoto.motoList.gameObject;
        animation = Resource.GetGameObject("Props/MotoAnimation", OrignalObjectName.MotoAnimation).GetComponent<Animation>();
    }

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
    void Update()
    {
        if (Waiting)
        {
            // The countdown starts at 2 and runs 1.5 times faster than real time, so a message
            // stays up for about 2 / 1.5 ≈ 1.33 seconds.
            nowTimes -= Time.deltaTime * 1.5f;

            if (nowTimes <= 0f)
            {
                Waiting = false;
                // Reset so the next message gets the full duration again.
                nowTimes = 2.0f;
                msg.SetActive(false);
            }
        }

		//设置页面打开时隐藏摩托列表，关闭后重新显示
		if (Setting.activeSelf)
		{
			// Remembers that the settings page has been open. From then on, every frame with it
			// closed re-activates motoList.
			flag = true;
			motoList.SetActive(false);
			// Skips nothing else in this frame, since the message countdown above has already run.
			return;
		}
		else if (flag && (!Setting.activeSelf))
		{
			motoList.SetActive(true);
		}

    }

	//激活的时候加载所有数据
	void OnEnable()
	{
        // Message duration for this visit, in the same units that Update counts down.
        nowTimes = 2f;
        unLockedMotoIndexList.Clear();
        // Example: if motorcycles 0, 2 and 5 are unlocked and CurrentIndex is 5, the list becomes
        // [0, 2, 5] and listIndex becomes 2.
        for (int i = 0; i < GameConfig.Motos.Count; ++i)
        {
            if (GameConfig.Motos[i].Unlocked)
            {
                unLockedMotoIndexList.Add(i);
                if (i == GameConfig.Motos.CurrentIndex)
                {
                    listIndex = unLockedMotoIndexList.Count - 1;
                }
            }
        }
        // With a single unlocked motorcycle there is nothing to cycle through, so the left/right
        // button group is hidden.
        if (unLockedMotoIndexList.Count == 1)
        {
            centerButton.SetActive(false);
        }
        else
        {
            centerButton.SetActive(true);
        }

        // The models must be loaded before InitMotoData and the click handlers index motoPrefab by
        // listIndex.
        LoadSelectMoto();
		InitMotoData();
        ComponentFactory.Get<FingerConduct>().ShowIfNecessary(13, FingerConductType.Page11Refit);
        msg.SetActive(false);

        // Runs after InitMotoData, which has just written CurrentIndex; this method reads
        // GameConfig.Motos.Current.
        MotoSkillInfo();
	}

    void OnDisable()
	{
        // Stops any pending message countdown, so it does not carry over to the next visit.
        Waiting = false;
        // Hides the 3D models while the page is inactive.
        LoadResourcesMoto.SetShow(false);
        ComponentFactory.Get<FingerConduct>().Hide();
	}

	/// <summary>
	/// 摩托选择向左方向的按钮
	/// </summary>
	/// <param name="button"></param>
	void onClickLeftButton(GameObject button)
	{
        //加上动画效果为 刷新列表数据
        if (!motoPrefab[listIndex].animation.IsPlaying("RightOut") && !motoPrefab[listIndex].animation.IsPlaying("LeftOut")
            && !motoPrefab[listIndex].animation.IsPlaying("RightIn") && !motoPrefab[listIndex].animation.IsPlaying("LeftIn"))
        {
            // The shown motorcycle plays "RightIn" and the previous one in the list plays
            // "LeftOut". Both clips are added by AddAnimation.
            motoPrefab[listIndex].animation.Play("RightIn");
            // Wraps to the last model. Example: with 3 models and listIndex 0, model 2 animates
            // and listIndex becomes 2.
            if(listIndex==0)
            {
                motoPrefab[motoPrefab.Length - 1].animation.Play("LeftOut");
            }
            else
            {
                motoPrefab[listIndex - 1].animation.Play("LeftOut");
            }

            if (listIndex == 0)
            {
                listIndex = motoPrefab.Length - 1;
            }
            else
            {
                listIndex--;
            }

        }
        // Runs even when a clip was still playing and listIndex did not move, so the same
        // motorcycle is simply redrawn.
        InitMotoData();
        MotoSkillInfo();
	}

	
	void onClickRightButton(GameObject button)
	{
        if (!motoPrefab[listIndex].animation.IsPlaying("RightOut") && !motoPrefab[listIndex].animation.IsPlaying("LeftOut")
            && !motoPrefab[listIndex].animation.IsPlaying("RightIn") && !motoPrefab[listIndex].animation.IsPlaying("LeftIn"))
        {
            // Mirror of the left button: the shown motorcycle plays "LeftIn" and the next one
            // plays "RightOut".
            motoPrefab[listIndex].animation.Play("LeftIn");
            if (listIndex == motoPrefab.Length - 1)
            {
                motoPrefab[0].animation.Play("RightOut");
            }
            else
            {
                motoPrefab[listIndex + 1].animation.Play("RightOut");
            }
            // Wraps from the last model back to 0. Example: with 3 models and listIndex 2,
            // listIndex becomes 0.
            if (listIndex == motoPrefab.Length - 1)
            {
                listIndex = 0;
            }
            else
            {
                listIndex++;
            }

        }
        InitMotoData();
        MotoSkillInfo();
	}

	/// <summary>
    /// 钻石直接提升到最高等级
	/// </summary>
	/// <param name="button"></param>
	void onClickLeftRefitButton(GameObject button)
	{
        Debug.Log("钻石改装");
        // A motorcycle that is already at the top level only gets the "HighestLevel" message;
        // nothing is spent.
        if (GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level == Config.MaxMotoLevel)
        {
            msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "HighestLevel";
            msg.SetActive(true);
            Waiting = true;

            return;
        }
        // The emerald path jumps straight to Config.MaxMotoLevel for one fixed TopLevelCost,
        // whatever the current level is.
        if (GameConfig.Motos[unLockedMotoIndexList[listIndex]].TopLevelCost <= GameConfig.Products.EmeraldCount)
        {

            //消耗额度
            GameConfig.Products.EmeraldCount -= GameConfig.Motos[unLockedMotoIndexList[listIndex]].TopLevelCost;
            //save
            GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
            isContinue = true;
            GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level = Config.MaxMotoLevel;

            if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true))
            {
                PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
            }
            // Persists the cleared first-refit flag through PlayerGameStatusSys.
            PlayerGameStatusSys.Flush();
            // Redraws the labels after the level change, so the price shows the top-level text and
            // both slider sets match.
            InitMotoData();
            msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "SuccessUpgradeFull";
            msg.SetActive(true);
            Waiting = true;
            // Reports the emerald spend through TalkingDataControl with the motorcycle's DataKey,
            // the new level and the cost.
            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[unLockedMotoIndexList[listIndex]].DataKey + "_" + VirtualCurrencyType.MotoTopLevelPur.ToString()
                , Config.MaxMotoLevel, GameConfig.Motos[unLockedMotoIndexList[listIndex]].TopLevelCost, PropType.Emerald);

        }
        else
        {
            // Not enough emeralds: looks up a product with zero as the first amount and the
            // emerald cost as the second. The gold path passes them the other way round. If no
            // product matches, the store page opens.
            ProductAttribute product = GameConfig.Products.GetProduct(0, GameConfig.Motos[unLockedMotoIndexList[listIndex]].TopLevelCost);
            if (product != null)
            {
                product.Pay(null, null, null);
            }
            else
            {
                UISwitcher.SwitchPage(UIPageName.Page18StorePage);
            }

        }

        // Rewrites the emerald popup text with this motorcycle's TopLevelCost.
        InitTopLevelData();
        MotoSkillInfo();
	}

    /// <summary>
    /// 金币提升一级
    /// </summary>
    /// <param name="button"></param>
	void onClickRightRefitButton(GameObject button)
	{
        // Same top-level guard as the emerald button, so UpgradeCost is never read at index
        // MaxMotoLevel here.
        if (GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level == Config.MaxMotoLevel)
        {
            msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "HighestLevel";
            msg.SetActive(true);
            Waiting = true;
            return;
        }
        // UpgradeCost is indexed by the current level, so UpgradeCost[L] is the price of going
        // from level L to L+1.
        if (GameConfig.Motos[unLockedMotoIndexList[listIndex]].UpgradeCost[GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level] <= GameConfig.Products.GoldCount)
        {
            //save
            GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
            isContinue = true;
            // Gold is deducted before the level rises, because the cost index depends on the old
            // level. Example: at level 2 the price is UpgradeCost[2], and afterwards Level is 3.
            GameConfig.Products.GoldCount -= GameConfig.Motos[unLockedMotoIndexList[listIndex]].UpgradeCost[GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level];
            GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level++;
            // Redraws after the increment, so the price label now shows UpgradeCost for the new
            // level, or the top-level text if the maximum was reached.
            InitMotoData();
            if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true))
            {
                PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
            }
            PlayerGameStatusSys.Flush();

            // Runs after the increment, which is why InitUpgradeData reads UpgradeCost[Level - 1],
            // the price just paid.
            InitUpgradeData();
            msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "SuccessUpgradeLevel";
            // Closes the finger guide that OnEnable may have shown, once a gold upgrade succeeds.
            ComponentFactory.Get<FingerConduct>().CloseIfShowing();
            msg.SetActive(true);
            Waiting = true;
            // Reports the new level and the price just paid; Level - 1 points back to the
            // pre-upgrade cost.
            TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[unLockedMotoIndexList[listIndex]].DataKey + "_" + VirtualCurrencyType.MotoUpgradePur.ToString()
                , GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level, GameConfig.Motos[unLockedMotoIndexList[listIndex]].UpgradeCost[GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level - 1]);


        }
        else
        {
            // Not enough gold: looks up a product for the missing gold cost, or opens the store
            // page if none matches.
            ProductAttribute product = GameConfig.Products.GetProduct(GameConfig.Motos[unLockedMotoIndexList[listIndex]].UpgradeCost[GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level], 0);
            if (product != null)
            {
                product.Pay(null, null, null);
            }
            else
            {
                UISwitcher.SwitchPage(UIPageName.Page18StorePage);
            }
        }
        // Skill slots are redrawn on every path, including the purchase and store paths where
        // nothing changed.
        MotoSkillInfo();
	}

	/// <summary>
	/// Only hides the emerald confirmation popup; no state changes.
	/// </summary>
	void onClickTopLevelCancelButton(GameObject button)
	{
        Debug.Log("CCC " + button.name);
        TopLevelSprite.SetActive(false);
	}

    /// <summary>
    /// Leaves this page for the motorcycle purchase page.
    /// </summary>
    void onClickBuyButton(GameObject button)
    {
        UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
    }

	/// <summary>
	/// Only hides the gold confirmation popup; no state changes.
	/// </summary>
	void onClickUpgradeCancelButton(GameObject button)
	{
        Debug.Log("EEE " + button.name);
        UpgradeSprite.SetActive(false);
	}

	/// <summary>
	/// 加载摩托列表
	/// </summary>
	void LoadSelectMoto()
	{
        // A fresh array on every OnEnable, sized to the unlocked list, so the two stay parallel.
        motoPrefab = new GameObject[unLockedMotoIndexList.Count];
        for (int i = 0; i < unLockedMotoIndexList.Count; ++i)
        {
            // Each model is fetched by its GameConfig.Motos index, not by its list position.
            motoPrefab[i] = LoadResourcesMoto.GetMoto(unLockedMotoIndexList[i]);
            SetPosition(motoPrefab[i], unLockedMotoIndexList[i]);
            AddAnimation(motoPrefab[i]);
        }
    }

    /// <summary>
    /// 设置位置偏移量
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="index"></param>
    void SetPosition(GameObject obj,int index)
    {
        // Only the motorcycle matching CurrentIndex gets the first local position. Every other
        // model gets the second, so only one is in place when the page opens.
        if(GameConfig.Motos.CurrentIndex==index)
        {
            obj.transform.localPosition = new Vector3(-10.87755f, -19.87f, -55.44516f);
        }
        else
        {
            obj.transform.localPosition = new Vector3(1786.534f, -19.87f, -4540.14f);
        }
        // Every model gets the same fixed rotation and scale, whatever its index.
        obj.transform.localRotation = new Quaternion(-21.62692f, 4.679023f, -2.929321f, 180);
        obj.transform.localScale = new Vector3(170, 170, 170);
    }
    /// <summary>
    /// 把左移和右移动画组件加载到物体上
    /// </summary>
    /// <param name="obj"></param>
    void AddAnimation(GameObject obj)
    {
        // Clips are added only to models without an Animation, so models that are reused on later
        // visits do not get them twice.
        if (obj.GetComponent<Animation>() == null)
        {
            // Copies the four slide clips from the shared template under the names that the click
            // handlers play.
            Animation animating = obj.AddComponent<Animation>();
            animating.AddClip(animation.GetClip("RightIn"), "RightIn");
            animating.AddClip(animation.GetClip("RightOut"), "RightOut");
            animating.AddClip(animation.GetClip("LeftIn"), "LeftIn");
            animating.AddClip(animation.GetClip("LeftOut"), "LeftOut");
        }
    }

	/// <summary>
	/// 根据从上一页传过来的索引，的到游戏内摩托的数据更新到UI列表
	/// </summary>
	private void InitMotoData()
	{
		// Guard for a negative position; nothing is drawn in that case.
		if (listIndex < 0)
			return;
        // j is the GameConfig.Motos index behind the current list position.
        int j = unLockedMotoIndexList[listIndex];
        // Selecting a motorcycle on this page also makes it the game's current one, which
        // MotoSkillInfo then reads.
        GameConfig.Motos.CurrentIndex = unLockedMotoIndexList[listIndex];
        // Shows the 0-based Index as a 1-based two-digit number. Example: Index 4 shows as "05".
        motoNumLabel.GetComponent<UILabel>().text = (GameConfig.Motos[j].Index + 1).ToString("d2");
		motoNameLabel.GetComponent<UILocalize>().key = GameConfig.Motos[j].NameKey;
        motoNameLabel.GetComponent<UILabel>().text = GameConfig.Motos[j].Name;
        if (GameConfig.Motos[j].Level != Config.MaxMotoLevel)
        {
            // Price of the next gold level. It is only read below the maximum level, where
            // UpgradeCost[Level] is the step cost.
            motoPriceLabel.GetComponent<UILabel>().text = GameConfig.Motos[j].UpgradeCost[GameConfig.Motos[j].Level].ToString();//键值对加载
        }
        else
        {
            motoPriceLabel.GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
        }

        // The "[ff9008]" and "[-]" tags are NGUI colour markup; they colour the " / maximum" part
        // of the text.
        motoLvLabel.GetComponent<UILabel>().text = GameConfig.Motos[j].Level + "[ff9008] / " + Config.MaxMotoLevel + "[-]";//进度条上的值 当前级别/最高级
        // Stats are scaled by 0.01 into the slider's 0–1 range. Example: a performance of 75 fills
        // the bar to 0.75.
        topSpeed.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[0] * 0.01f;
		acceleration.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[1] * 0.01f;
		weight.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[2] * 0.01f;
        if (GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level < Config.MaxMotoLevel)
        {
            // Performance is indexed by level, so row Level holds the stats after one more
            // upgrade. These are drawn on the second bar as a preview.
            nextLvTopSpeed.GetComponent<UISlider>().value = GameConfig.Motos[j].Performance[GameConfig.Motos[j].Level][0] * 0.01f;
            nextLvAcceleration.GetComponent<UISlider>().value = GameConfig.Motos[j].Performance[GameConfig.Motos[j].Level][1] * 0.01f;
            nextLvWeight.GetComponent<UISlider>().value = GameConfig.Motos[j].Performance[GameConfig.Motos[j].Level][2] * 0.01f;
        }
        else
        {
            // At the top level there is no next row, so the preview bars repeat the current stats
            // and show no gain.
            nextLvTopSpeed.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[0] * 0.01f;
            nextLvAcceleration.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[1] * 0.01f;
            nextLvWeight.GetComponent<UISlider>().value = GameConfig.Motos[j].CurrPerformance[2] * 0.01f;
        }
	}

    /// <summary>
    /// 钻石提升最高等级
    /// </summary>
    private void InitTopLevelData()
    {
        // Fills the localized "RefitDiamond" template with the emerald cost of this motorcycle.
        TopLevelDescLabel.GetComponent<UILabel>().text = string.Format(Localization.Get("RefitDiamond"), GameConfig.Motos[unLockedMotoIndexList[listIndex]].TopLevelCost.ToString());
    }

    /// <summary>
    /// 金币提升等级
    /// </summary>
    private void InitUpgradeData()
    {
        // Uses Level - 1 because it runs only after a successful gold upgrade has already raised
        // Level.
        UpgradeDescLabel.GetComponent<UILabel>().text = string.Format(Localization.Get("RefitGoldOne"), GameConfig.Motos[unLockedMotoIndexList[listIndex]].UpgradeCost[GameConfig.Motos[unLockedMotoIndexList[listIndex]].Level - 1].ToString());
    }

    /// <summary>
    /// 摩托技能显示
    /// </summary>
    void MotoSkillInfo()
    {
        // All three slots are cleared first. Each skill below then takes the first free slot, in
        // the order nitrogen, gold, missile.
        motoSkill1.SetActive(false);
        motoSkill2.SetActive(false);
        motoSkill3.SetActive(false);

        // Nitrogen only counts above 10 and is shown as the excess. Example: NitrogenTime 13 shows
        // "+3s", and the next-level preview shows "+4s".
        if (GameConfig.Motos.Current.NitrogenTime > 10)
        {
            motoSkill1.SetActive(true);
            motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillDanQi") + "+" + (GameConfig.Motos.Current.NitrogenTime - 10) + "s";
            if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
            {
                motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
            }
            else
            {
                motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.NitrogenTime - 9) + "s";
            }
        }
        // The gold bonus can only land in slot 1 or 2, because at most the nitrogen skill comes
        // before it.
        if (GameConfig.Motos.Current.GoldNum > 0)
        {
            // Slot 1 is still free only when the nitrogen skill was not shown.
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";
                if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
                {
                    motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
                }
                else
                {
                    // The next-level preview adds 10 to the gold percentage. Example: 20% shows
                    // "+30%".
                    motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.GoldNum + 10) + "%";
                }
            }
            else
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillJinBi") + "+" + GameConfig.Motos.Current.GoldNum + "%";
                if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
                {
                    motoSkill2.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
                }
                else
                {
                    motoSkill2.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + (GameConfig.Motos.Current.GoldNum + 10) + "%";
                }
            }
        }
        // Missiles only count above 1. Example: MissileNum 3 shows "+2", and the next-level
        // preview shows "+3".
        if (GameConfig.Motos.Current.MissileNum > 1)
        {
            if (!motoSkill1.activeSelf)
            {
                motoSkill1.SetActive(true);
                motoSkill1.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1);
                if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
                {
                    motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
                }
                else
                {
                    motoSkill1.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum;
                }
            }
            else if (motoSkill1.activeSelf && !motoSkill2.activeSelf)
            {
                motoSkill2.SetActive(true);
                motoSkill2.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1);
                if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
                {
                    motoSkill2.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
                }
                else
                {
                    motoSkill2.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum;
                }
            }
            else if (motoSkill1.activeSelf && motoSkill2.activeSelf)
            {
                // Slot 3 is reached only when both nitrogen and gold took slots 1 and 2.
                motoSkill3.SetActive(true);
                motoSkill3.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("MotoSkillTianLei") + "+" + (GameConfig.Motos.Current.MissileNum - 1);
                if (GameConfig.Motos.Current.Level == Config.MaxMotoLevel)
                {
                    motoSkill3.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Localization.Get("HasTopLevel");
                }
                else
                {
                    motoSkill3.transform.FindChild("LabelUp").GetComponent<UILabel>().text = "+" + GameConfig.Motos.Current.MissileNum;
                }
            }
        }
    }
}
