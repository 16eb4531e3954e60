using UnityEngine;

/// <summary>
/// Page1 home page.
/// </summary>
public class Page1HomePage : MonoBehaviour {
	
	public Texture2D quitBg;
	public Texture2D recommendCorner;
	public Texture2D recommendQuit;
	public GUIStyle exitBtnStyle;
	public GUIStyle tryBtnStyle;
	public GUIStyle cancelBtnStyle;

	public Texture2D quitBg_en;
	public GUIStyle exitBtnStyle_en;
	public GUIStyle tryBtnStyle_en;
	public GUIStyle cancelBtnStyle_en;	

	
	private Rect rectImageCorner = new Rect(0, 0, 0, 0);
	private Rect rectImageRecommend = new Rect(0, 0, 0, 0);
	
	private Rect exitBtnRect;
	private Rect tryBtnRect;
	private Rect cancelBtnRect;
	
	private int easterEggCount = 0;
	
	private Rect rectEasterEgg;
	private Rect rectVersionInfo;
	
	private int debugValidDays = int.MaxValue;
	
	string versionInfo = string.Empty;
	
	GUIStyle versionInfoStyle = new GUIStyle();
	
	void Awake()
	{
		UIEventListener.Get(transform.FindChild("ButtonStart").gameObject).onClick = onClickButtonStart;
		if(Debug.isDebugBuild)
		{
			debugValidDays = (int)(new System.DateTime(2015, 3, 1) - System.DateTime.Now).TotalDays + 1;
			if (debugValidDays <= 5)
			{
				Debug.LogError("请双击此处修改并延长Debug版本日期。");
			}
		}
		InitHomeBackGround();

		transform.FindChild("CmQQ").gameObject.SetActive(false);
	}
	
	void InitHomeBackGround()
	{
		UISprite moto = transform.FindChild("Moto").gameObject.GetComponent<UISprite>();
		int newWidth = (int)(moto.GetAtlasSprite().width * 1.25f + 0.5f);
		if (newWidth % 2 == 1)
		{
			newWidth++;
		}
		
		int newHeight = (int)(moto.GetAtlasSprite().height * 1.25f + 0.5f);
		if (newHeight % 2 == 1)
		{
			newHeight++;
		}
		
		if (moto.width != newWidth || moto.height != newHeight)
		{
			Debug.Log("Update homepage moto Sprite size");
			moto.SetDimensions(newWidth, newHeight);
		}
	}
	
	void OnEnable()
	{
		transform.GetComponent<Animator>().enabled = true;
	}
	
	void Start()
	{

		
		rectEasterEgg = new Rect(0, Screen.height * 0.9f, Screen.width * 0.3f, Screen.height * 0.1f);
		rectVersionInfo = new Rect(2, Screen.height - 40 * GUIConfig.scalingY, Screen.width / 2, 40 * GUIConfig.scalingY);
		

		versionInfoStyle.normal.textColor = Color.white;
		versionInfoStyle.fontSize = (int)(32  * GUIConfig.scalingY ) ;
		versionInfo = Config.channelId + " V" + Config.appVersion;

		exitBtnRect = new Rect(Screen.width / 2 - (exitBtnStyle.normal.background.width / 2 )* GUIConfig.scalingX,
								Screen.height / 1.5f, exitBtnStyle.normal.background.width * GUIConfig.scalingX, exitBtnStyle.normal.background.height * GUIConfig.scalingY);
		tryBtnRect = new Rect(exitBtnRect.xMin - (tryBtnStyle.normal.background.width + 30) * GUIConfig.scalingX, 
								Screen.height / 1.5f, tryBtnStyle.normal.background.width * GUIConfig.scalingX, tryBtnStyle.normal.background.height * GUIConfig.scalingY);
		cancelBtnRect = new Rect(exitBtnRect.xMax + 30 * GUIConfig.scalingX,
		                         Screen.height / 1.5f, cancelBtnStyle.normal.background.width * GUIConfig.scalingX, cancelBtnStyle.normal.background.height * GUIConfig.scalingY);

		float recommendQuitWidth = 0.25f * Screen.height * recommendQuit.width / recommendQuit.height;
		rectImageRecommend = new Rect((Screen.width - recommendQuitWidth) / 2, 0.39f * Screen.height, recommendQuitWidth, 0.25f * Screen.height);

		rectImageCorner = new Rect(0, 0, recommendCorner.width * GUIConfig.scalingX, recommendCorner.height * GUIConfig.scalingY);

		RecommendModel.Init(RefreshEvent);
	}

