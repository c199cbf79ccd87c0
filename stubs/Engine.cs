// Stand-in for the game engine's player loop (UnityEngine): the host side Engine (scenes, prefabs,
// frames, mouse, prefs file), and Time, Input, Screen, Application, Debug, PlayerPrefs,
// SceneManager and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: what the engine itself would do.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool assetMode, building, inFrame;
        internal static int frameCount;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Queue<(int kind, Vector3 pos)> pointer = new Queue<(int, Vector3)>();
        static string pendingScene;
        internal static string activeScene = "";
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The file PlayerPrefs load from and save to; null keeps them in memory.</summary>
        public static string PrefsFile { get => PlayerPrefs.file; set { PlayerPrefs.file = value; PlayerPrefs.Load(); } }

        public static void AddScene(string name, Action build) => scenes[name] = build;
        public static void AddPrefab(string path, Func<GameObject> build)
        {
            bool was = assetMode; assetMode = true;
            try { prefabs[path] = build(); } finally { assetMode = was; }
        }

        static Vector3 lastPointer;
        public static void Press(Vector3 screen) => pointer.Enqueue((0, lastPointer = screen));
        public static void MoveTo(Vector3 screen) => pointer.Enqueue((1, lastPointer = screen));
        public static void Release() => pointer.Enqueue((2, lastPointer));
        /// <summary>Releases the button with the pointer at a new place in the same frame.</summary>
        public static void Release(Vector3 screen) => pointer.Enqueue((2, lastPointer = screen));

        public static void Run(float seconds, float deltaTime = 1 / 30f)
        {
            float end = Time.time + seconds - deltaTime / 2;
            while (Time.time < end) Frame(deltaTime);
        }

        public static void Frame(float deltaTime = 1 / 30f)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame(pointer.Count > 0 ? pointer.Dequeue() : ((int, Vector3)?)null);
            inFrame = true;
            try
            {
                List<Component> all = LiveComponents();
                foreach (var c in all) if (Runs(c) && !c.started) { c.started = true; Send(c, "Start"); }
                // Unity calls FixedUpdate on a fixed timestep, zero or more times per frame; this
                // stub calls it exactly once per frame, whatever deltaTime is.
                Each(all, "FixedUpdate");
                Physics2D.TriggerPass();
                Each(all, "Update");
                foreach (var c in all) if (Runs(c) && !(c is MonoBehaviour)) c.EngineUpdate(deltaTime);
                StepCoroutines(false);
                Each(all, "LateUpdate");
                StepCoroutines(true);
                foreach (var (obj, at) in pendingDestroy.ToArray())
                    if (at <= Time.time + 1e-5f) { pendingDestroy.Remove((obj, at)); DestroyNow(obj); }
            }
            finally { inFrame = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoad(s); }
        }

        static bool Runs(Component c) => !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy && c.awoken;
        static void Each(List<Component> all, string message)
        {
            foreach (var c in all)
                if (c is MonoBehaviour && Runs(c))
                {
                    if (!c.started) { c.started = true; Send(c, "Start"); }
                    Send(c, message);
                }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame))
                    try { c.Step(); } catch (Exception e) { c.done = true; Debug.LogError(e); }
                if (c.done) coroutines.Remove(c);
            }
        }

        internal static IEnumerable<GameObject> AllLive() => roots.ToArray().SelectMany(r => r.transform.Tree(true)).Select(t => t.gameObject).Where(g => !g.destroyed);
        static List<Component> LiveComponents() => AllLive().SelectMany(g => g.components).ToList();

        internal static void Activate(GameObject go)
        {
            if (!go.Live) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy) { c.enableSent = true; Send(c, "OnEnable"); }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }
        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            // As in the engine, an exception in a message is logged and the frame goes on.
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
        internal static void SendAll(GameObject go, string name) { foreach (var c in go.components.ToArray()) Send(c, name); }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.Live && go.activeInHierarchy) Deactivate(go);
                foreach (Transform t in go.transform.Tree(true).Reverse().ToArray())
                    foreach (var c in t.gameObject.components.ToArray()) if (c.awoken) Send(c, "OnDestroy");
                foreach (Transform t in go.transform.Tree(true).ToArray())
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
                if (c.awoken) Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            if (inFrame) pendingScene = name; else DoLoad(name);
        }
        static void DoLoad(string name)
        {
            foreach (var r in roots.ToArray()) if (!r.keep) DestroyNow(r);
            foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            Console.WriteLine("scene loaded: " + name);
            activeScene = name;
            building = true;
            try { scenes[name](); } finally { building = false; }
            foreach (var r in roots.ToArray()) if (r.activeSelf && !r.destroyed) Activate(r);
        }

        /// <summary>Destroys every object (OnDestroy runs) and saves the prefs, as quitting the player does.</summary>
        public static void Quit()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            PlayerPrefs.Save();
        }

        /// <summary>Empties the world, scenes, prefabs, prefs and time (for tests).</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToArray()) { r.destroyed = true; foreach (var c in r.components) c.destroyed = true; }
            roots.Clear(); coroutines.Clear(); scenes.Clear(); prefabs.Clear(); pendingDestroy.Clear(); pointer.Clear();
            pendingScene = null; activeScene = ""; lastPointer = Vector3.zero; assetMode = building = inFrame = false; frameCount = 0;
            Time.time = 0; Time.deltaTime = 1 / 30f;
            Input.Reset();
            PlayerPrefs.file = null; PlayerPrefs.DeleteAll();
            Resources.cache.Clear();
            Physics2D.Reset();
            LayerMask.Reset();
            ResetHook?.Invoke();
        }
        /// <summary>Stand-ins in other namespaces clear their own state here.</summary>
        internal static event Action ResetHook;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 30f;
        public static float time { get; internal set; }
        public static int frameCount => Engine.frameCount;
    }

    public struct Touch { public int fingerId; }

    public static class Input
    {
        static bool down, held, up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// No touches ever exist here, so touch code never runs; only the mouse calls below report
        /// the queued pointer.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => throw new ArgumentException("Index out of bounds.");
        /// <summary>
        /// Only button 0 ever reports here, and every other button reads false, unlike Unity, which
        /// reads the real right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        internal static void NextFrame((int kind, Vector3 pos)? e)
        {
            down = up = false;
            if (e == null) return;
            mousePosition = e.Value.pos;
            if (e.Value.kind == 0) { down = true; held = true; }
            else if (e.Value.kind == 2) { up = true; held = false; }
        }
        internal static void Reset() { down = held = up = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer and English here, whatever machine runs the code, so iPhone or
        /// Android branches and other languages are never taken.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Only prints the link instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class PlayerPrefs
    {
        internal static string file;
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static void Load()
        {
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t', 3);
                if (p.Length < 3) continue;
                string v = Uri.UnescapeDataString(p[2]);
                values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
            }
        }
        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab))
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(dir, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(dir, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // Missing art: a blank placeholder, one object per path.
            Type art = new[] { typeof(Sprite), typeof(Texture2D), typeof(AudioClip), typeof(Font) }.FirstOrDefault(type.IsAssignableFrom);
            // Unity's Resources.Load returns null whenever no asset exists at the path; this stub
            // instead hands out a placeholder for art types, and for a plain Object load only
            // under Font/.
            if (type == typeof(Object) && path.StartsWith("Font/")) art = typeof(Font);
            else if (art == null || type == typeof(Object)) return null;
            string key = art.Name + ":" + path;
            if (!cache.TryGetValue(key, out var o))
            {
                string n = Path.GetFileName(path);
                Console.WriteLine("art: blank placeholder for " + path);
                cache[key] = o = art == typeof(Sprite) ? Sprite.Create(new Texture2D(100, 100) { name = n }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f))
                    : art == typeof(Texture2D) ? new Texture2D(100, 100) : art == typeof(AudioClip) ? new AudioClip() : (Object)new Font();
                o.name = n;
            }
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.LoadScene(name);
        /// <summary>
        /// Only the name is filled in, so buildIndex is always 0 here, while Unity gives the
        /// scene's index in the build settings.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
