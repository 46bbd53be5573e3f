// Stand-in for the Unity engine's physics types (Rigidbody, Rigidbody2D, colliders, PhysicsMaterial2D, collisions, joints, Physics, Physics2D, hits): raycasts against the scene's colliders; the step is in PhysicsWorld.cs; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse,
        VelocityChange,
        /// <summary>
        /// Acceleration has the value 3 in this stub, unlike Unity, where ForceMode.Acceleration is
        /// 5, so a ForceMode cast from an integer can give a different mode.
        /// </summary>
        Acceleration
    }

    // Forces change the velocity at once (Force and Acceleration as over one fixed step, as Unity
    // applies them in its next step); each fixed step moves the body by its velocity (PhysicsWorld).
    public class Rigidbody : Component
    {
        private bool sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }

        private Vector3 VelocityChange(Vector3 amount, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / m);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / m;
                default:
                    return amount;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            velocity = velocity + VelocityChange(force, mode);
            sleeping = false;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            angularVelocity = angularVelocity + VelocityChange(torque, mode);
            sleeping = false;
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }
    }

    // Position and rotation are the transform's (x, y and the angle about z).
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;

        public Vector2 position
        {
            get
            {
                Vector3 p = transform.position;
                return new Vector2(p.x, p.y);
            }
            set
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(value.x, value.y, p.z);
            }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        /// <summary>
        /// This stub sets the position at once, unlike Unity, which moves the body during the next
        /// physics update.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        /// <summary>
        /// This stub sets the angle at once, unlike Unity, which turns the body during the next
        /// physics update.
        /// </summary>
        public void MoveRotation(float angle)
        {
            rotation = angle;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // World bounds; a collider without a shape has an empty box at its position.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The ray against this collider's own shape only; false when disabled or missed.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                return false;
            }
            float distance;
            Vector3 normal;
            if (!IntersectLocal(ray, out distance, out normal) || distance > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
            return true;
        }

        internal virtual bool IntersectLocal(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        private Vector3[] WorldCorners()
        {
            Vector3 half = size * 0.5f;
            Vector3[] corners = new Vector3[8];
            int i = 0;
            for (int x = -1; x <= 1; x += 2)
            {
                for (int y = -1; y <= 1; y += 2)
                {
                    for (int z = -1; z <= 1; z += 2)
                    {
                        corners[i++] = transform.TransformPoint(center + new Vector3(half.x * x, half.y * y, half.z * z));
                    }
                }
            }
            return corners;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3[] corners = WorldCorners();
                Vector3 min = corners[0];
                Vector3 max = corners[0];
                foreach (Vector3 c in corners)
                {
                    min = Vector3.Min(min, c);
                    max = Vector3.Max(max, c);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // Slab test in the box's local space; the ray's parameter is the same there as in the world.
        internal override bool IntersectLocal(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;

            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = direction[axis];
                float lo = min[axis];
                float hi = max[axis];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = axis;
                    enterSign = sign;
                }
                exit = Math.Min(exit, t2);
                if (enter > exit)
                {
                    return false;
                }
            }
            if (exit < 0f)
            {
                return false;
            }
            // A ray that starts inside the box hits at its origin, as a ray starting inside does.
            distance = Math.Max(enter, 0f);
            if (enterAxis >= 0 && enter >= 0f)
            {
                Vector3 localNormal = Vector3.zero;
                localNormal[enterAxis] = enterSign;
                normal = (transform.rotation * localNormal).normalized;
            }
            return true;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
    }

    // The shape in the world, in the xy plane: a convex outline (one point for a circle) and a
    // radius around it.
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // Its bounciness bounces bodies off this collider (the greater of the two sides').
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal virtual Vector2[] WorldOutline()
        {
            return new Vector2[] { transform.position };
        }

        internal virtual float WorldRadius()
        {
            return 0f;
        }

        internal bool OverlapPoint(Vector2 point)
        {
            return Shape2D.Overlap(WorldOutline(), WorldRadius(), new Vector2[] { point }, 0f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] WorldOutline()
        {
            float x = size.x * 0.5f;
            float y = size.y * 0.5f;
            return new Vector2[]
            {
                transform.TransformPoint(-x, -y, 0f),
                transform.TransformPoint(x, -y, 0f),
                transform.TransformPoint(x, y, 0f),
                transform.TransformPoint(-x, y, 0f)
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
        }

        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }
        public Collider thisCollider { get; private set; }
        public Collider otherCollider { get; private set; }
    }

    // Made by the host to send OnCollisionEnter: the other collider, its contacts and speed.
    public class Collision
    {
        public Collision()
        {
            contacts = new ContactPoint[0];
        }

        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint[0];
        }

        public Collider collider { get; set; }
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    // Made by the host to send OnCollisionEnter2D.
    public class Collision2D
    {
        public Collision2D()
        {
        }

        public Collision2D(Collider2D collider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider2D collider { get; set; }
        public Vector2 relativeVelocity { get; set; }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get; private set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            this.point = point;
        }

        public Collider2D collider { get; private set; }
        public Vector2 point { get; private set; }
    }

    public class Joint : Component
    {
        private Rigidbody connected;

        // The connected body's point that the joint holds, in the body's space: where the anchor was
        // when the body was connected.
        internal Vector3 connectedAnchor;

        public Rigidbody connectedBody
        {
            get { return connected; }
            set
            {
                connected = value;
                if (value != null)
                {
                    connectedAnchor = value.transform.InverseTransformPoint(transform.TransformPoint(anchor));
                }
            }
        }

        public Vector3 anchor { get; set; }
    }

    // Pulls the connected body towards the anchor, by spring times the stretch beyond maxDistance,
    // less damper times the body's speed along the pull (PhysicsWorld).
    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 2f;
        public float damper { get; set; } = 0.2f;
        public float maxDistance { get; set; }
    }

    // Raycasts test the enabled colliders of the active objects in the scene (triggers too, as in
    // Unity 4); a layer mask keeps the colliders whose object's layer bit is set.
    public static class Physics
    {
        // Every layer but "Ignore Raycast".
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        // The nearest hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            return RaycastAll(ray, distance, DefaultRaycastLayers);
        }

        // Every hit, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            // This stub sorts the hits by distance, unlike Unity, whose RaycastAll returns them in
            // no set order.
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Host.FindSceneObjects(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                RaycastHit hit;
                if (InMask(c, layerMask) && c.Raycast(ray, out hit, distance))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        internal static bool InMask(Component c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        // The two colliders stop (or start again) touching each other in the step.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            PhysicsWorld.Ignore(collider1, collider2, ignore);
        }
    }

    // A 3D ray meets each 2D collider in the plane z of its object.
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
        {
            return GetRayIntersectionAll(ray, distance, Physics.DefaultRaycastLayers);
        }

        // Every hit, nearest first.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
        {
            List<KeyValuePair<float, RaycastHit2D>> hits = new List<KeyValuePair<float, RaycastHit2D>>();
            foreach (Object o in Host.FindSceneObjects(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || !Physics.InMask(c, layerMask) || Math.Abs(ray.direction.z) < 1e-9f)
                {
                    continue;
                }
                float along = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 point = ray.GetPoint(along);
                if (along >= 0f && along <= distance && c.OverlapPoint(point))
                {
                    hits.Add(new KeyValuePair<float, RaycastHit2D>(along, new RaycastHit2D(c, point)));
                }
            }
            hits.Sort((a, b) => a.Key.CompareTo(b.Key));
            return hits.ConvertAll(h => h.Value).ToArray();
        }
    }
}
