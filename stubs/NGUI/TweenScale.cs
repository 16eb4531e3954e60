// Replacement of the NGUI 3 plug-in: TweenScale, tweens the local scale of its object.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	/// <summary>Current local scale of the object.</summary>
	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}
}
