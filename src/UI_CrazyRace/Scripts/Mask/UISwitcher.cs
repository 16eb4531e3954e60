/*
 * Shows one page under "Camera/Pages" at a time and remembers where Back should lead. SwitchPage
 * records, for each target page, the page it was opened from. trunToPage then updates the current
 * and last names, swaps which page object is active and toggles the shared title menu. Back first
 * offers the key to UIPageBase's list, then uses fixed routes for some pages, the recorded origin
 * for others, and otherwise the last page. Awake must run before any static call, since every
 * lookup goes through trPages.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwitcher : MonoBehaviour 
{
	private static Transform currActivePage = null;

	private static Transform trPages = null;

	private static UIPageName currPageName = UIPageName.None;

	private static UIPageName lastPageName = UIPageName.None;

	/// <summary>
	/// Maps each page to the page it was last opened from through SwitchPage.
	/// </summary>
	private static Dictionary<UIPageName,UIPageName> dictCurrPrev = new Dictionary<UIPageName, UIPageName>(); 

    private const string menuObjectName = "TitleMenuButton";

    public static float aspectRatio = 1;

	void Awake ()
	{
		ComponentFactory.Register(this);

		trPages = this.transform.FindChild("Camera/Pages");

		// The inverse of the page root's x scale: a scale of 0.5 gives 2. UIKeepAspect reads this
		// value.
		aspectRatio = 1 / trPages.localScale.x;
	}

	// Use this for initialization
	void Start ()
	{
		SwitchPage(UIPageName.Page1HomePage);
	}
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            // On the home page, Escape asks to quit instead of going back.
            if (currPageName == UIPageName.Page1HomePage)
			{
                Config.showQuit = true;
			}
			else
			{
				Back();
			}
		}
	}

	private static void showTitleMenu()
	{
		showTitleMenu (true);
	}

	private static void showTitleMenu(bool isShow)
	{
		Transform tr = trPages.FindChild(menuObjectName);

		if(tr.gameObject.activeSelf != isShow)
		{
			tr.gameObject.SetActive(isShow);
		}
	}

	public static GameObject GetPage(UIPageName pageName)
	{
		return trPages.FindChild(pageName.ToString()).gameObject;
	}

	public static void SwitchPage(UIPageName pageName)
	{
		SwitchPage (pageName,true);
	}

	public static void SwitchPage(UIPageName pageName, bool acceptReturnBack)
	{
		// Requesting the current page does nothing, and its recorded origin stays as it was.
		if(pageName == currPageName)
        {
            return;
        }
        
        if (acceptReturnBack)
        {
            // A later request to the same page overwrites the origin; with acceptReturnBack false,
            // any earlier entry is kept.
            dictCurrPrev[pageName] = currPageName;
        }

		trunToPage(pageName);
	}

    public void GameOverDelay(float delay)
    {
        // Invoke looks the method up by name after delay seconds, so SwitchToGameOver must keep
        // that name.
        Invoke("SwitchToGameOver", delay);
    }

    private void SwitchToGameOver()
    {
        // Normal races go to the game-over page. Other race types only activate the championship
        // overlay, and currPageName does not change.
        if (Config.competitionType == RaceCategory.Normal)
        {
            SwitchPage(UIPageName.Page7GameOver);
        }
        else
        {
            ComponentFactory.Get<Page17MainPage>().Reset();
            trPages.FindChild("ChampionshipGameOver").gameObject.SetActive(true);
        }
    }

	//切换页面
	private static void trunToPage(UIPageName pageName)
	{
        if (pageName == UIPageName.Page17MainPage)
        {
            Config.CurrentMode = GameMode.MainPlayMode;
        }
        else if (pageName == UIPageName.Page7GameOver)
        {
            ComponentFactory.Get<Page17MainPage>().ResetBySaveme();

            // Coming from the refit page, a game-over request lands on the show page instead,
            // after ResetBySaveme has already run.
            if (currPageName == UIPageName.Page11RefitPage)
            {
                pageName = UIPageName.Page3ShowPage;
            }
        }
        // lastPageName changes even when the target object is already active; Back's default case
        // relies on it.
        lastPageName = currPageName;
		currPageName = pageName;
		
		Transform pageTrans = trPages.FindChild (pageName.ToString ());

		if(currActivePage == null || pageTrans.gameObject.name != currActivePage.name)
		{
			//Switch page
			if(currActivePage != null && currActivePage.gameObject.activeSelf )
			{
				currActivePage.gameObject.SetActive(false);
			}
		
			if(!pageTrans.gameObject.activeSelf )
			{
                pageTrans.gameObject.SetActive (true);
            }
			currActivePage = pageTrans;

            // These four pages hide the title menu, and every other page shows it.
            if (pageName == UIPageName.Page1HomePage || pageName == UIPageName.Page2NewbiePacks || pageName == UIPageName.Page17MainPage || pageName == UIPageName.Page7GameOver)
            {
                showTitleMenu(false);
            }
            else
            {
                showTitleMenu();
            }
		}
	}

	public static void Back()
	{
		// A hooked page whose OnBack returns true consumes the key, and no page changes.
		if (UIPageBase.Back ())
            return;

		switch(currPageName)
		{
            case UIPageName.Page3ShowPage:
                trunToPage(UIPageName.Page1HomePage);
                break;
			case UIPageName.Page4LevelPage:
				trunToPage(UIPageName.Page3ShowPage);
				break;
			case UIPageName.Page10BuyMoto:
				trunToPage(UIPageName.Page3ShowPage);
				break;
			
			case UIPageName.Page7GameOver:
            case UIPageName.Page17MainPage:
            case UIPageName.Page2NewbiePacks:
				//NOTHING
				break;

			default:
				// Back calls trunToPage directly, so going back records nothing. For example,
				// after Page8Gold is opened from Page3ShowPage, Back from Page8Gold returns to
				// Page3ShowPage.
				if(dictCurrPrev.ContainsKey(currPageName))
				{
					trunToPage(dictCurrPrev[currPageName]);
				}
				else
				{
	                trunToPage(lastPageName);
				}
				break;

		}
	}
}

/// <summary>
/// Page lookups use ToString, so each name must match a child object under Pages. None (-1) means
/// no page.
/// </summary>
public enum UIPageName
{
	Page1HomePage,	
	Page2NewbiePacks,
	Page3ShowPage,
	Page4LevelPage,
	Page5InternetPage,
	Page6NetworkPage,
	Page7GameOver,	
	Page8Gold,
	Page9Achievement,
	Page10BuyMoto,
	Page11RefitPage,
	Page12DemoComplete,
	Page13UnlockMoto,
	Page14Competitions,
	Page15Competition,
	Page16CompetitionPage_Get,
	Page17MainPage,
    Page18StorePage,
	None = -1
}
