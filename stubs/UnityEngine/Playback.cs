// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    // Where something that plays (a sound, a movie, an effect, an animation state) stands on its clock:
    // a position that runs on from an anchor at a rate while it plays, held while paused.
    internal sealed class Playback
    {
        internal bool m_playing;
        internal bool m_paused;
        internal float m_rate = 1f;
        private float m_anchorPosition;
        private float m_anchorTime;
        private int m_startFrame = -1;

        internal float Position(float a_now)
        {
            return m_playing && !m_paused ? m_anchorPosition + (a_now - m_anchorTime) * m_rate : m_anchorPosition;
        }

        internal void Seek(float a_position, float a_now)
        {
            m_anchorPosition = a_position;
            m_anchorTime = a_now;
        }

        internal void SetRate(float a_rate, float a_now)
        {
            Seek(Position(a_now), a_now);
            m_rate = a_rate;
        }

        internal void Start(float a_position, float a_now)
        {
            m_playing = true;
            m_paused = false;
            m_startFrame = Time.frameCount;
            Seek(a_position, a_now);
        }

        internal void Pause(float a_now)
        {
            Seek(Position(a_now), a_now);
            m_paused = true;
        }

        internal void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_anchorPosition = 0f;
        }

        // Started (paused or not) and not yet run out: a looping one until stopped, otherwise through
        // the frame it started in and while its position is inside 0..length in the direction it runs.
        internal bool Live(float a_now, float a_length, bool a_loop)
        {
            if (!m_playing)
            {
                return false;
            }
            if (a_loop || Time.frameCount == m_startFrame)
            {
                return true;
            }
            float _position = Position(a_now);
            return m_rate >= 0f ? _position < a_length : _position > 0f;
        }

        // Stops what has run out (its position goes back to 0); true while it still plays unpaused.
        internal bool Running(float a_now, float a_length, bool a_loop)
        {
            if (m_playing && !Live(a_now, a_length, a_loop))
            {
                Stop();
            }
            return m_playing && !m_paused;
        }
    }
}
