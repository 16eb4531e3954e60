// Replacement of the NGUI 3 plug-in: UIProgressBar, a bar holding a value within 0..1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
