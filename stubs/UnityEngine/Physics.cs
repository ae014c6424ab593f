// Stand-in for Unity's engine (UnityEngine): plain physics, with no gravity.
// Bodies move by their velocity, slowed by drag; each collider is a sphere of half its object's largest scale.
using System;
using System.Collections.Generic;
using System.Linq;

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
    }

    public class BoxCollider : Collider { }

    public class Mesh : Object { }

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
        public static int NameToLayer(string layerName) => layerName == "Ghost" ? 8 : layerName == "Default" ? 0 : -1;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // Moves the bodies, then sends OnTriggerEnter or OnCollisionEnter to both sides of each pair that has just met.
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
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) met.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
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

        static void Bounce(Collider self, Collider other)
        {
            Rigidbody body = self.GetComponent<Rigidbody>();
            Vector3 n = self.transform.position - other.transform.position;
            if (body == null || body.isKinematic || n.magnitude == 0) return;
            n /= n.magnitude;
            float toward = Vector3.Dot(body.velocity, n);
            if (toward < 0) body.velocity -= n * (2 * toward);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - Vector3.Dot(oc, oc) + c.radius * c.radius;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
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
