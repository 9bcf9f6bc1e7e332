// Stand-in for the rest of the UnityEngine API the scripts call: Application, Time, Input, Debug, math
// types, PlayerPrefs, Resources, assets (blank placeholders), AudioSource, AssetBundle, WWW. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum KeyCode { Escape, Home }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>The data folder: GAME_DATA_PATH when set, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SlotGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void LoadLevel(string name) { Engine.Load(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.Load(name, true); }

        internal static void Log(LogType type, string message, string stack)
        {
            Console.Error.WriteLine("[" + type + "] " + message);
            if (logMessageReceived != null) logMessageReceived(message, stack, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(LogType.Log, Convert.ToString(message), string.Empty); }
        public static void LogWarning(object message) { Application.Log(LogType.Warning, Convert.ToString(message), string.Empty); }
        public static void LogError(object message) { Application.Log(LogType.Error, Convert.ToString(message), string.Empty); }
        public static void LogException(Exception e) { Application.Log(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the current window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>Host side: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_Pressed.Add(key); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        /// <summary>
        /// The max is never returned here, since NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    /// <summary>Kept in memory; Save writes them to a file in persistentDataPath, read back at first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (s_Prefs == null)
                {
                    s_Prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_Prefs;
            }
        }
        /// <summary>Host side: forget what is in memory, so the next use reads the file again.</summary>
        public static void Reload() { s_Prefs = null; }

        public static string GetString(string key, string defaultValue = "") { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { string v; return Prefs.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        /// <summary>
        /// Only Save writes the file here; Unity also writes the prefs to disk when the application
        /// quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A registered asset, else a text file under Resources/, else a blank placeholder for art.</summary>
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (s_Registered.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            // A missing texture, clip or atlas still gives a named blank object here, unlike
            // Unity, where Load returns null when nothing is at the path.
            if (type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(UIAtlas))
            {
                var blank = (Object)Activator.CreateInstance(type);
                blank.name = Path.GetFileName(path);
                return blank;
            }
            return null;
        }
    }

    public class TextAsset : Object { public string text = string.Empty; }

    /// <summary>A blank texture: it keeps the bytes it is given and nothing is drawn.</summary>
    public class Texture2D : Object
    {
        byte[] m_Bytes = new byte[0];
        public int width, height;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The bytes are kept undecoded, width and height stay as they were, and any data gives
        /// true; Unity decodes the image, resizes the texture to it and returns false for bytes it
        /// cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) { m_Bytes = data; return true; }
        public byte[] EncodeToPNG() { return m_Bytes; }
    }

    public class AudioClip : Object { }

    public class Material : Object { public Texture2D mainTexture; }

    /// <summary>Plays nothing: it holds its clip and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop; in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>The stand-in bundle format: a text file naming its assets, one a line.</summary>
    public class AssetBundle : Object
    {
        List<string> m_Names;
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(path), m_Names = File.ReadAllLines(path).Select(l => l.Trim()).ToList() };
        }
        public Object LoadAsset(string name, Type type)
        {
            if (!m_Names.Contains(name)) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string m_Scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>Real HTTP through HttpClient: a GET, or a POST of a form. A coroutine waits for it.</summary>
    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task<Tuple<string, byte[]>> m_Task;

        public WWW(string url, WWWForm form = null)
        {
            m_Task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await s_Client.GetAsync(url)
                        : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields));
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    return Tuple.Create(r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase, body);
                }
                catch (Exception e)
                {
                    return Tuple.Create(e.Message, new byte[0]);
                }
            });
        }
        internal void Wait() { m_Task.Wait(); }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public string error { get { return isDone ? m_Task.Result.Item1 : null; } }
        public byte[] bytes { get { return isDone ? m_Task.Result.Item2 : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}
