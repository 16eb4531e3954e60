// Stand-in for the Unity 4 engine (UnityEngine): Screen, Application, SystemInfo, Debug, WWW, Android bridge, attributes, assets, renderer, camera, particles.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed and settable, and change only when the host assigns them. In Unity
        /// they are read-only and report the real screen or window.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host (tests: a temporary folder).</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CrazyRace");
        /// <summary>Set by the host.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Set by Quit(); the host reads it.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>
        /// This only raises the flag and logs, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class SystemInfo
    {
        static string s_id;
        /// <summary>A stable identifier of this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    byte[] h = System.Security.Cryptography.SHA1.HashData(
                        System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_id = Convert.ToHexString(h).ToLowerInvariant();
                }
                return s_id;
            }
        }
    }

    public static class Debug
    {
        /// <summary>The stand-in is a development host, like the editor.</summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { EngineLoop.LogSink?.Invoke(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors go through Log with no level of their own, whereas Unity marks each
        /// message with its log type.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A real HTTP request (GET, or POST of a form) run in the background; isDone turns true when it ends.</summary>
    public class WWW
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string m_url;
        volatile bool m_done;
        string m_text = string.Empty, m_error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            m_url = url;
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage resp = form == null
                        ? await s_http.GetAsync(url)
                        : await s_http.PostAsync(url, new FormUrlEncodedContent(form.m_fields));
                    m_text = System.Text.Encoding.UTF8.GetString(await resp.Content.ReadAsByteArrayAsync());
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { m_error = e.Message; }
                finally { m_done = true; }
            });
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public string text { get { return m_done ? m_text : string.Empty; } }
        public string error { get { return m_done ? m_error : null; } }
    }

    /// <summary>Android bridge: logs each method the game calls on a Java object (the activity's about dialog, banner).</summary>
    public class AndroidJavaObject
    {
        /// <summary>
        /// The constructor and Call ignore the class name and arguments, and nothing reaches Java
        /// as it would in Unity on Android. GetStatic gives a fresh blank object when asked for an
        /// AndroidJavaObject and the default value for any other type.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { Debug.Log("Android: " + methodName); }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public class Texture : Object
    {
        internal int m_width = 64, m_height = 64;
        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { m_width = width; m_height = height; }
    }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
        }
        public Texture mainTexture { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>
        /// This always gives true, whereas Unity answers from the material's shader and gives false
        /// for a property the shader lacks.
        /// </summary>
        public bool HasProperty(string propertyName) { return true; }
        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }
        internal override Object CloneAsset()
        {
            Material m = new Material(this);
            m.name = name + "(Clone)";
            return m;
        }
    }

    /// <summary>A mesh-like renderer: one material unless set; `materials` are this renderer's own copies.</summary>
    public class Renderer : Component
    {
        internal bool m_enabled = true;
        internal Material[] m_materials;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Material material
        {
            get { return materials[0]; }
            set { Own(); m_materials[0] = value; }
        }

        public Material[] materials
        {
            get { Own(); return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? null : (Material[])value.Clone(); }
        }

        void Own()
        {
            if (m_materials == null || m_materials.Length == 0)
            {
                Material m = new Material();
                m.name = gameObject.name;
                m_materials = new[] { m };
            }
        }

        internal override void AfterClone()
        {
            if (m_materials == null) return;
            Material[] copy = new Material[m_materials.Length];
            for (int i = 0; i < copy.Length; i++) copy[i] = m_materials[i] == null ? null : new Material(m_materials[i]);
            m_materials = copy;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = null;
                    foreach (Component k in go.m_components) if (k is Camera) { c = (Camera)k; break; }
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Perspective projection: pixels from the bottom-left, z = depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = local.z;
            float f = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            if (Math.Abs(z) < 1e-5f || f <= 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, z);
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float nx = local.x / (z * f * aspect), ny = local.y / (z * f);
            return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, z);
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class ParticleAnimator : Component
    {
        public Vector3 force { get; set; }
    }
}
