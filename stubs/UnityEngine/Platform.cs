// Stand-in for the Unity engine's platform services: Time, Input, PlayerPrefs (kept in a file),
// Resources (text files shipped beside the build), WWW (a real HTTP GET), Application, Debug and
// the inspector attributes. Application.OpenURL and Quit keep what they were asked in the log;
// Quit also keeps that the app was asked to quit, so the host can end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float time;
        public static int frameCount;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    // The pointer is given in world units; EngineStandIn.SetPointer and PressKey drive it.
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool mouseHeld;
        internal static bool mouseHeldLastFrame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    // Kept in memory and written to the file on Save. The file is the PLAYERPREFS_FILE setting,
    // else playerprefs.txt in the working folder.
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(path, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }
    }

    // Text resources are read from the Resources folder beside the build.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A real HTTP GET through HttpClient, which follows the http_proxy setting. A coroutine that
    // yields it resumes when the download has ended.
    public class WWW
    {
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            download = client.GetByteArrayAsync(url);
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public string error
        {
            get { return download.IsCompletedSuccessfully ? string.Empty : download.Exception?.GetBaseException().Message ?? "not done"; }
        }

        public string text
        {
            get { return download.IsCompletedSuccessfully ? System.Text.Encoding.UTF8.GetString(download.Result) : string.Empty; }
        }

        // Width and height are read from the PNG header.
        public Texture2D texture
        {
            get
            {
                byte[] b = download.IsCompletedSuccessfully ? download.Result : new byte[0];
                Texture2D tex = new Texture2D { name = "downloaded" };
                if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                {
                    tex.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                    tex.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                }
                return tex;
            }
        }
    }

    public enum SystemLanguage
    {
        Belarusian = 2,
        English = 10,
        Russian = 30,
        Ukrainian = 39,
        Unknown = 43
    }

    public static class Application
    {
        public static string identifier = "com.example.blockpuzzle";
        public static bool quitRequested;

        // Follows the current (UI) culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "be": return SystemLanguage.Belarusian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open url: " + url);
        }

        public static void Quit()
        {
            Debug.Log("quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineStandIn.log.Add(message == null ? "null" : message.ToString());
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
