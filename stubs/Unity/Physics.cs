// Stand-in for Unity's physics: axis-aligned box colliders, rigidbodies, contacts with their
// trigger and collision messages, and the queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// This simulation never rotates a body, so freezeRotation and interpolation change nothing
        /// in Physics.Step. In Unity they limit spin and smooth rendering.
        /// </summary>
        public bool freezeRotation;
        public RigidbodyInterpolation interpolation;
        internal Vector3 contactVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            velocity += force;
        }
    }

    public abstract class Collider : Component
    {
        bool on = true, trigger;
        internal int shapeVersion;
        public bool enabled { get => on; set { if (on != value) shapeVersion++; on = value; } }
        public bool isTrigger { get => trigger; set { if (trigger != value) shapeVersion++; trigger = value; } }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal abstract Vector3 Half { get; }
        internal abstract Vector3 Center { get; }
        internal Vector3 Min => Center - Half;
        internal Vector3 Max => Center + Half;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Boxes stay axis-aligned and ignore the transform's rotation and scale. Unity's box
        /// collider turns and scales with its transform.
        /// </summary>
        internal override Vector3 Half => size * 0.5f;
        internal override Vector3 Center => transform.position + center;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// The capsule becomes a box of its radius and half height, always upright along Y. Unity
        /// tests the rounded capsule shape and honours its direction setting.
        /// </summary>
        internal override Vector3 Half => new Vector3(radius, Math.Max(height / 2, radius), radius);
        internal override Vector3 Center => transform.position + center;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(Collider, Collider), (int, int)> contacts = new Dictionary<(Collider, Collider), (int, int)>();

        static Collider[] All() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;
        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Unit(int i, float length) => i == 0 ? new Vector3(length, 0, 0) : i == 1 ? new Vector3(0, length, 0) : new Vector3(0, 0, length);

        static bool Touch(Collider a, Collider b, float margin)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Axis(a.Min, i) > Axis(b.Max, i) + margin || Axis(b.Min, i) > Axis(a.Max, i) + margin) return false;
            }
            return true;
        }

        internal static void Step()
        {
            var colliders = All();
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                float dt = Time.fixedDeltaTime;
                var start = body.transform.position;
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
                body.contactVelocity = body.velocity;
                foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    // Bodies are pushed only out of static or kinematic colliders, so two moving
                    // bodies pass through each other. Unity also resolves collisions between
                    // moving bodies.
                    foreach (var other in colliders.Where(c => !c.isTrigger && c != own && (c.attachedRigidbody == null || c.attachedRigidbody.isKinematic)))
                    {
                        if (other.attachedRigidbody == body || !Touch(own, other, 0)) continue;
                        PushOut(body, own, other, start);
                    }
                }
            }

            var now = new Dictionary<(Collider, Collider), (int, int)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA != null && bodyA == bodyB) || !Touch(a, b, 0.01f)) continue;
                    var key = (a, b);
                    var versions = (a.shapeVersion, b.shapeVersion);
                    bool fresh = !contacts.TryGetValue(key, out var old) || old != versions;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (bodyA == null && bodyB == null) continue;
                        now[key] = versions;
                        Send(a, fresh ? "OnTriggerEnter" : "OnTriggerStay", b);
                        Send(b, fresh ? "OnTriggerEnter" : "OnTriggerStay", a);
                    }
                    else if ((bodyA != null && !bodyA.isKinematic) || (bodyB != null && !bodyB.isKinematic))
                    {
                        now[key] = versions;
                        // Solid contacts get only OnCollisionEnter. This step sends no
                        // OnCollisionStay, OnCollisionExit or OnTriggerExit, all of which Unity
                        // does send.
                        if (!fresh) continue;
                        Send(a, "OnCollisionEnter", Hit(bodyA, b, bodyB));
                        Send(b, "OnCollisionEnter", Hit(bodyB, a, bodyA));
                    }
                }
            }
            contacts = now;
        }

        // Out along the axis of least overlap, on the side the body came from.
        static void PushOut(Rigidbody body, Collider own, Collider other, Vector3 start)
        {
            int best = 0;
            float depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float d = Math.Min(Axis(own.Max, i) - Axis(other.Min, i), Axis(other.Max, i) - Axis(own.Min, i));
                if (d < depth) { depth = d; best = i; }
            }
            var from = own.Center - (body.transform.position - start);
            float sign = Axis(from, best) >= Axis(other.Center, best) ? 1 : -1;
            depth = sign > 0 ? Axis(other.Max, best) - Axis(own.Min, best) : Axis(own.Max, best) - Axis(other.Min, best);
            body.transform.position += Unit(best, sign * depth);
            if (Axis(body.velocity, best) * sign < 0) body.velocity -= Unit(best, Axis(body.velocity, best));
        }

        static Collision Hit(Rigidbody own, Collider other, Rigidbody otherBody) => new Collision
        {
            gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
            collider = other,
            relativeVelocity = (own != null ? own.contactVelocity : Vector3.zero) - (otherBody != null ? otherBody.contactVelocity : Vector3.zero)
        };

        static void Send(Collider target, string message, object argument)
        {
            foreach (var c in target.gameObject.components.ToArray()) Engine.Call(c, message, argument);
            var body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject)
            {
                foreach (var c in body.gameObject.components.ToArray()) Engine.Call(c, message, argument);
            }
        }

        static float DistanceToBox(Vector3 p, Collider c)
        {
            var q = new Vector3(Mathf.Clamp(p.x, c.Min.x, c.Max.x), Mathf.Clamp(p.y, c.Min.y, c.Max.y), Mathf.Clamp(p.z, c.Min.z, c.Max.z));
            return Vector3.Distance(p, q);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            All().Where(c => InMask(c, layerMask) && DistanceToBox(position, c) <= radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapSphere(position, radius, layerMask).Length > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float nearest = maxDistance;
            foreach (var c in All().Where(c => InMask(c, layerMask) && DistanceToBox(origin, c) > 0))
            {
                float enter = 0, exit = float.MaxValue;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = Axis(origin, i), d = Axis(dir, i), min = Axis(c.Min, i), max = Axis(c.Max, i);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < min || o > max) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + dir * enter, distance = enter, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);
    }
}
