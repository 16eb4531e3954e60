// Stand-in for the Unity 4 engine (UnityEngine): Resources.Load (real text data, else blank placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string m_text = string.Empty;
        public string text { get { return m_text; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }

        /// <summary>A data file under EngineLoop.ResourcesRoot gives a TextAsset; otherwise a blank placeholder of the asked
        /// kind (EngineLoop.ResourceKind, default GameObject, for the untyped call). Same object for the same path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
            Object o;
            if (s_cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
            o = LoadNew(path, systemTypeInstance);
            s_cache[key] = o;
            return o;
        }

        static Object LoadNew(string path, Type type)
        {
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                string root = EngineLoop.ResourcesRoot;
                string file = Path.Combine(root ?? string.Empty, path + ".txt");
                if (!string.IsNullOrEmpty(root) && File.Exists(file))
                {
                    TextAsset ta = new TextAsset { m_text = File.ReadAllText(file) };
                    ta.name = LastSegment(path);
                    return ta;
                }
            }
            // A path with no data file gives a new blank object of the asked kind here, unlike
            // Unity, whose Resources.Load returns null when no asset exists at that path.
            if (type == null || type == typeof(Object))
                type = (EngineLoop.ResourceKind != null ? EngineLoop.ResourceKind(path) : null) ?? typeof(GameObject);
            string name = LastSegment(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = EngineLoop.CreateAssetPlaceholder(name, path);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (type.IsAbstract) type = type == typeof(Texture) ? typeof(Texture2D) : null;
            if (type == null) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        internal static void ClearCache() { s_cache.Clear(); }
    }
}
