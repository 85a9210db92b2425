// Stand-in for the engine's scene loading (scenes are built in code by the host, not read from files); not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        /// <summary>
        /// Never read: the load completes at the next frame even when this is false, whereas Unity
        /// holds the load at progress 0.9 until it is set true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }

        public bool isLoaded
        {
            get { return name != null; }
        }

        public bool IsValid()
        {
            return name != null;
        }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        static Scene s_Active = new Scene { name = string.Empty, buildIndex = -1 };
        static string s_Pending;
        static AsyncOperation s_PendingOperation;

        static SceneManager()
        {
            Engine.ResetHooks += () =>
            {
                s_Scenes.Clear();
                s_Active = new Scene { name = string.Empty, buildIndex = -1 };
                s_Pending = null;
                s_PendingOperation = null;
            };
        }

        public static int sceneCountInBuildSettings
        {
            get { return s_Scenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        // The load happens at the start of the next frame, as in the player.
        public static void LoadScene(string sceneName)
        {
            s_Pending = sceneName;
            s_PendingOperation = null;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index outside the registered scenes throws from the list indexer here; Unity logs
            // an error instead.
            LoadScene(s_Scenes[sceneBuildIndex].Key);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            s_PendingOperation = new AsyncOperation { progress = 0f };
            return s_PendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(s_Scenes[sceneBuildIndex].Key);
        }

        internal static void Register(string sceneName, Action build)
        {
            s_Scenes.RemoveAll(s => s.Key == sceneName);
            s_Scenes.Add(new KeyValuePair<string, Action>(sceneName, build));
        }

        internal static void ProcessPendingLoad()
        {
            if (s_Pending == null)
            {
                return;
            }
            string sceneName = s_Pending;
            AsyncOperation operation = s_PendingOperation;
            s_Pending = null;
            s_PendingOperation = null;
            LoadNow(sceneName);
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        // Ends every object but those kept by DontDestroyOnLoad, then builds the registered scene.
        internal static void LoadNow(string sceneName)
        {
            int index = s_Scenes.FindIndex(s => s.Key == sceneName);
            Engine.UnloadSceneObjects();
            s_Active = new Scene { name = sceneName, buildIndex = index };
            Time.s_LevelLoadTime = Time.s_Time;
            // An unknown name still unloads the scene and builds an empty one, whereas Unity logs
            // an error and loads nothing.
            if (index < 0)
            {
                Debug.LogWarning("Scene '" + sceneName + "' has nothing registered: an empty scene is loaded.");
            }
            Engine.Build(index < 0 ? (Action)(() => { }) : s_Scenes[index].Value);
            Engine.LevelWasLoaded(index);
        }
    }
}
