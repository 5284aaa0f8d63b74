// A stand-in for the Unity engine: only the members the game, the start and the tests call.
namespace UnityEngine
{
    // Assets with a running time, which the engine would read from the asset files.
    public static partial class Host
    {
        public static AudioClip MakeAudioClip(string a_name, float a_length)
        {
            return new AudioClip { name = a_name, m_length = a_length };
        }

        public static MovieTexture MakeMovie(string a_name, float a_duration)
        {
            return new MovieTexture { name = a_name, m_duration = a_duration };
        }

        public static AnimationClip MakeAnimationClip(string a_name, float a_length)
        {
            return new AnimationClip { name = a_name, m_length = a_length };
        }
    }
}
