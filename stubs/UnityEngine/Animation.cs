// Stand-in for the Unity 4 engine (UnityEngine): legacy Animation, AnimationClip and Animator with timed events from the host's table.
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationClip : Object
    {
        /// <summary>
        /// A clip has no curves or samples: its length is this field, one second unless set
        /// internally, whereas Unity derives a clip's length from its keyframes.
        /// </summary>
        internal float m_length = 1f;
        internal WrapMode m_wrapMode = WrapMode.Default;
        internal float length { get { return m_length; } }
    }

    internal class AnimationState
    {
        internal AnimationClip m_clip;
        internal string m_name;
        internal bool m_playing;
        internal float m_time;
        internal float m_speed = 1f;
        internal float length { get { return m_clip != null ? m_clip.length : 0f; } }
    }

    public class Animation : Behaviour
    {
        internal static readonly List<Animation> s_all = new List<Animation>();
        internal AnimationClip m_clip;
        internal Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        internal bool m_onPlaceholder;

        /// <summary>The default clip (Play() without a name).</summary>
        public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states.Values) if (s.m_playing) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return m_states.TryGetValue(name, out s) && s.m_playing;
        }

        public bool Play()
        {
            if (m_clip == null && m_onPlaceholder)
            {
                // the scene's default clip: a blank looping clip named after the object
                m_clip = new AnimationClip { m_wrapMode = WrapMode.Loop };
                m_clip.name = gameObject.name;
            }
            if (m_clip == null) return false;
            if (!m_states.ContainsKey(m_clip.name)) AddClip(m_clip, m_clip.name);
            return Play(m_clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            // Every other state of this component stops here, while Unity's default Play stops
            // only the animations in the same layer.
            foreach (AnimationState o in m_states.Values) if (o != s) o.m_playing = false;
            s.m_playing = true;
            s.m_time = 0;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_states.Values) { s.m_playing = false; s.m_time = 0; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            m_states[newName] = new AnimationState { m_clip = clip, m_name = newName };
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name);
            return s != null ? s.m_clip : null;
        }

        /// <summary>On a placeholder a missing clip is a blank one-second clip of that name.</summary>
        AnimationState State(string name)
        {
            AnimationState s;
            if (m_states.TryGetValue(name, out s)) return s;
            if (!m_onPlaceholder) return null;
            AnimationClip c = new AnimationClip();
            c.name = name;
            AddClip(c, name);
            return m_states[name];
        }

        internal override void OnPlaceholderAdded() { m_onPlaceholder = true; }
        internal override void OnAttached() { s_all.Add(this); }
        internal override void OnDetached() { s_all.Remove(this); }
        internal override void AfterClone()
        {
            var states = new Dictionary<string, AnimationState>();
            foreach (var kv in m_states)
                states[kv.Key] = new AnimationState { m_clip = kv.Value.m_clip, m_name = kv.Value.m_name, m_speed = kv.Value.m_speed };
            m_states = states;
        }

        internal static void TickAll(float dt)
        {
            if (s_all.Count == 0) return;
            foreach (Animation a in s_all.ToArray())
            {
                if (a.m_destroyed || !a.m_enabled || !a.m_gameObject.IsLive) continue;
                foreach (AnimationState s in new List<AnimationState>(a.m_states.Values))
                {
                    if (!s.m_playing) continue;
                    float len = s.length;
                    float prev = s.m_time, now = prev + dt * s.m_speed;
                    s.m_time = now;
                    // PingPong wraps back to the start exactly like Loop instead of playing
                    // backwards as in Unity.
                    bool loop = s.m_clip.m_wrapMode == WrapMode.Loop || s.m_clip.m_wrapMode == WrapMode.PingPong;
                    if (loop && len > 0 && now >= len)
                    {
                        FireEvents(a.m_gameObject, s.m_clip.name, prev, len);
                        s.m_time = now % len;
                        FireEvents(a.m_gameObject, s.m_clip.name, -1f, s.m_time);
                    }
                    else
                    {
                        FireEvents(a.m_gameObject, s.m_clip.name, prev, now);
                        if (!loop && now >= len && s.m_clip.m_wrapMode != WrapMode.ClampForever) s.m_playing = false;
                    }
                }
            }
        }

        /// <summary>Events of the host's table with prev &lt; t &lt;= now (t = 0 fires on the first step).</summary>
        internal static void FireEvents(GameObject go, string clip, float prev, float now)
        {
            List<KeyValuePair<float, string>> evs;
            if (clip == null || EngineLoop.AnimationEvents == null || !EngineLoop.AnimationEvents.TryGetValue(clip, out evs)) return;
            foreach (var e in evs)
            {
                // Events come from the host's table keyed by clip or state name, not from events
                // stored on the clip as in Unity, and a function name with no receiver is skipped
                // silently where Unity logs an error.
                bool hit = e.Key > prev && e.Key <= now || (prev == 0 && e.Key <= 0 && now > 0);
                if (hit && go.IsLive) EngineLoop.SendMessageTo(go, e.Value);
            }
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_all = new List<Animator>();
        internal string m_state;
        internal float m_time, m_length = 1f, m_playbackTime;
        internal bool m_playback;

        public float playbackTime { get { return m_playbackTime; } set { m_playbackTime = value; } }

        /// <summary>Plays the state from its start; it lasts one second and sends the host's events for it.</summary>
        public void Play(string stateName)
        {
            m_state = stateName;
            m_time = 0;
            m_length = 1f;
        }

        public void StartPlayback() { m_playback = true; }
        public void StopPlayback() { m_playback = false; }

        internal override void OnAttached() { s_all.Add(this); }
        internal override void OnDetached() { s_all.Remove(this); }

        internal static void TickAll(float dt)
        {
            if (s_all.Count == 0) return;
            foreach (Animator a in s_all.ToArray())
            {
                if (a.m_destroyed || !a.m_enabled || a.m_state == null || a.m_playback || !a.m_gameObject.IsLive) continue;
                float prev = a.m_time, now = prev + dt;
                if (prev >= a.m_length) { a.m_time = now; continue; }
                a.m_time = now;
                Animation.FireEvents(a.m_gameObject, a.m_state, prev, now > a.m_length ? a.m_length : now);
            }
        }
    }
}
