// A plain stand-in for the Unity engine: time, input, screen, preferences, logging, scenes and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Host.DeltaTime; } }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Input
    {
        static readonly HashSet<string> keysDown = new HashSet<string>();
        static bool held, wasHeld;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host side: the pointer (mouse button 0) for the next frame.</summary>
        public static void SetPointer(float x, float y, bool pressed)
        {
            mousePosition = new Vector3(x, y, 0);
            held = pressed;
        }

        /// <summary>Host side: a key pressed in the next frame.</summary>
        public static void PressKey(string name) { keysDown.Add(name); }

        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            wasHeld = held;
        }

        internal static void Clear()
        {
            EndFrame();
            wasHeld = held = false;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message, Object context) { Console.Error.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    /// <summary>Draws nothing: nothing renders.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application
    {
        public static void Quit() { Host.QuitRequested = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        internal bool loaded;
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at once: objects not kept are destroyed, the scene is built, Awake then OnLevelWasLoaded, which the scene the game starts in does not get.</summary>
        public static void LoadScene(int buildIndex) { Host.LoadScene(buildIndex); }

        /// <summary>Loads at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            Host.pendingLoad = new AsyncOperation { buildIndex = buildIndex };
            return Host.pendingLoad;
        }
    }
}
