/*
 * Runs when the PK-loss panel is shown. It credits the gold earned in the run and adds the
 * player's truncated ranking score to the stored total. It then fills the labels with the player's
 * score and the opponent's name. Every enable credits again, so each showing counts once more. The
 * retry button hides the window two levels up and returns to Page3ShowPage with isComptionAgain
 * set.
 */
using UnityEngine;
using UIDefines;

public class ChampionGameFailed : MonoBehaviour
{

    private UILabel lbGold;
    private UILabel lbScore;
    private UILabel lbSelfScore;
    private UILabel lbOtherName;

    private GameObject btnAgain;

    private int gold;   //得到的黄金数
    void Awake()
    {
        lbGold = transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
        lbScore = transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();

        lbSelfScore = transform.FindChild("Self/LbScore").GetComponent<UILabel>();
        lbOtherName = transform.FindChild("Other/LbName").GetComponent<UILabel>();
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = btnAgainGame;
    }
    void Update()
    {
    }
    void OnEnable()
    {
        //金币加成数
        gold = Config.GoldByPlaying;
        GameConfig.Products.GoldCount += gold;
        //加积分
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0);
        // Score is cast to int before adding, so fractions are dropped, e.g. 123.9 adds 123.
        totalScore += (int)RankingControl.Myself.Score;
        PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalScore);
        PlayerGameStatusSys.Flush();

        lbScore.text = ((int)RankingControl.Myself.Score).ToString();
        lbGold.text = gold.ToString();

        lbSelfScore.text = ((int)RankingControl.Myself.Score).ToString();
        lbOtherName.text = RankingControl.PKPlayer.Name;
    }
    void btnAgainGame(GameObject btn)
    {
       // Hides the whole result window, the grandparent of this panel, before switching page.
       transform.parent.parent.gameObject.SetActive(false);
       Page3ShowPage.isComptionAgain = true;
       UISwitcher.SwitchPage(UIPageName.Page3ShowPage);  
    }
	
}
