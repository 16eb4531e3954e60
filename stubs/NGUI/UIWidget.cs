// Replacement of the NGUI 3 plug-in: UIWidget, a UI element with a colour and a size in pixels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;

	/// <summary>Which side drives the other when the size changes (Free = none).</summary>
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	/// <summary>Width / height used when keepAspectRatio is not Free.</summary>
	public float aspectRatio = 1f;

	public bool autoResizeBoxCollider = false;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>Opacity of the widget, 0..1.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	/// <summary>Sets the size; a kept aspect ratio recomputes the dependent side.</summary>
	public void SetDimensions(int w, int h)
	{
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
		{
			h = aspectRatio > 0f ? (int)System.Math.Round(w / aspectRatio) : h;
		}
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
		{
			w = (int)System.Math.Round(h * aspectRatio);
		}
		mWidth = w < 0 ? 0 : w;
		mHeight = h < 0 ? 0 : h;
	}
}
