// Replacement of the NGUI 3 plug-in: UIButton, a clickable button whose normal sprite can be changed.
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>Sprite shown in the normal state; setting it sets the UISprite on this object.</summary>
	public string normalSprite
	{
		set
		{
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}
}
