// Stand-in for the engine's physics: box colliders, raycasts, trigger events and falling bodies; not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic,
        ContinuousSpeculative
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal bool Live
        {
            get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// A collider that is not a BoxCollider has no shape in this stub, so raycasts, falling
        /// bodies and trigger checks all skip it; in Unity every collider type has its own shape.
        /// </summary>
        internal virtual bool GetBox(out Vector3 center, out Vector3[] axes, out Vector3 half)
        {
            center = Vector3.zero;
            axes = null;
            half = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        // The box in world space: its centre, its three unit axes and its half extents.
        internal override bool GetBox(out Vector3 worldCenter, out Vector3[] axes, out Vector3 half)
        {
            Quaternion r = transform.rotation;
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            worldCenter = transform.TransformPoint(center);
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return true;
        }
    }

    /// <summary>
    /// Bodies in this stub only fall under gravity, drift by their velocity and land on solid boxes
    /// below; there are no forces, drag, rotation or pushing apart as in Unity's physics.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

        public Vector3 velocity { get; set; }

        public CollisionDetectionMode collisionDetectionMode { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.attachedRigidbody; }
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static string[] s_Names;

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // The built-in layers, then the project's own from ProjectSettings/TagManager.asset beside the program.
        static string[] Names
        {
            get
            {
                if (s_Names == null)
                {
                    string[] names = new string[32];
                    Array.Copy(s_Builtin, names, s_Builtin.Length);
                    string path = System.IO.Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                    if (System.IO.File.Exists(path))
                    {
                        bool inLayers = false;
                        int index = 0;
                        foreach (string line in System.IO.File.ReadAllLines(path))
                        {
                            string t = line.Trim();
                            if (t.StartsWith("layers:"))
                            {
                                inLayers = true;
                                continue;
                            }
                            if (inLayers && t.StartsWith("-"))
                            {
                                string n = t.Substring(1).Trim();
                                if (index < 32 && n.Length > 0)
                                {
                                    names[index] = n;
                                }
                                index++;
                            }
                            else if (inLayers)
                            {
                                inLayers = false;
                            }
                        }
                    }
                    s_Names = names;
                }
                return s_Names;
            }
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? Names[layer] ?? string.Empty : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 1 << 2;

        const float Gravity = 9.81f;
        // How far a box may reach into the one it rests on.
        const float Contact = 1e-4f;

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            Engine.ResetHooks += () => s_Touching = new HashSet<(Collider, Collider)>();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
        }

        // The nearest box hit within the distance and the layer mask; a box the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Engine.FindObjects(typeof(Collider)).Cast<Collider>())
            {
                Vector3 center, half;
                Vector3[] axes;
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.GetBox(out center, out axes, out half))
                {
                    continue;
                }
                float enter;
                Vector3 normal;
                if (RayBox(ray, center, axes, half, out enter, out normal) && enter <= best)
                {
                    best = enter;
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(enter), normal = normal, distance = enter, collider = c };
                }
            }
            return found;
        }

        static bool RayBox(Ray ray, Vector3 center, Vector3[] axes, Vector3 half, out float enter, out Vector3 normal)
        {
            enter = 0f;
            normal = Vector3.zero;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 d = ray.origin - center;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, axes[i]);
                float dir = Vector3.Dot(ray.direction, axes[i]);
                float h = half[i];
                if (Mathf.Abs(dir) < 1e-8f)
                {
                    if (o < -h || o > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o) / dir, t2 = (h - o) / dir;
                Vector3 n = dir > 0 ? -axes[i] : axes[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = n;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMin <= 0f)
            {
                return false;
            }
            enter = tMin;
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca, cb, ha, hb;
            Vector3[] A, B;
            return a.GetBox(out ca, out A, out ha) && b.GetBox(out cb, out B, out hb) && Overlap(ca, A, ha, cb, B, hb);
        }

        // Separating axis test of two oriented boxes.
        static bool Overlap(Vector3 ca, Vector3[] A, Vector3 ha, Vector3 cb, Vector3[] B, Vector3 hb)
        {
            Vector3 t = cb - ca;
            List<Vector3> axes = new List<Vector3>(A.Concat(B));
            foreach (Vector3 u in A)
            {
                foreach (Vector3 v in B)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-10f)
                    {
                        axes.Add(cross.normalized);
                    }
                }
            }
            foreach (Vector3 axis in axes)
            {
                float ra = ha.x * Mathf.Abs(Vector3.Dot(A[0], axis)) + ha.y * Mathf.Abs(Vector3.Dot(A[1], axis)) + ha.z * Mathf.Abs(Vector3.Dot(A[2], axis));
                float rb = hb.x * Mathf.Abs(Vector3.Dot(B[0], axis)) + hb.y * Mathf.Abs(Vector3.Dot(B[1], axis)) + hb.z * Mathf.Abs(Vector3.Dot(B[2], axis));
                if (Mathf.Abs(Vector3.Dot(t, axis)) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }

        // How far a box reaches up and down from its centre.
        static float HalfHeight(Vector3[] axes, Vector3 half)
        {
            return Mathf.Abs(axes[0].y) * half.x + Mathf.Abs(axes[1].y) * half.y + Mathf.Abs(axes[2].y) * half.z;
        }

        // A body that is not kinematic and uses gravity gains downward speed and moves by it; it stops,
        // resting on top, on the highest collider (not a trigger, not its own) that its boxes meet on the
        // way or overlap now with a top below the body's position. One whose top is above that position
        // does not hold it.
        static void Fall(float deltaTime, List<Collider> live)
        {
            List<Rigidbody> bodies = Engine.FindObjects(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => !b.isKinematic && b.useGravity).ToList();
            List<Collider> solid = bodies.Count == 0 ? null : live.Where(c => !c.isTrigger).ToList();
            foreach (Rigidbody body in bodies)
            {
                body.velocity += Vector3.down * (Gravity * deltaTime);
                Vector3 move = body.velocity * deltaTime;
                List<(Vector3 center, Vector3[] axes, Vector3 half)> boxes = new List<(Vector3, Vector3[], Vector3)>();
                foreach (Collider c in solid.Where(c => c.attachedRigidbody == body))
                {
                    Vector3 center, half;
                    Vector3[] axes;
                    if (c.GetBox(out center, out axes, out half))
                    {
                        boxes.Add((center, axes, half));
                    }
                }
                float bottom = boxes.Count == 0 ? 0f : boxes.Min(b => b.center.y - HalfHeight(b.axes, b.half));
                float? rest = null;
                foreach (Collider other in solid)
                {
                    Vector3 center, half;
                    Vector3[] axes;
                    if (boxes.Count == 0 || other.attachedRigidbody == body || !other.GetBox(out center, out axes, out half))
                    {
                        continue;
                    }
                    float top = center.y + HalfHeight(axes, half);
                    if (top <= rest)
                    {
                        continue;
                    }
                    if (top > bottom + Contact)
                    {
                        if (top <= body.transform.position.y && boxes.Any(b => Overlap(b.center, b.axes, b.half, center, axes, half)))
                        {
                            rest = top;
                        }
                        continue;
                    }
                    if (top < bottom + move.y - Contact)
                    {
                        continue;
                    }
                    Vector3 landed = new Vector3(move.x, top - bottom - Contact, move.z);
                    if (boxes.Any(b => Overlap(b.center + landed, b.axes, b.half, center, axes, half)))
                    {
                        rest = top;
                    }
                }
                if (rest.HasValue)
                {
                    move.y = rest.Value - bottom;
                    body.velocity = Vector3.zero;
                }
                body.transform.position += move;
            }
        }

        // Each fixed step: the bodies fall, then enter, stay and exit for pairs of overlapping boxes where
        // one is a trigger.
        internal static void Step()
        {
            // No OnCollisionEnter, OnCollisionStay or OnCollisionExit is ever sent here; Unity
            // sends them for contacts between solid colliders when a body is involved.
            List<Collider> live = Engine.FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.Live).ToList();
            Fall(Time.fixedDeltaTime, live);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Any live pair with a trigger gets messages here; Unity sends trigger
                    // messages only when at least one of the two colliders has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                    }
                }
            }
            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, message);
            }
            foreach ((Collider a, Collider b) in before)
            {
                if (!now.Contains((a, b)) && a.Live && b.Live)
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
        }

        static void Send(Collider a, Collider b, string message)
        {
            if (a.Live && b.Live)
            {
                Engine.Message(a.gameObject, message, b);
            }
            if (a.Live && b.Live)
            {
                Engine.Message(b.gameObject, message, a);
            }
        }
    }
}
