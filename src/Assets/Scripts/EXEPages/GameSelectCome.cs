/*
 * Entry-fee window for the selected championship type. OnEnable shows either the PK or the
 * whole-people panel, binds its labels and buttons, and writes either an already-entered text or
 * the fee on each button, plus random participant counts. A button stores the currency in
 * Config.comeType and calls begainGame. ElitePK charges 10 emeralds or 5000 gold unless a saved
 * registration flag is set. WholePeople charges 5 emeralds or 3000 gold while the remaining time
 * is at least 12 hours. A shortfall opens a purchase and stays on this window; otherwise
 * UpdateTime records the start and the scene select window opens.
 */
using System;
using UnityEngine;

public class GameSelectCome : MonoBehaviour
{
    GameObject panelPeople;
    GameObject panelPK;
    GameObject btnGoldCome;
    GameObject btnJewelCome;

    UILabel lbGoldPeopleCount, lbJewelPeopleCount;
    UILabel lbGoldCome, lbJewelCome;

    /// <summary>
    /// Fees, set in begainGame from the competition type.
    /// </summary>
    int emerald = 0;
    int gold = 0;
    /// <summary>
    /// Loaded from saved data in OnEnable for ElitePK and false otherwise; true means that
    /// currency's PK entry has already been paid.
    /// </summary>
    bool isPkGold = false;
    bool isPkJewel = false;

    void Awake()
    {
        panelPeople = transform.FindChild("WholePeople").gameObject;
        panelPK = transform.FindChild("ElitePK").gameObject;
    }

    void OnEnable()
    {
        isPkGold = false;
        isPkJewel = false;
        if (Config.competitionType == RaceCategory.ElitePK) {
            // Looked up again on each enable, because which panel's labels apply depends on the
            // current competitionType.
            lbGoldPeopleCount = panelPK.transform.FindChild("GoldCome/PeopleCount").GetComponent<UILabel>();
            lbJewelPeopleCount = panelPK.transform.FindChild("JewelCome/PeopleCount").GetComponent<UILabel>();
            lbGoldCome = panelPK.transform.FindChild("GoldCome/BtnGoldCome/Label").GetComponent<UILabel>();
            lbJewelCome = panelPK.transform.FindChild("JewelCome/BtnJewelCome/Label").GetComponent<UILabel>();

            panelPK.SetActive(true);
            panelPeople.SetActive(false);

            btnGoldCome = transform.FindChild("ElitePK/GoldCome/BtnGoldCome").gameObject;
            btnJewelCome = transform.FindChild("ElitePK/JewelCome/BtnJewelCome").gameObject;

            isPkGold = PlayerGameStatusSys.GetBool(GameDataKey.IsJoinPkGold.ToString(), false);
            isPkJewel = PlayerGameStatusSys.GetBool(GameDataKey.IsJoinPkJewel.ToString(), false);

            // The labels follow the saved flags, so a registered currency shows HasRegistered
            // instead of its price.
            if (isPkJewel) {
                lbJewelCome.text = Localization.Get("HasRegistered");
            }
            else {
                lbJewelCome.text = "×" + 10 + " " + Localization.Get("Enter");
            }

            if (isPkGold) {
                lbGoldCome.text = Localization.Get("HasRegistered");
            }
            else {
                lbGoldCome.text = "×" + 5000 + " " + Localization.Get("Enter");
            }
        }
        else {
            lbGoldPeopleCount = panelPeople.transform.FindChild("GoldCome/PeopleCount").GetComponent<UILabel>();
            lbJewelPeopleCount = panelPeople.transform.FindChild("JewelCome/PeopleCount").GetComponent<UILabel>();
            lbGoldCome = panelPeople.transform.FindChild("GoldCome/BtnGoldCome/Label").GetComponent<UILabel>();
            lbJewelCome = panelPeople.transform.FindChild("JewelCome/BtnJewelCome/Label").GetComponent<UILabel>();

            panelPeople.SetActive(true);
            panelPK.SetActive(false);

            btnGoldCome = transform.FindChild("WholePeople/GoldCome/BtnGoldCome").gameObject;
            btnJewelCome = transform.FindChild("WholePeople/JewelCome/BtnJewelCome").gameObject;

            // These labels use the same 12-hour test as begainGame, so the fee is charged only
            // when the price was shown.
            if (NetService.GameResidueJewelTime.TotalHours < 12d) {
                lbJewelCome.text = Localization.Get("HasJoined");
            }
            else {
                lbJewelCome.text = "×" + 5 + " " + Localization.Get("Enter");
            }

            if (NetService.GameResidueGoldTime.TotalHours < 12d) {
                lbGoldCome.text = Localization.Get("HasJoined");
            }
            else {
                lbGoldCome.text = "×" + 3000 + " " + Localization.Get("Enter");
            }
        }

        // Assigning onClick replaces the previous handler, so each enable rebinds to whichever
        // panel's buttons are active.
        UIEventListener.Get(btnGoldCome).onClick = GoldCome;
        UIEventListener.Get(btnJewelCome).onClick = JewelCome;

        // The integer form of Random.Range excludes its upper bound, giving 11000 to 12499. These
        // counts are random, not read from any ranking.
        int count = UnityEngine.Random.Range(11000, 12500);
        lbJewelPeopleCount.text = count.ToString();

        count = UnityEngine.Random.Range(13000, 14500);
        lbGoldPeopleCount.text = count.ToString();
    }

