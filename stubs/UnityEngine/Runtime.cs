// Stand-in for the Unity engine's static services: time, input, screen, application, random,
// PlayerPrefs (a file), RemoteSettings (a key=value file), logging, and the value types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time, deltaTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static bool escape;
        /// <summary>
        /// The key is ignored: every key reads as the escape flag, set by PressEscape and cleared
        /// by Engine.Frame near the end of the frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return escape; }
        public static void PressEscape() { escape = true; }
    }

    public static class Screen
    {
        static readonly string[] size = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1080x1920").Split('x');
        /// <summary>
        /// The size comes from GAME_SCREEN as WIDTHxHEIGHT, or 1080x1920 when it is unset, and
        /// never changes during a run.
        /// </summary>
        public static int width { get { return int.Parse(size[0]); } }
        public static int height { get { return int.Parse(size[1]); } }
    }

    public enum SystemLanguage { English, French, Italian, German, Spanish, Japanese, ChineseSimplified, ChineseTraditional, Vietnamese, Korean }

    public static class Application
    {
        /// <summary>
        /// The language comes from GAME_LANGUAGE, or English when it is unset, not from the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return Enum.Parse<SystemLanguage>(Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "English"); } }
        /// <summary>
        /// Nothing is opened; the URL is only printed.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("url", url); }
        /// <summary>
        /// Only a flag is set, while Unity ends the application.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Log("vibrate", "Handheld.Vibrate"); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random(int.Parse(Environment.GetEnvironmentVariable("GAME_SEED") ?? "1"));
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message, Object context) { Console.Error.WriteLine(message); }
    }

    /// <summary>Saved as key=value lines in the file GAME_PLAYERPREFS names, else playerprefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") ?? "playerprefs.txt";
        static readonly Dictionary<string, string> values = Read(path);

        internal static Dictionary<string, string> Read(string file)
        {
            Dictionary<string, string> read = new Dictionary<string, string>();
            if (file != null && File.Exists(file))
                foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('=')))
                    read[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            return read;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetString(string key, string value) { values[key] = value; }
        /// <summary>
        /// Values reach the file only through Save, while Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value)); }
    }

    /// <summary>Served from the key=value file GAME_REMOTE_SETTINGS names; ForceUpdate re-reads it and raises Updated after this frame's Updates.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void ForceUpdate()
        {
            values = PlayerPrefs.Read(Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS"));
            Engine.Ticks += RaiseUpdated;
        }

        static void RaiseUpdated()
        {
            Engine.Ticks -= RaiseUpdated;
            Updated?.Invoke();
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
        public Vector3 size { get { return max - min; } }

        public void Encapsulate(Bounds other)
        {
            min = new Vector3(Math.Min(min.x, other.min.x), Math.Min(min.y, other.min.y), Math.Min(min.z, other.min.z));
            max = new Vector3(Math.Max(max.x, other.max.x), Math.Max(max.y, other.max.y), Math.Max(max.z, other.max.z));
        }
    }
}
