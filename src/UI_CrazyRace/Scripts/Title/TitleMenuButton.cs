/*
 * Drives the shared title bar. Awake wires the back, setting, diamond and gold buttons, and the
 * cup, emerald and gold labels are kept in step with GameConfig. Update compares the counts with
 * cached copies and refreshes only when one changed. RefreshMessage is static so other code can
 * force a refresh, but Awake must have found the labels first.
 */
using UnityEngine;

public class TitleMenuButton : MonoBehaviour 
{
	public GameObject setting;

	private GameObject star1;

	private GameObject star2;

	private GameObject star3;

	private GameObject star4;

	/// <summary>
	/// The labels and cached counts are static, so the values set by one instance's Awake serve
	/// every caller.
	/// </summary>
	private static UILabel lblCup = null;

	private static UILabel lblDiamond;

	private static UILabel lblGold;

	/// <summary>
	/// These hold the last values written to the labels and start at 0, so a count still at 0
	/// causes no refresh.
	/// </summary>
	private static int oldGold;

	private static int oldEmerald;

	private static int oldCup;

	void Awake()
	{
		GameObject button = transform.FindChild("TitleButton/BackButton").gameObject;
		UIEventListener.Get(button).onClick = onClickReturnBack;

		button = transform.FindChild("TitleButton/SettingButton").gameObject;
		UIEventListener.Get(button).onClick = onClickSettingButton;

        button = transform.FindChild("TitleButton/DiamondButton").gameObject;
		UIEventListener.Get(button).onClick = onClickDiamondButton;

		button = transform.FindChild("TitleButton/GoldButton").gameObject;
		UIEventListener.Get(button).onClick = onClickGoldButton;

        lblCup = transform.FindChild("TitleButton/CupButton/Label").gameObject.GetComponent<UILabel>();

		lblDiamond = transform.FindChild("TitleButton/DiamondButton/Label").gameObject.GetComponent<UILabel>();

		lblGold = transform.FindChild("TitleButton/GoldButton/Label").gameObject.GetComponent<UILabel>();

		star1 = transform.FindChild("TitleButton/CupButton/Cup/Star").gameObject;

		star2 = transform.FindChild("TitleButton/DiamondButton/Diamond/Star1").gameObject;

		star3 = transform.FindChild("TitleButton/DiamondButton/Diamond/Star2").gameObject;

		star4 = transform.FindChild("TitleButton/GoldButton/Diamond/Star").gameObject;

		// The setting page can be assigned in the inspector; otherwise the "SettingPage" child is
		// used.
		if (setting == null)
		{
			setting = transform.FindChild("SettingPage").gameObject;
		}

	}

	void Update()
	{
		if (oldGold != GameConfig.Products.GoldCount || oldEmerald != GameConfig.Products.EmeraldCount || oldCup != GameConfig.Scenes.GoldCupCount)
		{
			RefreshMessage();
		}
	}

	public static void RefreshMessage()
	{
		// Shows cups earned over modes times scenes: 5 cups with 3 modes and 4 scenes reads
		// "5/12".
		lblCup.text = GameConfig.Scenes.GoldCupCount + "/" + (GameConfig.Modes.Count * GameConfig.Scenes.Count);

		lblDiamond.text = GameConfig.Products.EmeraldCount.ToString();

		lblGold.text = GameConfig.Products.GoldCount.ToString();

		// Caching after the write stops Update from refreshing again until a count changes.
		oldGold = GameConfig.Products.GoldCount;

		oldEmerald = GameConfig.Products.EmeraldCount;

		oldCup = GameConfig.Scenes.GoldCupCount;
	}

    #region Event handlers

    void onClickReturnBack(GameObject button)
    {
        // Goes through the same back logic as the Escape key, including pages hooked in
        // UIPageBase.
        UISwitcher.Back();
    }


    void onClickSettingButton(GameObject button)
    {
        // The flag is set before the setting page is shown.
        Config.isSetting = true;
        setting.SetActive(true);
    }
    
	/// <summary>
	/// The diamond and gold buttons both open the store page, recording the current page as its
	/// origin.
	/// </summary>
	void onClickDiamondButton(GameObject button)
    {
        UISwitcher.SwitchPage(UIPageName.Page18StorePage);
    }
    
	void onClickGoldButton(GameObject button)
    {
		UISwitcher.SwitchPage(UIPageName.Page18StorePage);
    }
    #endregion
}
