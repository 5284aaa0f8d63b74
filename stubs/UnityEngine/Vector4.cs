// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    public partial struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float a_x, float a_y, float a_z, float a_w)
        {
            x = a_x;
            y = a_y;
            z = a_z;
            w = a_w;
        }

        public static implicit operator Vector4(Vector3 a_v) { return new Vector4(a_v.x, a_v.y, a_v.z, 0f); }
        public static implicit operator Vector3(Vector4 a_v) { return new Vector3(a_v.x, a_v.y, a_v.z); }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
