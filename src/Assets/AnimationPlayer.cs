using UnityEngine;

public class AnimationPlayer : MonoBehaviour {
	
	private int index = 0;			//动画播放
	/// <summary>
	/// Start of the current cycle in unscaled real time, so the cycles keep running when
	/// Time.timeScale is zero; reset at each cycle's end.
	/// </summary>
	private float startTime = 0;       //时间

	private GameObject sp1;			//直线放大动画以及对应alpha
	private GameObject sp2;			
	private GameObject sp3;


	private void Awake() {
		// Which animation runs depends on the object's name, and the three sprites are looked up
		// only for "Anim", the only name that calls PlayLine.
		if (gameObject.name == "Finger") {
		   //手指按压动画初始化
		} else if (gameObject.name == "Anim") {
		   //直线更新动画初始化
			sp1 = transform.FindChild("Sprite1").gameObject;
			sp2 = transform.FindChild("Sprite2").gameObject;
			sp3 = transform.FindChild("Sprite3").gameObject;
		}
	}

	//直线动画显示
	void OnEnable() {
		// Resetting here makes each re-enable restart the cycle from zero.
		startTime = Time.realtimeSinceStartup ;
	}


	void Start () {
		startTime = Time.realtimeSinceStartup ;
	}
	
	void Update () {
		PlayAnim();
	}

	//播放动画
	private void PlayAnimation() {
		if (gameObject.name == "Finger") {
			transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = true;
		}
	}

	//手指动画：每1.5秒播放一次
	private void PlayFingerAnim() {
		// The checks are independent ifs, so later ones override earlier ones in the same frame:
		// at 1.2 s elapsed the tween is stopped and both rounds are shown.
		if(Time.realtimeSinceStartup-startTime>=0.45) {
			transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = false;
			transform.FindChild("ShowPromptArrowSprite").localPosition = new Vector3(7.51f,23.97f,0);
		}
		if(Time.realtimeSinceStartup-startTime>=0.6) {
			transform.FindChild("Round1").gameObject.SetActive(true);
		}
		if(Time.realtimeSinceStartup-startTime>=1) {
			transform.FindChild("Round2").gameObject.SetActive(true);
		}
		// At 1.5 s both rounds hide and the arrow tween is switched back on, so it moves only from
		// the second cycle onward.
		if(Time.realtimeSinceStartup-startTime>=1.5) {
				startTime = Time.realtimeSinceStartup;
				transform.FindChild("Round1").gameObject.SetActive(false);
				transform.FindChild("Round2").gameObject.SetActive(false);
				transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = false;
				PlayAnimation();
		}
	}

	//直线更新动画：每1.2秒播放一次
	private void PlayLine() {
		// Later thresholds undo earlier ones each frame: at 0.85 s sp1 and sp3 are hidden again,
		// leaving only sp2 at full alpha.
		if(Time.realtimeSinceStartup-startTime>=0.3) {
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,1);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
		}
		if(Time.realtimeSinceStartup-startTime>=0.4) {
			sp2.SetActive(false);
			sp3.SetActive(false);
		}
		if(Time.realtimeSinceStartup-startTime>=0.7) {
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,1);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
		}
		if(Time.realtimeSinceStartup-startTime>=0.8) {
			sp1.SetActive(false);
			sp3.SetActive(false);
		}
		if(Time.realtimeSinceStartup-startTime>=1.1) {
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,1);
		}

		// sp3 is not hidden, so it stays lit from 0 s until the 0.3 s step of the next cycle.
		if(Time.realtimeSinceStartup-startTime>=1.2) {
			sp1.SetActive(false);
			sp2.SetActive(false);
			startTime = Time.realtimeSinceStartup;
		}
	}


	//动画播放
	private void PlayAnim() {
		if (gameObject.name == "Finger") {
			PlayFingerAnim();
		} else if (gameObject.name == "Anim") {
			PlayLine();
		}
	}

}
