// Stand-in for the Unity 4 engine (UnityEngine): Transform (hierarchy, local and world TRS, FindChild).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 position
        {
            get
            {
                if (m_parent == null) return m_localPosition;
                return m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition);
            }
            set
            {
                if (m_parent == null) { m_localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                m_localPosition = Divide(v, m_parent.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        /// <summary>Like Unity: the world position, rotation and scale stay as they were.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParentInternal(value, true); }
        }

        internal void SetParentInternal(Transform p, bool keepWorld)
        {
            if (p == m_parent || (object)p == this) return;
            GameObject go = m_gameObject;
            Vector3 wp = Vector3.zero, ws = Vector3.one; Quaternion wr = Quaternion.identity;
            if (keepWorld) { wp = position; wr = rotation; ws = lossyScale; }
            bool was = go.activeInHierarchy && !go.IsAsset;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else EngineLoop.RemoveRoot(go);
            m_parent = ReferenceEquals(p, null) || p.m_destroyed ? null : p;
            if (m_parent != null) m_parent.m_children.Add(this);
            else EngineLoop.AddRoot(go);
            if (keepWorld)
            {
                position = wp;
                rotation = wr;
                m_localScale = m_parent == null ? ws : Divide(ws, m_parent.lossyScale);
            }
            bool now = go.activeInHierarchy && !go.IsAsset;
            if (was != now) EngineLoop.PropagateActive(go, now);
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>Child by name or "a/b" path, inactive ones included. On a placeholder a missing level is made.</summary>
        public Transform FindChild(string name)
        {
            if (name == null) return null;
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children)
                    if (!c.m_destroyed && c.m_gameObject.name == part) { next = c; break; }
                if (next == null)
                {
                    // On a placeholder, a missing level of the path is created on demand, unlike
                    // Unity, where Transform.Find returns null for a child that does not exist.
                    // Here only a non-placeholder or destroyed transform gives null.
                    if (!cur.m_gameObject.m_placeholder || cur.m_destroyed) return null;
                    next = EngineLoop.CreatePlaceholder(part, cur).transform;
                }
                cur = next;
            }
            return cur;
        }

        public Transform Find(string name) { return FindChild(name); }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        /// <summary>"Root/A/B".</summary>
        internal string Path
        {
            get { return m_parent == null ? m_gameObject.name : m_parent.Path + "/" + m_gameObject.name; }
        }
    }
}
