/*
 * Screen metrics for GUI layout: scale factors against a 640 by 1024 reference, the screen centre
 * and a full-screen rect, fixed at class initialisation, plus the live aspect ratio.
 */
using UnityEngine;

public class GUIConfig
{
    public const float maxBGWidth = 640f;
    public const float maxBGHeight = 1024f;
    public static float scalingX = Screen.width / maxBGWidth;
    public static float scalingY = Screen.height / maxBGHeight;
    public static Vector2 vectorCenter = new Vector2(Screen.width/2, Screen.height/2);
    public static Rect rectScreen = new Rect(0, 0, Screen.width, Screen.height);

    public static float ScreenScale 
    {
        get 
        {
            return (float)Screen.width / (float)(Screen.height);
        }
    }
}
