// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.IO;
namespace UnityEngine
{
    // Reads a file:// address of a local file at once; the texture is a blank Texture2D.
    public sealed partial class WWW : IDisposable
    {
        private readonly byte[] m_bytes;
        private readonly string m_error;

        public WWW(string a_url)
        {
            string _path = a_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? a_url.Substring(7) : a_url;
            if (Path.DirectorySeparatorChar == '/')
            {
                _path = "/" + _path.TrimStart('/');
            }
            else
            {
                _path = _path.TrimStart('/');
            }
            if (File.Exists(_path))
            {
                m_bytes = File.ReadAllBytes(_path);
            }
            else
            {
                m_error = "Couldn't open file " + _path;
            }
        }

        public bool isDone { get { return true; } }
        public string error { get { return m_error; } }

        public Texture2D texture
        {
            get { return (Texture2D)Resources.Placeholder("", typeof(Texture2D)); }
        }

        public void Dispose()
        {
        }
    }
}
