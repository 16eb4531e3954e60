/*
 * At Start, walks every descendant of this object and makes each UISprite and UILabel keep its
 * aspect ratio, based on width or height as chosen in the inspector. The ratio comes from
 * UISwitcher.aspectRatio. It also runs in edit mode, and any exception in the walk is swallowed
 * silently.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIKeepAspect : MonoBehaviour {
	public enum AspectRatioSource
	{
		BasedOnWidth,
		BasedOnHeight
	}
	public AspectRatioSource aspectRatio = AspectRatioSource.BasedOnHeight;

	void Start () 
	{
		try
		{
			UIWidget.AspectRatioSource ratio = aspectRatio == AspectRatioSource.BasedOnHeight ? UIWidget.AspectRatioSource.BasedOnHeight : UIWidget.AspectRatioSource.BasedOnWidth;
			UpdateWidget (this.transform,ratio);
		}
		catch
		{
		}
	}
	void UpdateWidget (Transform trObj,UIWidget.AspectRatioSource keepAspectRatio)
	{
		// A child's own children are updated before the child itself, so the deepest widgets are
		// set first.
		for (int i=0; i<trObj.childCount; i++)
		{
			Transform tr = trObj.GetChild (i);
            if (tr.childCount > 0)
            {
                UpdateWidget (tr, keepAspectRatio);
            }
			UISprite sprite = tr.GetComponent<UISprite> ();
			if (sprite != null)
			{
				sprite.keepAspectRatio = keepAspectRatio;
				sprite.autoResizeBoxCollider = true;
                // All widgets share the ratio that UISwitcher computed from the page root's scale.
                sprite.aspectRatio = UISwitcher.aspectRatio;
				if (keepAspectRatio==UIWidget.AspectRatioSource.BasedOnHeight)
				{
					// The kept side (height here, width below) is re-applied after the ratio
					// changes, and the other side is passed as 0.
					sprite.SetDimensions(0,sprite.height);
				}
				else if (keepAspectRatio==UIWidget.AspectRatioSource.BasedOnWidth)
				{
					sprite.SetDimensions(sprite.width,0);
				}
			}
			UILabel lable = tr.GetComponent<UILabel> ();
			if (lable != null)
			{
				lable.keepAspectRatio = keepAspectRatio;
				lable.autoResizeBoxCollider = true;
                lable.aspectRatio = UISwitcher.aspectRatio;
				if (keepAspectRatio==UIWidget.AspectRatioSource.BasedOnHeight)
				{
					lable.SetDimensions(0,lable.height);
				}
				else if (keepAspectRatio==UIWidget.AspectRatioSource.BasedOnWidth)
				{
					lable.SetDimensions(lable.width,0);
				}
			}
		}
	}
}
