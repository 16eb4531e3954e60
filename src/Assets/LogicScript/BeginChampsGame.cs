/*
 * Shows a loading panel for the championship, checks network reachability and reacts to the
 * answer. NetService reports the result asynchronously to callback, which only sets netStatus.
 * Update polls netStatus, handles each result once, and then resets it to 0. On failure the panel
 * shows a retry button. On success it waits for the random delay in timeFinish, and for the
 * WholePeople competition it fetches the ranking and opens the "TimeWaitRank" window. OnEnable and
 * AgainNet both restore the loading layout and start a new check.
 */
using UnityEngine;
using UIDefines;

public class BeginChampsGame : MonoBehaviour
{
    /// <summary>
    /// 0 = nothing to handle, 1 = reachable, -1 = unreachable; written by callback and cleared in
    /// Update once acted on.
    /// </summary>
    private int netStatus=0;
    private float timeFinish;

    private GameObject btnAgain;
    private GameObject lbHint;  //提示lable
    private GameObject imgQuan; //转圈的东东
	
    void Update ()
    {
        if (netStatus != 0)
        {
            if (netStatus == -1)//链接失败
            {
                // Cleared first so the failure layout is applied in a single frame only.
                netStatus = 0;
                //提示没网
                Page3ShowPage.ShowTip(Localization.Get("ExchangeNetwork"));
                transform.FindChild("Sprite").gameObject.SetActive(false);//隐藏菊花
                transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().key = "ConnectNetworkFailed";
                transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().value = Localization.Get("ConnectNetworkFailed");
                btnAgain.SetActive(true);//重试按钮
                // Failure layout sits 30 units higher than the loading layout set in OnEnable and
                // AgainNet, which use y -100 and y 0.
                lbHint.transform.localPosition = new Vector3(-10, -70);
                imgQuan.transform.localPosition = new Vector3(-30, 30);
            }
            else if (Time.time > timeFinish)
            {
                // Success is acted on only after timeFinish, so the spinner stays up for at least
                // the random delay even when the answer comes back at once.
                netStatus = 0;
                // For any other competition type the flag is cleared and nothing else happens
                // here.
                if (Config.competitionType==RaceCategory.WholePeople)
                {
                    RankingControl.GetPeopleRaceRanking(Config.comeType);
                    GameChampionship.showWindows("TimeWaitRank", true);
                }
            }
        }
    }
    void OnEnable()
    {
        btnAgain.SetActive(false);
        lbHint.transform.localPosition = new Vector3(-10, -100);
        imgQuan.transform.localPosition = new Vector3(-30, 0);
        transform.FindChild("Sprite").gameObject.SetActive(true);//菊花
        // The int overload of Range returns 15..49, so the delay is 1.5 to 4.9 seconds.
        timeFinish = Time.time + UnityEngine.Random.Range(15, 50) * 0.1f;
        NetService.IsNetReachable(new NetService.Callback(callback));
        transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().key = "GetChampionshipData";
        transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().value = Localization.Get("GetChampionshipData");
    }

    void Awake()
    {
        lbHint = transform.FindChild("JudgmentDesc").gameObject;
        imgQuan = transform.FindChild("Sprite").gameObject;
        btnAgain = transform.FindChild("BtnAgain").gameObject;
        UIEventListener.Get(btnAgain).onClick = AgainNet;
    }
    void callback(bool isOk)
    {
        if (isOk == true)
        {
            netStatus = 1;
        }
       else
        {
            netStatus = -1;
        }
    }
    void AgainNet(GameObject btn)
    {
        // Repeats OnEnable's setup so a retry looks like a fresh entry to the panel.
        NetService.IsNetReachable(new NetService.Callback(callback));
        btnAgain.SetActive(false);
        lbHint.transform.localPosition = new Vector3(-10, -100);
        imgQuan.transform.localPosition = new Vector3(-30, 0);
        transform.FindChild("Sprite").gameObject.SetActive(true);//菊花
        timeFinish = Time.time + UnityEngine.Random.Range(15, 50) * 0.1f;
        transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().key = "GetChampionshipData";
        transform.FindChild("JudgmentDesc").GetComponent<UILocalize>().value = Localization.Get("GetChampionshipData");
    }
}
