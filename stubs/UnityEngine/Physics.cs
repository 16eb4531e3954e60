// Stand-in for the Unity 4 engine (UnityEngine): plain physics (Rigidbody, box colliders, trigger and collision messages).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal Vector3 m_velocity;
        internal bool m_useGravity = true;

        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
        public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }

        internal override void OnAttached() { Physics.s_bodies.Add(this); }
        internal override void OnDetached() { Physics.s_bodies.Remove(this); }
    }

    public abstract class Collider : Component
    {
        internal bool m_enabled = true;
        internal bool m_isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_parent)
                    foreach (Component c in t.m_gameObject.m_components)
                        if (c is Rigidbody && !c.m_destroyed) return (Rigidbody)c;
                return null;
            }
        }

        internal abstract void GetWorldBounds(out Vector3 min, out Vector3 max);

        internal override void OnAttached() { Physics.s_colliders.Add(this); }
        internal override void OnDetached() { Physics.s_colliders.Remove(this); }
    }

    public class BoxCollider : Collider
    {
        internal Vector3 m_center;
        internal Vector3 m_size = Vector3.one;

        public Vector3 center { get { return m_center; } set { m_center = value; } }
        public Vector3 size { get { return m_size; } set { m_size = value; } }

        /// <summary>Axis-aligned: position + lossyScale ⊙ (center ± size/2); rotation ignored.</summary>
        internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale, p = t.position;
            Vector3 c = p + Vector3.Scale(s, m_center);
            Vector3 h = Vector3.Scale(s, m_size) * 0.5f;
            h = new Vector3(System.Math.Abs(h.x), System.Math.Abs(h.y), System.Math.Abs(h.z));
            min = c - h;
            max = c + h;
        }
    }

    /// <summary>
    /// Only the other collider is carried here, whereas Unity's Collision also gives contact points
    /// and the relative velocity.
    /// </summary>
    public class Collision
    {
        internal Collider m_collider;
        public Collider collider { get { return m_collider; } }
        public GameObject gameObject { get { return m_collider.gameObject; } }
        public Transform transform { get { return m_collider.transform; } }
        public Rigidbody rigidbody { get { return m_collider.attachedRigidbody; } }
    }

    internal static class Physics
    {
        internal const float Gravity = -9.81f;
        internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();

        struct Pair { public Collider a, b; public bool trigger; }

        static Collider[] s_live = new Collider[64];
        static Rigidbody[] s_rb = new Rigidbody[64];
        static Vector3[] s_min = new Vector3[64], s_max = new Vector3[64];
        static Dictionary<long, Pair> s_prev = new Dictionary<long, Pair>();
        static Dictionary<long, Pair> s_cur = new Dictionary<long, Pair>();
        static readonly List<Pair> s_enter = new List<Pair>();
        static readonly List<Pair> s_exit = new List<Pair>();

        internal static void Clear()
        {
            s_bodies.Clear(); s_colliders.Clear(); s_prev.Clear(); s_cur.Clear(); s_enter.Clear(); s_exit.Clear();
        }

        /// <summary>
        /// This only moves bodies by velocity and gravity and reports overlaps. There is no mass,
        /// drag or collision response, so solid colliders pass through each other here, where
        /// Unity's physics would push them apart.
        /// </summary>
        internal static void Step(float dt)
        {
            // move bodies
            for (int i = 0; i < s_bodies.Count; i++)
            {
                Rigidbody rb = s_bodies[i];
                if (rb.m_destroyed || !rb.m_gameObject.activeInHierarchy) continue;
                if (rb.m_useGravity) rb.m_velocity.y += Gravity * dt;
                Vector3 v = rb.m_velocity;
                if (v.x != 0 || v.y != 0 || v.z != 0) rb.transform.position = rb.transform.position + v * dt;
            }

            // gather live colliders
            int n = 0;
            for (int i = 0; i < s_colliders.Count; i++)
            {
                Collider c = s_colliders[i];
                if (c.m_destroyed || !c.m_enabled || !c.m_gameObject.activeInHierarchy) continue;
                if (n == s_live.Length)
                {
                    System.Array.Resize(ref s_live, n * 2); System.Array.Resize(ref s_rb, n * 2);
                    System.Array.Resize(ref s_min, n * 2); System.Array.Resize(ref s_max, n * 2);
                }
                s_live[n] = c;
                s_rb[n] = c.attachedRigidbody;
                c.GetWorldBounds(out s_min[n], out s_max[n]);
                n++;
            }

            // overlapping pairs
            s_cur.Clear();
            for (int i = 0; i < n; i++)
            {
                Vector3 amin = s_min[i], amax = s_max[i];
                Rigidbody ra = s_rb[i];
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody rbj = s_rb[j];
                    if (ra == null && rbj == null) continue;
                    if (ra != null && (object)ra == rbj) continue;
                    Vector3 bmin = s_min[j], bmax = s_max[j];
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    Collider a = s_live[i], b = s_live[j];
                    if ((object)a.m_gameObject == b.m_gameObject) continue;
                    int ia = a.m_id, ib = b.m_id;
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    Pair p = new Pair { a = a, b = b, trigger = a.m_isTrigger || b.m_isTrigger };
                    s_cur[key] = p;
                    if (!s_prev.ContainsKey(key)) s_enter.Add(p);
                }
            }
            foreach (KeyValuePair<long, Pair> kv in s_prev)
                if (!s_cur.ContainsKey(kv.Key)) s_exit.Add(kv.Value);
            Dictionary<long, Pair> tmp = s_prev; s_prev = s_cur; s_cur = tmp;
            System.Array.Clear(s_live, 0, n);
            System.Array.Clear(s_rb, 0, n);

            // messages
            for (int i = 0; i < s_enter.Count; i++)
            {
                Pair p = s_enter[i];
                if (p.trigger)
                {
                    Send(p.a, p.b, 0);
                    Send(p.b, p.a, 0);
                }
                else
                {
                    Send(p.a, p.b, 2);
                    Send(p.b, p.a, 2);
                }
            }
            // Only triggers get an exit message. Unlike Unity, no OnCollisionExit, OnCollisionStay
            // or OnTriggerStay message is ever sent.
            for (int i = 0; i < s_exit.Count; i++)
            {
                Pair p = s_exit[i];
                if (!p.trigger || !Live(p.a) || !Live(p.b)) continue;
                Send(p.a, p.b, 1);
                Send(p.b, p.a, 1);
            }
            s_enter.Clear();
            s_exit.Clear();
        }

        static bool Live(Collider c) { return !c.m_destroyed && c.m_enabled && c.m_gameObject.IsLive; }

        /// <summary>kind 0 OnTriggerEnter, 1 OnTriggerExit, 2 OnCollisionEnter: to the collider's object and its rigidbody's object.</summary>
        static void Send(Collider self, Collider other, int kind)
        {
            if (self.m_destroyed || other.m_destroyed) return;
            GameObject go = self.m_gameObject;
            SendTo(go, other, kind);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && (object)rb.m_gameObject != go) SendTo(rb.m_gameObject, other, kind);
        }

        static void SendTo(GameObject go, Collider other, int kind)
        {
            if (!go.IsLive) return;
            Collision col = null;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed || !mb.m_awoken) continue;
                var m = mb.m_msgs;
                if (kind == 0 && m.OnTriggerEnter != null) EngineLoop.Call(mb, m.OnTriggerEnter, other, true);
                else if (kind == 1 && m.OnTriggerExit != null) EngineLoop.Call(mb, m.OnTriggerExit, other, true);
                else if (kind == 2 && m.OnCollisionEnter != null)
                {
                    if (col == null) col = new Collision { m_collider = other };
                    EngineLoop.Call(mb, m.OnCollisionEnter, col, true);
                }
            }
        }
    }
}