    void Update()
    {

    }

    void GoldCome(GameObject btn)
    {
        Config.comeType = GameComeType.Gold;
        begainGame();
    }

    void JewelCome(GameObject btn)
    {
        Config.comeType = GameComeType.Emerald;
        begainGame();
    }

    private void begainGame()
    {
        if (Config.competitionType == RaceCategory.ElitePK) {
            emerald = 10;
            gold = 5000;

            // A PK already paid for this currency skips the charge and goes straight to scene
            // select.
            if (!isPkJewel) {
                if (Config.comeType == GameComeType.Emerald) {
                    // For example, 12 emeralds drop to 2. With 8, a purchase for 10 is started and
                    // the method returns.
                    if (emerald <= GameConfig.Products.EmeraldCount) {
                        GameConfig.Products.EmeraldCount -= emerald;
                        TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.ElitePK.ToString() + "_" + VirtualCurrencyType.ByEmeraldIn.ToString(), 1, emerald, PropType.Emerald);
                    }
                    else {
                        ProductAttribute product = GameConfig.Products.GetProduct(0, emerald);
                        if (product != null) {
                            product.Pay(null, null, null);
                        }
                        else {
                            UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                        }
                        // Returning here leaves the player on this window with no flag set and no
                        // time recorded.
                        return;
                    }
                    // Set only after a successful charge, so the next OnEnable shows
                    // HasRegistered.
                    PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkJewel.ToString(), true);
                }
            }

            if (!isPkGold) {
                if (Config.comeType == GameComeType.Gold) {
                    if (gold <= GameConfig.Products.GoldCount) {
                        GameConfig.Products.GoldCount -= gold;
                        TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.ElitePK.ToString() + "_" + VirtualCurrencyType.ByGoldIn.ToString(), 1, gold);
                    }
                    else {
                        ProductAttribute product = GameConfig.Products.GetProduct(gold, 0);
                        if (product != null) {
                            product.Pay(null, null, null);
                        }
                        else {
                            UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                        }
                        return;
                    }
                    PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkGold.ToString(), true);
                }
            }
        }

        if (Config.competitionType == RaceCategory.WholePeople) {
            emerald = 5;
            gold = 3000;

            // Under 12 hours no fee is charged and the flow continues to scene select.
            if (NetService.GameResidueJewelTime.TotalHours >= 12d) {
                if (Config.comeType == GameComeType.Emerald) {
                    if (emerald <= GameConfig.Products.EmeraldCount) {
                        GameConfig.Products.EmeraldCount -= emerald;
                        TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.WholePeople.ToString() + "_" + VirtualCurrencyType.ByEmeraldIn.ToString(), 1, emerald, PropType.Emerald);
                    }
                    else {
                        ProductAttribute product = GameConfig.Products.GetProduct(0, emerald);
                        if (product != null) {
                            product.Pay(null, null, null);
                        }
                        else {
                            UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                        }
                        return;
                    }
                }
            }

            if (NetService.GameResidueGoldTime.TotalHours >= 12d) {
                if (Config.comeType == GameComeType.Gold) {
                    if (gold <= GameConfig.Products.GoldCount) {
                        GameConfig.Products.GoldCount -= gold;

                        TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.WholePeople.ToString() + "_" + VirtualCurrencyType.ByGoldIn.ToString(), 1, gold);
                    }
                    else {
                        ProductAttribute product = GameConfig.Products.GetProduct(gold, 0);
                        if (product != null) {
                            product.Pay(null, null, null);
                        }
                        else {
                            UISwitcher.SwitchPage(UIPageName.Page18StorePage);
                        }
                        return;
                    }
                }
            }
        }

        // Runs only after any charge has succeeded, so the start time and ranking are created only
        // for paid or free entries.
        UpdateTime();
        GameChampionship.showWindows("Win6ScenesSelect", true);
    }

    /// <summary>
    /// For WholePeople with at least 12 hours remaining, saves the current time truncated to the
    /// hour (14:37 becomes 14:00) as the start time and creates a 20-entry ranking for the chosen
    /// currency. For ElitePK, saves the exact current time.
    /// </summary>
    void UpdateTime()
    {
        TimeSpan span = TimeSpan.Zero;

        if (Config.competitionType == RaceCategory.WholePeople) {
            if (Config.comeType == GameComeType.Gold) {
                span = NetService.GameResidueGoldTime;
                // The remaining time is read again here; begainGame's checks have not changed it,
                // so this matches the earlier fee decision.
                if (span.TotalHours >= 12d) {
                    PlayerGameStatusSys.Set(GameDataKey.CompetitionGoldStartTime.ToString(), NetService.TimeNow.Date.AddHours(NetService.TimeNow.Hour));
                    RankingControl.CreatePeopleRaceRanking(20, Config.comeType);
                }
            }
            else if (Config.comeType == GameComeType.Emerald) {
                span = NetService.GameResidueJewelTime;
                if (span.TotalHours >= 12d) {
                    PlayerGameStatusSys.Set(GameDataKey.CompetitionJewelStartTime.ToString(), NetService.TimeNow.Date.AddHours(NetService.TimeNow.Hour));
                    RankingControl.CreatePeopleRaceRanking(20, Config.comeType);
                }
            }
        }

        if (Config.competitionType == RaceCategory.ElitePK) {
            Config.CompetitionPKStartTime = NetService.TimeNow;
        }
    }
}
