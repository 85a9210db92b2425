// The host side of the engine stand-in: the player's own part (frames, reset, scenes, mouse, keys, touches,
// platform, data path, URLs and errors read back). Used by example/ and tests/, never by src/.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        // Ends every object and all engine state; a fresh data folder unless one is given.
        public static void Reset(string persistentDataPath = null)
        {
            Engine.Reset();
            Application.s_PersistentDataPath = persistentDataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-stand-in-" + Guid.NewGuid().ToString("N"));
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.Register(name, build);
        }

        // Loads a scene now, outside a frame, as the player does at launch.
        public static void LoadScene(string name)
        {
            SceneManager.LoadNow(name);
        }

        // Builds objects into the current scene: they wake once the whole build exists.
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        // An asset object: outside every scene, never woken, copied into the scene by Instantiate.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true, null);
        }

        public static void Frame(float seconds = FrameTime)
        {
            Engine.Frame(seconds);
        }

        public static void Run(float seconds, float step = FrameTime)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += step)
            {
                Engine.Frame(step);
            }
        }

        // Runs frames until the condition holds; false if it still does not after the seconds.
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float step = FrameTime)
        {
            for (float t = 0f; t < maxSeconds; t += step)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Frame(step);
            }
            return condition();
        }

        public static void SetMouse(Vector2 position, bool held)
        {
            Input.s_MousePosition = position;
            Input.s_MouseHeld[0] = held;
        }

        // Down in the next frame, up in the one after.
        public static void PressKey(KeyCode key)
        {
            Input.s_Presses.Add(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = touches ?? new Touch[0];
        }

        // A press on a button as the UI would take it: only when it shows and is interactable.
        public static bool Click(Button button)
        {
            if (button == null || !button.isActiveAndEnabled || !button.interactable)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        public static RuntimePlatform Platform
        {
            get { return Application.s_Platform; }
            set { Application.s_Platform = value; }
        }

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.s_PersistentDataPath = value; }
        }

        public static string DeviceModel
        {
            get { return SystemInfo.s_DeviceModel; }
            set { SystemInfo.s_DeviceModel = value; }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        // Whether Debug.Log lines print; errors always do.
        public static bool Echo
        {
            get { return Debug.s_Echo; }
            set { Debug.s_Echo = value; }
        }

        public static IReadOnlyList<string> OpenedUrls
        {
            get { return Application.s_OpenedUrls; }
        }

        public static IReadOnlyList<string> Errors
        {
            get { return Debug.s_Errors; }
        }

        public static int QuitCount
        {
            get { return Application.s_QuitCount; }
        }
    }
}
