// Stand-in for the Unity engine's static services: time, log, application, screen, input, saved
// preferences, resources, web requests (served from a folder), textures and the GUI label.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, tvOS }

    public static class Application
    {
        static string dataPath = "save";
        public static string identifier => "com.baseball.game";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The last address OpenURL was given, for the host to show.</summary>
        public static string lastOpenedURL;

        /// <summary>Where the saved preferences live; the host sets it.</summary>
        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Load(); }
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        public static void LoadLevel(string name) => Engine.LoadScene(name);

        internal static void Reset()
        {
            lastOpenedURL = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.Landscape;
        public static int sleepTimeout;
    }

    public enum KeyCode { None, Escape }

    /// <summary>True for the one frame the host says.</summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>Int and string values, kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.strings.ContainsKey(key);
        public static void SetInt(string key, int value) { store.strings.Remove(key); store.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { store.ints.Remove(key); store.strings[key] = value; Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/NAME.xml beside the program; null when there is none.</summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>Serves "scheme://HOST/PATH" from the folder named by the WWW_ROOT environment
    /// variable, as WWW_ROOT/HOST/PATH; with no such file, error is set.</summary>
    public class WWW
    {
        readonly byte[] bytes;
        public readonly string error;

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT");
            var uri = new Uri(url);
            string file = root == null ? null : Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (file != null && File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "Could not resolve host: " + uri.Host;
        }

        public bool isDone => true;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public string data => text;
        public Texture2D texture => Texture2D.FromPng(bytes);
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Only a size: nothing is drawn.</summary>
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The size from a PNG header (8 x 8 when the bytes are no PNG, like the engine's
        /// "missing" picture).</summary>
        internal static Texture2D FromPng(byte[] png)
        {
            if (png == null || png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return new Texture2D(8, 8);
            int Read(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            return new Texture2D(Read(16), Read(20));
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>No pixels are kept, so there is nothing to encode.</summary>
        public byte[] EncodeToPNG() => new byte[0];
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class GUIStyle { }

    public static class GUI
    {
        /// <summary>Keeps the text for the host to show (Engine.Labels).</summary>
        public static void Label(Rect position, string text) => Engine.Labels.Add(text);
    }

    /// <summary>No drawing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>No Android here: these calls do nothing and answer the default.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string method, params object[] args) { }
        public T Call<T>(string method, params object[] args) => default(T);
        public T GetStatic<T>(string field) => default(T);
        public T CallStatic<T>(string method, params object[] args) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>No game service here: a score is logged and not posted.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("ReportScore " + board + ": " + score);
            callback(false);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.LoadScene(name);
    }
}

// Namespaces the scripts name in using directives only; each needs one type to exist.
namespace UnityEngine.Events { public delegate void UnityAction(); }
namespace UnityEngine.EventSystems { public interface IEventSystemHandler { } }
namespace UnityEngine.Analytics { public static class Analytics { } }
namespace UnityEngine.SocialPlatforms { public interface ILeaderboard { } }
