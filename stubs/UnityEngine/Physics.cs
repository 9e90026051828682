// Stand-in for Unity (UnityEngine): 2D physics with axis-aligned boxes — bodies, colliders, rope joint, raycast and overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        public Vector2 position { get => transform.position; set => transform.position = value; }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
        internal abstract IEnumerable<Bounds> Boxes();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one, offset;
        public override Bounds bounds => new(transform.position + (Vector3)offset, size);
        internal override IEnumerable<Bounds> Boxes() => new[] { bounds };
    }

    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new() { value = v };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new(0, -9.81f);

        static IEnumerable<(Collider2D c, Bounds b)> Boxes(int mask) =>
            Host.Live<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0).SelectMany(c => c.Boxes().Select(b => (c, b)));

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x) > 1e-4f && Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y) > 1e-4f;

        /// <summary>
        /// The angle is ignored, unlike Unity, which rotates the box.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Boxes(layerMask).FirstOrDefault(x => Overlap(new Bounds(point, size), x.b)).c;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var hit = default(RaycastHit2D);
            foreach (var (c, b) in Boxes(layerMask))
            {
                Vector2 lo = b.min, hi = b.max, p = origin;
                float t0 = 0, t1 = float.PositiveInfinity;
                int axis = -1;
                if (!(p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y))
                    for (int i = 0; i < 2; i++)
                    {
                        if (d[i] == 0)
                        {
                            if (p[i] < lo[i] || p[i] > hi[i]) t1 = -1;
                            continue;
                        }
                        float a = (lo[i] - p[i]) / d[i], e = (hi[i] - p[i]) / d[i];
                        if (a > e) (a, e) = (e, a);
                        if (a > t0) (t0, axis) = (a, i);
                        t1 = Math.Min(t1, e);
                    }
                if (t0 > t1 || t0 > distance || hit && t0 >= hit.distance) continue;
                p += d * t0;
                if (axis >= 0) p[axis] = d[axis] > 0 ? lo[axis] : hi[axis];
                hit = new RaycastHit2D { collider = c, point = p, distance = t0 };
            }
            return hit;
        }

        internal static void Step(float dt)
        {
            // Only colliders without a Rigidbody2D block movement, so bodies pass through each
            // other. In Unity, dynamic bodies collide.
            var statics = Boxes(~0).Where(x => x.c.GetComponent<Rigidbody2D>() == null).Select(x => x.b).ToList();
            foreach (var rb in Host.Live<Rigidbody2D>())
            {
                Vector2 v = rb.velocity, g = gravity * rb.gravityScale * dt, p = rb.position;
                for (int i = 0; i < 2; i++) v[i] = ((int)rb.constraints & 1 << i) != 0 ? 0 : v[i] + g[i];
                var box = rb.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled) p += v * dt;
                else
                    for (int i = 0; i < 2; i++)
                    {
                        float m = v[i] * dt;
                        if (m == 0) continue;
                        p[i] += m;
                        foreach (var s in statics)
                        {
                            var b = new Bounds(p + box.offset, box.size);
                            if (!Overlap(b, s)) continue;
                            p[i] += m > 0 ? ((Vector2)s.min)[i] - ((Vector2)b.max)[i] : ((Vector2)s.max)[i] - ((Vector2)b.min)[i];
                            v[i] = 0;
                        }
                    }
                // A joint only pulls the body that holds it back to within the set distance. The
                // connected body is never moved, and a body that is closer is left alone. Unity by
                // default keeps the exact distance.
                foreach (var j in rb.gameObject.components.OfType<DistanceJoint2D>())
                {
                    if (!j.enabled || j.connectedBody == null) continue;
                    Vector2 a = j.connectedBody.position, n = (p - a).normalized;
                    if ((p - a).magnitude <= j.distance) continue;
                    p = a + n * j.distance;
                    float r = Vector2.Dot(v, n);
                    if (r > 0) v -= n * r;
                }
                rb.position = p;
                rb.velocity = v;
            }
        }
    }
}
