// The scene's part for area C, D (garage, buy, refit, store, gift offers, hotline, level map, level brief, privilege pack): objects, scripts, tags and colliders the scene and prefabs held.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	/// <summary>Children the code clones or wires before its Awake: path from Camera/Pages.</summary>
	static readonly string[] garageObjects =
	{
		"Page4LevelPage/Items/Item0/ClickButton",
		"Page4LevelPage/Items/Item0/PathPoint",
		"Page4LevelPage/Items/Item0/LevelNum",
		"Page4LevelPage/Items/Item0/LevelCup/lock",
		"Page4LevelPage/Items/Item0/LevelCup/gold_gold",
		"Page4LevelPage/Items/Item0/LevelCup/gold_base",
		"Page4LevelPage/Items/Item0/LevelCup/gold_star",
		"Page4LevelPage/Items/Item0/LevelCup/gold_cup",
	};

	/// <summary>LevelViewPage's inspector fields: field, child path under the brief (arrays: {0} = 1..3).</summary>
	static readonly string[][] levelViewFields =
	{
		new[] { "levelTitle", "Title" },
		new[] { "levelDesc", "Desc" },
		new[] { "propCountTitle", "Downside/PropTitle" },
		new[] { "propCountDesc", "Downside/PropDesc" },
		new[] { "bigPropSprite", "Downside/BigProp/Sprite" },
		new[] { "myCupSprite", "MyCup" },
		new[] { "cupsSprite", "Rank{0}/Cup" },
		new[] { "rankDescs", "Rank{0}/Target" },
		new[] { "rankRewards", "Rank{0}/Reward" },
	};

	static readonly string[] motoClips = { "RightIn", "RightOut", "LeftIn", "LeftOut" };

	/// <summary>
	/// Sets up the level map and the level brief. It resolves Item0's children, fills the
	/// LevelViewPage fields by reflection, and links the map page to the brief.
	/// </summary>
	static void BuildGarage()
	{
		foreach (string path in garageObjects)
		{
			Pages.FindChild(path);
		}
		// Item0 starts labelled "1" with gold_gold hidden; these are its values before the map
		// code clones or wires it.
		Pages.FindChild("Page4LevelPage/Items/Item0/LevelNum").GetComponent<UILabel>().text = "1";
		Pages.FindChild("Page4LevelPage/Items/Item0/LevelCup/gold_gold").gameObject.SetActive(false);

		// The brief is made inactive before LevelViewPage is attached, so the script does not wake
		// until the brief is shown.
		GameObject view = Pages.FindChild("Page4LevelPage/LevelView").gameObject;
		view.SetActive(false);
		view.AddComponent<Animator>();
		Component brief = Attach(view, "LevelViewPage");
		// Fields are looked up with the default GetField flags, so each must be public. A name
		// that is missing returns null and the next line throws.
		foreach (string[] row in levelViewFields)
		{
			FieldInfo field = brief.GetType().GetField(row[0]);
			if (field.FieldType.IsArray)
			{
				// An array field gets three components, from Rank1, Rank2 and Rank3. For
				// "Rank{0}/Cup", i = 0 formats to "Rank1/Cup", and so on up to "Rank3/Cup".
				Array items = Array.CreateInstance(field.FieldType.GetElementType(), 3);
				for (int i = 0; i < 3; i++)
				{
					items.SetValue(view.transform.FindChild(string.Format(row[1], i + 1)).GetComponent(field.FieldType.GetElementType()), i);
				}
				field.SetValue(brief, items);
			}
			else
			{
				field.SetValue(brief, view.transform.FindChild(row[1]).GetComponent(field.FieldType));
			}
		}
		// When the LevelViewFade clip plays, CloseAnimation is sent at 1f into it.
		EngineLoop.AnimationEvents["LevelViewFade"] = new List<KeyValuePair<float, string>> { new KeyValuePair<float, string>(1f, "CloseAnimation") };
		// The map's script type is looked up by name in the game assembly. Its public levelView
		// field is then pointed at the brief's transform.
		Component map = Pages.FindChild("Page4LevelPage").GetComponent(game.GetType("Page4LevelPage"));
		map.GetType().GetField("levelView").SetValue(map, view.transform);
	}

	/// <summary>
	/// Called for each prefab as it is created. Only the moto prefabs and the MotoAnimation prefab
	/// get extra parts here; PrefabRace adds the race parts for the same call.
	/// </summary>
	static void PrefabGarage(GameObject go, string path)
	{
		if (path.StartsWith("Resources/Moto_V2/moto"))
		{
			go.transform.FindChild("shadow").gameObject.SetActive(false);
			Attach(go, "PropsControl");
		}
		else if (path == "Resources/Props/MotoAnimation")
		{
			// Adds four empty clips named RightIn, RightOut, LeftIn and LeftOut, each registered
			// under its own name.
			Animation animation = go.AddComponent<Animation>();
			foreach (string clip in motoClips)
			{
				animation.AddClip(new AnimationClip { name = clip }, clip);
			}
		}
	}
}
