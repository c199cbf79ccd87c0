// Stand-in for the game engine's 2D physics (UnityEngine): BoxCollider2D boxes, Physics2D rays and the
// trigger pass, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Contains(Vector2 p) => false;
        internal virtual Rect Box => new Rect(transform.position.x, transform.position.y, 0, 0);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box ignores rotation and stays axis-aligned, unlike Unity, which turns the collider
        /// with its transform.
        /// </summary>
        internal override Rect Box
        {
            get
            {
                Vector3 s = transform.lossyScale, c = transform.TransformPoint(offset);
                float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
                return new Rect(c.x - w / 2, c.y - h / 2, w, h);
            }
        }
        internal override bool Contains(Vector2 p) { Rect r = Box; return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static Dictionary<string, int> added = new Dictionary<string, int>();
        /// <summary>
        /// A name that is neither built in nor seen before is given the next free layer from 8 up,
        /// unlike Unity, which returns -1 for an undefined layer name.
        /// </summary>
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(builtIn, name);
            if (i >= 0 && name != "") return i;
            if (!added.TryGetValue(name, out int n)) added[name] = n = 8 + added.Count;
            return n;
        }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        internal static void Reset() => added.Clear();
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        static IEnumerable<Collider2D> Colliders(int mask) => Engine.AllLive().Where(g => g.activeInHierarchy && (mask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>Hits nearest first; with a zero direction every collider holding the point, nearest the camera first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                foreach (var c in Colliders(layerMask).OrderBy(c => c.transform.position.z))
                    if (c.Contains(origin)) hits.Add(new RaycastHit2D { collider = c, point = origin });
                return hits.ToArray();
            }
            Vector2 d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                Rect r = c.Box;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, d.x, r.xMin, r.xMax, ref tMin, ref tMax) || !Slab(origin.y, d.y, r.yMin, r.yMax, ref tMin, ref tMax)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * tMin, distance = tMin });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reset() => touching.Clear();

        /// <summary>Sends OnTriggerEnter2D / Stay2D / Exit2D to both objects of each overlapping pair in which one collider is a trigger.</summary>
        internal static void TriggerPass()
        {
            var all = Colliders(~0).OfType<BoxCollider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    // Any overlapping pair with at least one trigger counts here, and only box
                    // colliders are checked, whereas Unity also needs a Rigidbody2D on one of the
                    // two objects before it sends trigger messages.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    Rect ra = a.Box, rb = b.Box;
                    if (ra.xMin > rb.xMax || rb.xMin > ra.xMax || ra.yMin > rb.yMax || rb.yMin > ra.yMax) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in touching.ToArray()) if (!now.Contains(p)) Both(p, "OnTriggerExit2D");
            foreach (var p in now) Both(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching = now;
        }
        static void Both((Collider2D a, Collider2D b) p, string message)
        {
            if (p.a.destroyed || p.b.destroyed) return;
            foreach (var c in p.a.gameObject.components.ToArray()) Engine.Send(c, message, p.b);
            foreach (var c in p.b.gameObject.components.ToArray()) Engine.Send(c, message, p.a);
        }
    }
}
