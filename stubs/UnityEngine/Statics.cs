// Stand-in for Unity's static services (UnityEngine): log, clock, screen, application and input.
// The host sets the input each frame; the Engine clears it after the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        // The fixed step: every frame runs one FixedUpdate and one Update.
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        // Set by the host before the game first reads it.
        public static string persistentDataPath;
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }

    public enum KeyCode { Backspace, Tab, Delete, Alpha1, Alpha2, Alpha3, BackQuote, E, S, RightShift, LeftShift }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly bool[] mouseHeld = new bool[3];
        public static readonly bool[] mouseUp = new bool[3];
        internal static bool wasHeld;

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key) || keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        // The pointer stays where it is; keys and buttons are let go.
        internal static void EndFrame()
        {
            wasHeld = mouseHeld[0];
            keysDown.Clear();
            keysHeld.Clear();
            Array.Clear(mouseHeld);
            Array.Clear(mouseUp);
        }
    }
}
