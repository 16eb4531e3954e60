/*
 * Keeps the boss HP bar over the boss by projecting the HP anchor to screen pixels and scaling
 * them to UI size. It fills the bar from Config.currentBossHP over the mode's full life. Example:
 * 7 of 10 fills 0.7 and shows "70%".
 */
using UnityEngine;
using UIDefines;

public class BossHP : MonoBehaviour
{

    public static bool Visiable = false;
    private UISprite value;
    private UILabel text;
    private Vector3 screenPos;
    void Awake()
    {
       value = transform.FindChild("Value").GetComponent<UISprite>();
        text = transform.FindChild("Text").GetComponent<UILabel>();

    }
    void Update()
    {
        screenPos = Camera.main.WorldToScreenPoint(ComponentFactory.Get<Boss>().HP.position);

        transform.localPosition = new Vector3(screenPos.x * GUIConfig.maxBGWidth / Screen.width, screenPos.y * GUIConfig.maxBGHeight / Screen.height, 0);
        value.fillAmount = Config.currentBossHP / (float)GameConfig.Modes.Current.FinishCondation;
        text.text = ((int)(value.fillAmount * 100)) + "%" ;
    }
}
