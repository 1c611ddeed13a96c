// Stand-in for Unity's physics, plainly: colliders are boxes in world space, Physics.Raycast tests a ray
// against them, rigidbodies move by their velocity and forces each fixed step, and OnCollisionEnter /
// OnTriggerEnter (and their Exit twins) fire when two boxes first meet or part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every collider shape reduces to a LocalBox carried into world space, and queries test those
    /// boxes. Physics.Step integrates rigidbodies, then compares this step's overlapping pairs with
    /// s_touching from the last step to send Enter and Exit messages through Messenger.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        internal bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

        // The local box carried into world space: the axis-aligned box around its eight corners.
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBox;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 e = lb.extents;
                Bounds wb = new Bounds(m.MultiplyPoint3x4(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    wb.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return wb;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            // The normal is always the reversed ray direction here, unlike Unity, which reports
            // the normal of the surface that was hit.
            hitInfo = new RaycastHit { m_collider = this, point = ray.GetPoint(d), distance = d, normal = -ray.direction };
            return true;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds LocalBox
        {
            get
            {
                Vector3 s = Vector3.one * radius * 2f;
                s[direction] = Math.Max(height, radius * 2f);
                return new Bounds(center, s);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds LocalBox { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); } }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
        public Rigidbody rigidbody { get { return m_collider == null ? null : m_collider.attachedRigidbody; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public class Collision
    {
        internal Collider m_other;
        public Collider collider { get { return m_other; } }
        public GameObject gameObject { get { return m_other.gameObject; } }
        public Transform transform { get { return m_other.transform; } }
        public Rigidbody rigidbody { get { return m_other.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public float sleepVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        Vector3 m_force;
        bool m_sleeping;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            m_sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_force += force / Math.Max(mass, 1E-6f); break;
                case ForceMode.Acceleration: m_force += force; break;
                case ForceMode.Impulse: velocity += force / Math.Max(mass, 1E-6f); break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(Vector3 torque) { angularVelocity += torque / Math.Max(mass, 1E-6f) * Time.fixedDeltaTime; }
        /// <summary>
        /// The mode is ignored, and torque is divided by mass; Unity applies torque according to
        /// the ForceMode and through the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { AddTorque(torque); }
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 d = transform.position - position;
            // This applies an Impulse, unlike Unity, whose default mode here is Force. A radius of
            // 0, which Unity documents as full force at any distance, reaches only a body exactly
            // at the position in this stub.
            if (d.magnitude <= radius) AddForce(d.normalized * force * (1f - d.magnitude / Math.Max(radius, 1E-6f)), ForceMode.Impulse);
        }

        /// <summary>
        /// The transform moves at once here, unlike Unity, which moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { m_sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { m_sleeping = false; }
        public bool IsSleeping() { return m_sleeping; }

        internal void Integrate(float dt)
        {
            if (isKinematic || m_sleeping) { m_force = Vector3.zero; return; }
            Vector3 v = velocity + (m_force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            v *= Math.Max(0f, 1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            m_force = Vector3.zero;
            transform.position += v * dt;
            Vector3 av = angularVelocity * Math.Max(0f, 1f - angularDrag * dt);
            // Rotation is frozen only when all three rotation axes are frozen; Unity freezes each
            // constrained axis on its own.
            if (freezeRotation || (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) av = Vector3.zero;
            angularVelocity = av;
            // maxAngularVelocity is never applied in this stub; Unity clamps angular velocity to
            // it.
            if (av.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(av.magnitude * dt * Mathf.Rad2Deg, av) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> s_ignored_layers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_ignored_layers.Add(key); else s_ignored_layers.Remove(key);
        }

        internal static IEnumerable<Collider> LiveColliders()
        {
            foreach (GameObject go in GameObject.s_scene.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.m_enabled && !col.m_destroyed) yield return col;
                }
            }
        }

        // All hits along the ray, nearest first. Boxes at the same distance are ordered with the object the
        // host's tap means first (the stand-in has no layout to tell which one is on top).
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                RaycastHit h;
                if (c.Raycast(ray, out h, distance)) hits.Add(h);
            }
            GameObject target = Input.s_target;
            // Unity leaves the order of RaycastAll results undefined; this stub always sorts them.
            return hits.OrderBy(h => Math.Round(h.distance, 3)).ThenBy(h => Preference(h.collider, target)).ToArray();
        }

        static int Preference(Collider c, GameObject target)
        {
            if (target == null) return 1;
            if (c.gameObject == target) return 0;
            return c.transform.IsChildOf(target.transform) || target.transform.IsChildOf(c.transform) ? 1 : 2;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(ray, out h, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(new Ray(origin, direction), out h, distance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return LiveColliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }

        // One fixed step: rigidbodies move, then contacts that began or ended this step are reported.
        internal static void Step(float dt)
        {
            List<Collider> all = LiveColliders().ToList();
            foreach (Collider c in all)
            {
                Rigidbody rb = c.GetComponent<Rigidbody>();
                if (rb != null && !rb.m_destroyed) rb.Integrate(dt);
            }
            HashSet<Rigidbody> moved = new HashSet<Rigidbody>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (s_ignored_layers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    // Overlapping boxes are only recorded here, never pushed apart or bounced,
                    // unlike Unity, whose solver resolves contacts.
                    now.Add((a, b));
                }
            }
            // No Stay messages are sent in this stub; Unity sends OnCollisionStay and
            // OnTriggerStay on every step that a contact lasts.
            foreach (var pair in now)
                if (!s_touching.Contains(pair)) Notify(pair.Item1, pair.Item2, "Enter");
            foreach (var pair in s_touching.ToArray())
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Notify(pair.Item1, pair.Item2, "Exit");
            s_touching.Clear();
            foreach (var pair in now) s_touching.Add(pair);
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger)
            {
                Messenger.Send(a.gameObject, "OnTrigger" + phase, b);
                if (!b.m_destroyed) Messenger.Send(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Vector3 rel = (a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero) - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero);
                Vector3 point = a.bounds.ClosestPoint(b.bounds.center);
                // The contact normal is left at zero here, unlike Unity, which fills it in.
                Messenger.Send(a.gameObject, "OnCollision" + phase, new Collision { m_other = b, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, thisCollider = a, otherCollider = b } } });
                if (!b.m_destroyed) Messenger.Send(b.gameObject, "OnCollision" + phase, new Collision { m_other = a, relativeVelocity = -rel, contacts = new[] { new ContactPoint { point = point, thisCollider = b, otherCollider = a } } });
            }
        }

        internal static void Reset() { s_touching.Clear(); }
    }
}
