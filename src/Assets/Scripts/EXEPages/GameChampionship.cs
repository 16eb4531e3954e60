/*
 * Hosts the championship windows and lets other pages switch between them through the static
 * showWindows. On enable it hides every child and opens the rename window if no player name is
 * saved, or the competition select window otherwise. Both close buttons and the back key hide
 * every child and then the page itself.
 */
using UnityEngine;

public class GameChampionship : UIPageBase
{
    /// <summary>
    /// These statics are set in Awake, so showWindows needs an instance that has been awoken at
    /// least once.
    /// </summary>
    static GameObject panelLong;
    static GameObject panelShort;
    static GameObject win;

    GameObject btnCloseLong;
    GameObject btnCloseShort;

    void Awake()
    {
        win = gameObject;

        panelShort = transform.FindChild("PanelShort").gameObject;
        panelLong = transform.FindChild("PanelLong").gameObject;

        btnCloseLong = transform.FindChild("PanelLong/btnClose").gameObject;
        btnCloseShort = transform.FindChild("PanelShort/btnClose").gameObject;

        UIEventListener.Get(btnCloseShort).onClick = CloseWinShortBg;
        UIEventListener.Get(btnCloseLong).onClick = CloseWinLongBg;
    }

    void OnEnable()
    {
        hookBackKey();
        // Clears anything left visible from the last session before choosing the first window.
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        string playerName = PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString());
        if (string.IsNullOrEmpty(playerName)) {
            showWindows("Win2Rename", false);
        }
        else {
            showWindows("Win3CompetitionSelect", true);
        }
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    protected override bool OnBack()
    {
        CloseWinLongBg(null);
        return true;
    }

    void CloseWinShortBg(GameObject btn)
    {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);
    }

    void CloseWinLongBg(GameObject btn)
    {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every child, the two backdrop panels included, then activates the named window and one
    /// backdrop: the long one when isLong is true, the short one otherwise.
    /// </summary>
    public static void showWindows(string show, bool isLong)
    {
        for (int i = 0; i < win.transform.childCount; i++) {
            win.transform.GetChild(i).gameObject.SetActive(false);
        }

        win.transform.FindChild(show).gameObject.SetActive(true);

        // The short panel's Sprite is hidden for the rename window on the short panel and for
        // RandomPlayer, and shown in every other case.
        if (show == "Win2Rename" && !isLong) {
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(false);
        }
        else {
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(true);
        }

        if (show == "RandomPlayer") {
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(false);
        }

        if (isLong) {
            panelLong.SetActive(true);
        }
        else {
            panelShort.SetActive(true);
        }
    }
}
