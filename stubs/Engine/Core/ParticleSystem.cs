// Stand-in for UnityEngine.ParticleSystem: its play state on simulated time (playing for its duration, or
// until stopped when looping) and the settings the code reads and writes. No particle is drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] float m_PlaybackSpeed = 1f;
        bool m_Stopped;
        bool m_Paused;
        bool m_Started;
        float m_StartTime;
        float m_PausedAt;
        int m_Count;

        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float duration { get { return m_Duration; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        /// <summary>
        /// No particles are tracked. The count is 1 after a fresh Play, grows with Emit, is zeroed
        /// by Clear and reads 0 whenever not playing, whereas Unity reports the particles actually
        /// alive.
        /// </summary>
        public int particleCount { get { return isPlaying ? m_Count : 0; } }

        // A system that plays on awake counts from the moment its object is first asked about.
        void EnsureStarted()
        {
            if (m_Started) return;
            m_Started = true;
            m_StartTime = Time.time;
            m_Stopped = !m_PlayOnAwake;
        }

        public float time
        {
            get { EnsureStarted(); return ((m_Paused ? m_PausedAt : Time.time) - m_StartTime) * m_PlaybackSpeed; }
            set { EnsureStarted(); m_StartTime = Time.time - value / (m_PlaybackSpeed == 0f ? 1f : m_PlaybackSpeed); }
        }

        public bool isPlaying
        {
            get
            {
                EnsureStarted();
                if (m_Stopped || m_Paused || !gameObject.activeInHierarchy) return false;
                return m_Loop || time < m_Duration + m_StartLifetime;
            }
        }

        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { EnsureStarted(); return !isPlaying && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && (m_Loop || time < m_Duration); } }
        public bool IsAlive() { return isPlaying; }
        /// <summary>
        /// Here withChildren is ignored, and a system stops being alive as soon as it stops
        /// playing, whereas Unity stays alive while emitted particles remain and, with the flag,
        /// also checks child systems.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying; }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            EnsureStarted();
            if (m_Paused) { m_StartTime += Time.time - m_PausedAt; m_Paused = false; }
            else if (m_Stopped || !isPlaying) { m_StartTime = Time.time; m_Count = 1; }
            m_Stopped = false;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            EnsureStarted();
            m_Stopped = true; m_Paused = false;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            EnsureStarted();
            if (!m_Paused) { m_Paused = true; m_PausedAt = Time.time; }
            if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false);
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            m_Count = 0;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false);
        }

        public void Emit(int count) { EnsureStarted(); m_Count += count; }

        /// <summary>
        /// This stub only moves the start time back, so time then reads t times playbackSpeed;
        /// Unity also steps the simulation and leaves the system paused.
        /// </summary>
        public void Simulate(float t) { EnsureStarted(); m_StartTime = Time.time - t; }

        ParticleSystem[] Children()
        {
            var all = GetComponentsInChildren<ParticleSystem>(true);
            return System.Array.FindAll(all, p => p != this);
        }
    }
}
