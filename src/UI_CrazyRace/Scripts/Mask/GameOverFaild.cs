using UnityEngine;

public class GameOverFaild : MonoBehaviour {

	public GameObject backGround;
	public GameObject title;
	public GameObject btnAgain;
	public GameObject btnUpgradeMoto;
	
	public UILabel lbHint;
	public UILabel lbCount;
	public UILabel lbSum;
	public UILabel lbAward;
	//strings info
	public UILabel lbPayHint;
    public GameObject panel;

	private int goldSum;
	private int goldcount;
	private int modeIndex;


	private float goldSpeed;

	private bool isAward = false;

	void Awake()
	{
		// Replaces any inspector value with the child at this path.
		btnUpgradeMoto = transform.FindChild("hintInfo/UpgradeMoto").gameObject;
        UIEventListener.Get(btnUpgradeMoto).onClick = UpgradeMoto;

        if (Localization.language != "Chinese")
        {
            transform.FindChild("hintInfo/hintTitle/Title").gameObject.SetActive(false);
            transform.FindChild("hintInfo/hintTitle/Title_EN").gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Reports the reward and the failure, then leaves for the refit page without recording it for
	/// Back. In Gold mode a failed run still advances the mode index.
	/// </summary>
	void UpgradeMoto(GameObject btn)
	{
		//关闭数据到服务器
        TalkingDataControl.TDReward(goldcount, RewardType.GamePlayReward, PropType.Gold);
		TalkingDataControl.TDMissionFailed("" +(GameConfig.Scenes.CurrentIndex+1) + " - " + (GameConfig.Modes.CurrentIndex+1));

		//是否进入ActiveMode
		if(GameConfig.Modes.CurrentType == ModeType.Gold)
		{
			GameConfig.Modes.CurrentIndex = GameConfig.Modes.CurrentIndex+1;
		}

		this.gameObject.SetActive(false);

		GameControl.StopGame ();

		UISwitcher.SwitchPage(UIPageName.Page11RefitPage,false);

        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
	}

	void OnEnable()
	{
        // Runs each time the failure panel opens. Distance and gold are saved here, before any
        // animation.
        float totalDistance = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString());
        totalDistance += Config.currentPlayDistance;
        PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(), totalDistance);
        
        // TagByTest means a test drive just ended, so move to TagByPurchase and offer the Best
        // award.
        if(Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            //购买可用
            Config.TestDriveTag = Config.TagStatus.TagByPurchase;
            Config.CurrentAwardType = AwardType.Best;

            transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
        else if(Config.TestDriveTag == Config.TagStatus.TagByNormal)
        {
            //下次显示奖励
            //添加奖励
            if(Random.Range(0, 100) < Config.showGiftPercentage)
            {
                // Weighted pick over cumulative showGiftsRatio. E.g. with ratios {50,30,20} and rd
                // 65, the sums are 50 and 80, so type is 1. If rd is past the total, type stays 0.
                int rd = Random.Range(0, 100);
                int random = 0;
                int type = 0;
                for (int i = 0; i < Config.showGiftsRatio.Length; i++)
                {
                    random += Config.showGiftsRatio[i];
                    if (rd < random)
                    {
                        type = i;
                        break;
                    }
                }

                string[] giftVaule = PlayerGameStatusSys.GetString(GameDataKey.AwardValue.ToString()).Split('#');

                // AwardValue is '#'-separated, and the entry for type sits at index type+1. The
                // award shows only when that entry is "0", as AwardType 1+type.
                if (giftVaule.Length > type + 1 && giftVaule[type + 1] == "0")
                {
                    isAward = true;
                    Config.CurrentAwardType = (AwardType)(1 + type);

                    transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
                }
            }
            else if(!PlayerGameStatusSys.GetBool(GameDataKey.TestDrive.ToString(), false))
            {
                for(int i = 0; i < GameConfig.Motos.Count; i++)
                {
                    if(GameConfig.Motos[i].NameKey.Equals(Config.TestDriveMoto))
                    {
                        // Counts only plays where the test-drive moto is found. A locked moto is
                        // offered on every second such play.
                        ++Config.currentLevelPlayCount;
                        if (!GameConfig.Motos[i].Unlocked && Config.currentLevelPlayCount % 2 == 0)
                        {
                            Config.TestDriveTag = Config.TagStatus.TagByTest;

                            // Invoked by name after 0.5 s, so renaming WaitingTime breaks it.
                            Invoke("WaitingTime", 0.5f);
                        }
                        break;
                    }
                }
                
            }
        }

        lbAward.text = "0";
		lbCount.text = "0";
		lbSum.text = "0";
		goldSum = 0;
		goldSpeed = 0;
		
		// Assigned, not added, so reopening the panel does not stack handlers.
		UIEventListener.Get(btnAgain).onClick = AgainGame;

		goldcount = Config.GoldByPlaying;
		// GoldNum is a percent bonus, truncated. E.g. 200 gold with GoldNum 15 gives 200 + 30 =
		// 230.
		goldcount += (int)(GameConfig.Motos.Current.GoldNum * goldcount / 100.0f);
		int sum = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
        sum += goldcount;
		PlayerGameStatusSys.SetInt (GameDataKey.Gold.ToString(), sum);

		int sumGameGold = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(),0);
		sumGameGold += goldcount;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), sumGameGold);
        PlayerGameStatusSys.Flush();
		
		modeIndex = GameConfig.Modes.CurrentIndex;

		if(GameConfig.Modes.CurrentType == ModeType.Boss)
		{
			lbHint.text = string.Format (Localization.Get ("BossFaildHint"), GameOverSaveMe.DifferData (modeIndex,GameConfig.Modes.CurrentType));
		}else{
			lbHint.text = string.Format (Localization.Get ("FaildHint"), GameOverSaveMe.DifferData (modeIndex,GameConfig.Modes.CurrentType));
		}

		
		lbPayHint = transform.FindChild("hintInfo/lbInfoShow/hint").GetComponent<UILabel>();
		// The integer Range excludes 8, so keys PayGuideHint0 to PayGuideHint7 must exist.
		int hintIndex = Random.Range(0,8);
		lbPayHint.text = Localization.Get ("PayGuideHint"+hintIndex);

		int dataScore = Page7GameOver.CurrenModeData (GameConfig.Modes.CurrentType);
		//save time consume 获取关卡数据保存
		if( GameConfig.Modes[modeIndex].TimeLimit == 0) Page7GameOver.SaveRanking(dataScore,4,false);

	}

	void Update() {
		if (goldSum < goldcount) {
			// Adds goldcount per second, so the count-up takes about one second whatever the
			// amount.
			goldSpeed += goldcount*Time.deltaTime;
			if(goldSpeed>goldcount)
			{
				goldSum = goldcount;
			}
			else
			{
				goldSum = (int)goldSpeed;
			}
			lbCount.text = goldSum.ToString ();
			lbSum.text = goldSum.ToString ();
		}


        // Escape restarts the game only after a test-drive purchase offer and outside score
        // ranking.
        if(Input.GetKeyDown(KeyCode.Escape) && Config.TestDriveTag == Config.TagStatus.TagByPurchase && !Config.isScoreRanking)
        {
            transform.parent.parent.FindChild("PageAward").gameObject.SetActive(false);
            AgainGame(null);
        }
        // Once the award page closes after a gift, a successful moto purchase shows the acceptance
        // award.
        if(isAward && !transform.parent.parent.FindChild("PageAward").gameObject.activeSelf)
        {
            if (Config.successBuyMoto && Config.successBuyMotoIndex != -1)
            {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;

                transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }
        }
	}

    void WaitingTime()
    {
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
        GameOverTestDrive.setGoldSum(goldcount);
    }

	void AgainGame(GameObject btnAgainGame)
	{
		//关闭数据到服务器
		TalkingDataControl.TDReward(goldcount,RewardType.GamePlayReward,PropType.Gold);
		TalkingDataControl.TDMissionFailed("" +(GameConfig.Scenes.CurrentIndex+1) + " - " + (GameConfig.Modes.CurrentIndex+1));

		//是否进入ActiveMode
		bool isAdvance = false;
		if(GameConfig.Modes.CurrentType == ModeType.Gold)
		{
            GameConfig.Modes.CurrentIndex = GameConfig.Modes.CurrentIndex+1;
            isAdvance = true;
		}
		
		this.gameObject.SetActive(false);
		
		GameControl.StopGame ();
		
		UIPageName pageName;
        
        if (isAdvance) {
			pageName = UIPageName.Page4LevelPage;
		}
        else {
			//需求更改：FaildPage自动跳转到LevelPage
			pageName = UIPageName.Page4LevelPage;
		}
		
		// The page switch and background music happen only when ShowAchievement returns false.
		if(!Page7GameOver.ShowAchievement(pageName)){
			UISwitcher.SwitchPage(pageName);
            ComponentFactory.Get<SoundManager>().PlayBGSound(true);
        }
	}
}
