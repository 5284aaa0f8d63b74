// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    // A movie with a running time, which the engine would read from the asset file.
    public static partial class Host
    {
        public static MovieTexture MakeMovie(string a_name, float a_duration)
        {
            return new MovieTexture { name = a_name, m_duration = a_duration };
        }
    }
}
