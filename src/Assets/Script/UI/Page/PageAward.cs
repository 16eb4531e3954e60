/*
 * Shows a purchase or gift popup. It uses one of three child panels (Award, FirstAward or
 * TipMessage), chosen from Config.CurrentAwardType and Config.successBuyMotoIndex. ShowAward picks
 * the panel into obj, and LoadAward hides everything through Init before filling that panel's
 * sprites, prices and prop counts; LoadAward can set flag to keep the page hidden. Buy buttons
 * call Pay on a product with callbacks. A success callback unlocks a moto, records it in
 * successBuyMotoIndex, marks a slot of awardList with "1" and persists it through AwardRefresh.
 * TipMessage's refit button raises the bought moto to max level by spending emeralds or buying
 * them first.
 */
using UnityEngine;
using System;

public class PageAward : UIPageBase {

	/// <summary>
	/// Panel picked by ShowAward; LoadAward dereferences it, so it must be assigned before
	/// LoadAward runs.
	/// </summary>
	private GameObject obj;
	/// <summary>
	/// Reset at the start of each ShowAward. LoadAward sets it to true when the accepted moto is
	/// already at max level, and ShowAward then leaves the page inactive.
	/// </summary>
	private bool flag = false;

	/// <summary>
	/// Persisted AwardValue string split on '#'. It is only filled in LoadAward's
	/// non-AcceptedSuccess branch. The purchase callbacks write "1" into one slot and AwardRefresh
	/// saves the whole array back, so a page must have been loaded before a purchase succeeds.
	/// </summary>
	private string[] awardList;

	/// <summary>
	/// The back key is hooked only while the page is active, so OnBack only fires for a visible
	/// popup.
	/// </summary>
	void OnEnable()
	{
		hookBackKey();
	}


	void OnDisable()
	{
		unhookBackKey();
	}

	/// <summary>
	/// Back behaves exactly like the close button, including the test-drive tag reset and the
	/// AcceptedSuccess state clearing.
	/// </summary>
	protected override bool OnBack()
	{
		onClickCloseButton(null);
		return true;
	}

