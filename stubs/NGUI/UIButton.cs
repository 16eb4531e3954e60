// Replacement of the NGUI 3 plug-in: UIButton, a clickable button whose normal sprite can be changed.
using UnityEngine;

public class UIButton : UIButtonColor
{
	string mNormalSprite;

	/// <summary>Sprite shown in the normal state; setting it also sets the UISprite on this object.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite sp = GetComponent<UISprite>();
				mNormalSprite = sp != null ? sp.spriteName : "";
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}
}
