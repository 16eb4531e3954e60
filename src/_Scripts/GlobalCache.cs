/*
 * Keeps two registries of Unity objects: template objects keyed by OrignalObjectName, and pooled
 * instances keyed by instance ID along with their resource name, cache type and in-use flag.
 * AddCacheGameObject registers an instance already marked as used. SetGameObjectIsUsed(id, false)
 * frees it, and GetGameObject then hands the first free instance of a name back out and marks it
 * used again. The clear methods forget entries without destroying their objects, while
 * DestroyGameObject and ClearObjectByOrignalCache both destroy and forget.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 全局缓存管理系统
/// </summary>
public static class GlobalCacheSys
{
    private static Dictionary<OrignalObjectName, GameObject> gameObjectOrignal = new Dictionary<OrignalObjectName, GameObject>();
    public static Dictionary<int, GameObjectConfig> gameObjectCache = new Dictionary<int, GameObjectConfig>();

    /// <summary>
    /// Scans linearly and returns null when no free instance of that name exists. The first match
    /// follows the dictionary's enumeration order. Setting the flag changes the GameObjectConfig
    /// object, not the dictionary itself, so the enumeration stays valid.
    /// </summary>
    public static GameObject GetGameObject(ResourceName name)
    {
        GameObject cachedGameObject = null;
        foreach (KeyValuePair<int, GameObjectConfig> kv in gameObjectCache)
        {
            if (kv.Value.resName == name && kv.Value.isUsed == false)
            {
                cachedGameObject = kv.Value.obj;
                SetGameObjectIsUsed(cachedGameObject.GetInstanceID(), true);
                break;
            }
        }
        return cachedGameObject;
    }

    /// <summary>
    /// Returns a match whether or not it is in use, and leaves its flag unchanged.
    /// </summary>
    public static GameObject GetGameObjectIgnoreIsUse(ResourceName name)
    {
        GameObject cachedGameObject = null;
        foreach (KeyValuePair<int, GameObjectConfig> kv in gameObjectCache)
        {
            if (kv.Value.resName == name )
            {
                cachedGameObject = kv.Value.obj;
                break;
            }
        }
        return cachedGameObject;
    }

    /// <summary>
    /// Includes in-use and free entries alike, and returns an empty list when none match.
    /// </summary>
    public static List<GameObject> GetGameObjects(GlobalCacheType cacheType)
    {
        List<GameObject> cachedGameObjects = new List<GameObject>();

        foreach (KeyValuePair<int, GameObjectConfig> kv in gameObjectCache)
        {
            if (kv.Value.cacheType == cacheType)
            {
                cachedGameObjects.Add(kv.Value.obj);
            }
        }

        return cachedGameObjects;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if this instance ID is already registered. The same
    /// applies to a repeated name in AddCacheGameOrignalObject.
    /// </summary>
    public static void AddCacheGameObject(GameObject obj, ResourceName name, GlobalCacheType cacheType)
    {
        gameObjectCache.Add(obj.GetInstanceID(), new GameObjectConfig(obj, name, true, cacheType));
    }

    public static void AddCacheGameOrignalObject(OrignalObjectName tyep, GameObject obj)
    {
        gameObjectOrignal.Add(tyep, obj);
    }

    public static void DestroyGameObject(int gameObjectID)
    {
        if (gameObjectCache.ContainsKey(gameObjectID))
        {
            GameObject.Destroy(gameObjectCache[gameObjectID].obj);
            gameObjectCache.Remove(gameObjectID);
        }
    }
    public static void SetGameObjectIsUsed(int gameObjectID, bool isUsed)
    {
        if (gameObjectCache.ContainsKey(gameObjectID))
        {
            gameObjectCache[gameObjectID].isUsed = isUsed;
        }
    }

    public static GameObject GetOrignalObject(OrignalObjectName name)
    {
        GameObject obj = null;
        if (gameObjectOrignal.ContainsKey(name))
        {
            obj = gameObjectOrignal[name];
        }
        return obj;
    }

    public static int GetObjectCacheCount()
    {
        return gameObjectCache.Count;
    }

    public static int GetOrignalCacheCount()
    {
        return gameObjectOrignal.Count;
    }

    /// <summary>
    /// Only GameData clears anything, and other types are ignored. Cleared objects are not
    /// destroyed and stay alive in the scene.
    /// </summary>
    public static void ClearAllCache(GlobalCacheType cacheType)
    {
        if (cacheType == GlobalCacheType.GameData)
        {
            gameObjectCache.Clear();
        }
    }

    public static void ClearAllGameObjectCache()
    {
        gameObjectCache.Clear();
    }

    public static void ClearObjectByOrignalCache(OrignalObjectName name)
    {
        if (gameObjectOrignal.ContainsKey(name))
        {
            GameObject.Destroy(gameObjectOrignal[name].gameObject);
            gameObjectOrignal.Remove(name);
        }
    }
}
/// <summary>
/// This is a class, not a struct, so gameObjectCache[id].isUsed = value changes the stored entry
/// itself.
/// </summary>
public class GameObjectConfig
{
    public GameObject obj;
    public bool isUsed;
    public ResourceName resName;
    public GlobalCacheType cacheType;

    public GameObjectConfig(GameObject obj1, ResourceName resName1, bool isUsed1, GlobalCacheType cacheType1)
    {
        obj = obj1;
        resName = resName1;
        isUsed = isUsed1;
        cacheType = cacheType1;
    }

}
