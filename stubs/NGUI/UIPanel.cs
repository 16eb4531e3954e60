// Replacement of the NGUI 3 plug-in: UIPanel, a group of widgets with a clipping offset and an opacity.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	Vector2 mClipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Offset of the clipping area.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}
