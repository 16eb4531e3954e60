// The scene's part for area E, F (the race, props, pickups, gold, boss): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	static void BuildRace()
	{
	}

	static void PrefabRace(GameObject go, string path)
	{
	}

	static bool RaceCommand(string[] words, string arg)
	{
		return false;
	}
}
