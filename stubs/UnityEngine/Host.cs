// Stand-in for the Unity engine (see README): time, frames, scenes, input, the console, settings and JSON.
// Host, Input.SetKey and the setters marked "stand-in only" are the host's part: the example and the tests
// play what the Unity player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host's scenes and frame loop.</summary>
    public static class Host
    {
        /// <summary>By scene name, the code that creates that scene's objects, as the scene file would.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Runs frames of the given length: time advances, then the pending Starts, the Updates, the coroutines
        /// that are due, the Destroys and a pending scene load. Returns how many ran; Application.Quit ends the loop.
        /// </summary>
        public static int Run(int frames, float seconds = 1 / 60f)
        {
            int ran = 0;
            for (; ran < frames && !Application.quitting; ran++)
            {
                Time.Advance(seconds);
                foreach (var b in Engine.behaviours.ToList().Where(b => !b.started && b.live && !b.destroyed))
                {
                    b.started = true;
                    if (Engine.Send(b, "Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
                }
                foreach (var b in Engine.behaviours.ToList().Where(b => b.started && b.live && !b.destroyed))
                    Engine.Send(b, "Update");
                foreach (var c in Engine.coroutines.ToList().Where(c => !c.done))
                    if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                    else if (c.ready()) Engine.Step(c);
                Engine.coroutines.RemoveAll(c => c.done);
                while (Engine.destroyQueue.Count > 0)
                {
                    var o = Engine.destroyQueue[0];
                    Engine.destroyQueue.RemoveAt(0);
                    Engine.DestroyNow(o);
                }
                Engine.behaviours.RemoveAll(b => b.destroyed);
                SceneManager.RunPending();
                Input.released.Clear();
            }
            return ran;
        }

        /// <summary>A restart of the program: every object is gone without messages, and the engine starts afresh.</summary>
        public static void Reset()
        {
            foreach (var g in Engine.objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.destroyQueue.Clear();
            Scenes.Clear();
            SceneManager.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            Application.quitting = false;
            Application.platform = Application.Desktop;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double scaledTime, realTime;
        static float frame, scaledFrame;
        public static float deltaTime { get { return scaledFrame; } }
        public static float unscaledDeltaTime { get { return frame; } }
        public static float unscaledTime { get { return (float)realTime; } }

        internal static void Advance(float seconds)
        {
            frame = seconds;
            scaledFrame = seconds * timeScale;
            realTime += frame;
            scaledTime += scaledFrame;
        }

        internal static void Reset()
        {
            timeScale = 1;
            scaledTime = realTime = frame = scaledFrame = 0;
        }
    }

    public enum KeyCode { Escape, Mouse0 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        /// <summary>The touches on the screen; stand-in only: the host sets them.</summary>
        public static readonly List<Touch> touches = new List<Touch>();
        /// <summary>The raw axes by name; stand-in only: the host sets them.</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>Settable: stand-in only.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Stand-in only: presses or releases a key; GetKeyUp is true in the next frame after a release.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else if (held.Remove(key)) released.Add(key);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }

        internal static void Reset()
        {
            held.Clear();
            released.Clear();
            touches.Clear();
            axes.Clear();
            mousePosition = default;
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        internal static RuntimePlatform Desktop
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        /// <summary>The platform this runs on; settable, stand-in only, to reach the mobile paths.</summary>
        public static RuntimePlatform platform = Desktop;
        internal static bool quitting;

        /// <summary>Ends the host's frame loop.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>What Save wrote is there for the next run of the program, in a file.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; stand-in only: the tests point it at a temporary one.</summary>
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data
        {
            get
            {
                return data ?? (data = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>());
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static void DeleteAll() { Data.Clear(); }
        public static void Save() { File.WriteAllText(path, JsonConvert.SerializeObject(Data)); }
        internal static void Forget() { data = null; }
    }

    /// <summary>The fields Unity serializes: public or [SerializeField], not [NonSerialized]; no properties, no events.</summary>
    public static class JsonUtility
    {
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadName = "DontDestroyOnLoad";
        static string active = "";
        static readonly List<Action> pending = new List<Action>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Loads at the end of the frame; an unknown name is logged as an error and loads nothing.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.Scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending.Add(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var g in Engine.objects.Where(g => g.transform.parent is null && g.scene != DontDestroyOnLoadName).ToList())
                        Engine.DestroyNow(g);
                    sceneUnloaded?.Invoke(GetActiveScene());
                    active = sceneName;
                }
                int before = Engine.objects.Count;
                Engine.buildingScene = sceneName;
                try
                {
                    build();
                }
                finally
                {
                    Engine.buildingScene = null;
                }
                foreach (var g in Engine.objects.Skip(before).ToList()) Engine.Wake(g);
                sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
            });
        }

        public static void UnloadSceneAsync(string sceneName)
        {
            pending.Add(() =>
            {
                foreach (var g in Engine.objects.Where(g => g.transform.parent is null && g.scene == sceneName).ToList())
                    Engine.DestroyNow(g);
                sceneUnloaded?.Invoke(new Scene { name = sceneName });
            });
        }

        internal static void RunPending()
        {
            var now = pending.ToList();
            pending.Clear();
            foreach (var op in now) op();
        }

        internal static void Clear()
        {
            active = "";
            pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
