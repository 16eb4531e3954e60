/*
 * Opponent-matching screen. OnEnable starts the head animation and a network check whose callback
 * sets netStatus, and Update reacts to that value. An unreachable network shows a retry label and
 * button. A reachable one waits until a random finish time, then shows the generated PK opponent
 * and starts the game one second later.
 */
using UnityEngine;

public class RandomPlayer : MonoBehaviour {
    private UISprite spHead;
    private UILabel lbName;
    private GameObject btnAgain;
    /// <summary>
    /// 0 means nothing pending, 1 reachable and -1 unreachable; Update resets it to 0 so each
    /// result is handled once.
    /// </summary>
    private int netStatus;
    private float timeFinish;

	// Use this for initialization
	void Awake () {
        lbName = transform.FindChild("PlayName").GetComponent<UILabel>();
        spHead = transform.FindChild("Head/Icon2").GetComponent<UISprite>();
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = AgainNet;
	}
	
	// Update is called once per frame
	void Update () {
        if (netStatus != 0)
        {
            if (netStatus == -1)
            {	               
                netStatus = 0;
                lbName.text = Localization.Get("NetworkAgain");
                btnAgain.SetActive(true);
            }
            else if (Time.time > timeFinish)
            {
                netStatus = 0;
                transform.FindChild("Head").GetComponent<Animator>().StopPlayback();
                transform.FindChild("Head").GetComponent<Animator>().playbackTime = 0;
                transform.FindChild("Head").GetComponent<Animator>().enabled = false;
                RankingControl.CreatePKPlayer();
                lbName.text = RankingControl.PKPlayer.Name;
                // Copies the atlas and sprite of the child named after the opponent's ImageIndex
                // onto the displayed Icon2 sprite; for example, 3 reads Head/Icon3.
                spHead.atlas = transform.FindChild("Head/Icon" + RankingControl.PKPlayer.ImageIndex).GetComponent<UISprite>().atlas;
                spHead.spriteName = transform.FindChild("Head/Icon" + RankingControl.PKPlayer.ImageIndex).GetComponent<UISprite>().spriteName;
                Invoke("BegainGame", 1.0f );
            }
        }
	}
    void OnEnable()
    {
        transform.FindChild("Head").GetComponent<Animator>().enabled =true;
        lbName.text = Localization.Get("GetRandomPlayerData");
        btnAgain.SetActive(false);
        // Integer Random.Range excludes 50, so the wait lasts 1.5 to 4.9 seconds.
        timeFinish = Time.time + Random.Range(15, 50) * 0.1f;        
        NetService.IsNetReachable(callback);
    }
    private void BegainGame()
    {     
		// In ElitePK the gold join flag is cleared for Gold entries and the jewel flag for any
		// other entry type.
		if(Config.competitionType==RaceCategory.ElitePK)
		{
			if(Config.comeType==GameComeType.Gold)
			{
				PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkGold.ToString(),false);
			}
			else
			{
				PlayerGameStatusSys.SetBool(GameDataKey.IsJoinPkJewel.ToString(),false);
			}				
		}		
		ComponentFactory.Get<SoundManager>().PlayBGSound(false);
        GameControl.PlayGame();
    }
    private void callback(bool isOk)
    {
        if (isOk)
        {
            netStatus = 1;
        }
        else
        {
            netStatus = -1;
        }
    }
    private void  AgainNet(GameObject btn)
    {
        NetService.IsNetReachable(callback);
        btnAgain.SetActive (false);
    }	
}
