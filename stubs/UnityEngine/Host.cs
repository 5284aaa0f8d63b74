// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
    // The host-side entry: lets the start and the tests step frames, register scenes and resources,
    // set input and read the recorded screen. Split over files by area (partial).
    public static partial class Host
    {
        private static string s_persistentDataPath;

        public static Action<string> LogSink = Console.WriteLine;

        // A blank animation clip that lasts a_length seconds (what a prefab's clip would)
        public static AnimationClip Clip(float a_length)
        {
            AnimationClip _clip = new AnimationClip();
            _clip.m_length = a_length;
            return _clip;
        }
        public static List<string> OpenedUrls = new List<string>();

        // Default: $ASCENDANT_DATA, else a folder under the user's home (or temp). Created when read.
        public static string PersistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string _env = Environment.GetEnvironmentVariable("ASCENDANT_DATA");
                    string _home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    s_persistentDataPath = !string.IsNullOrEmpty(_env) ? _env
                        : Path.Combine(string.IsNullOrEmpty(_home) ? Path.GetTempPath() : _home, ".ascendant");
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set
            {
                s_persistentDataPath = value;
                PlayerPrefs.Unload();
            Screen.Reset();
            }
        }

        public static bool QuitRequested { get { return Loop.s_quitRequested; } }

        // How many scenes have loaded (a scene loaded again under its own name counts too)
        public static int SceneLoads { get { return Loop.s_sceneLoads; } }

        // The scene's index is the registration order.
        public static void RegisterScene(string a_name, Action a_build)
        {
            Loop.s_scenes.Add(new KeyValuePair<string, Action>(a_name, a_build));
        }

        // Loads the first scene now, as the player does at launch (no OnLevelWasLoaded).
        public static void LoadScene(string a_name)
        {
            Loop.s_pendingLoad = null;
            Loop.LoadScene(a_name, false);
        }

        public static void Step()
        {
            Loop.Step();
        }

        public static void Step(int a_frames)
        {
            for (int _i = 0; _i < a_frames; _i++)
            {
                Loop.Step();
            }
        }

        public static void RegisterResource(string a_path, Object a_asset)
        {
            Resources.Register(a_path, a_asset);
        }

        // A GameObject kept out of the scene (an asset): no messages, not found by Find*.
        public static GameObject CreatePrefab(string a_name)
        {
            return new GameObject(a_name, false);
        }

        // For tests: everything goes (DontDestroyOnLoad objects too) except the registered scenes.
        public static void Reset()
        {
            Loop.Reset();
            Resources.Clear();
            Time.Reset();
            Application.s_loadedLevelName = "";
            Application.s_loadedLevel = -1;
            OpenedUrls.Clear();
            PlayerPrefs.Unload();
            Screen.Reset();
            // Nothing on screen until the next OnGUI pass
            GUI.BeginOnGUI();
        }
    }
}
