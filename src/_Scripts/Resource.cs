/*
 * Loads prefabs from Resources by path. GetGameObject first asks GlobalCacheSys for the object
 * under the given key and calls Resources.Load only when that returns null, then stores the loaded
 * object under that key. LoadResource loads directly with no caching.
 */
using UnityEngine;

/// <summary>
/// 资源加载：预设只加载一次，原始物体放在全局缓存里
/// </summary>
public static class Resource
{
    public static GameObject GetGameObject(string path, OrignalObjectName key)
    {
        GameObject obj = GlobalCacheSys.GetOrignalObject(key);
        if (obj == null)
        {
            obj = Resources.Load(path) as GameObject;
            // A failed load is not cached, so the next call with that key tries Resources.Load
            // again.
            if (obj != null)
            {
                GlobalCacheSys.AddCacheGameOrignalObject(key, obj);
            }
        }
        return obj;
    }

    public static Object LoadResource(string path)
    {
        return Resources.Load(path);
    }
}
