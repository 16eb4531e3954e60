// The scene's part for area I (championship, ranking): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	static void BuildChampionship()
	{
	}
}
