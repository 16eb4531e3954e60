// Replacement of the NGUI 3 plug-in: UIAtlas, a named set of sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite entry with this name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; i++)
		{
			UISpriteData sd = spriteList[i];
			if (sd != null && sd.name == name) return sd;
		}
		return null;
	}
}
