// Stand-in for the Unity engine's physics and navigation, plain: box colliders, raycasts, trigger
// and collision messages, Rigidbody motion under gravity, CharacterController.Move, NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger;
        internal virtual Vector3 boxCenter => Vector3.zero;
        internal virtual Vector3 boxSize => Vector3.one;
        internal bool live => _enabled && !destroyed && !gameObject.isAsset && gameObject.activeInHierarchy;

        internal Bounds WorldBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = boxCenter + Vector3.Scale(boxSize / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) / 2, max - min);
        }

        // Slab test in the box's own space; a ray that starts inside the box or on it does not hit it.
        internal bool Hit(Ray ray, float maxDistance, out float distance)
        {
            distance = 0;
            var inv = Quaternion.Inverse(transform.rotation);
            var s = transform.lossyScale;
            var o = inv * (ray.origin - transform.position);
            var d = inv * ray.direction;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z);
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = boxCenter[i] - boxSize[i] / 2, hi = boxCenter[i] + boxSize[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(a, b));
                tmax = Math.Min(tmax, Math.Max(a, b));
            }
            if (tmin > tmax || tmin < 1e-4f || tmin > maxDistance) return false;
            distance = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 boxCenter => center;
        internal override Vector3 boxSize => size;
    }

    /// <summary>
    /// Move returns nothing in this stub, unlike Unity, where it returns CollisionFlags. isGrounded
    /// is a writable field here, while Unity makes it a read-only property.
    /// </summary>
    public class CharacterController : Collider
    {
        // Set by the last Move that was stopped by a box below it.
        public bool isGrounded;

        // Stops at the first solid box in the way, however long the move, and slides along it.
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            isGrounded = false;
            for (int i = 0; i < 3; i++)
            {
                var (t, axis) = Physics.Sweep(this, motion);
                transform.position += motion * t;
                if (axis < 0) break;
                if (axis == 1 && motion.y < 0) isGrounded = true;
                motion *= 1 - t;
                motion[axis] = 0;
            }
            Physics.PushOut(this);
        }
    }

    /// <summary>
    /// Only two of Unity's four force modes exist here: Acceleration and VelocityChange are
    /// missing.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true, detectCollisions = true;

        /// <summary>
        /// This stub changes velocity at once. Unity instead adds the force during the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// Torque is divided by mass here and not by the inertia tensor, unlike Unity.
        /// </summary>
        public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        /// <summary>
        /// This is always the collider's transform in this stub. In Unity it is the attached
        /// Rigidbody's transform when the collider has one.
        /// </summary>
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly Dictionary<(GameObject, GameObject), (Collider a, Collider b, bool trigger)> pairs =
            new Dictionary<(GameObject, GameObject), (Collider a, Collider b, bool trigger)>();

        static IEnumerable<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.live);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) =>
            Raycast(new Ray(origin, direction), out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, maxDistance, out var d) && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            return hit.collider != null;
        }

        static bool Solid(Collider c, Collider mover) =>
            !c.isTrigger && c.transform.root != mover.transform.root && c.GetComponent<Rigidbody>() == null;

        // The share of motion the mover's box goes before it meets a solid box, and the axis it
        // meets it on (-1: none). Boxes it already sinks into are left to PushOut.
        internal static (float, int) Sweep(Collider mover, Vector3 motion)
        {
            var a = mover.WorldBounds();
            float best = 1;
            int axis = -1;
            foreach (var c in Live().Where(c => Solid(c, mover)))
            {
                var b = c.WorldBounds();
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int side = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float lo = b.min[i] - a.max[i], hi = b.max[i] - a.min[i];
                    if (motion[i] == 0) { if (lo >= 0 || hi <= 0) exit = float.NegativeInfinity; continue; }
                    float t0 = Math.Min(lo / motion[i], hi / motion[i]), t1 = Math.Max(lo / motion[i], hi / motion[i]);
                    if (t0 > enter) { enter = t0; side = i; }
                    exit = Math.Min(exit, t1);
                }
                if (side >= 0 && enter < exit && enter > -1e-3f && enter < best) { best = Math.Max(enter, 0); axis = side; }
            }
            return (best, axis);
        }

        // Moves a body out of the solid boxes it sinks into, along the shortest way out.
        internal static void PushOut(Collider mover, Rigidbody body = null)
        {
            foreach (var c in Live().Where(c => Solid(c, mover)).ToList())
            {
                Bounds a = mover.WorldBounds(), b = c.WorldBounds();
                if (!a.Touches(b, 0)) continue;
                int axis = 0;
                float push = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                    float p = up < down ? up : -down;
                    if (Math.Abs(p) < Math.Abs(push)) { push = p; axis = i; }
                }
                var move = Vector3.zero;
                move[axis] = push;
                mover.transform.position += move;
                if (body != null && body.velocity[axis] * push < 0)
                {
                    var v = body.velocity;
                    v[axis] = 0;
                    body.velocity = v;
                }
            }
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0)
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * dt * Mathf.Rad2Deg) * rb.transform.rotation;
                var own = rb.GetComponent<Collider>();
                if (own != null && own.live && !own.isTrigger) PushOut(own, rb);
            }

            // Overlapping objects where one side is a trigger get trigger messages; solid contact
            // with a Rigidbody gets OnCollisionEnter. One message per pair of objects.
            var live = Live().Select(c => (c, b: c.WorldBounds())).OrderBy(x => x.b.min.x).ToList();
            var now = new Dictionary<(GameObject, GameObject), (Collider a, Collider b, bool trigger)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count && live[j].b.min.x <= live[i].b.max.x + 0.01f; j++)
                {
                    var (a, b) = (live[i].c, live[j].c);
                    if (a.gameObject == b.gameObject || !live[i].b.Touches(live[j].b, 0.01f)) continue;
                    if (a.gameObject.id > b.gameObject.id) (a, b) = (b, a);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!(trigger ? live[i].b.Touches(live[j].b, 0) : a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)) continue;
                    var key = (a.gameObject, b.gameObject);
                    if (!now.TryGetValue(key, out var had) || (trigger && !had.trigger)) now[key] = (a, b, trigger);
                }
            // Only OnCollisionEnter is ever sent here; Unity also sends OnCollisionStay and
            // OnCollisionExit. Trigger messages fire on any overlap with a trigger, even with no
            // Rigidbody on either side, while Unity needs a Rigidbody on one of them.
            var events = new List<Action>();
            foreach (var p in now.Values)
            {
                var (a, b, trigger) = p;
                bool stay = pairs.TryGetValue((a.gameObject, b.gameObject), out var before) && before.trigger == trigger;
                if (trigger)
                    events.Add(() => { Tell(a, stay ? "OnTriggerStay" : "OnTriggerEnter", b); Tell(b, stay ? "OnTriggerStay" : "OnTriggerEnter", a); });
                else if (!stay)
                {
                    var va = a.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;
                    var vb = b.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;
                    events.Add(() =>
                    {
                        Tell(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
                        Tell(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
                    });
                }
            }
            foreach (var p in pairs.Where(p => p.Value.trigger && !(now.TryGetValue(p.Key, out var n) && n.trigger)).ToList())
            {
                var (a, b, _) = p.Value;
                if (a.live && b.live) events.Add(() => { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); });
            }
            pairs.Clear();
            foreach (var p in now) pairs[p.Key] = p.Value;
            foreach (var e in events) e();
        }

        // Trigger and collision messages reach disabled scripts too, as in Unity.
        static void Tell(Collider self, string message, object arg)
        {
            if (self.destroyed) return;
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Engine.Send(b, message, arg);
        }
    }

    /// <summary>
    /// This agent moves in a straight horizontal line toward its destination, with no path finding
    /// or acceleration. SetDestination always returns true, and isOnNavMesh is true whenever the
    /// agent is active. Unity instead follows a baked NavMesh and reports the path length as
    /// remainingDistance.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updateRotation = true, autoTraverseOffMeshLink = true;
        public int areaMask = -1;
        Vector3 destination;
        bool hasPath, stopped;
        public Vector3 velocity { get; set; }

        public bool isOnNavMesh => isActiveAndEnabled;
        public float remainingDistance => hasPath ? Flat(destination - transform.position).magnitude : 0;
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Resume() => stopped = false;

        // Moves straight toward the destination at speed, on the agent's own height.
        internal void Step(float dt)
        {
            if (!isActiveAndEnabled) return;
            var d = Flat(destination - transform.position);
            if (stopped || !hasPath || d.magnitude <= stoppingDistance || dt <= 0) { velocity = Vector3.zero; return; }
            float step = Math.Min(speed * dt, d.magnitude - stoppingDistance);
            transform.position += d.normalized * step;
            velocity = d.normalized * speed;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
