/*
 * Runs the end-of-race overlay for championship modes. Each time it is enabled it resets to a
 * save-me prompt, which shows a draining ring, the current emerald price and a hint built from the
 * player's ranking or PK result. From the prompt the player can pay through BtnSaveMe to continue
 * the race, or go on through BtnSkip, which stops the game and opens the result panels. Update
 * only animates the ring and star and never calls BtnSkip. BtnSkip and UpdateHead rely on
 * isPKSuccess, which only OnEnable sets. The back key skips while the prompt is up and closes once
 * the results are shown.
 */
using UnityEngine;

public class ChampionshipGameOver : UIPageBase
{
    GameObject btnSkip;
    GameObject btnSaveMe;
    GameObject star;
    GameObject btnClose;
    /// <summary>
    /// Set in OnEnable from the PK opponent's state; BtnSkip and UpdateHead read it later, so they
    /// rely on OnEnable having run first.
    /// </summary>
    bool isPKSuccess;
    GameObject savePage;
    GameObject gameDateWait;
    GameObject gameSuccess;
    GameObject gameFailed;
    GameObject gameOver;

    /// <summary>
    /// Assigned in UpdateHead from either the success or the failed panel, whichever matches
    /// isPKSuccess.
    /// </summary>
    GameObject Head;
    GameObject Self;
    GameObject Other;

    /// <summary>
    /// Sprite on the save-me button; its fillAmount is the countdown ring, reset to 1 in OnEnable
    /// and drained in Update.
    /// </summary>
    UISprite blue;
    UISprite selfHead, otherHead;
    UILabel lbSaveMeHint;
    UILabel lbDiamonds;

    void Awake()
    {
        // FindChild returns null for a missing path, so renaming any of these children makes Awake
        // throw on .gameObject.
        savePage = transform.FindChild("CompSaveMe").gameObject;
        gameDateWait = transform.FindChild("GameOver/CompWait").gameObject;
        gameSuccess = transform.FindChild("GameOver/CompSuccess").gameObject;
        gameFailed = transform.FindChild("GameOver/CompFailed").gameObject;
        gameOver = transform.FindChild("GameOver").gameObject;

        btnSkip = transform.FindChild("CompSaveMe/btnSkip").gameObject;
        btnSaveMe = transform.FindChild("CompSaveMe/hintInfo/btnSaveMe").gameObject;
        btnClose = transform.FindChild("GameOver/PanelLong/btnClose").gameObject;

        UIEventListener.Get(btnSkip).onClick = BtnSkip;
        UIEventListener.Get(btnSaveMe).onClick = BtnSaveMe;
        UIEventListener.Get(btnClose).onClick = BtnCloseWin;

        lbSaveMeHint = transform.FindChild("CompSaveMe/hintInfo/lbInfoShow/Label").GetComponent<UILabel>();
        lbDiamonds = transform.FindChild("CompSaveMe/hintInfo/btnSaveMe/lbzh").GetComponent<UILabel>();

        blue = btnSaveMe.GetComponent<UISprite>();
        star = btnSaveMe.transform.FindChild("star").gameObject;

        // Any language other than Chinese swaps the skip-button background and prompt title for
        // their _EN variants; this runs only once, in Awake.
        if (Localization.language != "Chinese") {
            btnSkip.transform.FindChild("Background").gameObject.SetActive(false);
            btnSkip.transform.FindChild("Background_EN").gameObject.SetActive(true);

            transform.FindChild("CompSaveMe/hintInfo/Title").gameObject.SetActive(false);
            transform.FindChild("CompSaveMe/hintInfo/Title_EN").gameObject.SetActive(true);
        }
    }

