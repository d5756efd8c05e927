// Stand-in for Unity's 3D physics (Rigidbody, ForceMode, Collider, BoxCollider, SphereCollider, Collision, Physics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>
        /// Only stored: nothing here turns a body, while Unity integrates angular velocity into its
        /// rotation.
        /// </summary>
        public Vector3 angularVelocity;

        /// The velocity changes at once: Force and Acceleration act for one fixed step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) velocity += force * (Time.fixedDeltaTime / mass);
            else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
            else velocity += force;
        }

        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// Axis-aligned: the object's rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity) { collider = other; this.relativeVelocity = relativeVelocity; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 relativeVelocity { get; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        const float MaxStep = 0.05f;          // longest move between two overlap tests
        const float Skin = 0.01f;             // a contact lasts while the gap stays under this
        /// <summary>
        /// Bounciness and Friction are the same for every pair here; Unity takes them from the
        /// colliders' physic materials, whose default has no bounce.
        /// </summary>
        const float Bounciness = 0.5f;
        const float BounceThreshold = 2f;     // slower impacts don't bounce, as in Unity
        const float Friction = 0.4f;          // tangential speed lost per unit of normal speed taken

        // Current contacts: (collider of a moving body, the other collider).
        static readonly List<(Collider a, Collider b)> contacts = new List<(Collider, Collider)>();

        /// One physics step, called by the player loop after FixedUpdate. A trigger's message is
        /// sent in the sub-step where its contact begins; those of new collisions once every body
        /// has moved.
        internal static void Simulate(float dt)
        {
            var colliders = new List<Collider>();
            var bodies = new List<Rigidbody>();
            foreach (GameObject go in GameObject.All)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) colliders.Add(c);
                bodies.AddRange(go.GetComponents<Rigidbody>());
            }
            var live = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);
            contacts.RemoveAll(p => !live.Contains(p.a) || !live.Contains(p.b));

            var messages = new List<(GameObject target, string method, object arg)>();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic) continue;
                List<Collider> own = colliders.FindAll(c => c.gameObject == body.gameObject);
                if (body.useGravity) body.velocity += gravity * dt;
                Transform t = body.transform;
                Vector3 pos = t.position;
                int steps = Math.Max(1, (int)MathF.Ceiling(body.velocity.magnitude * dt / MaxStep));
                for (int i = 0; i < steps; i++)
                {
                    pos += body.velocity * (dt / steps);
                    t.position = pos;
                    foreach (Collider a in own)
                        foreach (Collider b in colliders)
                        {
                            if (b.gameObject == body.gameObject) continue;
                            float depth = Overlap(a, b, out Vector3 normal);
                            int k = contacts.FindIndex(p => (p.a == a && p.b == b) || (p.a == b && p.b == a));
                            if (k >= 0 && depth <= -Skin) contacts.RemoveAt(k);
                            if (depth <= 0f) continue;
                            bool trigger = a.isTrigger || b.isTrigger;
                            if (k < 0)
                            {
                                // Only Enter messages are sent here; no contact ever sends
                                // OnTriggerStay, OnTriggerExit, OnCollisionStay or
                                // OnCollisionExit, which Unity does send.
                                contacts.Add((a, b));
                                if (trigger)
                                {
                                    // Sent at once: the body goes on from where the scripts leave it.
                                    a.gameObject.SendToScripts("OnTriggerEnter", b);
                                    b.gameObject.SendToScripts("OnTriggerEnter", a);
                                    pos = t.position;
                                }
                                else
                                {
                                    Rigidbody other = b.GetComponent<Rigidbody>();
                                    Vector3 rel = body.velocity - (other != null ? other.velocity : Vector3.zero);
                                    // This Collision carries only the other collider and the
                                    // relative velocity, while Unity's also gives contact points
                                    // and the impulse.
                                    messages.Add((a.gameObject, "OnCollisionEnter", new Collision(b, rel)));
                                    messages.Add((b.gameObject, "OnCollisionEnter", new Collision(a, rel)));
                                }
                            }
                            if (trigger) continue;
                            // Only the moving body is pushed out and bounced; a Rigidbody it hits
                            // gets no impulse from this contact, whereas Unity makes both dynamic
                            // bodies react.
                            pos += normal * depth;
                            t.position = pos;
                            Bounce(body, normal);
                        }
                }
            }
            foreach (var m in messages) m.target.SendToScripts(m.method, m.arg);
        }

        // Reflects the velocity into the surface with some bounce and takes friction off the rest.
        static void Bounce(Rigidbody body, Vector3 n)
        {
            float vn = Vector3.Dot(body.velocity, n);
            if (vn >= 0f) return;
            Vector3 vt = body.velocity - n * vn;
            float dvn = -vn < BounceThreshold ? -vn : -vn * (1f + Bounciness);
            float speed = vt.magnitude;
            vt = speed > Friction * dvn ? vt * (1f - Friction * dvn / speed) : Vector3.zero;
            body.velocity = vt + n * (vn + dvn);
        }

        // Penetration depth of a into b (negative: the gap) and the direction that pushes a out.
        static float Overlap(Collider a, Collider b, out Vector3 normal)
        {
            bool sa = Shape(a, out Vector3 ca, out Vector3 ha), sb = Shape(b, out Vector3 cb, out Vector3 hb);
            if (sa && sb)
            {
                Vector3 d = ca - cb;
                float dist = d.magnitude;
                normal = dist > 0f ? d / dist : Vector3.up;
                return ha.x + hb.x - dist;
            }
            if (sa) return SphereBox(ca, ha.x, cb, hb, out normal);
            if (sb)
            {
                float depth = SphereBox(cb, hb.x, ca, ha, out normal);
                normal = -normal;
                return depth;
            }
            Vector3 gap = ha + hb - Abs(ca - cb);
            int axis = gap.x <= gap.y && gap.x <= gap.z ? 0 : gap.y <= gap.z ? 1 : 2;
            normal = Axis(axis, Get(ca - cb, axis));
            return Get(gap, axis);
        }

        static float SphereBox(Vector3 c, float r, Vector3 bc, Vector3 h, out Vector3 normal)
        {
            Vector3 q = Vector3.Max(bc - h, Vector3.Min(bc + h, c));
            Vector3 d = c - q;
            float dist = d.magnitude;
            if (dist > 0f)
            {
                normal = d / dist;
                return r - dist;
            }
            // The centre is inside the box: out through the nearest face.
            Vector3 inside = h - Abs(c - bc);
            int axis = inside.x <= inside.y && inside.x <= inside.z ? 0 : inside.y <= inside.z ? 1 : 2;
            normal = Axis(axis, Get(c - bc, axis));
            return r + Get(inside, axis);
        }

        // World centre, and half extents (box) or radius in x (sphere); true for a sphere.
        static bool Shape(Collider c, out Vector3 centre, out Vector3 extent)
        {
            Vector3 s = c.transform.lossyScale;
            if (c is SphereCollider sphere)
            {
                centre = c.transform.position + Vector3.Scale(sphere.center, s);
                Vector3 a = Abs(s);
                extent = new Vector3(sphere.radius * MathF.Max(a.x, MathF.Max(a.y, a.z)), 0f, 0f);
                return true;
            }
            var box = (BoxCollider)c;
            centre = c.transform.position + Vector3.Scale(box.center, s);
            extent = Abs(Vector3.Scale(box.size, s)) * 0.5f;
            return false;
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z)); }
        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        static Vector3 Axis(int axis, float sign)
        {
            float s = sign < 0f ? -1f : 1f;
            return axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
        }
    }
}