	/// <summary>
	/// Listeners are wired once here, not on each show. Product5, Product6 and Product7 share
	/// onPropBuyButton, which tells them apart by GameObject name alone.
	/// </summary>
	void Awake()
	{
		// 购买按键
		GameObject button = transform.FindChild("Award/BuyButton").gameObject;
		UIEventListener.Get(button).onClick = onClickBuyButton;
		// 关闭按钮
		button = transform.FindChild("Award/CloseButton").gameObject;
		UIEventListener.Get(button).onClick = onClickCloseButton;

		button = transform.FindChild("FirstAward/CloseButton").gameObject;
		UIEventListener.Get(button).onClick = onClickCloseButton;
		//语言本地化
		transform.FindChild("Award/Label").GetComponent<UILocalize>().key = "Buy";
		
		// Each UILocalize key is set at startup, so every product label shows the localized "Buy"
		// text.
		transform.FindChild("FirstAward/PropButton/Product5/Label").GetComponent<UILocalize>().key = "Buy";
		transform.FindChild("FirstAward/PropButton/Product6/Label").GetComponent<UILocalize>().key = "Buy";
		transform.FindChild("FirstAward/PropButton/Product7/Label").GetComponent<UILocalize>().key = "Buy";
		button = transform.FindChild("FirstAward/PropButton/Product5").gameObject;
		UIEventListener.Get(button).onClick = onPropBuyButton;

		button = transform.FindChild("FirstAward/PropButton/Product6").gameObject;
		UIEventListener.Get(button).onClick = onPropBuyButton;

		button = transform.FindChild("FirstAward/PropButton/Product7").gameObject;
		UIEventListener.Get(button).onClick = onPropBuyButton;

		button = transform.FindChild("TipMessage/CloseButton").gameObject;
		UIEventListener.Get(button).onClick = OnTipMsgClose;

		button = transform.FindChild("TipMessage/RefitButton").gameObject;
		UIEventListener.Get(button).onClick = OnRefitClose;

		// The crossed-out old prices are hidden outside Chinese. LoadAward later activates
		// priceList but never these OldPrice children, so they stay hidden.
		if (Localization.language != "Chinese")
		{
			transform.FindChild("Award/priceList/OldPrice").gameObject.SetActive(false);
			transform.FindChild("FirstAward/priceList/Pro1/OldPrice").gameObject.SetActive(false);
			transform.FindChild("FirstAward/priceList/Pro2/OldPrice").gameObject.SetActive(false);
			transform.FindChild("FirstAward/priceList/Pro3/OldPrice").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Entry point for showing the popup. If the moto a gift would unlock is already owned
	/// (Good→Motos[2], Better→Motos[3], Best→Motos[4]), it returns without touching the page. There
	/// is no such check for Super or First.
	/// </summary>
	public void ShowAward() {

		flag = false;

		if (Config.CurrentAwardType == AwardType.Good && GameConfig.Motos[2].Unlocked) {
			return ;
		}
		if (Config.CurrentAwardType == AwardType.Better && GameConfig.Motos[3].Unlocked) {
			return ;
		}
		if (Config.CurrentAwardType == AwardType.Best && GameConfig.Motos[4].Unlocked) {
			return ;
		}

		// Panel choice: any type other than AcceptedSuccess uses Award. AcceptedSuccess uses
		// TipMessage when a bought moto is recorded, and Award otherwise. First then overrides to
		// FirstAward. With AcceptedSuccess and index -1, LoadAward skips both branches and just
		// activates the Award panel without refilling it.
		if (Config.CurrentAwardType != AwardType.AcceptedSuccess) {
			obj = transform.FindChild("Award").gameObject;
		} else if (Config.successBuyMotoIndex != -1) {
			obj = transform.FindChild("TipMessage").gameObject;
		} else {
			obj = transform.FindChild("Award").gameObject;
		}
		if (Config.CurrentAwardType == AwardType.First) {
			obj = transform.FindChild("FirstAward").gameObject;
		}
		LoadAward();
		// flag stays false unless LoadAward found the accepted moto already at max level.
		if (!flag) {
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The button name must be a ProductType member; otherwise Enum.Parse throws. The product type
	/// is passed as the Pay argument and cast back in successCallback. No cancel or failure
	/// callbacks are given, so the page stays open on those.
	/// </summary>
	void onPropBuyButton(GameObject button)
	{   
		string type = ((ProductType)Enum.Parse(typeof(ProductType), button.name)).ToString();

		ProductType productType = (ProductType)Enum.Parse(typeof(ProductType), type);
		
		GameConfig.Products[productType].Pay(new EventListener.Callback(this.successCallback), null, null,productType);
		
	}
	/// <summary>
	/// Acts only while IsFirstPurchase is unset or true (it defaults to true). After the first
	/// success that flag is false, and later purchases through these buttons change nothing here,
	/// not even Apply.
	/// </summary>
	private void successCallback(object argument)
	{
		if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(),true))
		{
			PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPurchase.ToString(), false);
			
			// Grants twice the configured counts, e.g. Config.AwardList[0] = 3 adds 6 nitrogen to
			// the stored total.
			PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + Config.AwardList[0] * 2);
			PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + Config.AwardList[1] * 2);
			PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + Config.AwardList[2] * 2);
			PlayerGameStatusSys.Flush();

			// Unlocks and selects Motos[1]. successBuyMotoIndex is stored one higher (2), matching
			// the "index - 1" lookups in OnRefitClose and LoadAward.
			GameConfig.Motos[1].Unlocked = true;
			GameConfig.Motos.CurrentIndex = 1;

			GameConfig.Products[(ProductType)argument].Apply();

			awardList[0] = "1";

			Config.successBuyMotoIndex=2;
			Config.successBuyMoto=true;

