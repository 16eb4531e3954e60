/*
 * Shows a one-prop purchase offer with three prop rows, a title and old and new prices, and
 * charges for the matching product when Buy is pressed. ShowPropSuit is the entry point: it reads
 * a stored flag that selects the one-off SuitSpecial pack or the chosen prop's own suit, fills the
 * labels for that choice, shows one rotating girl image and activates the page. onClickBuyButton
 * uses the same flag and the prop stored by ShowPropSuit, so the product charged is the one whose
 * price was shown. A successful payment clears the stored flag, so later openings offer the
 * per-prop suit instead.
 */
using UnityEngine;

public class PagePrivilegePacks : UIPageBase
{
	/// <summary>
	/// Prop passed to the last ShowPropSuit call; onClickBuyButton switches on it, and a value
	/// other than Nitrogen, Invincible or Missile makes Buy do nothing.
	/// </summary>
	private PropType propSuitType;
	private GameObject btnClose;
	private GameObject btnBuy;
	/// <summary>
	/// True selects SuitSpecial over the prop's own suit; ShowPropSuit overwrites it on every call,
	/// so the initial true only matters if Buy runs before the page was ever shown.
	/// </summary>
	private bool flag=true;

	void Awake ()
	{
		btnClose = transform.FindChild("CloseButton").gameObject;
		UIEventListener.Get(btnClose).onClick = this.onClickCloseButton;

		btnBuy = transform.FindChild("BuyButton").gameObject;
		btnBuy.transform.FindChild("Label").GetComponent<UILocalize>().key = "Buy";
		UIEventListener.Get(btnBuy).onClick = this.onClickBuyButton;

		// OldPrice is hidden once here, but ShowPropSuit still writes its text, so on other
		// languages the label is filled yet stays invisible.
		if (Localization.language != "Chinese") {
			transform.FindChild ("OldPrice").gameObject.SetActive (false);
		}
	}

	private void OnEnable ()
	{
		hookBackKey ();
		// Rewinding before PlayForward restarts the fade-in from its first frame on each
		// activation, instead of leaving it at its end.
		transform.GetComponent<TweenAlpha> ().ResetToBeginning ();
		transform.GetComponent<TweenAlpha> ().PlayForward ();
	}

	private void OnDisable ()
	{
		unhookBackKey ();
	}

	/// <summary>
	/// Closes the page the same way the close button does and returns true.
	/// </summary>
	protected override bool OnBack ()
	{
		onClickCloseButton (null);
		return true;
	}

	private void onClickCloseButton (GameObject obj)
	{
		gameObject.SetActive (false);
	}

	private void onClickBuyButton (GameObject obj)
	{
		// While flag is true every case pays for SuitSpecial; otherwise it pays for the suit
		// matching the shown prop. The first callback is the success path, and the other two only
		// close the page.
		switch (propSuitType) {
		case PropType.Nitrogen:
			if (flag) {
				GameConfig.Products [ProductType.SuitSpecial].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
			} else {
				GameConfig.Products [ProductType.SuitNitrogen].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
			}
			break;
		case PropType.Invincible:
			if (flag) {
				GameConfig.Products [ProductType.SuitSpecial].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
			} else {
				GameConfig.Products [ProductType.SuitInvincible].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
			}
			break;
		case PropType.Missile:
			if (flag) {
				GameConfig.Products [ProductType.SuitSpecial].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
				Debug.Log("使用特权礼包支付");
			} else {
				GameConfig.Products [ProductType.SuitMissile].Pay (this.closeSuccessPropSuit, this.closePropSuit, this.closePropSuit);
				Debug.Log("使用毁灭天雷支付");
			}
			break;
		}
	}

	private void closeSuccessPropSuit (object argument)
	{
		// Storing false and flushing makes later ShowPropSuit calls read false, so the special
		// pack is not offered again while that stored value stays false.
		PlayerGameStatusSys.SetBool (GameDataKey.IsPrivilegePacks.ToString (), false);
		PlayerGameStatusSys.Flush ();
		gameObject.SetActive (false);
	}

