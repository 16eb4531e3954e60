/*
 * Confirmation dialog for unlocking a motorcycle. Yes runs BuyMoto, which spends gold, starts a
 * payment for a product matching the price, or opens another page. Callback repeats the gold check
 * once a payment reports back. Update polls every frame and opens Win5GameCome as soon as more
 * than one motorcycle is unlocked, so that poll, not the purchase code, leaves the dialog. No and
 * the back key return to Win3CompetitionSelect.
 */
using UnityEngine;

public class MotoJudgment : UIPageBase
{
    private GameObject btnYes;
    private GameObject btnNo;
    void Start()
    {
		btnYes = transform.FindChild("BtnYes").gameObject;
        btnNo = transform.FindChild("BtnNo").gameObject;
		UIEventListener.Get ( btnYes ).onClick = BuyMoto;
        UIEventListener.Get(btnNo).onClick = Decline;
    }
    void Update()
    {
        // Polled each frame so an unlock made by BuyMoto or Callback moves on without either of
        // them switching windows.
        if (GameConfig.Motos.UnLockCount > 1)
        {
            GameChampionship.showWindows("Win5GameCome", true);
        }
    }
    void OnEnable()
    {
        hookBackKey();
    }
    void OnDisable()
    {
        unhookBackKey();
    }
    protected override bool OnBack()
    {
        GameChampionship.showWindows("Win3CompetitionSelect", true);
        return true;
    }
    /// <summary>  
    /// 购买摩托车 
    /// </summary> 
    private void BuyMoto(GameObject btn)
    {
        if (GameConfig.Motos.UnLockCount > 1)
        {
            GameChampionship.showWindows("Win5GameCome", true);
        }
        else 
        {
            // The target is motorcycle 1, or motorcycle 0 when 1 is already unlocked; only the i =
            // 0 assignment is conditional, and everything below runs for either index.
            int i = 1;
            if (GameConfig.Motos[i].Unlocked)
                i = 0;
                if (GameConfig.Motos[i].BuyType.Equals("Gold"))
                {
                    // Example: a price of 500 with 800 gold leaves 300 gold, unlocks the
                    // motorcycle and selects it before the state is flushed.
                    if (GameConfig.Motos[i].Price <= GameConfig.Products.GoldCount)
                    { //购买成功，解锁
                        GameConfig.Products.GoldCount -= GameConfig.Motos[i].Price;
                        GameConfig.Motos[i].Unlocked = true;                    
                        GameConfig.Motos.CurrentIndex = i;
                        PlayerGameStatusSys.Flush();
						// The analytics key joins DataKey, the purchase type and the race
						// category; other categories record nothing.
						switch(Config.competitionType)
						{
						case RaceCategory.ElitePK:
							TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[i].DataKey+"_"+VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.ElitePK,1,GameConfig.Motos[i].Price);                        
							break;
						case RaceCategory.WholePeople:
							TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[i].DataKey+"_"+VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.WholePeople,1,GameConfig.Motos[i].Price);                        
							break;
						}
                    }
                    else
                    {
						// When gold is short, a product matching the price is paid for with
						// Callback as the completion handler; when none matches, the store page
						// opens instead.
						ProductAttribute p=GameConfig.Products.GetProduct(GameConfig.Motos[i].Price,0);
						if(p!=null)
						{
							p.Pay(Callback,null,null);
						}
						else
						{
							UISwitcher.SwitchPage(UIPageName.Page18StorePage);
						}
                    }
                }
                else
                {
                    UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
                }
                // Selects the target as current whenever it is unlocked by now, even when no
                // purchase happened here.
                if (GameConfig.Motos[i].Unlocked)
                    GameConfig.Motos.CurrentIndex = i;            
        }
    }
    private void Decline(GameObject btn)
    {
        GameChampionship.showWindows("Win3CompetitionSelect", true);
    }
	/// <summary>
	/// Repeats BuyMoto's target choice and gold check after a payment; if gold is still short it
	/// does nothing, so no second payment is started.
	/// </summary>
	private void Callback(object sender)
	{		
		if (GameConfig.Motos.UnLockCount > 1)
		{
			GameChampionship.showWindows("Win5GameCome", true);
		}
		else 
		{
			int i = 1;
			if (GameConfig.Motos[i].Unlocked)
				i = 0;
			if (GameConfig.Motos[i].BuyType.Equals("Gold"))
			{
				if (GameConfig.Motos[i].Price <= GameConfig.Products.GoldCount)
				{ //购买成功，解锁
					GameConfig.Products.GoldCount -= GameConfig.Motos[i].Price;
					GameConfig.Motos[i].Unlocked = true;                    
					GameConfig.Motos.CurrentIndex = i;
					PlayerGameStatusSys.Flush();
					switch(Config.competitionType)
					{
					case RaceCategory.ElitePK:
						TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[i].DataKey+"_"+VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.ElitePK,1,GameConfig.Motos[i].Price);                        
						break;
					case RaceCategory.WholePeople:
						TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Motos[i].DataKey+"_"+VirtualCurrencyType.MotoUnlockedPur.ToString()+"_"+VirtualCurrencyType.WholePeople,1,GameConfig.Motos[i].Price);                        
						break;
					}
				}				
			}
			else
			{
				UISwitcher.SwitchPage(UIPageName.Page10BuyMoto);
			}
			if (GameConfig.Motos[i].Unlocked)
				GameConfig.Motos.CurrentIndex = i;            
		}
	}
}
