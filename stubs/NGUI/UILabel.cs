// Replacement of the NGUI 3 plug-in: UILabel, a widget showing a text.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public bool applyGradient = false;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
