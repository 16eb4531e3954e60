/*
 * Plays a chain of timed on-screen hints driven by static flags that other code raises. Ready
 * leads to go, go leads to tap in the first scene's early modes, and tap leads to turn; becareful
 * stands alone. Awake stores this object in messageSys and swaps in the English textures for any
 * non-Chinese language. Start clones each texture under that object and hides it, so Awake must
 * run first. Each Update starts or times out every raised flag, and isReset clears them all on the
 * next frame.
 */
using UnityEngine;

public class MessageSys : MonoBehaviour
{
    /// <summary>
    /// The constructor reparents the clone under messageSys, so that static must already be
    /// assigned by Awake.
    /// </summary>
    private class MessageInfo
    {
        public float duration;
        public float startPlayTime;
        public GUITexture gui;

        public MessageInfo(GUITexture gui1, float duration1, float startPlayTime1)
        {
            gui1.transform.parent = MessageSys.messageSys.transform;
            gui = gui1;
            duration = duration1;
            startPlayTime = startPlayTime1;
        }
    }

    public GUITexture becarefulGUI;
	public GUITexture becarefulGUI_EN;

    private MessageInfo becarefulInfo;

    public GUITexture readyGUI;
	public GUITexture readyGUI_EN;

    public static bool isPlayBecareful = false;

    public static bool isPlayReady = false;

    private MessageInfo readyInfo;



    public GUITexture goGUI;
	public GUITexture goGUI_EN;

    private MessageInfo goInfo;

    public static bool isPlayGo = false;



    public GUITexture tapGUI;

    public GUITexture tapWordGUI;
	public GUITexture tapWordGUI_EN;

    private MessageInfo tapInfo;

    private MessageInfo tapWordInfo;

    public static bool isPlayTap = false;



    public GUITexture turnGUI;
	public GUITexture turnGUI_EN;

    public static bool isPlayTurn = false;

    private MessageInfo turnInfo;

	public static bool isReset=false;

    public static GameObject messageSys;

    void Awake()
    {
        messageSys = this.gameObject;
		
		// The swap happens before Start makes its clones, so the clones use the chosen language.
		// tapGUI has no English variant and is kept as is.
		if(Localization.language != "Chinese")
		{
			becarefulGUI= becarefulGUI_EN;
			
			readyGUI	= readyGUI_EN;
			
			goGUI		= goGUI_EN;
			
			tapWordGUI  = tapWordGUI_EN;

			turnGUI		= turnGUI_EN;

		}
    }

    /// <summary>
    /// //照着每个图形的物体，一张张播放动画。
    /// </summary>
    void Start()
    {
        // Durations in seconds are becareful 2, ready 1, go 2, tap 3 and turn 3. tapWord is shown
        // and hidden together with tap, on tap's timing.
        becarefulInfo = new MessageInfo(Instantiate(becarefulGUI, becarefulGUI.transform.position, becarefulGUI.transform.rotation) as GUITexture, 2, 0);
        becarefulInfo.gui.gameObject.SetActive(false);

        readyInfo = new MessageInfo(Instantiate(readyGUI, readyGUI.transform.position, readyGUI.transform.rotation) as GUITexture, 1, 0);
        readyInfo.gui.gameObject.SetActive(false);

        goInfo = new MessageInfo(Instantiate(goGUI, goGUI.transform.position, goGUI.transform.rotation) as GUITexture, 2, 0);
        goInfo.gui.gameObject.SetActive(false);

        tapInfo = new MessageInfo(Instantiate(tapGUI, tapGUI.transform.position, tapGUI.transform.rotation) as GUITexture, 3, 0);
        tapInfo.gui.gameObject.SetActive(false);

        tapWordInfo = new MessageInfo(Instantiate(tapWordGUI, tapWordGUI.transform.position, tapWordGUI.transform.rotation) as GUITexture, 3, 0);
        tapWordInfo.gui.gameObject.SetActive(false);

        turnInfo = new MessageInfo(Instantiate(turnGUI, turnGUI.transform.position, turnGUI.transform.rotation) as GUITexture, 3, 0);
        turnInfo.gui.gameObject.SetActive(false);
    }

