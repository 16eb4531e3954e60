/*
 * Shows the results panel while a people's race waits to be ranked. It counts down to 12 hours
 * after the competition start stored for the entry type (Gold or Emerald), refreshing once a
 * second. It builds one ranking row per player by reusing the first grid row for rank 1 and
 * cloning it for the rest. On enable it credits play gold and adds Config.currentPlayScore to the
 * stored ranking total. OnDisable destroys the clones and keeps the template, so the next enable
 * starts from a single row.
 */
using UnityEngine;
using System.Collections.Generic;
using UIDefines;
using System;

public class ChampionGameWaitTime : MonoBehaviour
{
    public const int ItemStartPos = 0;
    /// <summary>
    /// Rows sit at y = ItemStartPos - ItemHeight * i, e.g. the fourth row (i = 3) at -225.
    /// </summary>
    public const int ItemHeight = 75;
    private GameObject[] items;
    private GameObject grid;
    private GameObject item0;
    private GameObject item;
    private GameObject btnAgain;
    private int index = -1;
    private UILabel time;
    private UILabel lbJuli;
    private UILabel lbGold;
    private UILabel lbScore;
    private List<PlayerInfo> InfoList;
    private PlayerInfo players;
    private float acceptTime;

    private DateTime CompetitionStartTime;

    private int gold;       //得到的金额数
    void Awake()
    {
        time = transform.FindChild("TimeWait/Sprite/LbTime").GetComponent<UILabel>();
        grid = transform.FindChild("RankShow/UIGrid").gameObject;
        item0 = grid.transform.GetChild(0).gameObject;

        lbJuli = transform.FindChild("LbInfoShow/LbJuli").GetComponent<UILabel>();
        lbGold = transform.FindChild("LbInfoShow/LbGold").GetComponent<UILabel>();
        lbScore = transform.FindChild("LbInfoShow/LbScore").GetComponent<UILabel>();
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = btnAgainGame;
    }
    void Update()
    {
        // The countdown text is rebuilt at most once per second rather than every frame.
        if (Time.time - acceptTime >= 1.0f)
        {
            time.text = NetService.TimeLeftText(CompetitionStartTime);
            acceptTime = Time.time;
        }
    }

    void OnEnable()
    {
        if (Config.comeType == GameComeType.Gold)
        {
            // When no start is stored, DateTime.MinValue is returned.
            CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionGoldStartTime.ToString(), DateTime.MinValue);
        }
        if (Config.comeType == GameComeType.Emerald)
        {
            CompetitionStartTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionJewelStartTime.ToString(), DateTime.MinValue);
        }
        // The deadline shown is 12 hours after the stored start.
        CompetitionStartTime = CompetitionStartTime.AddHours(12);
        InfoList = RankingControl.GetPeopleRaceRanking(Config.comeType);
        items = new GameObject[InfoList.Count];
        acceptTime = Time.time;
        Init();

        //金币加成数
        gold = Config.GoldByPlaying;
        GameConfig.Products.GoldCount += gold;
        //增加积分
        int totalScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString(), 0);
        // This panel adds the run's currentPlayScore, while lbJuli below shows
        // RankingControl.Myself.Score.
        totalScore += (int)Config.currentPlayScore;
        PlayerGameStatusSys.SetInt(GameDataKey.TotalRankingScore.ToString(), totalScore);
        PlayerGameStatusSys.Flush();

        lbScore.text = (int)Config.currentPlayScore + "";
        lbGold.text = gold + "";


        lbJuli.text = ((int)(RankingControl.Myself.Score)).ToString();
    }
    void OnDisable()
    {
        // The template is recognised by name; clones are named "ItemRank" + i, so they never
        // match. Destroy takes effect at frame end, so child indices do not shift during the loop.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (grid.transform.GetChild(i).name != item0.name)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
        }
    }
    void Init()
    {
        for (int i = 0; i < InfoList.Count; i++)
        {
            players = InfoList[i];
            // Row 0 reuses the template. Clones copy its state, including the active Ico1, so all
            // five rank icons are hidden on each clone before the right one is shown.
            if (i == 0)
            {
                item = item0;
            }
            else
            {
                item = Instantiate(item0) as GameObject;

                for (int rank = 1; rank < 6; rank++)
                {
                    item.transform.FindChild("RankIco/Ico" + rank).gameObject.SetActive(false);
                }
                item.transform.parent = grid.transform;
                item.name = "ItemRank" + i;
            }
            // Position, rotation and scale are reset because reparenting can leave the clone's
            // local transform changed.
            item.transform.localPosition = new Vector3(0, ItemStartPos - ItemHeight * i, 0);
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = new Vector3(1, 1, 1);

            // The first three rows show medal icons 1–3. Later rows show a numbered badge, Ico5
            // for the player and Ico4 for others, with rank i + 1, e.g. index 4 shows "5".
            if (i == 0)
            {
                item.transform.FindChild("RankIco/Ico1").gameObject.SetActive(true);
            }
            else if (i == 1)
            {
                item.transform.FindChild("RankIco/Ico2").gameObject.SetActive(true);
            }
            else if (i == 2)
            {
                item.transform.FindChild("RankIco/Ico3").gameObject.SetActive(true);
            }
            else
            {
                if (players.IsMyself)
                {
                    item.transform.FindChild("RankIco/Ico5").gameObject.SetActive(true);
                    item.transform.FindChild("RankIco/Ico5/Label").GetComponent<UILabel>().text = (i + 1).ToString();
                }
                else
                {
                    item.transform.FindChild("RankIco/Ico4").gameObject.SetActive(true);
                    item.transform.FindChild("RankIco/Ico4/Label").GetComponent<UILabel>().text = (i + 1).ToString();

                }
            }
            item.transform.FindChild("LbName").GetComponent<UILabel>().text = players.Name;
            item.transform.FindChild("LbScore").GetComponent<UILabel>().text = ((int)players.Score).ToString();

            // ImageIndex selects a head sprite from UIPublic.HeadIcon, and its atlas and sprite
            // name are copied to the row.
            UISprite sprite = UIPublic.HeadIcon[players.ImageIndex];
            item.transform.FindChild("Head/Icon").GetComponent<UISprite>().atlas = sprite.atlas;
            item.transform.FindChild("Head/Icon").GetComponent<UISprite>().spriteName = sprite.spriteName;
            if (players.IsMyself)
            {
                // The player's own row is tinted green-cyan so it stands out from the cyan rows.
                item.transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color(0f, 1f, 154f / 256f, 1f);//青绿
            }
            else
            {
                item.transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color(0f, 1f, 1f, 1f);//蓝色
            }


        }
    } 

    void btnAgainGame(GameObject btn)
    {
       // Hides the whole result window and starts a new game directly, instead of returning to a
       // menu page.
       transform.parent.parent.gameObject.SetActive(false);
       ComponentFactory.Get<SoundManager>().PlayBGSound(false);
       GameControl.PlayGame();
    }
}
