// Stand-in for Unity (UnityEngine): value types, enums and the static services the scripts call
// (Application, Debug, Time, Input, Screen, SystemInfo, PlayerPrefs, GUI, Profiler).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;
        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }
        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
        public static Vector2 Scale(Vector2 a, Vector2 b) {
            return new Vector2(a.x * b.x, a.y * b.y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
        public static Color operator *(Color a, float b) {
            return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
        }
        public static Color Lerp(Color a, Color b, float t) {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Color32 {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
        public Color32(byte r, byte g, byte b, byte a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static implicit operator Color(Color32 c) {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct Rect {
        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public bool Overlaps(Rect other) {
            return other.x < x + width && other.x + other.width > x && other.y < y + height && other.y + other.height > y;
        }
    }

    public struct Mathf {
        public const float Rad2Deg = 57.29578f;
        public static float Atan2(float y, float x) {
            return (float)Math.Atan2(y, x);
        }
        public static int Clamp(int value, int min, int max) {
            return Math.Min(Math.Max(value, min), max);
        }
        public static float Clamp01(float value) {
            return Math.Min(Math.Max(value, 0f), 1f);
        }
        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp01(t);
        }
        /// <summary>
        /// An empty argument list throws here, unlike Unity, whose Mathf.Max and Mathf.Min return 0
        /// for no values.
        /// </summary>
        public static float Max(params float[] values) {
            float vo = values[0];
            foreach (float v in values) vo = Math.Max(vo, v);
            return vo;
        }
        public static float Min(params float[] values) {
            float vo = values[0];
            foreach (float v in values) vo = Math.Min(vo, v);
            return vo;
        }
        public static int RoundToInt(float f) {
            return (int)Math.Round(f);
        }
    }

    public class ColorUtility {
        // "#RRGGBB" or "#RRGGBBAA".
        public static bool TryParseHtmlString(string htmlString, out Color color) {
            color = new Color(0, 0, 0, 1);
            string vo = htmlString == null ? string.Empty : htmlString.TrimStart('#');
            // Only six or eight hex digits are accepted here, unlike Unity, which also takes short
            // forms such as #RGB and #RGBA and colour names.
            if ((vo.Length != 6 && vo.Length != 8) || !uint.TryParse(vo, NumberStyles.HexNumber, null, out uint voValue)) return false;
            if (vo.Length == 6) voValue = (voValue << 8) | 0xFF;
            color = new Color32((byte)(voValue >> 24), (byte)(voValue >> 16), (byte)(voValue >> 8), (byte)voValue);
            return true;
        }
    }

    public enum KeyCode {
        Escape = 27,
    }
    public enum SystemLanguage {
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }
    public enum TextAnchor {
        UpperLeft = 0,
        UpperCenter = 1,
    }
    public enum TextureFormat {
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Application {
        /// <summary>
        /// These paths can be set and default to folders under the working directory, unlike Unity,
        /// where they are read-only and point at the player's own folders.
        /// </summary>
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string temporaryCachePath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Temp");
        /// <summary>
        /// Always false here, even when run from a development setup.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage {
            get {
                string vo = CultureInfo.CurrentCulture.Name;
                if (vo == "zh-CN" || vo == "zh-SG" || vo.StartsWith("zh-Hans")) return SystemLanguage.ChineseSimplified;
                if (vo.StartsWith("zh")) return SystemLanguage.ChineseTraditional;
                return SystemLanguage.Unknown;
            }
        }
        // Ends the host's loop.
        public static void Quit() {
            Debug.Log("Application.Quit");
            Player.FQuit = true;
        }
        /// <summary>
        /// The URL is only logged here, unlike Unity, which opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) {
            Debug.Log("OpenURL " + url);
        }
    }

    public sealed class QualitySettings : Object {
        public static int vSyncCount { get; set; }
    }

    // Unity's player log: stderr, so that stdout stays the screen.
    public class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
        public static void LogError(object message) {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public class Input {
        internal static HashSet<KeyCode> FPressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> FDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) {
            return FDown.Contains(key);
        }
    }

    public sealed class Screen {
        /// <summary>
        /// The size is fixed at 720 by 1280 here, unlike Unity, which reports the actual display or
        /// window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public sealed class SystemInfo {
        // Set by the host (a device of its own).
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
    }

    // In memory.
    public class PlayerPrefs {
        /// <summary>
        /// Nothing survives the process here, unlike Unity, which saves PlayerPrefs to disk between
        /// runs.
        /// </summary>
        private static readonly Dictionary<string, object> FPrefs = new Dictionary<string, object>();
        public static bool HasKey(string key) {
            return FPrefs.ContainsKey(key);
        }
        public static int GetInt(string key) {
            return FPrefs.TryGetValue(key, out object vo) && vo is int v ? v : 0;
        }
        public static void SetInt(string key, int value) {
            FPrefs[key] = value;
        }
        public static float GetFloat(string key) {
            return GetFloat(key, 0f);
        }
        public static float GetFloat(string key, float defaultValue) {
            return FPrefs.TryGetValue(key, out object vo) && vo is float v ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) {
            FPrefs[key] = value;
        }
        public static string GetString(string key, string defaultValue) {
            return FPrefs.TryGetValue(key, out object vo) && vo is string v ? v : defaultValue;
        }
        public static void SetString(string key, string value) {
            FPrefs[key] = value;
        }
    }

    public sealed class GUIStyleState {
        public Color textColor { get; set; }
    }
    public sealed class GUIStyle {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public class GUI {
        // Adds the text to the screen that the host prints.
        public static void Label(Rect position, string text, GUIStyle style) {
            // The position and style are ignored here, unlike Unity, which draws the label in that
            // rectangle.
            Player.FLabels.Add(text);
        }
    }

    namespace Profiling {
        public sealed class Profiler {
            public static long GetTotalAllocatedMemoryLong() {
                return GC.GetTotalMemory(false);
            }
        }
    }
}
