// Stand-in for Unity's player loop, scene loading, Time, Application and PlayerPrefs. Engine is the
// host's side: it registers the scenes, loads one, runs frames and feeds the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName => Engine.scenes[Engine.loadedLevel].name;
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        /// <summary>
        /// An unknown scene name gives index -1, which Frame treats as no pending load, so nothing
        /// loads and no error is logged, unlike Unity, which logs one.
        /// </summary>
        public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            // The returned operation holds nothing, and the scene loads at the end of the next
            // frame exactly as with LoadLevel, unlike Unity, which loads it in the background.
            return new AsyncOperation();
        }
    }

    // Kept in a plain text file, one "key<TAB>int|string<TAB>value" a line, written on every change;
    // its path is the environment variable PLAYERPREFS_FILE, else playerprefs.txt.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;
        static string path;

        internal static void Load()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t', 3)))
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
        }

        static object Get(string key)
        {
            if (values == null) Load();
            return values.TryGetValue(key, out var value) ? value : null;
        }

        static void Set(string key, object value)
        {
            if (values == null) Load();
            values[key] = value;
            File.WriteAllLines(path, values.Select(kv => kv.Key + (kv.Value is int ? "\tint\t" : "\tstring\t") + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) as string ?? defaultValue;
        public static bool HasKey(string key) => Get(key) != null;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int loadedLevel = -1, pendingLevel = -1;
        static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour script, IEnumerator routine)> endOfFrame = new List<(MonoBehaviour, IEnumerator)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;

        /// <summary>How many exceptions the scripts' callbacks have thrown since Reset.</summary>
        public static int Errors { get; private set; }
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.values;

        /// <summary>Forgets the scenes and all state, and reads PlayerPrefs from its file again.</summary>
        public static void Reset()
        {
            scenes.Clear();
            DropScene();
            loadedLevel = pendingLevel = -1;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            AudioListener.pause = false;
            RenderSettings.skybox = null;
            Errors = 0;
            PlayerPrefs.Load();
        }

        /// <summary>Registers a scene in build order; build makes its objects when it loads.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene now: the old scene's objects are destroyed and the new ones woken.</summary>
        public static void Load(string name) => Load(scenes.FindIndex(s => s.name == name));

        static void Load(int index)
        {
            pendingLevel = -1;
            foreach (var go in objects) Mark(go);
            DropScene();
            loadedLevel = index;
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (var go in objects.ToList()) Wake(go);
        }

        // Forgets the loaded scene's objects with their pending Invokes, destroys and coroutines.
        static void DropScene()
        {
            objects = new List<GameObject>();
            invokes.Clear();
            destroys.Clear();
            endOfFrame.Clear();
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (var child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        public static void PressKey(KeyCode key) => Input.down.Add(key);

        /// <summary>Holds the left mouse button and moves the mouse dx for the next frame.</summary>
        public static void Drag(float dx)
        {
            Input.mouseHeld = true;
            Input.mouseX = dx;
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--) Frame();
        }

        /// <summary>The enabled scripts on active objects of the loaded scene.</summary>
        public static List<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        public static void Frame()
        {
            // Every frame is a fixed 0.02 seconds times timeScale, so a timeScale of 0 freezes
            // Time.time; Unity measures the real frame time instead.
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var script in Scripts())
                if (!script.started && script.isActiveAndEnabled)
                {
                    script.started = true;
                    if (Call(script, "Start") is IEnumerator routine) Resume(script, routine);
                }
            foreach (var script in Scripts())
                if (script.started && script.isActiveAndEnabled) Call(script, "Update");
            while (invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).FirstOrDefault() is { script: not null } due)
            {
                invokes.Remove(due);
                Call(due.script, due.method);
            }
            var waiting = endOfFrame.ToList();
            endOfFrame.Clear();
            foreach (var (script, routine) in waiting)
                if (!script.destroyed) Resume(script, routine);
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            Input.down.Clear();
            Input.mouseHeld = false;
            Input.mouseX = 0f;
            if (pendingLevel >= 0) Load(pendingLevel);
        }

        static void Resume(MonoBehaviour script, IEnumerator routine)
        {
            try
            {
                // Whatever the routine yields, null or a wait included, it resumes in this frame's
                // end-of-frame pass; in Unity only WaitForEndOfFrame does that, and a yield of
                // null waits for the next frame.
                if (routine.MoveNext()) endOfFrame.Add((script, routine));
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            Errors++;
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
        }

        /// <summary>Calls a script's method as Unity does: an exception is logged and the frame goes on.</summary>
        public static object Call(object target, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static object Call(MonoBehaviour script, string name, params object[] args)
        {
            var key = (script.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method == null ? null : Call(script, method, args);
        }

        internal static void Invoke(MonoBehaviour script, string method, float seconds) => invokes.Add((script, method, Time.time + seconds));

        internal static void Destroy(Object obj, float seconds)
        {
            // Destroying a component does nothing in this stub, unlike Unity, which removes the
            // component.
            if (obj is GameObject go) destroys.Add((go, Time.time + seconds));
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
            Mark(go);
            objects.Remove(go);
            go.transform.parent = null;
            invokes.RemoveAll(i => i.script.destroyed);
        }

        // Awake, once, for each script whose object is active in the loaded scene, and its active children.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy || !objects.Contains(go)) return;
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(source.transform, null, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // References into the copied hierarchy point at the copies, as in Unity.
            foreach (var c in copies.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (f.GetValue(c) is Object o && copies.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            Wake(copy);
            return (T)copies[original];
        }

        static GameObject Copy(Transform t, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(t.name) { tag = t.tag, active = t.gameObject.active };
            go.transform.parent = parent;
            go.transform.position = t.position;
            go.transform.localEulerAngles = t.localEulerAngles;
            copies[t.gameObject] = go;
            copies[t] = go.transform;
            foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, unserialized ones included, and shares
                // arrays with the original, unlike Unity, which copies only serialized fields and
                // gives the clone its own arrays.
                var clone = c.Clone();
                clone.gameObject = go;
                if (clone is Behaviour b) b.awoken = b.started = false;
                go.components.Add(clone);
                copies[c] = clone;
            }
            foreach (var child in t.children) Copy(child, go.transform, copies);
            return go;
        }
    }
}
