/*
 * Indexes the scene's hint popups and sprites into static fields at Awake so other code can reach
 * them through static members. AddSprites walks the "Sprites" subtree recursively, keyed by sprite
 * name, and the ten head icons are then pulled out in order. ShowHint chooses one of four hint
 * objects, moves it, sets its label and reactivates it. Awake must have run before ShowHint or
 * HeadIcon is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPublic : MonoBehaviour
{
	public enum HintType
	{
        Default,
		Move,
		Scale,
		Stretch,
    }

	private static GameObject hintDefault;

	private static GameObject hintMove;

	private static GameObject hintScale;

	private static GameObject hintStretch;

    public static Dictionary<string, UISprite> Sprites = new Dictionary<string, UISprite>();

    public static List<UISprite> HeadIcon = new List<UISprite>();

	void Awake()
	{
		hintDefault = transform.FindChild("Hint/HintDefault").gameObject;

		hintMove = transform.FindChild("Hint/HintMove").gameObject;

		hintScale = transform.FindChild("Hint/HintScale").gameObject;

		hintStretch = transform.FindChild("Hint/HintStretch").gameObject;

        AddSprites(transform.FindChild("Sprites"));
        // The keys "competitive_head_1" to "competitive_head_10" must exist or the lookup throws.
        // HeadIcon[0] holds head 1.
        for (int i = 1; i <= 10; i++)
        {
            HeadIcon.Add(Sprites["competitive_head_" + i]);
        }
    }

    void AddSprites(Transform tr)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform transformChild = tr.GetChild(i);
            UISprite uiSprite = transformChild.GetComponent<UISprite>();
            if (uiSprite != null)
            {
                // If a name repeats, the first sprite found is kept and each later one is logged
                // and skipped.
                if (Sprites.ContainsKey(uiSprite.spriteName))
                {
                    Debug.LogError("重复的spriteName " + uiSprite.spriteName);
                    continue;
                }
                Sprites.Add(uiSprite.spriteName, uiSprite);
            }

            if (transformChild.childCount > 0)
            {
                AddSprites(transformChild);
            }
        }
    }

	public static void ShowHint(string text)
	{
        ShowHint(text, HintType.Default);
	}

    public static void ShowHint(string text, HintType hintType)
    {
        ShowHint(text, hintType, 0.25f);
    }

	public static void ShowHint(string text, HintType hintType,float positionY)
	{
		GameObject hintObject = null;

		switch(hintType)
		{
            case HintType.Default:
                hintObject = hintDefault;
                break;
			case HintType.Move:
				hintObject = hintMove;
				break;

			case HintType.Scale:
				hintObject = hintScale;
				break;

			case HintType.Stretch:
				hintObject = hintStretch;
				break;
		}

		// Deactivating before reactivating gives the hint's components OnDisable and OnEnable
		// again, so a hint already showing starts over.
		hintObject.SetActive(false);

        // positionY is a fraction of a 1024-unit height measured from the bottom: 0.25 gives y =
        // 256 - 512 = -256, and 0.5 gives 0.
        hintObject.transform.localPosition = new Vector3(0, positionY * 1024 - 512);

        hintObject.transform.FindChild("Label").GetComponent<UILabel>().text = text;

		hintObject.SetActive(true);
	}
}
