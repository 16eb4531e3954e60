// Replacement of the NGUI 3 plug-in: UIInput, a text field holding the typed text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
