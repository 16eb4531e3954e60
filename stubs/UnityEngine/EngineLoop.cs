// Stand-in for the Unity 4 engine (UnityEngine): the host-driven frame loop, messages, lifecycle and scene-less placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances exactly this much unscaled time and sets Time.unscaledDeltaTime to
        /// it, whereas Unity measures the real time between frames.
        /// </summary>
        public const float StepSeconds = 0.02f;

        /// <summary>Called for each new placeholder before it is returned: "Resources/&lt;path&gt;", "field:&lt;Owner&gt;.&lt;field&gt;" or the transform path.</summary>
        public static Action<GameObject, string> PlaceholderCreated;
        /// <summary>Placeholder kind for Resources.Load(path) without a type (default GameObject).</summary>
        public static Func<string, Type> ResourceKind;
        /// <summary>Clip or state name -> (time in s, function name) animation events.</summary>
        public static Dictionary<string, List<KeyValuePair<float, string>>> AnimationEvents = new Dictionary<string, List<KeyValuePair<float, string>>>();
        /// <summary>Real data for Resources.Load: &lt;root&gt;/&lt;path&gt;.txt.</summary>
        public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Debug.Log/LogWarning/LogError text and script exceptions (default: discard).</summary>
        public static Action<string> LogSink;
        /// <summary>Exceptions thrown by scripts during messages, invokes and coroutines (they are also logged).</summary>
        public static Action<Exception> ExceptionSink;
        /// <summary>Texts drawn by GUI.Label/Button/Box during the last OnGUI pass.</summary>
        public static List<string> GuiLabels = new List<string>();
        /// <summary>GUI.Button calls of the last OnGUI pass: "text [x y w h]" in GUI coordinates (top-left origin), for Tap.</summary>
        public static List<string> GuiButtons = new List<string>();
        /// <summary>The scene's root objects (prefab assets excluded), as a snapshot.</summary>
        public static GameObject[] RootObjects { get { return s_roots.ToArray(); } }


        // ---------------------------------------------------------------- state
        internal static int s_frame;
        internal static double s_time, s_unscaledTime;
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<GameObject> s_assetRoots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static MonoBehaviour[] s_snap = new MonoBehaviour[64];
        static bool s_behavioursDirty;
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_timedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static int s_fillDepthGuard;

        sealed class Invocation
        {
            public MonoBehaviour mb; public string name; public double due; public float repeat; public bool dead;
        }

        // ---------------------------------------------------------------- host API
        /// <summary>Drops every object at once (no messages); clears timers, input, resources cache; time 0, timeScale 1.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_roots.ToArray()) MarkDestroyed(g);
            foreach (GameObject g in s_assetRoots.ToArray()) MarkDestroyed(g);
            s_roots.Clear(); s_assetRoots.Clear(); s_behaviours.Clear();
            s_pendingDestroy.Clear(); s_timedDestroy.Clear(); s_invokes.Clear(); s_coroutines.Clear();
            Physics.Clear();
            Animation.s_all.Clear();
            Animator.s_all.Clear();
            s_frame = 0; s_time = 0; s_unscaledTime = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0; Time.unscaledDeltaTime = 0;
            Input.Clear();
            Resources.ClearCache();
            GUI.Clear();
            GuiLabels.Clear();
            GuiButtons.Clear();
            Application.QuitRequested = false;
            AudioListener.volume = 1f; AudioListener.pause = false;
            s_fillDepthGuard = 0;
        }

        /// <summary>One frame in Unity's order.</summary>
        public static void Frame()
        {
            s_frame++;
            s_unscaledTime += StepSeconds;
            double dt = StepSeconds * (double)Time.timeScale;
            s_time += dt;
            Time.deltaTime = (float)dt;
            Time.unscaledDeltaTime = StepSeconds;
            Input.BeginFrame();
            GUI.BeginFrame();

            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run at most once per frame with the scaled
                // frame time, and not at all while timeScale is 0; Unity runs them on their own
                // fixed timestep, which can give zero or several calls in one frame.
                Phase(0);
                Physics.Step((float)dt);
                RunStarts();
            }
            Phase(1);
            RunInvokes();
            RunCoroutines();
            Animation.TickAll((float)dt);
            Animator.TickAll((float)dt);
            Phase(2);
            GuiLabels.Clear();
            GuiButtons.Clear();
            // OnGUI runs once per frame, while Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            Phase(3);
            GUI.EndFrame();
            ProcessDestroys();
            Input.EndFrame();
        }

        /// <summary>A scene-part object (placeholder): FindChild makes missing children, GetComponent adds what is asked.</summary>
        public static GameObject CreateSceneObject(string name, Transform parent)
        {
            return CreatePlaceholder(name, parent);
        }

        /// <summary>Like AddComponent, but null inspector fields of engine types get placeholders before Awake.</summary>
        public static Component AttachScript(GameObject go, Type t)
        {
            return AddComponentTo(go, t, true, 0);
        }

        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void ApplicationPause(bool paused)
        {
            int n = Snapshot();
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = s_snap[i];
                if (mb.m_destroyed || !mb.m_gameObject.IsLive || mb.m_msgs.OnApplicationPause == null) continue;
                Call(mb, mb.m_msgs.OnApplicationPause, paused, true);
            }
        }

        public static void PressKey(KeyCode k) { Input.Press(k); }
        public static void HoldKey(KeyCode k) { Input.Hold(k); }
        public static void ReleaseKey(KeyCode k) { Input.Release(k); }
        public static void SetAxis(string name, float v) { Input.SetAxis(name, v); }
        /// <summary>Tilts the device sideways: Input.acceleration.x until the next Tilt.</summary>
        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); }
        /// <summary>Next OnGUI pass: a GUI.Button whose rect holds (x, y) (GUI coordinates, top-left origin) answers true once;
        /// also a mouse click / touch at that point for that frame.</summary>
        public static void Tap(float x, float y) { GUI.SetTap(x, y); Input.Tap(x, y); }

        // ---------------------------------------------------------------- roots
        internal static void AddRoot(GameObject go)
        {
            if (go.m_asset) { if (!s_assetRoots.Contains(go)) s_assetRoots.Add(go); }
            else s_roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go)
        {
            if (!s_roots.Remove(go)) s_assetRoots.Remove(go);
        }
        internal static GameObject[] Roots() { return s_roots.ToArray(); }

        // ---------------------------------------------------------------- messages
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy,
                OnTriggerEnter, OnTriggerExit, OnCollisionEnter, OnApplicationPause;
        }

        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static Messages GetMessages(Type t)
        {
            Messages m;
            if (s_messages.TryGetValue(t, out m)) return m;
            m = new Messages
            {
                Awake = Msg(t, "Awake", 0), OnEnable = Msg(t, "OnEnable", 0), Start = Msg(t, "Start", 0),
                Update = Msg(t, "Update", 0), FixedUpdate = Msg(t, "FixedUpdate", 0), LateUpdate = Msg(t, "LateUpdate", 0),
                OnGUI = Msg(t, "OnGUI", 0), OnDisable = Msg(t, "OnDisable", 0), OnDestroy = Msg(t, "OnDestroy", 0),
                OnTriggerEnter = Msg(t, "OnTriggerEnter", 1), OnTriggerExit = Msg(t, "OnTriggerExit", 1),
                OnCollisionEnter = Msg(t, "OnCollisionEnter", 1) ?? Msg(t, "OnCollisionEnter", 0),
                OnApplicationPause = Msg(t, "OnApplicationPause", 1),
            };
            s_messages[t] = m;
            return m;
        }

        static MethodInfo Msg(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) return mi;
            return null;
        }

        /// <summary>Method by name (any visibility, 0 or 1 parameter), SendMessage-style.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!s_methods.TryGetValue(type, out d)) { d = new Dictionary<string, MethodInfo>(); s_methods[type] = d; }
            MethodInfo found;
            if (d.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                    {
                        if (found == null || mi.GetParameters().Length == 0) found = mi;
                    }
            d[name] = found;
            return found;
        }

        internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo mi = FindMethod(mb.GetType(), name);
            if (mi == null) { Debug.LogError(mb.GetType().Name + " has no method " + name); return null; }
            return Call(mb, mi, arg, hasArg);
        }

        /// <summary>Sends a message by name to every script of the object (SendMessage-style).</summary>
        internal static bool SendMessageTo(GameObject go, string name)
        {
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed) continue;
                MethodInfo mi = FindMethod(mb.GetType(), name);
                if (mi != null) { any = true; Call(mb, mi, null, false); }
            }
            return any;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo mi, object arg, bool hasArg)
        {
            try
            {
                ParameterInfo[] ps = mi.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    object a = hasArg ? arg : null;
                    if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                    args = new object[] { a };
                }
                return mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb, mi.Name); }
            catch (Exception e) { Report(e, mb, mi.Name); }
            return null;
        }

        internal static void Report(Exception e, Object ctx, string where)
        {
            string who = ReferenceEquals(ctx, null) ? "" : ctx.GetType().Name + ".";
            LogSink?.Invoke("Exception in " + who + where + ": " + e);
            ExceptionSink?.Invoke(e);
        }

        static Action Bind(MonoBehaviour mb, MethodInfo mi)
        {
            if (mi == null) return null;
            Action a = mi.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), mb, mi, false) : null;
            if (a == null) a = () => mi.Invoke(mb, null);
            return a;
        }

        // ---------------------------------------------------------------- lifecycle
        internal static Component AddComponentTo(GameObject go, Type type, bool fill, int depth)
        {
            if (go == null || go.m_destroyed) return null;
            if (type == typeof(Transform)) return go.transform;
            type = Concrete(type);
            if (type == null) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (go.m_placeholder) c.OnPlaceholderAdded();
            if (!go.IsAsset) c.OnAttached();
            MonoBehaviour mb = c as MonoBehaviour;
            if (fill && mb != null) FillInspector(mb, depth);
            Behaviour b = c as Behaviour;
            if (b != null && go.IsLive) Activate(b);
            return c;
        }

        internal static Component AddPlaceholderComponent(GameObject go, Type type, int depth)
        {
            return AddComponentTo(go, type, true, depth);
        }

        static Type Concrete(Type t)
        {
            // Asking for the base Collider type yields a BoxCollider here, whereas Unity cannot
            // add a plain Collider.
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t.IsAbstract || t.IsInterface || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            if (!typeof(Component).IsAssignableFrom(t)) return null;
            return t;
        }

        internal static void Activate(Behaviour b)
        {
            if (b.m_destroyed || !b.m_gameObject.IsLive) return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    Messages m = GetMessages(mb.GetType());
                    mb.m_msgs = m;
                    mb.m_update = Bind(mb, m.Update);
                    mb.m_fixedUpdate = Bind(mb, m.FixedUpdate);
                    mb.m_lateUpdate = Bind(mb, m.LateUpdate);
                    mb.m_onGUI = Bind(mb, m.OnGUI);
                    s_behaviours.Add(mb);
                    if (m.Awake != null) Call(mb, m.Awake, null, false);
                }
            }
            if (b.m_enabled && !b.m_running && !b.m_destroyed && b.m_gameObject.IsLive) RunEnable(b);
        }

        internal static void RunEnable(Behaviour b)
        {
            b.m_running = true;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.m_msgs != null && mb.m_msgs.OnEnable != null) Call(mb, mb.m_msgs.OnEnable, null, false);
        }

        internal static void RunDisable(Behaviour b)
        {
            b.m_running = false;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.m_msgs != null && mb.m_msgs.OnDisable != null) Call(mb, mb.m_msgs.OnDisable, null, false);
        }

        internal static void PropagateActive(GameObject go, bool now)
        {
            if (go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.m_destroyed) continue;
                if (now)
                {
                    if (!go.IsLive) break;
                    Activate(b);
                }
                else
                {
                    if (b.m_running) RunDisable(b);
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null) StopCoroutines(mb, null, null);
                }
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray())
            {
                if (ch.m_destroyed || !ch.m_gameObject.m_activeSelf) continue;
                if (now && !go.IsLive) break;
                PropagateActive(ch.m_gameObject, now);
            }
        }

        static int Snapshot()
        {
            int n = s_behaviours.Count;
            if (s_snap.Length < n) s_snap = new MonoBehaviour[n * 2];
            s_behaviours.CopyTo(s_snap);
            return n;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 8; round++)
            {
                bool any = false;
                int n = Snapshot();
                for (int i = 0; i < n; i++)
                {
                    MonoBehaviour mb = s_snap[i];
                    if (mb.m_started || mb.m_destroyed || !mb.m_running) continue;
                    mb.m_started = true;
                    any = true;
                    if (mb.m_msgs.Start == null) continue;
                    IEnumerator e = Call(mb, mb.m_msgs.Start, null, false) as IEnumerator;
                    if (e != null && !mb.m_destroyed) StartCoroutine(mb, e, "Start");
                }
                if (!any) break;
            }
        }

        /// <summary>0 FixedUpdate, 1 Update, 2 LateUpdate, 3 OnGUI.</summary>
        static void Phase(int which)
        {
            int n = Snapshot();
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = s_snap[i];
                if (mb.m_destroyed || !mb.m_running || !mb.m_started) continue;
                Action a = which == 0 ? mb.m_fixedUpdate : which == 1 ? mb.m_update : which == 2 ? mb.m_lateUpdate : mb.m_onGUI;
                if (a == null) continue;
                try { a(); }
                catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb, PhaseName(which)); }
                catch (Exception e) { Report(e, mb, PhaseName(which)); }
            }
            Array.Clear(s_snap, 0, n);
        }

        static string PhaseName(int w) { return w == 0 ? "FixedUpdate" : w == 1 ? "Update" : w == 2 ? "LateUpdate" : "OnGUI"; }

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0) s_pendingDestroy.Add(obj);
            else s_timedDestroy.Add(new KeyValuePair<Object, double>(obj, s_time + t));
        }

        static void ProcessDestroys()
        {
            for (int i = s_timedDestroy.Count - 1; i >= 0; i--)
                if (s_timedDestroy[i].Value <= s_time + 1e-6)
                {
                    s_pendingDestroy.Add(s_timedDestroy[i].Key);
                    s_timedDestroy.RemoveAt(i);
                }
            for (int guard = 0; s_pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (s_behavioursDirty)
            {
                s_behaviours.RemoveAll(b => b.m_destroyed);
                s_behavioursDirty = false;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                DestroyMessages(go);
                if (go.m_destroyed) return;
                Transform t = go.transform;
                if (t.m_parent != null) t.m_parent.m_children.Remove(t);
                else RemoveRoot(go);
                MarkDestroyed(go);
            }
            else if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of " + comp.name); return; }
                Behaviour b = comp as Behaviour;
                if (b != null)
                {
                    if (b.m_running) RunDisable(b);
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null && mb.m_awoken && mb.m_msgs.OnDestroy != null) Call(mb, mb.m_msgs.OnDestroy, null, false);
                }
                if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
                comp.OnDetached();
                s_behavioursDirty = true;
            }
            else obj.m_destroyed = true;
        }

        static void DestroyMessages(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.m_destroyed) continue;
                if (b.m_running) RunDisable(b);
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null && mb.m_awoken && mb.m_msgs.OnDestroy != null) Call(mb, mb.m_msgs.OnDestroy, null, false);
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray())
                if (!ch.m_destroyed) DestroyMessages(ch.m_gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                c.OnDetached();
            }
            s_behavioursDirty = true;
            foreach (Transform ch in go.m_transform.m_children) MarkDestroyed(ch.m_gameObject);
        }

        // ---------------------------------------------------------------- invokes
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            s_invokes.Add(new Invocation { mb = mb, name = name, due = s_time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (Invocation inv in s_invokes)
                if (inv.mb == (object)mb && (name == null || inv.name == name)) inv.dead = true;
        }

        static void RunInvokes()
        {
            int n = s_invokes.Count;
            for (int i = 0; i < n; i++)
            {
                Invocation inv = s_invokes[i];
                if (inv.dead) continue;
                if (inv.mb.m_destroyed) { inv.dead = true; continue; }
                if (s_time + 1e-6 < inv.due) continue;
                if (!inv.mb.m_gameObject.activeInHierarchy) { inv.dead = true; continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else inv.dead = true;
                CallMethod(inv.mb, inv.name, null, false);
            }
            s_invokes.RemoveAll(x => x.dead);
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string name)
        {
            if (e == null) return null;
            Coroutine c = new Coroutine { m_owner = mb, m_method = name, m_root = e, m_lastStepFrame = s_frame };
            c.m_stack.Push(e);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner != (object)mb) continue;
                if (name != null && c.m_method != name) continue;
                if (routine != null && c.m_root != routine) continue;
                c.m_done = true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0) { c.m_done = true; return; }
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e, c.m_owner, "coroutine " + (c.m_method ?? "")); c.m_done = true; return; }
                if (c.m_done) return;
                if (!moved) { c.m_stack.Pop(); continue; }
                object y = top.Current;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) { c.m_waitUntil = s_time + w.m_seconds; return; }
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { c.m_stack.Push(nested); continue; }
                Coroutine other = y as Coroutine;
                if (other != null) { c.m_waitFor = other; return; }
                WWW www = y as WWW;
                if (www != null) { c.m_waitWww = www; return; }
                // Any other yielded value, such as null or a WaitForEndOfFrame or
                // WaitForFixedUpdate object, resumes on the next frame in the coroutine pass after
                // Update, whereas Unity resumes the last two after rendering and after
                // FixedUpdate.
                return;
            }
        }

        static void RunCoroutines()
        {
            int n = s_coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_coroutines[i];
                if (c.m_done) continue;
                MonoBehaviour mb = c.m_owner;
                if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) { c.m_done = true; continue; }
                if (c.m_lastStepFrame == s_frame) continue;
                if (c.m_waitUntil >= 0) { if (s_time + 1e-6 < c.m_waitUntil) continue; c.m_waitUntil = -1; }
                if (c.m_waitFor != null) { if (!c.m_waitFor.m_done) continue; c.m_waitFor = null; }
                if (c.m_waitWww != null) { if (!c.m_waitWww.isDone) continue; c.m_waitWww = null; }
                c.m_lastStepFrame = s_frame;
                Step(c);
            }
            s_coroutines.RemoveAll(x => x.m_done);
        }

        // ---------------------------------------------------------------- placeholders
        internal static GameObject CreatePlaceholder(string name, Transform parent)
        {
            return CreatePlaceholder(name, parent, null);
        }

        internal static GameObject CreatePlaceholder(string name, Transform parent, string path)
        {
            return CreatePlaceholder(name, parent, path, false);
        }

        internal static GameObject CreatePlaceholder(string name, Transform parent, string path, bool asset)
        {
            GameObject go = new GameObject(name, false);
            go.m_placeholder = true;
            go.m_asset = asset && parent == null;
            if (parent != null && !parent.m_destroyed)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
            }
            else AddRoot(go);
            PlaceholderCreated?.Invoke(go, path ?? go.transform.Path);
            return go;
        }

        internal static GameObject CreateAssetPlaceholder(string name, string path)
        {
            GameObject go = new GameObject(name, false);
            go.m_placeholder = true;
            go.m_asset = true;
            AddRoot(go);
            PlaceholderCreated?.Invoke(go, "Resources/" + path);
            return go;
        }

        static bool Fillable(Type t)
        {
            if (!typeof(Object).IsAssignableFrom(t) || t == typeof(Object)) return false;
            if (t == typeof(GameObject) || t == typeof(Transform)) return true;
            if (typeof(Component).IsAssignableFrom(t)) return Concrete(t) != null;
            return !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static void FillInspector(MonoBehaviour mb, int depth)
        {
            // Filling stops below nesting depth 3 or once 12 fills are in progress, so deeper
            // reference fields stay null.
            if (depth > 3 || s_fillDepthGuard > 12) return;
            s_fillDepthGuard++;
            try
            {
                string owner = mb.GetType().Name;
                bool asset = mb.m_gameObject.IsAsset;   // a prefab's references stay out of the scene too
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        Type ft = f.FieldType;
                        // Only null reference fields are filled, and only public or SerializeField
                        // ones that are neither readonly nor NonSerialized; object fields get
                        // placeholder objects or blank instances, where Unity leaves unassigned
                        // references null.
                        if (ft.IsValueType || f.GetValue(mb) != null) continue;
                        string path = "field:" + owner + "." + f.Name;
                        if (ft.IsArray)
                        {
                            if (Fillable(ft.GetElementType())) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                        }
                        else if (Fillable(ft)) f.SetValue(mb, MakeBlank(ft, f.Name, path, depth, asset));
                        else if (ft == typeof(GUIStyle)) f.SetValue(mb, GUIStyle.Blank(f.Name));
                    }
                }
            }
            finally { s_fillDepthGuard--; }
        }

        static Object MakeBlank(Type t, string name, string path, int depth, bool asset)
        {
            if (t == typeof(GameObject)) return CreatePlaceholder(name, null, path, asset);
            if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject go = CreatePlaceholder(name, null, path, asset);
                if (t == typeof(Transform)) return go.transform;
                foreach (Component c in go.m_components)
                    if (t.IsInstanceOfType(c)) return c;
                return AddComponentTo(go, t, true, depth + 1);
            }
            Object o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        static readonly Dictionary<string, Type> s_typeByName = new Dictionary<string, Type>();

        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_typeByName.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        if (found == null || t.Namespace == null) found = t;
                    }
            }
            if (found != null) s_typeByName[name] = found;
            return found;
        }

        internal static double TimeNow { get { return s_time; } }
    }
}
