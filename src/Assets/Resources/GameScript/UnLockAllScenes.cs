/*
 * Confirmation dialog for unlocking the scene at the static scenesIndex, which the scene picker
 * sets before opening it. Scenes unlock in order: while the previous scene is locked, the text
 * names that scene and Yes only returns to scene selection. Otherwise Yes spends gold or starts a
 * payment whose Callback repeats the gold check. Update polls the target scene every frame and
 * opens the start window once it is unlocked. No and the back key return to Win6ScenesSelect.
 */
using UnityEngine;

public class UnLockAllScenes : UIPageBase
{
    private GameObject btnYes;
    private GameObject btnNo;
    /// <summary>
    /// Shared with the scene picker; 0 is the first scene, which has no predecessor to check.
    /// </summary>
    public static int scenesIndex = 0;
    UILabel lbDesc;
    void Awake()
    {
        btnYes = transform.FindChild("BtnYes").gameObject;
        btnNo = transform.FindChild("BtnNo").gameObject;
        UIEventListener.Get(btnYes).onClick = UnLockScenes;
        UIEventListener.Get(btnNo).onClick = Decline;
        lbDesc = transform.FindChild("JudgmentDesc").gameObject.GetComponent<UILabel>();
    }
    void OnEnable()
    {
        hookBackKey();
        // For example, scenesIndex 2 with scene 1 locked names scene 1; the index 0 test also
        // keeps scenesIndex - 1 from reaching -1.
        if (scenesIndex != 0 && GameConfig.Scenes[scenesIndex - 1].Unlocked == false)
        {
            lbDesc.text = string.Format(Localization.Get("UnlockPreviousScenes"), GameConfig.Scenes[scenesIndex - 1 ].Name);
        }
        else
        {
            lbDesc.text = Localization.Get("UnlockCurrentScenes");         
        }
    }
    void OnDisable()
    {
        unhookBackKey();
    }
    /// <summary>
    /// 重写返回
    /// </summary>
    /// <returns></returns>
    protected override bool OnBack()
    { //给你机会是否要取消购买
        GameChampionship.showWindows("Win6ScenesSelect", true);
        return true;
    }
    void Update()
    {
        // This is the only path from the dialog to the game: an unlock made by UnLockScenes or
        // Callback is picked up here on the next frame.
        if (GameConfig.Scenes[scenesIndex].Unlocked == true)
        {
            if (Config.competitionType == RaceCategory.WholePeople) 
            {
                GameChampionship.showWindows("Win8BeginGame", false);            

            }
            else
            {
                GameChampionship.showWindows("RandomPlayer", false);            

            }
        }
    }
    private void UnLockScenes(GameObject btn)
    {
        if (scenesIndex != 0 && GameConfig.Scenes[scenesIndex - 1].Unlocked == false)
        {
            GameChampionship.showWindows("Win6ScenesSelect", true);
        }
        else if (GameConfig.Scenes[scenesIndex].Price <= GameConfig.Products.GoldCount)
        {            
            // Example: a price of 1000 with 1500 gold leaves 500 gold, unlocks the scene and
            // flushes before the analytics event is logged.
            GameConfig.Products.GoldCount -= GameConfig.Scenes[scenesIndex].Price;
            GameConfig.Scenes[scenesIndex].Unlocked = true;
            PlayerGameStatusSys.Flush();
            switch (Config.competitionType)
            {
                case RaceCategory.ElitePK:
                    TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Scenes[scenesIndex].DataKey + "_" + VirtualCurrencyType.ScenesUnlockedPur.ToString() + "_" + VirtualCurrencyType.ElitePK, 1, GameConfig.Scenes[scenesIndex].Price);
                    break;
                case RaceCategory.WholePeople:
                    TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Scenes[scenesIndex].DataKey + "_" + VirtualCurrencyType.ScenesUnlockedPur.ToString() + "_" + VirtualCurrencyType.WholePeople, 1, GameConfig.Scenes[scenesIndex].Price);
                    break;
            }
        }
        else
        {

			// When gold is short, pays for a product matching the price with Callback as the
			// completion handler, or opens the store page when none matches.
			ProductAttribute p=GameConfig.Products.GetProduct(GameConfig.Scenes[scenesIndex].Price,0);
			if(p!=null)
			{

				p.Pay(Callback,null,null);
			}
			else{
			UISwitcher.SwitchPage(UIPageName.Page18StorePage);
			}
        }
    }
    private void Decline(GameObject btn)
    {
        GameChampionship.showWindows("Win6ScenesSelect", true);
    }
	/// <summary>
	/// Repeats the order and gold checks after a payment; if gold is still short nothing happens
	/// and the dialog stays open.
	/// </summary>
	private void Callback(object sender)
	{		
		if (scenesIndex != 0 && GameConfig.Scenes[scenesIndex - 1].Unlocked == false)
		{
			GameChampionship.showWindows("Win6ScenesSelect", true);
		}
		else if (GameConfig.Scenes[scenesIndex].Price <= GameConfig.Products.GoldCount)
		{
			GameConfig.Products.GoldCount -= GameConfig.Scenes[scenesIndex].Price;
			GameConfig.Scenes[scenesIndex].Unlocked = true;
			PlayerGameStatusSys.Flush();
			switch (Config.competitionType)
			{
			case RaceCategory.ElitePK:
				TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Scenes[scenesIndex].DataKey + "_" + VirtualCurrencyType.ScenesUnlockedPur.ToString() + "_" + VirtualCurrencyType.ElitePK, 1, GameConfig.Scenes[scenesIndex].Price);
				break;
			case RaceCategory.WholePeople:
				TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Scenes[scenesIndex].DataKey + "_" + VirtualCurrencyType.ScenesUnlockedPur.ToString() + "_" + VirtualCurrencyType.WholePeople, 1, GameConfig.Scenes[scenesIndex].Price);
				break;
			}
		}
	}
}
