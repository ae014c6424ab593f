// Stand-in for Unity's engine (UnityEngine): time, input, PlayerPrefs, the application and the screen.
// Not Unity: the host sets the input and the platform; what the scripts ask of the application is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, timeScale = 1, fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode { LeftArrow, RightArrow, Escape }
    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host holds a mouse button or keys down by setting mouseButton and keys.
    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition, acceleration;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseBefore;
        static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static bool GetMouseButton(int button) => mouseButton;
        public static bool GetMouseButtonDown(int button) => mouseButton && !mouseBefore;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysBefore.Contains(key) && !keys.Contains(key);

        internal static void EndFrame()
        {
            mouseBefore = mouseButton;
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
        }
        internal static void Reset()
        {
            mouseButton = mouseBefore = false;
            mousePosition = acceleration = Vector3.zero;
            touches = new Touch[0];
            keys.Clear();
            keysBefore.Clear();
        }
    }

    // In memory, for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? (int)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? (string)v : string.Empty;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, Android }

    // No scenes are written: LoadLevel, OpenURL and Quit record what was asked.
    public static class Application
    {
        public static RuntimePlatform platform;
        public static int loadedLevel, levelCount = 1;
        public static string levelAsked, urlOpened;
        public static bool quitAsked;

        public static void LoadLevel(int index) => levelAsked = index.ToString();
        public static void LoadLevel(string name) => levelAsked = name;
        public static void OpenURL(string url) => urlOpened = url;
        public static void Quit()
        {
            quitAsked = true;
            Engine.SendAll("OnApplicationQuit");
        }
        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            loadedLevel = 0;
            levelCount = 1;
            levelAsked = urlOpened = null;
            quitAsked = false;
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchScreenKeyboardType { Default }

    // The host types on the keyboard last opened (opened) and sets done, as a user does on the device.
    public class TouchScreenKeyboard
    {
        public string text;
        public bool done;
        public static TouchScreenKeyboard opened;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) => opened = new TouchScreenKeyboard { text = text };
    }

    // Unity's bounds: an int max is exclusive, a float max inclusive.
    public static class Random
    {
        static System.Random random = new System.Random(1);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (random.Next(0, 16777217) / 16777216f);
    }
}
