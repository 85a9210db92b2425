// Stand-in for the engine's Application and Debug (printing, URLs and quitting read back by the host); not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        internal static RuntimePlatform s_Platform = RuntimePlatform.Android;
        internal static string s_PersistentDataPath;
        internal static readonly List<string> s_OpenedUrls = new List<string>();
        internal static int s_QuitCount;

        static Application()
        {
            Engine.ResetHooks += () =>
            {
                s_Platform = RuntimePlatform.Android;
                s_OpenedUrls.Clear();
                s_QuitCount = 0;
            };
        }

        public static RuntimePlatform platform
        {
            get { return s_Platform; }
        }

        public static bool isEditor
        {
            get { return s_Platform == RuntimePlatform.OSXEditor || s_Platform == RuntimePlatform.WindowsEditor || s_Platform == RuntimePlatform.LinuxEditor; }
        }

        /// <summary>
        /// Fixed at true here; the engine gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; }
        }

        public static string persistentDataPath
        {
            get
            {
                // A fixed folder under the user's local application data, not the engine's
                // per-platform path.
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
                }
                return s_PersistentDataPath;
            }
        }

        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            s_QuitCount++;
            Console.WriteLine("[Quit] the application quits");
            Engine.Quit();
        }
    }

    public static class Debug
    {
        internal static bool s_Echo = true;
        internal static readonly List<string> s_Errors = new List<string>();

        static Debug()
        {
            Engine.ResetHooks += () => s_Errors.Clear();
        }

        /// <summary>
        /// Always true here; the engine gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            if (s_Echo)
            {
                Console.WriteLine(message);
            }
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            if (s_Echo)
            {
                Console.WriteLine("Warning: " + message);
            }
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        // Errors always print, and the host reads them back.
        public static void LogError(object message)
        {
            s_Errors.Add(Convert.ToString(message));
            Console.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            s_Errors.Add(exception.GetType().Name + ": " + exception.Message);
            Console.WriteLine("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// The Draw calls do nothing; the engine draws these lines in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
