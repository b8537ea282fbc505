// Stand-in for the Unity engine (Unity itself is not here): the application, log, saved settings,
// resources, web requests, JSON and the Android device, only as far as the game's scripts use them.
// Settings: PERSISTENT_DATA_PATH (persistentDataPath), ANDROID_PACKAGES (the packages installed on
// the device, comma-separated), http_proxy (for WWW).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get { return Path.TrimEndingDirectorySeparator(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetTempPath() + "soccer"); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return code == "ru" ? SystemLanguage.Russian : code == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Host.Behaviours())
            {
                Host.Send(b, "OnApplicationQuit");
            }
            Host.quit = true;
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message + "", Environment.StackTrace, LogType.Log);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> prefs;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, int> Prefs
        {
            get { return prefs ??= File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>(); }
        }

        public static int GetInt(string key)
        {
            return Prefs.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }
    }

    /// <summary>
    /// Loads the PNG files of the game's Resources folder, copied beside the program.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
            {
                return null;
            }
            Texture2D texture = new Texture2D(File.ReadAllBytes(file), path);
            return type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    /// <summary>
    /// An HTTP GET, done when the WWW is made; the coroutine that yields it goes on at the next frame.
    /// </summary>
    public class WWW
    {
        public string text;
        public string error;
        string url;
        byte[] bytes;

        public WWW(string url)
        {
            this.url = url;
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
            using (HttpClient http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) })
            {
                try
                {
                    HttpResponseMessage response = http.GetAsync(url).Result.EnsureSuccessStatusCode();
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    text = Encoding.UTF8.GetString(bytes);
                }
                catch (Exception e)
                {
                    error = e.GetBaseException().Message;
                }
            }
        }

        public Texture2D texture
        {
            get { return new Texture2D(bytes, Path.GetFileNameWithoutExtension(url)); }
        }

        public void Dispose()
        {
            bytes = null;
            text = null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>
    /// The Android device: getLaunchIntentForPackage answers only for the packages in ANDROID_PACKAGES.
    /// </summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args)
        {
            string[] installed = (Environment.GetEnvironmentVariable("ANDROID_PACKAGES") ?? "").Split(',');
            bool none = methodName == "getLaunchIntentForPackage" && !installed.Contains(args[0]);
            return (T)(object)(none ? null : new AndroidJavaObject());
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
