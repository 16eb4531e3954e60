/*
 * Shows the one-time newbie pack. Start fills the preview labels from Config.newbiePackage entries
 * 0 to 4, in the order gold, emerald, missile, invincible, nitrogen. Accepting writes those
 * amounts as the player's stored values, reports each reward to TalkingDataControl, stores
 * IsNewbiePacks as "YES", fills the message labels, flushes the save and shows the message. It
 * also stamps the time, which Update polls so that it moves to Page3ShowPage two seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Page2 newbie packs.
/// </summary>
public class Page2NewbiePacks : MonoBehaviour {
	
	private GameObject anim;
	private GameObject msg;
	private GameObject btnAccept;
	private GameObject lblObj;

	/// <summary>
	/// Set by UIActive and cleared by Update, so the page switch fires only once per acceptance.
	/// </summary>
	private bool flag = false;
	private float nowTimes = 0;
	/// <summary>
	/// Time.time at acceptance; accepting at 12.5 s switches on the first frame at or after 14.5 s.
	/// </summary>
	private float acceptTime = 0;

	void Awake () {
		anim = transform.FindChild("NewbiePacks").gameObject;
		lblObj = transform.FindChild("NewbiePacks/Animation/Sprite3").gameObject;
		msg = transform.FindChild("NewbiePacks/MsgInfo").gameObject;
		btnAccept = transform.FindChild("NewbiePacks/Accepted").gameObject;
		
		UIEventListener.Get(btnAccept).onClick = UIActive;

	}
	
	void Update () {
		if (flag && (Time.time - acceptTime >= 2.0f))
		{
			flag = false;
			nowTimes = 2;
			UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
		}
	}
	
	void Start(){
		lblObj.transform.FindChild("Gold/goldCount").GetComponent<UILabel>().text = Config.newbiePackage[0].ToString();
		lblObj.transform.FindChild("Emerald/emeraldCount").GetComponent<UILabel>().text = Config.newbiePackage[1].ToString();
		lblObj.transform.FindChild("Missile/missileCount").GetComponent<UILabel>().text = Config.newbiePackage[2].ToString();
		lblObj.transform.FindChild("Invincible/invincibleCount").GetComponent<UILabel>().text = Config.newbiePackage[3].ToString();
		lblObj.transform.FindChild("Nitrogen/nitrogenCount").GetComponent<UILabel>().text = Config.newbiePackage[4].ToString();
	}

	/// <summary>
	/// 领取按钮.
	/// </summary>
	/// <param name="button">Button accept.</param>
	private void UIActive(GameObject button)
	{
		// Disabling the button at once stops a second click from granting the pack again.
		btnAccept.GetComponent<UIButton>().isEnabled = false;
		
		// Assignment replaces any existing gold rather than adding to it, while GoldByPresent
		// below accumulates the granted amount.
		GameConfig.Products.GoldCount = Config.newbiePackage[0];
		TalkingDataControl.TDReward(Config.newbiePackage[0], RewardType.BeginnerReward, PropType.Gold);

		//Collect gold count (newbie gift + other)
		PlayerGameStatusSys.SetInt(GameDataKey.GoldByPresent.ToString(), 
		                           Config.newbiePackage[0] + 
		                           PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()));


		GameConfig.Products.EmeraldCount = Config.newbiePackage[1];
		TalkingDataControl.TDReward(Config.newbiePackage[1], RewardType.BeginnerReward, PropType.Emerald);
		
		// SetInt also replaces the stored missile, invincible and nitrogen counts with the pack
		// values.
		PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), Config.newbiePackage[2]);
		TalkingDataControl.TDReward(Config.newbiePackage[2], RewardType.BeginnerReward, PropType.Missile);
		
		PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), Config.newbiePackage[3]);
		TalkingDataControl.TDReward(Config.newbiePackage[3], RewardType.BeginnerReward, PropType.Invincible);
		
		PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), Config.newbiePackage[4]);
		TalkingDataControl.TDReward(Config.newbiePackage[4], RewardType.BeginnerReward, PropType.Nitrogen);
		
		// Page1HomePage's start button compares against this exact "YES" to skip this page on
		// later runs.
		PlayerGameStatusSys.SetString(GameDataKey.IsNewbiePacks.ToString(), "YES");

		msg.transform.FindChild("Gold/goldCount").GetComponent<UILabel>().text = Config.newbiePackage[0].ToString();
		msg.transform.FindChild("Emerald/emeraldCount").GetComponent<UILabel>().text = Config.newbiePackage[1].ToString();
		msg.transform.FindChild("Missile/missileCount").GetComponent<UILabel>().text = Config.newbiePackage[2].ToString();
		msg.transform.FindChild("Invincible/invincibleCount").GetComponent<UILabel>().text = Config.newbiePackage[3].ToString();
		msg.transform.FindChild("Nitrogen/nitrogenCount").GetComponent<UILabel>().text = Config.newbiePackage[4].ToString();
		
		// Flush writes the grants and the "YES" marker to storage before the page changes.
		PlayerGameStatusSys.Flush();
		
		flag = true;
		acceptTime = Time.time;
		msg.SetActive(true);
	}

	/// <summary>
	/// When started as a coroutine, this switches to Page3ShowPage after the same two-second delay
	/// the Update timer uses.
	/// </summary>
	IEnumerator WaitingSecond()
	{
		yield return new WaitForSeconds(2.0f);
		UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
	}	
}
