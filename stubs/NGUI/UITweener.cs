// Replacement of the NGUI 3 plug-in: UITweener, moves a value from "from" to "to" over a duration while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>Seconds from "from" to "to".</summary>
	public float duration = 1f;

	float mFactor = 0f;

	/// <summary>Goes back to "from" and applies that value.</summary>
	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(mFactor, false);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	/// <summary>Applies the value at this progress (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Moves on real time (not slowed by Time.timeScale) and stops at "to".</summary>
	void Update()
	{
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? Time.unscaledDeltaTime / duration : 1f));
		OnUpdate(mFactor, mFactor >= 1f);
		if (mFactor >= 1f)
		{
			enabled = false;
		}
	}
}
