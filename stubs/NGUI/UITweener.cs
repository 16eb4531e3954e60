// Replacement of the NGUI 3 plug-in: UITweener, moves a value from "from" to "to" over a duration while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;

	/// <summary>Seconds from "from" to "to".</summary>
	public float duration = 1f;

	/// <summary>Seconds waited before the tween starts moving.</summary>
	public float delay = 0f;

	/// <summary>Run on real time (not slowed by Time.timeScale).</summary>
	public bool ignoreTimeScale = true;

	float mFactor = 0f;
	float mDirection = 1f;
	float mDelayLeft = -1f;

	/// <summary>Goes back to the start of the current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		mDelayLeft = -1f;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Applies the value at this progress (0 = from, 1 = to).</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	void OnEnable()
	{
		mDelayLeft = -1f;
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft < 0f) mDelayLeft = delay;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}

		float step = duration > 0f ? dt / duration : 1f;
		mFactor += step * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}

		if (style == Style.Once && ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
		}
		else
		{
			Sample(mFactor, false);
		}
	}
}
