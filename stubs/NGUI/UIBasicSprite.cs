// Replacement of the NGUI 3 plug-in: UIBasicSprite, the common part of sprites (fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	protected float mFillAmount = 1f;

	/// <summary>Filled part of the sprite, kept within 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
