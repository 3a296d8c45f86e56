// Plain stand-in of Unity's core services (Debug, PlayerPrefs, Application, Time, Input, Handheld) and attributes, for running the game's scripts without Unity.
// PlayerPrefs are kept in a file in the data folder, as Unity keeps them on the device.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// A null message throws here, where Unity logs it as Null.
        /// </summary>
        public static void Log(object message) { Engine.Write(message.ToString()); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return Engine.prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Engine.prefs[key] = value;
            // The whole prefs file is rewritten on every SetInt, where Unity writes prefs on quit
            // or on PlayerPrefs.Save.
            Engine.SavePrefs();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(Engine.dataPath);
                return Engine.dataPath;
            }
        }

        public static bool isPlaying { get { return true; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes a log line, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
