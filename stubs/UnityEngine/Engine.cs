// Stand-in for the Unity engine: the frame loop, scenes, input, screen, time, resources and the host's side (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's side: Unity runs this part itself.
    public static class Engine
    {
        internal class Call { public MonoBehaviour target; public string method; public float due; public int order; }

        public static Action<string> sceneBuilder;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<KeyValuePair<string, LoadSceneMode>> loads = new List<KeyValuePair<string, LoadSceneMode>>();
        internal static int serial;
        static bool _building;
        static List<Component> _pending = new List<Component>();
        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> roots { get { return objects.Where(g => !g.dead && !g.prefab && g.transform.parent == null).ToList(); } }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            for (List<Component> l; (l = components.Where(c => c is MonoBehaviour && !c.started && Live(c)).ToList()).Count > 0; )
                foreach (Component c in l)
                    if (!c.started && Live(c)) { c.started = true; Send(c, "Start"); }
            foreach (Call c in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ThenBy(c => c.order).ToList())
                if (invokes.Remove(c) && c.target != null) Send(c.target, c.method);
            foreach (Component c in components.ToList())
                if (!c.dead && !c.go.prefab) c.Frame(deltaTime);
            Broadcast("Update");
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            while (destroyQueue.Count > 0)
            {
                List<Object> l = destroyQueue.ToList();
                destroyQueue.Clear();
                l.ForEach(Kill);
            }
            Sweep();
            Input.EndFrame();
            while (loads.Count > 0)
            {
                var l = loads[0];
                loads.RemoveAt(0);
                Load(l.Key, l.Value);
            }
        }

        public static void LoadScene(string name) { Load(name, LoadSceneMode.Single); }

        public static void Reset()
        {
            objects.ForEach(Kill);
            Sweep();
            destroyQueue.Clear();
            invokes.Clear();
            loads.Clear();
            _pending.Clear();
            _building = false;
            Time.time = Time.deltaTime = 0;
            Input.Clear();
        }

        public static void MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            foreach (Transform t in go.GetComponentsInChildren<Transform>()) t.gameObject.prefab = true;
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                objects.Where(g => !g.prefab).ToList().ForEach(Kill);
                Sweep();
            }
            _building = true;
            try { if (sceneBuilder != null) sceneBuilder(name); }
            finally { _building = false; }
            List<Component> l = _pending.ToList();
            _pending.Clear();
            l.ForEach(Wake);
        }

        static bool Live(Component c) { return !c.dead && c.awoken && ((Behaviour)c).enabled && !c.go.prefab; }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour && c.started && Live(c)) Send(c, message);
        }

        static void Send(Component c, string message)
        {
            Type type = c.GetType();
            MethodInfo m;
            if (!_methods.TryGetValue((type, message), out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static Component Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            components.Add(c);
            if (_building) _pending.Add(c); else Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (c is MonoBehaviour && !c.awoken && !c.dead && !c.go.prefab) { c.awoken = true; Send(c, "Awake"); }
        }

        static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is Transform) return;
            if (o is GameObject g)
            {
                g.transform.SetParent(null, false);
                foreach (Transform c in g.GetComponentsInChildren<Transform>())
                    foreach (Component x in c.gameObject.components) x.dead = x.gameObject.dead = true;
            }
            else if (o is Component c)
            {
                c.dead = true;
                c.go.components.Remove(c);
            }
            else o.dead = true;
        }

        static void Sweep()
        {
            objects.RemoveAll(g => g.dead);
            components.RemoveAll(c => c.dead);
            invokes.RemoveAll(c => c.target == null);
        }

        // Instantiate: a deep copy of the hierarchy; references inside it point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> made = new List<(Component, Component)>();
            GameObject root = Copy(src.transform, null, map, made).gameObject;
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
            foreach (var (s, c) in made)
                for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(c, Remap(f.GetValue(s), map));
            foreach (var (s, c) in made) if (_building) _pending.Add(c); else Wake(c);
            return map[original];
        }

        static Transform Copy(Transform s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            GameObject g = new GameObject(s.name);
            Transform t = g.transform;
            map[s.gameObject] = g;
            map[s] = t;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            foreach (Component c in s.gameObject.components.Skip(1))
            {
                if (c.dead) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                components.Add(n);
                map[c] = n;
                made.Add((c, n));
            }
            foreach (Transform ch in s.children) Copy(ch, t, map, made);
            return t;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if ((object)o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                if (c.Rank == 1) for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in (IList)v) l.Add(Remap(x, map));
                return l;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only these seven keys exist, and their numbers differ from Unity's KeyCode values. So Mouse0
    /// + button for any button above 0 is not a named key here, whereas Unity defines Mouse1
    /// through Mouse6 at those offsets.
    /// </summary>
    public enum KeyCode
    {
        RightArrow, LeftArrow, A, R, S, X, Mouse0
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Holds only a position and a phase. Unity's Touch also carries a finger id, a delta and other
    /// fields.
    /// </summary>
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Vector3 _mouse;
        static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
        static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get { return _mouse; } }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        // host side
        public static void SetMouse(Vector3 position, bool button0Down) { _mouse = position; SetKey(KeyCode.Mouse0, button0Down); }
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && _held.Add(key)) _down.Add(key);
            if (!down && _held.Remove(key)) _up.Add(key);
        }
        public static void SetTouches(params Touch[] touches) { _touches = touches; }

        // at the end of a frame: the edges end, ended touches leave, the others stand still
        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            _touches = _touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }
        internal static void Clear() { _held.Clear(); EndFrame(); _touches = new Touch[0]; _mouse = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields, starting at 1024 by 600, and no display updates them.
        /// In Unity, width and height are read-only properties that report the actual screen.
        /// </summary>
        public static int width = 1024, height = 600, sleepTimeout;
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string here, where Unity reports the version set for the built player.
        /// </summary>
        public static string version = "1.0";
        public static bool isShowingSplashScreen, isMobilePlatform;
        static string _data = Path.Combine(Path.GetTempPath(), "Program");
        /// <summary>
        /// A folder under the temp path. The setter can move it, and the getter creates it on every
        /// read. Unity's persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(_data); return _data; } set { _data = value; } }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// A plain field that changes no texture here. In Unity it lowers the resolution textures
        /// load at.
        /// </summary>
        public static int masterTextureLimit;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Resources
    {
        static Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // a text file under the output's Resources folder, else a blank placeholder (the art is absent); a missing text is null
        public static Object Load(string path, Type type)
        {
            Object o;
            if (_cache.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
            o = null;
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in new[] { ".txt", ".csv", ".json", "" })
                {
                    string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(f)) { o = new TextAsset { text = File.ReadAllText(f) }; break; }
                }
            if (o == null && type != typeof(TextAsset))
                o = (Object)Activator.CreateInstance(type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type, true);
            if (o != null) { o.name = Path.GetFileName(path); _cache[path] = o; }
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // performed by Engine.Step at the end of the frame
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, LoadSceneMode>(sceneName, mode)); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds only a string and draws nothing. Unity's UI Text is a graphic with font, layout and
    /// rendering.
    /// </summary>
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

// Ads are a service and are not rebuilt: no ad is ever ready, and Show answers that none was shown.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) { isInitialized = true; }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