	private void closePropSuit (object argument)
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Call this to open the page: it clears the girl images, decides flag, fills the title, the
	/// three prop rows and the prices for index, then enables one girl and the page, which triggers
	/// OnEnable.
	/// </summary>
	public void ShowPropSuit (PropType index)
	{
		Init ();
		// A missing key reads as true, so the special pack is offered until a purchase succeeds;
		// payment type CT forces the per-prop suit whatever is stored.
		flag = PlayerGameStatusSys.GetBool (GameDataKey.IsPrivilegePacks.ToString (), true);
		if(Utility.PaymentType==PaymentType.CT)
		{
			flag=false;
		}

		propSuitType = index;
		switch (index)
		{
		case PropType.Nitrogen:
			transform.FindChild ("Title").GetComponent <UILabel>().text = Localization.Get ("PrivilegePacks");
			// Rows are ordered so the chosen prop comes first (here nitrogen, shield, trick), and
			// the counts always come from SuitNitrogen even when flag is true and the price shown
			// is SuitSpecial's.
			transform.FindChild ("Props/Prop1/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_nitrogen";
			transform.FindChild ("Props/Prop1/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitNitrogen].NitrogenCount;
			transform.FindChild ("Props/Prop2/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_shield";
			transform.FindChild ("Props/Prop2/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitNitrogen].InvincibleCount;
			transform.FindChild ("Props/Prop3/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_trick";
			transform.FindChild ("Props/Prop3/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitNitrogen].MissileCount;
			transform.FindChild ("OldPrice").
				GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardOldPrice"), GameConfig.Products [ProductType.SuitNitrogen].PrePrice);
			if (flag) {
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitSpecial].Price);
			} else {
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitNitrogen].Price);
			}
			break;
		case PropType.Invincible:
			transform.FindChild ("Title").GetComponent <UILabel>().text = Localization.Get ("PrivilegePacks");
			transform.FindChild ("Props/Prop1/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_shield";
			transform.FindChild ("Props/Prop1/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitInvincible].InvincibleCount;
			transform.FindChild ("Props/Prop2/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_trick";
			transform.FindChild ("Props/Prop2/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitInvincible].MissileCount;
			transform.FindChild ("Props/Prop3/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_nitrogen";
			transform.FindChild ("Props/Prop3/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitInvincible].NitrogenCount;
			transform.FindChild ("OldPrice").
				GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardOldPrice"), GameConfig.Products [ProductType.SuitInvincible].PrePrice);
			if (flag) {
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitSpecial].Price);
			} else {
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitInvincible].Price);
			}
			break;
		case PropType.Missile:
			transform.FindChild ("Title").GetComponent <UILabel>().text = Localization.Get ("PrivilegePacks");
			transform.FindChild ("Props/Prop1/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_trick";
			transform.FindChild ("Props/Prop1/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitMissile].MissileCount;
			transform.FindChild ("Props/Prop2/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_nitrogen";
			transform.FindChild ("Props/Prop2/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitMissile].NitrogenCount;
			transform.FindChild ("Props/Prop3/Sprite").
				GetComponent <UISprite> ().spriteName = "common_props_shield";
			transform.FindChild ("Props/Prop3/Count").
				GetComponent <UILabel> ().text = "x" + GameConfig.Products [ProductType.SuitMissile].InvincibleCount;
			// Unlike the other two cases, Missile with flag true also takes the title and the old
			// price from SuitSpecial; with flag false the localized title stays, except on MM or
			// CT channels, where the suit's Name replaces it.
			if (flag) {
				transform.FindChild ("Title").GetComponent <UILabel>().text = GameConfig.Products [ProductType.SuitSpecial].Name;
				transform.FindChild ("OldPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardOldPrice"), GameConfig.Products [ProductType.SuitSpecial].PrePrice);
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitSpecial].Price);
			} else {
				if(Config.channelId == ChannelID.MM || Config.channelId == ChannelID.CT)
				{
					transform.FindChild ("Title").GetComponent <UILabel>().text = GameConfig.Products [ProductType.SuitMissile].Name;
				}

				transform.FindChild ("OldPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardOldPrice"), GameConfig.Products [ProductType.SuitMissile].PrePrice);
				transform.FindChild ("NowPrice").
					GetComponent <UILabel> ().text = string.Format (Localization.Get ("AwardNowPrice"), GameConfig.Products [ProductType.SuitMissile].Price);
			}
			break;
		}

		// Init has just hidden all five girls, so only the one picked by GetGirlIndex is visible,
		// and each opening advances to the next.
		transform.FindChild ("Girls/Girl" + GetGirlIndex ()).gameObject.SetActive (true);
		transform.gameObject.SetActive (true);
	}

	/// <summary>
	/// Cycles the static Config.girlIndex and returns the new value: 5 wraps to 1, and any other
	/// value is incremented, e.g. 0 gives 1 and 3 gives 4. The counter is not reset here, so the
	/// sequence carries on across openings.
	/// </summary>
	private int GetGirlIndex ()
	{
		if (Config.girlIndex != 5) {
			Config.girlIndex++;
		} else {
			Config.girlIndex = 1;
		}
		return Config.girlIndex;
	}

	private void Init ()
	{
		transform.FindChild ("Girls/Girl1").gameObject.SetActive (false);
		transform.FindChild ("Girls/Girl2").gameObject.SetActive (false);
		transform.FindChild ("Girls/Girl3").gameObject.SetActive (false);
		transform.FindChild ("Girls/Girl4").gameObject.SetActive (false);
		transform.FindChild ("Girls/Girl5").gameObject.SetActive (false);
	}
}
