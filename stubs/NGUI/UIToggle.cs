// Replacement of the NGUI 3 plug-in: UIToggle, a check box holding an on/off value.
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; }
	}

	public bool isChecked
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
