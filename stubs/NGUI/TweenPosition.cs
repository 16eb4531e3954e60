// Replacement of the NGUI 3 plug-in: TweenPosition, tweens the local position of its object.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	/// <summary>Current local position of the object.</summary>
	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}
}
