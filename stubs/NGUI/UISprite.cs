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

	/// <summary>
	/// The atlas entry of the current sprite. Without an atlas (or without that entry)
	/// the entry is made from the sprite name and the widget's size.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd == null) sd = new UISpriteData(mSpriteName, mWidth, mHeight);
		return sd;
	}
}
