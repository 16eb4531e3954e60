/*
 * Runs the store page: on wake it fills the price labels for non-Chinese languages, binds each
 * product button to a purchase call and shows the FirstBuy panel while the stored first-purchase
 * flag is still set. ShowFirstBuy opens the sibling PageAward and raises awardFlag. Update then
 * waits for PageAward to close before it checks the flag again and may show a follow-up award.
 * successCallback grants the first-purchase bonus once and clears that flag. Debug builds also
 * draw a button that adds gold and emeralds.
 */
using UnityEngine;

/// <summary>
/// Page18 store page.
/// </summary>
public class Page18StorePage : MonoBehaviour {
	
	private bool awardFlag = false;
	
	// Use this for initialization
	void Awake () {
		
		if(Localization.language != "Chinese") {
			// Product child i+1 takes the price of ProductType value i, so Product1 reads
			// ProductType 0; only Product1 to Product3 keep their PrePrice label visible.
			for(int i = 0; i < 7 ; i++){
				if( i >= 3 ){
					transform.FindChild("Products/Product"+(i+1)+"/PrePrice").gameObject.SetActive(false);
				}
				transform.FindChild("Products/Product"+(i+1)+"/Price").GetComponent<UILabel>().text = GameConfig.Products[(ProductType)(0+i)].FormattedPrice;
			}
		}
		for (int i = 1; i <= 7; i++)
		{
			// onClickBuy parses the clicked object's name (for example Product3) as a ProductType
			// member name, so these child names must match that enum.
			UIEventListener.Get(transform.FindChild("Products/Product" + i).gameObject).onClick = onClickBuy;
		}

		
		// GetBool falls back to true, so a player with no stored flag is treated as not having
		// bought yet and sees FirstBuy.
		if(!PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true))
		{
			transform.FindChild("FirstBuy").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("FirstBuy").gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs once per ShowFirstBuy call, on the first frame after the sibling PageAward has been
		// hidden, because awardFlag is cleared straight away.
		if (awardFlag && !transform.parent.FindChild("PageAward").gameObject.activeSelf)
		{
			awardFlag = false;
			
			if(!PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true))
			{
				transform.FindChild("FirstBuy").gameObject.SetActive(false);
				
				// The AcceptedSuccess award appears only when the first purchase is recorded and
				// Config holds a successful moto purchase with an index other than -1.
				if (Config.successBuyMoto && Config.successBuyMotoIndex != -1)
				{
					Config.CurrentAwardType = AwardType.AcceptedSuccess;
					transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
				}
			}
			else
			{
				transform.FindChild("FirstBuy").gameObject.SetActive(true);
			}
		}
	}
	
	void OnDisable()
	{
		// Hides the sibling award page whenever the store page is disabled.
		transform.parent.FindChild("PageAward").gameObject.SetActive(false);
	}
	
	void OnGUI()
	{	
		if (Debug.isDebugBuild)
		{
			if (GUI.Button(new Rect(Screen.width * 0.02f, Screen.height * 0.085f, Screen.width * 0.45f, Screen.height * 0.045f), "Debug版增加金币宝石"))
			{
				GameConfig.Products.GoldCount += 10000;
				GameConfig.Products.EmeraldCount += 20;
			}
		}
	}
	
	/// <summary>
	/// 购买道具按钮
	/// </summary>
	/// <param name="button">buy button.</param>
	void onClickBuy(GameObject button)
	{
		// Enum.Parse throws if the button name matches no ProductType member.
		ProductType productType = (ProductType)System.Enum.Parse(typeof(ProductType), button.name);

		GameConfig.Products[productType].Pay(null, null, null);	

	}

	
	/// <summary>
	/// 购买首充大礼包按钮
	/// </summary>
	/// <param name = "button">Button.</param>
	void ShowFirstBuy(GameObject button)
	{
		// The award type is reset before the page is shown, and awardFlag lets Update react once
		// PageAward closes.
		Config.CurrentAwardType = AwardType.Null;
		transform.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
		awardFlag = true;
	}
	
	
	/// <summary>
	/// 首充成功回调.
	/// </summary>
	private void successCallback(ProductType pt)
	{
		// This grant happens only while the flag is still set. For example, 3 stored Nitrogen plus
		// AwardList[0] of 5 gives 8, and Invincible and Missile take entries 1 and 2 the same way.
		if(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true))
		{
			PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPurchase.ToString(), false);
			PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + 
										Config.AwardList[0]);
			PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + 
										Config.AwardList[1]);
			PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + 
										Config.AwardList[2]);
			
			// Unlocks moto 1 and also makes it the selected moto.
			GameConfig.Motos[1].Unlocked = true;
			GameConfig.Motos.CurrentIndex = 1;
			
			GameConfig.Products[pt].Apply();

			transform.FindChild("FirstBuy").gameObject.SetActive(false);
		}
	}	
}
