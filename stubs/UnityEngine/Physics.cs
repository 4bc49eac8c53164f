// Stand-in for the Unity engine's physics, kept plain: rigidbodies move by their velocity (with gravity),
// and after each fixed step every enabled collider of an object with a Rigidbody is swept as an axis-aligned
// box against the other enabled colliders. A new overlap sends OnTriggerEnter or OnCollisionEnter to both.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        [NonSerialized] internal Vector3 stepStart;
        [NonSerialized] internal bool hasStepStart;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box stays aligned with the world axes: rotation moves its centre through
        /// TransformPoint but never turns it, unlike Unity, where a BoxCollider turns with its
        /// transform.
        /// </summary>
        internal (Vector3 min, Vector3 max) Bounds(Vector3 shift)
        {
            Vector3 c = transform.TransformPoint(center) + shift;
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
            return (c - half, c + half);
        }
    }

    /// <summary>
    /// Only holds its values: Step gathers BoxCollider alone, so this circle never collides, unlike
    /// Unity's 2D physics.
    /// </summary>
    public class CircleCollider2D : Behaviour
    {
        public Vector2 offset;
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); gravity = new Vector3(0, -9.81f, 0); }

        static IEnumerable<Rigidbody> Bodies() => Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList();

        internal static void BeginStep()
        {
            foreach (Rigidbody rb in Bodies()) { rb.stepStart = rb.position; rb.hasStepStart = true; }
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Bodies())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.position += rb.velocity * dt;
            }

            var colliders = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>())
                .Where(c => c.enabled).Select(c => (box: c, body: c.attachedRigidbody)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var hits = new List<(float t, BoxCollider a, BoxCollider b, Vector3 pa, Vector3 pb)>();
            foreach (var (a, body) in colliders)
            {
                if (body == null) continue;
                var (aMin, aMax) = a.Bounds(Vector3.zero);
                foreach (var (b, other) in colliders)
                {
                    if (b == a || other == body) continue;
                    var key = Key(a, b);
                    if (now.Contains(key)) continue;
                    var (bMin, bMax) = b.Bounds(Vector3.zero);
                    Vector3 move = Moved(body) - (other != null ? Moved(other) : Vector3.zero);
                    float? t = Sweep(aMin - move, aMax - move, move, bMin, bMax);
                    if (t == null) continue;
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    Vector3 back = move * (1f - t.Value);
                    hits.Add((t.Value, a, b, Closest((bMin + bMax) / 2f, aMin - back, aMax - back), Closest((aMin + aMax) / 2f - back, bMin, bMax)));
                }
            }
            touching = now;
            // Only Enter messages are sent, never Stay or Exit, and no body is stopped or pushed
            // apart, so solid colliders pass through each other, unlike Unity.
            foreach (var hit in hits.OrderBy(h => h.t))
            {
                if (!hit.a || !hit.b) continue;
                if (hit.a.isTrigger || hit.b.isTrigger)
                {
                    Notify(hit.a, "OnTriggerEnter", hit.b);
                    Notify(hit.b, "OnTriggerEnter", hit.a);
                }
                else
                {
                    Notify(hit.a, "OnCollisionEnter", new Collision { collider = hit.b, contacts = new[] { new ContactPoint { point = hit.pb } } });
                    Notify(hit.b, "OnCollisionEnter", new Collision { collider = hit.a, contacts = new[] { new ContactPoint { point = hit.pa } } });
                }
            }
        }

        static Vector3 Moved(Rigidbody rb) => rb.hasStepStart ? rb.position - rb.stepStart : Vector3.zero;

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

        static void Notify(Collider c, string message, object arg)
        {
            Engine.SendToObject(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.SendToObject(rb.gameObject, message, arg);
        }

        /// <summary>The first time in [0, 1] at which box a, moving by move, overlaps box b; null if none.</summary>
        static float? Sweep(Vector3 aMin, Vector3 aMax, Vector3 move, Vector3 bMin, Vector3 bMax)
        {
            float enter = 0f, exit = 1f;
            float[] amin = { aMin.x, aMin.y, aMin.z }, amax = { aMax.x, aMax.y, aMax.z }, bmin = { bMin.x, bMin.y, bMin.z }, bmax = { bMax.x, bMax.y, bMax.z }, d = { move.x, move.y, move.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (amax[i] <= bmin[i] || amin[i] >= bmax[i]) return null;
                    continue;
                }
                float t0 = (bmin[i] - amax[i]) / d[i], t1 = (bmax[i] - amin[i]) / d[i];
                if (t0 > t1) (t0, t1) = (t1, t0);
                enter = Math.Max(enter, t0);
                exit = Math.Min(exit, t1);
                if (enter >= exit) return null;
            }
            return enter;
        }

        static Vector3 Closest(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
    }
}
