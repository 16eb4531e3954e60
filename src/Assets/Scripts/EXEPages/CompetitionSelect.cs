/*
 * Menu for choosing between the whole-people race and the elite PK. OnEnable starts an
 * asynchronous reachability check that stores its answer in the static isNetOK, and both choices
 * stop with a retry tip and a fresh check while it is false. The whole-people path first pays out
 * any top-three finish in the gold or emerald ranking, shows the success window and deletes that
 * ranking. Without an award, both paths open the entry window or the moto window, depending on how
 * many motos are unlocked. The award and failed-hint buttons both lead to the entry window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompetitionSelect : MonoBehaviour
{
    GameObject btnElite;
    GameObject btnWholeP;
    GameObject btnFaildAgain;
    GameObject btnSuccessAward;
    GameObject imgSuccessAward;
    /// <summary>
    /// Static, so the last answer survives between instances and enables; a tap before the first
    /// callback returns sees false and gets the retry tip.
    /// </summary>
    static bool isNetOK = false;

    private List<PlayerInfo> GoldPlayInfo;
    private List<PlayerInfo> JewelPlayInfo;

    /// <summary>
    /// Reset on each online whole-people attempt and cleared when either currency pays an award,
    /// which suppresses the normal routing.
    /// </summary>
    private bool noAward = true;

    void Awake()
    {
        btnWholeP = transform.FindChild("Petition1").gameObject;
        btnElite = transform.FindChild("Petition2").gameObject;

        UIEventListener.Get(btnElite).onClick = BtnElitePK;
        UIEventListener.Get(btnWholeP).onClick = BtnWholePeople;

        // These buttons belong to sibling windows under the parent, not to this object.
        btnFaildAgain = transform.parent.FindChild("Win10FailedHint/BtnAgain").gameObject;
        btnSuccessAward = transform.parent.FindChild("Win9SuccessHint/BtnAward").gameObject;
        imgSuccessAward = transform.parent.FindChild("Win9SuccessHint/SpAward").gameObject;

        UIEventListener.Get(btnFaildAgain).onClick = FailedAgain;
        UIEventListener.Get(btnSuccessAward).onClick = SuccessAward;

        if (Localization.language != "Chinese") {
            transform.FindChild("SpriteBg1").gameObject.SetActive(false);
            transform.FindChild("SpriteBg2").gameObject.SetActive(false);

            transform.FindChild("SpriteBg1_EN").gameObject.SetActive(true);
            transform.FindChild("SpriteBg2_EN").gameObject.SetActive(true);
        }
    }

    void Update()
    {

    }

    void OnEnable()
    {
        // The answer arrives later through netCallback, so a tap made before it arrives uses the
        // previous value.
        NetService.IsNetReachable(new NetService.Callback(netCallback));
    }

    void netCallback(bool isOK)
    {
        isNetOK = isOK;
    }

    void BtnElitePK(GameObject btn)
    {
        Config.competitionType = RaceCategory.ElitePK;
        OpenNextWin();
    }

    void BtnWholePeople(GameObject btn)
    {
        Config.competitionType = RaceCategory.WholePeople;

        OpenNextWinPeoPle();
    }

    void OpenNextWinPeoPle()
    {
        if (isNetOK) {
            noAward = true;
            GoldPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Gold);
            JewelPlayInfo = RankingControl.GetPeopleRaceRanking(GameComeType.Emerald);

            // Uses the same 12-hour threshold as GameSelectCome: only above it does the entry show
            // as open again, and only then is a finished gold ranking scanned.
            if (NetService.GameResidueGoldTime.TotalHours > 12d && GoldPlayInfo != null) {
                // Only the first three entries are checked, and the index picks the reward. For
                // example, i=1 shows SpriteG1 and adds Config.gameAwardGold[1].
                for (int i = 0; i < 3; i++) {
                    if (GoldPlayInfo[i].IsMyself) {
                        noAward = false;
                        GameChampionship.showWindows("Win9SuccessHint", false);
                        // Hides the first six award images so that only the matching one is shown.
                        for (int j = 0; j < 6; j++) {
                            imgSuccessAward.transform.GetChild(j).gameObject.SetActive(false);
                        }
                        imgSuccessAward.transform.FindChild("SpriteG" + i).gameObject.SetActive(true);
                        GameConfig.Products.GoldCount += Config.gameAwardGold[i];
                        // Deleting the ranking after crediting means the next scan cannot find the
                        // same finish again.
                        RankingControl.DeletePeopleRaceRanking(GameComeType.Gold);

                        TalkingDataControl.TDReward(Config.gameAwardGold[i], RewardType.WholePeopleReward, PropType.Gold);
                        break;
                    }
                }
            }

            // If both currencies pay out, both are credited, but this block hides the images
            // again, so only the emerald image stays visible.
            if (NetService.GameResidueJewelTime.TotalHours > 12d && JewelPlayInfo != null) {
                for (int i = 0; i < 3; i++) {
                    if (JewelPlayInfo[i].IsMyself) {
                        noAward = false;
                        GameChampionship.showWindows("Win9SuccessHint", false);
                        for (int j = 0; j < 6; j++) {
                            imgSuccessAward.transform.GetChild(j).gameObject.SetActive(false);
                        }
                        imgSuccessAward.transform.FindChild("Sprite" + i).gameObject.SetActive(true);
                        GameConfig.Products.EmeraldCount += Config.gameAwardEmerald[i];
                        RankingControl.DeletePeopleRaceRanking(GameComeType.Emerald);
                        TalkingDataControl.TDReward(Config.gameAwardEmerald[i], RewardType.WholePeopleReward, PropType.Emerald);
                        break;
                    }
                }
            }

            if (noAward) {
                // With more than one moto unlocked, the player goes straight to the entry window
                // on the long panel; otherwise the moto window opens on the short panel.
                if (GameConfig.Motos.UnLockCount > 1) {
                    GameChampionship.showWindows("Win5GameCome", true);
                }
                else {
                    GameChampionship.showWindows("Win4MototJudgment", false);
                }
            }
        }
        else {
            // Starts a new check so that a later tap can succeed once the network is back.
            NetService.IsNetReachable(new NetService.Callback(netCallback));
            Page3ShowPage.ShowTip(Localization.Get("NetworkAgain"));
        }
    }

    void OpenNextWin()
    {
        if (isNetOK) {
            if (GameConfig.Motos.UnLockCount > 1) {
                GameChampionship.showWindows("Win5GameCome", true);
            }
            else {
                GameChampionship.showWindows("Win4MototJudgment", false);
            }
        }
        else {
            NetService.IsNetReachable(new NetService.Callback(netCallback));
            Page3ShowPage.ShowTip(Localization.Get("NetworkAgain"));
        }
        
    }

    void SuccessAward(GameObject btn)
    {
        GameChampionship.showWindows("Win5GameCome", true);
    }

    void FailedAgain(GameObject btn)
    {
        GameChampionship.showWindows("Win5GameCome", true);
    }
}
