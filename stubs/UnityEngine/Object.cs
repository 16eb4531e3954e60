// Stand-in for the Unity 4 engine (UnityEngine): the base Object (fake null, Destroy, Instantiate and cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id;
        internal bool m_destroyed;
        string m_name = string.Empty;

        public Object() { m_id = ++s_nextId; }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID() { return m_id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Two different destroyed objects are unequal here, although == calls them equal; Unity's
        /// Equals uses the same comparison as ==, so it returns true for them.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null) return m_destroyed;
            return ReferenceEquals(this, o);
        }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        /// <summary>Copy of an asset (texture, clip, material...): same data, new identity.</summary>
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            o.m_destroyed = false;
            o.name = name + "(Clone)";
            return o;
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (IsNullObj(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null) return original.CloneAsset();

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            Transform rt = root.transform, st = srcGo.transform;
            rt.m_localScale = st.m_localScale;
            if (place) { rt.m_localPosition = pos; rt.m_localRotation = rot; }
            else { rt.m_localPosition = st.position; rt.m_localRotation = st.rotation; }
            EngineLoop.AddRoot(root);
            foreach (var p in pairs) p.Value.OnAttached();
            if (root.IsLive) EngineLoop.PropagateActive(root, true);
            if (srcComp != null)
            {
                Object c;
                return map.TryGetValue(srcComp, out c) ? c : null;
            }
            return root;
        }

        static bool IsNullObj(Object o) { return Object.IsNull(o); }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.m_tag = src.m_tag;
            dst.m_activeSelf = src.m_activeSelf;
            dst.m_placeholder = src.m_placeholder;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = dst;
                dst.m_components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.m_children.ToArray())
            {
                if (child.m_destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.m_parent = dt;
                dt.m_children.Add(cc.transform);
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Unity's Instantiate copies only serialized fields (public or marked SerializeField,
        /// including deep copies of Serializable plain classes) and leaves other private fields at
        /// their initial values. This stub also copies private fields, and in script classes it
        /// skips fields whose type is a plain class.
        /// </summary>
        static FieldInfo[] CopyableFields(Type type)
        {
            FieldInfo[] arr;
            if (s_fields.TryGetValue(type, out arr)) return arr;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) break;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft)) continue;
                    // scripts: every field of plain data, object references, arrays and lists (private state too, so that
                    // plug-in widgets keep their text and sprite); other reference types keep the clone's own initial value
                    if (!engine && !CopyableType(ft)) continue;
                    list.Add(f);
                }
            }
            arr = list.ToArray();
            s_fields[type] = arr;
            return arr;
        }

        static bool CopyableType(Type ft)
        {
            if (ft.IsValueType || ft == typeof(string) || ft.IsArray) return true;
            if (typeof(Object).IsAssignableFrom(ft)) return true;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return false;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_enabled = sb.m_enabled;
            foreach (FieldInfo f in CopyableFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            dst.AfterClone();
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object r;
                return map.TryGetValue(o, out r) ? r : o;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object e in src) n.Add(CopyValue(e, map));
                return n;
            }
            return v;
        }
    }
}
