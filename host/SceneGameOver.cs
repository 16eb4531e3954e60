// The scene's part for area G (game over pages, achievements): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	static void BuildGameOver()
	{
	}
}
