/*
 * Drives the four-tab strip of the reward page. Each tab click is mapped from the clicked object's
 * name to an index, and ChangeTab swaps button sprites, content panels and highlights so that one
 * tab shows. When Localization.language is not "Chinese", Awake hides tabs 2 and 3, disables their
 * page components and spreads tabs 1 and 4 over the freed space. OnEnable toggles the tab-4 badge
 * from a stored date, and other components read the current tab back through GetShowTab.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Page12ChangeControl : MonoBehaviour {
    /// <summary>
    /// Tab4's Prompt badge. Awake caches it so OnEnable can show or hide it without a lookup.
    /// </summary>
    private GameObject Lottery;
    /// <summary>
    /// Last index passed to ChangeTab. It stays -1 until the first call, so GetShowTab reports -1
    /// before any tab was chosen.
    /// </summary>
    private int Index = -1;
    private void Awake() {
        // Outside the Chinese layout only tabs 1 and 4 stay visible. Both are moved to x = -130
        // and x = 130 at y = 290, their Background and HighLight sprites are widened to 200, and
        // their Prompt badge is moved to (100, 20) to fit.
        GameObject obj = transform.FindChild("Tab1").gameObject;
        int width = 200;
        if (Localization.language != "Chinese")
        {
            obj.transform.localPosition = new Vector3(-130, 290, 0);
            UISprite sprite =obj.transform.FindChild("Background").GetComponent<UISprite>();
            sprite.width = width;
            sprite = obj.transform.FindChild("HighLight").GetComponent<UISprite>();
            sprite.width = width;
            GameObject prompt = obj.transform.FindChild("Prompt").gameObject;
            prompt.transform.localPosition = new Vector3(100, 20, 0);   
        }
        // Handlers are attached even to tabs that get hidden below; a hidden tab cannot be
        // clicked, so its content is reachable only through a direct ChangeTab call.
        UIEventListener.Get(obj).onClick = OnTabChange;

        obj = transform.FindChild("Tab2").gameObject;
        if (Localization.language != "Chinese") {
            // Tabs 2 and 3 are hidden together with their page components, OnlineRewardPage and
            // GameExchangePage, so those components stop updating for a tab the player cannot
            // reach.
            obj.SetActive(false);
            GetComponent<OnlineRewardPage>().enabled = false;
        }
        UIEventListener.Get(obj).onClick = OnTabChange;

        obj = transform.FindChild("Tab3").gameObject;
        if(Localization.language != "Chinese")
        {
            obj.SetActive(false);
            GetComponent<GameExchangePage>().enabled=false;   
        }
        UIEventListener.Get(obj).onClick = OnTabChange;

        obj = transform.FindChild("Tab4").gameObject;
        if (Localization.language != "Chinese") {
            obj.transform.localPosition = new Vector3(130, 290, 0);
            UISprite sprite = obj.transform.FindChild("Background").GetComponent<UISprite>();
            sprite.width = width;
            sprite = obj.transform.FindChild("HighLight").GetComponent<UISprite>();
            sprite.width = width;
            GameObject prompt = obj.transform.FindChild("Prompt").gameObject;
            prompt.transform.localPosition = new Vector3(100, 20, 0);
        }
        UIEventListener.Get(obj).onClick = OnTabChange;
        // Looked up by path after the layout changes, so it picks up the Prompt that was moved for
        // tab 4.
        Lottery = transform.FindChild("Tab4/Prompt").gameObject;
    }


    void OnEnable()
    {
        // Reads the stored IsTodayFirstLottery date, which defaults to DateTime.MinValue when
        // absent. Any date other than today's local date, including the default, shows the badge.
        // Example: stored yesterday → badge on; stored today → badge off.
        if (PlayerGameStatusSys.Get<System.DateTime>(GameDataKey.IsTodayFirstLottery.ToString(), System.DateTime.MinValue).Date != System.DateTime.Now.Date)
        {
            Lottery.SetActive(true);
        }
        else
        {
            Lottery.SetActive(false);
        }
    }

    private void OnTabChange(GameObject obj)
    {
        // Dispatch goes by GameObject name, so renaming a tab object in the scene breaks its
        // click; names other than Tab1–Tab4 are ignored.
        switch (obj.name)
        { 
            case "Tab1":
                ChangeTab(1);
                break;
            case "Tab2":
                ChangeTab(2);
                break;
            case "Tab3":
                ChangeTab(3);
                break;
            case "Tab4":
                ChangeTab(4);
                break;
       }

    }


    /// <summary>
    /// Sets the selected tab's button to the reward_tab2 sprite and every other tab to reward_tab1,
    /// and activates only the matching Content panel under ContentBgSprite and the matching
    /// HighLight. Example: ChangeTab(3) shows Content3 and Tab3/HighLight and hides the other three
    /// of each. Index is stored first, so a value outside 1–4 is recorded and returned by
    /// GetShowTab while the visuals stay as they were.
    /// </summary>
    public void ChangeTab(int index)
    {
        Index = index;
        switch (index)
        { 
            case 1:
                transform.FindChild("Tab1").GetComponent<UIButton>().normalSprite = "reward_tab2";
                transform.FindChild("Tab2").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab3").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab4").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("ContentBgSprite/Content1").gameObject.SetActive(true);
                transform.FindChild("ContentBgSprite/Content2").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content3").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content4").gameObject.SetActive(false);
                transform.FindChild("Tab1/HighLight").gameObject.SetActive(true);
                transform.FindChild("Tab2/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab3/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab4/HighLight").gameObject.SetActive(false);
                break;
            case 2:
                transform.FindChild("Tab1").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab2").GetComponent<UIButton>().normalSprite = "reward_tab2";
                transform.FindChild("Tab3").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab4").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("ContentBgSprite/Content1").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content2").gameObject.SetActive(true);
                transform.FindChild("ContentBgSprite/Content3").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content4").gameObject.SetActive(false);
                transform.FindChild("Tab1/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab2/HighLight").gameObject.SetActive(true);
                transform.FindChild("Tab3/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab4/HighLight").gameObject.SetActive(false);
                break;
            case 3:
                transform.FindChild("Tab1").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab2").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab3").GetComponent<UIButton>().normalSprite = "reward_tab2";
                transform.FindChild("Tab4").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("ContentBgSprite/Content1").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content2").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content3").gameObject.SetActive(true);
                transform.FindChild("ContentBgSprite/Content4").gameObject.SetActive(false);
                transform.FindChild("Tab1/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab2/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab3/HighLight").gameObject.SetActive(true);
                transform.FindChild("Tab4/HighLight").gameObject.SetActive(false);

                break;
            case 4:
                transform.FindChild("Tab1").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab2").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab3").GetComponent<UIButton>().normalSprite = "reward_tab1";
                transform.FindChild("Tab4").GetComponent<UIButton>().normalSprite = "reward_tab2";
                transform.FindChild("ContentBgSprite/Content1").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content2").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content3").gameObject.SetActive(false);
                transform.FindChild("ContentBgSprite/Content4").gameObject.SetActive(true);
                transform.FindChild("Tab1/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab2/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab3/HighLight").gameObject.SetActive(false);
                transform.FindChild("Tab4/HighLight").gameObject.SetActive(true);
                break;
        
        }

    
    }

    /// <summary>
    /// Page12LoginAwards.Update reads this every frame to decide whether the guide hand is shown.
    /// </summary>
    public int GetShowTab()
    {
        return Index;
    }


}
