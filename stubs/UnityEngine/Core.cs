// Stand-in for the Unity engine's core services: attributes, Debug, Time, Application, Screen, PlayerPrefs, Resources, JsonUtility, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    /// <summary>
    /// The height argument is dropped in this stub, while Unity keeps it in a height field.
    /// </summary>
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    /// <summary>
    /// The minimum is dropped in this stub, while Unity keeps it in a min field.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public sealed class SelectionBaseAttribute : Attribute { }
    public sealed class DisallowMultipleComponent : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class ExecuteAlways : Attribute { }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class DefaultExecutionOrder : Attribute { public int order { get; } public DefaultExecutionOrder(int order) { this.order = order; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
    }
    public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// This is always true in this stub, while Unity answers true only in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Engine.Write("warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Engine.WriteError("error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Engine.LogException(e);
        public static void LogException(Exception e, Object context) => Engine.LogException(e);
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed " + message); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, while Unity draws these lines in the
        /// editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        /// <summary>Pauses the editor in Unity; a player build ignores it.</summary>
        public static void Break() { }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// This starts at one frame step rather than at Unity's default of 0.02 seconds.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        /// <summary>
        /// This follows the frame clock, while in Unity it advances in fixed-step increments.
        /// </summary>
        public static float fixedTime => time;
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This counts frame steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - _levelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        private static float _levelLoadTime;
        internal static void BeginFrame() { frameCount++; time += deltaTime; unscaledTime += Engine.FrameTime; }
        internal static void LevelLoaded() => _levelLoadTime = time;
        internal static void Reset() { time = 0; unscaledTime = 0; frameCount = 0; timeScale = 1; _levelLoadTime = 0; }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Turkish = 37, Unknown = 43 }

    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        /// <summary>
        /// These answers are fixed, as for an Android phone player, while Unity reports the device
        /// and build it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static string identifier => "com.game.runner";
        public static string productName => "Game";
        public static string companyName => "Studio";
        public static string unityVersion => "stand-in";
        public static int targetFrameRate { get; set; } = 60;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }

        /// <summary>The folder from GAME_DATA_DIR, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// dataPath and streamingAssetsPath share the persistent data folder in this stub, while in
        /// Unity they are separate locations.
        /// </summary>
        public static string dataPath => persistentDataPath;
        public static string streamingAssetsPath => persistentDataPath;
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// Quit and OpenURL only print a line, while Unity closes the player or opens the link.
        /// </summary>
        public static void Quit() => Engine.Write("Application.Quit");
        public static void OpenURL(string url) => Engine.Write("open url " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 440;
        /// <summary>
        /// This is the whole screen, while Unity leaves out notches and rounded corners on devices
        /// that have them.
        /// </summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    /// <summary>Kept in a JSON file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> _data;
        private static string _path;

        private static Dictionary<string, JToken> Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_data != null && path == _path) return _data;
                _path = path;
                _data = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) : new Dictionary<string, JToken>();
                return _data;
            }
        }

        private static void Write() => File.WriteAllText(_path, JsonConvert.SerializeObject(_data, Formatting.Indented));
        private static void Set(string key, JToken value) { Data[key] = value; Write(); }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? v.Value<float>() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        public static void Save() { Data.GetType(); if (_path != null) Write(); }
        /// <summary>Drops the in-memory copy so the next read comes from the file (a new run).</summary>
        public static void Reload() => _data = null;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        /// <summary>The asset database's part: the host puts what a Resources folder would hold here.</summary>
        public static void Add(string path, Object asset) => Assets[path] = asset;
        public static void Clear() => Assets.Clear();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (!Assets.TryGetValue(path, out var a)) return null;
            if (type.IsInstanceOfType(a)) return a;
            return a is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
        public static T[] LoadAll<T>(string folder) where T : Object =>
            Assets.Where(p => folder == "" || p.Key.StartsWith(folder.TrimEnd('/') + "/")).Select(p => Load(p.Key, typeof(T)) as T).Where(a => a != null).ToArray();
        public static Object[] LoadAll(string folder) => LoadAll<Object>(folder);
        /// <summary>
        /// The request is finished before it returns, while Unity loads over later frames and sets
        /// asset when done.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { var r = new ResourceRequest { asset = Load<T>(path) }; r.Done(); return r; }
        /// <summary>
        /// This does nothing, while Unity frees assets that are no longer referenced and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } internal void Done() => Finish(); }

    /// <summary>Unity's JSON rules: public fields and [SerializeField] fields, no properties.</summary>
    public static class JsonUtility
    {
        private class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(), ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj, bool pretty = false) => obj == null ? "" : JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            JsonConvert.PopulateObject(json, obj, Settings);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object target) => JsonConvert.PopulateObject(json, target, Settings);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null && name == SceneManager.GetActiveScene().name;
        public bool IsValid() => name != null;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static Scene _active = new Scene { name = "", buildIndex = 0 };
        /// <summary>
        /// This is always 1, while Unity counts every loaded scene, additive ones included.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => Engine.Scenes.Count;
        internal static void SetActive(string name) => _active = new Scene { name = name, buildIndex = Engine.Scenes.Keys.ToList().IndexOf(name) };
        public static Scene GetActiveScene() => _active;
        public static Scene GetSceneByName(string name) => Engine.Scenes.ContainsKey(name) ? new Scene { name = name, buildIndex = Engine.Scenes.Keys.ToList().IndexOf(name) } : default;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>The load takes effect at the end of the current frame.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.PendingScene = name;
        public static void LoadScene(int index) => LoadScene(Engine.Scenes.Keys.ElementAt(index));
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(name, mode);
            return Engine.PendingSceneOperation = new AsyncOperation();
        }
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(Engine.Scenes.Keys.ElementAt(index));
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
    }
}
