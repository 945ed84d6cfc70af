// Stand-in for the engine's plain value types and static services (UnityEngine): vectors, colours,
// time, input, logging, saved preferences, resources, and the phone's Java side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads #RGB, #RRGGBB or #RRGGBBAA.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Strings without a leading # give false in this stub, while Unity also reads colour
            // names such as red.
            if (htmlString == null || !htmlString.StartsWith("#"))
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3)
            {
                hex = "" + hex[0] + hex[0] + hex[1] + hex[1] + hex[2] + hex[2];
            }
            // Four-digit #RGBA text gives false in this stub, while Unity expands it to #RRGGBBAA.
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                v = (v << 8) | 0xff;
            }
            color = new Color((v >> 24 & 0xff) / 255f, (v >> 16 & 0xff) / 255f, (v >> 8 & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// True during the one frame after the back key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            // Every key other than Escape gives false in this stub, while Unity reports the state
            // of each key.
            return key == KeyCode.Escape && Engine.BackKeyThisFrame;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always false in this stub, while Unity gives true in the editor and in development
            // builds.
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(string.Format(format, args));
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// GAME_DATA_DIR, else save/ under the working directory.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Ends the loop after this frame: OnApplicationQuit, then every OnDestroy.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in persistentDataPath, one key=value a line, written on each set.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object sync = new object();
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (file != loadedFrom)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                        {
                            values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                loadedFrom = file;
            }
            return values;
        }

        private static string Get(string key)
        {
            lock (sync)
            {
                return Values().TryGetValue(key, out string v) ? v : null;
            }
        }

        private static void Set(string key, string value)
        {
            lock (sync)
            {
                Dictionary<string, string> all = Values();
                all[key] = value;
                List<string> lines = new List<string>();
                foreach (var pair in all)
                {
                    lines.Add(pair.Key + "=" + pair.Value);
                }
                // Unity keeps changes in memory until PlayerPrefs.Save or a normal quit, while
                // this stub rewrites the whole file on each set.
                File.WriteAllLines(loadedFrom, lines);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Engine.Load(path, typeof(T));
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The phone's Java side is not here: each call is printed and gives the type's default.
    /// </summary>
    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }
}
