/*
 * Shows a 50-row ranking with two tabs: the global top list and a window of rows ending just
 * before the player's own place. Awake clones one template row into 50. OnEnable shows a progress
 * sprite and starts a timer, and Update opens the world tab once ranking data has loaded and more
 * than two seconds have passed, or shows a timeout tip after eight. Both tabs refill the same
 * items array and then call ScrollViewConfig, which moves the panel to the top of the list or to
 * the player's row.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageRankingView : UIPageBase
{
	public static int myWorldRankingIndex = 25;
	/// <summary>
	/// Row count built in Awake and filled by both tabs; the rank numbers in GetMyWorldRankingData
	/// are computed from it.
	/// </summary>
	private const int listCount = 50;
	private RankingAttributeConfig rankingConfig;
	private bool isWorldRankingShowed;
	private bool isTipShowed;
	private float startTime;
	/// <summary>
	/// The scroll view's y position as laid out in the scene, read once in Awake; ScrollViewConfig
	/// measures the drag from it.
	/// </summary>
	private float scrollOffsetY;
	private int totalRankingScore;

	private GameObject tab1;
	private GameObject tab2;
	private GameObject grid;
	private GameObject scrollView;
	private GameObject progress;
	private GameObject[] items = new GameObject[listCount];

	void Awake ()
	{
		UIEventListener.Get(transform.FindChild("Header/CloseButton").gameObject).onClick = this.OnClickCloseButton;

		tab1 = transform.FindChild("Body/Tab1").gameObject;
		UIEventListener.Get(tab1).onClick = this.OnClickWorldRankingButton;

		tab2 = transform.FindChild("Body/Tab2").gameObject;
		UIEventListener.Get(tab2).onClick = this.OnClickMyWorldRankingButton;

		ButtonBgChange(tab2, tab1);

		GameObject item0 = transform.FindChild("Body/ScrollView/UIGrid/Item0").gameObject;
		
		// Clones Item1 to Item49 from Item0, each 41 units higher than Item0 times its index; for
		// example, Item5 sits at Item0's y plus 205.
		for (int i = 1; i < listCount; ++i)
		{
			GameObject item = (GameObject)GameObject.Instantiate(item0);
			item.name = "Item" + i;
			item.transform.parent = item0.transform.parent;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3( 0, item0.transform.localPosition.y + i * 41 , 0);
		}
		
		// Filled in reverse, so items[0] is Item49, the highest clone, and items[49] is Item0;
		// list index 0 (rank 1) lands in the top row.
		for(int i = 0; i < listCount; ++i)
		{
			items[i] = transform.FindChild("Body/ScrollView/UIGrid/Item"+(listCount - i - 1)).gameObject;
		}
		
		scrollView = transform.FindChild("Body/ScrollView").gameObject;
		scrollOffsetY = scrollView.transform.localPosition.y;
		grid = transform.FindChild("Body/ScrollView/UIGrid").gameObject;
		progress = transform.FindChild("ProgressSprite").gameObject;
	}

	private void OnEnable()
	{
		hookBackKey();
		
		// Read again on every enable, so the player's window uses the latest stored score.
		totalRankingScore = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString());
		
		startTime = Time.time;
		
		isTipShowed = false;
		
		isWorldRankingShowed = false;

		progress.SetActive(true);

		scrollView.SetActive(false);

		rankingConfig = RankingAttributeConfig.GetInstance();
	}

	private void Update ()
	{

		// isWorldRankingShowed latches this to once per enable; data that arrives after the
		// eight-second tip still opens the world tab.
		if( (Time.time - startTime) > 2.0f && RankingAttributeConfig.isGetXmlOver && !isWorldRankingShowed)
		{
			if (progress.activeSelf)
			{
				progress.SetActive(false);
			}
			OnClickWorldRankingButton(null);
			isWorldRankingShowed = true;

		}
		
		// The timeout tip fires once and only hides the progress sprite; it does not block the
		// check above.
		if( (Time.time - startTime) > 8.0f && !RankingAttributeConfig.isGetXmlOver && !isTipShowed)
		{
			if (progress.activeSelf)
			{
				progress.SetActive(false);
			}
			Page3ShowPage.ShowTip(Localization.Get("TimeOut"));
			isTipShowed = true;
		}
	}

	private void OnDisable()
	{
		unhookBackKey();
	}

	protected override bool OnBack ()
	{
		OnClickCloseButton(null);
		return true;
	}
	
	private void OnClickCloseButton (GameObject button)
	{
		gameObject.SetActive(false);
	}

	private void OnClickWorldRankingButton(GameObject button)
	{
		ButtonBgChange(tab2, tab1);

		GetWorldRankingData();

		ScrollViewConfig(scrollOffsetY);
	}

	private void OnClickMyWorldRankingButton(GameObject button)
	{		
		// Ignored until the world tab has been shown, so the player window is never built before
		// the data has loaded.
		if (!isWorldRankingShowed)
		{
			return;
		}
		
		ButtonBgChange(tab1, tab2);

		GetMyWorldRankingData();

		// Scrolls to the player's row; for example, a cellHeight of 41 and a MyRow of 30 move the
		// panel to y 1230.
		ScrollViewConfig(grid.GetComponent<UIGrid>().cellHeight * RankingControl.MyRow);
	}

	private void GetWorldRankingData()
	{
		List<PlayerInfo> rankingList = rankingConfig.GetWorldRankingData();

		if (rankingList.Count != 0)
		{
			if(!scrollView.activeSelf)
			{
				scrollView.SetActive(true);
			}
			
			// update scrollview
			for ( int i=0; i<listCount; ++i)
			{
				// Rows past the end of the list are hidden, so a 10-entry list shows items 0 to 9
				// only.
				items[i].SetActive(i < rankingList.Count);
				if (i >= rankingList.Count)
				{
					continue;
				}
				PlayerInfo playerInfo = rankingList[i];
				
				items[i].transform.FindChild("Number").gameObject.SetActive(true);
				items[i].transform.FindChild("Number/Label").GetComponent<UILabel>().text = (i+1).ToString();
				// The world tab shows the rank in the Number badge and clears NumberLabel; the
				// player tab does the reverse.
				items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = string.Empty;
				items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = playerInfo.Name;
				items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)playerInfo.Score).ToString();
				
				// Alternates Background1 and Background2 by row parity, so neighbouring rows
				// differ.
				if (i%2==0)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(true);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				else if (i%2==1)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(true);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				
				// Only ranks 1 to 3 get a cup and the first badge style; all other rows hide the
				// cup.
				if(i<3)
				{
					items[i].transform.FindChild("CupSprite").gameObject.SetActive(true);
					
					switch (i)
					{
					case 0:
						items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_gold";
						break;
					case 1:
						items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_silver";
						break;
					case 2:
						items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_copper";
						break;
					default:
						break;
					}

					items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label1";
				}
				else
				{
					items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);

					items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label2";
				}		
			}
		}
		else
		{
			if(scrollView.activeSelf)
			{
				scrollView.SetActive(false);
			}

			Page3ShowPage.ShowTip(Localization.Get("NoRankingData"));
		}
	}

	private void GetMyWorldRankingData()
	{
		// rankingNum is the player's place computed against the world list; if it is zero or the
		// window is empty, the tab shows the no-data tip instead.
		List<PlayerInfo> rankingList = RankingControl.GetMyWorldRanking(listCount, totalRankingScore);
		
		int rankingNum = RankingControl.GetMyWorldRankingNum(rankingConfig.GetWorldRankingData());
		
		if (rankingList.Count != 0 && rankingNum != 0)
		{
			if(!scrollView.activeSelf)
			{
				scrollView.SetActive(true);
			}
			
			// update scrollview
			for ( int i=0; i<listCount; ++i)
			{
				// Each of the listCount rows is filled and shown; nothing is hidden here, as it is
				// in the world tab.
				PlayerInfo playerInfo = rankingList[i];
				
				items[i].SetActive(true);
				items[i].transform.FindChild("Number").gameObject.SetActive(false);			
				// Ranks count up to rankingNum minus one; for example, with rankingNum 120, row 0
				// shows 70 and row 49 shows 119.
				items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (rankingNum - listCount + i).ToString();
				items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = playerInfo.Name;
				items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)playerInfo.Score).ToString();
				
				
				if (i%2==0)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(true);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				else if (i%2==1)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(true);
					items[i].transform.FindChild("Background3").gameObject.SetActive(false);
				}
				
				// The player's own row replaces the alternating background with Background3.
				if( playerInfo.IsMyself)
				{
					items[i].transform.FindChild("Background1").gameObject.SetActive(false);
					items[i].transform.FindChild("Background2").gameObject.SetActive(false);
					items[i].transform.FindChild("Background3").gameObject.SetActive(true);
				}

				items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);
			}
		}
		else
		{
			if(scrollView.activeSelf)
			{
				scrollView.SetActive(false);
			}

			Page3ShowPage.ShowTip(Localization.Get("NoRankingData"));
		}
	}

	/// <summary>
	/// Makes btn2 the selected tab: its button is disabled so it can't be pressed again and its
	/// HighLight is shown, while btn1 is re-enabled and unhighlighted.
	/// </summary>
	private void ButtonBgChange(GameObject btn1, GameObject btn2)
	{
		btn1.GetComponent<UIButton>().isEnabled = true;
		btn2.GetComponent<UIButton>().isEnabled = false;
		btn1.transform.FindChild("HighLight").gameObject.SetActive(false);
		btn2.transform.FindChild("HighLight").gameObject.SetActive(true);
	}

	/// <summary>
	/// Moves the panel to y = height and sets its clip offset to the opposite of the distance from
	/// scrollOffsetY, so the visible area stays in place while the content scrolls. For example,
	/// with scrollOffsetY 100 and height 1330 the clip offset y becomes -1230, and height equal to
	/// scrollOffsetY resets it to zero.
	/// </summary>
	private void ScrollViewConfig(float height) 
	{
		scrollView.transform.localPosition = new Vector3( 0, height, 0);
		Vector3 dragAmount = new Vector3(scrollView.transform.localPosition.x, scrollView.transform.localPosition.y - scrollOffsetY, scrollView.transform.localPosition.z);
		scrollView.transform.GetComponent<UIPanel>().clipOffset = -dragAmount;
	}
}
