/*
 * Customer-service page: Start wires the call and close buttons and writes the hotline text, with
 * the number built from Config.telNumber1 and Config.telNumber2 joined by a dash. The call button
 * hands off to TelephoneControl, and isShowing is true exactly while the page is enabled.
 */
using UnityEngine;

public class TelNumberPage : UIPageBase
{
	private GameObject telLabel;
	public static bool isShowing=false;
	void Start ()
	{
		GameObject button = transform.FindChild ("Button").gameObject;
		UIEventListener.Get (button).onClick = this.onClickTelNumButton;
		
		button = transform.FindChild ("Header/CloseButton").gameObject;
		UIEventListener.Get (button).onClick = this.onClickCloseButton;
		telLabel=transform.FindChild ("Label").gameObject;
		telLabel.GetComponent<UILabel> ().text = "如果您有任何疑问或建议，请拨打我们的热线电话。\n\n客服热线:  " + Config.telNumber1 + "-" + Config.telNumber2+"\n\n客服QQ群:  123456789"+"\n\n祝您游戏愉快  谢谢";
	}

	void OnEnable ()
	{
		isShowing=true;
		hookBackKey ();
	}

	void OnDisable ()
	{
		isShowing=false;
		unhookBackKey ();
	}

	protected override bool OnBack ()
	{
		onClickCloseButton (null);
		return true;
	}

	private void onClickTelNumButton (GameObject button)
	{
		TelephoneControl.TelNumber ();
	}

	private void onClickCloseButton (GameObject button)
	{
		gameObject.SetActive (false);
	}
}
