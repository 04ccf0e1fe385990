// Stand-in for the Unity engine: the frame loop, the scripts' lifecycle, coroutines, invokes,
// scenes, time, input and saved settings. The host program registers a builder for each scene
// by name and runs the frames; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of each scene, by the name that Application.LoadLevel takes.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static string pendingLevel;
        static int frameCount;

        internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; public int frame; }

        /// <summary>Drops every object and builds the named scene at once.</summary>
        public static void Load(string level)
        {
            foreach (var o in objects.ToArray()) Remove(o);
            objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Physics.touching.Clear();
            pendingLevel = null;
            Application.loadedLevelName = level;
            building = true;
            try { scenes[level](); }
            finally { building = false; }
            foreach (var o in objects.ToArray()) if (o.activeSelf) Wake(o);
        }

        /// <summary>One frame of 0.02 s of game time, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame adds exactly 0.02 s times timeScale, so game time depends only on the
            // number of frames. In Unity the frame's time comes from the real clock.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Running()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            Physics.Step();
            foreach (var b in Running()) if (Runs(b)) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed) routines.Remove(r);
                else if (Runs(r.owner) && frameCount > r.frame && Time.time >= r.wakeAt) Advance(r);
            foreach (var i in invokes.ToArray())
                if (i.owner.destroyed) invokes.Remove(i);
                else if (Runs(i.owner) && i.owner.started && Time.time >= i.next) { i.next += i.rate; Call(i.owner, i.method); }
            foreach (var b in Running()) if (Runs(b)) Call(b, "LateUpdate");
            foreach (var o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingLevel != null) Load(pendingLevel);
        }

        static MonoBehaviour[] Running() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.gameObject.activeSelf;

        /// <summary>Awake and Main the first time an object is active, then OnEnable.</summary>
        internal static void Wake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); Call(b, "Main"); }
                Call(b, "OnEnable");
            }
        }

        internal static void SetActive(IEnumerable<GameObject> all, bool state)
        {
            var woken = all.Where(o => state && !o.activeSelf).ToList();
            foreach (var o in all) o.activeSelf = state;
            if (!building) foreach (var o in woken) Wake(o);
        }

        static void Remove(Object target)
        {
            if (target is GameObject o)
            {
                o.transform.parent?.children.Remove(o.transform);
                foreach (var d in o.transform.Tree())
                {
                    d.destroyed = true;
                    foreach (var c in d.components) c.destroyed = true;
                    objects.Remove(d);
                }
            }
            else if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            target.destroyed = true;
        }

        /// <summary>
        /// Copies the hierarchy with every component's fields; references into the copied hierarchy
        /// point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var tree = original.transform.Tree();
            foreach (var o in tree)
            {
                var copy = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
                map[o] = copy;
                map[o.transform] = copy.transform;
                copy.transform.localPosition = o.transform.localPosition;
                copy.transform.localRotation = o.transform.localRotation;
                copy.transform.localScale = o.transform.localScale;
                foreach (var c in o.components.Skip(1)) { var cc = (Component)c.Copy(); map[c] = cc; copy.components.Add(cc); }
            }
            foreach (var o in tree.Skip(1))
            {
                var t = ((GameObject)map[o]).transform;
                t.parentTransform = (Transform)map[o.transform.parent];
                t.parentTransform.children.Add(t);
            }
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        if (value is Object r && map.TryGetValue(r, out var inside)) f.SetValue(c, inside);
                        else if (value is Object[] array)
                        {
                            var items = (Object[])array.Clone();
                            for (var i = 0; i < items.Length; i++)
                                if (items[i] is not null && map.TryGetValue(items[i], out var item)) items[i] = item;
                            f.SetValue(c, items);
                        }
                    }
                if (c is MonoBehaviour b) b.awoken = b.started = false;
            }
            var root = (GameObject)map[original];
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (!building) foreach (var o in root.transform.Tree()) if (o.activeSelf) Wake(o);
            return root;
        }

        /// <summary>Calls a script's method by name; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try
            {
                if (method.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>Sends a message to every script on the object.</summary>
        internal static void Send(GameObject o, string name, object arg)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) if (Runs(b)) Call(b, name, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        /// <summary>Runs to the next yield: WaitForSeconds waits scaled time, anything else one frame.</summary>
        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = frameCount;
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only J and L are defined here. Unity's KeyCode has a member for every key.
    /// </summary>
    public enum KeyCode { J, L }

    /// <summary>Reads the device state that the host sets each frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        /// <summary>The names of the keys held: space, j, l, up, down, left, right.</summary>
        public static readonly HashSet<string> keys = new HashSet<string>();
        static HashSet<string> lastKeys = new HashSet<string>();

        public static int touchCount => touches.Length;
        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(string name) => keys.Contains(name) && !lastKeys.Contains(name);
        public static bool GetKeyUp(string name) => !keys.Contains(name) && lastKeys.Contains(name);

        /// <summary>The arrow keys: -1, 0 or 1.</summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0)
            : (GetKey("up") ? 1 : 0) - (GetKey("down") ? 1 : 0);

        internal static void EndFrame() => lastKeys = new HashSet<string>(keys);
    }

    public static class Screen
    {
        /// <summary>
        /// This stub always reports 800 by 480, whatever the display. Unity reports the actual
        /// screen or window size.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        /// <summary>Stands in for the browser.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
    }
}
