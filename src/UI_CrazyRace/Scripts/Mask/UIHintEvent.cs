/*
 * Provides a Close method that deactivates the GameObject this component is on.
 */
using UnityEngine;

public class UIHintEvent : MonoBehaviour 
{
	void Close()
	{
		this.gameObject.SetActive(false);
	}
}