    /// <summary>
    /// The blocks run in ready, go, tap, turn order, so a step raised by the block before it starts
    /// in the same frame. For example, ready raised at t=10 stops on the first frame after t=11, go
    /// starts in that same frame and ends after about t=13.
    /// </summary>
    void Update()
    {
		if(isReset)
		{
			isReset=false;
			
			ClearAllMessages();
		}
		
        if (isPlayBecareful)
        {
            // Not playing means the step was just raised, so show it and record the start time.
            // While it plays, elapsed time compared with duration decides when to stop it.
            if (!becarefulInfo.gui.animation.isPlaying)
            {
                becarefulInfo.gui.gameObject.SetActive(true);
                becarefulInfo.startPlayTime = Time.time;
                becarefulInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - becarefulInfo.startPlayTime > becarefulInfo.duration)
                {
                    isPlayBecareful = false;
                    becarefulInfo.gui.animation.Stop();
                    becarefulInfo.gui.gameObject.SetActive(false);
                }
            }
        }

        if (isPlayReady)
        {
            if (!readyInfo.gui.animation.isPlaying)
            {
                readyInfo.gui.gameObject.SetActive(true);
                readyInfo.startPlayTime = Time.time;
                readyInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - readyInfo.startPlayTime > readyInfo.duration)
                {
                    isPlayReady = false;
                    isPlayGo = true;
                    readyInfo.gui.animation.Stop();
                    readyInfo.gui.gameObject.SetActive(false);
                }
            }
        }

        if (isPlayGo)
        {
            if (!goInfo.gui.animation.isPlaying)
            {
                goInfo.gui.gameObject.SetActive(true);
                goInfo.startPlayTime = Time.time;
                goInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - goInfo.startPlayTime > goInfo.duration)
                {
                    isPlayGo = false;

                    // Tap, and so turn, follows only in scene 0 with a mode index below 5.
                    // Otherwise the chain ends at go.
                    if (GameConfig.Scenes.CurrentIndex == 0 && GameConfig.Modes.CurrentIndex < 5)
                    {
                        isPlayTap = true;
                    }
                    goInfo.gui.animation.Stop();
                    goInfo.gui.gameObject.SetActive(false);
                }
            }
        }

        if (isPlayTap)
        {
            if (!tapInfo.gui.animation.isPlaying)
            {
                tapInfo.gui.gameObject.SetActive(true);
                tapInfo.startPlayTime = Time.time;
                tapInfo.gui.animation.Play();

                tapWordInfo.gui.gameObject.SetActive(true);
                tapWordInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - tapInfo.startPlayTime > tapInfo.duration)
                {
                    isPlayTap = false;
                    isPlayTurn = true;
                    tapInfo.gui.animation.Stop();
                    tapInfo.gui.gameObject.SetActive(false);

                    tapWordInfo.gui.animation.Stop();
                    tapWordInfo.gui.gameObject.SetActive(false);
                }
            }
        }

        if (isPlayTurn)
        {
            if (!turnInfo.gui.animation.isPlaying)
            {
                turnInfo.gui.gameObject.SetActive(true);
                turnInfo.startPlayTime = Time.time;
                turnInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - turnInfo.startPlayTime > turnInfo.duration)
                {
                    isPlayTurn = false;

                    turnInfo.gui.animation.Stop();
                    turnInfo.gui.gameObject.SetActive(false);
                }
            }
        }

        // Any held touch or a mouse click cancels tap and its word without setting isPlayTurn, so
        // the turn hint is skipped. Because this runs after the tap block, a touch in the frame
        // that tap starts ends it at once.
        if (isPlayTap)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
			{
				isPlayTap = false;
				tapInfo.gui.animation.Stop();
				tapInfo.gui.gameObject.SetActive(false);
				tapWordInfo.gui.animation.Stop();
				tapWordInfo.gui.gameObject.SetActive(false);
			}
		}

    }

    /// <summary>
    /// Lowers every flag before stopping the animations, so no step restarts or chains on the next
    /// frame.
    /// </summary>
    private void ClearAllMessages()
    {
        isPlayTurn = isPlayTap = isPlayReady = isPlayGo = isPlayBecareful = false;

        becarefulInfo.gui.animation.Stop();
        becarefulInfo.gui.gameObject.SetActive(false);

        readyInfo.gui.animation.Stop();
        readyInfo.gui.gameObject.SetActive(false);

        goInfo.gui.animation.Stop();
        goInfo.gui.gameObject.SetActive(false);

        tapInfo.gui.animation.Stop();
        tapInfo.gui.gameObject.SetActive(false);

        tapWordInfo.gui.animation.Stop();
        tapWordInfo.gui.gameObject.SetActive(false);

        turnInfo.gui.animation.Stop();
        turnInfo.gui.gameObject.SetActive(false);
    }
}
