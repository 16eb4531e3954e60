/*
 * Decides after a game whether the score-ranking panel appears and which two numbers it shows.
 * SetScoreRanking must run before the panel is enabled. It needs network access and a roll of 0–69
 * out of 0–99 to set Config.isScoreRanking. It then takes scoreRanking from the stored BestScore
 * (random 2450–2649 when none is stored) and picks a random scoreOffset. OnEnable shows both
 * numbers, saves the lower one back, and shows the close button after one second. Closing clears
 * the flag and hides the panel.
 */
using UnityEngine;

public class GameOverScoreRanking : MonoBehaviour {
    GameObject downLabel;
    GameObject upLabel;
    GameObject descStar1;
    GameObject button;
    AnimatorStateInfo stateInfo;
    static int scoreOffset = 0;
    static int scoreRanking = 0;
	/// <summary>
	/// For languages other than Chinese, both description texts are swapped to their _EN variants.
	/// </summary>
	void Awake () {
        if (Localization.language != "Chinese")
        {
            transform.FindChild("ScoreRankingBg/RankingShow/RankingDesc/RankingTxt1").gameObject.SetActive(false);
            transform.FindChild("ScoreRankingBg/RankingShow/RankingDesc/RankingTxt2").gameObject.SetActive(false);
            transform.FindChild("ScoreRankingBg/RankingShow/RankingDesc/RankingTxt1_EN").gameObject.SetActive(true);
            transform.FindChild("ScoreRankingBg/RankingShow/RankingDesc/RankingTxt2_EN").gameObject.SetActive(true);
        }
	}
    void OnEnable() {
        downLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingDown/ScoreLabel").gameObject;
        downLabel.GetComponent<UILabel>().text = scoreRanking.ToString();
        upLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingUp/ScoreLabel").gameObject;
        upLabel.GetComponent<UILabel>().text = (scoreRanking - scoreOffset).ToString();
        // The lower value is stored, so the next SetScoreRanking starts from it. Example: with
        // 2500 and an offset of 7, the panel shows 2500 and 2493, and 2493 is saved.
        PlayerGameStatusSys.SetInt(GameDataKey.BestScore.ToString(), scoreRanking - scoreOffset);
        descStar1 = transform.FindChild("ScoreRankingBg/RankingShow/RankingDesc/RankingStar1").gameObject;
        button = transform.FindChild("ScoreRankingBg/RankingButton").gameObject;
        UIEventListener.Get(button).onClick = BtnObject;
        button.SetActive(false);
        // Invoke looks the method up by name, so renaming WaitingTime breaks the button reveal
        // without a compile error.
        Invoke("WaitingTime", 1f);
    }
    void Update() {
     
    }
    void BtnObject(GameObject button) {
        Config.isScoreRanking = false;
        gameObject.SetActive(false);
    }
    void WaitingTime() {
        button.SetActive(true);
    }
    public static void SetScoreRanking() {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Random.Range(0, 100) < 70)
            {
                Config.isScoreRanking = true;
                scoreRanking = PlayerGameStatusSys.GetInt(GameDataKey.BestScore.ToString(),0);
                if (scoreRanking == 0) {
                    scoreRanking = Random.Range(2450, 2650);
                }
                // Integer Random.Range excludes its maximum. Cup type 0 gives an offset of 5–9, a
                // value of 100 or less gives 1–2, and anything else gives 1–4.
                if (Config.currentCupType == 0)
                {
                    scoreOffset = Random.Range(5, 10);
                }
                else if (scoreRanking <= 100) {
                    scoreOffset = Random.Range(1, 3);
                }else
                {
                    scoreOffset = Random.Range(1, 5);
                }
                // Keeps scoreRanking - scoreOffset at 1 or more. Example: a ranking of 2 with an
                // offset of 2 becomes offset 1, and a ranking of 1 gets offset 0.
                scoreOffset = Mathf.Min(scoreOffset, scoreRanking - 1);
            }
            else {
                Config.isScoreRanking = false;
            }
        }else {
            Config.isScoreRanking = false;
        }
    }
}
