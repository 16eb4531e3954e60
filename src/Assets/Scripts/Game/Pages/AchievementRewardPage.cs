using UnityEngine;

//成就页（Pages/Page13Achievement）：列出所有成就，领取奖励
public class AchievementRewardPage : UIPageBase
{
    /// <summary>
    /// Set before opening to scroll to that row. It is reset to 0 after each open.
    /// </summary>
    public static int itemPosIndex = 0;                             //打开时显示的行

    private const float RowHeight = 120f;

    private Transform grid;
    private GameObject[] items;
    private GameObject[] buttons;
    private GameObject msg;

    void Awake()
    {
        UIEventListener.Get(transform.FindChild("Close").gameObject).onClick = onClickClose;
        msg = transform.FindChild("Msg").gameObject;
        grid = transform.FindChild("Grid");

        // Grid must hold children Item0..Item{count-1}, each with a Button. Rows are placed
        // RowHeight apart.
        int count = AchievementRewardConfig.getInstance(true).rewardTable.Count;
        items = new GameObject[count];
        buttons = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = grid.FindChild("Item" + i).gameObject;
            items[i].transform.localPosition = new Vector3(0, -RowHeight * i, 0);
            buttons[i] = items[i].transform.FindChild("Button").gameObject;
            UIEventListener.Get(buttons[i]).onClick = onClickReceive;
        }
    }

    void OnEnable()
    {
        hookBackKey();
        msg.SetActive(false);
        Refresh();
        // Clamped to a valid row. Moving the grid up by RowHeight * row brings that row to the
        // top, e.g. row 3 moves it to 360.
        int row = Mathf.Clamp(itemPosIndex, 0, items.Length - 1);
        grid.localPosition = new Vector3(0, RowHeight * row, 0);
        itemPosIndex = 0;
    }

    void OnDisable()
    {
        unhookBackKey();
        // Drops a pending HideMsg; OnEnable hides the message again anyway.
        CancelInvoke("HideMsg");
    }

    protected override bool OnBack()
    {
        onClickClose(null);
        return true;
    }

    void onClickClose(GameObject button)
    {
        gameObject.SetActive(false);
        Config.RewardDataConfig.updateRewardCount = true;
    }

    void onClickReceive(GameObject button)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == button)
            {
                // Refreshing first makes Receive see the status computed from the current
                // statistics.
                AchievementRewardConfig config = AchievementRewardConfig.getInstance(true);
                if (config.Receive(i))
                {
                    AchievementAttribute attr = (AchievementAttribute)config.rewardTable[i];
                    msg.transform.FindChild("Label").GetComponent<UILabel>().text =
                        Localization.Get("Rewarded") + " " + attr.RewardTitle + " x" + attr.RewardAmount;
                    msg.SetActive(true);
                    // Repeated claims restart the 2-second timer instead of hiding early.
                    CancelInvoke("HideMsg");
                    Invoke("HideMsg", 2f);
                }
                // Runs even when Receive fails, so the row shows the current status.
                Refresh();
                return;
            }
        }
    }

    void HideMsg()
    {
        msg.SetActive(false);
    }

    //刷新每一行的显示
    private void Refresh()
    {
        AchievementRewardConfig config = AchievementRewardConfig.getInstance(true);
        for (int i = 0; i < items.Length; i++)
        {
            AchievementAttribute attr = (AchievementAttribute)config.rewardTable[i];
            Transform item = items[i].transform;
            item.FindChild("Title").GetComponent<UILabel>().text = attr.RewardTitle;
            item.FindChild("Desc").GetComponent<UILabel>().text = attr.RewardDesc;
            // Capped at the target, e.g. progress 150 of 100 shows "100/100".
            item.FindChild("Progress").GetComponent<UILabel>().text = Mathf.Min(attr.Progress, attr.Target) + "/" + attr.Target;
            item.FindChild("Reward").GetComponent<UILabel>().text = "x" + attr.RewardAmount;
            item.FindChild("Reward/Icon").GetComponent<UISprite>().spriteName =
                attr.RewardProp == PropType.Emerald ? "common_icon_gem" : "common_icon_gold";

            // Received rows hide the button and show the received sprite. Other rows keep the
            // button, enabled only when claimable.
            bool received = attr.RewardStatus == Config.RewardDataConfig.HasReceived;
            buttons[i].SetActive(!received);
            item.FindChild("HasReceivedSprite").gameObject.SetActive(received);
            if (!received)
            {
                bool canReceive = attr.RewardStatus == Config.RewardDataConfig.CanReceive;
                buttons[i].GetComponent<UIButton>().isEnabled = canReceive;
                buttons[i].transform.FindChild("Label").GetComponent<UILabel>().text =
                    Localization.Get(canReceive ? "Available" : "Unavailable");
            }
        }
    }
}
