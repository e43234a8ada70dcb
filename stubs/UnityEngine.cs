// Stand-in for the Unity 4 engine (UnityEngine): objects, components, the frame loop, time,
// scenes and input. It draws nothing and simulates no physics; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.pendingDestroys.Add((obj, Engine.time + t)); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeField = true;
        internal bool asset;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.makingAssets;
            if (!asset) Engine.objects.Add(this);
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy { get { return activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool live { get { return !destroyed && !asset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (value == activeField) return;
            bool was = activeInHierarchy;
            activeField = value;
            if (asset || Engine.building) return;
            if (!was && activeInHierarchy) Engine.Wake(Engine.Subtree(this));
            if (was && !activeInHierarchy)
                foreach (var g in Engine.Subtree(this))
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                        if (b.awoken && b.enabled) Engine.Call(b, "OnDisable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (!asset && !Engine.building && activeInHierarchy && c is MonoBehaviour) Engine.Wake(new[] { this });
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// A method that no behaviour has is passed over in silence, while Unity's SendMessage by
        /// default logs an error when nothing receives it. A null value here means the method is
        /// called with no argument.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (value == null) Engine.Call(b, methodName); else Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// A tag that was never defined just gives an empty array, while Unity throws for a tag
        /// missing from its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.live && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + Math.Max(time, 0f), repeat = repeatRate, frame = Engine.frame });
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Timer { owner = this, routine = routine });
            return new Coroutine();
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Vector3 local;
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // A child's position is its parent's position plus a fixed offset, so the parent's
            // rotation and scale never move it, unlike Unity's full transform hierarchy.
            get { return parentField != null ? parentField.position + local : local; }
            set { local = parentField != null ? value - parentField.position : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Transform parent
        {
            get { return parentField; }
            set
            {
                var world = position;
                if (parentField != null) parentField.children.Remove(this);
                parentField = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }
        public void Translate(Vector3 translation) { position += translation; }
        public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
        internal override void Cloned() { children = new List<Transform>(); parentField = null; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static float frameDelta;
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : frameDelta; } }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        public static void LoadLevel(string name) { Engine.pendingLevel = Engine.scenes.FindIndex(s => s.name == name); }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720, while Unity reports the real window or display
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();
        public static void Log(object message)
        {
            lines.Add("" + message);
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>The player loop that the host drives: scenes, frames, timers, contacts.</summary>
    public static class Engine
    {
        internal sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public float repeat;
            public int frame;
        }

        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Timer> routines = new List<Timer>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        public static bool building, makingAssets, quit;
        internal static bool inFixed;
        internal static int frame;
        internal static double time;
        static double fixedClock;
        internal static int? pendingLevel;
        internal static KeyCode keyDown;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Loads the scene at once, as at the player's start.</summary>
        public static void LoadScene(int index)
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            invokes.Clear(); routines.Clear(); pendingDestroys.Clear();
            Application.loadedLevel = index;
            building = true;
            try { scenes[index].build(); } finally { building = false; makingAssets = false; }
            Wake(objects.ToArray());
            StartAll();
        }

        /// <summary>Scene objects, as found by the host's commands.</summary>
        public static GameObject Find(string name) { return objects.FirstOrDefault(g => g.live && g.name == name); }
        public static IEnumerable<GameObject> Active { get { return objects.Where(g => g.live); } }

        public static void Press(KeyCode key) { keyDown = key; Frame(); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0 && !quit; n--) Frame();
        }

        /// <summary>The physics engine's contact between two objects' colliders.</summary>
        public static bool Contact(GameObject a, GameObject b)
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled) return false;
            if (ca.isTrigger || cb.isTrigger) { Send(ca, "OnTriggerEnter2D", cb); Send(cb, "OnTriggerEnter2D", ca); }
            else { Send(ca, "OnCollisionEnter2D", new Collision2D(b)); Send(cb, "OnCollisionEnter2D", new Collision2D(a)); }
            return true;
        }

        /// <summary>A contact's message goes to the collider's object and, where it is another, to its body's.</summary>
        static void Send(Collider2D collider, string message, object value)
        {
            collider.gameObject.SendMessage(message, value);
            var body = collider.GetComponentInParent<Rigidbody2D>();
            if (body != null && body.gameObject != collider.gameObject) body.gameObject.SendMessage(message, value);
        }

        public static void Frame()
        {
            frame++;
            // Every frame counts as one sixtieth of a second times timeScale, however long it
            // really took, while Unity measures real frame time. With timeScale 0.5, for example,
            // each frame is about 0.00833 s, so a 0.02 fixed step runs on two of every five
            // frames.
            Time.frameDelta = Time.timeScale / 60f;
            StartAll();
            fixedClock += Time.frameDelta;
            while (Time.timeScale > 0 && fixedClock >= Time.fixedDeltaTime - 1e-6)
            {
                fixedClock -= Time.fixedDeltaTime;
                inFixed = true;
                try { foreach (var b in Behaviours()) if (b.started && b.gameObject.live && b.enabled) Call(b, "FixedUpdate"); }
                finally { inFixed = false; }
            }
            time += Time.frameDelta;
            foreach (var b in Behaviours()) if (b.started && b.gameObject.live && b.enabled) Call(b, "Update");
            foreach (var t in invokes.ToArray())
            {
                if (!t.owner) { invokes.Remove(t); continue; }
                if (t.due > time + 1e-6 || t.frame >= frame) continue;
                if (t.repeat > 0) { t.due += t.repeat; t.frame = frame; } else invokes.Remove(t);
                Call(t.owner, t.method);
            }
            foreach (var t in routines.ToArray())
                if (routines.Contains(t) && t.due <= time + 1e-6 && t.frame < frame) { routines.Remove(t); Step(t); }
            foreach (var a in Components<Animation>()) a.Advance(Time.frameDelta);
            Renderer.CheckVisibility();
            // OnGUI runs once per frame, after the other callbacks, while Unity calls it at least
            // twice a frame, for layout and for repaint events.
            foreach (var b in Behaviours()) if (b.gameObject.live && b.enabled) Call(b, "OnGUI");
            EndOfFrame();
        }

        static void StartAll()
        {
            foreach (var b in Behaviours().Where(b => !b.started)) if (b.gameObject.live && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
        }

        static void EndOfFrame()
        {
            keyDown = KeyCode.None;
            foreach (var d in pendingDestroys.ToArray())
                if (d.due <= time + 1e-6) { pendingDestroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
            if (pendingLevel != null)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                if (level >= 0) LoadScene(level);
            }
        }

        internal static IEnumerable<T> Components<T>() where T : Component
        {
            return objects.ToArray().Where(g => g.live).SelectMany(g => g.components.OfType<T>().ToArray()).ToArray();
        }
        static IEnumerable<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>(); }

        internal static void Step(Timer t)
        {
            if (!t.owner || !t.owner.gameObject.activeInHierarchy) return;
            bool more;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { LogException(e); return; }
            if (!more) return;
            t.frame = frame;
            // Anything yielded other than WaitForSeconds, a nested Coroutine included, resumes on
            // the next frame. Unity holds the caller until the nested coroutine finishes.
            t.due = t.routine.Current is WaitForSeconds w ? time + w.seconds : time;
            routines.Add(t);
        }

        /// <summary>Calls a callback by name, private ones too; an exception is logged and play goes on.</summary>
        public static bool Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var type = target.GetType(); type != null && m == null; type = type.BaseType)
                    m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static void LogException(Exception e)
        {
            Debug.lines.Add(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }

        internal static void Wake(IEnumerable<GameObject> gos)
        {
            foreach (var g in gos.ToArray())
            {
                if (!g.live) continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (b.enabled) Call(b, "OnEnable");
                }
                foreach (var a in g.components.OfType<Animation>()) a.PlayDefault();
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var g in Subtree(go).Reverse())
                {
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (g.live && b.awoken && b.enabled) Call(b, "OnDisable");
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            }
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Instantiate: copies the object with its children and components, fields and all.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<GameObject>();
            foreach (var g in Subtree(root))
            {
                var copy = new GameObject(g == root ? g.name + "(Clone)" : g.name) { tag = g.tag, layer = g.layer, activeField = g.activeField };
                copies.Add(copy);
                map[g] = copy;
                map[g.transform] = copy.transform;
                copy.transform.localScale = g.transform.localScale;
                copy.transform.rotation = g.transform.rotation;
                if (g != root) copy.transform.parent = (Transform)map[g.transform.parent];
                copy.transform.position = g.transform.position;
                foreach (var c in g.components.Where(c => !(c is Transform)))
                {
                    // Every field is copied as it stands, private and unserialized ones too. Lists
                    // and other reference fields that are not engine Objects, or arrays of them,
                    // stay shared with the original. Unity's Instantiate copies only serialized
                    // fields, so the copy gets its own lists.
                    var cc = (Component)memberwise.Invoke(c, null);
                    if (cc is MonoBehaviour b) { b.awoken = false; b.started = false; }
                    cc.gameObject = copy;
                    cc.Cloned();
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (var cc in copies.SelectMany(g => g.components).Where(c => !(c is Transform)))
                for (var type = cc.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(cc);
                        if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(cc, m);
                        else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                        {
                            var na = (Array)arr.Clone();
                            for (int i = 0; i < na.Length; i++)
                                if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                            f.SetValue(cc, na);
                        }
                    }
            var top = copies[0];
            if (position != null) top.transform.position = position.Value;
            if (rotation != null) top.transform.rotation = rotation.Value;
            if (!building) Wake(copies);
            return map[original];
        }

        /// <summary>Clears every scene, timer and setting, as at a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g);
            invokes.Clear(); routines.Clear(); pendingDestroys.Clear(); scenes.Clear();
            Time.timeScale = 1f; time = 0; fixedClock = 0; frame = 0;
            pendingLevel = null; quit = false; building = makingAssets = false; keyDown = KeyCode.None;
            Debug.lines.Clear();
        }
    }
}
