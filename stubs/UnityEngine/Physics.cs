// Stand-in for the Unity engine: box and sphere colliders, raycasts, trigger messages, the mouse
// messages, Rigidbody, Camera projection and the nav mesh agent (UnityEngine.AI).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's physics. Raycasts ask each live collider's own Cast for a distance. Each
    /// step moves rigidbodies and nav agents, then compares overlapping pairs with the previous
    /// step's list to send trigger enter and exit messages.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
        public Vector3 size => extents * 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual float? Cast(Ray ray) => null;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var e = Vector3.Scale(size, transform.lossyScale) / 2;
                var r = transform.rotation;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.TransformPoint(center), ext * 2);
            }
        }
        internal override float? Cast(Ray ray)
        {
            // slab test in the box's own space
            var o = transform.InverseTransformPoint(ray.origin) - center;
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h || o[i] > h) return null; continue; }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0)) return null;
            return Math.Max(tmin, 0);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2);
        internal override float? Cast(Ray ray)
        {
            var c = transform.TransformPoint(center);
            float r = WorldRadius;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            // A ray starting inside a sphere (or a box, through the clamp to 0) hits it at
            // distance 0, whereas Unity's raycasts miss colliders they start inside.
            if (q <= 0) return 0;
            float disc = b * b - q;
            if (disc < 0 || b > 0) return null;
            return -b - (float)Math.Sqrt(disc);
        }
    }


    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
            }
        }

        /// <summary>
        /// Moves by velocity only, so no collisions are resolved and angularVelocity never turns
        /// the body, unlike Unity's simulation.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic || dt <= 0) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Math.Max(0, 1 - drag * dt);
            var d = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) d.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) d.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) d.z = 0;
            transform.position += d;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        // Lists, not sets: messages go out in the scene's order, the same in every run.
        static readonly List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        static IEnumerable<Collider> Live() => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var t = c.Cast(ray);
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = ray.GetPoint(t.Value), normal = -ray.direction });
            }
            // Hits are sorted nearest first, while Unity's RaycastAll gives them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);


        // One physics step: rigidbodies and agents move, then trigger enter/exit messages.
        internal static void Step(float dt)
        {
            foreach (var rb in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) rb.Step(dt);
            foreach (var agent in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<AI.NavMeshAgent>()).ToList()) agent.Step(dt);
            var live = Live().ToList();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, b) = (live[i], live[j]);
                    // Any pair with a trigger counts, even without a Rigidbody, and overlap is
                    // tested on axis-aligned bounds. Unity needs a Rigidbody on one side, tests
                    // true shapes and also sends OnTriggerStay.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
            // As in Unity, a collider destroyed, deactivated or disabled while touching sends no exit.
            foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Send(p, "OnTriggerExit");
            touching.Clear();
            touching.AddRange(now);
        }

        static void Send((Collider a, Collider b) p, string msg)
        {
            if (p.a.gameObject != null && !p.a.gameObject.destroyed) foreach (var mb in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Call(mb, msg, p.b);
            if (p.b.gameObject != null && !p.b.gameObject.destroyed) foreach (var mb in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Call(mb, msg, p.a);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        public int cullingMask = -1;
        public float depth;
        public Color backgroundColor;
        public static Camera main => Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public float aspect => (float)Screen.width / Screen.height;
        float HalfH(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = transform.InverseTransformDirection(p - transform.position);
            float h = HalfH(l.z);
            return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfH(s.z);
            var l = new Vector3((s.x / Screen.width * 2 - 1) * h * aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
            return transform.position + transform.TransformDirection(l);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
        public bool isStopped, updateRotation = true, autoBraking = true;
        Vector3 dest;
        bool hasPath;
        public Vector3 destination { get => dest; set => SetDestination(value); }
        /// <summary>
        /// Always succeeds and plans no route, while Unity's agent paths over the baked nav mesh
        /// and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target) { dest = target; hasPath = true; return true; }
        public Vector3 velocity { get; set; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        // Walks straight to the destination at its speed, on the ground plane of its own height.
        internal void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !hasPath || dt <= 0) return;
            var to = Flat(dest) - Flat(transform.position);
            float d = to.magnitude;
            if (d <= Math.Max(stoppingDistance, 0.01f)) return;
            // acceleration and angularSpeed are unused, so the agent reaches full speed at once
            // and its rotation snaps, where Unity's agent speeds up and turns gradually.
            var step = to / d * Math.Min(speed * dt, d - Math.Min(stoppingDistance, d));
            transform.position += step;
            velocity = to / d * speed;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }

    /// <summary>
    /// Has no effect on agents here, whereas in Unity agents avoid obstacles and carving cuts the
    /// nav mesh.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
        public Vector3 size = Vector3.one, center;
        public float radius = 0.5f, height = 2;
    }
}
