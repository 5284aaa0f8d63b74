// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    // Sound data: blank, so it lasts no time; a name.
    public partial class AudioClip : Object
    {
        /// <summary>
        /// Always 0 in this stub, unlike Unity, where it gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    // Plays nothing; keeps its settings, and whether it plays follows Play/Pause/Stop and the clip's
    // length on the real-time clock (sound runs on while the game is paused).
    public partial class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_clip;
        [SerializeField] private float m_volume = 1f;
        [SerializeField] private bool m_loop;
        private readonly Playback m_playback = new Playback();

        private static float Now { get { return Time.realtimeSinceStartup; } }
        private float Length { get { return m_clip != null ? m_clip.length : 0f; } }

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public bool isPlaying
        {
            get { return m_clip != null && m_playback.Running(Now, Length, m_loop); }
        }

        // Seconds into the clip (within it; a looping one wraps).
        public float time
        {
            get
            {
                m_playback.Running(Now, Length, m_loop);
                float _time = Mathf.Max(0f, m_playback.Position(Now));
                return m_loop && Length > 0f ? _time % Length : Mathf.Min(_time, Length);
            }
            set { m_playback.Seek(value, Now); }
        }

        // A paused source resumes; a playing one starts again; a stopped one starts where `time` was set.
        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float a_delay)
        {
            bool _running = m_playback.Running(Now, Length, m_loop);
            float _from = m_playback.m_paused ? m_playback.Position(Now) : _running ? 0f : m_playback.Position(Now);
            m_playback.Start(_from - a_delay, Now);
        }

        public void Pause()
        {
            if (m_playback.Running(Now, Length, m_loop))
            {
                m_playback.Pause(Now);
            }
        }

        public void Stop()
        {
            m_playback.Stop();
        }

        // Plays the clip once beside what the source plays; a blank clip lasts no time, so nothing changes.
        public void PlayOneShot(AudioClip a_clip)
        {
        }

        // A temporary "One shot audio" object that plays the clip and goes when it ends.
        public static void PlayClipAtPoint(AudioClip a_clip, Vector3 a_position, float a_volume)
        {
            GameObject _go = new GameObject("One shot audio");
            _go.transform.position = a_position;
            AudioSource _source = _go.AddComponent<AudioSource>();
            _source.clip = a_clip;
            _source.volume = a_volume;
            _source.Play();
            Object.Destroy(_go, a_clip != null ? a_clip.length : 0f);
        }
    }

    // Shows nothing; plays like a sound of `duration` seconds on the real-time clock.
    public partial class MovieTexture : Texture
    {
        internal float m_duration;
        private readonly Playback m_playback = new Playback();

        public float duration { get { return m_duration; } }

        public bool isPlaying
        {
            get { return m_playback.Running(Time.realtimeSinceStartup, m_duration, false); }
        }

        public void Play()
        {
            if (!isPlaying)
            {
                m_playback.Start(m_playback.Position(Time.realtimeSinceStartup), Time.realtimeSinceStartup);
            }
        }

        public void Pause()
        {
            if (isPlaying)
            {
                m_playback.Pause(Time.realtimeSinceStartup);
            }
        }

        public void Stop()
        {
            m_playback.Stop();
        }
    }
}