	void RefreshEvent(Texture2D recommend1, Texture2D recommend2)
	{
		recommendCorner = recommend1;
		recommendQuit = recommend2;
		
		float recommendQuitWidth = rectImageRecommend.height * recommendQuit.width / recommendQuit.height;
		rectImageRecommend = new Rect((Screen.width - recommendQuitWidth) / 2, rectImageRecommend.y, recommendQuitWidth, rectImageRecommend.height);
	}


	void OnGUI()
	{
		//热门推荐
		if(GUI.Button(rectImageCorner,recommendCorner,GUIStyle.none)){
			RecommendModel.OpenRecommend();
		}
		

		

		//彩蛋
		if (GUI.Button(rectEasterEgg, string.Empty, GUIStyle.none))
		{
			easterEggCount++;
		}
		if (easterEggCount >= 4)
		{
			GUI.Label(rectVersionInfo, versionInfo, versionInfoStyle);
		}
		
		
		if (Config.showQuit)
		{
			if(Localization.language == "Chinese")
				GUI.ModalWindow(0, GUIConfig.rectScreen, WindowFunctionQuit, string.Empty, GUIStyle.none);
			else
				GUI.ModalWindow(0, GUIConfig.rectScreen, WindowFunctionQuit_en, string.Empty, GUIStyle.none);
		}
		
		//Debug版时间验证
		if(Debug.isDebugBuild)
		{
			if (debugValidDays <= 5)
			{
				GUIStyle style = new GUIStyle();
				style.normal.textColor = Color.red;
				Rect rect = new Rect(2, Screen.height - 20, Screen.width, 20);
				if (debugValidDays <= 0)
					GUI.Label(rect, "Debug版本已过期，无法进入游戏！", style);
				else
					GUI.Label(rect, "Debug版本" + debugValidDays + "天后过期!", style);
			}
		}
	}
	
	private void WindowFunctionQuit(int id)
	{
		GUI.DrawTexture(GUIConfig.rectScreen, quitBg);
		
		
		if(recommendQuit != null)
		{
			GUI.DrawTexture(rectImageRecommend, recommendQuit);
			if (GUI.Button(rectImageRecommend, string.Empty, GUIStyle.none))
			{
				RecommendModel.OpenRecommend();
			}
		}
				

		if (GUI.Button(tryBtnRect, string.Empty, tryBtnStyle))
		{
			RecommendModel.OpenRecommend();
		}
		
		if (GUI.Button(exitBtnRect, string.Empty, exitBtnStyle))
		{
			Application.Quit();
		}

		if (GUI.Button(cancelBtnRect, string.Empty, cancelBtnStyle))
		{
			Config.showQuit = false;
		}
	}

	private void WindowFunctionQuit_en(int id)
	{
		GUI.DrawTexture(GUIConfig.rectScreen, quitBg_en);
		
		if(recommendQuit != null)
		{
			GUI.DrawTexture(rectImageRecommend, recommendQuit);
			if (GUI.Button(rectImageRecommend, string.Empty, GUIStyle.none))
			{
				RecommendModel.OpenRecommend();
			}
		}
		
		if (GUI.Button(tryBtnRect, string.Empty, tryBtnStyle_en))
		{
			RecommendModel.OpenRecommend();
		}
		
		if (GUI.Button(exitBtnRect, string.Empty, exitBtnStyle_en))
		{
			Application.Quit();
		}
		
		if (GUI.Button(cancelBtnRect, string.Empty, cancelBtnStyle_en))
		{
			Config.showQuit = false;
		}
	}


	private void onClickButtonStart(GameObject go)
	{
		if (Debug.isDebugBuild && debugValidDays <= 0)
			return;
		
		if (!Config.showQuit)
		{
			if(PlayerGameStatusSys.GetString(GameDataKey.IsNewbiePacks.ToString()) != "YES")
			{
				UISwitcher.SwitchPage(UIPageName.Page2NewbiePacks);
			}
			else
			{			
				UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
			}
		}
	}
	
	private void onClickButtonAbout(GameObject go)
	{

		#if UNITY_ANDROID 
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("showAboutDialog");
		#endif
	}	
}
