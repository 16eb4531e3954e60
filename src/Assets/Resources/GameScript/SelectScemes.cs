/*
 * Scene picker with four buttons mapped to scene indexes 0 to 3. OnEnable shows or hides the lock
 * overlay on buttons 2 to 4 from each scene's unlock flag and leaves button 1 as it is. A click
 * stores the index in both GameConfig.Scenes.CurrentIndex and the static
 * UnLockAllScenes.scenesIndex. It then opens the start window for the race category or, for a
 * locked scene, the unlock dialog.
 */
using UnityEngine;

public class SelectScemes : MonoBehaviour
{
    private GameObject btnScenes1;
    private GameObject btnScenes2;
    private GameObject btnScenes3;
    private GameObject btnScenes4;
    private int currScenes; //选择关卡
    UILabel lblockDesc;    
    void Awake()
    {       
        btnScenes1 = transform.FindChild("BtnScenes1").gameObject;
        UIEventListener.Get(btnScenes1).onClick = BtnScenes1;
        btnScenes2 = transform.FindChild("BtnScenes2").gameObject;
        UIEventListener.Get(btnScenes2).onClick = BtnScenes2;
        btnScenes3 = transform.FindChild("BtnScenes3").gameObject;
        UIEventListener.Get(btnScenes3).onClick = BtnScenes3;
        btnScenes4 = transform.FindChild("BtnScenes4").gameObject;
        UIEventListener.Get(btnScenes4).onClick = BtnScenes4;        
    }
    void Update()
    {
    }
    private void BtnScenes1(GameObject btn)
    {        
        currScenes = 0;
        SelectScenes();
    }
    private void BtnScenes2(GameObject btn)
    {
        currScenes = 1;
        SelectScenes();
    }
    private void BtnScenes3(GameObject btn)
    {
        currScenes = 2;
        SelectScenes();
    }
    private void BtnScenes4(GameObject btn)
    {
        currScenes = 3;
        SelectScenes();
    }
    void OnEnable()
    {
        // Scene i maps to button i+1; for example, scene 2 toggles BtnScenes3/lock.
        for (int i = 1; i < 4; i++)
        {
            if (GameConfig.Scenes[i].Unlocked == true)
            {
                transform.FindChild("BtnScenes" + ( i+1) + "/lock").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("BtnScenes" + (i+1) + "/lock").gameObject.SetActive(true);
            }
        }
    }
    private void SelectScenes()
    {
        // Set before any window opens because the unlock dialog reads scenesIndex in its OnEnable;
        // CurrentIndex changes even for a locked scene.
        UnLockAllScenes.scenesIndex = currScenes;
        GameConfig.Scenes.CurrentIndex = currScenes;
        if (GameConfig.Scenes[currScenes].Unlocked == true)
        {
       
            // WholePeople goes straight to Win8BeginGame; other categories first match an
            // opponent.
            if (Config.competitionType == RaceCategory.WholePeople) 
            {
                GameChampionship.showWindows("Win8BeginGame", false);
            }
            else
            {
                GameChampionship.showWindows("RandomPlayer", false);
            }        
        }
        else
        {
            GameChampionship.showWindows("Win7UnlockScenes", false);
        }
    }
}
