// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    // Emits nothing; keeps its Unity 4 settings, and its state follows Play/Pause/Stop/Simulate on the
    // game clock. With playOnAwake it plays from when it was made until told otherwise. A system that
    // does not loop is alive for duration + startLifetime seconds.
    public partial class ParticleSystem : Component
    {
        [SerializeField] private float m_duration = 5f;
        [SerializeField] private bool m_loop = true;
        [SerializeField] private float m_startLifetime = 5f;
        [SerializeField] private float m_startRotation;
        [SerializeField] private float m_startSize = 1f;
        [SerializeField] private Color m_startColor = Color.white;
        [SerializeField] private bool m_enableEmission = true;
        [SerializeField] private bool m_playOnAwake = true;
        private readonly Playback m_playback = new Playback();
        // Play, Pause, Stop or Simulate was called (before that, playOnAwake decides).
        private bool m_told;

        public ParticleSystem()
        {
            m_playback.Start(0f, Time.time);
        }

        public float duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public float startLifetime
        {
            get { return m_startLifetime; }
            set { m_startLifetime = value; }
        }

        // Radians.
        public float startRotation
        {
            get { return m_startRotation; }
            set { m_startRotation = value; }
        }

        public float startSize
        {
            get { return m_startSize; }
            set { m_startSize = value; }
        }

        public Color startColor
        {
            get { return m_startColor; }
            set { m_startColor = value; }
        }

        public bool enableEmission
        {
            get { return m_enableEmission; }
            set { m_enableEmission = value; }
        }

        public bool playOnAwake
        {
            get { return m_playOnAwake; }
            set { m_playOnAwake = value; }
        }

        // Seconds since it started playing.
        public float time
        {
            get { return IsAlive(false) ? m_playback.Position(Time.time) : 0f; }
        }

        public bool isPlaying { get { return IsAlive(false) && !m_playback.m_paused; } }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool a_withChildren)
        {
            if (a_withChildren)
            {
                foreach (ParticleSystem _child in Family())
                {
                    if (_child != this && _child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            if (!m_told && !m_playOnAwake)
            {
                return false;
            }
            m_playback.Running(Time.time, m_duration + m_startLifetime, m_loop);
            return m_playback.m_playing;
        }

        public void Play()
        {
            Play(true);
        }

        // A paused system resumes; a playing one plays on; a stopped one starts over.
        public void Play(bool a_withChildren)
        {
            foreach (ParticleSystem _system in Family(a_withChildren))
            {
                bool _alive = _system.IsAlive(false);
                _system.m_told = true;
                if (!_alive)
                {
                    _system.m_playback.Start(0f, Time.time);
                }
                else if (_system.m_playback.m_paused)
                {
                    _system.m_playback.Start(_system.m_playback.Position(Time.time), Time.time);
                }
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool a_withChildren)
        {
            foreach (ParticleSystem _system in Family(a_withChildren))
            {
                if (_system.IsAlive(false))
                {
                    _system.m_playback.Pause(Time.time);
                }
                _system.m_told = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool a_withChildren)
        {
            foreach (ParticleSystem _system in Family(a_withChildren))
            {
                _system.m_told = true;
                // Stops at once, so IsAlive turns false right away; in Unity, particles already
                // emitted live on and keep IsAlive true until they die.
                _system.m_playback.Stop();
            }
        }

        // Particles are not kept, so there is nothing to clear.
        public void Clear() { }
        public void Clear(bool a_withChildren) { }

        // Moves the system a_time seconds on (or to a_time from the start) and leaves it paused there.
        public void Simulate(float a_time, bool a_withChildren, bool a_restart)
        {
            foreach (ParticleSystem _system in Family(a_withChildren))
            {
                bool _alive = _system.IsAlive(false);
                float _from = _alive && !a_restart ? _system.m_playback.Position(Time.time) : 0f;
                _system.m_told = true;
                _system.m_playback.Start(_from + a_time, Time.time);
                _system.m_playback.Pause(Time.time);
            }
        }

        public void Simulate(float a_time)
        {
            Simulate(a_time, true, true);
        }

        public void Simulate(float a_time, bool a_withChildren)
        {
            Simulate(a_time, a_withChildren, true);
        }

        private ParticleSystem[] Family(bool a_withChildren = true)
        {
            return a_withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }
    }
}
