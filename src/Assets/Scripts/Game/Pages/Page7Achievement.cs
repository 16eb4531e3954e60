/*
 * Closing by the Close button or the back key hides the page, switches to PageAfterClosing and
 * restarts background music; Page7GameOver.ShowAchievement sets that static, which otherwise
 * defaults to the level page.
 */
using UnityEngine;

public class Page7Achievement : UIPageBase {
	public static UIPageName PageAfterClosing = UIPageName.Page4LevelPage;
	void Awake () {
		GameObject btnClose = transform.FindChild("Close").gameObject;
		UIEventListener.Get(btnClose).onClick = onClickClose;
	}
	
	void onClickClose (GameObject btn) {
		gameObject.SetActive(false);
		UISwitcher.SwitchPage(PageAfterClosing);
		ComponentFactory.Get<SoundManager>().PlayBGSound(true);
	}
    
    void OnEnable()
    {
        hookBackKey();
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    protected override bool OnBack()
    {
        onClickClose(null);
        return true;
    }
}
