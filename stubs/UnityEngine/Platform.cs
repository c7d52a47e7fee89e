// Stand-in for Unity's engine (UnityEngine): Application, Screen, Input, PlayerPrefs, Debug, attributes, Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        internal static string DataDir => Dir(Environment.GetEnvironmentVariable("UNITY_DATA_DIR") is string s && s != ""
            ? s : Path.Combine(Directory.GetCurrentDirectory(), ".savedata"));
        static string Dir(string d) { Directory.CreateDirectory(d); return d; }

        public static string persistentDataPath => Dir(Path.Combine(DataDir, "persistent"));
        public static string temporaryCachePath => Dir(Path.Combine(DataDir, "cache"));
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the game really
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Fixed in this stub, so code that handles being offline never sees NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.example.game";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Engine.Quit();

        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return Enum.TryParse(c.Parent.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size of 720 by 1280 in this stub, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        static KeyCode releasedKey;
        static int releasedFrame = -1;
        // the host's key press: the key is released in the next frame
        public static void Release(KeyCode key) { releasedKey = key; releasedFrame = Time.frameCount + 1; }
        public static bool GetKeyUp(KeyCode key) => key == releasedKey && Time.frameCount == releasedFrame;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath => Path.Combine(Application.DataDir, "PlayerPrefs.json");
        static Dictionary<string, string> D => data ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static string Get(string key, char type) => D.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;
        /// <summary>
        /// Every change is written to disk at once here, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, char type, string value) { D[key] = type + ":" + value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }

        public static void Save()
        {
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(D));
            File.Move(tmp, FilePath, true);
        }
        internal static void Unload() => data = null;
    }

    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub: each call returns the default value of its type and no Java
        /// code runs, unlike Unity.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}

// src names these only in `using` lines.
namespace UnityEngine.Events { internal static class NamespaceAnchor { } }
namespace UnityEngine.Networking { internal static class NamespaceAnchor { } }
