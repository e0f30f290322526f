// Stand-in for the game engine (UnityEngine): the device, its input and clock, set by the host,
// and the engine's random numbers and console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop,
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets the mouse, the touches and the axes before a frame; a button counts as down or
    /// up in the frame it changed.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] lastButtons = new bool[3];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// An unset axis gives 0 here; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetMouseButton(int button, bool down)
        {
            buttons[button] = down;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttons[button] && !lastButtons[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !buttons[button] && lastButtons[button];
        }

        internal static void EndFrame()
        {
            buttons.CopyTo(lastButtons, 0);
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            touches = new Touch[0];
            axes.Clear();
            Array.Clear(buttons);
            Array.Clear(lastButtons);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        /// <summary>
        /// Never returns max, since NextDouble stays below 1; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
