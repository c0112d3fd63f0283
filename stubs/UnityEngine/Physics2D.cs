// Stand-in for the Unity engine: 2D boxes, bodies, layers and queries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Box Box => default;
    }

    /// <summary>
    /// A box around the transformed offset, scaled by the lossy scale.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override Box Box
        {
            get
            {
                Vector2 center = transform.TransformPoint(offset);
                Vector2 half = Vector2.Scale(size, transform.lossyScale) * 0.5f;
                return new Box(center - half, center + half);
            }
        }
    }

    internal readonly struct Box
    {
        readonly Vector2 a;
        readonly Vector2 b;

        public Box(Vector2 a, Vector2 b)
        {
            this.a = a;
            this.b = b;
        }

        public float Min(int axis) => Math.Min(Get(a, axis), Get(b, axis));
        public float Max(int axis) => Math.Max(Get(a, axis), Get(b, axis));

        static float Get(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        // Overlapping across one axis by more than the margin.
        public bool Across(Box o, int axis, float margin) => Min(axis) < o.Max(axis) - margin && o.Min(axis) < Max(axis) - margin;

        public bool Overlaps(Box o) => Across(o, 0, 0) && Across(o, 1, 0);
    }

    public struct LayerMask
    {
        static string[] layers;

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>
        /// Reads the layer names from ProjectSettings/TagManager.asset beside the built game.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.Trim().StartsWith("-"))
                .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            return Array.IndexOf(layers, layerName);
        }

        /// <summary>
        /// Unity's GetMask skips a name with no layer and ORs the bits; here such a name gives 1
        /// &lt;&lt; -1, which C# shifts by 31, and a name given twice is added twice, carrying into
        /// the next bit.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Rigidbody2D rigidbody => collider?.attachedRigidbody;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Margin = 1e-3f;

        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.LiveObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => Cast(start, end - start, layerMask);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, direction / direction.magnitude * distance, layerMask);

        // The nearest box the segment meets; a box it starts in is met at once.
        static RaycastHit2D Cast(Vector2 from, Vector2 ray, int layerMask)
        {
            RaycastHit2D nearest = default;
            float best = float.MaxValue;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Box box = c.Box;
                float enter = 0;
                float exit = 1;
                if (Slab(from.x, ray.x, box.Min(0), box.Max(0), ref enter, ref exit) && Slab(from.y, ray.y, box.Min(1), box.Max(1), ref enter, ref exit) && enter < best)
                {
                    best = enter;
                    nearest.collider = c;
                }
            }
            return nearest;
        }

        static bool Slab(float from, float ray, float min, float max, ref float enter, ref float exit)
        {
            if (ray == 0) return from >= min && from <= max;
            float t1 = (min - from) / ray;
            float t2 = (max - from) / ray;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static int OverlapArea(Vector2 pointA, Vector2 pointB, ContactFilter2D contactFilter, Collider2D[] results)
        {
            var area = new Box(pointA, pointB);
            int count = 0;
            foreach (Collider2D c in Colliders())
            {
                if (count == results.Length) break;
                if (contactFilter.useLayerMask && (contactFilter.layerMask & 1 << c.gameObject.layer) == 0) continue;
                if (c.isTrigger && !contactFilter.useTriggers) continue;
                if (area.Overlaps(c.Box)) results[count++] = c;
            }
            return count;
        }

        /// <summary>
        /// Moves the bodies, stopping Dynamic ones at solid boxes outside their own hierarchy, then
        /// sends trigger enter and exit messages to both objects.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.LiveObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
                if (dynamic) body.velocity += gravity * (body.gravityScale * deltaTime);
                var own = body.gameObject.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && !c.isTrigger && c.gameObject.Live).ToList();
                var solids = dynamic ? Colliders().Where(c => !c.isTrigger && c.transform.GetComponentInParent<Rigidbody2D>() != body).ToList() : new List<Collider2D>();
                for (int axis = 0; axis < 2; axis++)
                {
                    float delta = (axis == 0 ? body.velocity.x : body.velocity.y) * deltaTime;
                    float moved = Clip(own, solids, axis, delta);
                    // A blocked axis only loses its velocity: there is no bounce or friction, and
                    // no OnCollisionEnter2D message, which Unity would send to the colliding
                    // objects.
                    if (moved != delta && axis == 0) body.velocity.x = 0;
                    if (moved != delta && axis == 1) body.velocity.y = 0;
                    body.transform.position += axis == 0 ? new Vector3(moved, 0, 0) : new Vector3(0, moved, 0);
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> all = Colliders();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Any pair of colliders on different objects where one is a trigger counts,
                    // with or without a Rigidbody2D, whereas Unity raises trigger messages only
                    // when one of the two has a body; OnTriggerStay2D is never sent here.
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Box.Overlaps(all[j].Box)) now.Add((all[i], all[j]));
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList()) Tell("OnTriggerEnter2D", a, b);
            foreach (var (a, b) in touching.Except(now).ToList()) Tell("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void Tell(string message, Collider2D a, Collider2D b)
        {
            if (a) a.gameObject.Send(message, new object[] { b }, false);
            if (b) b.gameObject.Send(message, new object[] { a }, false);
        }

        static float Clip(List<Collider2D> own, List<Collider2D> solids, int axis, float delta)
        {
            foreach (Collider2D mine in own)
            {
                Box a = mine.Box;
                foreach (Collider2D other in solids)
                {
                    Box b = other.Box;
                    if (!a.Across(b, 1 - axis, Margin)) continue;
                    if (delta > 0 && b.Min(axis) >= a.Max(axis) - Margin) delta = Math.Min(delta, Math.Max(0, b.Min(axis) - a.Max(axis)));
                    if (delta < 0 && b.Max(axis) <= a.Min(axis) + Margin) delta = Math.Max(delta, Math.Min(0, b.Max(axis) - a.Min(axis)));
                }
            }
            return delta;
        }
    }
}
