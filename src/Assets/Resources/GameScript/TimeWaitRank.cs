/*
 * Waiting screen with a countdown and the race ranking. OnEnable reads the stored competition
 * start for the entry type, sets the deadline 12 hours later, fetches the ranking and builds one
 * row per entry through Init. Update rewrites the countdown at most once per second. The template
 * item0 serves as the first row and clones of it serve for the rest; OnDisable destroys the clones
 * so the next enable rebuilds the list. The start button plays the game directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class TimeWaitRank : MonoBehaviour
{
    public const int ItemStartPos = 0;
    /// <summary>
    /// Vertical spacing of ranking rows in grid units.
    /// </summary>
    public const int ItemHeight = 92;
    private GameObject[] items;
    private GameObject grid;
    private GameObject item0;
    private GameObject item;
    private GameObject btnStart;
    private UILabel time;
    private List<PlayerInfo> InfoList;	
    private PlayerInfo players;
    /// <summary>
    /// Time.time of the last countdown refresh.
    /// </summary>
    private float acceptTime;
    private DateTime CompetitionStartTime;

    private void Awake()
    {
        time = transform.FindChild("TimeWait/Sprite/LbTime").GetComponent<UILabel>();
        grid = transform.FindChild("RankShow/ScrollViewPanel/UIGrid").gameObject;
        item0 = grid.transform.GetChild(0).gameObject;
        btnStart = transform.FindChild("BtnStart").gameObject;
        UIEventListener.Get(btnStart).onClick = GameStart;
    }
    void Update()
    {
        if (( Time.time - acceptTime) >= 1.0f)
        {

			time.text = NetService.TimeLeftText(CompetitionStartTime);
             acceptTime = Time.time;
        }       
    }
    void OnEnable()
    {
		// Gold and Emerald entries each read their own stored start time, falling back to
		// DateTime.MinValue when none is stored; for any other entry type neither key is read.
		if(Config.comeType==GameComeType.Gold)
		{
			CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionGoldStartTime.ToString(), DateTime.MinValue);

		}
		if(Config.comeType==GameComeType.Emerald)
		{
			CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionJewelStartTime.ToString(), DateTime.MinValue);
		}
		// The deadline is the start plus 12 hours; for example, a start at 08:00 counts down to
		// 20:00.
		CompetitionStartTime = CompetitionStartTime.AddHours(12);
		InfoList = RankingControl.GetPeopleRaceRanking(Config.comeType);
		items = new GameObject[InfoList.Count];
		// Resetting the timer here means the label first updates one second after enabling.
		acceptTime = Time.time;
		Init();
    }
    void Start()
    {
        
    }
    void OnDisable()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
			// Clones are renamed ItemRank1, ItemRank2 and so on, so matching on item0's name
			// spares only the template; Destroy is deferred to the end of the frame, so childCount
			// does not shrink during the loop.
			if(grid.transform.GetChild(i).name!=item0.name)
			{
				Destroy(grid.transform.GetChild(i).gameObject);
			}
        }      
    }
    private void Init()
    {
        for (int i = 0; i < InfoList.Count; i++)
        {
            players = InfoList[i];
            if (i == 0)
            {
                item = item0;
            }
            else
            {
                // A clone copies whatever icons and cup item0 shows, so all of them are switched
                // off before the right one is enabled.
                item = Instantiate(item0) as GameObject;
                item.transform.FindChild("RankIco/Ico1").gameObject .SetActive(false);
                item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(false);
                item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(false);
                item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(false);
                item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(false);
                item.transform.FindChild("Cup/Cup1").gameObject.SetActive(false);
                item.transform.FindChild("Cup/Cup2").gameObject.SetActive(false);
                item.transform.FindChild("Cup/Cup3").gameObject.SetActive(false);
                item.transform.FindChild("Cup/Cup4").gameObject.SetActive(false);
                item.transform.parent = grid.transform;
                item.name = "ItemRank" + i;
            }
            // Rows stack downward; for example, i = 3 sits at y = -276.
            item.transform.localPosition = new Vector3(0f, ItemStartPos - ItemHeight * i, 0f);
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            // The top three show a medal icon and cup; below that, the player's own row uses Ico5
            // and others Ico4, each labelled with the 1-based rank, so i = 4 shows 5.
            if (i == 0)
            {
                item.transform.FindChild("RankIco/Ico1").gameObject.SetActive(true);
                item.transform.FindChild("Cup/Cup1").gameObject.SetActive(true);
            }
            else if (i == 1)
            {
                item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(true);
                item.transform.FindChild("Cup/Cup2").gameObject.SetActive(true);
            }
            else if (i == 2)
            {
                item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(true);
                item.transform.FindChild("Cup/Cup3").gameObject.SetActive(true);
            }
            else if (players.IsMyself)//是自己的位置(排名)
            {
                item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(true);
                item.transform.FindChild("RankIco/Ico5/Label").GetComponent<UILabel>().text = (i + 1).ToString();
            }
            else
            {
                item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(true);
                item.transform.FindChild("RankIco/Ico4/Label").GetComponent<UILabel>().text = (i + 1).ToString();
            }
            item.transform.FindChild("LbName").GetComponent<UILabel>().text = players.Name;
            // The int cast drops any fraction of the score.
            item.transform.FindChild("LbScore").GetComponent<UILabel>().text = ((int)players.Score).ToString();
            UISprite p = UIPublic.HeadIcon[players.ImageIndex];
            item.transform.FindChild("pic").GetComponent<UISprite>().atlas = p.atlas;
            item.transform.FindChild("pic").GetComponent<UISprite>().spriteName = p.spriteName;
            //改变底层颜色
            if (players.IsMyself)//是自己的位置(排名)
            {
                // The player's own row is tinted green and every other row cyan, even inside the
                // top three.
                item.transform.FindChild("ItemLight").GetComponent<UISprite>().color = new Color(0f, 1f, 0.6015625f, 1.0f);
            }
            else
            {
                item.transform.FindChild("ItemLight").GetComponent<UISprite>().color = new Color(0, 1f, 1f, 1.0f);
            }
        }
    }
    private  void GameStart(GameObject obj)
    {
		ComponentFactory.Get<SoundManager>().PlayBGSound(false);
        GameControl.PlayGame();
    }    
}
