/*
 * Shows the end-of-run result panel and records the level's best ranking and score. Awake caches
 * the record badge, the achievement panel and its label in statics so the static SaveRanking and
 * ShowAchievement can reach them, which needs Awake to have run; ShowAchievement also needs
 * OnEnable to have chosen Girl. Each enable picks the next girl portrait, and GameOver then
 * chooses the again, failed or success panel from Config.finishStatus and saves the ranking.
 */
using UnityEngine;
using System.Collections;
public class Page7GameOver : UIPageBase {
	int modeIndex;
	GameObject panel=null;
	GameObject btnAchievement=null;
    public static bool isTimeOut = false;

    public  static GameObject NewRecord;
    public static GameObject Achievement;
    public static GameObject Girl;
    public static Hashtable itemRewardTable;
    static UILabel lbAchievement;
    void Awake()
    {
        NewRecord = transform.FindChild("success/hintBg/infoRightBg").gameObject;
        lbAchievement = transform.FindChild("Achievement/Label").GetComponent<UILabel>();
        btnAchievement = transform.FindChild("Achievement/BtnGet").gameObject;
        UIEventListener.Get(btnAchievement).onClick = AchievementClick;
        Achievement = transform.FindChild("Achievement").gameObject;
    }

    void OnEnable()
    {
        hookBackKey();
        Achievement.SetActive(false);
        Girl = transform.FindChild("Achievement/Message/Girls/Girl"+GetGirlIndex()).gameObject;
        modeIndex = GameConfig.Modes.CurrentIndex;
        GameOver();
    }
    void OnDisable()
    {
        unhookBackKey();
        // Hides the portrait that ShowAchievement may have shown.
        Girl.gameObject.SetActive(false);
    }
	
	public void GameOver()
	{
		// A failure saves ranking 4. In time-limited modes the score becomes 0 for a failure or
		// the play time for a success, and isThan makes smaller values count as better.
		int modeData=CurrenModeData(GameConfig.Modes.CurrentType);
        bool isThan = false;
		switch(Config.finishStatus)
		{
		case 0:
			panel = transform.FindChild("again").gameObject;
			break;
		case -1:
			panel = transform.FindChild("failed").gameObject;
            if (GameConfig.Modes[modeIndex].TimeLimit > 0)
            {
                isThan = true;
                modeData = 0;
            }
            SaveRanking(modeData, 4, isThan);
			break;
		case 1:
            panel = transform.FindChild("success").gameObject;
            if (GameConfig.Modes[modeIndex].TimeLimit > 0)
            {
                isThan = true;
                modeData = (int)Config.currentPlayTime;
            }
            GameOverSuccess.ranking = Config.currentCupType;
            SaveRanking(modeData, Config.currentCupType, isThan);
			break;
		}
		panel.SetActive(true);
	}

    public static void SaveRanking(int modeData, int ranking, bool isThan)
    {
        NewRecord.SetActive(false);
        // A lower ranking is better, so nothing is saved unless the new result equals or beats the
        // stored one. For time-limited levels, a first positive time replaces an unset 0 and after
        // that only a shorter time wins, so 45 followed by 40 stores 40; other modes keep the
        // higher score.
        if (GameConfig.Levels.Current.Ranking >= ranking)
        {
            GameConfig.Levels.Current.Ranking = ranking;
            if (isThan)
            {
                if (modeData > 0 && GameConfig.Levels.Current.Score == 0)
                {
                    GameConfig.Levels.Current.Score = modeData;
                    NewRecord.SetActive(true);
                }
                else if (GameConfig.Levels.Current.Score > modeData)
                {
                    GameConfig.Levels.Current.Score = modeData;
                    NewRecord.SetActive(true);
                }
                else
                {
                    NewRecord.SetActive(false);
                }
            }
            else if (GameConfig.Levels.Current.Score < modeData)
            {
                GameConfig.Levels.Current.Score = modeData;
                NewRecord.SetActive(true);
            }
            else
            {
                NewRecord.SetActive(false);
            }
        }
    }
	
	public static int CurrenModeData(ModeType mType)
	{
		// Returns the run statistic that matches the mode type, and 0 for any type not listed.
		if (mType == ModeType.Distance)
		{
			return (int)Config.currentPlayDistance;
		}
		else if (mType == ModeType.OverCar)
		{
			  return Config.currentPlayOverCar;
		}
		else if(mType == ModeType.PerfectOverCar)
		{
			return Config.currentProfectOverCar;
		}
		else if (mType == ModeType.Score)
		{
			return (int)Config.currentPlayScore;
		}
		else if (mType == ModeType.Gold)
		{
			return Config.GoldByPlaying;
		}
		else if (mType == ModeType.Boss)
		{
			return (int)Config.currentBossHP;
		}
		return 0;
	}
    public static bool ShowAchievement(UIPageName pageAfterClosing)
    {
        if (Localization.language == "Chinese")
        {
            itemRewardTable = AchievementRewardConfig.getInstance(true).rewardTable;
			// Entries are looked up by int keys 0 to Count - 1. The first one with a receivable
			// reward fills the label with its bracketed title, stores its index for
			// AchievementRewardPage, sets where the achievement page returns and shows the panel.
			// Languages other than Chinese always return false.
			for (int i = 0; i < itemRewardTable.Count; i++)
			{
				AchievementAttribute attr = (AchievementAttribute)itemRewardTable[i];
				if (attr.RewardStatus == Config.RewardDataConfig.CanReceive)
				{
					lbAchievement.text = "["+attr.RewardTitle+"]";
					AchievementRewardPage.itemPosIndex = i;
                    Girl.gameObject.SetActive(true);
                    Page7Achievement.PageAfterClosing = pageAfterClosing;
                    Achievement.SetActive(true);
					return true;
				}

			}
        }
        return false;
    }
    public void AchievementClick(GameObject btn)
    {
        Achievement.SetActive(false);
        Page3ShowPage.showAchievement = true;
        UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }
    private int GetGirlIndex()
    {
        // The index cycles 1 to 5: 5 wraps to 1 and any other value steps up, so a fresh 0 gives
        // 1.
        if (Config.girlIndex != 5)
        {
            Config.girlIndex++;
        }
        else
        {
            Config.girlIndex = 1;
        }
        return Config.girlIndex;
    }
    protected override bool OnBack()
    {
        // Returns true without closing anything, unlike Page7Achievement.OnBack.
        return true;
    }
}
