/*
 * Runs the countdown panel shown when a level is failed. A radial fill drains over three seconds
 * while a star circles a background, and a hint label shows how far the player was from the goal.
 * The save button spends the current emerald price from saved player data, raises the next price,
 * counts the save and resumes play through GameControl.PlayBySaveMe. If the balance is too low, it
 * starts a product payment or opens the store page instead. Skip, also triggered by Escape, hides
 * the panel's grandparent and shows the sibling "failed" panel. DifferData builds the
 * remaining-amount text for the hint.
 */
using UnityEngine;

public class GameOverSaveMe : MonoBehaviour {
	public UISprite blue;
	public GameObject star;
	public GameObject roraBg;
	public GameObject btnSaveMe;
	public GameObject btnSkip;
    public UILabel lbSaveMeHint;
    public UILabel lbDiamonds;
	public GameObject panel;
	public  static float rmb;
	private string goods;
	private int modeIndex;

	/// <summary>
	/// Click handlers are wired once here. For languages other than Chinese, the skip button
	/// background and the title are swapped to their _EN variants.
	/// </summary>
	void Start () {
		UIEventListener.Get(btnSaveMe).onClick=SaveMe;
		UIEventListener.Get(btnSkip).onClick=Skip;
        if (Localization.language != "Chinese")
        {
            btnSkip.transform.FindChild("Background").gameObject.SetActive(false);
            btnSkip.transform.FindChild("Background_EN").gameObject.SetActive(true);
            transform.parent.FindChild("hintTitle/Title").gameObject.SetActive(false);
            transform.parent.FindChild("hintTitle/Title_EN").gameObject.SetActive(true);
        }
	}
	/// <summary>
	/// Runs each time the panel is shown. It resets the star and the fill to full, and re-reads
	/// both labels by path, which replaces whatever was assigned in the inspector.
	/// </summary>
	void OnEnable() {
		star.transform.localPosition=new Vector3(4f,80f,0f);
		star.transform.localRotation=new Quaternion(0f,0f,0f,1f);
		star.SetActive(true);
		blue=GetComponent<UISprite>();
		blue.fillAmount=1f;
		lbSaveMeHint=transform.parent.FindChild("lbInfoShow/Label").GetComponent<UILabel>();
		lbDiamonds=transform.FindChild("lbzh").GetComponent<UILabel>();
		lbDiamonds.text="×"+Config.currentEmerald;
		modeIndex=GameConfig.Modes.CurrentIndex;
        // Boss mode uses the BossFaildHint template with the boss HP left as a percentage. Every
        // other mode uses FaildHint with the remaining amount plus a unit.
        if (GameConfig.Modes.CurrentType == ModeType.Boss)
        {
            lbSaveMeHint.text = string.Format(Localization.Get("BossFaildHint"), DifferData(modeIndex, GameConfig.Modes.CurrentType));
        }
        else
        {
            lbSaveMeHint.text = string.Format(Localization.Get("FaildHint"), DifferData(modeIndex, GameConfig.Modes.CurrentType));
        }
	}
	    private void Update() {
        // The fill loses deltaTime/3 per frame, so it goes from 1 to 0 in about 3 seconds. The
        // star turns 120 degrees per second around roraBg, making one full circle in that time.
        // Reaching zero only hides the star; it does not skip by itself.
        if (blue.fillAmount > 0f) {
            blue.fillAmount -= Time.deltaTime / 3f;
            star.transform.RotateAround(roraBg.transform.position, Vector3.back, Time.deltaTime * 360f / 3f);
        }else {
            star.SetActive(false);
        }
        // Skip ignores its argument, so passing null here is fine.
        if( Input.GetKeyDown(KeyCode.Escape)) {
            Skip(null);
        }
	}
	void SaveMe(GameObject btnSave){
		int diamondSum=PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString());
        // Example: with a balance of 5 and a price of 4, the balance becomes 1 and the next price
        // becomes 7. A price of 8 becomes 10, because the price is capped at 10.
        if (diamondSum >= Config.currentEmerald) {
            diamondSum -= Config.currentEmerald;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), diamondSum);
            
			// curEm keeps the price actually paid, because Config.currentEmerald is raised before
			// the purchase is reported below.
			int curEm = Config.currentEmerald;
            if (Config.currentEmerald + 3 <= 10) {
                Config.currentEmerald += 3;
            } else {
                Config.currentEmerald = 10;
            }
            int cc = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString(), 0);
			cc += 1;
            PlayerGameStatusSys.SetInt(GameDataKey.SaveMeCount.ToString(), cc);
            // Saved data is flushed before the panel hides and play resumes.
            PlayerGameStatusSys.Flush();
            panel = transform.parent.parent.gameObject;
			panel.SetActive(false);
			GameControl.PlayBySaveMe();
            Config.currentSavemeCount++;
            TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.SaveMePur.ToString(), Config.currentSavemeCount,curEm, PropType.Emerald);
		}else {

			// The product lookup gets the fixed value 20 for one channel id, and the current price
			// otherwise.
			ProductAttribute pa = null;
			if (Config.channelId == ChannelID.SouGou){
				pa = GameConfig.Products.GetProduct(0, 20);
			}else{
				pa = GameConfig.Products.GetProduct(0, Config.currentEmerald);
			}
			if (pa != null){
				// On this path no emeralds are spent and play is not resumed by this method.
				pa.Pay(null, null, null);
			}else{
				UISwitcher.SwitchPage(UIPageName.Page18StorePage);
			}
		}
	}
	/// <summary>
	/// Hides the grandparent panel and activates the "failed" child of the great-grandparent.
	/// </summary>
	void Skip(GameObject btnSkip){
		panel=transform.parent.parent.gameObject;
		panel.SetActive(false);
		panel=transform.parent.parent.parent.FindChild("failed").gameObject;
		panel.SetActive(true);
	}
    /// <summary>
    /// 根据关卡类型显示不同的剩余距离、量、分数、金币等
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="modeIndex">Mode index.</param>
    /// <param name="mType">M type.</param>
    public static string DifferData(int modeIndex, ModeType mType)
    {
        // The unit text is picked from GameConfig.Modes.Current's type, while the value branch is
        // picked from mType. The callers here pass CurrentType, so the two agree. Boss leaves the
        // unit empty, and an unmatched mType returns an empty string. Example: with
        // FinishCondation 1000 in Distance mode and 640.7 travelled, the distance is cast to 640,
        // giving "360" plus the unit.
        string str = string.Empty;
        string tempStr = string.Empty;
        switch (GameConfig.Modes.Current.ModeType)
        {
            case ModeType.Distance:
                tempStr = Localization.Get("Mi");
                break;
            case ModeType.OverCar:
                tempStr = Localization.Get("Liang");
                break;
            case ModeType.Score:
                tempStr = Localization.Get("Feng");
                break;
            case ModeType.PerfectOverCar:
                tempStr = Localization.Get("Liang");
                break;
            case ModeType.Gold:
                tempStr = Localization.Get("JinBi");
                break;
            case ModeType.Boss:
                break;
        }
        int currentScore = (int)Config.currentPlayScore;
        if (mType == ModeType.Distance)
        {

            str = (GameConfig.Modes[modeIndex].FinishCondation - (int)Config.currentPlayDistance) + tempStr;
        }
        else if (mType == ModeType.OverCar)
        {

            str = (GameConfig.Modes[modeIndex].FinishCondation - Config.currentPlayOverCar) + tempStr;
        }
        else if (mType == ModeType.PerfectOverCar)
        {

            str = (GameConfig.Modes[modeIndex].FinishCondation - Config.currentProfectOverCar) + tempStr;
        }
        else if (mType == ModeType.Score)
        {
            str = (GameConfig.Modes[modeIndex].FinishCondation - currentScore) + tempStr;
        }
        else if (mType == ModeType.Gold)
        {

            str = (GameConfig.Modes[modeIndex].FinishCondation - Config.GoldByPlaying) + tempStr;
        }
        else if (mType == ModeType.Boss)
        {
            // Gives the percentage of boss HP left, truncated by the int cast. Example: HP 37.5 of
            // 150 gives 37.5*100/150 = 25, shown as "25%".
            str = (int)(Config.currentBossHP * 100f / GameConfig.Modes[modeIndex].FinishCondation) + "%" + tempStr;
        }
        return str;
	}
}
