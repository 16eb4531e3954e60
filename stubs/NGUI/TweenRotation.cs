// Replacement of the NGUI 3 plug-in: TweenRotation, tweens the local rotation of its object (Euler angles, whole turns kept).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	/// <summary>Current local rotation of the object.</summary>
	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(from + (to - from) * factor);
	}
}
