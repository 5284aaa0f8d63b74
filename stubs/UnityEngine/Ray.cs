// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    public partial struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        public Ray(Vector3 a_origin, Vector3 a_direction)
        {
            m_origin = a_origin;
            m_direction = a_direction.normalized;
        }

        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", m_origin, m_direction);
        }
    }
}
