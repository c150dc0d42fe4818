// Stand-in for the game engine (Unity): time, keys, cursor, quality settings and the log, as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, PageUp, PageDown,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>Every host frame lasts this long.</summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>True during the frame in which the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}
