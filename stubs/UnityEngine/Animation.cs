// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum PlayMode { StopSameLayer, StopAll }
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    // Animation data: blank, so it lasts no time unless the host gave it a length; a name and a wrap mode.
    public partial class AnimationClip : Object
    {
        [SerializeField] internal float m_length;

        public float length { get { return m_length; } }
        public WrapMode wrapMode { get; set; }
    }

    // Moves nothing; keeps which states play on the game clock. A state is made on demand for any name
    // (with length 0 unless the animation holds a clip of that name). A state that does not loop plays
    // through the frame it started in and until its length (at its speed) has passed, then stops.
    public partial class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        // States waiting for the others to finish (PlayQueued/CrossFadeQueued).
        private readonly List<AnimationState> m_queue = new List<AnimationState>();

        public AnimationState this[string a_name]
        {
            get
            {
                if (!m_states.TryGetValue(a_name, out AnimationState _state))
                {
                    _state = new AnimationState(a_name, GetClip(a_name));
                    m_states[a_name] = _state;
                }
                return _state;
            }
        }

        public bool isPlaying
        {
            get
            {
                StartQueued();
                return AnyRunning();
            }
        }

        // The clips the prefab holds (blank, with the lengths the host gave them)
        [SerializeField] private List<AnimationClip> m_clips = new List<AnimationClip>();

        public AnimationClip GetClip(string a_name)
        {
            return m_clips.Find(a_clip => a_clip.name == a_name);
        }

        public void AddClip(AnimationClip a_clip, string a_newName)
        {
            AnimationClip _clip = new AnimationClip();
            _clip.name = a_newName;
            _clip.m_length = a_clip.m_length;
            m_clips.Add(_clip);
        }

        public bool IsPlaying(string a_name)
        {
            StartQueued();
            return this[a_name].Running;
        }

        public bool Play(string a_name)
        {
            return Play(a_name, PlayMode.StopSameLayer);
        }

        // A state that is already playing plays on from where it is.
        public bool Play(string a_name, PlayMode a_mode)
        {
            AnimationState _state = this[a_name];
            m_queue.Clear();
            foreach (AnimationState _other in m_states.Values)
            {
                if (_other != _state && (a_mode == PlayMode.StopAll || _other.layer == _state.layer))
                {
                    _other.Stop();
                }
            }
            if (!_state.Running)
            {
                _state.Begin();
            }
            return true;
        }

        // No blending here: a cross-fade switches at once.
        public void CrossFade(string a_name)
        {
            Play(a_name);
        }

        public void CrossFade(string a_name, float a_fadeLength)
        {
            Play(a_name);
        }

        public void CrossFade(string a_name, float a_fadeLength, PlayMode a_mode)
        {
            Play(a_name, a_mode);
        }

        public AnimationState PlayQueued(string a_name)
        {
            return PlayQueued(a_name, QueueMode.CompleteOthers);
        }

        public AnimationState PlayQueued(string a_name, QueueMode a_mode)
        {
            AnimationState _state = this[a_name];
            StartQueued();
            if (a_mode == QueueMode.PlayNow || (m_queue.Count == 0 && !AnyRunning()))
            {
                _state.Begin();
            }
            else
            {
                m_queue.Add(_state);
            }
            return _state;
        }

        public AnimationState CrossFadeQueued(string a_name, float a_fadeLength)
        {
            return PlayQueued(a_name);
        }

        public AnimationState CrossFadeQueued(string a_name, float a_fadeLength, QueueMode a_mode)
        {
            return PlayQueued(a_name, a_mode);
        }

        public void Stop()
        {
            m_queue.Clear();
            foreach (AnimationState _state in m_states.Values)
            {
                _state.Stop();
            }
        }

        public void Stop(string a_name)
        {
            m_queue.Remove(this[a_name]);
            this[a_name].Stop();
        }

        private bool AnyRunning()
        {
            foreach (AnimationState _state in m_states.Values)
            {
                if (_state.Running)
                {
                    return true;
                }
            }
            return false;
        }

        // Queued states start one by one once nothing else plays.
        private void StartQueued()
        {
            while (m_queue.Count > 0 && !AnyRunning())
            {
                AnimationState _next = m_queue[0];
                m_queue.RemoveAt(0);
                _next.Begin();
            }
        }
    }

    // One clip's playing state on its Animation, on the game clock.
    public partial class AnimationState
    {
        private readonly Playback m_playback = new Playback();
        private readonly string m_name;
        private readonly AnimationClip m_clip;

        internal AnimationState(string a_name, AnimationClip a_clip)
        {
            m_name = a_name;
            m_clip = a_clip;
            wrapMode = a_clip != null ? a_clip.wrapMode : WrapMode.Default;
        }

        public string name { get { return m_name; } }
        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return m_clip != null ? m_clip.length : 0f; } }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }

        public float speed
        {
            get { return m_playback.m_rate; }
            set { m_playback.SetRate(value, Time.time); }
        }

        public float time
        {
            get
            {
                // Reading Running first stops a state that has run out (its time goes back to 0).
                _ = Running;
                return m_playback.Position(Time.time);
            }
            set { m_playback.Seek(value, Time.time); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public bool enabled
        {
            get { return Running || m_playback.m_paused; }
            set
            {
                if (value && !Running)
                {
                    Begin();
                }
                else if (!value)
                {
                    Stop();
                }
            }
        }

        private bool Looping
        {
            get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; }
        }

        internal bool Running { get { return m_playback.Running(Time.time, length, Looping); } }

        // From the start (the end when it runs backwards).
        internal void Begin()
        {
            m_playback.Start(m_playback.m_rate < 0f ? length : 0f, Time.time);
        }

        internal void Stop()
        {
            m_playback.Stop();
        }
    }

    // Linear between its keys, flat beyond the first and last.
    public partial class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] a_keys)
        {
            keys = a_keys;
            Array.Sort(keys, (a_a, a_b) => a_a.time.CompareTo(a_b.time));
        }

        public float Evaluate(float a_time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (a_time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int _i = 1; _i < keys.Length; _i++)
            {
                if (a_time <= keys[_i].time)
                {
                    Keyframe _a = keys[_i - 1];
                    Keyframe _b = keys[_i];
                    float _span = _b.time - _a.time;
                    return _span > 0f ? _a.value + (_b.value - _a.value) * (a_time - _a.time) / _span : _b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public partial struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float a_time, float a_value)
        {
            time = a_time;
            value = a_value;
        }
    }
}
