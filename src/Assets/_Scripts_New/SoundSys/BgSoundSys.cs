/*
 * Plays one-shot game sounds and the game-over sound, driven by the static audio_mode request that
 * other code sets. Start looks up four AudioSources by GameObject name. Each Update first enables
 * or disables all of them from Config.isPlaySound. While not crashed and in MainPlayMode, the
 * requested clip is loaded on first use and played; while crashed, the game-over clip plays once.
 */
using UnityEngine;
using System.Runtime;
public class BgSoundSys : MonoBehaviour {
    private AudioClip gold;
    private AudioClip letter;
    private AudioClip overCar;
    private AudioClip gameOver;
    private AudioClip item;
    private AudioSource goldSource;
    private AudioSource letterSource;
    private AudioSource overCarSource;
    private AudioSource gameOverSource;
    public static int audio_mode = 0; //0-no sound 1-gold 2-letter 3-item get 4-大蓝车
    public static int motoStatus;
    public static bool motoMusicStatus;
    private bool isGameOver;

    void Start()
    {
        goldSource = (AudioSource)GameObject.Find("goldSource").GetComponent(typeof(AudioSource));
        letterSource = (AudioSource)GameObject.Find("letterSource").GetComponent(typeof(AudioSource));
        overCarSource = (AudioSource)GameObject.Find("overCarSource").GetComponent(typeof(AudioSource));
        gameOverSource = (AudioSource)GameObject.Find("GameOver").GetComponent(typeof(AudioSource));
    }

    void Update()
    {
        // Returning here leaves audio_mode untouched, so a request made while sound is off plays
        // once sound is turned back on.
        if (!Config.isPlaySound)
        {
            overCarSource.enabled = false;
            goldSource.enabled = false;
            letterSource.enabled = false;
            gameOverSource.enabled = false;
            return;
        }
        else
        {
            overCarSource.enabled = true;
            goldSource.enabled = true;
            letterSource.enabled = true;
            gameOverSource.enabled = true;
        }
        
        //游戏音乐
        if (!Config.isCrash)
        {
            // Clearing this whenever the game is not crashed lets the game-over sound play again
            // on the next crash.
            isGameOver = false;
            GameMode mode = Config.CurrentMode;  
            switch (mode)
            {
                case GameMode.MainPlayMode:
                    // A request plays only if its source is idle. On a later frame, while the
                    // source is still playing, audio_mode is reset to 0, so each request plays
                    // once. If the source is already busy when the request arrives, the request is
                    // dropped without playing. Example: audio_mode 1 with goldSource idle plays
                    // gold this frame, then becomes 0 on the next frame while gold is still
                    // playing.
                    switch (audio_mode)
                    {
                        case 1:
                            //播放金币音      
                            if (!goldSource.audio.isPlaying)
                            {
                                // Clips are loaded from resources only on first request and kept
                                // in these fields for later frames.
                                if (gold == null)
                                {
                                    gold = Resource.LoadResource("Sound/gold") as AudioClip;
                                }
                                goldSource.audio.clip = gold;
                                goldSource.Play();
                            }
                            else
                            {
                                audio_mode = 0; //没有语音播放时才播放金币音
                            }
                            break;
                        case 2:  //播放字母语音    
                            if (!letterSource.audio.isPlaying)
                            {
                                if (letter == null)
                                {
                                    letter = Resource.LoadResource("Sound/letter") as AudioClip;
                                }
                                letterSource.audio.clip = letter;
                                letterSource.Play();
                            }
                            else
                            {
                                audio_mode=0; //没有语音播放时才播放字母语音
                            }
                            break;
                        // Item sounds share letterSource with letter voices, so an item request is
                        // dropped while a letter voice plays, and the reverse.
                        case 3:
                            //播放道具音
                            if (!letterSource.audio.isPlaying)
                            {
                                if (item == null)
                                {
                                    item = Resource.LoadResource("Sound/item") as AudioClip;
                                }
                                letterSource.audio.clip = item;
                                letterSource.Play();
                            }
                            else
                            {
                                audio_mode = 0; //没有语音播放时才播放道具音
                            }
                            break;
                        case 4:
                            //播放大蓝车被撞声
                            if (!overCarSource.audio.isPlaying)
                            {
                                if (overCar == null)
                                {
                                    overCar = Resource.LoadResource("Sound/addScore") as AudioClip;
                                }
                                overCarSource.audio.clip = overCar;
                                overCarSource.Play();
                            }
                            else
                            {
                                audio_mode = 0; //没有语音播放时才播放大蓝车被撞声
                            }
                            break;
                       
                    }
                    break;
                
            }
        }
        else
        {
            // isGameOver lets the game-over clip start only once per crash, even after it
            // finishes; looping is turned off so it plays through a single time.
            if (!gameOverSource.audio.isPlaying && !isGameOver)
            {
                if (gameOver == null)
                {
                    gameOver = Resource.LoadResource("Sound/gameover") as AudioClip;
                }
                gameOverSource.clip = gameOver;
                gameOverSource.loop = false;
                gameOverSource.Play();
                isGameOver = true;
            }
        }
    }
}
