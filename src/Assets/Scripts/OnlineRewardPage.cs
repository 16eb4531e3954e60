/*
 * Builds and drives a scrollable list of online reward boxes from OnlineRewardConfig data, and
 * grants a box's reward when its button is clicked. Update waits for
 * Config.RewardDataConfig.isOnlineXmlParseCompleted, then InitObject clones the first grid child
 * once per reward entry, fills its labels and wires its button, and OnEnable later refreshes those
 * boxes or shows a no-reward or no-network message. A click marks the entry HasReceived, adds
 * currency or props through PlayerGameStatusSys and GameConfig.Products, shows a result panel for
 * two seconds, and sets isStausChanged so the next Update redraws that box and the claimable-count
 * badge. isNetworkControl remembers that the page opened offline with no data, so Update fetches
 * once more when the network returns.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// items, itemRewardTable and the generated Item objects all share the same index
/// 0..RewardLength-1, and the click handler, Update and FlashCondition rely on that match.
/// </summary>
public class OnlineRewardPage : MonoBehaviour {
	/// <summary>
	/// 每个在线领取宝箱。
	/// </summary>
	private GameObject[] items;
	/// <summary>
	/// 宝物box
	/// </summary>
	private GameObject grid;
	/// <summary>
	/// 单个宝箱预设件。
	/// </summary>
	private GameObject prefab;
	/// <summary>
	/// 子宝箱。
	/// </summary>
	private GameObject item;
	/// <summary>
	/// 奖励信息面板
	/// </summary>
	private GameObject msg;
	/// <summary>
	/// 在线领取提示。
	/// </summary>
	private GameObject onlineNumPrompt;
	/// <summary>
	/// The tab2 button.
	/// </summary>
	private GameObject tab2Btn;
	/// <summary>
	/// 暂时无数据显示 no data show
	/// </summary>
	private GameObject label;
	/// <summary>
	/// 宝箱信息Table.
	/// </summary>
	private System.Collections.Hashtable itemRewardTable;
	/// <summary>
	/// 物品领取后，检测状态的变化。
	/// </summary>
	private bool isStausChanged;
	/// <summary>
	/// The is network control.
	/// </summary>
	private bool isNetworkControl;
	/// <summary>
	/// The is first completed.
	/// </summary>
	private bool isFirstCompleted;
	/// <summary>
	/// 宝箱ID
	/// </summary>
	private int itemIndex;
	/// <summary>
	/// 金币是次数的时候，返回的金币数之前先记录一下
	/// </summary>
	private int rewardGoldAmount;
	/// <summary>
	/// 钻石是次数的时候，返回的钻石数之前先记录一下
	/// </summary>
	private int rewardEmeraldAmount;

	void Awake() {
		// Fetched in Awake because OnEnable writes to this label, and Awake runs before the first
		// OnEnable.
		label = transform.FindChild("ContentBgSprite/Content2/Label").gameObject;
	}

	/// <summary>
	/// Runs each time the page is shown, whether or not the boxes exist yet.
	/// </summary>
	void OnEnable() {
		//检查是否可连接网络
		if (!getNetworkisNoReachable ()) 
		{
			//获取网络成功并且只有一次
			if (isFirstCompleted && OnlineRewardConfig.RewardLength != 0)
			{
				//导入宝箱信息表
				itemRewardTable = OnlineRewardConfig.getInstance (true) != null ? OnlineRewardConfig.rewardTable : null;
				// Assumes RewardLength has not changed since InitObject sized items, because each
				// index i is read from both items and the table.
				for (int i = 0; i < OnlineRewardConfig.RewardLength; i++)
				{
					RewardAttribute ra = (RewardAttribute)itemRewardTable [ i ];
					FlashCondition (ra, i);
				}	
				// onlineNumPrompt is only assigned in InitObject, so this call is only reached
				// after isFirstCompleted has been set.
				NumPromptInit ();	
			}
			//有网络但没有奖励信息时
			else if(OnlineRewardConfig.RewardLength == 0)
			{
				// Both the key and the current localized text are set, so the label shows the
				// message immediately.
				label.GetComponent<UILocalize>().key = "NoOnlineReward";
				label.GetComponent<UILocalize>().value = Localization.Get("NoOnlineReward");
			}
		}
		//进行了获取网络奖励期间，没有网络时
		else if (getNetworkisNoReachable () && OnlineRewardConfig.RewardLength == 0) 
		{
			// Tells Update to request the reward data again once the device is reachable.
			isNetworkControl = true;
			label.GetComponent<UILocalize>().key = "NoNetwork";
			label.GetComponent<UILocalize>().value = Localization.Get("NoNetwork");
		}
	}
		
	// Update is called once per frame
	void Update () {
		//奖励物品已领取之后，更改宝箱状态。
		if (isStausChanged)
		{
			// itemIndex was set by onClickReceivedButton. The redraw happens here rather than in
			// the click handler, and clearing the flag limits it to one redraw per click.
			RewardAttribute ra = (RewardAttribute)itemRewardTable[itemIndex];
			FlashCondition(ra, itemIndex);
			isStausChanged = false;
			NumPromptInit();
		}
		//可连接网络
		if (!getNetworkisNoReachable ()) {
			//如果之前没有连上网络，重新获取一次
			if (isNetworkControl && OnlineRewardConfig.RewardLength==0)
			{
				// Cleared before the request, so a single offline period triggers only one
				// re-fetch.
				isNetworkControl = false;
				OnlineRewardConfig.getInstance (false);
			}
			//第一次获取奖励信息时，构造实例宝箱。
			if(Config.RewardDataConfig.isOnlineXmlParseCompleted)
			{
				// Resetting the parse flag means the boxes are built once for each completed
				// parse. isFirstCompleted lets later OnEnable calls refresh the boxes, and
				// isNetworkControl is cleared because the data has now arrived.
				InitObject();
				Config.RewardDataConfig.isOnlineXmlParseCompleted = false;
				isFirstCompleted = true;
				isNetworkControl = false;
			}
		}
	}
	
	/// <summary>
	/// Looks up the UI parts, creates one box per reward entry, then fills every box and wires its
	/// button. The two loops are separate because the second finds each box by its generated name.
	/// </summary>
	private void InitObject()
	{	
		try
		{
			//取实例宝箱的父容器grid和宝箱的预设件
			grid = transform.FindChild ("ContentBgSprite/Content2/ScrollViewPanel/UIGrid").gameObject;
			// The grid's first child is the template and also becomes Item0, so the grid must hold
			// at least one child in the scene.
			prefab = grid.transform.GetChild (0).gameObject;
			prefab.SetActive (true);
			//取得提示标签
			onlineNumPrompt = transform.FindChild ("Tab2/Prompt").gameObject;
			//取得奖励信息面板
			msg = transform.FindChild ("ContentBgSprite/Content2/MsgPanel/Msg").gameObject;

			//导入宝箱信息表
			itemRewardTable = OnlineRewardConfig.getInstance(true) != null ? OnlineRewardConfig.rewardTable : null;
			
			// With RewardLength 0 both loops are skipped, and only the prompt and the label are
			// updated.
			items = new GameObject[OnlineRewardConfig.RewardLength];
			//循环生成宝箱单位
			for (int i = 0;  i < OnlineRewardConfig.RewardLength; i++)
			{
				if (i == 0) 
				{
					item = prefab;
				}
				else
				{
					item = Instantiate(prefab) as GameObject;
					// The parent is set after Instantiate, which is why the local position,
					// rotation and scale are reset below.
					item.transform.parent = grid.transform;
				}
				// The name must match the path searched at the second loop, or FindChild returns
				// null there.
				item.name = "Item" + i;
				// Each box sits 126 units below the previous one: i=0 gives y 229, i=1 gives 103,
				// and i=2 gives -23.
				item.transform.localPosition = new Vector3(0, 229 - 126 * i, 0);
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = new Vector3(1,1,1);
			}
			//对每个Item初始化显示
			for (int i = 0; i < OnlineRewardConfig.RewardLength; i++)
			{
				RewardAttribute ra = (RewardAttribute)itemRewardTable [i];
				// items[i] holds the OnlineRewardSprite child, not the Item root. The click
				// handler compares against this object through the button's parent.
				items[i] = transform.FindChild ("ContentBgSprite/Content2/ScrollViewPanel/UIGrid/Item" + i + "/OnlineRewardSprite").gameObject;
				//宝箱奖励标题
				items[i].transform.FindChild ("TitleLabel").GetComponent<UILabel> ().text = ra.RewardTitle;
				//宝箱奖励具体描述
				items[i].transform.FindChild ("DescLabel").GetComponent<UILabel> ().text = ra.RewardDesc;
				//宝箱奖励数目
				if (ra.ConditionType == 11 || ra.ConditionType == 12)
				{
					// Condition types 11 and 12 show the amount as a percentage, so "0.5" becomes
					// 0.5*100 = 50 and displays "+50%". The invariant culture makes the decimal
					// point parse the same on every device locale.
					items[i].transform.FindChild ("CountLabel").GetComponent<UILabel> ().text = "+" + float.Parse (ra.RewardAmount, CultureInfo.InvariantCulture) * 100 + "%";
				}
				else
				{
					items[i].transform.FindChild ("CountLabel").GetComponent<UILabel> ().text = ra.RewardAmount;
				}
				FlashCondition (ra, i);	
				
				// All buttons share one handler, which finds the clicked box from the button's
				// parent.
				UIEventListener.Get(items[i].transform.FindChild ("Button").gameObject).onClick = onClickReceivedButton;
			}
			//宝箱在线领取的提示
			NumPromptInit ();
			//此时查询结果已获取并解析完成，清空Label的显示
			label.GetComponent<UILabel> ().text = string.Empty;
		}
		//查询宝箱出错时，输出错误信息
		catch(System.Exception e)
		{
			// Any exception, such as a missing child path or an unparsable amount, ends
			// initialisation here. Boxes not yet filled keep the template's content, and the label
			// is not cleared.
			Debug.Log("init onlinepage error: " + e.Message);
		}
	}

	/// <summary>
	/// Refreshes box i's icon, progress text and button state from ra. It is used on first build,
	/// on OnEnable and after a claim.
	/// </summary>
	private void FlashCondition(RewardAttribute ra,int i)
	{
		// RewardType 0 to 4 turns on exactly one of the coin, jewel, shield, missile or nitrogen
		// icons. Any other value leaves the icons as they were.
		switch(ra.RewardType)
		{
		    case 0:
				items[i].transform.FindChild ("CountLabel/CoinSprite").gameObject.SetActive(true);
				items[i].transform.FindChild ("CountLabel/JewelSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/ShieldSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/MissileSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/NitrogenSprite").gameObject.SetActive(false);
				break;
			case 1:
				items[i].transform.FindChild ("CountLabel/CoinSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/JewelSprite").gameObject.SetActive(true);
				items[i].transform.FindChild ("CountLabel/ShieldSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/MissileSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/NitrogenSprite").gameObject.SetActive(false);
				break;
			case 2:
				items[i].transform.FindChild ("CountLabel/CoinSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/JewelSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/ShieldSprite").gameObject.SetActive(true);
				items[i].transform.FindChild ("CountLabel/MissileSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/NitrogenSprite").gameObject.SetActive(false);
				break;
			case 3:
				items[i].transform.FindChild ("CountLabel/CoinSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/JewelSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/ShieldSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/MissileSprite").gameObject.SetActive(true);
				items[i].transform.FindChild ("CountLabel/NitrogenSprite").gameObject.SetActive(false);
				break;
			case 4:
				items[i].transform.FindChild ("CountLabel/CoinSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/JewelSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/ShieldSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/MissileSprite").gameObject.SetActive(false);
				items[i].transform.FindChild ("CountLabel/NitrogenSprite").gameObject.SetActive(true);
				break;
			default:
				break;
		}
		//这些类型是没有次数显示的。
		if (ra.ConditionType == 1 || ra.ConditionType == 2 || ra.ConditionType == 11 || ra.ConditionType == 12 || ra.ConditionType == 19)
		{
			// Condition types 1, 2, 11, 12 and 19 have no count to show, so the progress label is
			// hidden.
			items[i].transform.FindChild ("CompleteLabel").gameObject.SetActive (false);
		}
		else
		{
			items[i].transform.FindChild ("CompleteLabel").gameObject.SetActive (true);
			// Shows progress as content/compare, for example "3/10".
			items[i].transform.FindChild ("CompleteLabel/ProgressLabel").GetComponent<UILabel> ().text = ra.ConditionContent + "/" + ra.ConditionCompare;
		}
		
		//不可用  此时button不能点击
		if (ra.RewardStatus == Config.RewardDataConfig.NoReceive)
		{
			// A RewardStatus that matches none of the four branches leaves the button and received
			// mark unchanged.
			items[i].transform.FindChild ("Button").gameObject.SetActive (true);
			items[i].transform.FindChild ("HasReceivedSprite").gameObject.SetActive (false);
			items[i].transform.FindChild ("Button").GetComponent<UIButton> ().isEnabled = false;
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().key = "Unavailable";
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().value = Localization.Get("Unavailable");
		}
		//可领取
		else if (ra.RewardStatus == Config.RewardDataConfig.CanReceive)
		{
			items[i].transform.FindChild ("Button").gameObject.SetActive (true);
			items[i].transform.FindChild ("HasReceivedSprite").gameObject.SetActive (false);
			items[i].transform.FindChild ("Button").GetComponent<UIButton> ().isEnabled = true;
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().key = "Available";
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().value = Localization.Get("Available");
		}
		//已领取
		else if (ra.RewardStatus == Config.RewardDataConfig.HasReceived)
		{
			// The button is hidden entirely, so its label text is left as it was.
			items[i].transform.FindChild ("Button").gameObject.SetActive (false);
			items[i].transform.FindChild ("HasReceivedSprite").gameObject.SetActive (true);
		}
		//领取结束
		else if (ra.RewardStatus == Config.RewardDataConfig.HasEnded)
		{
			items[i].transform.FindChild ("Button").gameObject.SetActive (true);
			items[i].transform.FindChild ("HasReceivedSprite").gameObject.SetActive (false);
			items[i].transform.FindChild ("Button").GetComponent<UIButton> ().isEnabled = false;
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().key = "RewardEnd";
			items[i].transform.FindChild ("Button/Label").GetComponent<UILocalize>().value = Localization.Get("RewardEnd");
		}
	}
	/// <summary>
	/// 键数的奖品提示
	/// </summary>
	private void NumPromptInit()
	{
		// If the config instance is null the count is 0 and the badge is hidden.
		int rewardNum = OnlineRewardConfig.getInstance(false) != null ? OnlineRewardConfig.getInstance(false).getOnlineRewardNum() : 0;
		if (rewardNum > 0)
		{
			onlineNumPrompt.SetActive(true);
			// For example, three claimable rewards show "3" on the badge.
			onlineNumPrompt.transform.FindChild("Label").GetComponent<UILabel>().text = rewardNum.ToString();
		}
		else
		{
			onlineNumPrompt.SetActive(false);
		}
	}
	
	/// <summary>
	/// 领取按钮的回调。
	/// </summary>
	/// <param name="button">Button.</param>
	private void onClickReceivedButton(GameObject button)
	{
		// Does a linear search for the box whose OnlineRewardSprite is the clicked button's
		// parent. If none matches, nothing happens.
		for(int i = 0; i < OnlineRewardConfig.RewardLength; i++)
		{
			//找到button的index
            if (items[i] == button.transform.parent.gameObject)
			{
				itemIndex = i;
				//根据奖励物品的类型更改相应的游戏货币
				RewardAttribute ra = (RewardAttribute)itemRewardTable[itemIndex];
				// The status is set on ra before the reward is granted, so the redraw in Update
				// shows the received mark.
				ra.RewardStatus = Config.RewardDataConfig.HasReceived;//领取按钮隐藏
				switch(ra.RewardType)
				{
				    case 0:
						int currGoldRecord = PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()); //获得金币总量
				        if (ra.ConditionType == 11)
				        {
				            // Condition type 11 grants a share of the most recent gold purchase,
				            // truncated to int: 1000 * 0.5 gives 500. The result is kept in
				            // rewardGoldAmount so that ResultDialogShowing can display it.
				            rewardGoldAmount = (int)(PlayerGameStatusSys.GetInt(GameDataKey.NearestPurGoldCount.ToString()) * float.Parse(ra.RewardAmount, CultureInfo.InvariantCulture));
							GameConfig.Products.GoldCount += rewardGoldAmount;
							// GoldByPresent keeps a running total of gifted gold: the stored value
							// plus this reward.
							PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(),rewardGoldAmount + currGoldRecord);
							TalkingDataControl.TDReward(rewardGoldAmount, RewardType.OnlineReward, PropType.Gold);
				        }
				        else
				        {
							// Other condition types treat RewardAmount as a whole number.
							// int.Parse throws on a decimal string.
							GameConfig.Products.GoldCount += int.Parse(ra.RewardAmount);
							PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), int.Parse(ra.RewardAmount) + currGoldRecord);
							TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Gold);
				        }
						break;
					case 1:
						int currEmeraldRecord = PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPresent.ToString()); //获得钻石总量
				        if (ra.ConditionType == 12)
				        {
				            // Condition type 12 works like 11, but uses the most recent emerald
				            // purchase and rewardEmeraldAmount.
				            rewardEmeraldAmount = (int)(PlayerGameStatusSys.GetInt(GameDataKey.NearestPurEmeraldCount.ToString()) * float.Parse(ra.RewardAmount, CultureInfo.InvariantCulture));
				            GameConfig.Products.EmeraldCount += rewardEmeraldAmount;
				            PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), rewardEmeraldAmount + currEmeraldRecord);
							TalkingDataControl.TDReward(rewardEmeraldAmount, RewardType.OnlineReward, PropType.Emerald);
				        }
				        else
				        {
				            GameConfig.Products.EmeraldCount += int.Parse(ra.RewardAmount);
							PlayerGameStatusSys.SetInt(GameDataKey.EmeraldByPresent.ToString(), int.Parse(ra.RewardAmount) + currEmeraldRecord);
							TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Emerald);
				        }
						break;
					case 2:
						// Shield, missile and nitrogen rewards add RewardAmount to the stored prop
						// counts under their keys.
						PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + int.Parse(ra.RewardAmount));
						TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Invincible);
						break;
					case 3:
						PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + int.Parse(ra.RewardAmount));
						TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Missile);
						break;
					case 4:
						PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + int.Parse(ra.RewardAmount));
						TalkingDataControl.TDReward(int.Parse(ra.RewardAmount), RewardType.OnlineReward, PropType.Nitrogen);
						break;
					default:
						break;
				}

				// Flush persists the changes made above. The box redraw is deferred to Update
				// through isStausChanged, and return stops the search after the first match.
				PlayerGameStatusSys.Flush();
				isStausChanged = true;
				ResultDialogShowing(ra);
				Config.RewardDataConfig.updateRewardCount = true;
				return;
			}
		}
	}

	/// <summary>
	/// 物品领取后，在屏幕打招相应提示信息。
	/// </summary>
	/// <param name="ra">Ra.</param>
	private void ResultDialogShowing(RewardAttribute ra)
	{
        // Shows the result panel with the same icon choice as FlashCondition and the amount that
        // was granted.
        msg.SetActive(true);
        msg.transform.FindChild("Label1").GetComponent<UILocalize>().key = "Rewarded";
        msg.transform.FindChild("Label1").GetComponent<UILocalize>().value = Localization.Get("Rewarded");
		switch(ra.RewardType)
		{
			case 0:
				msg.transform.FindChild("Gold").gameObject.SetActive(true);
				msg.transform.FindChild("Jewel").gameObject.SetActive(false);
				msg.transform.FindChild("Shield").gameObject.SetActive(false);
				msg.transform.FindChild("Missile").gameObject.SetActive(false);
				msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
				break;
			case 1:
				msg.transform.FindChild("Gold").gameObject.SetActive(false);
				msg.transform.FindChild("Jewel").gameObject.SetActive(true);
				msg.transform.FindChild("Shield").gameObject.SetActive(false);
				msg.transform.FindChild("Missile").gameObject.SetActive(false);
				msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
				break;
			case 2:
				msg.transform.FindChild("Gold").gameObject.SetActive(false);
				msg.transform.FindChild("Jewel").gameObject.SetActive(false);
				msg.transform.FindChild("Shield").gameObject.SetActive(true);
				msg.transform.FindChild("Missile").gameObject.SetActive(false);
				msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
				break;
			case 3:
				msg.transform.FindChild("Gold").gameObject.SetActive(false);
				msg.transform.FindChild("Jewel").gameObject.SetActive(false);
				msg.transform.FindChild("Shield").gameObject.SetActive(false);
				msg.transform.FindChild("Missile").gameObject.SetActive(true);
				msg.transform.FindChild("Nitrogen").gameObject.SetActive(false);
				break;
			case 4:
				msg.transform.FindChild("Gold").gameObject.SetActive(false);
				msg.transform.FindChild("Jewel").gameObject.SetActive(false);
				msg.transform.FindChild("Shield").gameObject.SetActive(false);
				msg.transform.FindChild("Missile").gameObject.SetActive(false);
				msg.transform.FindChild("Nitrogen").gameObject.SetActive(true);
				break;
			default:
				break;
		}
        // For types 11 and 12 this shows the amount computed in the click handler, which runs just
        // before this call. Other types show the raw RewardAmount string.
        if (ra.ConditionType == 11)
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = rewardGoldAmount.ToString();
        }
        else if (ra.ConditionType == 12)
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = rewardEmeraldAmount.ToString();
        }
        else
        {
            msg.transform.FindChild("Label2").GetComponent<UILabel>().text = ra.RewardAmount;
        }
		// Hides the panel after 2 seconds. Because Invoke looks the method up by its name string,
		// renaming WaitingTime stops the panel from closing.
		Invoke("WaitingTime", 2);
	}

	private void WaitingTime()
	{
		msg.SetActive(false);
	}

	/// <summary>
	/// 判断当前系统网络是否可连接
	/// </summary>
	/// <returns><c>true</c> if the network is not reachable; otherwise, <c>false</c>.</returns>
	private bool getNetworkisNoReachable()
	{
		// Returns true only for NotReachable, so carrier data and local network both count as
		// reachable.
		if (Application.internetReachability==NetworkReachability.NotReachable)
		{
			return true;
		}
		return false;
	}

}
