/*
 * Plays the menu music in a loop on this object's AudioSource and applies the saved sound setting
 * as the global AudioListener volume. Awake loads Config.isPlaySound before Start calls
 * PlayBGSound, so the first play already uses the saved setting.
 */
using UnityEngine;

//菜单背景音乐：开始时自己播放，进入比赛前关闭，回到菜单再打开
public class SoundManager : MonoBehaviour
{
    public AudioClip menuMusic;                                     //菜单音乐（场景中设定）

    private AudioSource source;

    void Awake()
    {
        ComponentFactory.Register(this);
        source = GetComponent<AudioSource>();
        source.clip = menuMusic;
        source.loop = true;
        //保存的声音设置，通过 AudioListener.volume 控制所有声音
        Config.isPlaySound = PlayerGameStatusSys.GetBool(GameDataKey.IsPlaySound.ToString(), true);
    }

    void Start()
    {
        PlayBGSound(true);
    }

    public void PlayBGSound(bool menu)
    {
        // The volume is reapplied on every call, so a change to Config.isPlaySound takes effect at
        // the next call.
        AudioListener.volume = Config.isPlaySound ? 1 : 0;
        if (menu)
        {
            // The isPlaying check keeps a return to the menu from restarting music that is already
            // playing.
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
        else
        {
            source.Stop();
        }
    }
}
