/*
 * Runs when the PK-win panel is shown. It credits the gold earned in play, then a fixed prize
 * chosen by Config.comeType: 15000 gold for Gold or 30 emeralds for Emerald. The prize is shown
 * with a matching icon and reported through TalkingDataControl. It then adds the truncated ranking
 * score to the stored total and fills both players' score labels and the opponent's name. The
 * retry button works as on the loss panel.
 */
using UnityEngine;
using UIDefines;


public class ChampionGameSuccess : MonoBehaviour
{
    private UILabel lbAward;
    private UILabel lbGold;
    private UILabel lbScore;

    private UILabel lbSelfScore;
    private UILabel lbOtherScore;
    private UILabel lbOtherName;

    private GameObject btnAgain;

    private UISprite spriteAward;

    private int gold;   //得到的黄金数

    void Awake()
    {
        lbAward = transform.FindChild("LbInfoShow/LbAward").GetComponent<UILabel>();
        lbGold = transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
        lbScore = transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();

        lbSelfScore = transform.FindChild("Self/LbScore").GetComponent<UILabel>();
        lbOtherName = transform.FindChild("Other/LbName").GetComponent<UILabel>();
        lbOtherScore = transform.FindChild("Other/LbScore").GetComponent<UILabel>();
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = btnAgainGame;

        spriteAward = transform.FindChild("BgShow/Award").GetComponent<UISprite>();
    }
    void Update()
    {
    }
    void OnEnable()
    {
        gold = Config.GoldByPlaying;
        GameConfig.Products.GoldCount += gold;

        lbScore.text = ((int)RankingControl.Myself.Score).ToString();
        lbGold.text = gold.ToString();
        // Entry types other than Gold and Emerald get no prize, and lbAward and spriteAward keep
        // whatever they showed before.
        if (Config.comeType == GameComeType.Gold)
        {
            lbAward.text = "15000";
            spriteAward.spriteName = "common_icon_gold";
            GameConfig.Products.GoldCount += 15000;
            TalkingDataControl.TDReward(15000d, RewardType.ElitePKReward, PropType.Gold);
        }
        if (Config.comeType == GameComeType.Emerald)
        {
            lbAward.text = "30";
            spriteAward.spriteName = "common_icon_gem";
            GameConfig.Products.EmeraldCount += 30;
            TalkingDataControl.TDReward(30d, RewardType.ElitePKReward, PropType.Emerald);
        }

        //加积分
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0);
        totalScore += (int)RankingControl.Myself.Score;
        PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalScore);

        lbSelfScore.text = ((int)RankingControl.Myself.Score).ToString();
        lbOtherScore.text = ((int)RankingControl.PKPlayer.Score).ToString();
        lbOtherName.text = RankingControl.PKPlayer.Name;
        // Flush follows every SetInt and label update in this method, once per showing.
        PlayerGameStatusSys.Flush();
    }
    void btnAgainGame(GameObject btn)
    {
        transform.parent.parent.gameObject.SetActive(false);
        Page3ShowPage.isComptionAgain = true;
        UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
    }
	
}
