/*
 * Hides its own GameObject 2.5 seconds after each activation.
 */
using UnityEngine;

public class PageWindowsHint : MonoBehaviour
{
	private GameObject win;
	void Awake ()
	{
		win=transform.gameObject;
	}
	
	void Update ()
	{

	}

	void OnEnable ()
	{
		Invoke ("CancelWin",2.5f);
	}

	void CancelWin ()
	{
		win.SetActive (false);
	}
}
