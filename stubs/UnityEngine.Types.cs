// Stand-in for the Unity 4 engine (UnityEngine), continued: maths, 2D physics queries without a
// simulation, rendering without drawing (only what the camera sees), animation clips and their
// events, sound as text, and UnityEngine.UI's Text and Image. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
        }
    }

    /// <summary>A rotation kept as its Euler angles: the game only sets and reads them.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        /// <summary>
        /// Colours equal to white, grey or yellow print as their names, while Unity prints every
        /// colour as RGBA with three decimals.
        /// </summary>
        public override string ToString() { return this == white ? "white" : this == grey ? "grey" : this == yellow ? "yellow" : $"RGBA({r}, {g}, {b}, {a})"; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int seed { set { rng = new System.Random(value); } }
        /// <summary>
        /// The result is min plus a fraction below 1 of the span, so max itself never comes out
        /// here; Unity's float Range and value can both return their upper end.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }
        internal bool Overlaps(Bounds o) { return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    // ---- Physics without simulation ----

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        /// <summary>
        /// The force becomes velocity directly, scaled by the fixed step and with no mass, while
        /// Unity divides by the body's mass; this stub's physics never applies velocity or
        /// gravityScale to the transform.
        /// </summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                var s = transform.localScale;
                // The box is centred on the transform and sized by its scale, but it ignores the
                // transform's rotation, while Unity turns the box with its object.
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.Components<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = direction.x / len, dy = direction.y / len;
            foreach (var c in Colliders(layerMask))
            {
                // Each collider counts as its axis-aligned bounds, so a plain Collider2D is a
                // single point here, whereas Unity tests the collider's real shape.
                var b = c.bounds;
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, dx, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, dy, b.min.y, b.max.y, ref t0, ref t1)) continue;
                if (t0 < bestT) { bestT = t0; best = new RaycastHit2D { collider = c, point = new Vector2(origin.x + dx * t0, origin.y + dy * t0) }; }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FirstOrDefault(c =>
            {
                var b = c.bounds;
                float nx = Mathf.Clamp(point.x, b.min.x, b.max.x) - point.x, ny = Mathf.Clamp(point.y, b.min.y, b.max.y) - point.y;
                return nx * nx + ny * ny <= radius * radius;
            });
        }
    }

    // ---- Rendering without drawing ----

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public int sortingOrder;
        internal bool visible;

        /// <summary>Sends OnBecameVisible / OnBecameInvisible as renderers come into or leave the camera's view.</summary>
        internal static void CheckVisibility()
        {
            var cam = Engine.Components<Camera>().FirstOrDefault();
            if (cam == null) return;
            var view = cam.view;
            foreach (var r in Engine.Components<Renderer>())
            {
                if (!r.gameObject.live) continue;
                var box = r.GetComponent<BoxCollider2D>();
                // Whether a renderer is seen depends on its object's BoxCollider2D bounds, or on
                // its position alone, tested against one camera. Unity uses the renderer's own
                // bounds and counts any camera, the editor's scene view included.
                bool seen = view.Overlaps(box != null ? box.bounds : new Bounds(r.transform.position, Vector3.zero));
                if (seen == r.visible) continue;
                r.visible = seen;
                r.gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
        internal override void Cloned() { visible = false; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        internal override void Cloned() { base.Cloned(); positions = new Vector3[2]; }
    }

    public class ParticleSystem : Component { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        internal Bounds view
        {
            // The view is always 16:9 and treated as orthographic, whatever the camera. In Unity
            // the width follows the camera's aspect, and a perspective camera sees a frustum.
            get { return new Bounds(transform.position, new Vector3(orthographicSize * 2 * 16 / 9f, orthographicSize * 2, 0)); }
        }
    }

    // ---- Animation ----

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool looping;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        Dictionary<AnimationClip, float> playing = new Dictionary<AnimationClip, float>();

        public bool Play(string name)
        {
            var c = clips.FirstOrDefault(x => x.name == name);
            if (c == null) return false;
            if (playing.ContainsKey(c)) return true;
            playing.Clear();
            playing[c] = -1e-4f;
            return true;
        }
        public void Stop(string name) { foreach (var c in playing.Keys.Where(c => c.name == name).ToArray()) playing.Remove(c); }
        public bool IsPlaying(string name) { return playing.Keys.Any(c => c.name == name); }

        internal void PlayDefault()
        {
            if (clip == null) return;
            playing.Clear();
            playing[clip] = -1e-4f;
        }

        /// <summary>Playing clips move on with scaled time, sending each event whose time passes.</summary>
        internal void Advance(float dt)
        {
            if (!enabled || dt <= 0) return;
            foreach (var c in playing.Keys.ToArray())
            {
                if (!playing.ContainsKey(c)) continue;
                float from = playing[c], to = from + dt;
                while (true)
                {
                    foreach (var e in c.events.Where(e => e.time > from && e.time <= to).ToArray())
                        if (gameObject.live) gameObject.SendMessage(e.functionName);
                    if (to < c.length) { if (playing.ContainsKey(c)) playing[c] = to; break; }
                    if (!c.looping) { playing.Remove(c); break; }
                    from = -1e-4f; to -= c.length;
                }
            }
        }
        internal override void Cloned() { playing = new Dictionary<AnimationClip, float>(); clips = new List<AnimationClip>(clips); }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Triggers are only recorded in the list, and no state machine reads or clears them;
        /// Unity's Animator uses a trigger for a transition and then resets it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    // ---- Sound ----

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>What the player hears, written as a line.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("♪ " + clip.name); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; public Color color = Color.white; }
}
