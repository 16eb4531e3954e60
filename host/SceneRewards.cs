// The scene's part for area H (reward window): objects, scripts, tags and colliders the scene and prefabs held.
using UnityEngine;

public static partial class Scene
{
	static void BuildRewards()
	{
	}

	static bool RewardCommand(string[] words, string arg)
	{
		return false;
	}

	static void StopRewards()
	{
	}
}
