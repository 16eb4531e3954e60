// Replacement of the NGUI 3 plug-in: UISprite, a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>The atlas entry of the current sprite: its name and the widget's size.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return new UISpriteData(mSpriteName, mWidth, mHeight);
	}
}