			// Saves awardList and closes. successBuyMotoIndex survives the close because the
			// current type is not AcceptedSuccess.
			AwardRefresh();
		}
	}
	

	/// <summary>
	/// First sends the player to the store page. Good, Better, Best and Super each buy their gift
	/// product, and cancel or failure closes the page. Any other type, such as AcceptedSuccess,
	/// does nothing here.
	/// </summary>
	void onClickBuyButton(GameObject button) {

		LoadResourcesMoto.GetAllMoto();
		LoadResourcesMoto.SetShow(false);

		if(Config.CurrentAwardType == AwardType.First) {
			UISwitcher.SwitchPage(UIPageName.Page18StorePage);
			gameObject.SetActive(false);
		}else if (Config.CurrentAwardType == AwardType.Good)
		{
					   
				GameConfig.Products[ProductType.GiftBeginner].Pay(new EventListener.Callback(this.OnGoodSuccess), new EventListener.Callback(callbackClose), new EventListener.Callback(callbackClose));
		}else if(Config.CurrentAwardType == AwardType.Better)
		{
			GameConfig.Products[ProductType.GiftMiddle].Pay(new EventListener.Callback(this.OnBetterSuccess), new EventListener.Callback(callbackClose), new EventListener.Callback(callbackClose));
		}else if(Config.CurrentAwardType == AwardType.Best)
		{
			GameConfig.Products[ProductType.GiftSuper].Pay(new EventListener.Callback(this.OnBestSuccess), new EventListener.Callback(callbackClose), new EventListener.Callback(callbackClose));
		}else if(Config.CurrentAwardType == AwardType.Super)
		{
			GameConfig.Products[ProductType.GiftSilver].Pay(new EventListener.Callback(this.OnSpuerSuccess), new EventListener.Callback(callbackClose), new EventListener.Callback(callbackClose));
		}
	}

	/// <summary>
	/// Adapter so Pay's cancel and failure callbacks reuse the close logic.
	/// </summary>
	void callbackClose(object argument)
	{
		onClickCloseButton(null);
	}

	/// <summary>
	/// Clears the bought-moto state and hides the page directly. Going around onClickCloseButton
	/// leaves Config.TestDriveTag unchanged.
	/// </summary>
	void OnTipMsgClose(GameObject button) {
		Config.successBuyMotoIndex = -1;
		Config.successBuyMoto = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Motos index is successBuyMotoIndex - 1, e.g. 3 → Motos[2]. When the moto is below max level,
	/// enough emeralds pay TopLevelCost at once. Otherwise the player is asked to buy emeralds, and
	/// OnRefitSuccessCallback retries this method. A moto already at max just clears the state and
	/// closes.
	/// </summary>
	void OnRefitClose(GameObject button)
	{
		if (GameConfig.Motos[Config.successBuyMotoIndex - 1].Level < Config.MaxMotoLevel)
		{
			if (GameConfig.Motos[Config.successBuyMotoIndex-1].TopLevelCost <= GameConfig.Products.EmeraldCount)
			{
				//宝石足够
				GameConfig.Products.EmeraldCount = GameConfig.Products.EmeraldCount - GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost;
				GameConfig.Motos[Config.successBuyMotoIndex - 1].Level = Config.MaxMotoLevel;
				// Clears the first-refit marker the first time a refit is paid for; the Flush
				// below persists it together with the level change.
				if (PlayerGameStatusSys.GetBool(GameDataKey.IsFirstRefit.ToString(), true))
				{
					PlayerGameStatusSys.SetBool(GameDataKey.IsFirstRefit.ToString(), false);
				}
				PlayerGameStatusSys.Flush();
				// Reports the emerald spend to TalkingData, using the moto's DataKey joined to the
				// purchase type as the item name.
				TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[Config.successBuyMotoIndex - 1].DataKey + "_" + VirtualCurrencyType.MotoTopLevelPur.ToString(),
					GameConfig.Motos[Config.successBuyMotoIndex - 1].Level, GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost, PropType.Emerald);
				onClickCloseButton(null);
			}
			else
				//宝石不足
			{
				// Looks up a product via GetProduct with 0 and the refit cost. If none is
				// returned, the store page opens and this page stays active.
				var product = GameConfig.Products.GetProduct(0, GameConfig.Motos[Config.successBuyMotoIndex - 1].TopLevelCost);
				if (product != null)
				{
					product.Pay(new EventListener.Callback(this.OnRefitSuccessCallback), new EventListener.Callback(this.OnRefitCancelCallback), new EventListener.Callback(this.OnRefitCancelCallback));
				}
				else
				{
					UISwitcher.SwitchPage(UIPageName.Page18StorePage);
				}
			}
		}
		else
		{
			Config.successBuyMoto = false;
			Config.successBuyMotoIndex = -1;
			onClickCloseButton(null);
		}
	}

	/// <summary>
	/// Re-runs OnRefitClose so the newly bought emeralds pay for the refit. It has to run before
	/// successBuyMotoIndex is cleared, because OnRefitClose indexes Motos with it.
	/// </summary>
	void OnRefitSuccessCallback(object argument)
	{
		OnRefitClose(null);
		Config.successBuyMoto = false;
		Config.successBuyMotoIndex = -1;
		onClickCloseButton(null);
	}

	/// <summary>
	/// Cancel or failure of the emerald purchase drops the refit offer and closes.
	/// </summary>
	void OnRefitCancelCallback(object argument)
	{
		Config.successBuyMoto = false;
		Config.successBuyMotoIndex = -1;
		onClickCloseButton(null);
	}

	/// <summary>
	/// Good gift: unlocks and selects Motos[2] and records index 3 for TipMessage. Slot 1 of
	/// awardList marks it as taken.
	/// </summary>
	void OnGoodSuccess(object argument)
	{

				GameConfig.Motos[2].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 2;
		Config.successBuyMotoIndex=3;
		Config.successBuyMoto=true;

		awardList[1] = "1";

		AwardRefresh();
	}

	/// <summary>
	/// Better gift: Motos[3], recorded as index 4, slot 2.
	/// </summary>
	void OnBetterSuccess(object argument)
	{

				GameConfig.Motos[3].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 3;
		Config.successBuyMotoIndex=4;
		Config.successBuyMoto=true;

		awardList[2] = "1";

		AwardRefresh();
	}


	/// <summary>
	/// Best gift: Motos[4], recorded as index 5, slot 3.
	/// </summary>
	void OnBestSuccess(object argument)
	{

				GameConfig.Motos[4].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 4;
		Config.successBuyMotoIndex=5;
		Config.successBuyMoto=true;

		awardList[3] = "1";
		AwardRefresh();
	}

	/// <summary>
	/// Super gift: unlocks and selects Motos[3] and records index 4 like Better, but marks slot 4
	/// of awardList.
	/// </summary>
	void OnSpuerSuccess(object argument)
	{

				GameConfig.Motos[3].Unlocked = true;
		GameConfig.Motos.CurrentIndex = 3;
		Config.successBuyMotoIndex = 4;
		Config.successBuyMoto = true;

		awardList[4] = "1";
		AwardRefresh();
	}

	/// <summary>
	/// Common close path. A test drive started by a purchase reverts to normal. Bought-moto state
	/// is cleared only when the page was showing AcceptedSuccess, so a purchase made on another
	/// type keeps its index for a later TipMessage.
	/// </summary>
	void onClickCloseButton(GameObject button)
	{

		if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
		{
			Config.TestDriveTag = Config.TagStatus.TagByNormal;
		}

		if (Config.CurrentAwardType == AwardType.AcceptedSuccess)
		{
			Config.successBuyMoto = false;
			Config.successBuyMotoIndex = -1;
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Init first hides all panels, girls and TipMessage motos. Then only obj is configured and
	/// activated, unless the early return below leaves it hidden.
	/// </summary>
	void LoadAward() {
		Init();

		if (Config.CurrentAwardType != AwardType.AcceptedSuccess) {
			if (Config.CurrentAwardType != AwardType.First) {
				// Award-panel baseline: Info and SuitBG2 off and Prop on. The Super block later
				// swaps SuitBG2 and Prop.
				obj.transform.FindChild("Info").gameObject.SetActive(false);
				obj.transform.FindChild("SuitBG2").gameObject.SetActive(false);
				obj.transform.FindChild("Prop").gameObject.SetActive(true);
			}
			obj.transform.FindChild("priceList").gameObject.SetActive(false);
			// GetGirlIndex advances the shared rotation, so each show picks the next girl.
			obj.transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);

			// The only place awardList is loaded.
			awardList = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString()).Split('#');

			if (Config.CurrentAwardType == AwardType.First) {
				obj.transform.FindChild("Product/Line1/P1").GetComponent<UISprite>().spriteName = "gift_gold1";
				obj.transform.FindChild("Product/Line1/P2").GetComponent<UISprite>().spriteName = "gift_gold1";
				obj.transform.FindChild("Product/Line2/P1").GetComponent<UISprite>().spriteName = "gift_gold2";
				obj.transform.FindChild("Product/Line2/P2").GetComponent<UISprite>().spriteName = "gift_gold2";
				obj.transform.FindChild("Product/Line3/P1").GetComponent<UISprite>().spriteName = "gift_gold3";
				obj.transform.FindChild("Product/Line3/P2").GetComponent<UISprite>().spriteName = "gift_gold3";

				// Pro1 shows Product7 and Pro3 shows Product5; the rows run in reverse product
				// order.
				obj.transform.FindChild("priceList/Pro1/OldPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.Product7].PrePrice);
				obj.transform.FindChild("priceList/Pro1/NowPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.Product7].Price);
				
				obj.transform.FindChild("priceList/Pro2/OldPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.Product6].PrePrice);
				obj.transform.FindChild("priceList/Pro2/NowPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.Product6].Price);
				
				obj.transform.FindChild("priceList/Pro3/OldPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.Product5].PrePrice);
				obj.transform.FindChild("priceList/Pro3/NowPrice").GetComponent<UILabel>().text= string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.Product5].Price);
				
				
				obj.transform.FindChild("Moto").gameObject.SetActive(true);
				obj.transform.FindChild("priceList").gameObject.SetActive(true);
				// Prop counts shown here come straight from Config.AwardList.
				obj.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + Config.AwardList[0];
				obj.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + Config.AwardList[1];
				obj.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + Config.AwardList[2];
				
			} else {
				// On the Award panel the single buy button is used; the PropButton sprites are set
				// even though that group is hidden.
				obj.transform.FindChild("Moto/Moto1").gameObject.SetActive(false);
				obj.transform.FindChild("BuyButton").gameObject.SetActive(true);
				obj.transform.FindChild("PropButton").gameObject.SetActive(false);
				obj.transform.FindChild("PropButton/Product6").GetComponent<UISprite>().spriteName = "gift_gold2";
				obj.transform.FindChild("PropButton/Product7").GetComponent<UISprite>().spriteName = "gift_gold1";
			}

			// Each type block activates its own moto, and its else hides that moto, so a moto from
			// an earlier show does not linger. The Super block comes after the Better else, so it
			// can turn Moto3 back on.
			if (Config.CurrentAwardType == AwardType.Good) {
				
				obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("GoodAwardInfo");
				obj.transform.FindChild("priceList").gameObject.SetActive(true);
				obj.transform.FindChild("Moto/Moto2").gameObject.SetActive(true);
				obj.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftBeginner].Name;
				
				obj.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.GiftBeginner].PrePrice);
				obj.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.GiftBeginner].Price);
				
				obj.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].NitrogenCount;
				obj.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].InvincibleCount;
				obj.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftBeginner].MissileCount;
			
			}
			else
			{

				obj.transform.FindChild("Moto/Moto2").gameObject.SetActive(false);
			}
			if (Config.CurrentAwardType == AwardType.Better) {	
			
				obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("BetterAwardInfo");
				obj.transform.FindChild("priceList").gameObject.SetActive(true);
				obj.transform.FindChild("Moto/Moto3").gameObject.SetActive(true);
				obj.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftMiddle].Name;
				
				obj.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.GiftMiddle].PrePrice);
				obj.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.GiftMiddle].Price);
				
				obj.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].NitrogenCount;
				obj.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].InvincibleCount;
				obj.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftMiddle].MissileCount;
			}
			
			else
			{

				obj.transform.FindChild("Moto/Moto3").gameObject.SetActive(false);
			}
			if (Config.CurrentAwardType == AwardType.Best) {
				obj.transform.FindChild("priceList").gameObject.SetActive(true);
				obj.transform.FindChild("Moto/Moto4").gameObject.SetActive(true);
				obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("BestAwardInfo");
				obj.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSuper].Name;
				
				obj.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.GiftSuper].PrePrice);
				obj.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.GiftSuper].Price);
				
				
				obj.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].NitrogenCount;
				obj.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].InvincibleCount;
				obj.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSuper].MissileCount;

				// The center label is set twice for Best. The test-drive tag decides the final
				// text, so a purchase-triggered test drive gets its own description.
				if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
				{
					obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("TestDriveDescByPurchase");
				}
				else
				{
					obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("BestAwardInfo");
				}
			}
			else
			{
				obj.transform.FindChild("Moto/Moto4").gameObject.SetActive(false);
			}
			// Super reuses Moto3 with an extra Send child and swaps the prop area for SuitBG2.
			if (Config.CurrentAwardType == AwardType.Super)
			{			
				
				obj.transform.FindChild("NewBG/CenterLabel").GetComponent<UILabel>().text = Localization.Get("SuperAwardInfo");
				obj.transform.FindChild("SuitBG2").gameObject.SetActive(true);
				obj.transform.FindChild("Prop").gameObject.SetActive(false);
				
				obj.transform.FindChild("priceList").gameObject.SetActive(true);
				obj.transform.FindChild("Moto/Moto3").gameObject.SetActive(true);
				obj.transform.FindChild("Moto/Moto3/Send").gameObject.SetActive(true);

				obj.transform.FindChild("Title").GetComponent<UILabel>().text = GameConfig.Products[ProductType.GiftSilver].Name;

				obj.transform.FindChild("priceList/OldPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardOldPrice"), GameConfig.Products[ProductType.GiftSilver].PrePrice);
				obj.transform.FindChild("priceList/NowPrice").GetComponent<UILabel>().text = string.Format(Localization.Get("AwardNowPrice"), GameConfig.Products[ProductType.GiftSilver].Price);


				obj.transform.FindChild("PropCount/NitrogenCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].NitrogenCount;
				obj.transform.FindChild("PropCount/InvincibleCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].InvincibleCount;
				obj.transform.FindChild("PropCount/MissileCount").GetComponent<UILabel>().text = "x" + GameConfig.Products[ProductType.GiftSilver].MissileCount;
			}
			else
			{
				// Send is only shown for Super, so it is hidden for every other type.
				obj.transform.FindChild("Moto/Moto3/Send").gameObject.SetActive(false);
			}

		} else if (Config.successBuyMotoIndex != -1) {
			obj.transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
			// Moto child is one below the recorded index, e.g. index 3 → "Moto/Moto2", while the
			// name key uses the index itself ("MotoName3"). Spaces are stripped from the localized
			// name.
			obj.transform.FindChild("Moto/Moto" + (Config.successBuyMotoIndex - 1)).gameObject.SetActive(true);
			obj.transform.FindChild("CenterLabel").GetComponent<UILabel>().text = string.Format(Localization.Get("AcceptedMsg"),
					Localization.Get("MotoName"+Config.successBuyMotoIndex).Replace(" ",string.Empty));

			// No refit to offer: clear the state and set flag so ShowAward keeps the page hidden.
			// Returning skips obj.SetActive.
			if (GameConfig.Motos[Config.successBuyMotoIndex - 1].Level >= Config.MaxMotoLevel)
			{
				Config.successBuyMoto = false;
				Config.successBuyMotoIndex = -1;
				flag = true;
				return;
			}
		}	
		 obj.SetActive(true);
	}

	/// <summary>
	/// Resets every panel and variant child to inactive so LoadAward can turn on exactly one panel,
	/// one girl and, for TipMessage, one moto. Award-panel motos are reset by LoadAward's own else
	/// branches instead.
	/// </summary>
	void Init() {
		transform.FindChild("Award").gameObject.SetActive(false);
		transform.FindChild("TipMessage").gameObject.SetActive(false);
		transform.FindChild("FirstAward").gameObject.SetActive(false);

		transform.FindChild("Award/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("Award/Girls/Girl5").gameObject.SetActive(false);
		
		transform.FindChild("TipMessage/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Girls/Girl5").gameObject.SetActive(false);

		transform.FindChild("FirstAward/Girls/Girl1").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl2").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl3").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl4").gameObject.SetActive(false);
		transform.FindChild("FirstAward/Girls/Girl5").gameObject.SetActive(false);

		transform.FindChild("TipMessage/Moto/Moto1").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto2").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto3").gameObject.SetActive(false);
		transform.FindChild("TipMessage/Moto/Moto4").gameObject.SetActive(false);
	}

	/// <summary>
	/// Config.AwardRefresh turns awardList into the string stored under AwardValue, the same key
	/// LoadAward splits on '#'. The value is flushed, and the page is closed.
	/// </summary>
	void AwardRefresh() {
		PlayerGameStatusSys.SetString(GameDataKey.AwardValue.ToString(), Config.AwardRefresh(awardList));
		PlayerGameStatusSys.Flush();
		
		onClickCloseButton(null);

     
	}

	/// <summary>
	/// Cycles the shared Config.girlIndex through 1 to 5, e.g. 2 → 3 and 5 → 1. The rotation
	/// therefore continues across shows and panels.
	/// </summary>
	int GetGirlIndex() {
		if (Config.girlIndex != 5) {
			++Config.girlIndex;
		} else {
			Config.girlIndex = 1;
		}
		return Config.girlIndex;
	}
}
