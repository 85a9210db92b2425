// Stand-in for the engine's input (mouse, keys, touches set by the host each frame); not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public TouchPhase phase { get; set; }

        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_MouseHeld = new bool[3];
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly List<KeyCode> s_Presses = new List<KeyCode>();
        static readonly bool[] s_MouseWasHeld = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        static Vector3 s_LastMousePosition;
        static Vector3 s_MouseDelta;
        static Touch[] s_FrameTouches = new Touch[0];

        static Input()
        {
            Engine.ResetHooks += () =>
            {
                s_MousePosition = s_LastMousePosition = s_MouseDelta = Vector3.zero;
                Array.Clear(s_MouseHeld, 0, 3);
                Array.Clear(s_MouseWasHeld, 0, 3);
                Array.Clear(s_MouseDown, 0, 3);
                Array.Clear(s_MouseUp, 0, 3);
                s_KeysDown.Clear();
                s_KeysUp.Clear();
                s_Presses.Clear();
                s_Touches = s_FrameTouches = new Touch[0];
            };
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_MouseDown[i] = s_MouseHeld[i] && !s_MouseWasHeld[i];
                s_MouseUp[i] = !s_MouseHeld[i] && s_MouseWasHeld[i];
                s_MouseWasHeld[i] = s_MouseHeld[i];
            }
            s_MouseDelta = s_MousePosition - s_LastMousePosition;
            s_LastMousePosition = s_MousePosition;
            s_KeysUp.Clear();
            s_KeysUp.UnionWith(s_KeysDown);
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_Presses);
            s_Presses.Clear();
            s_FrameTouches = new Touch[s_Touches.Length];
            for (int i = 0; i < s_Touches.Length; i++)
            {
                Touch t = s_Touches[i];
                if (t.deltaTime == 0f)
                {
                    t.deltaTime = Time.unscaledDeltaTime;
                }
                s_FrameTouches[i] = t;
            }
        }

        internal static void EndFrame()
        {
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return s_MouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_MouseUp[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        // The mouse axes are the pointer's move this frame times the default sensitivity of 0.1.
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return s_MouseDelta.x * 0.1f;
                case "Mouse Y":
                    return s_MouseDelta.y * 0.1f;
                default:
                    return 0f;
            }
        }

        public static int touchCount
        {
            get { return s_FrameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_FrameTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_FrameTouches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_FrameTouches[index];
        }

        public static bool multiTouchEnabled { get; set; } = true;
    }
}
