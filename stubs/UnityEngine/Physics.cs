// Stand-in for the Unity 4 engine (not Unity's code): plain physics. Colliders are world-space
// axis-aligned boxes or spheres, rigidbodies fly and rest on what they fall on, a character
// controller lands on what is below it and a nav mesh agent walks straight on the flat.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
                return null;
            }
        }
        internal virtual bool IsSphere { get { return false; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal Vector3 Center { get { return transform.TransformPoint(LocalCenter); } }
        internal Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), LocalSize) / 2;
            }
        }
        internal float Radius { get { return Math.Max(Extents.x, Math.Max(Extents.y, Extents.z)); } }
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Vector3 c = Center, e = Extents;
            return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
        }
        internal bool Contains(Vector3 p)
        {
            if (IsSphere) return (p - Center).sqrMagnitude < Radius * Radius;
            Vector3 d = p - Center, e = Extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }
        internal bool Ray(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            dist = 0; normal = Vector3.up;
            Vector3 c = Center;
            if (IsSphere)
            {
                float r = Radius;
                Vector3 oc = o - c;
                float b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r, disc = b * b - q;
                if (disc < 0) return false;
                dist = -b - (float)Math.Sqrt(disc);
                if (dist < 0) return false;
                normal = (o + d * dist - c).normalized;
                return true;
            }
            Vector3 e = Extents;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = c[i] - e[i], hi = c[i] + e[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            dist = tmin;
            normal = axis == 0 ? new Vector3(-Math.Sign(d.x), 0, 0) : axis == 1 ? new Vector3(0, -Math.Sign(d.y), 0) : new Vector3(0, 0, -Math.Sign(d.z));
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool IsSphere { get { return true; } }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// The capsule is handled as an axis-aligned box for rays, landing and Contains, unlike
        /// Unity's capsule, which has rounded ends.
        /// </summary>
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    public sealed class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point, normal, moveDirection;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        const float stepOffset = 0.3f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

        /// <summary>
        /// Only the ground below is checked: Move never sets Sides or Above and passes through
        /// walls and ceilings, unlike Unity, whose controller stops at them and reports those
        /// flags.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            float bottom = Center.y - Extents.y;
            Vector3 target = start + motion;
            CollisionFlags flags = CollisionFlags.None;
            Collider ground = null;
            if (motion.y <= 0)
            {
                ground = Physics.Ground(this, Center + new Vector3(motion.x, 0, motion.z), Extents, motion.y, stepOffset, out float best);
                if (ground != null)
                {
                    target.y = start.y + (best - bottom);
                    flags |= CollisionFlags.Below;
                }
            }
            transform.position = target;
            float dt = Time.deltaTime;
            velocity = dt > 0 ? (target - start) / dt : Vector3.zero;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            if (ground != null)
            {
                var hit = new ControllerColliderHit
                {
                    collider = ground, point = new Vector3(target.x, Center.y - Extents.y, target.z), normal = Vector3.up,
                    moveDirection = motion.normalized
                };
                gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
            }
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool freezeRotation;

        /// <summary>A force over one physics step, as ForceMode.Force.</summary>
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        /// <summary>
        /// The position is ignored in this stub, so no spin results, unlike Unity, which also adds
        /// torque about the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius) return;
            float k = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            Vector3 dir = (d.normalized + Vector3.up * upwardsModifier / Math.Max(explosionRadius, 1)).normalized;
            AddForce(dir * explosionForce * k);
        }
        /// <summary>Flies; falling under gravity, it comes to rest on the top of the collider below.</summary>
        internal void Step(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 move = velocity * dt;
            Collider own = GetComponent<Collider>();
            if (useGravity && move.y < 0)
            {
                Vector3 c = own ? own.Center : transform.position, e = own ? own.Extents : Vector3.zero;
                if (Physics.Ground(own, c + new Vector3(move.x, 0, move.z), e, move.y, 0.01f, out float top) != null)
                {
                    move.y = top - (c.y - e.y);
                    velocity = Vector3.zero;
                }
            }
            transform.position += move;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> All() { return Host.Live<Collider>().Where(c => c.enabled); }
        internal static bool Ignores(int a, int b) { return ignored.Contains((Math.Min(a, b), Math.Max(a, b))); }
        /// <summary>The collider with the highest top that a box (centre c, extents e) lands on when
        /// its bottom moves down by fall: a top from just under the new bottom up to stepUp above
        /// the old one, beside the box's own collider and layers set to ignore it.</summary>
        internal static Collider Ground(Collider self, Vector3 c, Vector3 e, float fall, float stepUp, out float top)
        {
            Collider ground = null;
            float bottom = c.y - e.y;
            top = float.NegativeInfinity;
            foreach (Collider col in All())
            {
                if (col == self || (self && Ignores(self.gameObject.layer, col.gameObject.layer))) continue;
                Vector3 cc = col.Center, ce = col.Extents;
                float t = cc.y + ce.y;
                if (Math.Abs(c.x - cc.x) > e.x + ce.x || Math.Abs(c.z - cc.z) > e.z + ce.z) continue;
                if (t <= bottom + stepUp && t >= bottom + fall - 0.01f && t > top) { top = t; ground = col; }
            }
            return ground;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            // The pairs stored here are read nowhere in this stub, so the two colliders still land
            // on each other through Ground, unlike Unity, where they stop colliding.
            if (ignore) ignoredPairs.Add((a, b)); else ignoredPairs.Remove((a, b));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            bool found = false;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                if (c.Ray(origin, d, out float dist, out Vector3 normal) && dist <= distance && (!found || dist < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = dist, point = origin + d * dist, normal = normal };
                }
            }
            return found;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All().Where(c => (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        Vector3 target;
        bool hasPath, stopped;
        /// <summary>
        /// Always false: the path here is a straight line that is set at once, while Unity reports
        /// true as long as it is still computing a path.
        /// </summary>
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }
        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { target = value; hasPath = true; stopped = false; }
        }
        public void Stop() { stopped = true; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasPath || stopped || dt <= 0) return;
            Vector3 d = Flat(target - transform.position);
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float move = Math.Min(speed * dt, dist - stoppingDistance);
            Vector3 step = d / dist * move;
            transform.position += step;
            velocity = step / dt;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
