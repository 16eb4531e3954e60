using UnityEngine;

/// <summary>
/// 暂停界面（Page17MainPage/GamePause）：继续游戏
/// </summary>
public class GamePause : MonoBehaviour
{
    void Awake()
    {
        UIEventListener.Get(transform.FindChild("BtnContinue").gameObject).onClick = OnContinue;
    }

    /// <summary>
    /// 结束 Page17MainPage.onClickPauseButton 的暂停
    /// </summary>
    public void OnContinue(GameObject btn)
    {
        // Undoes each setting onClickPauseButton made: mode, time scale and audio pause.
        gameObject.SetActive(false);
        Config.CurrentMode = GameMode.MainPlayMode;
        Time.timeScale = 1f;
        AudioListener.pause = false;
    }
}
