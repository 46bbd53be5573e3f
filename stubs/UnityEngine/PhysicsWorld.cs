// Stand-in for the Unity engine's physics step: rigidbodies moved by velocity, gravity and spring
// joints, trigger and collision messages when colliders begin and end to touch, bodies kept out of
// solid colliders; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // One fixed step, after FixedUpdate. Colliders touch as world boxes (3D, their bounds) or as their
    // 2D shapes. As in Unity, a pair takes part only with a rigidbody on one side: triggers with any,
    // collisions with a non-kinematic one. Each side's object gets the message about the other
    // collider, and so does the rigidbody's object where the body is on a parent. A pair that ends
    // because an object is destroyed gets no Exit message, nor does a 3D pair whose object is
    // deactivated or collider disabled; a 2D pair gets it then, on the sides still active.
    // Colliding bodies that move by forces are pushed apart and lose their speed towards each other
    // (2D ones bounce back by their PhysicsMaterial2D's bounciness).
    internal static class PhysicsWorld
    {
        private sealed class Contact
        {
            public Component a;
            public Component b;
            public bool trigger;
        }

        // A collider as it takes part in the step: its rigidbody (or none) and whether that body moves
        // by forces.
        private sealed class Part
        {
            public Component collider;
            public Component body;
            public bool dynamic;
            public bool trigger;
        }

        private static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        private static (int, int) Key(Object a, Object b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        internal static void Ignore(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null)
            {
                return;
            }
            if (ignore)
            {
                ignored.Add(Key(a, b));
            }
            else
            {
                ignored.Remove(Key(a, b));
            }
        }

        internal static void Clear()
        {
            contacts.Clear();
            ignored.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Object o in new List<Object>(Host.FindSceneObjects(typeof(SpringJoint), false)))
            {
                SpringJoint joint = (SpringJoint)o;
                Rigidbody body = joint.connectedBody;
                if (body == null || body.isKinematic)
                {
                    continue;
                }
                Vector3 apart = joint.transform.TransformPoint(joint.anchor) - body.transform.TransformPoint(joint.connectedAnchor);
                float stretch = apart.magnitude - joint.maxDistance;
                if (stretch > 0f)
                {
                    Vector3 direction = apart.normalized;
                    float pull = joint.spring * stretch - joint.damper * Vector3.Dot(body.velocity, direction);
                    body.velocity += direction * (pull * dt / Math.Max(body.mass, 1e-4f));
                }
            }
            List<Object> bodies = new List<Object>(Host.FindSceneObjects(typeof(Rigidbody), false));
            List<Object> bodies2D = new List<Object>(Host.FindSceneObjects(typeof(Rigidbody2D), false));
            foreach (Object o in bodies)
            {
                Rigidbody body = (Rigidbody)o;
                // A body sleeps in this stub only after Sleep() and stays asleep until WakeUp() or
                // a force; Unity also puts slow bodies to sleep on its own.
                if (body.isKinematic || body.IsSleeping())
                {
                    continue;
                }
                Vector3 velocity = body.velocity;
                if (body.useGravity)
                {
                    velocity += Physics.gravity * dt;
                }
                velocity *= Mathf.Clamp01(1f - body.drag * dt);
                body.velocity = velocity;
                // Only the position moves in this stub: a 3D body's angularVelocity never turns it
                // and angularDrag is never applied, unlike Unity, which rotates the body and damps
                // its spin.
                body.transform.position += velocity * dt;
            }
            foreach (Object o in bodies2D)
            {
                Rigidbody2D body = (Rigidbody2D)o;
                if (body.isKinematic || !body.simulated)
                {
                    continue;
                }
                body.velocity += Physics2D.gravity * (body.gravityScale * dt);
                body.position += body.velocity * dt;
                if (body.angularVelocity != 0f)
                {
                    body.rotation += body.angularVelocity * dt;
                }
            }

            Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
            List<Contact> began = new List<Contact>();
            // Without a rigidbody no pair takes part.
            if (bodies.Count > 0)
            {
                FindContacts(Parts3D(), now, began, Touch3D);
            }
            if (bodies2D.Count > 0)
            {
                FindContacts(Parts2D(), now, began, Touch2D);
            }
            List<Contact> ended = new List<Contact>();
            foreach (KeyValuePair<(int, int), Contact> pair in contacts)
            {
                if (!now.ContainsKey(pair.Key) && Hears(pair.Value.a) && Hears(pair.Value.b))
                {
                    ended.Add(pair.Value);
                }
            }
            contacts = now;
            // This stub sends only the Enter and Exit messages, unlike Unity, which also sends
            // OnTriggerStay and OnCollisionStay (and their 2D forms) on every step that a pair
            // keeps touching.
            foreach (Contact c in began)
            {
                Tell(c, "Enter");
            }
            foreach (Contact c in ended)
            {
                Tell(c, "Exit");
            }
        }

        private static List<Part> Parts3D()
        {
            List<Part> parts = new List<Part>();
            foreach (Object o in Host.FindSceneObjects(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (c.enabled)
                {
                    Rigidbody body = c.attachedRigidbody;
                    parts.Add(new Part { collider = c, body = body, dynamic = body != null && !body.isKinematic, trigger = c.isTrigger });
                }
            }
            return parts;
        }

        private static List<Part> Parts2D()
        {
            List<Part> parts = new List<Part>();
            foreach (Object o in Host.FindSceneObjects(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                Rigidbody2D body = c.attachedRigidbody;
                if (c.enabled && (body == null || body.simulated))
                {
                    parts.Add(new Part { collider = c, body = body, dynamic = body != null && !body.isKinematic, trigger = c.isTrigger });
                }
            }
            return parts;
        }

        private static void FindContacts(List<Part> parts, Dictionary<(int, int), Contact> now, List<Contact> began, Func<Part, Part, bool> touch)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                for (int j = i + 1; j < parts.Count; j++)
                {
                    Part a = parts[i];
                    Part b = parts[j];
                    bool trigger = a.trigger || b.trigger;
                    bool rule = trigger ? a.body != null || b.body != null : a.dynamic || b.dynamic;
                    (int, int) key = Key(a.collider, b.collider);
                    if (!rule || (a.body != null && a.body == b.body) || ignored.Contains(key) || !touch(a, b))
                    {
                        continue;
                    }
                    Contact contact;
                    if (!contacts.TryGetValue(key, out contact))
                    {
                        contact = new Contact { a = a.collider, b = b.collider, trigger = trigger };
                        began.Add(contact);
                    }
                    now[key] = contact;
                }
            }
        }

        // Solid boxes are parted along the axis where they overlap least.
        private static bool Touch3D(Part a, Part b)
        {
            Bounds boxA = ((Collider)a.collider).bounds;
            Bounds boxB = ((Collider)b.collider).bounds;
            if (!boxA.Intersects(boxB))
            {
                return false;
            }
            if (!a.trigger && !b.trigger)
            {
                Vector3 overlap = Vector3.Min(boxA.max, boxB.max) - Vector3.Max(boxA.min, boxB.min);
                int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
                Vector3 normal = Vector3.zero;
                normal[axis] = boxA.center[axis] >= boxB.center[axis] ? 1f : -1f;
                Bounce(a, b, normal, overlap[axis], 0f);
            }
            return true;
        }

        // Non-trigger pairs that touch are pushed apart and bounced.
        private static bool Touch2D(Part a, Part b)
        {
            Collider2D ca = (Collider2D)a.collider;
            Collider2D cb = (Collider2D)b.collider;
            Vector2[] outlineA = ca.WorldOutline();
            Vector2[] outlineB = cb.WorldOutline();
            if (!Shape2D.Overlap(outlineA, ca.WorldRadius(), outlineB, cb.WorldRadius()))
            {
                return false;
            }
            if (!a.trigger && !b.trigger)
            {
                Vector2 normal;
                float depth;
                Shape2D.Separation(outlineA, ca.WorldRadius(), outlineB, cb.WorldRadius(), out normal, out depth);
                Bounce(a, b, normal, depth, Math.Max(Bounciness(ca), Bounciness(cb)));
            }
            return true;
        }

        private static float Bounciness(Collider2D c)
        {
            return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f;
        }

        // normal points from b to a; a body that does not move by forces is not moved.
        private static void Bounce(Part a, Part b, Vector3 normal, float depth, float bounciness)
        {
            float inverseA = InverseMass(a);
            float inverseB = InverseMass(b);
            float total = inverseA + inverseB;
            float approach = Vector3.Dot(Velocity(a.body) - Velocity(b.body), normal);
            // Only the speed along the normal changes here: unlike Unity, whose default materials
            // have friction, this stub applies no friction, so a sliding body keeps its speed
            // along the surface.
            float impulse = approach < 0f ? -(1f + bounciness) * approach / total : 0f;
            Push(a, normal * (depth * inverseA / total), normal * (impulse * inverseA));
            Push(b, normal * (-depth * inverseB / total), normal * (-impulse * inverseB));
        }

        private static float InverseMass(Part part)
        {
            if (!part.dynamic)
            {
                return 0f;
            }
            Rigidbody body = part.body as Rigidbody;
            return 1f / Math.Max(body != null ? body.mass : ((Rigidbody2D)part.body).mass, 1e-4f);
        }

        private static Vector3 Velocity(Component body)
        {
            Rigidbody body3 = body as Rigidbody;
            Rigidbody2D body2 = body as Rigidbody2D;
            return body3 != null ? body3.velocity : body2 != null ? (Vector3)body2.velocity : Vector3.zero;
        }

        private static void Push(Part part, Vector3 move, Vector3 kick)
        {
            if (!part.dynamic)
            {
                return;
            }
            Rigidbody body = part.body as Rigidbody;
            if (body != null)
            {
                body.transform.position += move;
                body.velocity += kick;
                return;
            }
            Rigidbody2D body2 = (Rigidbody2D)part.body;
            body2.position += (Vector2)move;
            body2.velocity += (Vector2)kick;
        }

        private static bool TakesPart(Component c)
        {
            if (!Object.IsAlive(c) || !c.gameObject.activeInHierarchy)
            {
                return false;
            }
            Collider c3 = c as Collider;
            return c3 != null ? c3.enabled : ((Collider2D)c).enabled;
        }

        // Whether a collider still hears of its pairs: a 3D one while it takes part, a 2D one until it is
        // destroyed (its messages reach it while its object is active).
        private static bool Hears(Component c)
        {
            return c is Collider ? TakesPart(c) : Object.IsAlive(c);
        }

        private static void Tell(Contact c, string phase)
        {
            Tell(c.a, c.b, c.trigger, phase);
            Tell(c.b, c.a, c.trigger, phase);
        }

        private static void Tell(Component self, Component other, bool trigger, string phase)
        {
            if (!Hears(self) || !Object.IsAlive(other))
            {
                return;
            }
            Collider self3 = self as Collider;
            Component body = self3 != null ? (Component)self3.attachedRigidbody : ((Collider2D)self).attachedRigidbody;
            string message = "On" + (trigger ? "Trigger" : "Collision") + phase + (self3 != null ? "" : "2D");
            object value = other;
            if (!trigger)
            {
                value = self3 != null ? (object)MakeCollision(self3, (Collider)other) : MakeCollision2D((Collider2D)self, (Collider2D)other);
            }
            Messages.Send(self.gameObject, message, value, true, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != self.gameObject)
            {
                Messages.Send(body.gameObject, message, value, true, SendMessageOptions.DontRequireReceiver);
            }
        }

        // One contact: the point of the other's box nearest this collider's centre.
        private static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds box = other.bounds;
            Vector3 centre = self.bounds.center;
            Vector3 point = Vector3.Max(box.min, Vector3.Min(box.max, centre));
            Vector3 normal = (centre - point).normalized;
            Rigidbody selfBody = self.attachedRigidbody;
            Rigidbody otherBody = other.attachedRigidbody;
            Vector3 velocity = (otherBody != null ? otherBody.velocity : Vector3.zero) - (selfBody != null ? selfBody.velocity : Vector3.zero);
            return new Collision(other, velocity, new ContactPoint(point, normal, self, other));
        }

        private static Collision2D MakeCollision2D(Collider2D self, Collider2D other)
        {
            Rigidbody2D selfBody = self.attachedRigidbody;
            Rigidbody2D otherBody = other.attachedRigidbody;
            Vector2 velocity = (otherBody != null ? otherBody.velocity : Vector2.zero) - (selfBody != null ? selfBody.velocity : Vector2.zero);
            return new Collision2D(other, velocity);
        }
    }

    // Convex outlines in the plane (one point for a circle, four corners in order for a box), each
    // with a radius around it.
    internal static class Shape2D
    {
        internal static bool Overlap(Vector2[] a, float radiusA, Vector2[] b, float radiusB)
        {
            if (Contains(a, b[0]) || Contains(b, a[0]))
            {
                return true;
            }
            Vector2 onA;
            Vector2 onB;
            return Closest(a, b, out onA, out onB) <= radiusA + radiusB + 1e-5f;
        }

        // The direction (from b to a) and the depth that part the two.
        internal static void Separation(Vector2[] a, float radiusA, Vector2[] b, float radiusB, out Vector2 normal, out float depth)
        {
            Vector2 onA;
            Vector2 onB;
            float distance = Closest(a, b, out onA, out onB);
            bool inside = Contains(a, b[0]) || Contains(b, a[0]);
            if (!inside && distance > 1e-6f)
            {
                normal = (onA - onB) / distance;
                depth = radiusA + radiusB - distance;
                return;
            }
            // Edges crossing or a shape inside the other: out along the line between the centres.
            Vector2 apart = Centre(a) - Centre(b);
            normal = apart.sqrMagnitude > 1e-12f ? apart.normalized : Vector2.up;
            depth = Math.Max(radiusA + radiusB + Extent(b, normal) + Extent(a, -normal) - Vector2.Dot(apart, normal), 0f);
        }

        private static Vector2 Centre(Vector2[] outline)
        {
            Vector2 sum = Vector2.zero;
            foreach (Vector2 p in outline)
            {
                sum += p;
            }
            return sum / outline.Length;
        }

        // How far the outline reaches from its centre along a direction.
        private static float Extent(Vector2[] outline, Vector2 direction)
        {
            Vector2 centre = Centre(outline);
            float most = 0f;
            foreach (Vector2 p in outline)
            {
                most = Math.Max(most, Vector2.Dot(p - centre, direction));
            }
            return most;
        }

        private static bool Contains(Vector2[] outline, Vector2 p)
        {
            if (outline.Length < 3)
            {
                return false;
            }
            float sign = 0f;
            for (int i = 0; i < outline.Length; i++)
            {
                Vector2 from = outline[i];
                Vector2 to = outline[(i + 1) % outline.Length];
                float cross = (to.x - from.x) * (p.y - from.y) - (to.y - from.y) * (p.x - from.x);
                if (cross * sign < 0f)
                {
                    return false;
                }
                if (cross != 0f)
                {
                    sign = cross;
                }
            }
            return true;
        }

        // The nearest points of the two outlines' edges (a point is an edge of no length).
        private static float Closest(Vector2[] a, Vector2[] b, out Vector2 onA, out Vector2 onB)
        {
            float best = float.PositiveInfinity;
            onA = a[0];
            onB = b[0];
            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                {
                    Vector2 a0 = a[i];
                    Vector2 a1 = a[(i + 1) % a.Length];
                    Vector2 b0 = b[j];
                    Vector2 b1 = b[(j + 1) % b.Length];
                    Vector2 crossing;
                    if (Cross(a0, a1, b0, b1, out crossing))
                    {
                        onA = crossing;
                        onB = crossing;
                        return 0f;
                    }
                    Nearer(a0, NearestOn(b0, b1, a0), ref best, ref onA, ref onB, false);
                    Nearer(a1, NearestOn(b0, b1, a1), ref best, ref onA, ref onB, false);
                    Nearer(b0, NearestOn(a0, a1, b0), ref best, ref onA, ref onB, true);
                    Nearer(b1, NearestOn(a0, a1, b1), ref best, ref onA, ref onB, true);
                }
            }
            return best;
        }

        private static void Nearer(Vector2 p, Vector2 q, ref float best, ref Vector2 onA, ref Vector2 onB, bool pOnB)
        {
            float d = Vector2.Distance(p, q);
            if (d < best)
            {
                best = d;
                onA = pOnB ? q : p;
                onB = pOnB ? p : q;
            }
        }

        private static Vector2 NearestOn(Vector2 from, Vector2 to, Vector2 p)
        {
            Vector2 edge = to - from;
            float length = edge.sqrMagnitude;
            if (length < 1e-12f)
            {
                return from;
            }
            float t = Mathf.Clamp01(Vector2.Dot(p - from, edge) / length);
            return from + edge * t;
        }

        private static bool Cross(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, out Vector2 crossing)
        {
            crossing = a0;
            Vector2 r = a1 - a0;
            Vector2 s = b1 - b0;
            float denominator = r.x * s.y - r.y * s.x;
            if (Math.Abs(denominator) < 1e-12f)
            {
                return false;
            }
            Vector2 d = b0 - a0;
            float t = (d.x * s.y - d.y * s.x) / denominator;
            float u = (d.x * r.y - d.y * r.x) / denominator;
            if (t < 0f || t > 1f || u < 0f || u > 1f)
            {
                return false;
            }
            crossing = a0 + r * t;
            return true;
        }
    }
}
