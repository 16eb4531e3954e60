// Stand-in for the WeChat share plug-in: logs the share request.
using UnityEngine;

public static class ShaerToSNS
{
    public static void ShareWeChat(string pictureIndex)
    {
        Debug.Log("Share: WeChat picture " + pictureIndex);
    }
}
