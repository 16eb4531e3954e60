/*
 * Drives the reward wheel: one free spin per calendar day, then spins that cost gold or, when gold
 * is short, a product purchase or the store page. Lottery settles payment, draws a weighted prize
 * with RandomNum, aims the turntable tween at that prize's angle in position, grants the reward at
 * once and saves it, and Hint shows the prize text three seconds later. The free state comes from
 * a date saved under IsTodayFirstLottery, read in OnEnable and written on the free spin.
 */
using UnityEngine;
using System;
using System.Collections;

public class LotteryPage : MonoBehaviour
{
    GameObject BtnLottery;
    GameObject Turntable;
    GameObject LotteryNum;
    GameObject LotteryGold;
    int lotteryNum = 2000;
    DateTime curreTime;
    UILabel lbBtnLottery;
    bool isFree;

    // 0-invincible 1-emerald 2-bullet 3-gold 4-moto 5-nitro 6-moto 7-Gold
    int[] position = new int[] { 25, 70, 115, 160, 205, 250, 295, 340 };

    /// <summary>
    /// 最终选中的值
    /// </summary>
    int rand;
    void Awake()
    {
        // Looks three levels up the hierarchy for the Tab4/Prompt object, which the free spin
        // hides.
        LotteryNum = transform.parent.parent.parent.FindChild("Tab4/Prompt").gameObject;
        Turntable = transform.FindChild("Turntable").gameObject;
        BtnLottery = transform.FindChild("BtnLottery").gameObject;
        UIEventListener.Get(BtnLottery).onClick = Lottery;
        lbBtnLottery = BtnLottery.transform.FindChild("Label").GetComponent<UILabel>();
        LotteryGold = BtnLottery.transform.FindChild("gold").gameObject;
       
    }
    void Update()
    {

    }
    void OnEnable()
    {
        curreTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.IsTodayFirstLottery.ToString(), DateTime.MinValue);
        // Only the date part is compared, so a spin saved at any time today counts; the
        // DateTime.MinValue default gives a player who has never spun the free spin.
        if (curreTime.Date != DateTime.Now.Date)
        {
            isFree = true;
            LotteryGold.SetActive(false);
            lbBtnLottery.text = Localization.Get("BtnLotteryFree");
        }
        else
        {
            LotteryGold.SetActive(true);
            lbBtnLottery.text = Localization.Get("BtnLottery");
        }
    }
    /// <summary>
    /// Payment is settled first, and the unaffordable branch returns before any spin or reward
    /// happens.
    /// </summary>
    void Lottery(GameObject btn)
    {
        if (isFree)
        {
            LotteryNum.SetActive(false);
            // Saves today's date so OnEnable shows the paid label until the date changes.
            PlayerGameStatusSys.Set(GameDataKey.IsTodayFirstLottery.ToString(), DateTime.Now.Date);
            isFree = false;
            LotteryGold.SetActive(true);
            lbBtnLottery.text = Localization.Get("BtnLottery");
            Config.RewardDataConfig.updateRewardCount = true;
        }
        else if (lotteryNum <= GameConfig.Products.GoldCount)
        {
            GameConfig.Products.GoldCount -= lotteryNum;
            TalkingDataControl.TDVirtualCurrencyPurchase("Lottery", 1, lotteryNum);
        }
        else
        {
            // Looks up a product matching the 2000-gold price; the pay call passes no callback,
            // and this tap returns without spinning.
            ProductAttribute product = GameConfig.Products.GetProduct(lotteryNum, 0);
            if (product != null)
            {
                product.Pay(null, null, null);
            }
            else
            {
                UISwitcher.SwitchPage(UIPageName.Page18StorePage);
            }
            return;
        }
        rand = RandomNum();
        // Ten full turns (3600 degrees) plus the prize's segment angle, e.g. rand 7 gives 3600 +
        // 340 = 3940.
        int Angle = 3600 + position[rand];
        // Rewinding before enabling makes every spin start from the tween's beginning rotation
        // instead of where the last spin stopped.
        Turntable.GetComponent<TweenRotation>().ResetToBeginning();
        Turntable.GetComponent<TweenRotation>().enabled = true;
        Turntable.GetComponent<TweenRotation>().to = new Vector3(0, 0, Angle);
        // The reward is granted now, while the wheel is still turning; cases 4 and 6 unlock
        // motorbike 2 or 4 and make it the current one.
        switch (rand)
        {
            case 0:
                int InvincibleCount = PlayerGameStatusSys.GetInt(GameDataKey.Invincible.ToString()) + 15;
                PlayerGameStatusSys.SetInt(GameDataKey.Invincible.ToString(), InvincibleCount);
                break;
            case 1:
                GameConfig.Products.EmeraldCount += 5;
                break;
            case 2:
                int bulletCount = PlayerGameStatusSys.GetInt(GameDataKey.Missile.ToString()) + 20;
                PlayerGameStatusSys.SetInt(GameDataKey.Missile.ToString(), bulletCount);
                break;
            case 3:
                GameConfig.Products.GoldCount += 5000;
                break;
            case 4:
                GameConfig.Motos[2].Unlocked = true;
                GameConfig.Motos.CurrentIndex = 2;
                break;
            case 5:
                int nitrogenCount = PlayerGameStatusSys.GetInt(GameDataKey.Nitrogen.ToString()) + 10;
                PlayerGameStatusSys.SetInt(GameDataKey.Nitrogen.ToString(), nitrogenCount);
                break;
            case 6:
                GameConfig.Motos[4].Unlocked = true;
                GameConfig.Motos.CurrentIndex = 4;
                break;
            case 7:
                GameConfig.Products.GoldCount += 500;
                break;

            default:
                break;
        }
        // Writes the PlayerGameStatusSys changes made above, including the free-spin date.
        PlayerGameStatusSys.Flush();
        StartCoroutine(Hint(rand));
    }
    /// <summary>
    /// 获奖提示
    /// </summary>
    IEnumerator Hint(int rand)
    {
        yield return new WaitForSeconds(3.0F);
        // The prize index picks the text key, e.g. rand 3 uses LotteryHint3.
        Page3ShowPage.ShowTip(Localization.Get("LotteryHint" + rand ));
    }
    /// <summary>
    /// 随机数
    /// </summary>
    int RandomNum()
    {
        // Range(0, 100) on ints returns 0 to 99, so each band's width is its chance in percent: 2
        // and 7 get 30% each, 0 gets 20%, 5 gets 12%, 1 and 3 get 3% each, 4 and 6 get 1% each.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < 30)
        {
            return 2;
        }
        else if (rand < 60)
        {
            return 7;
        }
        else if (rand < 80)
        {
            return 0;
        }
        else if (rand < 92)
        {
            return 5;
        }
        else if (rand < 95)
        {
            return 1;
        }
        else if (rand < 98)
        {
            return 3;
        }
        else if (rand < 99)
        {
            return 4;
        }
        else
        {
            return 6;
        }
    }

}
