// Replacement of the NGUI 3 plug-in: UISpriteData, one sprite entry of an atlas (name and size in pixels).
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;

	public UISpriteData(string name, int width, int height)
	{
		this.name = name;
		this.width = width;
		this.height = height;
	}
}
