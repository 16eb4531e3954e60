/*
 * Runs the level-complete screen. Each enable adds the run's distance to the stored total and
 * credits the run's gold: pickup gold plus the mode's NewResult, raised by the current moto's
 * GoldNum percent. The showInfo coroutine then opens reward boxes according to the static ranking,
 * each adding a value from the mode's sorted GoldBox row. Update counts the three labels up and
 * fades in the background. Finish advances to the next mode or scene. In Chinese, a share button
 * pays rewards that are tracked per day.
 */
using UnityEngine;
using System.Collections;

public class GameOverSuccess : MonoBehaviour {
    public GameObject panBG;
    public GameObject btnFinish;
    public GameObject btnShare;
    public GameObject box1;
    public GameObject box2;
    public GameObject box3;
    public GameObject star;
    public GameObject panelShow;
    public UILabel lbCount;
    public UILabel lbSum;
    public UILabel lbAward;
    public UILabel lbShareCount;
    public UILabel lbSkill;
    public UISprite succCup;
    public UISprite gameBg;
    public UISprite spriteG;
    /// <summary>
    /// These are the three local positions that starShow picks from at random.
    /// </summary>
    private Vector3[] starPosi = new Vector3[]{new Vector3(-152f,260f,0f),new Vector3(-212f,325f,0f),new Vector3(-145f,398f,0f)};
    /// <summary>
    /// Gate that makes FixedUpdate start only one starShow coroutine at a time.
    /// </summary>
    private bool isShow=true;
    /// <summary>
    /// Index of the next GoldBox entry. It is reset on enable and incremented per opened box.
    /// </summary>
    private int iWhich;
    private int goldSum;
    private int goldCount;
    private int goldAward;
    private bool isGoldCountIncreasing;
    private bool isGoldAwardIncreasing;
    private bool isGoldSumIncreasing;
    /// <summary>
    /// A single climbing value shared by all three labels. It grows at goldSum/3 per second, so the
    /// sum finishes in about 3 seconds, and the count and award labels stop once it passes their
    /// own totals.
    /// </summary>
    private float goldSpeed;
    private int[] goldBox;
    /// <summary>
    /// Selects the cup sprite, which boxes open, and the GoldBox row. Values of 3 or more open no
    /// boxes and show no star.
    /// </summary>
    public static int ranking = 0;
    private GameObject panel;
    private int shareCount;
    private int shareDayTime;
    /// <summary>
    /// Whole days of the local date counted in ticks. It changes at local midnight and drives the
    /// daily share reset.
    /// </summary>
    private static int Today { get { return (int)(System.DateTime.Today.Ticks / System.TimeSpan.TicksPerDay); } }
    private bool isFirst;
    private Hashtable itemRewardTable;
	/// <summary>
	/// Labels and boxes are looked up by path, which replaces inspector values. Share UI exists
	/// only for Chinese. Otherwise the English title is shown and the finish button moves to x = 0.
	/// </summary>
	void Awake() {

		lbSkill=transform.FindChild("hintBg/lbInfoShow/goldSkill").GetComponent<UILabel>();
		lbCount=transform.FindChild("hintBg/lbInfoShow/goldCount").GetComponent<UILabel>();
		lbAward=transform.FindChild("hintBg/lbInfoShow/goldAward").GetComponent<UILabel>();
		lbSum=transform.FindChild("hintBg/lbInfoShow/goldSum").GetComponent<UILabel>();
		succCup = transform.FindChild("hintInfo/hintTitle/Title1").GetComponent<UISprite>();
		box1=transform.FindChild("hintInfo/boxAward/box1").gameObject;
		box2=transform.FindChild("hintInfo/boxAward/box2").gameObject;
		box3=transform.FindChild("hintInfo/boxAward/box3").gameObject;

		gameBg = transform.parent.FindChild("gameBg").GetComponent<UISprite>();

        if (Localization.language == "Chinese")
        {
            btnShare = transform.FindChild("hintInfo/BtnShare").gameObject;
            UIEventListener.Get(btnShare).onClick = ShareWeChat;
            panelShow = transform.FindChild("hintInfo/ShareLiBao").gameObject;
            spriteG = transform.FindChild("hintInfo/ShareLiBao/lbPanel/Sprite").GetComponent<UISprite>();
            lbShareCount = transform.FindChild("hintInfo/ShareLiBao/lbPanel/lbCount").GetComponent<UILabel>();
		}else {
			transform.FindChild("hintInfo/hintTitle/Title3").gameObject.SetActive(false);
			transform.FindChild("hintInfo/hintTitle/Title3_EN").gameObject.SetActive(true);
			btnFinish.transform.localPosition = new Vector3(0f,-360f,0f);
		}
    }
	void OnEnable () {
        if (GameConfig.Motos.Current.GoldNum>0)
        {
            lbSkill.text = "+" + GameConfig.Motos.Current.GoldNum + "%";
        }
        else
        {
            lbSkill.text = string.Empty;
        }

		// A completed run under TagByTest moves the tag to TagByPurchase and opens the award page
		// with AwardType.Best.
		if(Config.TestDriveTag == Config.TagStatus.TagByTest){
			Config.TestDriveTag = Config.TagStatus.TagByPurchase;
			Config.CurrentAwardType = AwardType.Best;
			transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
		}

		float gameTotalDistance = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString());
		gameTotalDistance += Config.currentPlayDistance;
		PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(),gameTotalDistance);
        star.SetActive(false);
        lbCount.text = "0";
        lbAward.text = "0";
        lbSum.text = "0";
		iWhich = 0;
        goldSpeed = 0;
		isGoldCountIncreasing = true;
		isGoldAwardIncreasing = true;
		isGoldSumIncreasing = true;
		// Example: ranking 0 gives the sprite "win_cup1".
		int cupIndex = ranking + 1;
		succCup.spriteName = "win_cup" + cupIndex;
        UIEventListener.Get(btnFinish).onClick = onClickFinish;
		// The coroutine runs only up to its first 0.3 s wait here, so goldSum and goldBox are set
		// below before any box opens.
		StartCoroutine(showInfo());

		// Puts the box animators into playback mode. winGoldBox sets playbackTime to 0 and calls
		// StopPlayback on each box it opens.
		box1.GetComponent<Animator>().StartPlayback();
		box2.GetComponent<Animator>().StartPlayback();
		box3.GetComponent<Animator>().StartPlayback();
		goldCount = Config.GoldByPlaying;
		goldAward = GameConfig.Modes[GameConfig.Modes.CurrentIndex].NewResult;

		// Example: 120 pickup gold, 80 award and GoldNum 10 give 200 + (int)(10*200/100f) = 220.
		// This is credited to both Gold and GoldByGameOver now; box gold is added later.
		goldSum = goldCount + goldAward;
		goldSum += (int)(GameConfig.Motos.Current.GoldNum * goldSum /100f);
        int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
        gold += goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
        int goldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0);
        goldByGameOver += goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), goldByGameOver);
        PlayerGameStatusSys.Flush();
        // The row is sorted ascending, so boxes reveal their values from smallest to largest. For
        // ranking 3 or more, goldBox keeps its earlier value, but no box is opened.
        if (ranking < 3)
        {
            goldBox = GameConfig.Modes[GameConfig.Modes.CurrentIndex].GoldBox[ranking];
            System.Array.Sort(goldBox);
        }

		gameBg.alpha = 0.001f;

        shareDayTime = PlayerGameStatusSys.GetInt(GameDataKey.ShareDayTime.ToString(), 0);
        isFirst = PlayerGameStatusSys.GetBool(GameDataKey.ShareIsFirst.ToString(), true);
        // On a new day the stored ShareCount is zeroed before it is read. ShareDayTime itself
        // changes only when sharing.
        if (shareDayTime != Today)
        {
            PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), 0);
        }
		shareCount = PlayerGameStatusSys.GetInt(GameDataKey.ShareCount.ToString(), 0);
        // The badge matches what ShareWeChat pays next: ×3 gems before the first share, ×300 gold
        // afterwards.
        if (Localization.language == "Chinese") {
			if (isFirst){
				spriteG.spriteName = "common_icon_gem";
				lbShareCount.text = "×3";
			}else{
				spriteG.spriteName = "common_icon_gold";
				lbShareCount.text = "×300";
			}
		}
	}
	void Start () {
	}
	/// <summary>
	/// The completion event is reported only for Normal races, labelled with 1-based "scene -
	/// mode", e.g. "2 - 5". For ranking 1, box1 and box3 go back to ±230 because showInfo moved
	/// them to ±150.
	/// </summary>
	void onClickFinish(GameObject finsh){
		TalkingDataControl.TDReward(goldSum, RewardType.GamePlayReward ,PropType.Gold);
		if(Config.competitionType==RaceCategory.Normal){
			TalkingDataControl.TDMissionCompleted(GameConfig.Scenes.CurrentIndex+1+" - "+(GameConfig.Modes.CurrentIndex+1));
		}
		if(ranking==1){
			box1.transform.localPosition = new Vector3(-230f,-190f);
			box3.transform.localPosition = new Vector3(230f,-190f);
		}
        panel = transform.gameObject;
        panel.SetActive(false);
		box1.SetActive(false);
		box2.SetActive(false);
		box3.SetActive(false);
		GameControl.StopGame();
		
        // At the last mode, only the scene index advances and the mode index stays. At the last
        // mode of the last scene nothing changes.
        if (GameConfig.Modes.CurrentIndex < GameConfig.Modes.Count-1)
        {
            GameConfig.Modes.CurrentIndex += 1;
        }
        else if (GameConfig.Scenes.CurrentIndex < GameConfig.Scenes.Count - 1)
        {
            GameConfig.Scenes.CurrentIndex += 1;
        }
		// The level page and background sound are switched to here only when ShowAchievement
		// returns false.
		if(!Page7GameOver.ShowAchievement(UIPageName.Page4LevelPage)){
			UISwitcher.SwitchPage(UIPageName.Page4LevelPage);
			ComponentFactory.Get<SoundManager>().PlayBGSound(true);
		}
    }
    /// <summary>
    /// Guarded by iWhich against the row length. Each box adds its value to goldSum and restarts
    /// the sum count-up from the current goldSpeed. It also saves the gold, writes the amount on
    /// the box label and plays its sound.
    /// </summary>
    void winGoldBox(GameObject btn){
        if (iWhich < goldBox.Length)
        {
            goldSum += goldBox[iWhich];
            isGoldSumIncreasing = true;
            int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
            gold += goldBox[iWhich];
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
            int goldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0);
            goldByGameOver += goldBox[iWhich];
            PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), goldByGameOver);
            PlayerGameStatusSys.Flush();
            btn.GetComponent<Animator>().playbackTime = 0;
            btn.GetComponent<Animator>().StopPlayback();
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = goldBox[iWhich].ToString();
            iWhich++;
            btn.GetComponent<UIPlaySound>().Play();
        }
    }
	void Update () {
		// Checked every frame: once a moto purchase has succeeded and PageAward is inactive, the
		// award page opens with AwardType.AcceptedSuccess.
		if(Config.successBuyMoto&&Config.successBuyMotoIndex!=-1&&!transform.parent.parent.FindChild("PageAward").gameObject.activeSelf ){
			Config.CurrentAwardType = AwardType.AcceptedSuccess;
			transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
		}
        if (isGoldCountIncreasing)
        {
            // Example: with goldCount 120 and goldSum 220, goldSpeed rises about 73 per second, so
            // the count label stops after about 1.6 s and the sum after 3 s.
            if (goldSpeed >= goldCount)
            {
                lbCount.text = goldCount.ToString();
                isGoldCountIncreasing = false;
            }
            else
            {
                lbCount.text = ((int)goldSpeed).ToString();
            }
        }

        if (isGoldAwardIncreasing)
        {
            if (goldSpeed >= goldAward)
            {
                lbAward.text = goldAward.ToString();
                isGoldAwardIncreasing = false;
            }
            else
            {
                lbAward.text = ((int)goldSpeed).ToString();
            }
        }
        if (isGoldSumIncreasing)
        {
            goldSpeed += goldSum * Time.deltaTime / 3;
            if (goldSpeed >= goldSum)
            {
                lbSum.text = goldSum.ToString();
                isGoldSumIncreasing = false;
            }
            else
            {
                lbSum.text = ((int)goldSpeed).ToString();
            }
        }
		gameBg.alpha = Mathf.Lerp(gameBg.alpha,1f,Time.deltaTime * 2);
        // Escape finishes only under TagByNormal with no ranking panel showing.
        if( Input.GetKeyDown(KeyCode.Escape)) {
            if (Config.TestDriveTag == Config.TagStatus.TagByNormal && !Config.isScoreRanking)
            {
                onClickFinish(null);
            }
        }
	}
	/// <summary>
	/// After 0.3 s the background appears. Ranking 0 opens three boxes, ranking 1 opens two at
	/// ±150, and ranking 2 opens one, each a second apart. A second later the finish button
	/// appears, and in Chinese the share badge shows unless three shares were already made today.
	/// </summary>
	IEnumerator showInfo(){
        yield return new WaitForSeconds(0.3f);
        panBG.SetActive(true);
        if (ranking == 0)
        {
            
            yield return new WaitForSeconds(0.3f);
            box1.SetActive(true);
            winGoldBox(box1);

            yield return new WaitForSeconds(1f);
            box2.SetActive(true);
            winGoldBox(box2);

            yield return new WaitForSeconds(1f);
            box3.SetActive(true);
            winGoldBox(box3);

        }
        if (ranking == 1)
        {
            
            yield return new WaitForSeconds(0.3f);
            box1.transform.localPosition = new Vector3(-150f, -190f);
            box1.SetActive(true);
            winGoldBox(box1);

            yield return new WaitForSeconds(1f);
            box3.transform.localPosition = new Vector3(150f,-190f);
            box3.SetActive(true);
            winGoldBox(box3);
        }
        if (ranking == 2)
        {
            yield return new WaitForSeconds(0.3f);
            box2.SetActive(true);
            winGoldBox(box2);
        }
        
        yield return new WaitForSeconds(1f);
        btnFinish.SetActive(true);
        if (Localization.language == "Chinese")
        {
            btnShare.SetActive(true);
            if (shareDayTime == Today && shareCount >= 3)
            {
                panelShow.SetActive(false);
            }
            else
            {
                panelShow.SetActive(true);
            }
        }
		
	}
	/// <summary>
	/// Clears isShow, waits 3 s, moves the star to one of the three positions (Random.Range 0–2),
	/// then sets isShow again so FixedUpdate starts the next cycle.
	/// </summary>
	IEnumerator starShow(){
        isShow = false;
		yield return new WaitForSeconds(3f);
        int suiji = Random.Range(0, 3);
        star.transform.localPosition = starPosi[suiji];
        isShow=true;
	}
	void FixedUpdate () {
        if (isShow && ranking < 3)
        {
            star.SetActive(true);
            StartCoroutine(starShow());
        }
	}

    /// <summary>
    /// The first share ever pays 3 emeralds. Later shares pay 300 gold while fewer than 3 shares
    /// are counted for today, and the first share also counts. Example: shares 1–3 pay emeralds,
    /// gold, gold; a fourth still shares and is counted but pays nothing.
    /// </summary>
    void ShareWeChat(GameObject btn) {
          

        if (isFirst)
        {
            isFirst = false;
            PlayerGameStatusSys.SetBool(GameDataKey.ShareIsFirst.ToString(), false);
            int diamondSum = PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString());
            diamondSum += 3;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), diamondSum);
        }
        else if (shareCount < 3)
        {
            int gold = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString());
            gold += 300;
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), gold);
        }
        shareCount++;
        PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), shareCount);
        PlayerGameStatusSys.SetInt(GameDataKey.ShareDayTime.ToString(), Today);
        PlayerGameStatusSys.Flush();

        // The share id defaults to 14 or 15. The first CanReceive achievement, looked up by
        // integer keys 0 to Count-1, replaces it according to its ConditionType. The loop stops at
        // that entry even when its type matches no group, which leaves the default.
        int index = Random.Range(14, 16);
        itemRewardTable = AchievementRewardConfig.getInstance(true).rewardTable;
        for (int i = 0; i < itemRewardTable.Count; i++) {
            AchievementAttribute attr = (AchievementAttribute)itemRewardTable[i];
            if (attr.RewardStatus == Config.RewardDataConfig.CanReceive) {
                if (attr.ConditionType == 3 ||
                    attr.ConditionType == 4 ||
                    attr.ConditionType == 5 ||
                    attr.ConditionType == 13 ||
                    attr.ConditionType == 15 ||
					attr.ConditionType == 17)
				{
                    index = Random.Range(1, 5);
                }
				else if(attr.ConditionType == 7 ||
				        attr.ConditionType == 8 ||
				        attr.ConditionType == 9 ||
				        attr.ConditionType == 10){
					index = Random.Range(5,7);
				}
				else if(attr.ConditionType == 0 ||
				        attr.ConditionType == 1 ||
				        attr.ConditionType == 6 ||
				        attr.ConditionType == 14 ||
						attr.ConditionType == 19)
				{
					index = Random.Range(7,10);
				}
				else if(attr.ConditionType == 2 ||
				        attr.ConditionType == 16 ||
						attr.ConditionType == 18)
				{
					index = Random.Range(10,13);
				}
				else if(attr.ConditionType == 11 ||
					attr.ConditionType == 12 ||
				        attr.ConditionType == 20)
				{	
					index = 13;
				}
                break;
            }
        }

        // After three shares the reward badge is hidden. Otherwise it switches to ×300 gold.
        if (Localization.language == "Chinese")
        {
            if (shareCount >= 3)
            {
                panelShow.SetActive(false);
            }
            else
            {
                spriteG.spriteName = "common_icon_gold";
                lbShareCount.text = "×300";
            }
            ShaerToSNS.ShareWeChat(index.ToString());
        }
    }
    void WaitingTime()
    {
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
    }
}
