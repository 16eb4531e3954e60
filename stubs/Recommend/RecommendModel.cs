// Stand-in for the cross-promotion (recommend) SDK: logs, never delivers pictures, opens nothing.
using UnityEngine;

public static class RecommendModel
{
    public delegate void RefreshHandler(Texture2D corner, Texture2D quit);

    public static void Init(RefreshHandler handler)
    {
        Debug.Log("Recommend: init");
    }

    public static void OpenRecommend()
    {
        Debug.Log("Recommend: open");
    }
}
