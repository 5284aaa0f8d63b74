// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.IO;
namespace UnityEngine
{
    // Frames advance a fixed 1/60 s of real time; game time is that scaled by timeScale.
    public static partial class Time
    {
        internal const float FRAME = 1f / 60f;
        private static int s_frameCount;
        private static double s_time;
        private static double s_fixedTime;
        private static double s_levelLoadTime;
        private static float s_deltaTime;
        private static bool s_inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return s_frameCount; } }
        public static float time { get { return (float)(s_inFixedStep ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return FRAME; } }
        /// <summary>
        /// Advances only with frames, so it stays fixed within a frame and ignores the real time
        /// the host spends, unlike Unity's wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_frameCount * FRAME; } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }

        internal static void BeginFrame()
        {
            s_frameCount++;
            s_deltaTime = FRAME * timeScale;
            s_time += s_deltaTime;
        }

        // True (and inside the step) while a fixed step of fixedDeltaTime is due up to the frame's time.
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_fixedTime + fixedDeltaTime > s_time + 1e-6)
            {
                s_inFixedStep = false;
                return false;
            }
            s_fixedTime += fixedDeltaTime;
            s_inFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps()
        {
            s_inFixedStep = false;
        }

        internal static void LevelLoaded()
        {
            s_levelLoadTime = s_time;
        }

        internal static void Reset()
        {
            s_frameCount = 0;
            s_time = 0;
            s_fixedTime = 0;
            s_levelLoadTime = 0;
            s_deltaTime = 0f;
            s_inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static partial class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel = -1;

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Stored but ignored: each frame still advances 1/60 s, while Unity paces its frames by
        /// this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }

        // Loads at the end of the frame.
        public static void LoadLevel(string a_name)
        {
            Loop.s_pendingLoad = a_name;
        }

        public static void LoadLevel(int a_index)
        {
            if (a_index < 0 || a_index >= Loop.s_scenes.Count)
            {
                Debug.LogError("Level " + a_index + " couldn't be loaded because it has not been registered.");
                return;
            }
            LoadLevel(Loop.s_scenes[a_index].Key);
        }

        public static void Quit()
        {
            Loop.s_quitRequested = true;
        }

        public static void OpenURL(string a_url)
        {
            // Only recorded in Host.OpenedUrls; Unity would open the URL in the system's browser.
            Host.OpenedUrls.Add(a_url);
        }

        // A blank 1x1 PNG at the path.
        public static void CaptureScreenshot(string a_path)
        {
            string _directory = Path.GetDirectoryName(Path.GetFullPath(a_path));
            Directory.CreateDirectory(_directory);
            // Written at once and blank, where Unity captures the rendered screen at the end of
            // the frame.
            File.WriteAllBytes(a_path, Convert.FromBase64String(BLANK_PNG));
        }

        internal const string BLANK_PNG = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
    }

    // Log lines go to the host's log sink; warnings and errors are marked so.
    public static partial class Debug
    {
        public static void Log(object a_message)
        {
            Host.LogSink(Text(a_message));
        }

        /// <summary>
        /// The context is ignored; in Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object a_message, Object a_context)
        {
            Log(a_message);
        }

        public static void LogWarning(object a_message)
        {
            Host.LogSink("Warning: " + Text(a_message));
        }

        public static void LogWarning(object a_message, Object a_context)
        {
            LogWarning(a_message);
        }

        public static void LogError(object a_message)
        {
            Host.LogSink("Error: " + Text(a_message));
        }

        public static void LogError(object a_message, Object a_context)
        {
            LogError(a_message);
        }

        public static void LogException(Exception a_exception)
        {
            Host.LogSink("Exception: " + a_exception);
        }

        private static string Text(object a_message)
        {
            return a_message == null ? "Null" : a_message.ToString();
        }

        // Drawing in the editor's scene view: nothing to draw here.
        public static void DrawLine(Vector3 a_start, Vector3 a_end) { }
        public static void DrawLine(Vector3 a_start, Vector3 a_end, Color a_color) { }
        public static void DrawLine(Vector3 a_start, Vector3 a_end, Color a_color, float a_duration) { }
        public static void DrawRay(Vector3 a_start, Vector3 a_direction) { }
        public static void DrawRay(Vector3 a_start, Vector3 a_direction, Color a_color) { }
        public static void DrawRay(Vector3 a_start, Vector3 a_direction, Color a_color, float a_duration) { }
    }
}
