/*
 * Draws the in-play dashboard while Config.CurrentMode is MainPlayMode: the background, the score,
 * a needle driven by speed and the current gear icon. Start builds every rect from texture sizes
 * times GUIConfig.scalingY, so the panel scales with screen height only and keeps its proportions.
 * OnGUI reads speed and gear from the MotorAI that ComponentFactory returns. GearAnim changes
 * gearRect across calls so the gear icon pulses larger and back.
 */
using UnityEngine;
using System.Runtime;
public class Panel : MonoBehaviour
{
    public Texture2D bg_panel;
    public Texture2D finger;
    public Texture2D[] gears;
    GUIStyle mphStyle;
    GUIStyle scoreStyle;
    Rect bg_panelRect;
    Rect fingerRect;
    Rect gearRect;
    Rect scoreRect;
    Rect mphRect;
    float panelWidth, panelHeight;
    //指针旋转角度
    Vector2 pivotPoint;
    float rotAngle;
    //速度
    int speed;

    //存储齿轮位置
    private float gearleft = 0;
    private float geartop = 0;

    float maxWidth, maxHeight;
    float currentWidth, currentHeight;
    float gearLeft, gearTop;
    float oriWidth, oriHeight;
    private int lastGear;
    public Font AFPEPSI_;
    public Font DS_DIGIT;
    private float offsetRect = 2;
    private float offsetX = 0.85f;      // 0.75*1024/900
    private float offsetY = 1.14f;
    private bool isPlay = true;

    void Start()
    {
        panelWidth = bg_panel.width*GUIConfig.scalingY;
        panelHeight = bg_panel.height * GUIConfig.scalingY;
        bg_panelRect = new Rect(0, 0, panelWidth, panelHeight);
        scoreRect = new Rect(panelWidth * 0.08f, panelHeight / 1.3f, 100 * GUIConfig.scalingY, 16.6f * GUIConfig.scalingY); //修改时请同步修改Font Size
        mphRect = new Rect(panelWidth / 2.4f, panelHeight / 3.1f, 33 * GUIConfig.scalingY, 16.6f * GUIConfig.scalingY); //修改时请同步修改Font Size
        fingerRect = new Rect(panelWidth / 2 - (finger.width * GUIConfig.scalingY) / 1.42f, panelHeight / 2 - finger.height * GUIConfig.scalingY * 0.75f, finger.width*GUIConfig.scalingY, finger.height*GUIConfig.scalingY);
        gearRect = new Rect(panelWidth * 0.65f, panelHeight / 1.35f, gears[0].width * GUIConfig.scalingY, gears[0].height*GUIConfig.scalingY);
        // The rotation pivot is 0.755 of the needle height below the needle rect's top and 4.1
        // scaled pixels left of the panel centre; it reads fingerRect.y, so it must be built after
        // fingerRect.
        pivotPoint = new Vector2(panelWidth / 2 - 4.1f * GUIConfig.scalingY, fingerRect.y + finger.height * GUIConfig.scalingY * 0.755f);
        mphStyle = new GUIStyle();
        mphStyle.normal.textColor = Color.green;
        mphStyle.font = AFPEPSI_;
        mphStyle.fontSize = (int)(16 * GUIConfig.scalingY);
        mphStyle.alignment = TextAnchor.MiddleCenter;

        scoreStyle = new GUIStyle();
        scoreStyle.normal.textColor = new Color(1, 0.87f, 0f);
        scoreStyle.font = DS_DIGIT;
        scoreStyle.fontSize = (int)(32 * GUIConfig.scalingY);
        scoreStyle.alignment = TextAnchor.MiddleCenter;

        //闪烁参数
        maxWidth = gearRect.width + 40 * GUIConfig.scalingY;        // 设置齿轮最大宽度
        maxHeight = gearRect.height + 40 * GUIConfig.scalingY;      // 设置齿轮最大高度
        currentWidth = gearRect.width;
        currentHeight = gearRect.height;

        oriWidth = gearRect.width;
        oriHeight = gearRect.height;
        gearLeft = gearRect.x;
        gearTop = gearRect.y;

    }

    void OnGUI()
    {
        
        //ui area
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            //计分牌
            GUI.DrawTexture(bg_panelRect, bg_panel);
            // In WholePeople races the score comes from the player's own ranking entry, otherwise
            // from the running play score; both are truncated to an int.
            if (Config.competitionType == RaceCategory.WholePeople)
            {
                GUI.Label(scoreRect, ((int)(RankingControl.Myself.Score)).ToString(), scoreStyle);
            }
            else
            {
                GUI.Label(scoreRect, ((int)Config.currentPlayScore).ToString(), scoreStyle);
            }
 

            //km/h
            speed = (int)((ComponentFactory.Get<MotorAI>().GetCurrentSpeed() * 3.6f * 0.6213712f + 0.001f) * 1.6f);
            
            GUI.Label(mphRect,"KM",mphStyle);


            // GearAnim runs before the gear draw so this pass shows the updated rect; gear numbers
            // start at 1, so gear 1 draws gears[0].
            GearAnim(ComponentFactory.Get<MotorAI>().GetGear());

            //齿轮
            GUI.DrawTexture(gearRect, gears[ComponentFactory.Get<MotorAI>().GetGear() - 1]);

            //转动速度计指针
            rotAngle = (float)speed - 20 - 90;
            // speed is the motor speed times 3.6, 0.6213712 and 1.6 (about 3.58), truncated, so 20
            // gives 71 and a needle angle of 71 - 110 = -39 degrees. RotateAroundPivot changes the
            // GUI matrix, so only draws after it, here just the needle, are rotated.
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
            GUI.DrawTexture(fingerRect, finger);
        }
    }
    /// <summary>
    /// Runs once per OnGUI call, which can happen more than once a frame, so the pulse advances per
    /// call and not per second. A gear change sets isPlay, and the rect then grows 2 pixels a step
    /// while moving 0.85 left and 1.14 up until it reaches the maximum size. It then shrinks by the
    /// same steps back to the starting size. With scalingY 1 the growth lasts 20 steps.
    /// </summary>
    void GearAnim(int currentGear)
    {
        if (lastGear != currentGear)                                // 更换齿轮只执行一次动画
        {
            isPlay = true;                                          
            lastGear = currentGear;                                 
        }
        if (gearRect.width < maxWidth && gearRect.height < maxHeight && isPlay)
        {
            currentWidth += offsetRect;
            currentHeight += offsetRect;
            gearLeft -= offsetX;
            gearTop -= offsetY;
            gearRect.Set(gearLeft, gearTop, currentWidth, currentHeight);
        }
        else
        {
            isPlay = false;
            if (gearRect.width > oriWidth && gearRect.height > oriHeight)
            {
                currentWidth -= offsetRect;
                currentHeight -= offsetRect;
                gearLeft += offsetX;
                gearTop += offsetY;
                gearRect.Set(gearLeft, gearTop, currentWidth, currentHeight);
            }
        }

    }
}
