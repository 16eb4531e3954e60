// The scene's part for area C, D (garage, buy, refit, store, gift offers, hotline, level map, level brief, privilege pack): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	static void BuildGarage()
	{
	}

	static void PrefabGarage(GameObject go, string path)
	{
	}
}