    void Update()
    {
        // Draining fillAmount by deltaTime/3 empties a full ring in 3 seconds, and the star turns
        // 360/3 = 120 degrees per second, making one full orbit of the button as the ring empties.
        if (blue.fillAmount > 0f) {
            blue.fillAmount -= Time.deltaTime / 3f;
            star.transform.RotateAround(btnSaveMe.transform.position, Vector3.back, Time.deltaTime * 360 / 3f);
        }
        else {
            star.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Hides every result panel and shows the prompt, so each enable starts at the save-me
        // step, whatever state the page was left in.
        gameOver.SetActive(false);
        gameDateWait.SetActive(false);
        gameSuccess.SetActive(false);
        gameFailed.SetActive(false);
        savePage.SetActive(true);

        // Update moved the star around the button last time, so its position and rotation are put
        // back before it is shown again.
        star.transform.localPosition = new Vector3(4f, 80f, 0f);
        star.transform.localRotation = new Quaternion(0f, 0f, 0f, 1f);
        star.SetActive(true);

        blue.fillAmount = 1f;

        // Shows the same Config.currentEmerald value that BtnSaveMe charges.
        lbDiamonds.text = "×" + Config.currentEmerald;

        // Points behind the player ranked just above; it stays 0 when no such player exists, which
        // selects the success text. Example: pre.Score 1500 and Myself.Score 1200 give sub 300,
        // formatted into FailedInWholePeople.
        int sub = 0;
        if (Config.competitionType == RaceCategory.WholePeople) {
            // Runs before the lookup so the comparison below uses the refreshed ranking for the
            // current entry type.
            RankingControl.UpdatePeopleRaceRanking(Config.comeType);
            PlayerInfo pre;
            bool isHave = RankingControl.GetPeopleBeforeScore((int)RankingControl.Myself.Score, out pre);
            if (isHave) {
                sub = (int)(pre.Score - RankingControl.Myself.Score);
            }

            if (sub > 0) {
                lbSaveMeHint.text = string.Format(Localization.Get("FailedInWholePeople"), sub);
            }
            else {
                lbSaveMeHint.text = Localization.Get("SuccessInWholePeople");
            }
        }

        if (Config.competitionType == RaceCategory.ElitePK) {
            // Treats the PK as won when the opponent's isPlaying flag is false.
            isPKSuccess = !RankingControl.PKPlayer.isPlaying;
            if (isPKSuccess) {
                lbSaveMeHint.text = Localization.Get("SuccessInElitePK");
            }
            else {
                lbSaveMeHint.text = Localization.Get("FailedInElitePK");
            }
        }

        // Hooked while enabled and released in OnDisable, so OnBack only fires while this page is
        // active.
        hookBackKey();
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    protected override bool OnBack()
    {
        // Back closes the page once results are visible; otherwise it acts like the skip button.
        // It always returns true.
        if (gameOver.activeSelf) {
            BtnCloseWin(null);
        }
        else {
            BtnSkip(null);
        }

        return true;
    }

    void BtnSkip(GameObject btn)
    {
        gameOver.SetActive(true);
        // WholePeople shows only the wait panel. ElitePK shows success or failed plus the head
        // icons. Any other type leaves the bare GameOver container.
        if (Config.competitionType == RaceCategory.WholePeople) {
            gameDateWait.SetActive(true);
        }

        if (Config.competitionType == RaceCategory.ElitePK) {
            if (isPKSuccess) {
                gameSuccess.SetActive(true);
            }
            else {
                gameFailed.SetActive(true);
            }

            UpdateHead();
        }

        savePage.SetActive(false);
        GameControl.StopGame();
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }

    void BtnSaveMe(GameObject btn)
    {
        // The balance is read from saved player data rather than from Config, so this check uses
        // the persisted count.
        int currEmerald = PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString());
        if (currEmerald >= Config.currentEmerald) {
            currEmerald -= Config.currentEmerald;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), currEmerald);

            // Keeps the price actually paid for the analytics call below, before the next price is
            // raised.
            int s = Config.currentEmerald;
            // The next save costs 3 more, capped at 10. For example, 4 becomes 7 and 7 becomes 10,
            // while 8 also becomes 10 because 8+3=11 exceeds the cap.
            if (Config.currentEmerald + 3 <= 10) {
                Config.currentEmerald += 3;
            }
            else {
                Config.currentEmerald = 10;
            }

            // The lifetime save count is stored alongside the deducted balance, and Flush writes
            // both.
            int count = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString(), 0);
            count += 1;
            PlayerGameStatusSys.SetInt(GameDataKey.SaveMeCount.ToString(), count);
            PlayerGameStatusSys.Flush();

            GameControl.PlayBySaveMe();
            Config.currentSavemeCount++;
            savePage.SetActive(false);
            // Hides the whole page after resuming; the next OnEnable rebuilds the prompt from
            // scratch.
            transform.gameObject.SetActive(false);

            TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.SaveMePur.ToString(), Config.currentSavemeCount, s, PropType.Emerald);
        }
        else {
            // When emeralds are short, nothing is deducted and the prompt stays up. The SouGou
            // channel looks up a product for a fixed 20 emeralds, other channels for the current
            // price, and the store page opens when no product matches.
            ProductAttribute product = null;
            if (Config.channelId == ChannelID.SouGou) {
                product = GameConfig.Products.GetProduct(0, 20);
            }
            else {
                product = GameConfig.Products.GetProduct(0, Config.currentEmerald);
            }

            if (product != null) {
                product.Pay(null, null, null);
            }
            else {
                UISwitcher.SwitchPage(UIPageName.Page18StorePage);
            }
        }
    }

    void BtnCloseWin(GameObject btn)
    {
        this.gameObject.SetActive(false);
        UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
    }

    /// <summary>
    /// Copies atlas and sprite name from UIPublic.HeadIcon, indexed by each player's ImageIndex,
    /// onto the Self and Other sprites of the visible result panel. Each ImageIndex must be a valid
    /// index into HeadIcon.
    /// </summary>
    void UpdateHead()
    {
        if (isPKSuccess) {
            Self = transform.FindChild("GameOver/CompSuccess/Self").gameObject;
            Other = transform.FindChild("GameOver/CompSuccess/Other").gameObject;
        }
        else {
            Self = transform.FindChild("GameOver/CompFailed/Self").gameObject;
            Other = transform.FindChild("GameOver/CompFailed/Other").gameObject;
        }

        selfHead = UIPublic.HeadIcon[RankingControl.Myself.ImageIndex];
        otherHead = UIPublic.HeadIcon[RankingControl.PKPlayer.ImageIndex];

        Self.GetComponent<UISprite>().atlas = selfHead.atlas;
        Self.GetComponent<UISprite>().spriteName = selfHead.spriteName;

        Other.GetComponent<UISprite>().atlas = otherHead.atlas;
        Other.GetComponent<UISprite>().spriteName = otherHead.spriteName;        
    }
}
