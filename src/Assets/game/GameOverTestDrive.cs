/*
 * Shows the test-drive offer page over the game-over screen. OnEnable hooks the back key, shows
 * the next of five girl images, wires the buttons and sets texts according to Config.TestDriveTag.
 * Under TagByTest the main button reports the failed mission, hides the "failed" panel, restarts
 * play and stores the TestDrive flag. Under TagByPurchase it opens PageAward with AwardType.Best.
 * Closing sets the tag back to TagByNormal and hides the page.
 */
using UnityEngine;

public class GameOverTestDrive : UIPageBase {
    GameObject baseObject;
    GameObject btnTestDriveClose;
	GameObject btnTestDrive;
	GameObject btnTestDriveLabel;
	GameObject labelTestDrive;
	GameObject gameOverFaild;
	static int goldSumCount = 0;
    /// <summary>
    /// Unhooking here pairs with hookBackKey in OnEnable, so the back key is routed to OnBack only
    /// while the page is visible.
    /// </summary>
    void OnDisable()
    {
        unhookBackKey();
    }
    /// <summary>
    /// The back key acts like the close button, passing a non-null object so that TagByTest is also
    /// reset.
    /// </summary>
    protected override bool OnBack()
    {
        TestDriveClose(this.gameObject);
        return true;
    }
    void OnEnable() {
        hookBackKey();
        baseObject = transform.FindChild("DriveMoto").gameObject;
        Init();
        baseObject.transform.FindChild("Girls/Girl"+GetGirlIndex()).gameObject.SetActive(true);
        btnTestDriveClose = baseObject.transform.FindChild("CloseBtn").gameObject;
        UIEventListener.Get(btnTestDriveClose).onClick = TestDriveClose;
        btnTestDrive = baseObject.transform.FindChild("TestDriveBtn").gameObject;
        UIEventListener.Get(btnTestDrive).onClick = TestDrive;
		btnTestDriveLabel = btnTestDrive.transform.FindChild("Label").gameObject;
		labelTestDrive = baseObject.transform.FindChild("DriveDesc").gameObject;
        gameOverFaild = transform.parent.FindChild("failed").gameObject;
        // Texts and the title change only for TagByTest or TagByPurchase. Under any other tag the
        // previous texts stay.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
			labelTestDrive.GetComponent<UILocalize>().key = "TestDriveDescByTest";
			labelTestDrive.GetComponent<UILocalize>().value = Localization.Get("TestDriveDescByTest");
			btnTestDriveLabel.GetComponent<UILocalize>().key = "TestDriveAnswerTest";
			btnTestDriveLabel.GetComponent<UILocalize>().value = Localization.Get("TestDriveAnswerTest");
            baseObject.transform.FindChild("TitleName").GetComponent<UILabel>().text = Localization.Get("TestDriveAnswerTitle");
        }
        else if(Config.TestDriveTag == Config.TagStatus.TagByPurchase){
			labelTestDrive.GetComponent<UILocalize>().key = "TestDriveDescByPurchase";
			labelTestDrive.GetComponent<UILocalize>().value = Localization.Get("TestDriveDescByPurchase");
			btnTestDriveLabel.GetComponent<UILocalize>().key = "TestDriveAnswerPurchase";
			btnTestDriveLabel.GetComponent<UILocalize>().value = Localization.Get("TestDriveAnswerPurchase");
        }
    }

	/// <summary>
	/// A null button, as passed by TestDrive, keeps TagByTest for the restarted run.
	/// GameOverSuccess later moves that tag to TagByPurchase when the run is completed.
	/// </summary>
	void TestDriveClose(GameObject button){
		if (Config.TestDriveTag == Config.TagStatus.TagByPurchase){
			Config.TestDriveTag = Config.TagStatus.TagByNormal;
			
		}else if (Config.TestDriveTag == Config.TagStatus.TagByTest && button != null ){
			Config.TestDriveTag = Config.TagStatus.TagByNormal;
		}
		this.gameObject.SetActive(false);
	}
	
	void TestDrive(GameObject button){
		if(Config.TestDriveTag == Config.TagStatus.TagByTest){
			// goldSumCount holds whatever setGoldSum last stored while the tag was TagByTest.
			TalkingDataControl.TDReward(goldSumCount, RewardType.GamePlayReward ,PropType.Gold);
			TalkingDataControl.TDMissionFailed(GameConfig.Scenes.CurrentIndex+1+" - "+(GameConfig.Modes.CurrentIndex+1));
			// In Gold mode the mode index is advanced before the restart, so the new run uses the
			// next mode.
			if(GameConfig.Modes.CurrentType == ModeType.Gold){
				GameConfig.Modes.CurrentIndex = GameConfig.Modes.CurrentIndex + 1;
			}
			gameOverFaild.SetActive(false);
			GameControl.StopGame();
			TestDriveClose(null);
			PlayerGameStatusSys.SetBool(GameDataKey.TestDrive.ToString(),true);
			ComponentFactory.Get<SoundManager>().PlayBGSound(false);
			GameControl.PlayGame();
			TalkingDataControl.TDMissionBengin(GameConfig.Scenes.CurrentIndex+1+" - "+(GameConfig.Modes.CurrentIndex+1));
        }else if(Config.TestDriveTag == Config.TagStatus.TagByPurchase){
			TestDriveClose(null);
			Config.CurrentAwardType = AwardType.Best;
			transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
	}
	public static void setGoldSum(int goldSum){
		if (Config.TestDriveTag == Config.TagStatus.TagByTest){
			goldSumCount = goldSum;
		}
	}
	void Init(){
		baseObject.transform.FindChild("Girls/Girl1").gameObject.SetActive(false);
		baseObject.transform.FindChild("Girls/Girl2").gameObject.SetActive(false);
		baseObject.transform.FindChild("Girls/Girl3").gameObject.SetActive(false);
		baseObject.transform.FindChild("Girls/Girl4").gameObject.SetActive(false);
		baseObject.transform.FindChild("Girls/Girl5").gameObject.SetActive(false);
	}
    /// <summary>
    /// Cycles Config.girlIndex 1, 2, 3, 4, 5, 1. Any value other than 5 is incremented, so 0
    /// becomes 1. Init hides all five images first, so only the returned one is shown.
    /// </summary>
    int GetGirlIndex() {
        if (Config.girlIndex !=5)
        {
            Config.girlIndex++;
        }
        else {
            Config.girlIndex = 1;
        }
        return Config.girlIndex;
    }
}
