// Stand-in for Unity's runtime services (time, application, prefs, resources, audio, input, screen,
// scenes) and its plain components. What would be heard or opened is written to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        internal static float time { get; set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum SystemLanguage { Chinese, English, Japanese, Korean, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        /// <summary>
        /// Only four languages are mapped and everything else gives Unknown, while Unity's
        /// SystemLanguage names many more.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ja" => SystemLanguage.Japanese,
            "en" => SystemLanguage.English,
            "zh" => SystemLanguage.Chinese,
            "ko" => SystemLanguage.Korean,
            _ => SystemLanguage.Unknown
        };

        public static void OpenURL(string url) => EngineHost.Print("open url: " + url);
    }

    // Keeps its values in a file "prefs" under persistentDataPath, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l[..l.IndexOf('=')], l => l[(l.IndexOf('=') + 1)..])
                : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }

        public static string GetString(string key) => Load().TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// Parses any stored text, so a key written by SetString with non-numeric text throws,
        /// where Unity's GetInt returns the default for a key not stored as an int.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Loads from the Resources folder beside the program: a TextAsset from a text file, a Sprite
    // from an image, named after the file; a missing file gives null.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (typeof(T) == typeof(TextAsset)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file)) as T;
            if (typeof(T) == typeof(Sprite)) return new Sprite(Path.GetFileName(path)) as T;
            // Other types such as AudioClip or Material give null even when a file matches,
            // whereas Unity loads them.
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        internal bool paused;

        // Setting the clip stops the source, as in Unity.
        public AudioClip clip
        {
            get => _clip;
            set { _clip = value; isPlaying = paused = false; }
        }

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
            if (isPlaying && !mute) EngineHost.Print("audio: " + gameObject.name + " plays " + clip.name);
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void Stop() => isPlaying = paused = false;

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute) EngineHost.Print("audio: " + gameObject.name + " plays " + oneShot.name + " once");
        }

        internal override void Enabled(bool on)
        {
            if (on && playOnAwake) Play();
            if (!on) Stop();
        }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static bool simulateMouseWithTouches { get; set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 unless the host changes it; Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("log: " + message);
        public static void LogError(object message) => EngineHost.Print("error: " + message);
    }

    public class Animation : Behaviour
    {
        public string playing { get; private set; }
        /// <summary>
        /// Always reports true, while Unity's Play returns false when the clip name is not on the
        /// component.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            EngineHost.Print("animation: " + gameObject.name + " plays " + animation);
            return true;
        }
    }

    public class ParticleSystem : Component { }

    public class Canvas : Behaviour { }

    public enum SpriteDrawMode { Simple, Sliced }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public SpriteDrawMode drawMode;
        public Vector2 size;
        public int sortingOrder;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene { buildIndex = -1 };
        public static Scene GetActiveScene() => active;
        // Both take effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => EngineHost.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = EngineHost.SceneIndex(sceneName);
    }
}
