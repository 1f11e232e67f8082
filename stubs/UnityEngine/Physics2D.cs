// Stand-in for Unity's Physics2D and RaycastHit2D (UnityEngine): box-only ray casts, body motion and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> pairs = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Enabled boxes on active objects, with their world bounds.
        static List<(BoxCollider2D c, Bounds b)> Boxes() =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<BoxCollider2D>()
                .Where(c => c.enabled).Select(c => (c, c.bounds)).ToList();

        // Nearest hit first; a ray starting inside a box hits it at distance 0; triggers are hit too.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var d = direction.normalized;
            float best = float.MaxValue;
            foreach (var (c, b) in Boxes())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float lo = 0, hi = distance;
                var n = -d;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref lo, ref hi, ref n, Vector2.right)
                    && Slab(origin.y, d.y, b.min.y, b.max.y, ref lo, ref hi, ref n, Vector2.up) && lo < best)
                {
                    best = lo;
                    hit = new RaycastHit2D { collider = c, point = origin + d * lo, normal = n, distance = lo };
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float lo, ref float hi, ref Vector2 n, Vector2 axis)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > lo)
            {
                lo = t1;
                n = axis * -Math.Sign(d);
            }
            hi = Math.Min(hi, t2);
            return lo <= hi;
        }

        static bool Overlap(float aMin, float aMax, float bMin, float bMax) => aMin < bMax - 1e-4f && bMin < aMax - 1e-4f;

        // Move along one axis, stopping at the first solid box in the way (a small overlap counts as touching).
        static float Clip(float d, float min, float max, float sMin, float sMax)
        {
            if (d > 0 && max <= sMin + 1e-3f) return Math.Min(d, sMin - max);
            if (d < 0 && min >= sMax - 1e-3f) return Math.Max(d, sMax - min);
            return d;
        }

        // Bodies move by their velocity (dynamic ones fall and stop on boxes without a body), then triggers are told.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            // Only solid boxes without a body stop a moving body here, so dynamic bodies pass
            // through one another and through kinematic ones, and no OnCollisionEnter2D or other
            // collision message is sent; Unity resolves those contacts and sends those messages.
            var solids = Boxes().Where(s => !s.c.isTrigger && s.c.attachedRigidbody == null).Select(s => s.b).ToList();
            foreach (var g in Host.objects.ToArray())
            {
                var rb = g.GetComponent<Rigidbody2D>();
                if (rb == null || rb.asleep || !g.activeInHierarchy) continue;
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector2 v = rb.velocity, d = v * dt;
                var box = g.GetComponent<BoxCollider2D>();
                if (!rb.isKinematic && box != null && box.enabled && !box.isTrigger)
                {
                    var b = box.bounds;
                    foreach (var s in solids)
                        if (Overlap(b.min.y, b.max.y, s.min.y, s.max.y)) d.x = Clip(d.x, b.min.x, b.max.x, s.min.x, s.max.x);
                    b.center += new Vector3(d.x, 0);
                    foreach (var s in solids)
                        if (Overlap(b.min.x, b.max.x, s.min.x, s.max.x)) d.y = Clip(d.y, b.min.y, b.max.y, s.min.y, s.max.y);
                    if (d.x != v.x * dt) v.x = 0;
                    if (d.y != v.y * dt) v.y = 0;
                    rb.velocity = v;
                }
                if (d.x != 0 || d.y != 0) g.transform.position += (Vector3)d;
            }
            Triggers();
        }

        // Enter, Stay and Exit for trigger boxes overlapping another box when either side has a body.
        static void Triggers()
        {
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, ab) = boxes[i];
                    var (b, bb) = boxes[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // The layer collision matrix is not consulted here or in the motion step,
                    // where Unity leaves out pairs of layers that the matrix turns off.
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb
                        && Overlap(ab.min.x, ab.max.x, bb.min.x, bb.max.x) && Overlap(ab.min.y, ab.max.y, bb.min.y, bb.max.y))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var p in now) Tell(p, pairs.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in pairs.Where(p => !now.Contains(p)).ToList()) Tell(p, "OnTriggerExit2D");
            pairs.Clear();
            pairs.UnionWith(now);
        }

        static void Tell((BoxCollider2D a, BoxCollider2D b) p, string message)
        {
            if (p.a != null) Host.Send(p.a.gameObject, message, p.b);
            if (p.b != null) Host.Send(p.b.gameObject, message, p.a);
        }
    }
}
