// Replacement of the NGUI 3 plug-in: TweenAlpha, tweens an opacity value.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	/// <summary>Current opacity.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
