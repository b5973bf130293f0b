// Stand-in of the Unity engine: Time, Input, Screen, PlayerPrefs, Application, Debug, JsonUtility, settings,
// Camera, AudioSource, art placeholders, TextAsset, Collision, attributes, scenes, NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _timeScale = 1f;
        internal static double _time, _unscaledTime;
        internal static int _frameCount;

        /// <summary>
        /// Every frame lasts Engine.FixedStep here, so deltaTime is that fixed step scaled by
        /// timeScale, not a measured frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.FixedStep * _timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FixedStep; } }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static float time { get { return (float)_time; } }
        public static float unscaledTime { get { return (float)_unscaledTime; } }
        /// <summary>
        /// This equals unscaledTime here, a sum of fixed steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }
        public static int frameCount { get { return _frameCount; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
    }

    /// <summary>Kept in memory; Save() writes the file named by Engine.PrefsFile.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { _values[key] = value ?? ""; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteAll() { _values.Clear(); }

        /// <summary>Writes Engine.PrefsFile as JSON: key -> [type, value].</summary>
        public static void Save()
        {
            if (Engine.PrefsFile == null) return;
            var file = new Dictionary<string, string[]>();
            foreach (var kv in _values)
                file[kv.Key] = new[] { kv.Value is int ? "int" : kv.Value is float ? "float" : "string", Convert.ToString(kv.Value, CultureInfo.InvariantCulture) };
            File.WriteAllText(Engine.PrefsFile, System.Text.Json.JsonSerializer.Serialize(file));
        }

        internal static void Load(string path)
        {
            _values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var kv in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
                _values[kv.Key] = kv.Value[0] == "int" ? int.Parse(kv.Value[1], CultureInfo.InvariantCulture)
                    : kv.Value[0] == "float" ? float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : (object)kv.Value[1];
        }
    }

    /// <summary>Unity's values for the languages the game tells apart.</summary>
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Portuguese = 28, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// This only logs the address; no browser is opened.
        /// </summary>
        public static void OpenURL(string url) { Engine.LogWriter.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return Engine.IsDevelopmentBuild; } }
        public static void Log(object message) { Engine.LogWriter.WriteLine(message); }
        public static void LogWarning(object message) { Engine.LogWriter.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.LogWriter.WriteLine("Error: " + message); }
    }

    public static class JsonUtility
    {
        private static readonly System.Text.Json.JsonSerializerOptions _options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        /// <summary>Public fields from JSON.</summary>
        public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, _options); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This is fixed at 2 here, whatever the settings.
        /// </summary>
        public static int GetQualityLevel() { return 2; }
    }

    public static class Shader
    {
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public AudioClip clip;

        /// <summary>
        /// Play and Stop do nothing here, and unlike PlayOneShot they leave no log line.
        /// </summary>
        public void Play() { }
        public void Stop() { }

        /// <summary>Logs the clip's name with the volume and pitch it plays at.</summary>
        public void PlayOneShot(AudioClip c)
        {
            Engine.LogWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "PlayOneShot {0} (volume {1}, pitch {2})", c == null ? "null" : c.name, volume, pitch));
        }
    }

    public class AudioClip : Object { }

    public class Material : Object { }

    public class Texture : Object
    {
        public int width { get; internal set; } = 64;
        public int height { get; internal set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored; the sprite only takes the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    /// <summary>A text file from Assets/Resources (.txt or .json).</summary>
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public override string ToString() { return text; }
    }

    public class Collision { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine._pendingScene = sceneName; }

        /// <summary>progress rises over a few frames to 0.9; the switch waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { _scene = sceneName };
            Engine._asyncLoads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveSceneName }; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// None of Unity's agent members exist here.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
    }
}
