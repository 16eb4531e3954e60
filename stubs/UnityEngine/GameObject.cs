// Stand-in for the Unity 4 engine (UnityEngine): GameObject (components, active state, tags, find, placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list whose first entry is its Transform, and registers
    /// objects made through the public constructors with EngineLoop as roots. Active state and tag
    /// and name searches walk the Transform parent and child links. Placeholder objects make
    /// missing components and Find targets on request, and objects under a prefab asset root start
    /// no activation propagation.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        /// <summary>Stands for scene or prefab content: missing children and components appear on demand.</summary>
        internal bool m_placeholder;
        /// <summary>A loaded prefab (Resources): never live, its clones are.</summary>
        internal bool m_asset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (register) EngineLoop.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        internal bool IsAsset
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent != null) t = t.m_parent;
                return t.m_gameObject.m_asset;
            }
        }

        /// <summary>Active in the scene (not a prefab asset, not destroyed): gets messages.</summary>
        internal bool IsLive { get { return !m_destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now && !IsAsset) EngineLoop.PropagateActive(this, now);
        }

        // ---- components ----
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            // On a placeholder, a missing component is made here on request, unlike Unity, which
            // returns null.
            if (m_placeholder && !m_destroyed) return EngineLoop.AddPlaceholderComponent(this, type, 0);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (c.GetType().Name == type) return c;
            Type t = EngineLoop.FindComponentType(type);
            if (t != null && m_placeholder && !m_destroyed) return EngineLoop.AddPlaceholderComponent(this, t, 0);
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in m_components)
            {
                T t = c as T;
                if (t != null) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>Calls the method by name on every script of this (active) object.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            if (!EngineLoop.SendMessageTo(this, methodName)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
            {
                T t = c as T;
                if (t != null) list.Add(t);
            }
            foreach (Transform ch in go.m_transform.m_children) Collect(ch.m_gameObject, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return EngineLoop.AddComponentTo(this, type, false, 0); }
        public Component AddComponent(string className)
        {
            Type t = EngineLoop.FindComponentType(className);
            if (t == null) { Debug.LogError("AddComponent: no script named " + className); return null; }
            return AddComponent(t);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        // ---- finding ----
        /// <summary>The active object with that name (or path); a missing one is made as a placeholder root.</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            GameObject found = null;
            foreach (GameObject r in EngineLoop.Roots())
            {
                found = FindActive(r, first);
                if (found != null) break;
            }
            // A name that matches no active object yields a new placeholder root, unlike Unity,
            // whose Find returns null.
            if (found == null) found = EngineLoop.CreatePlaceholder(first, null);
            if (slash < 0) return found;
            Transform t = found.transform.FindChild(path.Substring(slash + 1));
            return t != null ? t.gameObject : null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf || go.m_destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform ch in go.m_transform.m_children)
            {
                GameObject g = FindActive(ch.m_gameObject, name);
                if (g != null) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject r in EngineLoop.Roots())
            {
                GameObject g = FindTag(r, tag, null);
                if (g != null) return g;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject r in EngineLoop.Roots()) FindTag(r, tag, list);
            return list.ToArray();
        }

        static GameObject FindTag(GameObject go, string tag, List<GameObject> all)
        {
            if (!go.m_activeSelf || go.m_destroyed) return null;
            if (go.m_tag == tag)
            {
                if (all == null) return go;
                all.Add(go);
            }
            foreach (Transform ch in go.m_transform.m_children)
            {
                GameObject g = FindTag(ch.m_gameObject, tag, all);
                if (g != null) return g;
            }
            return null;
        }
    }
}
