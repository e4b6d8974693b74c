// Stand-in for the Unity engine's physics (Collider, BoxCollider, CapsuleCollider, Rigidbody, Physics,
// Collision, Ray, RaycastHit, LayerMask): colliders are boxes or spheres around their transform, bodies
// move by their velocity each fixed step, and trigger and collision messages go to both sides of each
// overlapping pair. No gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This lacks Unity's ForceMode.Acceleration, and AddForce treats any mode other than Force and
    /// Impulse as VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

        /// <summary>Half size of the box the collider fills in world space.</summary>
        internal virtual Vector3 halfSize { get { return Vector3.zero; } }

        internal virtual bool isSphere { get { return false; } }

        public Bounds bounds { get { return new Bounds(worldCenter, halfSize * 2f); } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 Scale(Vector3 v)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(Math.Abs(s.x * v.x), Math.Abs(s.y * v.y), Math.Abs(s.z * v.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 halfSize { get { return Scale(size * 0.5f); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool isSphere { get { return true; } }
        internal override Vector3 halfSize { get { Vector3 s = Scale(new Vector3(radius, radius, radius)); float r = Mathf.Max(s.x, s.y, s.z); return new Vector3(r, r, r); } }
    }

    /// <summary>Taken as the box around the capsule (upright).</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 halfSize { get { return Scale(new Vector3(radius, Math.Max(height * 0.5f, radius), radius)); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// This sets the position at once, while Unity's MovePosition moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>Pushes away from the centre, falling off to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = dist > 0 ? d / dist : Vector3.up;
            AddForce(dir * (explosionForce * falloff), ForceMode.Force);
        }

        /// <summary>
        /// Only velocity is applied here: angularVelocity and the FreezeRotation flags are never
        /// used, whereas Unity turns bodies by their angular velocity.
        /// </summary>
        internal void Move(float dt)
        {
            if (isKinematic) return;
            Vector3 step = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
            transform.position = transform.position + step;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// This is always the collider's own transform here; Unity gives the transform of the
        /// collider's attached Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>
        /// An unknown name is appended as a new layer and its index returned, whereas Unity's
        /// NameToLayer returns -1 for a layer that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int index = names.IndexOf(layerName);
            if (index >= 0) return index;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public static class Physics
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        private static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        private static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => SphereTouches(position, radius, c)).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders(layerMask))
            {
                // An origin inside a sphere or box gives a hit at distance 0 here, while Unity's
                // Raycast does not detect a collider that the ray starts inside.
                float d = c.isSphere ? RaySphere(ray, c.worldCenter, c.halfSize.x) : RayBox(ray, c.worldCenter, c.halfSize);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
            }
            return best != float.MaxValue;
        }

        private static bool SphereTouches(Vector3 p, float r, Collider c)
        {
            if (c.isSphere) return Vector3.Distance(p, c.worldCenter) <= r + c.halfSize.x;
            Vector3 min = c.bounds.min, max = c.bounds.max;
            Vector3 closest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return Vector3.Distance(p, closest) <= r;
        }

        private static bool Overlaps(Collider a, Collider b)
        {
            if (a.isSphere) return SphereTouches(a.worldCenter, a.halfSize.x, b);
            if (b.isSphere) return SphereTouches(b.worldCenter, b.halfSize.x, a);
            Vector3 d = a.worldCenter - b.worldCenter, e = a.halfSize + b.halfSize;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        private static float RaySphere(Ray ray, Vector3 c, float r)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - q;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (q <= 0 ? 0 : -1);
        }

        private static float RayBox(Ray ray, Vector3 c, Vector3 e)
        {
            float tMin = 0, tMax = float.MaxValue;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { e.x, e.y, e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (Math.Abs(o[i]) > h[i]) return -1;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }

        /// <summary>One fixed step: bodies move, then each overlapping pair gets its Enter, Stay or Exit message.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                {
                    Rigidbody rb = go.GetComponent<Rigidbody>();
                    if (rb != null) rb.Move(dt);
                }

            List<Collider> all = Colliders(~0);
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
                    if (ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool bodies = trigger ? (ra != null || rb != null) : ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic));
                    if (bodies && Overlaps(a, b)) now[(a, b)] = trigger;
                }

            Dictionary<(Collider, Collider), bool> before = touching;
            touching = now;
            foreach (var pair in now)
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            // A pair that drops out because a collider was disabled or its object deactivated
            // still gets an Exit message here, delivered to whichever receivers pass Deliver's
            // checks, whereas Unity sends no Exit message in those cases.
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key) && pair.Key.Item1 != null && pair.Key.Item2 != null)
                    Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
        }

        private static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        private static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? (object)other : new Collision { collider = other };
            List<GameObject> receivers = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) receivers.Add(rb.gameObject);
            foreach (GameObject go in receivers)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy)
                        Engine.Send(mb, message, arg);
        }
    }
}
