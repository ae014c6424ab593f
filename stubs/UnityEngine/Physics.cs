// Stand-in for Unity's engine (UnityEngine): plain physics, with no gravity.
// Bodies move by their velocity, slowed by drag. A BoxCollider is a box of its object's scale along the world's axes;
// any other collider is a sphere of half its object's largest scale.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true, freezeRotation;
        public Vector3 velocity;
        public float mass = 1, drag;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
        }
        /// <summary>
        /// Empty here: bodies never sleep in this stub, so every body that is not kinematic moves
        /// on each step.
        /// </summary>
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal float radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) / 2;
            }
        }

        // The collider's point nearest to p: p itself when inside.
        internal virtual Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return d.magnitude <= radius ? p : transform.position + d * (radius / d.magnitude);
        }
        // Which way is out of the collider at p.
        internal virtual Vector3 Outward(Vector3 p) => p - transform.position;
        internal virtual bool Touches(Collider other) => Vector3.Distance(transform.position, other.Closest(transform.position)) <= radius;
        // How far along the ray it first meets the collider, or a negative number for a miss.
        internal virtual float Hit(Ray ray)
        {
            Vector3 oc = ray.origin - transform.position;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - Vector3.Dot(oc, oc) + radius * radius;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : -b + (float)Math.Sqrt(disc);
        }
    }

    public class BoxCollider : Collider
    {
        N.Vector3 half => N.Vector3.Abs(transform.lossyScale.n) / 2;

        internal override Vector3 Closest(Vector3 p) =>
            Vector3.From(N.Vector3.Clamp(p.n, transform.position.n - half, transform.position.n + half));
        // Out through the face that p is farthest beyond, for its size.
        internal override Vector3 Outward(Vector3 p)
        {
            N.Vector3 q = (p - transform.position).n / half, a = N.Vector3.Abs(q);
            return a.X >= a.Y && a.X >= a.Z ? new Vector3(Math.Sign(q.X), 0, 0) : a.Y >= a.Z ? new Vector3(0, Math.Sign(q.Y), 0) : new Vector3(0, 0, Math.Sign(q.Z));
        }
        internal override bool Touches(Collider other)
        {
            if (!(other is BoxCollider box)) return other.Touches(this);
            N.Vector3 gap = N.Vector3.Abs((transform.position - box.transform.position).n) - half - box.half;
            return gap.X <= 0 && gap.Y <= 0 && gap.Z <= 0;
        }
        internal override float Hit(Ray ray)
        {
            Vector3 o = ray.origin - transform.position, d = ray.direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            foreach (var (oi, di, hi) in new[] { (o.x, d.x, half.X), (o.y, d.y, half.Y), (o.z, d.z, half.Z) })
            {
                if (di == 0)
                {
                    if (Math.Abs(oi) > hi) return -1;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return far < near ? -1 : near >= 0 ? near : far;
        }
    }

    public class Mesh : Object { }

    /// <summary>
    /// sharedMesh is never read, so this collider acts as the base sphere, unlike Unity, which
    /// collides with the mesh's shape.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Only "Ghost" and "Default" are known here; any other name gives -1, as an undefined
        /// layer does in Unity.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Ghost" ? 8 : layerName == "Default" ? 0 : -1;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // Moves the bodies, then sends OnTriggerEnter or OnCollisionEnter to both sides of each pair that has just met:
        // a trigger needs a body on one side, a collision a body that is not kinematic.
        internal static void Step()
        {
            foreach (var body in GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic) { body.velocity = Vector3.zero; continue; }
                body.velocity *= Math.Max(0, 1 - body.drag * Time.fixedDeltaTime);
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            var met = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.isTrigger || b.isTrigger ? a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null : !Moves(a) && !Moves(b))) continue;
                    if (!a.Touches(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) met.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            // Only Enter messages are sent here, unlike Unity, which also sends Stay and Exit
            // messages.
            foreach (var (a, b) in met)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                    continue;
                }
                Bounce(a, b);
                Bounce(b, a);
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }

        static bool Moves(Collider c) => c.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic;

        static void Bounce(Collider self, Collider other)
        {
            Rigidbody body = self.GetComponent<Rigidbody>();
            Vector3 n = other.Outward(self.transform.position);
            if (body == null || body.isKinematic || n.magnitude == 0) return;
            n /= n.magnitude;
            float toward = Vector3.Dot(body.velocity, n);
            // The inward part of the velocity is fully reflected, ignoring mass and the other
            // body, unlike Unity's default physic material, which does not bounce.
            if (toward < 0) body.velocity -= n * (2 * toward);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            float nearest = maxDistance;
            // The default mask of -1 takes every layer, unlike Unity, whose default leaves out the
            // Ignore Raycast layer.
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // A ray starting inside a collider hits it where it comes out, unlike Unity, which
                // does not detect such colliders.
                float t = c.Hit(ray);
                if (t < 0 || t > nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { transform = c.transform, point = ray.origin + ray.direction * t };
            }
            return hitInfo.transform != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
    }
}
