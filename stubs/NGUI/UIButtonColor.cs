// Replacement of the NGUI 3 plug-in: UIButtonColor, a control that can be enabled or disabled.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	protected bool mEnabled = true;

	/// <summary>Whether the control answers clicks.</summary>
	public virtual bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; }
	}
}
