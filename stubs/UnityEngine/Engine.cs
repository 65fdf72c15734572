// Stand-in for the Unity engine (not Unity's code): the host's frame loop, time, input and log.
// The host builds a scene with `new GameObject(...)`, keeps prefabs out of it with Engine.Prefab,
// then advances frames of a fixed step with Engine.Step / Engine.Run, clicking and holding keys between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each Step moves time on by one fixed frame and then runs, in order: Awake and Start for
    /// behaviours that have just become live, any pending click, Update, frame listeners, trigger
    /// checks, due Invoke calls, due coroutines, and finally queued destroys.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static event Action FrameUpdated;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
        static GameObject clicked;
        static bool running;
        static int frame;

        // where Debug.Log lines and the sounds that start playing go
        public static Action<string> Log = Console.WriteLine;
        public static Action<AudioSource> SoundPlayed;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
        }

        // a new, empty scene at time 0
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            touching.Clear();
            Input.keys.Clear();
            clicked = null;
            running = false;
            frame = 0;
            Time.time = 0;
        }

        // keeps an object tree out of the scene, as an asset that Instantiate copies into it
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static IEnumerable<GameObject> ActiveObjects
        {
            get { return objects.Where(o => o.inScene && o.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return ActiveObjects.FirstOrDefault(o => o.name == name);
        }

        // the mouse goes down and up on the object in the next frame
        public static void Click(GameObject go)
        {
            clicked = go;
            Camera cam = Camera.main;
            Input.mousePosition = cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
        }

        public static void Hold(KeyCode key, bool down)
        {
            if (down) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--) Step();
        }

        public static void Step()
        {
            running = true;
            frame++;
            Time.time = frame * FrameTime;
            AwakePending();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && b.awoken && !b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Input.mouseDown = clicked != null;
            // The object needs only an enabled collider and an on-screen mouse position, and all
            // three messages arrive in one frame; Unity raycasts and sends down and up in the
            // frames where they happen.
            if (clicked != null && clicked.inScene && clicked.activeInHierarchy && clicked.components.OfType<Collider2D>().Any(c => c.enabled) && OnScreen(Input.mousePosition))
                foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                    SendToObject(clicked, message);
            clicked = null;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && b.started && b.enabled) Send(b, "Update");
            Input.mouseDown = false;
            if (FrameUpdated != null) FrameUpdated();
            // Triggers here run after Update, while Unity's physics sends them before Update.
            Triggers();
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
                if (invokes.Remove(i) && !i.owner.destroyed)
                    Call(i.owner, FindMethod(i.owner.GetType(), i.method), null);
            foreach (Coroutine c in coroutines.ToList())
                if (c.resumeAt <= Time.time) Resume(c);
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        // Awake, once, for each behaviour that has come into the active scene
        internal static void AwakePending()
        {
            // Awake waits until frames are running; Unity calls it as soon as the object is
            // created or activated.
            if (!running) return;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.awoken && Live(b))
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        // a click reaches only what the camera shows
        static bool OnScreen(Vector3 mouse)
        {
            Camera cam = Camera.main;
            return cam == null || mouse.x >= 0 && mouse.x <= cam.pixelWidth && mouse.y >= 0 && mouse.y <= cam.pixelHeight;
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        internal static void Resume(Coroutine c)
        {
            if (c.stopped || c.owner.destroyed)
            {
                coroutines.Remove(c);
                return;
            }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = Time.time + (wait != null ? wait.seconds : FrameTime / 2);
        }

        internal static void StopCoroutinesUnder(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                for (Transform t = c.owner.transform; t != null; t = t.parent)
                    if (t.gameObject == go) c.stopped = true;
        }

        // OnTriggerEnter2D to the scripts of both colliders when their bounds start to overlap
        static void Triggers()
        {
            var colliders = ActiveObjects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            // Only bounds overlap counts: no Rigidbody2D or isTrigger is needed, circles are
            // treated as their boxes, and Stay and Exit messages are never sent, unlike Unity.
            foreach (Collider2D a in colliders.Where(c => c.gameObject.components.Any(m => m is MonoBehaviour && FindMethod(m.GetType(), "OnTriggerEnter2D") != null)))
                foreach (Collider2D b in colliders)
                    if (a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        var pair = Tuple.Create(a, b);
                        now.Add(pair);
                        if (!touching.Contains(pair) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                            SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    }
            touching = now;
        }

        static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (Live(b)) Send(b, message, args);
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m != null) Call(b, m, m.GetParameters().Length == 0 ? null : args);
        }

        static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // script methods are found by name, private ones of base classes too
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[key] = m;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var c = o as Component;
            if (c != null)
            {
                c.owner.components.Remove(c);
                Kill(c);
                return;
            }
            var go = (GameObject)o;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
        }

        /// <summary>
        /// Destroyed scripts get no OnDisable or OnDestroy, unlike Unity.
        /// </summary>
        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform) Kill(child.gameObject);
            foreach (Component c in go.components) Kill(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            var b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Remove(b);
            invokes.RemoveAll(i => i.owner == (object)b);
            foreach (Coroutine r in coroutines.Where(r => r.owner == (object)b)) r.stopped = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed at one sixtieth of a second; Unity measures each frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { D, S, W, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            // Every axis except Vertical gives 0, where Unity reads Horizontal from its key
            // bindings.
            if (axisName != "Vertical") return 0;
            return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
    }
}
