// Stand-in for the Unity 4 engine (UnityEngine): silent audio (AudioSource, AudioClip, AudioListener).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// A clip holds no audio data here, so its length is only this field, where Unity takes it
        /// from the loaded samples.
        /// </summary>
        internal float m_length = 1f;
        internal float length { get { return m_length; } }
    }

    public class AudioSource : Behaviour
    {
        internal AudioClip m_clip;
        internal float m_volume = 1f;
        internal bool m_loop;
        internal bool m_playing, m_paused;
        internal double m_startedAt, m_pausedAt;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = value < 0 ? 0 : (value > 1 ? 1 : value); } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }

        /// <summary>True from Play until the clip's length (1 s) has passed (unscaled), unless looping, paused or stopped.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_paused || m_clip == null) return false;
                if (m_loop) return true;
                return EngineLoop.s_unscaledTime - m_startedAt < m_clip.length;
            }
        }

        public void Play()
        {
            if (m_paused && m_playing) { m_startedAt += EngineLoop.s_unscaledTime - m_pausedAt; m_paused = false; return; }
            m_playing = true; m_paused = false;
            m_startedAt = EngineLoop.s_unscaledTime;
        }
        public void Stop() { m_playing = false; m_paused = false; }
        public void Pause()
        {
            if (!m_playing || m_paused) return;
            m_paused = true;
            m_pausedAt = EngineLoop.s_unscaledTime;
        }

        internal override void AfterClone() { m_playing = false; m_paused = false; }
    }

    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;
        public static float volume { get { return s_volume; } set { s_volume = value; } }
        public static bool pause { get; set; }
    }
}
