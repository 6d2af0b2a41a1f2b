// Stands in for the Unity engine: plain rigid-body physics. Bodies integrate velocity, gravity and
// drag; a body's solid spheres are pushed out of solid colliders (no bounce, friction or spin);
// collision and trigger messages go to both sides, as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange, which ignore mass. Only Force
    /// and Impulse exist here.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Unity's CollisionDetectionMode also has Continuous (1) and ContinuousSpeculative (3). This
    /// stub defines only these two.
    /// </summary>
    public enum CollisionDetectionMode
    {
        Discrete = 0,
        ContinuousDynamic = 2
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_PendingVelocity;
        internal Vector3 m_PendingAcceleration;

        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Stored only: nothing in this stub ever rotates a body. Unity turns the body by this
        /// value on each physics step.
        /// </summary>
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// Stored but never read. Step substeps each body by its smallest sphere radius whatever
        /// the mode, whereas Unity chooses discrete or swept detection from this setting.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// This stub sets the transform at once. In Unity the move is applied during the next
        /// physics step instead.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        /// <summary>Adds force / mass to the velocity at the next physics step: Force over the step, Impulse at once. Kinematic bodies ignore forces.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
                return;
            if (mode == ForceMode.Force)
                m_PendingAcceleration += force / mass;
            else
                m_PendingVelocity += force / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody body = t.m_GameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal bool Live => !m_Destroyed && m_GameObject.activeInHierarchy;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point, m_Normal;

        public Vector3 point => m_Point;
        public Vector3 normal => m_Normal;
    }

    /// <summary>What OnCollisionEnter receives: the other side (its body's object when it has a body) and the contact.</summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;

        public Collider collider => m_Collider;
        public Rigidbody rigidbody => m_Collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : m_Collider.gameObject;
        public ContactPoint[] contacts => m_Contacts;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;

        public Collider collider => m_Collider;
        public float distance => m_Distance;
    }

    public static class Physics
    {
        const float k_ContactSlop = 0.001f;
        static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Gravity is fixed here: there is no Physics.gravity to change it and no per-body
        /// useGravity switch, so every non-kinematic, awake-or-not body falls. Unity's default
        /// gravity is this same vector, but both settings can change it.
        /// </summary>
        static readonly Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>The nearest collider (triggers too, as Unity's default) the ray meets within maxDistance; colliders holding the origin are ignored.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 1e-10f)
                return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in s_Colliders)
            {
                if (!c.Live)
                    continue;
                if (RayHit(c, origin, dir, out float distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { m_Collider = c, m_Distance = distance };
                }
            }
            return found;
        }

        internal static void Register(Component c)
        {
            if (c is Collider collider)
                s_Colliders.Add(collider);
            else if (c is Rigidbody body)
                s_Bodies.Add(body);
        }

        internal static void RemoveDestroyed()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
        }

        internal static void ResetState()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Contacts = new HashSet<(Collider, Collider)>();
            s_Triggers = new HashSet<(Collider, Collider)>();
        }

        #region Step

        sealed class ContactInfo
        {
            public Collider Sphere, Other;
            public Vector3 Point, Normal;
        }

        /// <summary>A world-space axis-aligned box.</summary>
        struct Bounds
        {
            public Vector3 center;
            public Vector3 extents;

            public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        }

        /// <summary>A live collider with its body and world box, taken once per step.</summary>
        sealed class Shape
        {
            public Collider Collider;
            public Rigidbody Body;
            public Bounds Box;
        }

        /// <summary>One fixed step: integrate bodies, resolve sphere contacts, then send collision and trigger messages.</summary>
        internal static void Step(float dt)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider c in s_Colliders)
                if (c.Live)
                    shapes.Add(new Shape { Collider = c, Body = c.attachedRigidbody, Box = WorldBounds(c) });
            Dictionary<(Collider, Collider), ContactInfo> contacts = new Dictionary<(Collider, Collider), ContactInfo>();

            foreach (Rigidbody body in s_Bodies)
            {
                if (body.m_Destroyed || !body.gameObject.activeInHierarchy)
                    continue;
                if (body.isKinematic)
                {
                    // A kinematic body is moved only by its transform: it reports no velocity.
                    body.m_PendingVelocity = body.m_PendingAcceleration = Vector3.zero;
                    body.velocity = Vector3.zero;
                    continue;
                }
                Vector3 v = body.velocity + body.m_PendingVelocity;
                v += (s_Gravity + body.m_PendingAcceleration) * dt;
                v *= 1f / (1f + body.drag * dt);
                body.m_PendingVelocity = body.m_PendingAcceleration = Vector3.zero;
                body.velocity = v;

                List<SphereCollider> spheres = new List<SphereCollider>();
                List<Shape> solids = new List<Shape>();
                foreach (Shape shape in shapes)
                {
                    if (shape.Collider.isTrigger)
                        continue;
                    if (shape.Body == body)
                    {
                        if (shape.Collider is SphereCollider sphere)
                            spheres.Add(sphere);
                    }
                    else
                    {
                        solids.Add(shape);
                    }
                }

                float minRadius = float.MaxValue;
                foreach (SphereCollider sphere in spheres)
                    minRadius = Math.Min(minRadius, WorldRadius(sphere));
                Vector3 move = v * dt;
                int steps = spheres.Count == 0 ? 1 : Mathf.Clamp((int)Math.Ceiling(move.magnitude / Math.Max(minRadius * 0.5f, 1e-4f)), 1, 32);
                for (int i = 0; i < steps; i++)
                {
                    body.transform.position += body.velocity * (dt / steps);
                    for (int pass = 0; pass < 2; pass++)
                        foreach (SphereCollider sphere in spheres)
                            ResolveSphere(body, sphere, solids, contacts);
                }
            }

            // Only OnCollisionEnter is sent in this stub. Unity also sends OnCollisionStay on each
            // step the contact lasts and OnCollisionExit when it ends.
            HashSet<(Collider, Collider)> previous = s_Contacts;
            s_Contacts = new HashSet<(Collider, Collider)>(contacts.Keys);
            foreach (KeyValuePair<(Collider, Collider), ContactInfo> pair in contacts)
                if (!previous.Contains(pair.Key))
                    SendCollision(pair.Value);

            foreach (Shape shape in shapes)
                if (shape.Body != null)
                    shape.Box = WorldBounds(shape.Collider);
            StepTriggers(shapes);
        }

        static void ResolveSphere(Rigidbody body, SphereCollider sphere, List<Shape> solids, Dictionary<(Collider, Collider), ContactInfo> contacts)
        {
            float radius = WorldRadius(sphere);
            foreach (Shape shape in solids)
            {
                Collider other = shape.Collider;
                Vector3 center = sphere.transform.position;
                if (!BoxesTouch(new Bounds(center, Vector3.one * (2f * radius)), shape.Box, k_ContactSlop))
                    continue;
                if (!SphereContact(center, radius, other, out Vector3 normal, out float depth, out Vector3 point) || depth < -k_ContactSlop)
                    continue;
                if (depth > 0f)
                    body.transform.position += normal * depth;
                float into = Vector3.Dot(body.velocity, normal);
                if (into < 0f)
                    body.velocity -= normal * into;
                (Collider, Collider) key = (sphere, other);
                if (!contacts.ContainsKey(key))
                {
                    contacts[key] = new ContactInfo
                    {
                        Sphere = sphere,
                        Other = other,
                        Point = point,
                        Normal = normal
                    };
                }
            }
        }

        static bool BoxesTouch(Bounds a, Bounds b, float margin) =>
            Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x + margin
            && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y + margin
            && Math.Abs(a.center.z - b.center.z) <= a.extents.z + b.extents.z + margin;

        static void SendCollision(ContactInfo info)
        {
            Collision toSphere = new Collision
            {
                m_Collider = info.Other,
                m_Contacts = new[] { new ContactPoint { m_Point = info.Point, m_Normal = info.Normal } }
            };
            Collision toOther = new Collision
            {
                m_Collider = info.Sphere,
                m_Contacts = new[] { new ContactPoint { m_Point = info.Point, m_Normal = -info.Normal } }
            };
            SendToSides("OnCollisionEnter", info.Sphere, toSphere);
            SendToSides("OnCollisionEnter", info.Other, toOther);
        }

        /// <summary>Trigger overlaps of pairs where one side is a trigger and a body takes part (not both on the same body): enter, stay, exit.</summary>
        static void StepTriggers(List<Shape> shapes)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> ordered = new List<(Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i].Body == null)
                    continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    if (j == i || (shapes[j].Body != null && j < i))
                        continue;
                    Shape a = shapes[Math.Min(i, j)], b = shapes[Math.Max(i, j)];
                    if ((!a.Collider.isTrigger && !b.Collider.isTrigger) || a.Body == b.Body)
                        continue;
                    if (!BoxesTouch(a.Box, b.Box, 0f) || !a.Collider.Live || !b.Collider.Live || !Overlap(a.Collider, b.Collider))
                        continue;
                    now.Add((a.Collider, b.Collider));
                    ordered.Add((a.Collider, b.Collider));
                }
            }
            HashSet<(Collider, Collider)> previous = s_Triggers;
            s_Triggers = now;
            foreach ((Collider a, Collider b) in ordered)
            {
                string message = previous.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendToSides(message, a, b);
                SendToSides(message, b, a);
            }
            foreach ((Collider a, Collider b) in previous)
            {
                if (now.Contains((a, b)) || !a.Live || !b.Live)
                    continue;
                SendToSides("OnTriggerExit", a, b);
                SendToSides("OnTriggerExit", b, a);
            }
        }

        /// <summary>Sends to the collider's object, and to its body's object when that is another one.</summary>
        static void SendToSides(string message, Collider receiver, object argument)
        {
            if (!receiver.Live)
                return;
            SendTo(receiver.gameObject, message, argument);
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject)
                SendTo(body.gameObject, message, argument);
        }

        static void SendTo(GameObject go, string message, object argument)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && go.activeInHierarchy)
                    Engine.Send(mb, message, argument);
        }

        #endregion

        #region Shapes

        static float WorldRadius(SphereCollider s)
        {
            Vector3 scale = s.transform.lossyScale;
            return s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
        }

        static void BoxFrame(BoxCollider box, out Vector3 center, out Quaternion rotation, out Vector3 half)
        {
            center = box.transform.TransformPoint(box.center);
            rotation = box.transform.rotation;
            Vector3 scale = box.transform.lossyScale;
            half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) * 0.5f;
        }

        /// <summary>Contact of a sphere with a collider: the normal pushing the sphere out, the depth (negative when apart) and the point on the collider's surface.</summary>
        static bool SphereContact(Vector3 center, float radius, Collider other, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up;
            depth = -1f;
            point = center;
            if (other is SphereCollider s)
            {
                Vector3 c = s.transform.position;
                float r = WorldRadius(s);
                Vector3 d = center - c;
                float distance = d.magnitude;
                normal = distance > 1e-6f ? d / distance : Vector3.up;
                depth = radius + r - distance;
                point = c + normal * r;
                return true;
            }
            if (other is BoxCollider box)
            {
                BoxFrame(box, out Vector3 c, out Quaternion rotation, out Vector3 half);
                Vector3 local = Quaternion.Inverse(rotation) * (center - c);
                Vector3 closest = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
                Vector3 localNormal;
                if (closest == local)
                {
                    // The centre is inside: leave through the nearest face.
                    float best = float.MaxValue;
                    int bestAxis = 0;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        float gap = half[axis] - Math.Abs(local[axis]);
                        if (gap < best)
                        {
                            best = gap;
                            bestAxis = axis;
                        }
                    }
                    float side = local[bestAxis] >= 0f ? 1f : -1f;
                    localNormal = Vector3.zero;
                    localNormal[bestAxis] = side;
                    depth = radius + best;
                    closest[bestAxis] = half[bestAxis] * side;
                }
                else
                {
                    Vector3 diff = local - closest;
                    float distance = diff.magnitude;
                    localNormal = diff / distance;
                    depth = radius - distance;
                }
                normal = rotation * localNormal;
                point = c + rotation * closest;
                return true;
            }
            return false;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa)
                return SphereContact(sa.transform.position, WorldRadius(sa), b, out _, out float depth, out _) && depth > 0f;
            if (b is SphereCollider)
                return Overlap(b, a);
            if (a is BoxCollider ba && b is BoxCollider bb)
                return BoxesOverlap(ba, bb);
            return false;
        }

        /// <summary>Separating-axis test of two oriented boxes.</summary>
        static bool BoxesOverlap(BoxCollider a, BoxCollider b)
        {
            BoxFrame(a, out Vector3 ca, out Quaternion ra, out Vector3 ha);
            BoxFrame(b, out Vector3 cb, out Quaternion rb, out Vector3 hb);
            Vector3[] axesA = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            Vector3[] axesB = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            Vector3 d = cb - ca;
            bool Separates(Vector3 axis) => Math.Abs(Vector3.Dot(d, axis)) >= Extent(axesA, ha, axis) + Extent(axesB, hb, axis);
            for (int i = 0; i < 3; i++)
            {
                if (Separates(axesA[i]) || Separates(axesB[i]))
                    return false;
                for (int j = 0; j < 3; j++)
                {
                    Vector3 cross = Vector3.Cross(axesA[i], axesB[j]);
                    if (cross.sqrMagnitude > 1e-8f && Separates(cross.normalized))
                        return false;
                }
            }
            return true;
        }

        /// <summary>Half the length of a box's shadow on the axis.</summary>
        static float Extent(Vector3[] boxAxes, Vector3 half, Vector3 axis) =>
            half.x * Math.Abs(Vector3.Dot(boxAxes[0], axis)) + half.y * Math.Abs(Vector3.Dot(boxAxes[1], axis)) + half.z * Math.Abs(Vector3.Dot(boxAxes[2], axis));

        static bool RayHit(Collider c, Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            if (c is SphereCollider s)
            {
                Vector3 center = s.transform.position;
                float r = WorldRadius(s);
                Vector3 m = origin - center;
                float cTerm = Vector3.Dot(m, m) - r * r;
                if (cTerm <= 0f)
                    return false;
                float b = Vector3.Dot(m, dir);
                float disc = b * b - cTerm;
                if (b > 0f || disc < 0f)
                    return false;
                distance = -b - (float)Math.Sqrt(disc);
                return true;
            }
            if (c is BoxCollider box)
            {
                BoxFrame(box, out Vector3 center, out Quaternion rotation, out Vector3 half);
                Quaternion inverse = Quaternion.Inverse(rotation);
                Vector3 o = inverse * (origin - center);
                Vector3 d = inverse * dir;
                if (Math.Abs(o.x) < half.x && Math.Abs(o.y) < half.y && Math.Abs(o.z) < half.z)
                    return false;
                float tMin = 0f, tMax = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (Math.Abs(d[axis]) < 1e-8f)
                    {
                        if (Math.Abs(o[axis]) > half[axis])
                            return false;
                        continue;
                    }
                    float t1 = (-half[axis] - o[axis]) / d[axis];
                    float t2 = (half[axis] - o[axis]) / d[axis];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    if (tMin > tMax)
                        return false;
                }
                if (tMin <= 0f)
                    return false;
                distance = tMin;
                return true;
            }
            return false;
        }

        static Bounds WorldBounds(Collider c)
        {
            if (c is SphereCollider s)
            {
                float r = WorldRadius(s);
                return new Bounds(s.transform.position, Vector3.one * (2f * r));
            }
            if (c is BoxCollider box)
            {
                BoxFrame(box, out Vector3 center, out Quaternion rotation, out Vector3 half);
                Vector3 extents = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Vector3.zero;
                    axis[i] = 1f;
                    Vector3 w = rotation * axis;
                    extents += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z)) * half[i];
                }
                return new Bounds(center, extents * 2f);
            }
            return new Bounds(c.transform.position, Vector3.zero);
        }

        #endregion
    }
}
