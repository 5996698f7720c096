// Stand-in for the engine's audio: AudioSource (plays a clip for the clip's length on simulated time; no sound
// is made) and AudioListener (global volume and pause).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Mute;
        bool m_Playing;
        bool m_Paused;
        float m_StartedAt;
        int m_PlayFrame = -1;
        float m_EndsAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool ignoreListenerPause { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;

        // Sound time: real (unscaled) time.
        static float Now { get { return Time.realtimeSinceStartup; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || !isActiveAndEnabled) return false;
                if (m_Loop || Time.frameCount == m_PlayFrame || Now < m_EndsAt) return true;
                m_Playing = false;
                return false;
            }
        }

        public float time
        {
            get { return m_Playing && m_Clip != null && m_Clip.length > 0f ? ((Now - m_StartedAt) * m_Pitch) % m_Clip.length : 0f; }
            set { m_StartedAt = Now - value / (m_Pitch == 0f ? 1f : m_Pitch); }
        }

        void Begin(AudioClip c)
        {
            m_Playing = true;
            m_Paused = false;
            m_StartedAt = Now;
            m_PlayFrame = Time.frameCount;
            float length = c != null ? c.length / (m_Pitch == 0f ? 1f : System.Math.Abs(m_Pitch)) : 0f;
            m_EndsAt = System.Math.Max(m_EndsAt, Now + length);
        }

        public void Play() { if (!isActiveAndEnabled) return; m_EndsAt = 0f; Begin(m_Clip); }
        /// <summary>
        /// The clip is treated as starting at once and only its end moves back by delay, so time
        /// counts from now, unlike Unity, where playback begins after the delay.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); m_EndsAt += delay; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, which scales the one-shot's volume by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (isActiveAndEnabled && clip != null) Begin(clip); }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
